/*
 * Starts the timer with the transaction's timeout in milliseconds, read when Do runs rather than
 * at construction, so the latest timeout setting counts.
 */
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class StartTimerCommand : TransactionSessionCommand{
        private Timer _timer;

        public StartTimerCommand(ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter, Timer timer) : base(transactionSessionGetter){
            _timer = timer;
        }

        public override void Do() {
            _timer.WaitTimeMs = TransactionSessionGetter().Transaction.TimeOutMs;
            _timer.StartAsynchronously();
        }
    }
}
