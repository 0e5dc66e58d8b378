/*
 * Plays back the steps of a transaction session on a new thread, either continuously until stopped
 * or one step at a time. preparePlay picks the step list and decides whether to restart from the
 * beginning. playStep runs one step through the browser controller, posts commands marking it
 * RUNNING, OK or ERROR, and waits out the rest of the per-step pause. _currentIndex persists
 * across plays, so Pause followed by Play resumes at the next step, while Stop or reaching the end
 * makes the next play start over.
 */
using log4net;
using System;
using System.Threading;
using System.Collections.Generic;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Utils.Delegates;
using DorveRix.ZaldaTor.Exceptions;

namespace DorveRix.ZaldaTor.Controller
{
    public class Player : IPlayer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Player));

        private ApplicationController.CommandExecutorDelegate _commandExecutor;
        private CommandFactory _commandFactory;
        private IBrowserController _browserController;

        private IList<TransactionStep> _transactionStepsToPlay;
        private bool _isPlaying;

        /// <summary>
        /// Index of the last step played; -1 means none yet, so the pre-increment in getNextStep
        /// yields 0.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Set by Stop or after the last step; preparePlay then rewinds _currentIndex to -1.
        /// </summary>
        private bool _resetCurrentIndex;

        /// <summary>
        /// Checked by playImpl before each step and handed to the Waiter as its stop check, so Stop
        /// or Pause act between steps.
        /// </summary>
        private bool _shouldStop;

        private int _pauseBetweenStepsMilliseconds = 1000;

        public bool IsPlaying {
            get {
                return _isPlaying;
            }
            set
            {
                _isPlaying = value;
            }
        }

        private bool GetShouldStop() {
            return _shouldStop;
        }

        public int PauseBetweenStepsMilliseconds {
            get { return _pauseBetweenStepsMilliseconds; }
            set { _pauseBetweenStepsMilliseconds = value; }
        }

        public event EventHandler PlayFinished;

        public Player(ApplicationController.CommandExecutorDelegate commandExecutor,
                      CommandFactory commandFactory,
                      IBrowserController browserController) {
            _commandExecutor = commandExecutor;
            _commandFactory = commandFactory;
            _browserController = browserController;
            _transactionStepsToPlay = null;
            _isPlaying = false;
            _shouldStop = false;
            _resetCurrentIndex = false;
            _currentIndex = -1;
        }

        public void Play(TransactionSession transactionSession) {
            if(!transactionSession.Transaction.IsEmpty) {
                preparePlay(transactionSession);

                var playThread = new Thread(this.playImpl);
                playThread.Start();
            }
        }

        /// <summary>
        /// Runs on the play thread; PlayFinished is raised only here, not after a single-step play.
        /// </summary>
        internal void playImpl()
        {
            while(!_shouldStop)
            {

                TransactionStep transactionStep = getNextStep();
                playStep(transactionStep);
            }

            postPlay();

            if(PlayFinished != null) {
                PlayFinished(this, new EventArgs());
            }

        }

        private TransactionStep getNextStep() {
            _currentIndex++;
            return _transactionStepsToPlay[_currentIndex];
        }

        /// <summary>
        /// Plays exactly one step, the one after _currentIndex, without the empty-transaction check
        /// that Play makes.
        /// </summary>
        public void PlayCurrentStep(TransactionSession transactionSession) {
            preparePlay(transactionSession);

            var playThread = new Thread(this.playCurrentStepImpl);
            playThread.Start();
        }

        internal void playCurrentStepImpl() {
            TransactionStep transactionStep = getNextStep();
            playStep(transactionStep);

            postPlay();
        }

        internal void preparePlay(TransactionSession transactionSession) {
            if(_isPlaying) {
                throw new IllegalStateException("Player is already playing and a new play is requested!");
            }
            // When manual pauses are inactive the filtered list is used, so indexes refer to that
            // list.
            if(transactionSession.Transaction.ManualPausesActive) {
                _transactionStepsToPlay = transactionSession.Transaction.StepList;
            }
            else {
                _transactionStepsToPlay = PropertyUtil.FilterOutManualPauses(transactionSession.Transaction.StepList);
            }
            _isPlaying = true;
            _shouldStop = false;
            // Without the flag the index is kept, which lets a paused run continue where it left
            // off.
            if(_resetCurrentIndex) {
                _currentIndex = -1;
            }
            _resetCurrentIndex = false;
        }

        protected void postPlay() {
            _transactionStepsToPlay = null;
            _isPlaying = false;
            _shouldStop = false;
        }

        protected void playStep(TransactionStep step) {
            // Posted before the step runs, so RUNNING precedes any OK or ERROR for the same step.
            _commandExecutor(_commandFactory.CreateSetStepMetaDataCommand(step.Id, TransactionStep.RunState.RUNNING, null));

            var tickCountStart = DateTime.Now.Ticks;

            var stepPlayer = new StepPlayer(
                    new PlayStepDelegate(step.Play),
                    step.Id,
                    _browserController,
                    _commandFactory,
                    _commandExecutor);

            StepPlayer.PlayResult playResult;
            try {
                
                // An exception from the browser controller itself counts as a failure with no
                // measured time. It is attached with the flag true here, whereas StepPlayer passes
                // false for exceptions thrown by the step.
                playResult = _browserController.Play(stepPlayer);
                    
            } catch(Exception e) {
                playResult = new StepPlayer.PlayResult(null, StepPlayer.PlayStatus.FAILURE);
                var exceptionWithBrowserInfo = _browserController.AttachBrowserExceptionInfos(e, step.Id, true);
                LogPlaybackException(e, exceptionWithBrowserInfo, step.Id, log);
                _commandExecutor(_commandFactory.CreateAttachExceptionToStepCommand(step.Id, exceptionWithBrowserInfo));
            }

            // A failure ends the whole run: it sets _shouldStop, switches the state to STOPPED and
            // marks the step ERROR.
            if(StepPlayer.PlayStatus.FAILURE.Equals(playResult.PlayStatus)) {
                _shouldStop = true;
                _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED));
                _commandExecutor(_commandFactory.CreateSetStepMetaDataCommand(step.Id, TransactionStep.RunState.ERROR,null));
            }
            else {
                if(StepPlayer.PlayStatus.UNKOWN.Equals(playResult.PlayStatus)) {
                    throw new IllegalStateException(
                        "Es konnte kein Ergebnis für das Ergebnis des Abspielens des Schrittes mit ID "
                            + step.Id
                            + " ermittelt werden! Evtl liegt ein Threading Problem vor!");
                }
                var tickCountEnd = DateTime.Now.Ticks;
                long actualMillis = DateTimeUtil.MillisecondsBetweenTicks(tickCountStart, tickCountEnd);
                // Waits only for the remainder of the step budget: with 1000 ms configured and a
                // step taking 300 ms, the waiter gets 700. A step longer than the budget gives a
                // negative value.
                var waiter = new Waiter(PauseBetweenStepsMilliseconds - actualMillis, GetShouldStop);
                waiter.wait();

                // The recorded time prefers the duration from the play result and falls back to
                // the elapsed time measured before the wait.
                _commandExecutor(
                        _commandFactory.CreateSetStepMetaDataCommand(
                                step.Id,
                                TransactionStep.RunState.OK,
                                playResult.TimeTakenMs.HasValue
                                        ? playResult.TimeTakenMs.Value
                                        : actualMillis));
            }
            // If this was the last step to play:

            if(_currentIndex + 1 >= _transactionStepsToPlay.Count) {
                // Last step played and before that no error occurred:

                _resetCurrentIndex = true;
                // After the last step the index is always marked for reset. A successful last step
                // also ends the run and posts STOPPED, while a failed one has already done both.
                if(!StepPlayer.PlayStatus.FAILURE.Equals(playResult.PlayStatus)) {
                    _shouldStop = true;
                    _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED));
                }
            }
        }

        /// <summary>
        /// Internal errors go to the error log with the stack trace. Other errors are logged at
        /// info level as the message key followed by its parameters, for example "key(params: a,
        /// b)".
        /// </summary>
        public static void LogPlaybackException(
            Exception originalException,
            ZaldaTorException exceptionWithBrowserInfo,
            long stepId,
            ILog logToUse) {
            if(exceptionWithBrowserInfo.IsInternalError) {
                logToUse.Error("An internal error ocurred during playback of step " + stepId + ": " + originalException, originalException);
            }
            else {
                logToUse.Info(
                            "An error ocurred during playback of step "
                            + stepId + ": "
                            + exceptionWithBrowserInfo.ErrorMessageKey
                            + ((exceptionWithBrowserInfo.ErrorMessageParams != null)                            
                            ? ("(params: "
                            + String.Join(", ", exceptionWithBrowserInfo.ErrorMessageParams) + ")")
                            : ""));
            }
        }

        /// <summary>
        /// Unlike Pause, Stop also makes the next play start at the first step.
        /// </summary>
        public void Stop() {
            _shouldStop = true;
            _resetCurrentIndex = true;
            _browserController.StopWaiting();
        }

        /// <summary>
        /// Keeps _currentIndex, so the next Play or PlayCurrentStep continues with the following
        /// step.
        /// </summary>
        public void Pause() {
            _shouldStop = true;
            _browserController.StopWaiting();
        }
    }
}
