/*
 * Records an exception on one transaction step: Do looks the step up by id in the session's
 * transaction at the moment it runs and replaces that step's Exception, and ToString adds the step
 * id and the exception's text.
 */
using System;
using DorveRix.ZaldaTor.Exceptions;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class AttachExceptionToStepCommand : TransactionSessionCommand{
        private long _transactionStepId;
        private ZaldaTorException _exception;

        public AttachExceptionToStepCommand(long transactionStepId, ZaldaTorException exception, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor) : base(transactionSessionAccessor) {
            _transactionStepId = transactionStepId;
            _exception = exception;
        }

        public override void Do() {
            TransactionSessionGetter().Transaction.GetStepById(_transactionStepId).Exception = _exception;
        }

        public override string ToString() {
            return base.ToString() + " (stepId='" + _transactionStepId + "', exception='" + _exception + "')";
        }
    }
}
