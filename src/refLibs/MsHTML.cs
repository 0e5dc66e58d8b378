/*
 * COM interop declarations for the MSHTML element and script element interfaces. Both are marked
 * ComImport and TypeIdentifier and list only a few members: attribute reading, class name, click
 * and script text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace mshtml
{
    /// <summary>
    /// The DispId attributes bind each member to its COM dispatch member, so they must stay as they
    /// are.
    /// </summary>
    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLElement
    {
        // Methods
        [DispId(-2147417610)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getAttribute([In, MarshalAs(UnmanagedType.BStr)] string strAttributeName, [In] int lFlags = 0);

        // Properties
        [DispId(-2147417111)]
        string className  { [DispId(-2147417111)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417111)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        // Methods
        [DispId(-2147417079)]
        void click();
    }

    /// <summary>
    /// Only the text property is declared; its getter and setter both marshal BSTR strings.
    /// </summary>
    [ComImport, Guid("3050F28B-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLScriptElement
    {
        // Properties
        [DispId(0x3ee)]
        string text  { [DispId(0x3ee)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3ee)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
