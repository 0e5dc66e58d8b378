/*
 * Carries out the browser actions of transaction steps against the main form's current web
 * browser. Play runs a step's own Play on the GUI thread, then runs on the calling thread whatever
 * wait that action stored in _waitDelegate (page load, polling for an element or content, or a
 * pause), and finally rethrows any exception the form reported meanwhile. Most actions replace
 * variable placeholders through the VariableManager first and throw a ZaldaTorException when no
 * browser tab is open. StopWaiting sets a flag that the wait conditions consult; Reset clears the
 * tabs, the variables and the time measure point.
 */
using System;
using System.Threading;
using System.Linq;
using DorveRix.ZaldaTor.Exceptions;
using log4net;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.View;
using DorveRix.ZaldaTor.Utils.Delegates;
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.Controller {
  public class BrowserController : IBrowserController {
    private static readonly ILog log = LogManager.GetLogger(typeof(BrowserController));
    private MainForm _mainForm;
    private ITextProvider _textProvider;
    private VariableManager _variableManager;
    /// <summary>
    /// Null after construction or Reset until the next Play; MeasureTime measures from this point
    /// and then moves it to now.
    /// </summary>
    private long? _lastMeasurePointTicks;
    /// <summary>
    /// Serializes Play calls, because the per-step fields below are reset and read by each call.
    /// </summary>
    private object _playLock;
    /// <summary>
    /// Set by an action while the step plays on the GUI thread; Play runs it once on its own thread
    /// and clears it. Null means the step needs no wait.
    /// </summary>
    private NoArgumentDelegate _waitDelegate;

    private bool _websiteCompleted;
    private bool _shouldStop;
    private bool GetWebsiteCompletedOrShouldStop() {
      return _websiteCompleted || _shouldStop;
    }
    /// <summary>
    /// Passed as a condition to waiters and check callers, so StopWaiting ends those waits early.
    /// </summary>
    private bool GetShouldStop() {
      return _shouldStop;
    }
    /// <summary>
    /// Filled by the form's PlaybackRelatedException event while a step plays; Play rethrows it at
    /// the end.
    /// </summary>
    private Exception _exception;
		/// <summary>
		/// Load time from the last WebsiteCompleted event; stays null when no page completed during
		/// the step.
		/// </summary>
		private long? _timeTakenMs;

    public BrowserController(MainForm mainForm, ITextProvider textProvider) {
      _mainForm = mainForm;
      _textProvider = textProvider;
      // Runs here so that a VariableManager exists before the first action.
      resetParserVariablesAndMeasurements();
      _playLock = new object();
      _waitDelegate = null;
      _exception = null;
      _mainForm.WebsiteCompleted += new ZaldatorWebBrowser.WebsiteCompletedEventHandler(_mainForm_WebsiteCompleted);
    }

    /// <summary>
    /// Records the load time and marks completion, which ends pauseWhileWebsiteLoads.
    /// </summary>
    void _mainForm_WebsiteCompleted(object sender, ZaldatorWebBrowser.WebsiteCompletedEventArgs args) {
			_timeTakenMs = args.TimeTakenMs;
      _websiteCompleted = true;
    }

    /// <summary>
    /// Polls every 100 ms with no timeout; only a completed page or StopWaiting ends the loop.
    /// </summary>
    private void pauseWhileWebsiteLoads() {
      while (!_websiteCompleted && !_shouldStop) {
        Thread.Sleep(100);
      }
    }

    /// <summary>
    /// Only starts the navigation; the wait for the page runs later in Play, after the GUI-thread
    /// part has returned. The log shows the URL before placeholder replacement.
    /// </summary>
    public void OpenUrl(String url) {
      _mainForm.OpenUrl(_variableManager.ReplacePlaceholders(url));
      _waitDelegate = new NoArgumentDelegate(pauseWhileWebsiteLoads);
      log.Debug("OpenUrl finished for URL '" + url + "'");
    }

    public void ClickOnElement(ElementIdentifier elementIdentifier, int hitNumber) {
      checkBrowserOpen();
      createDocumentAccessor().ClickOnElement(_variableManager.ReplacePlaceholders(elementIdentifier), hitNumber);
      // NeedsWaitForCompletion is read after a fixed 300 ms pause, so whether the click loaded a
      // new page is judged from that interval only.
      Thread.Sleep(300);
      if (_mainForm.NeedsWaitForCompletion) {
        log.Debug("New page was loaded after click ... waiting for completion ...");
        _waitDelegate = new NoArgumentDelegate(pauseWhileWebsiteLoads);
			}
			else {
				log.Debug("No new page has been loaded after click ... proceeding ...");
			}
    }

    public void FillFormField(String name, int hitNumber, String value) {
      checkBrowserOpen();
      _mainForm.CurrentWebBrowser.RootDocumentContainer.FillFormField(
          _variableManager.ReplacePlaceholders(name)
        , hitNumber
        , _variableManager.ReplacePlaceholders(value));
    }

	  private void checkBrowserOpen() {
		  if (_mainForm.CurrentWebBrowser == null) {
			  // The error code also selects the text key of the user message (see
			  // ZaldaTorException).
			  throw new ZaldaTorException(ZaldaTorException.ErrorCode.NoWindowOpen, null, "Kein BrowserTab geöffnet ... kann Aktion nicht ausführen!");
		  }
	  }

    public void SelectWindow(int windowIndex) {
      _mainForm.SelectWindow(windowIndex);
    }

    public void WaitForElement(ElementIdentifier elementIdentifier, int hitNumber, int timeoutSeconds) {
      log.Debug("Performing Wait for " + elementIdentifier.ToString() + " ...");
      checkBrowserOpen();
      // Placeholders are replaced once when the wait is set up, not on each poll, and the accessor
      // wraps the document current at this moment.
      CheckElementCaller checkCaller = new CheckElementCaller(_variableManager.ReplacePlaceholders(elementIdentifier), hitNumber, GetShouldStop, createDocumentAccessor(), this);
      // Seconds become milliseconds for the Waiter, e.g. 5 becomes 5000.
      Waiter waiter = new Waiter(timeoutSeconds*1000, checkCaller.Check); 
      _waitDelegate = new NoArgumentDelegate(waiter.wait);
    }

    public void WaitFor(string type, string value, int timeoutSeconds) {
        log.Debug("Performing Wait for type " + type + ", value " + value + " ...");
        checkBrowserOpen();
        // Only the value gets placeholder replacement; the type is used as given.
        CheckCaller checkCaller = new CheckCaller(type, _variableManager.ReplacePlaceholders(value), GetShouldStop, createDocumentAccessor(), this);
        Waiter waiter = new Waiter(timeoutSeconds*1000, checkCaller.Check); 
        _waitDelegate = new NoArgumentDelegate(waiter.wait);
    }

    public void Check(String checkType, String value) {
			log.Debug("Performing Check for type " + checkType + ", value " + value + " ...");
			checkBrowserOpen();
      // On failure the message parameters are the localized name of the check type and the value
      // as written in the step, not the replaced one.
      bool checkResult = _mainForm.CurrentWebBrowser.RootDocumentContainer.Check(checkType, _variableManager.ReplacePlaceholders(value));
      if (!checkResult) {
          throw new ZaldaTorException(
              ZaldaTorException.ErrorCode.CheckFailed
            , new string[]{_textProvider.GetText(PropertyKeys.TransactionStepProperty_choice_ + checkType), value}
            , "check '" + checkType + "' ging für '" + value + "' schief!");
      }
    }

    public void ParseVariable(string leftText, string variableName, string rightText) {
      // Rejects a null or empty left text, an empty variable name or a null or empty right text,
      // before the open-browser check.
      if (false == (leftText != null && leftText.Count() > 0)
          || StringUtil.IsEmpty(variableName)
          || rightText == null || rightText.Count() == 0) {
        throw new ZaldaTorException(
            ZaldaTorException.ErrorCode.ParserVariableDefinitionIncomplete
          , null
          , "Parservariablendefinition unvollständig: leftText='" + leftText + "', variableName='" + variableName + "', rightText ='" + rightText + "'.");
      }
      checkBrowserOpen();
      _mainForm.CurrentWebBrowser.RootDocumentContainer.ParseVariable(
          _variableManager.ReplacePlaceholders(leftText)
        , _variableManager.ReplacePlaceholders(variableName)
        , _variableManager.ReplacePlaceholders(rightText)
        , _variableManager.Variables);
    }

    /// <summary>
    /// The wait time goes to the Waiter unchanged, in the same milliseconds unit the other callers
    /// produce; StopWaiting ends it early.
    /// </summary>
    public void Pause(long waitTime) {
      Waiter waiter = new Waiter(waitTime, GetShouldStop);
      _waitDelegate = new NoArgumentDelegate(waiter.wait);
    }

    /// <summary>
    /// Requires a measure point, which Play sets; called before any Play since construction or
    /// Reset, Value throws InvalidOperationException. Moving the point to now makes consecutive
    /// calls measure consecutive intervals.
    /// </summary>
    public long MeasureTime() {
        long nowTicks = DateTime.Now.Ticks;
        long result = DateTimeUtil.MillisecondsBetweenTicks(_lastMeasurePointTicks.Value, nowTicks);
        _lastMeasurePointTicks = nowTicks;
        return result;
    }

    private DocumentAccessor createDocumentAccessor() {
      // Callers check first that a browser tab is open, because CurrentWebBrowser is dereferenced
      // here.
      return new DocumentAccessor(_mainForm.CurrentWebBrowser.Document);
    }

    public StepPlayer.PlayResult Play(StepPlayer stepPlayer) {
      lock (_playLock) {
        // Set only on the first Play after construction or Reset, so measuring starts with the
        // first played step.
        if (!_lastMeasurePointTicks.HasValue) {
          _lastMeasurePointTicks = DateTime.Now.Ticks;
        }
        _exception = null;
        _websiteCompleted = false;
				_timeTakenMs = null;
        _shouldStop = false;
        // Subscribed only while this step runs, so just exceptions raised by this step land in
        // _exception.
        ThreadExceptionEventHandler handler = new ThreadExceptionEventHandler(_mainForm_PlaybackRelatedException);
        _mainForm.PlaybackRelatedException += handler;
        _mainForm.ResetNavigatingEventCaught();
        // Starts as UNKOWN; the step's Play fills in its status on the GUI thread.
        ObjectContainer<StepPlayer.PlayStatus> statusContainer = new ObjectContainer<StepPlayer.PlayStatus>(StepPlayer.PlayStatus.UNKOWN);
        runInGUIThread(new StepPlayer.PlayDelegate(stepPlayer.Play), new object[] {
          statusContainer
        });
        // The wait runs on this thread after the GUI-thread part returned, so the GUI thread stays
        // free to load the page and raise WebsiteCompleted while this thread polls.
        if (_waitDelegate != null) {
          _waitDelegate();
          _waitDelegate = null;
        }
        _mainForm.PlaybackRelatedException -= handler;
        if (_exception != null) {
          throw _exception;
        }
	      // Pairs the page load time (null without a completed page) with the status the step
	      // reported.
	      return new StepPlayer.PlayResult(_timeTakenMs, statusContainer.Content);
      }
    }

    private void runInGUIThread(Delegate method) {
      runInGUIThread(method, new object[0]);
    }

    /// <summary>
    /// Off the GUI thread the call is queued with BeginInvoke and this thread blocks until it
    /// completes; on the GUI thread it runs directly, since waiting for itself would never end.
    /// </summary>
    private void runInGUIThread(Delegate method, object[] parameters) {
      if (_mainForm.InvokeRequired) {
        IAsyncResult invoke = _mainForm.BeginInvoke(method, parameters);
        invoke.AsyncWaitHandle.WaitOne();
      }
      else {
        method.DynamicInvoke(parameters);
      }
    }
    
    /// <summary>
    /// An existing ZaldaTorException is changed in place and returned; any other exception is
    /// wrapped as an internal error. Browser infos are attached only while a tab is open, filled on
    /// the GUI thread via BeginInvoke when useBeginInvoke is set, otherwise directly on the
    /// caller's thread.
    /// </summary>
    public ZaldaTorException AttachBrowserExceptionInfos(Exception e, long transactionStepId, bool useBeginInvoke) {
      ZaldaTorException zaldaTorException;
      if (e is ZaldaTorException) {
        zaldaTorException = (ZaldaTorException)e;
      }
      else {
        zaldaTorException = new ZaldaTorException(e);
      }
      if (_mainForm.CurrentWebBrowser != null) {
        zaldaTorException.BrowserExceptionInfos = new BrowserExceptionInfos(transactionStepId);
        if (useBeginInvoke) {
          IAsyncResult invoke = _mainForm.BeginInvoke(new BrowserExceptionInfosDelegate(_mainForm.CurrentWebBrowser.FillExceptionInfos), new object[] {zaldaTorException.BrowserExceptionInfos});
          invoke.AsyncWaitHandle.WaitOne();
        }
        else {
          _mainForm.CurrentWebBrowser.FillExceptionInfos(zaldaTorException.BrowserExceptionInfos);
        }
      }
      return zaldaTorException;
    }

    /// <summary>
    /// When several exceptions arrive during one step, the last one is kept.
    /// </summary>
    private void _mainForm_PlaybackRelatedException(object sender, System.Threading.ThreadExceptionEventArgs e) {
      _exception = e.Exception;
    }

    public void AnswerAlert() {
      answerPopup("alert", "function () { }");
    }

    public void AnswerConfirm(bool confirm) {
      // E.g. confirm true installs function () { return true; }.
      answerPopup("confirm", "function () { return " + (confirm ? "true" : "false") + "; }");
    }

    public void AnswerPrompt(string text) {
      // Null becomes an empty answer. Backslashes are escaped first so the backslashes added for
      // quotes and line breaks are not doubled; e.g. It's becomes It\'s inside the single-quoted
      // string.
      string answer = _variableManager.ReplacePlaceholders(text ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
      answerPopup("prompt", "function () { return '" + answer + "'; }");
    }

    /// <summary>
    /// Replaces the page's JavaScript popup function (window.alert, .confirm or .prompt) in the current page
    /// and its frames by the given function, which answers the popup.
    /// </summary>
    private void answerPopup(string popupFunction, string answeringFunction) {
      checkBrowserOpen();
      log.Debug("Answering " + popupFunction + " with " + answeringFunction);
      // E.g. for an alert the script is window.alert = function () { }.
      _mainForm.CurrentWebBrowser.RootDocumentContainer.RunScript("window." + popupFunction + " = " + answeringFunction);
    }

    public void StopWaiting() {
      // Play clears the flag again at the start of the next step.
      _shouldStop = true;
    }

    public void Reset() {
      // Tabs and session data are cleared on the GUI thread, and this thread waits for that before
      // resetting variables and the measure point.
      IAsyncResult invoke = _mainForm.BeginInvoke(new NoArgumentDelegate(_mainForm.ClearBrowserTabsAndSessionData));
      invoke.AsyncWaitHandle.WaitOne();
      resetParserVariablesAndMeasurements();
    }

    private void resetParserVariablesAndMeasurements() {
      _variableManager = new VariableManager();
      _lastMeasurePointTicks = null;
    }
    
    /// <summary>
    /// Polling condition for WaitFor: each Check sleeps one second, queries the document on the GUI
    /// thread and is true once the content is found or a stop is requested.
    /// </summary>
    private class CheckCaller {
      private String _type;
      private String _value;
      private ConditionalDelegate _shouldStopDelegate;
      private DocumentAccessor _documentAccessor;
      private BrowserController _browserController;

      /// <summary>
      /// Carries the GUI-thread result back to the polling thread.
      /// </summary>
      private bool _checkResult;

      public CheckCaller(String type, String value, ConditionalDelegate shouldStopDelegate, DocumentAccessor documentAccessor, BrowserController browserController) {
          _type = type;
          _value = value;
          _shouldStopDelegate = shouldStopDelegate;
          _documentAccessor = documentAccessor;
          _browserController = browserController;
      }

      public bool Check() {
        Thread.Sleep(1000);
        _browserController.runInGUIThread(new NoArgumentDelegate(ContainsElement));
        return _checkResult || _shouldStopDelegate();
      }

      public void ContainsElement() {
        _checkResult = _documentAccessor.Contains(_type, _value);
      }
    }

    /// <summary>
    /// Same polling condition as CheckCaller, but looks for the element identified by identifier
    /// and hit number, for WaitForElement.
    /// </summary>
    private class CheckElementCaller {
      private ElementIdentifier _elementIdentifier;
      private int _hitNumber;
      private ConditionalDelegate _shouldStopDelegate;
      private DocumentAccessor _documentAccessor;
      private BrowserController _browserController;

      private bool _checkResult;

      public CheckElementCaller(ElementIdentifier elementIdentifier, int hitNumber, ConditionalDelegate shouldStopDelegate, DocumentAccessor documentAccessor, BrowserController browserController) {
        _elementIdentifier = elementIdentifier;
        _hitNumber = hitNumber;
        _shouldStopDelegate = shouldStopDelegate;
        _documentAccessor = documentAccessor;
        _browserController = browserController;
      }

      public bool Check() {
        Thread.Sleep(1000);
        _browserController.runInGUIThread(new NoArgumentDelegate(ContainsElement));
        return _checkResult || _shouldStopDelegate();
      }

      public void ContainsElement() {
        _checkResult = _documentAccessor.ContainsElement(_elementIdentifier, _hitNumber);
      }
    }
  }
}
