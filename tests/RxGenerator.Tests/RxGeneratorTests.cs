/*
 * Runs the prescription printing service on the sample data with a real PDF printer and checks
 * both the RPCs it logs and the text of the pages it prints. Service checks the printer, starts
 * the container with any extra lines ahead of the sample file, records which PDFs already exist,
 * and creates the service. Each test queues the dialog commands before calling a service method.
 * After the dialog block ends, Printed polls for new PDFs and reads their text through pdftotext.
 * Printed relies on the snapshot that Service takes, so Service must run first.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using BEHRxGenerator;
using Host;
using HostStandIn;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The prescription printing service (BEHRxGeneratorSERVICE.RXGENERATOR) on samples/rxgenerator.txt,
    /// printing to the CUPS PDF printer "PDF" (cups-pdf writes the pages to ~/PDF).
    /// </summary>
    public class RxGeneratorTests
    {
        /// <summary>
        /// The samples folder is one level above the test assembly's folder.
        /// </summary>
        private static readonly string Samples = Path.Combine(Path.GetDirectoryName(typeof(RxGeneratorTests).Assembly.Location), "..", "samples");
        /// <summary>
        /// When HOME is unset, /root is used instead.
        /// </summary>
        private static readonly string PdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");
        /// <summary>
        /// These are the PDFs present before the service prints, so Printed reads only files this
        /// test produced. The field is null until Service sets it.
        /// </summary>
        private string[] _printedBefore;

        /// <summary>The service on the sample data; lines given first answer before the sample's.</summary>
        private BEHRxGeneratorService Service(params string[] firstLines)
        {
            // A missing printer fails here with a setup message rather than as a 30 second timeout
            // in Printed.
            Assert.True(PrinterSettings.InstalledPrinters.Cast<string>().Contains("PDF"), "The CUPS PDF printer \"PDF\" is not installed (see README).");
            Container.StartWith(firstLines.Concat(File.ReadAllLines(Path.Combine(Samples, "rxgenerator.txt"))).ToArray());
            _printedBefore = Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder) : new string[0];
            return (BEHRxGeneratorService)Container.Create("BEHRxGeneratorSERVICE.RXGENERATOR");
        }

        private static string Xml(string name)
        {
            return File.ReadAllText(Path.Combine(Samples, "rxgenerator", name));
        }

        private static string[] Calls(string rpc)
        {
            return RpcServer.Calls.Where(c => c.Name == rpc).Select(c => string.Join("|", c.Args)).ToArray();
        }

        /// <summary>The text of the PDFs the print jobs made (waits for cups-pdf to write them).</summary>
        private string Printed(int jobs = 1)
        {
            // The loop tries up to 300 times. The 100 ms sleep sits in the increment, so it runs
            // only after a failed check, and the total wait is about 30 seconds.
            for (int i = 0; i < 300; i++, Thread.Sleep(100))
            {
                string[] files = Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder).Except(_printedBefore).ToArray() : new string[0];
                // A file pdftotext cannot read yet yields empty text and is not counted, so it is
                // read again on the next pass.
                string[] texts = files.Select(PdfText).Where(t => t.Trim().Length > 0).ToArray();
                // Texts are joined with form feeds, the same separator pdftotext puts between
                // pages. With jobs 2, both PDFs must have text before this returns.
                if (texts.Length >= jobs) return string.Join("\f", texts);
            }
            throw new TimeoutException("Nothing was printed to " + PdfFolder);
        }

        private static string PdfText(string file)
        {
            // -layout keeps the page layout, and the trailing - sends the text to standard output.
            var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string text = p.StandardOutput.ReadToEnd();
            // Standard error is drained too, so the child cannot stall on a full pipe before it
            // exits.
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            // A failed extraction counts as empty text.
            return p.ExitCode == 0 ? text : "";
        }

        [Fact]
        public void PrintPrescription_prints_and_logs_each_prescription_under_the_type_of_its_DEA_class()
        {
            Ui.Do(() =>
            {
                var service = Service();
                Container.Queue("click btnPrint");
                Assert.True(service.PrintPrescription(Xml("prescriptions.xml")));
                // A standard item asks for its PN template and a Schedule II item asks for PC,
                // each with its template name.
                Assert.Equal(new[] { "PN|Standard", "PC|Schedule II" }, Calls("BEHORX TEMPLATE GET"));
                // Each log entry is order id, type, printer, then two reason fields that stay
                // empty when no reason was asked for.
                Assert.Equal(new[] { "4501|PN|PDF||", "4502|PC|PDF||" }, Calls("BEHORX PRINT LOG"));
                Assert.Contains("STATUS^Order 4502 for OXYCODONE 5MG TAB has been printed.", CSS_SessionClass.Current.FiredEvents);
            });
            string page = Printed();
            Assert.Contains("Patient: DEMO,ALICE", page);
            Assert.Contains("Rx: LISINOPRIL 10MG TAB", page);
            Assert.Contains("Sig: TAKE ONE TABLET BY MOUTH EVERY 6 HOURS AS NEEDED FOR PAIN", page);
            Assert.Contains("SCHEDULE II - NO REFILLS", page);
            Assert.Contains("Printed: 14-Dec-2026 10:30", page);
        }

        [Fact]
        public void An_item_that_needs_a_reason_is_printed_after_a_reason_is_chosen_and_logged_with_it()
        {
            Ui.Do(() =>
            {
                var service = Service();
                // The first click on btnOK comes before a reason is picked, which is why the
                // output shows it disabled. Picking a reason and comment enables it. The print
                // dialog is then refused once with OK, and the printer and template are chosen
                // before printing.
                Container.Queue("click btnOK", "select lstReasons 0", "set txtComments Lost in the mail", "click btnOK",
                    "click btnPrint", "click OK", "select cboPrinter PDF", "select cboC35Prescription Standard", "click btnPrint");
                Assert.True(service.PrintPrescription(Xml("reprint.xml")));
                Assert.Contains("DISABLED btnOK", Ui.Output.ToString());
                Assert.Equal(new[] { "PF|Standard" }, Calls("BEHORX TEMPLATE GET"));
                // The reason code and comment fill the last two log fields.
                Assert.Equal(new[] { "4503|PF|PDF|L|Lost in the mail" }, Calls("BEHORX PRINT LOG"));
            });
            Assert.Contains("Rx: LORAZEPAM 1MG TAB", Printed());
        }

        [Fact]
        public void Without_a_reason_nothing_is_printed()
        {
            Ui.Do(() =>
            {
                var service = Service();
                Container.Queue("click btnCancel");
                // Cancelling the reason dialog returns false before any template list is asked
                // for, anything is logged, or any status event is fired.
                Assert.False(service.PrintPrescription(Xml("reprint.xml")));
                Assert.Empty(Calls("BEHORX TEMPLATE LIST"));
                Assert.Empty(Calls("BEHORX PRINT LOG"));
                Assert.DoesNotContain(CSS_SessionClass.Current.FiredEvents, e => e.StartsWith("STATUS"));
            });
        }

        [Fact]
        public void PrintOrderForSignature_prints_the_orders_under_the_in_house_header()
        {
            Ui.Do(() =>
            {
                var service = Service();
                Container.Queue("click btnPrint");
                Assert.True(service.PrintOrderForSignature(Xml("orders.xml")));
                Assert.Equal(new[] { "4601|ON|PDF||" }, Calls("BEHORX PRINT LOG"));
                Assert.Contains("STATUS^Order 4601 for AMOXICILLIN 500MG CAP has been printed.", CSS_SessionClass.Current.FiredEvents);
            });
            string page = Printed();
            Assert.Contains("In-house pharmacy use only.", page);
            Assert.Contains("Rx: AMOXICILLIN 500MG CAP", page);
        }

        [Fact]
        public void PrintReceipt_prints_each_transaction_with_the_fields_of_the_transactions()
        {
            Ui.Do(() =>
            {
                var service = Service();
                Container.Queue("click btnPrint");
                Assert.True(service.PrintReceipt(Xml("receipt.xml")));
                Assert.Equal(new[] { "4701|RN|PDF||", "4702|RN|PDF||" }, Calls("BEHORX PRINT LOG"));
            });
            string page = Printed();
            Assert.Contains("METFORMIN 500MG TAB", page);
            Assert.Contains("ATORVASTATIN 20MG TAB", page);
            Assert.Contains("Patient: DEMO,DAVID", page);
            Assert.Contains("Total paid: 27.40", page);
            Assert.Contains("Copy for informational purposes.", page);
        }

        [Fact]
        public void Several_receipts_share_a_page_when_set_and_only_the_last_has_the_footer()
        {
            Ui.Do(() =>
            {
                // With BEHORX PRINT SCRIPT set to 1, both receipts go to one page.
                var service = Service("[rpc CIAVMRPC GETPAR|BEHORX PRINT SCRIPT|ALL]", "1");
                Container.Queue("click btnPrint");
                Assert.True(service.PrintReceipt(Xml("receipt.xml")));
            });
            string page = Printed();
            // Splitting gives one more piece than there are footer texts, so this checks for
            // exactly two.
            Assert.Equal(2, page.Split(new[] { "Copy for informational purposes." }, StringSplitOptions.None).Length - 1);
            // Once trailing form feeds are trimmed, no form feed is left, which means one PDF with
            // a single page.
            Assert.DoesNotContain("\f", page.TrimEnd('\f'));
        }

        [Fact]
        public void PrintOrders_prints_the_items_chosen_in_the_batch_dialog()
        {
            Ui.Do(() =>
            {
                var service = Service();
                // The second item is selected and its print box cleared, so only the first item,
                // 4801, is printed.
                Container.Queue("select lvItems 1", "set chkPrint 0", "click btnOK");
                Assert.True(service.PrintOrders(Xml("batch.xml")));
                Assert.Equal(new[] { "4801|PN|PDF||" }, Calls("BEHORX PRINT LOG"));
            });
            string page = Printed();
            Assert.Contains("Rx: AMLODIPINE 5MG TAB", page);
            Assert.DoesNotContain("CEPHALEXIN", page);
        }

        [Fact]
        public void PrintOrders_prints_without_the_dialog_when_every_item_has_defaults_and_the_prompt_is_off()
        {
            Ui.Do(() =>
            {
                // With the prompt off and defaults on every item, no dialog opens, the queued
                // cancel is never used, and both items print as two jobs.
                var service = Service("[rpc CIAVMRPC GETPAR|BEHORX PRINT PROMPT|ALL]", "0");
                Container.Queue("click btnCancel");
                Assert.True(service.PrintOrders(Xml("batch.xml")));
                Assert.Equal(new[] { "4801|PN|PDF||", "4802|ON|PDF||" }, Calls("BEHORX PRINT LOG"));
            });
            // Two jobs make two PDFs, so Printed waits until both have text.
            string pages = Printed(2);
            Assert.Contains("AMLODIPINE 5MG TAB", pages);
            Assert.Contains("CEPHALEXIN 500MG CAP", pages);
        }

        [Fact]
        public void EditTemplates_saves_a_new_template_after_a_preview()
        {
            Ui.Do(() =>
            {
                var service = Service();
                Container.Queue("select cboType 0", "select lstTemplates Standard", "set txtNewName Clinic", "click btnNew",
                    "select cboField HRN", "set txtLabel HRN:", "set txtLine 12", "set txtColumn 0", "click btnAddField",
                    "set txtActiveOn 12/15/2026", "click btnPreview", "dump", "click btnClose", "click btnSave", "click btnClose");
                service.EditTemplates();
                Assert.Contains("WINDOW PreviewDialog", Ui.Output.ToString());
                string[] save = RpcServer.Calls.Single(c => c.Name == "BEHORX TEMPLATE SAVE").Args;
                // The first four arguments are type, name, the active date in the service's date
                // form, and an empty value. The fifth is the template XML.
                Assert.Equal(new[] { "PN", "Clinic", "3261215", "" }, save.Take(4));
                Assert.Contains("<Field><Id>Sig</Id><Label>Sig: </Label><Line>5</Line><Column>0</Column></Field>", save[4]);
                Assert.Contains("<Field><Id>HRN</Id><Label>HRN:</Label><Line>12</Line><Column>0</Column></Field>", save[4]);
            });
        }

        [Fact]
        public void EditPrinterPreferences_saves_the_printer_of_a_location_and_the_prompt()
        {
            Ui.Do(() =>
            {
                var service = Service();
                // Level index 2 picks hospital locations, which are listed through BEHORXF1
                // HOSPLOC. Entity 1 then saves the PC printer under LOC.`14. Prompt level 0 saves
                // the prompt at SYS.
                Container.Queue("select cboLevel 2", "select cboEntity 1", "select cboTemplateType 1", "select cboPrinter PDF",
                    "select cboPromptLevel 0", "set chkPrompt 0", "click btnOK");
                service.EditPrinterPreferences();
                Assert.Equal(new[] { "(,1)" }, Calls("BEHORXF1 HOSPLOC"));
                Assert.Equal(new[] { "BEHORX PRINT PROMPT|0|SYS", "BEHORX PRINT FORMAT TYPE|PDF|LOC.`14|PC" }, Calls("CIAVMRPC SETPAR"));
            });
        }

        [Fact]
        public void Printer_preferences_of_a_user_who_is_not_an_administrator_are_kept_for_the_user()
        {
            Ui.Do(() =>
            {
                // User 6 holds only the PROVIDER key, so the printer is saved under USR.
                var service = Service("[user]", "Handle=6", "Keys=PROVIDER");
                Container.Queue("select cboLevel 0", "select cboTemplateType 0", "select cboPrinter PDF", "click btnOK");
                service.EditPrinterPreferences();
                Assert.Equal(new[] { "BEHORX PRINT FORMAT TYPE|PDF|USR|PN" }, Calls("CIAVMRPC SETPAR"));
            });
        }

        [Fact]
        public void Changing_the_level_shows_the_printer_stored_for_that_level()
        {
            Ui.Do(() =>
            {
                // Only the system level has a stored PN printer. Switching to the current user
                // asks for USR, finds none, and the box shows (none).
                var service = Service("[rpc CIAVMRPC GETPAR|BEHORX PRINT FORMAT TYPE|SYS|PN]", "PDF");
                Container.Queue("select cboLevel System", "select cboTemplateType 0", "select cboLevel CurrentUser", "dump", "click btnCancel");
                service.EditPrinterPreferences();
                Assert.Equal(new[] { "BEHORX PRINT FORMAT TYPE|SYS|PN", "BEHORX PRINT FORMAT TYPE|USR|PN" }, Calls("CIAVMRPC GETPAR"));
                Assert.Contains("cboPrinter: (none)", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Clearing_a_default_printer_needs_a_confirmation()
        {
            Ui.Do(() =>
            {
                var service = Service();
                // OK with no printer chosen asks for confirmation to clear. Answering No leaves
                // the form open for cancel, so nothing is saved.
                Container.Queue("select cboLevel 1", "select cboEntity 0", "select cboTemplateType 0", "click btnOK", "click No", "click btnCancel");
                service.EditPrinterPreferences();
                Assert.Equal(new[] { "BEHORX PRINT FORMAT TYPE|DIV.`500|PN" }, Calls("CIAVMRPC GETPAR"));
                Assert.Empty(Calls("CIAVMRPC SETPAR"));
            });
        }
    }
}
