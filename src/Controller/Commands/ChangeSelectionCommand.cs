/*
 * Changes the session's current step: the id is kept and exposed through SelectedStepId, and Do
 * resolves it to a step object only when it runs, so the step must exist in the transaction at
 * that time.
 */
namespace DorveRix.ZaldaTor.Controller.Commands {
    internal class ChangeSelectionCommand : TransactionSessionCommand{
        private long _selectedStepId;

        public long SelectedStepId {
            get { return _selectedStepId; }
        }

        public ChangeSelectionCommand(long selectedStepId, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor) : base(transactionSessionAccessor) {
            _selectedStepId = selectedStepId;
        }

        public override void Do() {
            TransactionSessionGetter().CurrentStep = TransactionSessionGetter().Transaction.GetStepById(_selectedStepId);
        }

        public override string ToString() {
            return base.ToString() + " (idToSelect='" + _selectedStepId + "')";
        }
    }
}
