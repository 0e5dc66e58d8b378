/*
 * Turns user actions in the browser into new transaction steps while recording is on, and inserts
 * manual pause steps for the time the user spent between actions. It tracks the playback/recording
 * state by observing the transaction session and drops actions in any other state. Each recorded
 * action first lets the pause tracker report the gap since the previous event, which enqueues a
 * pause step. It then enqueues the action's own step.
 */
using System.Windows.Forms;
using System;
using DorveRix.ZaldaTor.Utils.Delegates;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Controller.Commands;
using log4net;

namespace DorveRix.ZaldaTor.Controller
{
    public class Recorder : IRecorder, IObserver<TransactionSession> {
        private static readonly ILog log = LogManager.GetLogger(typeof(Recorder));

        /// <summary>
        /// Copied from each session update in OnNext; starts as STOPPED.
        /// </summary>
        private PlaybackAndRecordingState _state;
        private ApplicationController.CommandExecutorDelegate _commandExecutor;
        private CommandFactory _commandFactory;
        private TransactionStepFactory _transactionStepFactory;
        private IPauseTracker _pauseTracker;

        public Recorder(ApplicationController.CommandExecutorDelegate commandExecutor,
                        CommandFactory commandFactory,
                        TransactionStepFactory transactionStepFactory,
                        IPauseTracker pauseTracker) {
            _commandExecutor = commandExecutor;
            _commandFactory = commandFactory;
            _transactionStepFactory = transactionStepFactory;
            _state = PlaybackAndRecordingState.STOPPED;
            _pauseTracker = pauseTracker;
        }

        public bool GetRecordingActive() {
            return PlaybackAndRecordingState.RECORDING.Equals(_state);
        }

        public void OnCompleted()
        {
            _pauseTracker.Reset();
        }

        public void OnError(Exception error)
        {
            _pauseTracker.Reset();
        }

        public void OnNext(TransactionSession value)
        {
            // A change of state, for example entering RECORDING, clears the tracker so the first
            // action afterwards records no pause.
            if(_state != value.PRState)
            {
                _pauseTracker.Reset();
            }
            _state = value.PRState;
        }

        /// <summary>
        /// Restarts the pause measurement when a page finishes, so the load time before it is not
        /// counted as a user pause.
        /// </summary>
        public void WebsiteCompleted() {
            if(PlaybackAndRecordingState.RECORDING.Equals(_state)) {
                _pauseTracker.SetTimeOfLastEventToNow();
            }
        }

        private void executeIfRecordingEnabled(CreateNewStepCommand command) {
            if (PlaybackAndRecordingState.RECORDING.Equals(_state)) {
                // The pause consumer enqueues its step synchronously here, so the pause step is
                // queued ahead of the action's step.
                _pauseTracker.TrackEvent(AutomaticallyTrackedManualPause);
                log.Info("Recording user action, enqueuing command to create new " + command.NewStep + " ...");
            	_commandExecutor(command);
            }
        }

        /// <summary>
        /// Called by the tracker with the capped gap; it creates and enqueues the pause step
        /// without checking the recording state itself.
        /// </summary>
        public void AutomaticallyTrackedManualPause(long milliseconds)
        {
        	_commandExecutor(_commandFactory.CreateNewStepCommand(
                    _transactionStepFactory.CreateManualPauseStep(null, milliseconds)));
        }

		public void OpenUrl(String url) {
            executeIfRecordingEnabled(_commandFactory.CreateNewStepCommand(
                    _transactionStepFactory.CreateOpenUrlStep(null, url)));
        }

        public void ElementClicked(HtmlElement clickedElement, int hitNumber) {
            executeIfRecordingEnabled(_commandFactory.CreateNewStepCommand(
                    _transactionStepFactory.CreateMouseClickStep(new ElementIdentifier(clickedElement), hitNumber)));
        }

        public void FormFieldFilled(string fieldName, string value, int hitNumber) {
            executeIfRecordingEnabled(_commandFactory.CreateNewStepCommand(
                    _transactionStepFactory.CreateFillFormFieldStep(fieldName, value, hitNumber)));
        }

        public void WindowSelected(int windowIndex) {
            // Negative indexes are not recorded; the log message treats -1 as no open tab.
            if (windowIndex >= 0) {
                executeIfRecordingEnabled(_commandFactory.CreateNewStepCommand(
                        _transactionStepFactory.CreateChangeWindowStep(windowIndex)));
            } else {
                log.Info("Tab -1 was to be selected - ignoring, because this indicates no tab is open.");
            }
        }
    }
}
