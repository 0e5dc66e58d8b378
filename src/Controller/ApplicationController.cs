/*
 * Runs commands one at a time on a dedicated background thread and broadcasts the resulting
 * transaction session to observers. AddCommandToQueue queues a command and signals an auto-reset
 * event. The worker started by StartQueueItemProcessing then wakes, drains the queue and calls Do
 * on each command. After each command it pushes a clone of the current session to subscribers, or
 * the exception if Do threw. The session lives in an ObservableBox, which SetNewTransactionSession
 * replaces and GetCurrentTransactionSession reads.
 */
using System.Collections.Generic;
using System.Threading;
using log4net;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Model;
using System;

namespace DorveRix.ZaldaTor.Controller {
    public class ApplicationController {
        public const string COMMAND_PROCESSOR_THREAD_NAME = "Command Processor Thread";

        public delegate void CommandExecutorDelegate(ICommand command);
        public delegate TransactionSession TransactionSessionGetterDelegate();
        public delegate void TransactionSessionSetterDelegate(TransactionSession session);

        private class SyncEvents {
            public enum EventType { NEW_ITEM_EVENT, EXIT_THREAD_EVENT};

            private EventWaitHandle _exitThreadEvent;
            private EventWaitHandle _newItemEvent;
            private WaitHandle[] _eventArray;

            public SyncEvents() {
                // Auto-reset: one wait consumes the signal, so several enqueues before the worker
                // wakes collapse into one wake-up, and the inner drain loop handles all of them.
                _newItemEvent = new AutoResetEvent(false);
                // Manual-reset: once set it stays set, so every later wait returns the exit index.
                _exitThreadEvent = new ManualResetEvent(false);
                _eventArray = new WaitHandle[2];
                // Array positions equal the enum values, so the index returned by WaitAny can be
                // compared directly with EventType.
                _eventArray[(int) EventType.NEW_ITEM_EVENT] = _newItemEvent;
                _eventArray[(int) EventType.EXIT_THREAD_EVENT] = _exitThreadEvent;
            }

            public EventWaitHandle ExitThreadEvent {
                get { return _exitThreadEvent; }
            }

            public EventWaitHandle NewItemEvent {
                get { return _newItemEvent; }
            }

            public WaitHandle[] EventArray {
                get { return _eventArray; }
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof (ApplicationController));

        private SyncEvents _syncEvents;
        private Queue<ICommand> _commandQueue;
        private object _commandQueueLock;
        private Thread _commandProcessorThread;
        private bool _running;
        private object _startThreadLock;

        private ObservableBox<TransactionSession> _sessionObservableBox;

        public ApplicationController() {
            _syncEvents = new SyncEvents();
            _commandQueue = new Queue<ICommand>();
            _commandQueueLock = new object();
            _running = false;
            _commandProcessorThread = new Thread(processQueueItems);
            _commandProcessorThread.Name = COMMAND_PROCESSOR_THREAD_NAME;
            _startThreadLock = new object();
            _sessionObservableBox = new ObservableBox<TransactionSession>();
        }

        public TransactionSession GetCurrentTransactionSession() {
            return _sessionObservableBox.CurrentValue;
        }

        /// <summary>
        /// The command is queued and the event signalled under the same lock the worker takes for
        /// Dequeue.
        /// </summary>
        public virtual void AddCommandToQueue(ICommand command) {
            lock (_commandQueueLock) {
                if (log.IsDebugEnabled) {
                    log.Debug("Adding command '" + command + "' to queue ...");
                }
                _commandQueue.Enqueue(command);
                _syncEvents.NewItemEvent.Set();
            }
        }

        private void processQueueItems() {
            // WaitAny returns the lowest signalled index. If a new item and exit are signalled
            // together, pending items are drained first, and the loop ends on the next wait.
            while (
                WaitHandle.WaitAny(_syncEvents.EventArray) !=
                (int) SyncEvents.EventType.EXIT_THREAD_EVENT) {
                while (_commandQueue.Count > 0) {
                    ICommand command;
                    lock (_commandQueueLock) {
                        command = _commandQueue.Dequeue();
                    }
                    try {                        
                        log.Info("Executing command '" + command + "' ...");
                        command.Do();
                        log.Debug("Finished executing command '" + command + "', notifying observers ...");
                        // Observers receive the session after every successful command, not once
                        // per batch.
                        _sessionObservableBox.NotifyNext();
                    } catch (Exception e) {
                        log.Info("Caught Exception (" + e
                            + ") while executing a command (" + command + "), notifying observers ...");
                        // A failing command is reported to observers, and the loop continues with
                        // the next command.
                        _sessionObservableBox.NotifyError(e);
                    }
                }
            }
            _running = false;
        }

        public void StartQueueItemProcessing() {
            log.Info("Starting processing of command queue ...");
            // The lock around the _running check makes a concurrent second start throw
            // IllegalStateException instead of starting the thread twice.
            lock (_startThreadLock) {
                if(_running) {
                    throw new IllegalStateException("The command processing thread is already running!");
                }
                _commandProcessorThread.Start();
                _running = true;
            }
        }

        /// <summary>
        /// This only sets the exit event and returns without waiting; the worker finishes the drain
        /// it is in before it sees the signal.
        /// </summary>
        public void StopQueueItemProcessing() {
            _syncEvents.ExitThreadEvent.Set();
        }

        public IDisposable Subscribe(IObserver<TransactionSession> observer) {
            return _sessionObservableBox.Subscribe(observer);
        }

        public void SetNewTransactionSession(TransactionSession session) {
            _sessionObservableBox.CurrentValue = session;
        }

        public void EndObserverTransmission() {
            _sessionObservableBox.EndTransmission();
        }
    }
}
