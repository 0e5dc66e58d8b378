/*
 * Renames the current transaction by setting the name on its existing metadata object when Do
 * runs; the rest of the metadata stays unchanged.
 */
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class SetTransactionNameCommand : TransactionSessionCommand {
        private string _nameToSet;

        public SetTransactionNameCommand(ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter, string nameToSet) : base(transactionSessionGetter){
            _nameToSet = nameToSet;
        }

        public override void Do() {
            TransactionSessionGetter().Transaction.Metadata.Name = _nameToSet;
        }
        public override string ToString() {
            return base.ToString() + " (nameToSet='" + _nameToSet + "')";
        }
    }
}
