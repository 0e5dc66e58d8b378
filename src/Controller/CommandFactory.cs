/*
 * Builds the command objects that the controllers pass to the command executor, giving each one
 * the collaborators it needs: the transaction-session getter, the setter for commands that replace
 * the session, session IO, the id provider, the player and the browser controller. Player and
 * BrowserController are settable properties, so they must be assigned before the commands that use
 * them are created, because each command receives the values current at its creation. The
 * parameterless constructor leaves every collaborator null. Virtual methods let a subclass
 * substitute the commands they create.
 */
using System;
using System.Collections.Generic;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Controller {
  public class CommandFactory {
    /// <summary>
    /// Nearly every command reads the current session through this getter rather than receiving a
    /// session object.
    /// </summary>
    private ApplicationController.TransactionSessionGetterDelegate _transactionSessionGetter;
    /// <summary>
    /// Only the load and new-empty-session commands receive the setter, since they replace the
    /// session.
    /// </summary>
    private ApplicationController.TransactionSessionSetterDelegate _transactionSessionSetter;
    private ISessionIO _sessionIO;
    private IPlayer _player;
    private IIdProvider _idProvider;
    private IBrowserController _browserController;

    public IPlayer Player {
      get { return _player; }
      set { _player = value; }
    }

    public IBrowserController BrowserController {
      get { return _browserController; }
      set { _browserController = value; }
    }

    public CommandFactory(ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter, ApplicationController.TransactionSessionSetterDelegate transactionSessionSetter, ISessionIO sessionIO, IIdProvider idProvider) {
      _transactionSessionGetter = transactionSessionGetter;
      _transactionSessionSetter = transactionSessionSetter;
      _sessionIO = sessionIO;
      _idProvider = idProvider;
    }

		//.... für Testzwecke
		public CommandFactory() {
		}

	  /// <summary>
	  /// The exception is handed over as is and attached to the step with the given id.
	  /// </summary>
	  public virtual ICommand CreateAttachExceptionToStepCommand(long transactionStepId, ZaldaTorException exception) {
      return new AttachExceptionToStepCommand(transactionStepId, exception, _transactionSessionGetter);
    }

    /// <summary>
    /// Null run state or time taken are passed on unchanged.
    /// </summary>
    public virtual ICommand CreateSetStepMetaDataCommand(long transactionStepId, TransactionStep.RunState? runState, long? timeTaken) {
      return new SetStepMetaDataCommand(transactionStepId, runState, timeTaken, _transactionSessionGetter);
    }

    public virtual CreateNewStepCommand CreateNewStepCommand(TransactionStep newStep) {
			return new CreateNewStepCommand(newStep, _transactionSessionGetter);
		}

    public ICommand CreateModifyStepCommand(long transactionStepId, IList<Model.Property> propertyList) {
      return new ModifyStepCommand(transactionStepId, propertyList, _transactionSessionGetter);
    }

    public ICommand CreateModifyTransactionCommand(IList<Model.Property> propertyList) {
      return new ModifyTransactionCommand(propertyList, _transactionSessionGetter);
    }

    /// <summary>
    /// stepIdToSelectAfterwards may be null.
    /// </summary>
    public ICommand CreateDeleteStepCommand(long stepId, long? stepIdToSelectAfterwards) {
      return new DeleteStepCommand(stepId, stepIdToSelectAfterwards, _transactionSessionGetter);
    }

    public ICommand CreateChangeSelectionCommand(long selectedStepId) {
      return new ChangeSelectionCommand(selectedStepId, _transactionSessionGetter);
    }

    public ICommand CreateRefreshCommand() {
      return new RefreshCommand();
    }

		public virtual ICommand CreateChangePRStateCommand(PlaybackAndRecordingState newRecorderState) {
			// Takes the player and browser controller current at this call, so both properties
			// must be set beforehand.
			return new ChangePRStateCommand(newRecorderState, _transactionSessionGetter, _player, _browserController);
		}

    /// <summary>
    /// moveBeforeStepId may be null.
    /// </summary>
    public ICommand CreateMoveStepCommand(long stepToMoveId, long? moveBeforeStepId) {
      return new MoveStepCommand(stepToMoveId, moveBeforeStepId, _transactionSessionGetter);
    }

    public SaveTransactionCommand CreateSaveTransactionCommand(StreamWithMetadata streamToWriteOn) {
      return new SaveTransactionCommand(streamToWriteOn, _sessionIO, _transactionSessionGetter);
    }

    public ICommand CreateLoadTransactionCommand(StreamWithMetadata streamToReadFrom) {
      // Gets the browser controller, the session IO to read the stream, and the setter to install
      // the loaded session.
      return new LoadTransactionCommand(streamToReadFrom, _sessionIO, _transactionSessionGetter, _transactionSessionSetter, _browserController);
    }

    public ICommand CreateCreateNewEmptySessionTransactionCommand() {
      // Uses the id provider for the new session and the setter to install it.
      return new CreateNewEmptySessionCommand(_idProvider, _transactionSessionGetter, _transactionSessionSetter, _browserController);
    }
	  public ICommand CreateSetTransactionSessionNameCommand(string nameToSet) {
			return new SetTransactionNameCommand(_transactionSessionGetter, nameToSet);
    }

    public ICommand CreateWriteResultFileThenExitCommand(string resultFile, DateTime startTime, DateTime endTime, Exception exception, bool keepLog) {
        // Combines session IO with the batch times, the exception (null on success) and the
        // keepLog flag.
        return new WriteResultFileThenExitCommand(_transactionSessionGetter, _sessionIO, resultFile, startTime, endTime, exception, keepLog);
    }

    public ICommand CreateStartTimerCommand(Timer timer) {
      return new StartTimerCommand(_transactionSessionGetter, timer);
    }
  }
}
