/*
 * Stores the run state and time taken of one step. Both values are nullable and are written as
 * given, so passing null clears a previous state or time; ToString prints a missing run state as
 * the word null.
 */
using System;
using DorveRix.ZaldaTor.Model.TransactionSteps;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class SetStepMetaDataCommand : TransactionSessionCommand {
        private long _transactionStepId;
        private TransactionStep.RunState? _runState;
        private long? _timeTaken;

        public SetStepMetaDataCommand(long transactionStepId, TransactionStep.RunState? runState, long? timeTaken, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor) : base(transactionSessionAccessor) {
            _transactionStepId = transactionStepId;
            _runState = runState;
            _timeTaken = timeTaken;
        }

        public override void Do() {
            // The step is looked up by id once per assignment, so it must exist in the
            // transaction.
            TransactionSessionGetter().Transaction.GetStepById(_transactionStepId).State = _runState;
            TransactionSessionGetter().Transaction.GetStepById(_transactionStepId).TimeTakenMs = _timeTaken;
        }

        public override string ToString() {
            return base.ToString() + " (stepId='" + _transactionStepId + "', runState='" + (_runState != null ? Enum.GetName(typeof(TransactionStep.RunState), _runState) : "null") + "', timeTaken='" + _timeTaken + "')";
        }
    }
}
