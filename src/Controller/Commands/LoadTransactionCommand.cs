/*
 * Loads a session from a stream and makes it current. Do resets the browser, reads the session
 * through the session IO, stamps it with the stream's metadata and passes it to the setter
 * delegate. If reading throws, the browser has already been reset but the current session stays in
 * place.
 */
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using log4net;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class LoadTransactionCommand : TransactionSessionCommand {
        private static readonly ILog log = LogManager.GetLogger(typeof(LoadTransactionCommand));

        private StreamWithMetadata _streamToReadFrom;
        private ISessionIO _sessionIO;
        private ApplicationController.TransactionSessionSetterDelegate _transactionSessionSetter;
        private IBrowserController _browserController;

        public LoadTransactionCommand(StreamWithMetadata streamToReadFrom, ISessionIO sessionIO, ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter, ApplicationController.TransactionSessionSetterDelegate transactionSessionSetter, IBrowserController browserController) : base(transactionSessionGetter){
            _streamToReadFrom = streamToReadFrom;
            _sessionIO = sessionIO;
            _transactionSessionSetter = transactionSessionSetter;
            _browserController = browserController;
        }


        public override void Do() {
            log.Info("Loading transaction '" + _streamToReadFrom.Metadata.Name + "' ...");
            _browserController.Reset();
            TransactionSession session;
            // The using block disposes the stream once reading is done, also when ReadSession
            // throws, so the stream cannot be read again afterwards.
            using (_streamToReadFrom.Stream) {
                session = _sessionIO.ReadSession(_streamToReadFrom.Stream);
            }
            // The metadata that came with the stream, such as its name, replaces whatever the read
            // session carried.
            session.Transaction.Metadata = _streamToReadFrom.Metadata;
            _transactionSessionSetter(session);
        }

        public override string ToString() {
            return base.ToString() + " (name='" + _streamToReadFrom.Metadata.Name + "')";
        }
    }
}
