/*
 * Pairs a transaction's metadata with a stream; both are public fields set by the constructor, and
 * nothing here opens, reads or closes the stream.
 */
using System.IO;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using log4net;
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.Utils
{
    public class StreamWithMetadata
    {
        public TransactionMetadata Metadata;
        public Stream Stream;

        public StreamWithMetadata(TransactionMetadata metadata, Stream stream)
        {
            Metadata = metadata;
            Stream = stream;
        }
    }
}
