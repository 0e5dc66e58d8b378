/*
 * Waits on a new thread and, unless Abort was called before the wait ends, logs a timeout message
 * and ends the program through Program.Exit with the CRITICAL exit code. Abort only sets a flag,
 * so the sleeping thread still runs for the full wait.
 */
using System.Threading;
using log4net;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model.TransactionSteps;
namespace DorveRix.ZaldaTor.Utils
{
    public class Timer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Timer));
        private int _waitTimeMs;
        private bool _aborted;

        public int WaitTimeMs
        {
            get { return _waitTimeMs; }
            set { _waitTimeMs = value; }
        }

        public Timer(int waitTimeMs)
        {
            _waitTimeMs = waitTimeMs;
            _aborted = false;
        }

        /// <summary>
        /// Each call starts another waiting thread; all of them check the same aborted flag.
        /// </summary>
        public void StartAsynchronously()
        {
            Thread thread = new Thread(start);
            thread.Start();
        }

        public void Abort()
        {
            _aborted = true;
        }

        private void start()
        {
            Thread.Sleep(_waitTimeMs);
            if (!_aborted)
            {
                string msg = "Der Transaktionstimeout (" + _waitTimeMs + " ms) wurde erreicht!";
                log.Info(msg);
                Program.Exit(Program.ExitCode.CRITICAL, msg, _waitTimeMs);
            }
        }

    }
}
