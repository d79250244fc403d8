/*
 * Drives the suicide form component end to end through the container. Each test seeds one data set
 * of FileMan files, records and canned RPC replies, creates the component for a signed-in user,
 * and plays a script of clicks, selections and field sets against its windows. It then checks
 * either the window text that each "dump" step writes to Ui.Output or the FileMan records the
 * saves left behind. Ui.Do wraps every script, and Open must run before any Container.Run step.
 */
using System.Linq;
using Host;
using HostStandIn;
using IHSCMDAOLib;
using Xunit;

namespace Tests
{
    /// <summary>The suicide form component (ctlSUICIDE_FORM) and its dialog frmSuicideInfo, as the container creates them.</summary>
    public class SuicideTests
    {
        /// <summary>A FileMan date so many days before today (the list by date covers the last year).</summary>
        private static string Day(int days)
        {
            // Dates count back from the real day, so the seeded .06 and .18 values stay inside
            // that one-year window whenever the tests run; Day(300) still falls inside it, so form
            // 32 is listed as well.
            return FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(System.DateTime.Today.AddDays(-days));
        }

        /// <summary>
        /// Bracketed headers open sections, and a file header gives the file's name and number. A
        /// row keys a record by IEN and sets fields by number, and a key such as 31,1101:1
        /// addresses entry 1 of multiple 1101 under record 31, nested further by each added comma.
        /// In a def line, P points to the file number given, and S lists code:label pairs, which is
        /// how code AT shows as ATTEMPTED SUICIDE. Forms 30 and 31 belong to patient 8 and form 32
        /// to patient 9, who has a DG SECURITY LOG entry.
        /// </summary>
        private static readonly string[] Data =
        {
            "[session]", "HostDateTime=2026-12-14 10:30",
            "[patient]", "Handle=8", "Name=DEMO,PATIENT", "DOB=1980-01-01",
            "[site]", "Handle=1",
            "[file MHSS SUICIDE FORMS|9002011.65]", "xref AC=.04", "xref AD=.06",
            "def .03=P:200", "def .04=P:2", "def .07=P:9999999.05", "def .25=P:9002011.66", "def 1101!1101!.01=P:9002011.67",
            "def .05=S:1:EMPLOYED;2:UNEMPLOYED", "def .08=S:1:SINGLE;2:MARRIED", "def .11=S:1:LESS THAN 12 YEARS;2:HIGH SCHOOL GRADUATE",
            "def .13=S:AT:ATTEMPTED SUICIDE;ID:IDEATION WITH PLAN", "def .14=S:0:NONE;1:ONE", "def .15=S:H:HOME;O:OTHER", "def .24=S:1:LOW;2:HIGH",
            "31|.01=505901121020260000000008|.02=L-31|.03=5|.04=8|.05=2|.06=" + Day(4) + "|.07=44|.08=1|.11=2|.13=AT|.14=0|.15=H|.18=" + Day(3) + "|.24=1|.25=1|.26=1",
            "31,1101:1|.01=7", "31,1101:1,1101:1|.01=1", "31,1301:1|.01=9", "31,4100:1|.01=Found at home.",
            "30|.01=505901030120260000000008|.03=6|.04=8|.06=" + Day(200) + "|.13=ID|.18=" + Day(199),
            "32|.01=505901010120260000000009|.03=6|.04=9|.06=" + Day(300) + "|.13=ID|.18=" + Day(299),
            "[file VA PATIENT|2]", "8|.01=DEMO,PATIENT|.09=123456789", "9|.01=SECRET,SAM|.09=987654321|.1=WARD A",
            "[file DG SECURITY LOG|38.1]", "9|.01=9|2=1",
            "[file NEW PERSON|200]", "xref AK.PROVIDER=.01", "5|.01=PROVIDER,ONE", "6|.01=PROVIDER,TWO",
            "[file LOCATION|9999999.06]", "1|.12=505901",
            "[file COMMUNITY|9999999.05]", "44|.01=TUBA CITY|.03=AZ",
            "[file MHSS SUICIDE DISPOSITION TYPES|9002011.66]", "1|.01=ADMITTED",
            "[file MHSS SUICIDE DRUG TYPES|9002011.67]", "1|.01=ACETAMINOPHEN", "3|.01=OTHER",
            "[file SUICIDE SUBSTANCE DRUG|9002011.68]", "1|.01=ALCOHOL",
            "[rpc BEHOAMH FORMIENS]", ".03:5^.07:44^.25:1",
            "[rpc AMHBH SUICIDE FORM DSP]", "SUICIDE FORM", "CASE NUMBER: 505901121020260000000008", "ACT: ATTEMPTED SUICIDE",
        };

        /// <summary>
        /// Adds a user section, handle 5, which is the provider form 31 points to in .03. The
        /// caller's lines come after it, so a test can give the user keys or add sections such as a
        /// second patient.
        /// </summary>
        private static void Open(params string[] user)
        {
            Container.StartWith(Data.Concat(new[] { "[user]", "Handle=5", "Name=PROVIDER,ONE" }).Concat(user).ToArray());
            Container.Create("GalvoZa.BEH.IBH.SUICIDE.ctlSUICIDE_FORM");
        }

        private static FmEntry Form(string ien)
        {
            // New forms are looked for at IEN 33, the one after the seeded 30 to 32; a null result
            // shows that a form was never saved or was deleted.
            return FileMan.Find("MHSS SUICIDE FORMS").Record(ien);
        }

        [Fact]
        public void Lists_the_patients_forms_newest_first()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("dump");
                // Grid rows appear in the dump as lines starting with four spaces and a bar. In
                // patient-centric mode only patient 8's forms 31 and 30 are listed, so the Day(4)
                // form comes first and the Day(200) ideation form second.
                string[] rows = Ui.Output.ToString().Split('\n').Where(l => l.StartsWith("    | ")).ToArray();
                Assert.Equal(2, rows.Length);
                Assert.StartsWith("    | " + System.DateTime.Today.AddDays(-4).ToString("MM/dd/yyyy"), rows[0]);
                Assert.Contains("| IDEATION WITH PLAN", rows[1]);
            });
        }

        [Fact]
        public void Date_range_lists_all_patients_but_a_sensitive_one_only_for_key_holders()
        {
            Ui.Do(() =>
            {
                Open();
                // set_PatientCentric False turns the list into a date range over all patients;
                // patient 9's row stays hidden while the user lacks the DG SENSITIVITY key.
                Container.Run("call set_PatientCentric False", "click btnDisplay", "dump");
                Assert.DoesNotContain("SECRET,SAM", Ui.Output.ToString());
                Assert.Contains("| DEMO,PATIENT | PROVIDER,ONE", Ui.Output.ToString());
                Open("Keys=DG SENSITIVITY");
                Container.Run("call set_PatientCentric False", "click btnDisplay", "dump");
                Assert.Contains("| SECRET,SAM | PROVIDER,TWO", Ui.Output.ToString());
            });
        }

        [Fact]
        public void A_new_form_is_saved_with_its_case_number_methods_overdose_drug_substance_factor_and_narrative()
        {
            Ui.Do(() =>
            {
                Open();
                // Community and disposition are picked as the first row of their lookup dialogs.
                // The overdose drug is row 1, OTHER, which then asks for free text through
                // txtInput.
                Container.Run("click btnAdd", "click cdsCommunity.btnSelectButton", "select lvChooser 0", "click btnOK",
                    "select cboRelationshipStatus 1", "select cboEmploymentStatus 0", "select cboEducation 1", "select cboSelfDestructiveAct 0",
                    "select cboPreviousAttempts 0", "select cboLocationOfAct 0", "click cdsDisposition.btnSelectButton", "select lvChooser 0", "click btnOK",
                    "set chkMethodHanging 1", "set chkMethodOverdose 1", "click btnODUsingAdd", "select lvChooser 1", "click btnOK",
                    "set txtInput sleeping pills", "click btnOK", "select tabSuicide 1", "set chkSAAlcoholAndDrugs 1", "click btnSAAdd",
                    "select lvChooser 0", "click btnOK", "select tabSuicide 2", "set chkCFLegal 1",
                    "select tabSuicide 3", "set txtNarrative Found at school", "click btnSave");
                FmEntry form = Form("33");
                string today = FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(System.DateTime.Today);
                // The expected case number joins the location's .12 value, today's date as
                // MMddyyyy, and patient handle 8 padded to ten digits.
                Assert.Equal("505901" + System.DateTime.Today.ToString("MMddyyyy") + "0000000008", form.Get(".01"));
                // Set fields store the code of the selected index: relationship index 1 saves "2",
                // and self-destructive act index 0 saves "AT". Pointers store IENs, such as 44 for
                // the community and 1 for the disposition.
                Assert.Equal(new[] { "5", "8", today, "44", "2", "AT", "1", "2" },
                    new[] { ".03", ".04", ".06", ".07", ".08", ".13", ".25", ".26" }.Select(form.Get));
                Assert.Equal(new[] { "2", "7" }, form.Multiple("1101").Values.Select(m => m.Get(".01")));
                // The last method entry, "7", holds the overdose drugs in its own 1101 multiple.
                FmEntry overdose = form.Multiple("1101").Values.Last().Multiple("1101").Values.Single();
                Assert.Equal(new[] { "3", "sleeping pills" }, new[] { overdose.Get(".01"), overdose.Get(".02") });
                Assert.Equal(new[] { "1", "ALCOHOL" }, new[] { form.Multiple("1501").Values.Single().Get(".01"), form.Multiple("1501").Values.Single().Get(".02") });
                // chkCFLegal on the third tab is stored as factor code 11 in multiple 1301; the
                // edit test expects the same code.
                Assert.Equal("11", form.Multiple("1301").Values.Single().Get(".01"));
                Assert.Equal("Found at school", form.Multiple("4100").Values.Single().Get(".01"));
                Container.Run("dump");
                // Three rows after the save show that the list was refreshed with the new form
                // beside 31 and 30.
                Assert.Equal(3, Ui.Output.ToString().Split('\n').Count(l => l.StartsWith("    | ")));
            });
        }

        [Fact]
        public void A_form_added_in_date_range_mode_is_listed()
        {
            Ui.Do(() =>
            {
                Open();
                // A start two days back leaves out every seeded form, whose .06 and .18 dates are
                // at least three days old. Both prompts, on adding and on saving, are answered
                // Yes.
                Container.Run("call set_PatientCentric False", "set dtpStartDate " + System.DateTime.Today.AddDays(-2).ToString("MM/dd/yyyy"), "click btnDisplay",
                    "click btnAdd", "click Yes", "click btnSave", "click Yes", "dump");
                Assert.NotNull(Form("33"));
                string[] rows = Ui.Output.ToString().Split('\n').Where(l => l.StartsWith("    | ")).ToArray();
                Assert.Single(rows);
                Assert.Contains("| DEMO,PATIENT | PROVIDER,ONE", rows[0]);
            });
        }

        [Fact]
        public void Edit_shows_the_form_and_saves_the_change_in_place()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("select grdSuicide 0", "click btnEdit", "dump", "set txtCaseNumber L-99", "select tabSuicide 2", "set chkCFLegal 1", "click btnSave");
                Assert.Contains("cboSelfDestructiveAct: ATTEMPTED SUICIDE", Ui.Output.ToString());
                Assert.Contains("| 0 | 1 | ACETAMINOPHEN", Ui.Output.ToString());
                // Opening a form for edit first calls BEHOAMH FORMIENS with its IEN; the reply
                // supplies the internal values of .03, .07 and .25.
                Assert.Equal(new[] { "BEHOAMH FORMIENS", "31" }, RpcServer.Calls.First().Args.Prepend(RpcServer.Calls.First().Name));
                FmEntry form = Form("31");
                // The pointer fields keep their IENs through the edit save, while the local case
                // number .02 takes the new text.
                Assert.Equal(new[] { "L-99", "5", "44", "1" }, new[] { ".02", ".03", ".07", ".25" }.Select(form.Get));
                // The added factor 11 joins the existing 9 rather than replacing it, and the
                // nested overdose drug survives untouched.
                Assert.Equal(new[] { "11", "9" }, form.Multiple("1301").Values.Select(e => e.Get(".01")).OrderBy(v => v));
                Assert.Equal("1", form.Multiple("1101").Values.Single().Multiple("1101").Values.First().Get(".01"));
            });
        }

        [Fact]
        public void A_change_of_lethality_alone_is_saved()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("select grdSuicide 0", "click btnEdit", "select cboLethality 1", "click btnSave");
                // Lethality index 1 saves set code "2" into .24, even with no other field changed.
                Assert.Equal("2", Form("31").Get(".24"));
            });
        }

        [Fact]
        public void A_form_of_another_patient_shows_that_patient_and_the_list_returns_to_the_first()
        {
            Ui.Do(() =>
            {
                // The extra patient section gives patient 9 a name, HRN and DOB, and the key lets
                // that patient's form be listed and opened.
                Open("Keys=DG SENSITIVITY", "[patient 9]", "Name=SECRET,SAM", "HRN=99123", "DOB=1970-05-05");
                Container.Run("call set_PatientCentric False", "click btnDisplay", "dump");
                int row = Ui.Output.ToString().Split('\n').Where(l => l.StartsWith("    | ")).ToList().FindIndex(l => l.Contains("SECRET,SAM"));
                Container.Run("select grdSuicide " + row, "click btnEdit", "dump", "click btnExit");
                Assert.Contains("lblName: SECRET,SAM", Ui.Output.ToString());
                Assert.Contains("99123", Ui.Output.ToString());
                // After the dialog for patient 9 closes, the session's patient service is back on
                // handle 8.
                Assert.Equal(8, ((CSS_Patient.ICSS_Patient)new SELNONEX.CSS_ServerClass().Session.FindServiceByProgID("CSS_Patient.Patient")).Handle);
            });
        }

        [Fact]
        public void A_form_missing_required_fields_is_refused()
        {
            Ui.Do(() =>
            {
                Open();
                // The first save's prompt is answered No, and clearing the date of act then brings
                // up the required-date message. The dialog is finally left with Yes to discard.
                Container.Run("click btnAdd", "click btnSave", "dump", "click No",
                    "click mdpDateOfAct.btnClear", "click btnSave", "dump", "click OK", "click btnExit", "click Yes");
                Assert.Contains("message: Date of act is required", Ui.Output.ToString());
                Assert.Contains("except Local Case Number and Narrative, are required", Ui.Output.ToString());
                // Neither save attempt wrote a record.
                Assert.Null(Form("33"));
            });
        }

        [Fact]
        public void Print_previews_the_server_copy_of_the_form()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("select grdSuicide 0", "click btnEdit", "click btnPrint", "dump", "click btnClose", "click btnExit");
                // Print asks the server for the form's text with its IEN, and the preview shows
                // the reply lines as sent; carriage returns are stripped before matching.
                Assert.Equal("31", RpcServer.Calls.Last(c => c.Name == "AMHBH SUICIDE FORM DSP").Args[0]);
                Assert.Contains("WINDOW frmPreview \"IHS STANDARD SUICIDE FORM\"", Ui.Output.ToString());
                Assert.Contains("\nSUICIDE FORM\nCASE NUMBER: 505901121020260000000008", vcPrint.vcPrintXClass.Previewed.Last().Replace("\r", ""));
            });
        }

        [Fact]
        public void Delete_needs_the_key_and_removes_the_form()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("select grdSuicide 0", "click btnEdit", "dump", "click btnExit");
                // Without the APCDZ SUICIDE FORM DELETE key, the edit dialog has no delete button
                // at all.
                Assert.DoesNotContain("btnDelete", Ui.Output.ToString());
                Open("Keys=APCDZ SUICIDE FORM DELETE");
                Container.Run("select grdSuicide 0", "click btnEdit", "click btnDelete", "click Yes", "click btnAdd", "dump", "click btnExit", "click Yes");
                Assert.Null(Form("31"));
                // Only the selected form is deleted; form 30 remains.
                Assert.NotNull(Form("30"));
                // After a delete, Add is still enabled and opens a new frmSuicideInfo window.
                Assert.DoesNotContain("DISABLED btnAdd", Ui.Output.ToString());
                Assert.Contains("WINDOW frmSuicideInfo", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Spell_check_puts_the_word_chosen_in_the_narrative()
        {
            Ui.Do(() =>
            {
                Open();
                // Selecting a suggestion and pressing Change replaces the misspelled word. The
                // completion message is dismissed with OK before txtNarrative is dumped.
                Container.Run("click btnAdd", "select tabSuicide 3", "set txtNarrative Patint was found", "click btnSpellCheckNarrative",
                    "select lstSuggestions Patient", "click btnChange", "dump", "click OK", "dump txtNarrative", "click btnExit", "click Yes");
                Assert.Contains("message: The spelling check is complete.", Ui.Output.ToString());
                Assert.Contains("WINDOW txtNarrative \"Patient was found\"", Ui.Output.ToString());
            });
        }
    }
}
