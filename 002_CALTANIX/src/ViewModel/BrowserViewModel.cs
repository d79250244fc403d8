/*
 * Carries HTML from the view model to a WebBrowser. MyHtml raises a change notice that a binding
 * on the attached Html property picks up, and OnHtmlChanged then navigates the browser to that
 * string.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CALTANIX.ViewModel
{
    /// <summary>
    /// The HTML the review window's browser shows. The browser binds its Html (attached property
    /// below) to MyHtml and shows each new page.
    /// </summary>
    public class BrowserViewModel : INotifyPropertyChanged
    {
        private string _myHtml;

        public string MyHtml
        {
            get { return _myHtml; }
            set
            {
                // Raises the notice on every set, even when the same text is assigned again.
                _myHtml = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("MyHtml"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static readonly DependencyProperty HtmlProperty = DependencyProperty.RegisterAttached(
            "Html", typeof(string), typeof(BrowserViewModel), new PropertyMetadata(null, OnHtmlChanged));

        public static string GetHtml(DependencyObject browser)
        {
            return (string)browser.GetValue(HtmlProperty);
        }

        public static void SetHtml(DependencyObject browser, string value)
        {
            browser.SetValue(HtmlProperty, value);
        }

        private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = d as WebBrowser;
            // Skips targets that are not a WebBrowser and skips null values, so clearing the
            // property leaves the last page on screen. Assigning the same string twice does not
            // reload, because a dependency property's callback runs only when the value changes.
            if (browser != null && e.NewValue != null)
                browser.NavigateToString((string)e.NewValue);
        }
    }
}
