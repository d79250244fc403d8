// STAND-IN: the HTML document interfaces of the browser engine (Microsoft.mshtml), as the WPF
// browser's Document is read through them: page HTML, elements by name, scrolling, print command.
// COM interfaces with the browser's identity (ComImport, the interface ids of mshtml.h, the member
// DISPIDs of mshtmdid.h), so the browser's Document casts to them on Windows. Only the called
// members are declared, so each is called through IDispatch by its DISPID, which the dual ones
// (IHTMLDocument2, IHTMLElement, IHTMLElementCollection) also support; DispHTMLDocument and
// HTMLDocument (the document class's interface, with its default interface's id) are dispinterfaces.
// The browser itself is the platform's.
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;

namespace mshtml
{
    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        [DispId(-2147417084)] string outerHTML { get; }
        [DispId(-2147417093)] void scrollIntoView(object varargStart = null);
    }

    [ComImport, Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElementCollection : IEnumerable
    {
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(EnumeratorToEnumVariantMarshaler))]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        [DispId(1065)] bool execCommand(string cmdID, bool showUI = false, object value = null);
    }

    [ComImport, Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DispHTMLDocument
    {
        [DispId(1004)] IHTMLElement body { get; }
        [DispId(1086)] IHTMLElementCollection getElementsByName(string v);
    }

    [ComImport, Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface HTMLDocument
    {
        [DispId(1075)] IHTMLElement documentElement { get; }
    }
}
