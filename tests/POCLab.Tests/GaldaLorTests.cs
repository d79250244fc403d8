using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The POC lab entry button (GaldaLor) as the container creates it.</summary>
    public class GaldaLorTests
    {
        /// <summary>
        /// The encounter Location, the user Handle and the patient Handle make up the ||20|5|8 key
        /// that the test-list section answers to. The encounter's Prepared=1 line is what the
        /// second test removes to disable the button.
        /// </summary>
        private static readonly string[] Context =
        {
            "[session]", "HostDateTime=2026-12-14 10:30",
            "[patient]", "Handle=8", "Name=DEMO,PATIENT",
            "[encounter]", "Handle=77", "Prepared=1", "Location=20", "ProviderIEN=101", "ProviderName=DOCTOR,ANN",
            "[user]", "Handle=5",
        };
        private const string Initials = "200^5,^1^^NO";
        private const string Tests = "301^GLUCOSE^mg/dL^70^110^40^400^95^50^Fasting~Non-fasting";

        private static Control Button(string initials, params string[] tests)
        {
            // When no tests are given, the keyed BLRPOC POCTSTS section has no lines. The bare
            // section that follows answers a call with other arguments and returns a single
            // backslash.
            Container.StartWith(Context.Concat(new[] { "[rpc DDR GETS ENTRY DATA]", "BEGIN DATA", initials, "[rpc BLRPOC POCTSTS||20|5|8]" })
                .Concat(tests).Concat(new[] { "[rpc BLRPOC POCTSTS]", "\\" }).ToArray());
            return (Control)Container.Create("GalvoZa.CALRENOR.POCLab.GaldaLor");
        }

        [Fact]
        public void Click_checks_the_initials_shows_the_tests_and_files_the_results()
        {
            Ui.Do(() =>
            {
                Button(Initials, Tests);
                // the result cell's colour is read while the modal form is open
                Color critical = Color.Empty;
                // A WinForms timer ticks through the message loop, which the modal dialog keeps
                // pumping, so every 20 ms tick can sample the cell while the grid exists.
                var timer = new Timer { Interval = 20, Enabled = true };
                timer.Tick += delegate
                {
                    var grid = Container.Find("dgvTests") as DataGridView;
                    if (grid != null) critical = grid.Rows[0].Cells["colResult"].Style.BackColor;
                };
                // The 100 ms wait gives the timer several ticks after the result is typed and
                // before the save closes the form.
                Container.Run("click Button", "select dgvTests 0", "set dgvTests colResult=450", "click btnCannedComment", "click Non-fasting",
                    "set txtOtherSymptoms Thirst", "wait 100", "dump", "click btnSave");
                timer.Dispose();
                // The initials check is the first call made, before the test list is requested.
                Assert.Equal("(\"FILE\"\u0001200,\"IENS\"\u00015,,\"FIELDS\"\u00011,\"FLAGS\"\u0001E)|", string.Join("|", RpcServer.Calls[0].Args));
                Assert.Contains("    | GLUCOSE | 450 | mg/dL | 70-110 | Non-fasting", Ui.Output.ToString());
                Assert.Equal(Color.Red, critical);
                // The filing call carries visit 77, the session time, provider 101, result 450
                // joined by ^ with the chosen comment under test 301, and the symptom text. Its
                // trailing 20|5|8 repeats the test-list key.
                Assert.Equal("BLRPOC POCTSTS|(\"VISIT\"\u000177,\"COLLECTED\"\u00013261214.103,\"PROVIDER\"\u0001101,\"RESULT\",301\u0001450^Non-fasting,"
                    + "\"SYMPTOM\",1\u0001Thirst)|20|5|8", RpcServer.Calls.Last().ToString());
            });
        }

        [Fact]
        public void No_entry_without_patient_and_prepared_encounter_initials_or_tests()
        {
            Ui.Do(() =>
            {
                // This initials answer lacks the last piece that Initials has, and with it the
                // button refuses entry before asking for tests.
                Control button = Button("200^5,^1^^", Tests);
                Container.Run("click Button", "dump", "click OK");
                Assert.Contains("message: In order to use the Lab POC", Ui.Output.ToString());
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BLRPOC POCTSTS");

                Button(Initials);
                Container.Run("click Button", "dump", "click OK");
                Assert.Contains("message: No lab tests have been set up for Fast Bypass Entry.", Ui.Output.ToString());
                Assert.Null(Container.Find("GaldaLorDataForm"));

                // Prepared=1 is removed and the committed encounter is announced, so the button
                // checks its state again and turns itself off.
                RpcServer.Sections.First(s => s.Kind == "encounter").Lines.Remove("Prepared=1");
                Container.EncounterCommitted();
                Assert.False(Container.Find("Button").Enabled);
            });
        }

        [Fact]
        public void A_result_is_required_before_filing()
        {
            Ui.Do(() =>
            {
                Button(Initials, Tests);
                Container.Run("click Button", "click btnSave", "dump", "click OK", "click btnCancel");
                Assert.Contains("message: Enter a result for at least one test.", Ui.Output.ToString());
                // The test-list request has an empty first argument, so it is the only BLRPOC
                // POCTSTS call allowed here. No filing call was made.
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BLRPOC POCTSTS" && c.Args[0] != "");
            });
        }
    }
}
