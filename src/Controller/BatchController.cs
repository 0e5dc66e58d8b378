/*
 * Runs one transaction file unattended and finishes by writing a result file. RunBatch deletes
 * persistent cookies when a deleter was given, loads the transaction, subscribes to PlayFinished,
 * starts the timer and switches to playing, sending each step as a factory-built command through
 * the executor delegate. A finished playback and a reported error (caught in RunBatch or received
 * through OnError) both end in writeResultFileThenExit, which stops the timer and issues the
 * result command with the start and end times.
 */
using DorveRix.ZaldaTor.Model;
using System;
using DorveRix.ZaldaTor.Utils;
using System.IO;
using log4net;

namespace DorveRix.ZaldaTor.Controller {
  public class BatchController : IObserver<TransactionSession> {
    private static readonly ILog log = LogManager.GetLogger(typeof(BatchController));

    private String _transactionFile;
    private String _resultFile;
    private ApplicationController.CommandExecutorDelegate _commandExecutor;
    private CommandFactory _commandFactory;
    private Player _player;
    private DateTime _startTime;
    /// <summary>
    /// Kept in a field so that the finish handler and ReportError can both remove it from
    /// PlayFinished.
    /// </summary>
    private EventHandler _playFinishedHandler;
    private PersistentCookieDeleter _persistentCookieDeleter;
	  private Timer _timer;
		private bool _keepLog;
		/// <summary>
		/// True after the last result file was written for an exception; the next write then keeps
		/// the existing file instead of deleting it.
		/// </summary>
		private bool _exceptionResultFileWasWritten;

    public BatchController(String transactionFile
                        , String resultFile
                        , ApplicationController.CommandExecutorDelegate commandExecutor
                        , CommandFactory commandFactory
                        , Player player
                        , PersistentCookieDeleter persistentCookieDeleter
												, Timer timer
												, bool keepLog) {
        _transactionFile = transactionFile;
        _resultFile = resultFile;
        _commandExecutor = commandExecutor;
        _commandFactory = commandFactory;
        _player = player;
        _persistentCookieDeleter = persistentCookieDeleter;
	      _timer = timer;
				_keepLog = keepLog;
				_exceptionResultFileWasWritten = false;
        _playFinishedHandler = new EventHandler(_player_PlayFinished);
    }

    public void RunBatch() {
        try {
            if (_persistentCookieDeleter != null) {
                _persistentCookieDeleter.DeleteCookies();
            }
						// A missing or unreadable transaction file throws here, and the catch
						// block turns that into an error result file.
						FileStream transactionFileInput = File.OpenRead(_transactionFile);
						TransactionMetadata transactionMetadata = new TransactionMetadata();
						transactionMetadata.Name = _transactionFile;
            _commandExecutor(_commandFactory.CreateLoadTransactionCommand(new StreamWithMetadata(transactionMetadata, transactionFileInput)));
            // Subscribed before the PLAYING change, so an end of playback caused by that command
            // reaches the handler.
            _player.PlayFinished += _playFinishedHandler;
            // If RunBatch fails before this line, the start time handed to the result command is
            // the default DateTime.MinValue.
            _startTime = DateTime.Now;
            _commandExecutor(_commandFactory.CreateStartTimerCommand(_timer));
            _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.PLAYING));
		        log.Info("Batch started!");
        }
        catch (Exception e) {
            ReportError(e);
        }
    }

    void _player_PlayFinished(object sender, EventArgs e) {
        // Unsubscribing first stops a further PlayFinished from writing a second result.
        _player.PlayFinished -= _playFinishedHandler;
        writeResultFileThenExit(null);
    }

	  private void writeResultFileThenExit(Exception exception) {
			lock (this) {
				_timer.Abort();
				DateTime endTime = DateTime.Now;
				// Trace: an error report writes a file and sets the flag; a later call without an
				// exception keeps that file, issues the command again and clears the flag. Without
				// an earlier error write, an existing file is deleted first.
				if (File.Exists(_resultFile) && !_exceptionResultFileWasWritten) {
					log.Warn("Deleting existing result file '" + _resultFile + "'!");
					File.Delete(_resultFile);
				}
				createFileAndCommand(exception, endTime);
				_exceptionResultFileWasWritten = exception != null;
			}
    }

    private void createFileAndCommand(Exception exception, DateTime endTime) {
        _commandExecutor(_commandFactory.CreateWriteResultFileThenExitCommand(
						  _resultFile
              , _startTime
              , endTime
              , exception
							, _keepLog));
    }

    public void ReportError(Exception exception) {
	    // Removing a handler that is not subscribed has no effect, so this also works when
	    // RunBatch failed before subscribing.
	    _player.PlayFinished -= _playFinishedHandler;
			log.Error(exception, exception);
      writeResultFileThenExit(exception);
    }

      /// <summary>
      /// Only OnError causes any action; completion and new session values are ignored.
      /// </summary>
      public void OnCompleted() {
      }

      public void OnError(Exception error) {
          ReportError(error);
      }

      public void OnNext(TransactionSession value) {
      }

  }
}
