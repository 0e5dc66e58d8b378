using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Exceptions;


namespace DorveRix.ZaldaTor.Controller.Commands
{
    /// <summary>
    /// Base class for commands on a transaction session. The getter delegate is called on each
    /// access, so every call sees the session it currently returns.
    /// </summary>
    public abstract class TransactionSessionCommand : ICommand
    {
        private ApplicationController.TransactionSessionGetterDelegate _transactionSessionGetter;

        public abstract void Do();

        protected ApplicationController.TransactionSessionGetterDelegate TransactionSessionGetter
        {
            get { return _transactionSessionGetter; }
        }

        public TransactionSessionCommand(ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter)
        {
            _transactionSessionGetter = transactionSessionGetter;
        }

        // wenn ein Move oder DeleteStep kommt, muss die play buffer wieder verworfen werden, weil diese offensichtlich nicht up to date ist.
        protected void ResetPlayResults()
        {
            // Clears play results of every step, not only the affected one.
            foreach (var step in TransactionSessionGetter().Transaction.StepList)
            {
                step.ResetPlayResults();
            }
        }
    }
}
