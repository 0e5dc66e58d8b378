/*
 * Declares event tracking with a LongDelegate consumer, a settable last-event time, and reset.
 */
using DorveRix.ZaldaTor.Utils.Delegates;

namespace DorveRix.ZaldaTor.Controller
{
    public interface IPauseTracker
    {
        void TrackEvent(LongDelegate pauseConsumer);

        void SetTimeOfLastEventToNow();

        void Reset();
    }
}
