/*
 * Defines the five playback and recording states and the player contract, which plays a whole
 * session or its current step, stops and pauses.
 */
using System.Windows.Forms;

using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Exceptions;

namespace DorveRix.ZaldaTor.Controller
{
    public enum PlaybackAndRecordingState
    {
        RECORDING, PLAYING, STEP_PLAYING, PLAY_PAUSED, STOPPED
    }

    public interface IPlayer
    {
        bool IsPlaying { get; set; }

        void Play(TransactionSession transactionSession);
        void PlayCurrentStep(TransactionSession transactionSession);
        void Stop();
        void Pause();
    }
}
