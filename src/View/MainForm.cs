/*
 * Hosts the recorder's main window: a tabbed set of embedded web browsers, the transaction step
 * tree, the step editor and the toolbars that drive playback and recording. Most toolbar clicks
 * turn into commands built by the command factory and are queued through the controller's
 * AddCommandToQueue; open and save go straight to the storage manager instead. The form observes
 * the controller's TransactionSession and redraws titles and button states on the UI thread
 * through BeginInvoke. Only the browser in the selected tab carries the Navigating,
 * WebsiteCompleted and NavigateError handlers, and they move whenever the selection changes. Queue
 * processing starts when the form is first shown, and RegisterObservers must be called before
 * session updates reach the form and its child views.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Properties;
using DorveRix.ZaldaTor.Remote;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Utils.Delegates;
using ExtendedWebBrowser;
using log4net;
using DorveRix.ZaldaTor;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.View
{
    public partial class MainForm : Form, IObserver<TransactionSession>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MainForm));

        /// <summary>
        /// Shown in the window caption, followed by the transaction name when there is one, and
        /// passed as the first parameter of the about text.
        /// </summary>
        public const string APP_TITLE = "ZaldaTor Transaction Manager";

        private CommandFactory _commandFactory;
        private TransactionStepFactory _transactionStepFactory;
        /// <summary>
        /// Owns the command queue; every command built by the click handlers reaches it through
        /// _commandExecutor.
        /// </summary>
        private ApplicationController _applicationController;       
        /// <summary>
        /// Bound to _applicationController.AddCommandToQueue, so invoking it queues a command
        /// rather than running it inline.
        /// </summary>
        private ApplicationController.CommandExecutorDelegate _commandExecutor;
        private EditControlFactory _editControlFactory;
        private ITextProvider _textProvider;
        private IRecorder _recorder;
        private TransactionStorageManager _transactionStorageManager;
        private TransactionPropertyEditForm _transactionPropertyEditForm;
        private TabControl _browserTabControl;
        private TransactionTreeView _transactionStepsTreeView;
        private TransactionStepEditControl _transactionStepEditPanel;
        /// <summary>
        /// Kept parallel to the tab pages: the browser at index i sits on tab page i, so tab
        /// indexes from the tab control are used directly as list indexes.
        /// </summary>
        private IList<ZaldatorWebBrowser> _browserControls;

        /// <summary>
        /// Created once in the constructor so that the same delegate instances can be attached and
        /// later detached with -= as the selected tab changes.
        /// </summary>
        private ZaldatorWebBrowser.WebsiteCompletedEventHandler _websiteCompletedDelegate;
        private WebBrowserNavigatingEventHandler _webBrowserNavigatingEventHandler;
        private ZaldatorWebBrowser.WebBrowserNavigateErrorEventHandler _navigateErrorHandler;

        private IServerConnector _serverConnector;
        private string _transactionName;

        /// <summary>
        /// In batch mode errors are neither logged nor shown, the browser tab control gets a fixed
        /// size and browsers lose their scroll bars.
        /// </summary>
        private bool _batchMode;
        private PersistentCookieDeleter _persistentCookiesDeleter;

        /// <summary>
        /// Set by MainForm_Navigating and cleared by ResetNavigatingEventCaught; while it is false,
        /// completion events from the browser are not forwarded.
        /// </summary>
        protected bool _navigatingEventCaught;
        
        /// <summary>
        /// Index of the tab whose browser currently holds the three moved handlers; null means no
        /// tab exists yet, or the tabs were just cleared.
        /// </summary>
        private int? _browserTabControlSelectedIndex;

        #region DllImports


        /// <summary>
        /// WinINet option passed to InternetSetOption in ClearBrowserTabsAndSessionData to end the
        /// current browser session.
        /// </summary>
        const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);
        #endregion
        
        /// <summary>
        /// Receives navigation errors turned into ZaldaTorException; with no subscriber,
        /// handlePlaybackException throws the exception instead.
        /// </summary>
        public event ThreadExceptionEventHandler PlaybackRelatedException;

        /// <summary>
        /// Returns null until the first tab is created and again after
        /// ClearBrowserTabsAndSessionData, so callers have to check for null.
        /// </summary>
        public ZaldatorWebBrowser CurrentWebBrowser
        {
            get
            {
                if (_browserTabControlSelectedIndex.HasValue)
                {
                    return _browserControls[_browserTabControlSelectedIndex.Value];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// True once an accepted navigation has begun and no completion has been reported since.
        /// </summary>
        public bool NeedsWaitForCompletion
        {
            get
            {
                return _navigatingEventCaught;
            }
        }

        public MainForm(
            CommandFactory commandFactory,
            TransactionStepFactory transactionStepFactory,
            ApplicationController applicationController,
            EditControlFactory editControlFactory,
            IRecorder recorder,
            ITextProvider textProvider,
            TransactionStorageManager transactionStorageManager,
            IServerConnector serverConnector,
            bool batchMode,
            PersistentCookieDeleter persistentCookiesDeleter,
            TransactionPropertyEditForm transactionPropertyEditForm)
        {
            _commandFactory = commandFactory;
            _transactionStepFactory = transactionStepFactory;
            _applicationController = applicationController;
            _editControlFactory = editControlFactory;
            _recorder = recorder;
            _textProvider = textProvider;
            _transactionStorageManager = transactionStorageManager;
            _serverConnector = serverConnector;
            _batchMode = batchMode;
            _persistentCookiesDeleter = persistentCookiesDeleter;
            _transactionPropertyEditForm = transactionPropertyEditForm;

            // Must exist before initializeNonDesignerComponents, which hands it to the tree view
            // and the step edit panel.
            _commandExecutor = new ApplicationController.CommandExecutorDelegate(_applicationController.AddCommandToQueue);
            _browserControls = new List<ZaldatorWebBrowser>();
            _browserTabControlSelectedIndex = null;

            _transactionName = null;

            _websiteCompletedDelegate = new ZaldatorWebBrowser.WebsiteCompletedEventHandler(webBrowser_WebsiteCompleted);
            _webBrowserNavigatingEventHandler = new WebBrowserNavigatingEventHandler(MainForm_Navigating);
            _navigateErrorHandler = new ZaldatorWebBrowser.WebBrowserNavigateErrorEventHandler(MainForm_NavigateError);
            // Starts with no pending navigation, so an early completion event is ignored.
            ResetNavigatingEventCaught();
            
            InitializeComponent();
            // Runs after InitializeComponent because it adds controls to browserPanel and the
            // split container panels and sizes them from the designer layout.
            initializeNonDesignerComponents();
            // Queue processing starts only once the window is visible; the designer's Dispose
            // stops it again.
            Shown += MainForm_Shown;
            // The form listens to its own WebsiteCompleted event so that the recorder learns of
            // every completion that gets forwarded.
            WebsiteCompleted += self_WebsiteCompleted;
        }

        private void self_WebsiteCompleted(object sender, ZaldatorWebBrowser.WebsiteCompletedEventArgs eventArgs)
        {
            _recorder.WebsiteCompleted();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            _applicationController.StartQueueItemProcessing();
        }

        private void initializeNonDesignerComponents()
        {
            _browserTabControl = new TabControl();

            browserPanel.Controls.Add(_browserTabControl);

            _browserTabControl.Name = "browserTabControl";
            _browserTabControl.SelectedIndex = 0;

            if (_batchMode)
            {
                // In batch mode the control keeps a fixed size with no anchoring; otherwise it
                // fills the panel below the address row and grows with it, so a 1625 by 1163 panel
                // gives a 1613 by 1127 tab control.
                _browserTabControl.Size = new Size(1038, 800);
            }
            else
            {
                _browserTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                _browserTabControl.Location = new Point(7, 30);
                _browserTabControl.Size = browserPanel.Size - new Size(12, 36);
            }
            _browserTabControl.TabIndex = 2;

            _browserTabControl.SelectedIndexChanged += browserTabControl_SelectedIndexChanged;

            _transactionStepsTreeView = new TransactionTreeView(_commandExecutor, _commandFactory, _textProvider);

            transactionStepsPanel.Controls.Add(_transactionStepsTreeView);

            _transactionStepsTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _transactionStepsTreeView.Location = new Point(32, 3);
            _transactionStepsTreeView.Name = "transactionStepsTreeView";
            // Sized from Panel1's client area minus the offset of its own location, so it fills
            // the space to the right of the vertical transaction tool strip.
            _transactionStepsTreeView.Size = new Size(transactionSplitContainer.Panel1.ClientSize.Width - _transactionStepsTreeView.Location.X - 8, transactionSplitContainer.Panel1.ClientSize.Height - _transactionStepsTreeView.Location.Y - 3);
            _transactionStepsTreeView.TabIndex = 0;

            _transactionStepEditPanel = new TransactionStepEditControl(_editControlFactory, _commandFactory, _commandExecutor, _textProvider);

            transactionSplitContainer.Panel2.Controls.Add(_transactionStepEditPanel);

            _transactionStepEditPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _transactionStepEditPanel.Location = new Point(3, 3);
            _transactionStepEditPanel.Size = new Size(transactionSplitContainer.Panel2.ClientSize.Width - 10, transactionSplitContainer.Panel2.ClientSize.Height - 10);
            _transactionStepEditPanel.BorderStyle = BorderStyle.FixedSingle;

            // Adds one drop-down entry per name in Program.Language; languageMenuitem_Click parses
            // that same text back into the enum.
            foreach (string languageName in Enum.GetNames(typeof(Program.Language)))
            {
                ToolStripItem menuItem = new ToolStripMenuItem(languageName);

                menuItem.Click += languageMenuitem_Click;

                languageButton.DropDownItems.Add(menuItem);
            }
        }


        private void languageMenuitem_Click(object sender, EventArgs e)
        {
            // The clicked item's text is the enum name, which is then used as the button label,
            // the saved setting and the parsed language.
            string text = ((ToolStripItem)sender).Text;

            languageButton.Text = text;
            // The choice is saved before it is applied, so it persists even if applying the texts
            // fails.
            Settings.Default.language = text;
            Settings.Default.Save();
            ApplyLanguage((Program.Language)Enum.Parse(typeof(Program.Language), text, true));
        }

        /// <summary>
        /// Sets the text provider's language first, because every text reloaded after it is looked
        /// up in the new language.
        /// </summary>
        public void ApplyLanguage(Program.Language language)
        {
            log.Debug("Loading language "
                + Enum.GetName(typeof(Program.Language), language) + " ...");
            _textProvider.SetLanguage(language);
            updateLanguageButton(language);
            loadTexts(mainToolStrip.Items);
            loadTexts(transactionToolStrip.Items);
            addressLabel.Text = _textProvider.GetText(TextKeys.LABEL_ADDRESS);
            _transactionStepEditPanel.ReloadTexts();
        }

        private void updateLanguageButton(Program.Language language)
        {
            languageButton.Text = Enum.GetName(typeof(Program.Language), language);
        }

        /// <summary>
        /// Builds each tooltip key from the item's Tag, for example Tag "save" gives
        /// "toolTipText_save"; separators and buttons without a string Tag keep their tooltip.
        /// </summary>
        private void loadTexts(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Tag != null && item.Tag is string)
                {
                    item.ToolTipText = _textProvider.GetText("toolTipText_" + (string)item.Tag);
                }
            }
        }

        /// <summary>
        /// Subscribes the form, the tree view, the step editor and the property form to the
        /// controller; none of them gets session updates before this is called.
        /// </summary>
        public void RegisterObservers()
        {
            _applicationController.Subscribe(this);
            _applicationController.Subscribe(_transactionStepsTreeView);
            _applicationController.Subscribe(_transactionStepEditPanel);
            _applicationController.Subscribe(_transactionPropertyEditForm);
        }

        public void OnCompleted()
        {
        }

        /// <summary>
        /// Known errors that are ZaldaTorException and not marked internal show a localized message
        /// built from their key and parameters; any other error opens the error report dialog with
        /// the full exception text. Both are posted with BeginInvoke so the dialogs open on the UI
        /// thread.
        /// </summary>
        public void OnError(Exception error)
        {
            if (!_batchMode)
            {
                log.Error(error, error);
                string completeExceptionString = StringUtil.ExceptionToString(error);
                if (error is ZaldaTorException && !((ZaldaTorException)error).IsInternalError)
                {
                    ZaldaTorException zaldaTorException = (ZaldaTorException)error;
                    string errorMessage = _textProvider.GetText(zaldaTorException.ErrorMessageKey, zaldaTorException.ErrorMessageParams);
                    this.BeginInvoke(new StringDelegate(showErrorMessage), errorMessage);
                }
                else
                {
                    this.BeginInvoke(new StringDelegate(showErrorReportDialog), completeExceptionString);
                }
            }
        }

        private void showErrorMessage(string errorMessage)
        {
            MessageBox.Show(errorMessage, _textProvider.GetText(TextKeys.ERROR_MESSAGE_BOX_CAPTION),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// A report is built and sent through the server connector only when the user closes the
        /// dialog with OK; it holds the transaction name when known, the user's message, the
        /// exception text and the session log.
        /// </summary>
        private void showErrorReportDialog(string completeExceptionString)
        {
            using (ErrorDialog errorDialog = new ErrorDialog(_textProvider))
            {
                DialogResult dialogResult = errorDialog.ShowDialog();

                if (DialogResult.OK.Equals(dialogResult))
                {
                    StringBuilder txtErrorReport = new StringBuilder("Error in Transaction");
                    if (_transactionName != null)
                    {
                        txtErrorReport.Append(" '" + _transactionName + "'");
                    }
                    txtErrorReport.Append("\n\n");
                    txtErrorReport.Append("UserMessage:\n");
                    txtErrorReport.Append(errorDialog.UserMessage);
                    txtErrorReport.Append("\n\n");
                    txtErrorReport.Append("Exception:\n");
                    txtErrorReport.Append(completeExceptionString);
                    txtErrorReport.Append("\n\n");
                    txtErrorReport.Append("\n\n");
                    txtErrorReport.Append("Log:\n");
                    txtErrorReport.Append(Program.GetSessionLog());
                    txtErrorReport.Append("\n\n");

                    _serverConnector.TransmitErrorReport(txtErrorReport.ToString());
                }
            }
        }

        /// <summary>
        /// Updates may come from outside the UI thread, so the redraw is posted to it with
        /// BeginInvoke instead of touching controls here.
        /// </summary>
        public void OnNext(TransactionSession value)
        {
            this.BeginInvoke(new UpdateViewDelegate(updateView), value);
        }
        public event ZaldatorWebBrowser.WebsiteCompletedEventHandler WebsiteCompleted;

        /// <summary>
        /// Maps each playback and recording state to the enabled and checked state of the main
        /// toolbar buttons; a state not listed in the switch leaves the buttons as they are.
        /// </summary>
        private void updateView(TransactionSession value)
        {
            _transactionName = value.Transaction.Metadata.Name;
            Text = (APP_TITLE) + (_transactionName == null ? "" : " - " + _transactionName);

            switch (value.PRState)
            {
                case PlaybackAndRecordingState.PLAYING:
                    setTransactionToolStripButtonsEnabled(false);

                    playButton.Enabled = false;
                    playStepButton.Enabled = false;
                    playStepButton.CheckState = CheckState.Unchecked;
                    pauseButton.Enabled = true;
                    pauseButton.CheckState = CheckState.Unchecked;
                    stopButton.Enabled = true;
                    recordButton.Enabled = false;
                    recordButton.CheckState = CheckState.Unchecked;
                    break;

                case PlaybackAndRecordingState.STEP_PLAYING:
                    setTransactionToolStripButtonsEnabled(false);

                    playButton.Enabled = true;
                    playStepButton.Enabled = true;
                    playStepButton.CheckState = CheckState.Checked;
                    pauseButton.Enabled = false;
                    pauseButton.CheckState = CheckState.Unchecked;
                    stopButton.Enabled = true;
                    recordButton.Enabled = false;
                    recordButton.CheckState = CheckState.Unchecked;
                    break;

                case PlaybackAndRecordingState.PLAY_PAUSED:
                    setTransactionToolStripButtonsEnabled(true);

                    // Play and play step stay disabled while the transaction has no steps.
                    playButton.Enabled = !value.Transaction.IsEmpty;
                    playStepButton.Enabled = !value.Transaction.IsEmpty;
                    playStepButton.CheckState = CheckState.Unchecked;
                    pauseButton.Enabled = false;
                    pauseButton.CheckState = CheckState.Checked;
                    stopButton.Enabled = true;
                    recordButton.Enabled = true;
                    recordButton.CheckState = CheckState.Unchecked;
                    break;

                case PlaybackAndRecordingState.STOPPED:
                    setTransactionToolStripButtonsEnabled(true);

                    playButton.Enabled = !value.Transaction.IsEmpty;
                    playStepButton.Enabled = !value.Transaction.IsEmpty;
                    playStepButton.CheckState = CheckState.Unchecked;
                    pauseButton.Enabled = false;
                    pauseButton.CheckState = CheckState.Unchecked;
                    stopButton.Enabled = false;
                    recordButton.Enabled = true;
                    recordButton.CheckState = CheckState.Unchecked;
                    break;

                case PlaybackAndRecordingState.RECORDING:
                    setTransactionToolStripButtonsEnabled(false);

                    playButton.Enabled = false;
                    playStepButton.Enabled = false;
                    playStepButton.CheckState = CheckState.Unchecked;
                    pauseButton.Enabled = false;
                    pauseButton.CheckState = CheckState.Unchecked;
                    stopButton.Enabled = true;
                    // Record stays enabled and checked while recording, but recordButton_Click
                    // ignores clicks in that state; recording ends through stop.
                    recordButton.Enabled = true;
                    recordButton.CheckState = CheckState.Checked;
                    break;
            }
        }

        /// <summary>
        /// Only these four insert buttons are toggled; the other buttons on the transaction tool
        /// strip keep their state in every playback state.
        /// </summary>
        private void setTransactionToolStripButtonsEnabled(bool enabled)
        {
            insertOpenUrlStepButton.Enabled = enabled;
            insertMouseClickStepButton.Enabled = enabled;
            insertFillFormStepButton.Enabled = enabled;
            insertChangeWindowStepButton.Enabled = enabled;
        }

        private void newButton_Click(object sender, EventArgs e)
        {
            // Creating a new session goes through the command queue, unlike open and save below,
            // which call the storage manager directly.
            _commandExecutor(_commandFactory.CreateCreateNewEmptySessionTransactionCommand());
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            _transactionStorageManager.LoadTransaction();
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            _transactionStorageManager.SaveTransaction();
        }

        private void saveAsButton_Click(object sender, EventArgs e)
        {
            _transactionStorageManager.SaveTransactionAs();
        }

        private void pauseButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.PLAY_PAUSED));
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.STOPPED));
        }

        private void recordButton_Click(object sender, EventArgs e)
        {
            // Queues RECORDING only when the button is not already checked, so a second click
            // during recording does nothing.
            if (!CheckState.Checked.Equals(recordButton.CheckState))
            {
                _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.RECORDING));
            }
        }

        private void playStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.STEP_PLAYING));
        }

        private void playButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateChangePRStateCommand(PlaybackAndRecordingState.PLAYING));
        }

        private void deleteStepButton_Click(object sender, EventArgs e)
        {
            _transactionStepsTreeView.DeleteSelectedNode();
        }

        private void insertOpenUrlStepButton_Click(object sender, EventArgs e)
        {
            // Each insert handler builds an empty step from the factory and queues a NewStep
            // command; only this one then moves focus to the step tree.
            TransactionStep newStep = _transactionStepFactory.CreateOpenUrlStep(null, null);

            _commandExecutor(_commandFactory.CreateNewStepCommand(newStep));
            _transactionStepsTreeView.Focus();
        }

        private void insertMouseClickStepButton_Click(object sender, EventArgs e)
        {
            TransactionStep newStep = _transactionStepFactory.CreateMouseClickStep(null);

            _commandExecutor(_commandFactory.CreateNewStepCommand(newStep));
        }

        private void insertFillFormStepButton_Click(object sender, EventArgs e)
        {
            TransactionStep newStep = _transactionStepFactory.CreateFillFormFieldStep(null);

            _commandExecutor(_commandFactory.CreateNewStepCommand(newStep));
        }

        private void insertWaitForStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreateWaitForStep(null)));
        }

        private void insertPauseStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreatePauseStep(null)));
        }

        private void insertChangeWindowStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreateChangeWindowStep(null)));
        }

        private void insertStopWatchStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreateStopWatchStep(null)));
        }

        private void insertCheckStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreateCheckStep(null)));
        }

        private void insertParserStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreateParserStep(null)));
        }

        private void insertCloseWindowStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreateCloseWindowStep(null)));
        }

        private void insertPopupHandlerStepButton_Click(object sender, EventArgs e)
        {
            _commandExecutor(_commandFactory.CreateNewStepCommand(_transactionStepFactory.CreatePopupHandlerStep(null)));
        }

        private void addressTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Return))
            {
                if (!UrlChecker.IsProtocolOk(_addressTextBox.Text))
                {
                    _addressTextBox.Text = "http://" + _addressTextBox.Text;
                }
                OpenUrl(_addressTextBox.Text);
            }
        }
        public void ResetNavigatingEventCaught()
        {
            _navigatingEventCaught = false;
        }

        /// <summary>
        /// Tells the recorder first, then creates the first tab if none exists and navigates the
        /// browser of the selected tab with an explicit Accept header.
        /// </summary>
        public void OpenUrl(string url)
        {
            _recorder.OpenUrl(url);
            log.Info("Opening url '" + url + "'");
            if (_browserTabControl.TabCount == 0)
            {
                createNewBrowserTab();
                // Records the new tab as the selected one, since CurrentWebBrowser and the handler
                // moves depend on this index.
                _browserTabControlSelectedIndex = _browserTabControl.SelectedIndex;
            }
            string headers = "Accept: text/html,application/xhtml+xml,application/xml,*/*\r\n";
            _browserControls[_browserTabControl.SelectedIndex].Navigate(url, "", null, headers);
            try
            {
                // Parsed only as a check after Navigate; on UriFormatException WebsiteCompleted is
                // raised directly with 0 and the address field and tab text are cleared.
                Uri uri = new Uri(url);
            }
            catch (UriFormatException e)
            {
                log.Info("Invalid uri: " + url + " (" + e + ")");
                informWebsiteCompleted(this, new ZaldatorWebBrowser.WebsiteCompletedEventArgs(0));
                _addressTextBox.Text = "";
                _browserTabControl.SelectedTab.Text = "";
            }
        }

        /// <summary>
        /// Clears the navigating flag before raising the form's WebsiteCompleted, so the next
        /// completion is forwarded only after a new accepted navigation.
        /// </summary>
        private void informWebsiteCompleted(object sender, ZaldatorWebBrowser.WebsiteCompletedEventArgs eventArgs)
        {
            log.Debug("Website completed!");
            ResetNavigatingEventCaught();
            if (WebsiteCompleted != null)
            {
                // piping event by own event
                WebsiteCompleted(sender, eventArgs);
            }
        }

        /// <summary>
        /// Passed to each browser as its window creator; it opens another tab and returns that
        /// browser's Application object.
        /// </summary>
        private object createNewBrowserTabAndReturnHandle()
        {
            ZaldatorWebBrowser webBrowser = createNewBrowserTab();

            return webBrowser.Application;
        }

        /// <summary>
        /// Closes a tab at the browser's request: the tab page goes first, then the browser's
        /// completion handler is detached, the browser is removed from the list and disposed.
        /// </summary>
        private void closeTab(int tabIndex)
        {
            log.Debug("Closing tab '" + tabIndex + "' (0-based) ...");

            // the selected tab keeps its browser when a tab before it closes: only its index moves
            if (tabIndex < _browserTabControlSelectedIndex)
            {
                _browserTabControlSelectedIndex--;
            }
            _browserTabControl.Controls.RemoveAt(tabIndex);

            ZaldatorWebBrowser closeMe = _browserControls[tabIndex];

            closeMe.WebsiteCompleted -= _websiteCompletedDelegate;

            _browserControls.RemoveAt(tabIndex);
            closeMe.Dispose();
        }

        private ZaldatorWebBrowser createNewBrowserTab()
        {
            ZaldatorWebBrowser webBrowser =
                new ZaldatorWebBrowser(_recorder,
                    new ZaldatorWebBrowser.WindowCreatorDelegate(createNewBrowserTabAndReturnHandle),
                    new ZaldatorWebBrowser.CloseTabDelegate(closeTab),
                    _textProvider);

            webBrowser.Dock = DockStyle.Fill;
            webBrowser.ScriptErrorsSuppressed = true;
            // Starts rundll32 with the Internet Options control panel entry each time a tab is
            // created, without waiting for it to finish.
            Process.Start("rundll32.exe", "InetCpl.cpl,ClearMyTracksByProcess 2");

            if (_batchMode)
            {
                webBrowser.ScrollBarsEnabled = false;
            }

            _browserControls.Add(webBrowser);

            TabPage newTabPage = new TabPage();

            newTabPage.Controls.Add(webBrowser);
            newTabPage.Padding = new Padding(3);
            newTabPage.UseVisualStyleBackColor = true;

            _browserTabControl.TabPages.Add(newTabPage);
            _browserTabControl.SelectedTab = newTabPage;

            // Progress and URL changes are handled for every tab, whether selected or not.
            webBrowser.ProgressChanged += new WebBrowserProgressChangedEventHandler(webBrowser_ProgressChanged);
            webBrowser.UrlChanged += new ZaldatorWebBrowser.UrlChangedEventHandler(webBrowser_UrlChanged);
            // later tabs get their handlers when browserTabControl_SelectedIndexChanged selects them
            if (_browserControls.Count == 1)
            {
                initializeWebbrowserEvents(webBrowser);
            }

            IWebBrowser2 webBrowser2 = webBrowser.ActiveXInstance as IWebBrowser2;

            webBrowser2.Silent = false;

            return webBrowser;
        }

        private void webBrowser_WebsiteCompleted(object sender, ZaldatorWebBrowser.WebsiteCompletedEventArgs eventArgs)
        {
            // Completions without an accepted navigation since the last reset are dropped and
            // reach neither the recorder nor other listeners.
            if (_navigatingEventCaught)
            {
                informWebsiteCompleted(sender, eventArgs);
            }
        }

        private void webBrowser_UrlChanged(object sender, ZaldatorWebBrowser.UrlChangedEventArgs e)
        {
            updateTitle(e.Url);
        }

        /// <summary>
        /// Wraps the failure in a NavigateError ZaldaTorException whose message parameters are the
        /// URL, with null turned into an empty string, and the status code.
        /// </summary>
        private void MainForm_NavigateError(object sender, ZaldatorWebBrowser.WebBrowserNavigateErrorEventArgs e)
        {
            log.Debug("Handling NavigateError ...");

            string url = e.Url == null ? "" : e.Url;

            ZaldaTorException ex = new ZaldaTorException(
                        ZaldaTorException.ErrorCode.NavigateError,
                        new string[] { url, e.StatusCode.ToString() },
                        "Url '" + url + "' konnte in frame '" + e.Frame + "' nicht geladen werden, StatusCode='"
                        + e.StatusCode + "'.");
            ex.NavigateErrorStatusCode = e.StatusCode.ToString();

            handlePlaybackException(ex);
        }

        private void handlePlaybackException(ZaldaTorException ex)
        {
            log.Debug("Caught playback related exception, sending it to registrees ...");

            if (PlaybackRelatedException == null)
            {
                log.Debug("Nobody registered for playback exception, throwing it ...");
                throw ex;
            }
            PlaybackRelatedException(this, new ThreadExceptionEventArgs(ex));
        }
        private void updateTitle(Uri url)
        {
            if (url != null)
            {
                _addressTextBox.Text = url.ToString();
            }
        }

        /// <summary>
        /// Clears the navigating flag, then attaches the three moved handlers to the browser at the
        /// tab control's current selection.
        /// </summary>
        private void initializeWebbrowserEvents(WebBrowser webBrowser)
        {
            ResetNavigatingEventCaught();
            _browserControls[_browserTabControl.SelectedIndex].Navigating += _webBrowserNavigatingEventHandler;
            _browserControls[_browserTabControl.SelectedIndex].WebsiteCompleted += _websiteCompletedDelegate;
            _browserControls[_browserTabControl.SelectedIndex].NavigateError += _navigateErrorHandler;
        }

        /// <summary>
        /// Detaches the three handlers from the previously selected browser and attaches them to
        /// the newly selected one, then refreshes the address field and tells the recorder the
        /// 1-based window number, so selecting tab index 1 records window 2. When no tab was
        /// selected before, only the index is stored.
        /// </summary>
        private void browserTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_browserTabControlSelectedIndex != null
                    && _browserTabControlSelectedIndex != _browserTabControl.SelectedIndex)
            {
                _browserControls[(int)_browserTabControlSelectedIndex].Navigating -= _webBrowserNavigatingEventHandler;
                _browserControls[(int)_browserTabControlSelectedIndex].WebsiteCompleted -= _websiteCompletedDelegate;
                _browserControls[(int)_browserTabControlSelectedIndex].NavigateError -= _navigateErrorHandler;

                // A selected index of -1 means no tab is selected, so nothing is attached or
                // recorded.
                if (!(_browserTabControl.SelectedIndex < 0))
                {
                    initializeWebbrowserEvents(_browserControls[_browserTabControl.SelectedIndex]);
                    updateTitle(_browserControls[_browserTabControl.SelectedIndex].Url);

                    _recorder.WindowSelected(_browserTabControl.SelectedIndex + 1);
                }
            }
            _browserTabControlSelectedIndex = _browserTabControl.SelectedIndex;
        }

        private void MainForm_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Once set, the flag stays true until reset; only URLs that HtmlUtil.UriHasHttpSchema
            // accepts can set it.
            _navigatingEventCaught = _navigatingEventCaught || HtmlUtil.UriHasHttpSchema(e.Url);
        }


        private void webBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            log.Debug("Current loading state " + e.CurrentProgress + " / " + e.MaximumProgress);

            // Negative progress values are treated as 0.
            long currentProgress = e.CurrentProgress > 0 ? e.CurrentProgress : 0;
            long maximumProgress = e.MaximumProgress > 0 ? e.MaximumProgress : 0;

            // Halves nothing but divides both values by 256 until they fit an int, keeping their
            // ratio: 5,000,000,000 of 10,000,000,000 becomes 19,531,250 of 39,062,500.
            while (currentProgress > int.MaxValue || maximumProgress > int.MaxValue)
            {
                currentProgress /= 256;
                maximumProgress /= 256;
            }

            // Caps the current value at the maximum, because ProgressBar throws when Value is
            // above Maximum.
            if (currentProgress > maximumProgress)
            {
                currentProgress = maximumProgress;
            }

            // The bar is shown only while loading is unfinished; with both values 0 it is hidden.
            progressBar.Visible = currentProgress < maximumProgress;
            progressBar.Maximum = (int)maximumProgress;
            progressBar.Value = (int)currentProgress;
        }

        /// <summary>
        /// Disposes every browser and resets the selected index to null, so CurrentWebBrowser
        /// returns null and the next OpenUrl builds a fresh first tab.
        /// </summary>
        public void ClearBrowserTabsAndSessionData()
        {
            log.Info("Clearing browser tabs ...");

            _browserTabControl.TabPages.Clear();

            foreach (ZaldatorWebBrowser webBrowser in _browserControls)
            {
                webBrowser.Dispose();
            }
            _browserControls.Clear();
            _browserTabControlSelectedIndex = null;

            _addressTextBox.Clear();

            log.Info("Creating new browser session ...");

            try
            {
                InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
            }
            catch (DllNotFoundException e)
            {
                log.Info("No WinINet session to end on this system: " + e.Message);
            }
        }

        /// <summary>
        /// Takes a 1-based window number, the same numbering the recorder receives, so window 1
        /// selects tab index 0.
        /// </summary>
        public void SelectWindow(int windowIndex)
        {
            _browserTabControl.SelectedIndex = windowIndex - 1;
        }



        private void _errorToolStripButton_Click(object sender, EventArgs e)
        {
            throw new Exception("Das hat wohl niemand erwartet!");
        }

        private void deleteCookiesButton_Click(object sender, EventArgs e)
        {
            _persistentCookiesDeleter.DeleteCookies();
        }

        private void showInfoButton_Click(object sender, EventArgs e)
        {
            MessageBox.Show(_textProvider.GetText(TextKeys.DIALOG_TEXT_ABOUT,
                   new string[] { APP_TITLE, Program.ProgramVersion }),
                _textProvider.GetText(TextKeys.DIALOG_TITLE_INFORMATION),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void editTransactionPropertiesButton_Click(object sender, EventArgs e)
        {
            // The property form is initialized before it is shown modally.
            _transactionPropertyEditForm.Initialize();
            _transactionPropertyEditForm.ShowDialog();
        }

        private void refreshHtmlStructureButton_Click(object sender, EventArgs e)
        {
            // Does nothing while there is no browser tab.
            if (CurrentWebBrowser != null)
            {
                CurrentWebBrowser.RefreshHtmlListeners();
            }
        }

        private void insertManualPauseButton_Click(object sender, EventArgs e)
        {

        }
    }
}
