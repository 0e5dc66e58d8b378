/*
 * Measures the gap between successive recorded events and passes it, capped at a maximum, to a
 * caller-supplied consumer. Reset clears the last event so the next TrackEvent reports nothing,
 * while SetTimeOfLastEventToNow restarts the interval without reporting.
 */
using DorveRix.ZaldaTor.Utils;
using System;

namespace DorveRix.ZaldaTor.Controller
{
    public class PauseTracker : IPauseTracker
    {
        /// <summary>
        /// Null means no event since construction or the last Reset.
        /// </summary>
        private long? lastEvent;

        private object lastEventSemaphore = new Object();

        public long? MaximumPauseMilliseconds {
            set { maximumPauseMilliseconds = value; }
        }

        private long? maximumPauseMilliseconds = 5000;

        public PauseTracker() {
            Reset();
        }

        public virtual void TrackEvent(Utils.Delegates.LongDelegate pauseConsumer) {
            lock(lastEventSemaphore)
            {
                long ticksNow = DateTime.Now.Ticks;
                long msNow = DateTimeUtil.TicksToMilliseconds(ticksNow);

                if(lastEvent != null)
                {
                    // Example: a last event at 10000 ms and now at 18000 ms gives 8000, which the
                    // default cap of 5000 cuts to 5000; a 1200 ms gap passes unchanged.
                    long msDifference = msNow - lastEvent.Value;
                    msDifference = limitTimeInterval(msDifference);
                    // The consumer runs while the lock is still held.
                    pauseConsumer.Invoke(msDifference);
                }

                lastEvent = msNow;
            }
        }

        public void SetTimeOfLastEventToNow()
        {
            lock(lastEventSemaphore)
            {
                lastEvent = DateTimeUtil.TicksToMilliseconds(DateTime.Now.Ticks);
            }
        }

        private long limitTimeInterval(long timeSinceLastEvent)
        {
            if(maximumPauseMilliseconds != null)
            {
                return (timeSinceLastEvent > maximumPauseMilliseconds)
                     ? maximumPauseMilliseconds.Value : timeSinceLastEvent;
            }
            else
            {
                return timeSinceLastEvent;
            }
        }

        public virtual void Reset() {
            lock(lastEventSemaphore)
            {
                lastEvent = null;
            }
        }
    }
}
