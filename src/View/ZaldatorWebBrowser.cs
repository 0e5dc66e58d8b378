/*
 * Hosts the embedded Internet Explorer control of one tab, adds its own sink for the control's
 * DWebBrowserEvents2 events and turns those and the WinForms navigation events into events for its
 * owner. Navigating stamps a start time, and DocumentCompleted for the whole page measures the
 * load time, rebuilds the HtmlDocumentContainer that hooks the page for the recorder, and then
 * raises WebsiteCompleted. Navigated raises UrlChanged, and navigation errors are logged and
 * forwarded as NavigateError. A page that opens a window is handed an object from the owner's
 * window creator, and a page that closes its window has its tab closed through the close-tab
 * delegate instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Utils;
using ExtendedWebBrowser;
using log4net;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// The embedded Internet Explorer of one browser tab: hooks the pages for recording and reports
    /// completed pages, URL changes, navigation errors and the windows that pages open or close.
    /// </summary>
    public class ZaldatorWebBrowser : WebBrowser
    {
        /// <summary>
        /// Static, so the nested event sink logs through the same logger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ZaldatorWebBrowser));

        public delegate void WebsiteCompletedEventHandler(object sender, WebsiteCompletedEventArgs eventArgs);
        public delegate void UrlChangedEventHandler(object sender, UrlChangedEventArgs e);
        public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);
        /// <summary>
        /// Its result is given back to IE as the target of a window that a page wants to open.
        /// </summary>
        public delegate object WindowCreatorDelegate();
        public delegate void CloseTabDelegate(int tabIndex);

        public class WebsiteCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Milliseconds from the first Navigating of a load to its completion, or 0 when no
            /// start was recorded.
            /// </summary>
            private long _timeTakenMs;

            public long TimeTakenMs
            {
                get { return _timeTakenMs; }
            }

            public WebsiteCompletedEventArgs(long timeTakenMs)
            {
                _timeTakenMs = timeTakenMs;
            }
        }

        public class UrlChangedEventArgs : EventArgs
        {
            private Uri _url;

            public Uri Url
            {
                get { return _url; }
            }

            public UrlChangedEventArgs(Uri url)
            {
                _url = url;
            }
        }

        public class WebBrowserNavigateErrorEventArgs : EventArgs
        {
            private string _url;
            private string _frame;
            /// <summary>
            /// 0 when IE passed no status code.
            /// </summary>
            private int _statusCode;

            public string Url
            {
                get { return _url; }
            }

            public string Frame
            {
                get { return _frame; }
            }

            public int StatusCode
            {
                get { return _statusCode; }
            }

            public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode)
            {
                _url = url;
                _frame = frame;
                _statusCode = statusCode;
            }
        }

        /// <summary>
        /// Receives the events of IE's browser object (DWebBrowserEvents2) and hands them to the browser control.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        private class WebBrowserEventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private ZaldatorWebBrowser _browser;

            public WebBrowserEventSink(ZaldatorWebBrowser browser)
            {
                _browser = browser;
            }

            public void NewWindow2(ref object ppDisp, ref bool cancel)
            {
                // Setting ppDisp makes IE load the requested page into the returned object instead
                // of a window of its own, and cancel stays false so the request goes ahead.
                ppDisp = _browser._windowCreator();
            }

            public void NewWindow3(ref object ppDisp, ref bool cancel, uint flags, string urlContext, string url)
            {
                // Only logs, leaving ppDisp and cancel unchanged.
                log.Debug("New window requested for '" + url + "'");
            }

            public void WindowClosing(bool isChildWindow, ref bool cancel)
            {
                // Cancelling stops IE from closing its window by itself, and the owning tab is
                // closed in its place.
                cancel = true;
                _browser.closeOwnTab();
            }

            public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
            {
                // The COM arguments arrive as objects, so a missing URL or frame becomes null and
                // a missing status code becomes 0.
                _browser.onNavigateError(new WebBrowserNavigateErrorEventArgs(
                    url == null ? null : url.ToString(), frame == null ? null : frame.ToString(), statusCode == null ? 0 : Convert.ToInt32(statusCode)));
            }
        }

        public event WebsiteCompletedEventHandler WebsiteCompleted;
        public event UrlChangedEventHandler UrlChanged;
        public event WebBrowserNavigateErrorEventHandler NavigateError;

        private IRecorder _recorder;
        private WindowCreatorDelegate _windowCreator;
        private CloseTabDelegate _closeTab;
        private ITextProvider _textProvider;
        private HtmlDocumentContainer _rootDocumentContainer;
        /// <summary>
        /// Kept so that DetachSink can disconnect this sink again.
        /// </summary>
        private AxHost.ConnectionPointCookie _eventSinkCookie;
        /// <summary>
        /// Null between loads: it is set by the first Navigating and cleared when the page
        /// completes.
        /// </summary>
        private long? _navigationStartTicks;

        public ZaldatorWebBrowser(IRecorder recorder, WindowCreatorDelegate windowCreator, CloseTabDelegate closeTab, ITextProvider textProvider)
        {
            _recorder = recorder;
            _windowCreator = windowCreator;
            _closeTab = closeTab;
            _textProvider = textProvider;
            _rootDocumentContainer = null;
            _navigationStartTicks = null;

            // Subscribed once here, so every navigation of this control passes through these
            // handlers.
            Navigating += ZaldatorWebBrowser_Navigating;
            Navigated += ZaldatorWebBrowser_Navigated;
            DocumentCompleted += ZaldatorWebBrowser_DocumentCompleted;
        }

        /// <summary>
        /// The Application object of IE's browser object, handed to IE for a window that a page opens.
        /// </summary>
        public object Application
        {
            // Works only once the underlying ActiveX control exists, because ActiveXInstance is
            // null before that.
            get { return ((IWebBrowser2)ActiveXInstance).Application; }
        }

        public HtmlDocumentContainer RootDocumentContainer
        {
            get { return _rootDocumentContainer; }
        }

        /// <summary>
        /// WebBrowser calls this when its ActiveX control is created, and the base sink keeps the
        /// standard WinForms events working. This second connection adds the events that the
        /// control does not expose, such as NewWindow2, WindowClosing and NavigateError.
        /// </summary>
        protected override void CreateSink()
        {
            base.CreateSink();
            _eventSinkCookie = new AxHost.ConnectionPointCookie(ActiveXInstance, new WebBrowserEventSink(this), typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            // The null check lets DetachSink run when no sink was connected or when it has already
            // been disconnected.
            if (_eventSinkCookie != null)
            {
                _eventSinkCookie.Disconnect();
                _eventSinkCookie = null;
            }
            base.DetachSink();
        }

        /// <summary>
        /// Builds the document container of the current page anew, deregistering the listeners of the old one.
        /// </summary>
        public void RefreshHtmlListeners()
        {
            // Deregistering first stops the elements of the previous page from still reporting to
            // the recorder.
            if (_rootDocumentContainer != null)
            {
                _rootDocumentContainer.DeregisterListeners();
            }
            _rootDocumentContainer = new HtmlDocumentContainer(Document, null, _recorder);
        }

        /// <summary>
        /// Fills in the URL, the HTML of each frame and a screenshot of the current page.
        /// </summary>
        public void FillExceptionInfos(BrowserExceptionInfos browserExceptionInfos)
        {
            // Url is null before any page has been loaded.
            browserExceptionInfos.Url = Url == null ? null : Url.ToString();
            if (_rootDocumentContainer != null)
            {
                _rootDocumentContainer.CollectFiles(browserExceptionInfos.Files);
            }
            // A Bitmap cannot have a zero width or height, so a control with no size gives a 1×1
            // image instead of throwing.
            using (Bitmap screenshot = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            using (MemoryStream stream = new MemoryStream())
            {
                DrawToBitmap(screenshot, new Rectangle(0, 0, screenshot.Width, screenshot.Height));
                screenshot.Save(stream, ImageFormat.Png);
                // The screenshot is stored as the bytes of a PNG file.
                browserExceptionInfos.Screenshot = stream.ToArray();
            }
        }

        private void ZaldatorWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Only the first Navigating of a load sets the start, so redirects and frame
            // navigations that raise Navigating again do not move it forward.
            if (!_navigationStartTicks.HasValue)
            {
                _navigationStartTicks = DateTime.Now.Ticks;
            }
        }

        private void ZaldatorWebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // With no subscribers the event field is null, hence the check.
            if (UrlChanged != null)
            {
                UrlChanged(this, new UrlChangedEventArgs(Url));
            }
        }

        private void ZaldatorWebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // the event comes for each frame; the page is complete when the top-level document is
            if (ReadyState != WebBrowserReadyState.Complete)
            {
                return;
            }
            // Completion without a preceding Navigating reports 0 ms.
            long timeTakenMs = _navigationStartTicks.HasValue ? DateTimeUtil.MillisecondsBetweenTicks(_navigationStartTicks.Value, DateTime.Now.Ticks) : 0;
            // Clearing the start lets the next Navigating begin a new measurement.
            _navigationStartTicks = null;
            log.Debug("Website '" + e.Url + "' completed in " + timeTakenMs + " ms");
            // Rebuilding before WebsiteCompleted is raised means handlers already see the
            // container of the new page in RootDocumentContainer.
            RefreshHtmlListeners();
            if (WebsiteCompleted != null)
            {
                WebsiteCompleted(this, new WebsiteCompletedEventArgs(timeTakenMs));
            }
        }

        private void closeOwnTab()
        {
            // The tab is closed only when this control sits directly on a TabPage inside a
            // TabControl; otherwise nothing closes, although IE's own close was cancelled.
            TabPage tabPage = Parent as TabPage;
            if (tabPage != null && tabPage.Parent is TabControl)
            {
                int tabIndex = ((TabControl)tabPage.Parent).TabPages.IndexOf(tabPage);
                // BeginInvoke posts the close to the UI thread's message loop, so the tab is
                // removed after this COM callback has returned rather than while it is still
                // running.
                BeginInvoke(_closeTab, tabIndex);
            }
        }

        private void onNavigateError(WebBrowserNavigateErrorEventArgs e)
        {
            log.Info("Navigate error for '" + e.Url + "' in frame '" + e.Frame + "': " + e.StatusCode);
            if (NavigateError != null)
            {
                NavigateError(this, e);
            }
        }
    }
}
