/*
 * Lists the printers installed on this workstation, each with its name used as both name and
 * display name.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using SELNONEX;

namespace BEHRxGenerator.Printing.VC
{
    /// <summary>The printers installed on this workstation.</summary>
    internal class PrinterRepository : IPrinterRepository
    {
        private readonly ICSS_Session _session;

        public PrinterRepository(ICSS_Session session)
        {
            _session = session;
        }

        public IEnumerable<Printer> GetAll()
        {
            // The list is read fresh on each call and copied to an array, so callers can enumerate
            // it more than once.
            return PrinterSettings.InstalledPrinters.Cast<string>().Select(n => new Printer(n, n)).ToArray();
        }
    }
}
