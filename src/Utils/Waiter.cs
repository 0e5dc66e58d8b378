/*
 * Blocks the calling thread for a set time, checking a stop condition about every 100 ms so the
 * wait can end early.
 */
using System;
using System.Threading;

namespace DorveRix.ZaldaTor.Utils
{
	public class Waiter {
		long _milliseconds;
		Delegates.ConditionalDelegate _shouldStop;
		
		public Waiter(long milliseconds, Delegates.ConditionalDelegate shouldStop) {
			this._milliseconds = milliseconds;
			this._shouldStop = shouldStop;
		}
		
		public void wait() {
			// A zero or negative duration returns at once.
			if( _milliseconds > 0 ) {
				DateTime waitUntilTime = DateTime.Now.AddMilliseconds(_milliseconds);
				while ( DateTime.Now < waitUntilTime && !_shouldStop()) {
					Thread.Sleep(100);
				}
			} else {
				// no waiting, because the thread would sleep forever
			}
		}
	}
}
