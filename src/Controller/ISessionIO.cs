/*
 * Reads and writes a TransactionSession from and to streams, and writes a run result with start
 * time, duration and exception.
 */
using System;
using System.IO;
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.Controller
{
    public interface ISessionIO
    {
        TransactionSession ReadSession(Stream streamToReadSession);

        void WriteSession(TransactionSession session, Stream streamToWriteSession);

        void WriteTransactionResult(TransactionSession session, Stream streamToWriteSession, DateTime startTime, long duration, Exception exception);
    }
}
