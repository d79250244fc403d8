/*
 * Shows the Windows Forms print dialog with the given printer preselected and page-range choices
 * hidden. It returns the chosen printer, or null if the user did not confirm.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BEHRxGenerator.Printing.Swf
{
    public class PrintSelector : IPrintSelector
    {
        public Printer? Select(Printer? @default)
        {
            var dlg = new PrintDialog()
            {
                PrinterSettings = new PrinterSettings()
                {
                    PrinterName = @default.HasValue ? @default.Value.Name : String.Empty
                },
                AllowSomePages = false,
                AllowCurrentPage = false,
                AllowSelection = false,
                UseEXDialog = true
            };

            var result = dlg.ShowDialog();

            if (result != DialogResult.OK) return null;

            // The chosen printer name is used for both constructor arguments.
            return new Printer(dlg.PrinterSettings.PrinterName, dlg.PrinterSettings.PrinterName);
        }
	}
}
