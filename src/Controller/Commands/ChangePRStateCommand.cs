/*
 * Switches the session between playing, step playing, recording, paused and stopped. Do compares
 * the session's current state with the requested one and drives the player or the browser
 * controller to match. It stores the new state only once that work has finished, so any exception
 * thrown on the way leaves the stored state as it was. Starting playback from anything other than
 * a pause or an ongoing step run first clears every step's results and resets the browser, so the
 * run begins from the first step.
 */
using System;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using log4net;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Controller.Commands {
    public class ChangePRStateCommand : TransactionSessionCommand {
        private static readonly ILog log = LogManager.GetLogger(typeof(ChangePRStateCommand));

        private PlaybackAndRecordingState _newRecorderState;
        private IPlayer _player;
        private IBrowserController _browserController;

        public ChangePRStateCommand(PlaybackAndRecordingState newRecorderState, ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter, IPlayer player, IBrowserController browserController) : base(transactionSessionGetter){
            _newRecorderState = newRecorderState;
            _player = player;
            _browserController = browserController;
        }

        public override void Do() {
            // Captured before the switch because the session's state is only overwritten at the
            // end of Do.
            PlaybackAndRecordingState oldState = TransactionSessionGetter().PRState;
            switch (_newRecorderState) {
                case PlaybackAndRecordingState.PLAYING:
                    // Coming from PLAY_PAUSED or STEP_PLAYING, playback continues with the
                    // existing step results; any other previous state, such as STOPPED or
                    // RECORDING, restarts from the beginning.
                    if (oldState.Equals(PlaybackAndRecordingState.PLAY_PAUSED) || oldState.Equals(PlaybackAndRecordingState.STEP_PLAYING)) {
                    } else {
                        initializePlayFromBeginning();
                    }
                    // If the player is still running, the request is only logged, yet the state is
                    // still set to PLAYING at the end of Do.
                    if (_player.IsPlaying) {
                        log.Warn("Player is already playing, this click will be ignored!");
                    } else {
                        _player.Play(TransactionSessionGetter());                        
                    }
                    break;
                case PlaybackAndRecordingState.STEP_PLAYING:
                    if (!oldState.Equals(PlaybackAndRecordingState.PLAY_PAUSED) && !oldState.Equals(PlaybackAndRecordingState.STEP_PLAYING)) {
                        initializePlayFromBeginning();
                    }
                    if (_player.IsPlaying) {
                        log.Warn("Player is already playing, this click will be ignored!");
                    } else {
                        _player.PlayCurrentStep(TransactionSessionGetter());
                    }
                    break;
                case PlaybackAndRecordingState.RECORDING:
                    // Recording needs either an empty transaction, which resets the browser, or
                    // one that has been played successfully; otherwise the throw prevents the
                    // state change.
                    if (TransactionSessionGetter().Transaction.IsEmpty) {
                        _browserController.Reset();
                    } else if (!TransactionSessionGetter().Transaction.WasSuccessfullyPlayed){
                        throw new ZaldaTorException(TextKeys.ERROR_MESSAGE_TRANSACTION_NOT_PLAYED, null, "Die Transaktion wurde noch nicht abgespielt ...");
                    }
                    break;
                case PlaybackAndRecordingState.PLAY_PAUSED:
                    _player.Pause();
                    break;
                case PlaybackAndRecordingState.STOPPED:
                    _player.Stop();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("No idea how to handle PlaybackAndRecordingState '" + _newRecorderState + "'!");
            }
            TransactionSessionGetter().PRState = _newRecorderState;
        }

        private void initializePlayFromBeginning() {
            preparePlayResults();
            _browserController.Reset();
        }

        /// <summary>
        /// Marks every step in StepList as NOT_RUN after clearing its results, so no outcome from
        /// an earlier run remains.
        /// </summary>
        private void preparePlayResults() {
            foreach (TransactionStep step in TransactionSessionGetter().Transaction.StepList) {
                step.ResetPlayResults();
                step.State = TransactionStep.RunState.NOT_RUN;
            }
        }

        public override string ToString() {
            return base.ToString() + " (state='" + Enum.GetName(typeof(PlaybackAndRecordingState), _newRecorderState) + "')";
        }
    }

}
