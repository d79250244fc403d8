// STAND-IN: the HTML document interfaces of the browser engine (Microsoft.mshtml), as the WPF
// browser's Document is read through them: page HTML, elements by name, scrolling, print command.
// Interfaces only, called members only; the browser itself is the platform's.
using System.Collections;

namespace mshtml
{
    public interface IHTMLElement
    {
        string outerHTML { get; }
        void scrollIntoView(object varargStart = null);
    }

    public interface IHTMLElementCollection : IEnumerable { }

    public interface IHTMLDocument2
    {
        bool execCommand(string cmdID, bool showUI = false, object value = null);
    }

    public interface DispHTMLDocument
    {
        IHTMLElement body { get; }
        IHTMLElementCollection getElementsByName(string v);
    }

    public interface HTMLDocument
    {
        IHTMLElement documentElement { get; }
    }
}
