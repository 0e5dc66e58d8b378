/*
 * Replaces all properties of one step: Do clears earlier play results, since they no longer fit
 * the changed step, then looks the step up by id and assigns the given property list to it.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.Controller.Commands{
    public class ModifyStepCommand : TransactionSessionCommand{

        private long _transactionStepId;
        private IList<Property> _newProperties;

        public ModifyStepCommand(long transactionStepId, IList<Property> newProperties, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor) : base(transactionSessionAccessor){
            _transactionStepId = transactionStepId;
            _newProperties = newProperties;
        }

        public override void Do() {
            ResetPlayResults();
            TransactionSessionGetter().Transaction.GetStepById(_transactionStepId).Properties = _newProperties;

        }

        public override string ToString() {
            return base.ToString() + "(stepId='" + _transactionStepId + "')";
        }
    }
}
