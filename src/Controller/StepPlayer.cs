/*
 * Wraps the play action of one transaction step so it can be handed to the browser controller. The
 * outcome is reported through a shared container rather than a return value or exception.
 */
using System;

using log4net;

using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Utils.Delegates;

namespace DorveRix.ZaldaTor.Controller
{
    public class StepPlayer
    {
        public class PlayResult
        {
            /// <summary>
            /// Null when no duration was measured; Player then uses its own elapsed time.
            /// </summary>
            public long? TimeTakenMs;
            public PlayStatus PlayStatus;

            public PlayResult(long? timeTakenMs, PlayStatus playStatus) {
                TimeTakenMs = timeTakenMs;
                PlayStatus = playStatus;
            }
        }

        public enum PlayStatus
        {
            SUCCESS,
            FAILURE,
            /// <summary>
            /// Spelled as declared; Player treats this value as neither outcome and throws.
            /// </summary>
            UNKOWN
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(StepPlayer));

        private PlayStepDelegate _playStepDelegate;
        private long _transactionStepId;
        private IBrowserController _browserController;
        private CommandFactory _commandFactory;
        private ApplicationController.CommandExecutorDelegate _commandExecutor;

        public long TransactionStepId {
            get { return _transactionStepId; }
        }

        public StepPlayer(
            PlayStepDelegate playStepDelegate,
            long transactionStepId,
            IBrowserController browserController,
            CommandFactory commandFactory,
            ApplicationController.CommandExecutorDelegate commandExecutor
            ) {
            _playStepDelegate = playStepDelegate;
            _transactionStepId = transactionStepId;
            _browserController = browserController;
            _commandFactory = commandFactory;
            _commandExecutor = commandExecutor;
        }

        /// <summary>
        /// Its signature matches Play, so Play can be passed as this delegate.
        /// </summary>
        public delegate void PlayDelegate(ObjectContainer<PlayStatus> playResult);

        /// <summary>
        /// No exception escapes. On failure it sets FAILURE, attaches browser information with the
        /// flag false, logs through Player.LogPlaybackException and posts a command attaching the
        /// exception to the step.
        /// </summary>
        public void Play(ObjectContainer<PlayStatus> playStatusFeedback) {
            try {
                _playStepDelegate.Invoke(_browserController);
                // SUCCESS is set only after the delegate returns normally.
                playStatusFeedback.Content = PlayStatus.SUCCESS;
            } catch(Exception e) {
                playStatusFeedback.Content = PlayStatus.FAILURE;
                var exceptionWithBrowserInfo = _browserController.AttachBrowserExceptionInfos(e, _transactionStepId, false);
                Player.LogPlaybackException(e, exceptionWithBrowserInfo, _transactionStepId, log);
                _commandExecutor(_commandFactory.CreateAttachExceptionToStepCommand(_transactionStepId, exceptionWithBrowserInfo));
            }
        }
    }
}
