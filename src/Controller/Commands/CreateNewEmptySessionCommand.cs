/*
 * Replaces the current session with a new empty one. Do first resets the id provider so ids start
 * over for the new session's steps, resets the browser when a controller was given, and then hands
 * the new session to the setter delegate.
 */
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class CreateNewEmptySessionCommand : TransactionSessionCommand {

        private ApplicationController.TransactionSessionSetterDelegate _transactionSessionSetter;
        private IIdProvider _idProvider;
        private IBrowserController _browserController;
        public CreateNewEmptySessionCommand(IIdProvider idProvider, ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter, ApplicationController.TransactionSessionSetterDelegate transactionSessionSetter, IBrowserController browserController) : base(transactionSessionGetter)
        {
            _idProvider = idProvider;
            _transactionSessionSetter = transactionSessionSetter;
            _browserController = browserController;
        }

        public override void Do() {
            _idProvider.Reset();
            // The browser controller may be null; the session is then replaced without touching
            // the browser.
            if (_browserController != null) {
                _browserController.Reset();
            }
            TransactionSession session = new TransactionSession();
            _transactionSessionSetter(session);
        }
    }
}
