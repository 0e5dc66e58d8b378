/*
 * Runs Player through preparePlay and then either playImpl, which plays the whole transaction, or
 * playCurrentStepImpl, which plays one step. A mocked browser controller returns a fixed SUCCESS
 * result from Play. The tests count the Play calls and check which commands Player asks the
 * command factory for. A full run requests one change to the STOPPED state. Stepping through a
 * two-step transaction requests none. When Play throws, the exception goes through
 * AttachBrowserExceptionInfos and becomes an attach-exception command for the step with Id 1.
 */
using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;
using Moq;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Controller {
    [TestFixture]
    public class PlayerTest {
        private Player _player;
        private Mock<ApplicationController> _applicationControllerMock;
        private Mock<CommandFactory> _commandFactoryMock;
        /// <summary>
        /// This holds the status put into the canned PlayResult; the tests read Content back to
        /// confirm it is still SUCCESS after playback.
        /// </summary>
        private ObjectContainer<StepPlayer.PlayStatus> _playbackResultContainer1;
        private Mock<IBrowserController> _browserControllerMock;
        private StepPlayer.PlayResult _playResult;
        private TransactionSession _transactionSession;
        private Mock<TransactionStep> _transactionStepMock1;
        private Mock<TransactionStep> _transactionStepMock2;

        [SetUp]
        public void SetUp() {
            _applicationControllerMock = new Mock<ApplicationController>();
            _commandFactoryMock = new Mock<CommandFactory>();
            _browserControllerMock = new Mock<IBrowserController>();
            _playbackResultContainer1 = new ObjectContainer<StepPlayer.PlayStatus>(StepPlayer.PlayStatus.SUCCESS);
            _playResult = new StepPlayer.PlayResult(0L, _playbackResultContainer1.Content);
            // Every Play call returns this same result unless a test sets up the mock again.
            _browserControllerMock.Setup(mock => mock.Play(It.IsAny<StepPlayer>())).Returns(_playResult);
            // Player gets the queueing delegate, the factory and the browser controller; the tests
            // check the factory calls rather than the queue itself.
            _player = new Player(_applicationControllerMock.Object.AddCommandToQueue, _commandFactoryMock.Object, _browserControllerMock.Object);
            _transactionSession = new TransactionSession();
            _transactionStepMock1 = new Mock<TransactionStep>();
            // Distinct Ids tell the steps apart; the exception test matches on Id 1.
            _transactionStepMock1.Setup(mock => mock.Id).Returns(1);
            _transactionStepMock2 = new Mock<TransactionStep>();
            _transactionStepMock2.Setup(mock => mock.Id).Returns(2);
        }

        [Test]
        public void TestPlaySunshine1Step() {
            _transactionSession.Transaction.Add(_transactionStepMock1.Object, null);
            // preparePlay loads the session and must run before either play method.
            _player.preparePlay(_transactionSession);
            _player.playImpl();
            Assert.AreEqual(StepPlayer.PlayStatus.SUCCESS, _playbackResultContainer1.Content);
            // Playing the single step reaches the end of the transaction, so STOPPED is requested
            // once.
            _commandFactoryMock.Verify(mock => mock.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED), Times.Exactly(1));
        }

        [Test]
        public void TestStepPlaySunshine1Step() {
            _transactionSession.Transaction.Add(_transactionStepMock1.Object, null);
            _player.preparePlay(_transactionSession);
            _player.playCurrentStepImpl();
            _browserControllerMock.Verify(mock => mock.Play(It.IsAny<StepPlayer>()), Times.Exactly(1));
            Assert.AreEqual(StepPlayer.PlayStatus.SUCCESS, _playbackResultContainer1.Content);
            // When the transaction has one step, one step-play both plays it and finishes, so
            // STOPPED is still requested.
            _commandFactoryMock.Verify(mock => mock.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED), Times.Exactly(1));
        }

        [Test]
        public void TestPlaySunshine2Steps() {
            _transactionSession.Transaction.Add(_transactionStepMock1.Object, null);
            _transactionSession.Transaction.Add(_transactionStepMock2.Object, null);
            _player.preparePlay(_transactionSession);
            _player.playImpl();
            // Two steps mean two Play calls, but STOPPED is requested only once, after the last
            // step.
            _browserControllerMock.Verify(mock => mock.Play(It.IsAny<StepPlayer>()), Times.Exactly(2));
            Assert.AreEqual(StepPlayer.PlayStatus.SUCCESS, _playbackResultContainer1.Content);
            _commandFactoryMock.Verify(mock => mock.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED), Times.Exactly(1));
        }
        
        [Test]
        public void TestStepPlaySunshine2Steps() {
            _transactionSession.Transaction.Add(_transactionStepMock1.Object, null);
            _transactionSession.Transaction.Add(_transactionStepMock2.Object, null);
            _player.preparePlay(_transactionSession);
            _player.playCurrentStepImpl();
            // Only the first step is played, so the second step's Play is never called with the
            // browser controller.
            _transactionStepMock2.Verify(mock => mock.Play(_browserControllerMock.Object), Times.Exactly(0));
            Assert.AreEqual(StepPlayer.PlayStatus.SUCCESS, _playbackResultContainer1.Content);
            // The transaction is not finished after one of two steps, so STOPPED is not requested.
            _commandFactoryMock.Verify(mock => mock.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED), Times.Exactly(0));
        }

        [Test]
        public void TestPlayException() {
            System.Exception someException = new System.Exception("Kapott!");
            // This replaces the SetUp behaviour, so Play throws instead of returning the canned
            // result.
            _browserControllerMock.Setup(mock => mock.Play(It.IsAny<StepPlayer>())).Throws(someException);
            _transactionSession.Transaction.Add(_transactionStepMock1.Object, null);
            ZaldaTorException ex = new ZaldaTorException(someException);
            // The arguments (step Id 1 and true) must match exactly, or the mock returns a default
            // value instead of the wrapped exception.
            _browserControllerMock.Setup(mock => mock.AttachBrowserExceptionInfos(someException, 1, true)).Returns(ex);
            _player.preparePlay(_transactionSession);
            _player.playImpl();
            _commandFactoryMock.Verify(mock => mock.CreateAttachExceptionToStepCommand(1, It.IsAny<ZaldaTorException>()), Times.Exactly(1));
            // After the failure the run still ends with a single request for STOPPED.
            _commandFactoryMock.Verify(mock => mock.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED), Times.Exactly(1));
        }
    }
}
