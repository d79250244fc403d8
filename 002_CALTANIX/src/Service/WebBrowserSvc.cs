/*
 * Reads the HTML markup of the page loaded in a WebBrowser.
 */
using System.Windows.Controls;
namespace CALTANIX.Service
{
    public static class WebBrowserSvc
    {
        public static string GetPageContent(WebBrowser wb)
        {
            // A null or non-HTML document yields an empty string.
            var doc = wb.Document as mshtml.HTMLDocument;
            return doc == null
                ? ""
                : doc.documentElement.outerHTML;
        }
    }
}
