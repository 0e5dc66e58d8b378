/*
 * Ends a batch run: writes the session's results to a file, derives an exit code and message, and
 * exits the program. The exit code is CRASH when an exception was handed in or anything inside the
 * try block throws, CRITICAL when the transaction's overall result is not OK, and OK otherwise.
 * Program.Exit is reached on every path, and the log file is deleted only after a run without
 * exception when keeping the log was not requested.
 */
using System;
using System.IO;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;
using log4net;
using log4net.Appender;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class WriteResultFileThenExitCommand : TransactionSessionCommand {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        private string _resultFile;
        private ISessionIO _sessionIo;
        private DateTime _startTime;
        private DateTime _endTime;
        private Exception _exception;
        private bool _keepLog;

        public WriteResultFileThenExitCommand(ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter, ISessionIO sessionIo, String resultFile, DateTime startTime, DateTime endTime, Exception exception, bool keepLog) : base(transactionSessionGetter){
            _sessionIo = sessionIo;
            _resultFile = resultFile;
            _startTime = startTime;
            _endTime = endTime;
            _exception = exception;
            _keepLog = keepLog;
        }

        public override void Do() {
            var message = "";
            Program.ExitCode exitCode;
            // Starts at 0 so the exit call still has a duration when GetTimeTakenMs throws.
            long transactionDurationMs = 0;
            try {
                transactionDurationMs = TransactionSessionGetter().Transaction.GetTimeTakenMs();
                log.Info("Writing result file ...");
                // File.Create overwrites an existing result file.
                using (var stream = File.Create(_resultFile)) {
                    _sessionIo.WriteTransactionResult(TransactionSessionGetter(), stream, _startTime, transactionDurationMs, _exception);
                }
                log.Info("Batch finished!");
                if (_exception != null) {
                    message = _exception.GetType().Name + ": " + _exception.Message;
                    exitCode = Program.ExitCode.CRASH;
                } else if (!TransactionSessionGetter().Transaction.IsOverallResultOk()) {
                    // Counts visible steps up to and including the first that is not OK, giving
                    // its 1-based position: with states OK, OK, FAILED the message is Step 3
                    // failed. If every visible step is OK, the count equals the number of visible
                    // steps.
                    long numFailed = 0;
                    foreach (var step in TransactionSessionGetter().Transaction.VisibleStepList) {
                        numFailed++;
                        if (!TransactionStep.RunState.OK.Equals(step.State)) {
                            break;
                        }
                    }
                    message = "Step " + numFailed + " failed";
                    exitCode = Program.ExitCode.CRITICAL;
                } else {
                    message = "All tests passed successfully in " + StringUtil.MillisecondsToSecondsAsString(transactionDurationMs) + " seconds";
                    exitCode = Program.ExitCode.OK;
                }
                if (_exception == null && !_keepLog) {
                    deleteLog();
                }
            }catch (Exception e) {
                message = e.Message;
                exitCode = Program.ExitCode.CRASH;
                log.Error(e);
            }
            Program.Exit(exitCode, message, transactionDurationMs);
        }

        private static void deleteLog() {
            // The cast throws if the named appender is not a FileAppender; the catch in Do then
            // turns that into a CRASH exit.
            var appender = (FileAppender) Program.FindAppender(Program.FILE_APPENDER_NAME);
            if (appender != null) {
                String logFile = appender.File;

                // The file name is read first, then the repository is shut down so its appenders
                // close the log file before it is deleted.
                log4net.LogManager.GetRepository().Shutdown();
                File.Delete(logFile);
            }            
        }

        public override string ToString() {
            return base.ToString() + " (Exception='" + _exception + "')";
        }
    }
}
