/*
 * Code-behind for the main window: it creates the view model and prints the results grid after a
 * preview.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FENLEVEL.Helpers;
using FENLEVEL.Models;
using FENLEVEL.ViewModels;

namespace FENLEVEL.Views
{
    public partial class MainView : Window
    {
        public MainView()
        {
            InitializeComponent();
            DataContext = new MainViewModel();
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Column headers with width fractions of the page; the fractions sum to 0.99.
            var columns = new List<ColumnInfo>
                          {
                              new ColumnInfo("Filename", 0.32),
                              new ColumnInfo("Version", 0.13),
                              new ColumnInfo("MD5 Checksum", 0.27),
                              new ColumnInfo("Status", 0.14),
                              new ColumnInfo("Repository", 0.13)
                          };
            // Page size in WPF device-independent units.
            var pageSize = new Size(816, 1106);
            var paginator = new DocPaginator(FileDataGrid, pageSize, columns, "EHR File Analysis", null);

            // Printing continues only if the preview returns Yes.
            if (PrintHelper.PrintPreview(paginator) != System.Windows.Forms.DialogResult.Yes) return;

            // The print dialog lets the user choose a page range; printing happens only if the
            // dialog returns true.
            var printDialog = new PrintDialog { UserPageRangeEnabled = true };
            var result = printDialog.ShowDialog();
            if (result.GetValueOrDefault())
                printDialog.PrintDocument(paginator, "Print DataGrid");
        }
    }
}
