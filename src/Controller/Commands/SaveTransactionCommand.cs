/*
 * Writes the current session to a stream and tells listeners when writing is done. Do first copies
 * the stream's metadata into the transaction, so the session carries that metadata before it is
 * written, then writes and disposes the stream.
 */
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using log4net;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class SaveTransactionCommand : TransactionSessionCommand {
        private static readonly ILog log = LogManager.GetLogger(typeof(SaveTransactionCommand));

        public event System.EventHandler WritingFinished;

        private StreamWithMetadata _streamToWriteOn;
        public StreamWithMetadata StreamToWriteOn { get { return _streamToWriteOn; } }
        private ISessionIO _sessionIO;
        public SaveTransactionCommand(StreamWithMetadata streamToWriteOn, ISessionIO sessionIO, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor ) : base(transactionSessionAccessor) {
            _streamToWriteOn = streamToWriteOn;
            _sessionIO = sessionIO;
        }

        public override void Do() {
            TransactionSessionGetter().Transaction.Metadata = _streamToWriteOn.Metadata;
            log.Info("Saving transaction '" + _streamToWriteOn.Metadata.Name + "' ...");
            // The using block disposes the stream after writing, also when WriteSession throws.
            using (_streamToWriteOn.Stream) {
                _sessionIO.WriteSession(TransactionSessionGetter(), _streamToWriteOn.Stream);
            }
            // Raised only after a successful write; if WriteSession throws, listeners hear
            // nothing.
            if (WritingFinished != null) {
                WritingFinished(this, new System.EventArgs());
            }
        }

        public override string ToString() {
            return base.ToString() + " (name='" + _streamToWriteOn.Metadata.Name + "')";
        }
    }
}
