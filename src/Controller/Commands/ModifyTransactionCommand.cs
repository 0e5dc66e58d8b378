/*
 * A command that, when run, sets the property list of the session's current transaction to the
 * list given at construction.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.Controller.Commands
{
    public class ModifyTransactionCommand:TransactionSessionCommand
    {
        IList<Property> _newProperties;

        public ModifyTransactionCommand(IList<Property> newProperties, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor)
            : base(transactionSessionAccessor)
        {
            _newProperties = newProperties;
        }

        public override void Do()
        {
            // The session is fetched each time Do runs, so the list goes to whichever transaction
            // it holds then.
            TransactionSessionGetter().Transaction.Properties = _newProperties;
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
