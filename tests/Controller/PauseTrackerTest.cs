/*
 * Tests how PauseTracker measures the gap between successive TrackEvent calls: the callback gets
 * the milliseconds since the previous event, and the first event after construction or Reset
 * reports nothing. MaximumPauseMilliseconds caps the reported value when set and passes it through
 * when null. Each test collects callback values in a list and waits with real Thread.Sleep calls,
 * so the assertions check lower bounds and generous upper bounds, not exact times.
 */
using System.Collections.Generic;
using System.Threading;
using DorveRix.ZaldaTor.Utils.Delegates;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Controller {
    [TestFixture]
    internal class PauseTrackerTest {
        private PauseTracker _pauseTracker;
        private LongDelegate _callbackDelegate;
        private List<long> _callbackValues;

        [SetUp]
        public void SetUp() {
            _callbackValues = new List<long>();
            // The method group is stored once, so every TrackEvent call passes the same delegate,
            // which appends to _callbackValues.
            _callbackDelegate = callback;
            _pauseTracker = new PauseTracker();
        }

        private void callback(long value) {
            _callbackValues.Add(value);
        }

        [Test]
        public void TestTrackFirstEvent() {
            _pauseTracker.TrackEvent(_callbackDelegate);
            // The first event has no earlier timestamp, so no pause is reported.
            Assert.AreEqual(0, _callbackValues.Count);
        }

        [Test]
        public void TestTrackSecondEvent() {
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Assert.AreEqual(1, _callbackValues.Count);
            // The 100 ms sleep sets the lower bound; the actual elapsed time can only be longer.
            Assert.GreaterOrEqual(_callbackValues[0], 100);
        }

        [Test]
        public void TestTrackFifthEvent() {
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Assert.AreEqual(4, _callbackValues.Count);
            Assert.GreaterOrEqual(_callbackValues[0], 100);
            // The 190 ceiling allows for scheduler delay but would fail if the first value covered
            // two sleeps (at least 200 ms), so each pause is measured from the event just before
            // it.
            Assert.Less(_callbackValues[0], 190);
        }
		
		[Test]
		public void TestTrackMaximum() {
			_pauseTracker.MaximumPauseMilliseconds = 10;
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Assert.AreEqual(1, _callbackValues.Count);
            // With a 10 ms cap, the gap of about 100 ms is reported as exactly 10.
            Assert.AreEqual(_callbackValues[0], 10);
		}
		
		[Test]
		public void TestTrackNoMaximum() {
			// Null disables the cap, so the full gap of at least 100 ms is reported.
			_pauseTracker.MaximumPauseMilliseconds = null;
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Assert.AreEqual(1, _callbackValues.Count);
            Assert.GreaterOrEqual(_callbackValues[0], 100);
		}

        [Test]
        public void TestReset() {
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            // This drops the pause recorded before Reset, so the count below covers only events
            // after Reset.
            _callbackValues.Clear();
            _pauseTracker.Reset();
            _pauseTracker.TrackEvent(_callbackDelegate);
            Assert.AreEqual(0, _callbackValues.Count);
        }
		
		[Test]
		public void TestResetAndTwoEventsAfterwards() {
            _pauseTracker.TrackEvent(_callbackDelegate);
            Thread.Sleep(100);
            _pauseTracker.TrackEvent(_callbackDelegate);
            _callbackValues.Clear();
            _pauseTracker.Reset();
            _pauseTracker.TrackEvent(_callbackDelegate);
            _pauseTracker.TrackEvent(_callbackDelegate);
            Assert.AreEqual(1, _callbackValues.Count);
			// The two calls right after Reset give one small value, so the interval starts at the
			// event after Reset and not at the one about 100 ms earlier.
			Assert.Less(_callbackValues[0], 90);
		}
    }
}
