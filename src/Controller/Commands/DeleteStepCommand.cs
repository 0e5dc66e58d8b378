/*
 * Removes a step by id after clearing earlier play results, then sets the current step to the
 * given follow-up id or, when none is given, to null.
 */
namespace DorveRix.ZaldaTor.Controller.Commands {
    internal class DeleteStepCommand : TransactionSessionCommand{
        private long _transactionStepId;
        private long? _stepIdToSelectAfterwards;

        public DeleteStepCommand(long transactionStepId, long? stepIdToSelectAfterwards, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor) : base(transactionSessionAccessor) {
            _transactionStepId = transactionStepId;
            _stepIdToSelectAfterwards = stepIdToSelectAfterwards;
        }

        public override void Do() {
            // Results are reset before removal because an earlier run no longer matches the
            // changed transaction.
            ResetPlayResults();
            TransactionSessionGetter().Transaction.RemoveStepById(_transactionStepId);
            if (_stepIdToSelectAfterwards.HasValue) {
                // The lookup happens after removal, so this id must name a step that remains.
                TransactionSessionGetter().CurrentStep = TransactionSessionGetter().Transaction.GetStepById(_stepIdToSelectAfterwards.Value);
            } else {
                TransactionSessionGetter().CurrentStep = null;
            }
        }

        public override string ToString() {
            return base.ToString() + " (stepId='" + _transactionStepId + "', idToSelectAfterwards='" + _stepIdToSelectAfterwards + "')";
        }
    }
}
