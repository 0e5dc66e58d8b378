using System;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Remote;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.View;
using DorveRix.ZaldaTor.Properties;

namespace DorveRix.ZaldaTor.Controller
{
    /// <summary>
    /// Verantwortlich für das einmalige Erzeugen von Objekten der Anwendung. 
    /// Ziel ist es die Abhängigkeiten der Objekte untereinander vollständig in 
    /// dieser Klasse zu halten. Die einzelnen Objekte sollen dann autonom arbeiten können
    /// und nur diesen ApplicationContext benutzen müssen.
    /// Ziel ist es auch die spezifische Implementierung einer Sicht nur noch
    /// in dieser Klasse abhängig implementieren zu müssen. Alle anderen Komponenten
    /// referenzieren nur die Schnittstelle bzw. das Interface der Sicht.
    /// Vorteil: Nur hier wird die Sicht selbst konstruiert. D.h. zum Einsatz einer anderen Sicht, 
    /// muss nur hier Code ausgetauscht werden. 
    /// </summary>
    /// <remarks>
    /// Achtung: Noch nicht vollständig realisiert, siehe oben.
    /// </remarks>
    public class ApplicationContext
    {
        /// <summary>
        /// Supported by Schema 'ModelSynchroniser'
        /// </summary>
        public delegate IDisposable ObserverSubscribeDelegate(IObserver<TransactionSession> observer);

        private ApplicationController _applicationController;
        private ApplicationController.TransactionSessionGetterDelegate _transactionSessionGetter;
        private ApplicationController.TransactionSessionSetterDelegate _transactionSessionSetter;
        private ApplicationController.CommandExecutorDelegate _commandExecutor;
        private IIdProvider _idProvider;
        private ITextProvider _textProvider;
        private TransactionStepFactory _transactionStepFactory;
        private ISessionIO _sessionIO;
        private CommandFactory _commandFactory;
        private EditControlFactory _editControlFactory;
        private IPauseTracker _pauseTracker;
        private IRecorder _recorder;
        private IServerConnector _serverConnector;
        private TransactionStorageManager _transactionStorageManager;
        private PersistentCookieDeleter _persistentCookieDeleter;
        private TransactionPropertyEditForm _transactionPropertyEditForm;
        private MainForm _mainForm;
        private DocumentAccessor _documentAccessor;
        private IBrowserController _browserController;
        private Player _player;
        private BatchController _batchController;

        /// <summary>
        /// Die Komponente liefert die Ausführungsdelegate für STeps und Commands
        /// </summary>
        public ApplicationController ApplicationController
        {
            get { return _applicationController; }
        }
        /// <summary>
        /// Der Executor zum Registrieren von Commands
        /// (zur Steuerung der Transaction-Session
        /// </summary>
        public ApplicationController.CommandExecutorDelegate CommandExecutor
        {
            get { return _commandExecutor; }
        }

        /// <summary>
        /// Die Fabrik für die Commands der TransactionSession
        /// </summary>
        public CommandFactory CommandFactory
        {
            get { return _commandFactory; }
        }


        /// <summary>
        /// Object for recording scripts
        /// </summary>
        public IRecorder Recorder
        {
            get { return _recorder; }
        }

        /// <summary>
        /// Manager for storing, loading and deleting transaction, independent 
        /// if stored on the server or local.
        /// </summary>
        public TransactionStorageManager TransactionStorageManager
        {
            get { return _transactionStorageManager; }
        }

        public MainForm MainForm
        {
            get { return _mainForm; }
        }

        public BatchController BatchController
        {
            get { return _batchController; }
        }

        /// <summary>
        /// Builds the whole object graph once, and every property returns null until this has run.
        /// Construction follows the constructor dependencies, so a component can only move below
        /// the components it receives.
        /// </summary>
        public void Initialize(Program.Options options, string programVersion)
        {

            _applicationController = new ApplicationController();
            // Every component receives these delegates, all bound to the single
            // ApplicationController. They therefore all read, replace and queue against the same
            // current session.
            _transactionSessionGetter = _applicationController.GetCurrentTransactionSession;
            _transactionSessionSetter = _applicationController.SetNewTransactionSession;
            _commandExecutor = _applicationController.AddCommandToQueue;
            _idProvider = new DefaultIdProvider();
            _textProvider = new DefaultTextProvider(Program.GetLanguage());
            _transactionStepFactory = new TransactionStepFactory(_idProvider, _textProvider);

            _sessionIO = new XMLSessionIO(_idProvider, _transactionStepFactory, programVersion);

            _commandFactory = new CommandFactory(_transactionSessionGetter,
                                                 _transactionSessionSetter,
                                                 _sessionIO,
                                                 _idProvider);

            _editControlFactory = new EditControlFactory(_textProvider);
            _pauseTracker = new PauseTracker();
            _recorder = new Recorder(_commandExecutor, _commandFactory, _transactionStepFactory, _pauseTracker);

            _serverConnector = new WDS24ServerConnector(options.GetServerUrl(), Settings.Default.language, programVersion, _textProvider);
            // Any data source other than local selects the remote storage manager. The server
            // connector is created in both cases because MainForm always receives it.
            if (Program.DataSource.local.Equals(options.DataSource))
            {
                _transactionStorageManager = new LocalTransactionStorageManager(_commandExecutor, _commandFactory, _textProvider);
            }
            else
            {
                _transactionStorageManager = new RemoteTransactionStorageManager(_commandExecutor, _commandFactory, _textProvider, _serverConnector);
            }

            _persistentCookieDeleter = new PersistentCookieDeleter(_textProvider, options.BatchMode);
            _transactionPropertyEditForm = new TransactionPropertyEditForm(_textProvider, _editControlFactory, _commandExecutor, _commandFactory);

            _mainForm = new MainForm(_commandFactory, _transactionStepFactory, _applicationController, _editControlFactory, _recorder, _textProvider, _transactionStorageManager, _serverConnector, options.BatchMode, _persistentCookieDeleter, _transactionPropertyEditForm);
            _browserController = new BrowserController(_mainForm, _textProvider);
            _player = new Player(_commandExecutor, _commandFactory, _browserController);
            _player.PauseBetweenStepsMilliseconds = Settings.Default.PauseBetweenStepsMilliseconds;

            // CommandFactory has to exist before MainForm, but Player and BrowserController can
            // only be created after MainForm. These two are therefore handed to the factory here.
            _commandFactory.Player = _player;
            _commandFactory.BrowserController = _browserController;

            // BatchController exists only in batch mode; otherwise the property stays null.
            if (options.BatchMode)
            {
                // The wait time given here is replaced by the transaction's timeout when
                // StartTimerCommand runs.
                Timer timeMarker = new Timer(0);
                // Passing null as the cookie deleter makes RunBatch skip cookie deletion.
                _batchController = new BatchController(options.TransactionFile, options.ResultFile, _commandExecutor, _commandFactory, _player, ((options.DeleteCookies) ? _persistentCookieDeleter : null), timeMarker, options.KeepLog);
            }
        }

    }
}
