using System.Runtime.InteropServices;

namespace ExtendedWebBrowser
{
    /// <summary>
    /// The COM interface of Internet Explorer's browser object (only the members used here).
    /// </summary>
    [ComImport]
    [Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebBrowser2
    {
        /// <summary>
        /// The interfaces are dispatch-only, so calls go by DispId. That is why only a subset is
        /// declared and declaration order does not matter; the ids must match the browser's own.
        /// </summary>
        [DispId(200)]
        object Application { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(551)]
        bool Silent { get; set; }
    }

    /// <summary>
    /// The event sink interface of Internet Explorer's browser object (only the events handled here).
    /// </summary>
    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWebBrowserEvents2
    {
        /// <summary>
        /// Setting cancel to true keeps the browser from opening the new window.
        /// </summary>
        [DispId(251)]
        void NewWindow2([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool cancel);

        [DispId(263)]
        void WindowClosing([In] bool isChildWindow, [In, Out] ref bool cancel);

        [DispId(271)]
        void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url, [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);

        /// <summary>
        /// Same as NewWindow2, plus the flags and the URLs of the requested window.
        /// </summary>
        [DispId(273)]
        void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool cancel, [In] uint flags, [In, MarshalAs(UnmanagedType.BStr)] string urlContext, [In, MarshalAs(UnmanagedType.BStr)] string url);
    }
}
