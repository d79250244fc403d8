/*
 * Shows a paginator's pages in a modal WPF window with a Print button and reports which way the
 * window closed, leaving any printing to the caller.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FENLEVEL.Helpers
{
    public static class PrintHelper
    {
        /// <summary>
        /// Shows the paginator's pages in a preview window. Yes when its Print button is pressed,
        /// No when the window is closed otherwise.
        /// </summary>
        public static System.Windows.Forms.DialogResult PrintPreview(DocumentPaginator paginator)
        {
            var doc = new FixedDocument();
            // The document takes the paginator's page size, as does every fixed page below.
            doc.DocumentPaginator.PageSize = paginator.PageSize;
            // Every page is built up front; each page's visual is painted, through a VisualBrush,
            // onto a rectangle the size of the page.
            for (var i = 0; i < paginator.PageCount; i++)
            {
                var page = new FixedPage { Width = paginator.PageSize.Width, Height = paginator.PageSize.Height };
                page.Children.Add(new Rectangle { Width = page.Width, Height = page.Height,
                                                  Fill = new VisualBrush(paginator.GetPage(i).Visual) });
                doc.Pages.Add(new PageContent { Child = page });
            }

            var result = System.Windows.Forms.DialogResult.No;
            var window = new Window { Title = "Print Preview", Width = 900, Height = 700,
                                      WindowStartupLocation = WindowStartupLocation.CenterScreen };
            var print = new Button { Content = "Print...", Width = 80, Margin = new Thickness(5),
                                     HorizontalAlignment = HorizontalAlignment.Left };
            // The handler changes the captured result before closing the window, so result is read
            // only after ShowDialog returns.
            print.Click += (s, e) =>
                           {
                               result = System.Windows.Forms.DialogResult.Yes;
                               window.Close();
                           };
            var panel = new DockPanel();
            DockPanel.SetDock(print, Dock.Top);
            panel.Children.Add(print);
            panel.Children.Add(new DocumentViewer { Document = doc });
            window.Content = panel;
            // Blocks until the window closes.
            window.ShowDialog();
            return result;
        }
    }
}
