/*
 * Tests that Recorder builds a step through the step factory for each user action and wraps it in
 * a command from CreateNewStepCommand. The recorder then queues that command or skips it depending
 * on what it has seen of the session state. The mocks are wired so that OpenUrl("url") produces a
 * known step and command. Verifying AddCommandToQueue with that command shows whether the recorder
 * queued it. An automatically tracked pause is queued even when no session has been passed in.
 */
using System;
using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using Moq;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Controller {
    [TestFixture]
    public class RecorderTest {
        private Recorder _recorder;
        private Mock<ApplicationController> _applicationControllerMock;
        private Mock<CreateNewStepCommand> _commandMock;
        private Mock<TransactionStep> _transactionStepMock;
        private Mock<CommandFactory> _commandFactoryMock;
        private Mock<TransactionStepFactory> _transactionStepFactoryMock;
        private Mock<TransactionSession> _transactionSessionMock;
        private Mock<IPauseTracker> _pauseTrackerMock;

        [SetUp]
        public void SetUp() {
            _applicationControllerMock = new Mock<ApplicationController>();
            _commandMock = new Mock<CreateNewStepCommand>();
            _transactionStepMock = new Mock<TransactionStep>();
            _commandFactoryMock = new Mock<CommandFactory>();
            // The command mock is returned only for this exact step instance, which links each
            // factory call to the queue check.
            _commandFactoryMock.Setup(mock => mock.CreateNewStepCommand(_transactionStepMock.Object)).Returns(_commandMock.Object);
            _transactionStepFactoryMock = new Mock<TransactionStepFactory>();
            // Only a call with null and "url" returns the known step; any other arguments give a
            // different result.
            _transactionStepFactoryMock.Setup(mock => mock.CreateOpenUrlStep(null, "url")).Returns(_transactionStepMock.Object);
            _transactionSessionMock = new Mock<TransactionSession>();
            _pauseTrackerMock = new Mock<IPauseTracker>();
            // Recorder gets the application controller's AddCommandToQueue as its queueing
            // delegate, along with both factories and a mocked pause tracker.
            _recorder = new Recorder(_applicationControllerMock.Object.AddCommandToQueue, _commandFactoryMock.Object, _transactionStepFactoryMock.Object, _pauseTrackerMock.Object);
        }
        
        [Test]
        public void TestRecordActionStateNotSet() {
            _recorder.OpenUrl("url");
            // With no session given through OnNext, the step and command are still built, but
            // nothing is queued.
            _applicationControllerMock.Verify(mock => mock.AddCommandToQueue(_commandMock.Object), Times.Exactly(0));
            _transactionStepFactoryMock.Verify(
                mock => mock.CreateOpenUrlStep(null, "url"),
                Times.Exactly(1));
            _commandFactoryMock.Verify(mock => mock.CreateNewStepCommand(_transactionStepMock.Object), Times.Exactly(1));
        }

        [Test]
        public void TestRecordActionRecordingInactive() {
            _transactionSessionMock.Setup(mock => mock.PRState).Returns(PlaybackAndRecordingState.STOPPED);
            // The session reaches the recorder through the IObserver OnNext callback; with the
            // STOPPED state it still builds the step but does not queue it.
            _recorder.OnNext(_transactionSessionMock.Object);
            _recorder.OpenUrl("url");
            _applicationControllerMock.Verify(mock => mock.AddCommandToQueue(_commandMock.Object), Times.Exactly(0));
            _transactionStepFactoryMock.Verify(
                mock => mock.CreateOpenUrlStep(null, "url"),
                Times.Exactly(1));
            _commandFactoryMock.Verify(mock => mock.CreateNewStepCommand(_transactionStepMock.Object), Times.Exactly(1));
        }

        [Test]
        public void TestRecordAutomaticallyTrackedPause() {
            _transactionStepFactoryMock.Setup(
                mock => mock.CreateManualPauseStep(null, 1000)).Returns(_transactionStepMock.Object);
            // The 1000 ms value goes to CreateManualPauseStep, and the resulting command is queued
            // without any session state having been set.
            _recorder.AutomaticallyTrackedManualPause(1000);
            _commandFactoryMock.Verify(
                mock => mock.CreateNewStepCommand(_transactionStepMock.Object),
                Times.Exactly(1));
            _applicationControllerMock.Verify(mock => mock.AddCommandToQueue(_commandMock.Object), Times.Exactly(1));
        }
    }
}
