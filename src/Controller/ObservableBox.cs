using System;
using System.Collections.Generic;

namespace DorveRix.ZaldaTor.Controller
{
    /// <summary>
    /// Observable box following Observer Pattern.
    /// </summary>
    /// <typeparam name="T">The type of the value hold in this box observable.</typeparam>
    internal class ObservableBox<T> : IObservable<T> where T : ICloneable {

        private List<IObserver<T>> _observers;
        private T _currentValue;

        public T CurrentValue {
            get { return _currentValue; }
            set { _currentValue = value; }
        }

        public ObservableBox() {
            _observers = new List<IObserver<T>>();
        }

        /// <summary>
        /// Subscribing the same observer again does not add it twice, but it still returns a new
        /// Unsubscriber. Disposing any of these removes the observer.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer) {
            if(!_observers.Contains(observer)) {
                _observers.Add(observer);
            }
            return new Unsubscriber(_observers, observer);
        }

        private class Unsubscriber : IDisposable {
            private List<IObserver<T>> _observers;
            private IObserver<T> _observer;

            public Unsubscriber(List<IObserver<T>> observers, IObserver<T> observer)
            {
                _observers = observers;
                _observer = observer;
            }

            public void Dispose() {
                // The Contains check makes repeated Dispose calls harmless.
                if (_observer != null && _observers.Contains(_observer)) {
                    _observers.Remove(_observer);
                }
            }
        }

        public void NotifyNext() {
            if (_currentValue != null) {
                // Each observer gets its own clone, so changes to one copy do not reach other
                // observers or the box. Nothing is sent while the value is null.
                _observers.ForEach(o => o.OnNext((T) _currentValue.Clone()));
            }
        }

        public void NotifyError(Exception e) {
            _observers.ForEach(o => o.OnError(e));
        }

        /// <summary>
        /// End the transmission by notying all subscribed observers that 
        /// new updates will NOT be transmited any more. This is a killing pill
        /// to stop the communication.
        /// </summary>
        public void EndTransmission() {
            // Iterates over a copy because OnCompleted may unsubscribe, which would change the
            // list during iteration. The Contains check skips observers already removed that way.
            var clonedObservers = _observers.ToArray();
            foreach (var observer in clonedObservers)
            {
                if(_observers.Contains(observer))
                {
                    observer.OnCompleted();
                }
            }

            _observers.Clear();
        }
    }
}
