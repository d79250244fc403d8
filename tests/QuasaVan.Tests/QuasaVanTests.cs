/*
 * Drives the anticoagulation goal dialog and its lookup form through the container's scripted
 * actions (click, set, select, dump), with every RPC reply taken from Data. Dialog tests run
 * inside Ui.Do, so the window work happens on the shared STA thread and the windows are closed
 * afterwards. The lookup tests create frmLookup by its ProgId and call RunQuery directly. Sets
 * reduces the recorded BGOVCOAG SET calls to their record strings, so a test can compare what
 * every save attempt sent, refused ones included.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using Host;
using HostStandIn;
using QuasaVan;
using Xunit;

namespace Tests
{
    /// <summary>The anticoagulation goal dialog (QuasaVan.frmAntiCoag) as the container opens it, and its lookup.</summary>
    public class QuasaVanTests
    {
        /// <summary>
        /// The three BGOVCOAG SET sections answer the save attempts in the order listed: a -1068
        /// refusal, a -1 refusal, then 25. The saving tests therefore save three times.
        /// HostDateTime is the date the end date is counted from.
        /// </summary>
        private static readonly string[] Data =
        {
            "[session]", "HostDateTime=2027-03-09 10:30",
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "[user]", "Handle=5", "[site]", "Handle=1",
            "[rpc BGOUTL3 GETSET|9000010.51|.04|]", "1^2.0 - 3.0", "2^1.5 - 2.5", "3^Other", "4^N/A",
            "[rpc BGOUTL3 GETSET|9000010.51|.07|]", "3^3 Months", "6^6 Months", "12^12 Months", "I^Indefinitely",
            "[rpc BGOUTL DICLKUP|200^SMITH^^^2500^^I $$ACTPRV(Y)^^.01]", "101^^SMITH,JOHN MD", "102^^SMITHERS,ANNA NP",
            "[rpc BGOUTL DICLKUP]", "310^^ASPIRIN 81MG TAB",
            "[rpc BGOICDLK ICDLKUP]", "DIABETES MELLITUS TYPE II^4421^^E11.9",
            "[rpc BGOUTL ICDLEX]", "HYPERTENSION^5010^^I10",
            "[rpc BGOVCPT CPTLKUP]", "99213^^OFFICE VISIT EST PT LOW^99213",
            "[rpc BGOUTL LEXLKUP]", "85610^^PROTHROMBIN TIME^85610",
            "[rpc BGOCPTPR OTHCATS]", "7^^ANTICOAGULATION MANAGEMENT^",
            "[rpc BGOVTC CMLKUP]", "12^TC01^WARFARIN CLINIC VISIT^CAN1^A",
            "[rpc BGOVCOAG SET]", "-1068^Visit 77 has a goal",
            "[rpc BGOVCOAG SET]", "-1^Provider is inactive",
            "[rpc BGOVCOAG SET]", "25",
        };

        /// <summary>
        /// Row 1 of the SMITH results is the second row, SMITHERS,ANNA NP with record id 102, the
        /// provider every saved record carries.
        /// </summary>
        private static readonly string[] PickProvider =
            { "click btnProviderLookup", "set txtName SMITH", "click btnSearch", "select dgvData 1", "click OK" };

        private static Form Dialog()
        {
            Container.StartWith(Data);
            var form = (Form)Container.Create("QuasaVan.frmAntiCoag");
            // Show returns at once, unlike ShowDialog, so the caller can go on to drive the form
            // with Container.Run.
            form.Show();
            return form;
        }

        private static string Text(string name)
        {
            return Container.Find(name).Text;
        }

        private static string[] Sets()
        {
            return RpcServer.Calls.Where(c => c.Name == "BGOVCOAG SET").Select(c => c.Args[0]).ToArray();
        }

        [Fact]
        public void Save_sends_the_goal_as_one_record_after_the_refusals()
        {
            Ui.Do(() =>
            {
                // Opened modally: a refused save keeps the dialog open, the saved one closes it with OK.
                Container.StartWith(Data);
                var form = (Form)Container.Create("QuasaVan.frmAntiCoag");
                // Queued before ShowDialog, these actions run once the modal loop starts; the
                // script ends with the third btnSave, whose accepted reply closes the dialog with
                // OK.
                Container.Queue("click rbYes", "select cboINRGoal 0", "select cboDuration 0");
                Container.Queue(PickProvider);
                // After each refused save, "dump" prints the message to Ui.Output before "click
                // OK" dismisses it, and the dialog stays open for the next attempt.
                Container.Queue("set txtComment Weekly INR", "click btnSave", "dump", "click OK", "click btnSave", "dump", "click OK", "click btnSave");
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                // The entry date comes from the machine's DateTime.Today through DateToFMDateStr,
                // not from HostDateTime, so the expected record is built when the test runs.
                string record = "^1^8^77^102^2.0 - 3.0^2.0^3.0^3 Months^3270309^" + DateFunctions.DateToFMDateStr(DateTime.Today) + "^1^^0^Weekly INR";
                Assert.Equal(new[] { record, record, record }, Sets());
                Assert.Equal("SMITHERS,ANNA NP", form.Controls["txtProvider"].Text);
                string shown = Ui.Output.ToString();
                // A -1068 reply is shown with a fixed line appended, while the -1 reply is shown
                // after the record that was sent.
                Assert.Contains("message: Visit 77 has a goal\r\n\r\nOnly one entry per visit allowed.", shown);
                Assert.Contains("message: Data: " + record + "  \n\n-1^Provider is inactive", shown);
            });
        }

        [Fact]
        public void Save_waits_for_goal_duration_and_provider_and_the_end_date_follows_the_duration()
        {
            Ui.Do(() =>
            {
                Dialog();
                // Save is clicked before any provider is chosen, and the search runs with an empty
                // name. The dump is taken while the empty-search message is up and shows btnSave
                // disabled.
                Container.Run("click rbYes", "select cboINRGoal 0", "select cboDuration 0", "click btnSave",
                    "click btnProviderLookup", "click btnSearch", "dump", "click OK", "click Cancel");
                Assert.Contains("DISABLED btnSave", Ui.Output.ToString());
                Assert.Contains("message: You must first enter some text to be searched.", Ui.Output.ToString());
                // The first duration, 3 Months, puts the end date 90 days after 2027-03-09;
                // ToShortDateString makes the comparison follow the current culture.
                Assert.Equal(new DateTime(2027, 3, 9).AddDays(90).ToShortDateString(), Text("lblDateEnd"));
                Assert.Empty(Sets());
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BGOUTL DICLKUP");
            });
        }

        [Fact]
        public void The_goal_box_holds_the_server_choices()
        {
            Ui.Do(() =>
            {
                Dialog();
                // GETSET returns four goal rows, but the box must hold three, so N/A is not
                // offered as a range.
                Assert.Equal(new object[] { "2.0 - 3.0", "1.5 - 2.5", "Other" }, ((ComboBox)Container.Find("cboINRGoal")).Items.Cast<object>());
            });
        }

        [Fact]
        public void Warfarin_not_indicated_sends_NA_without_a_range()
        {
            Ui.Do(() =>
            {
                Dialog();
                // Index 3 picks Indefinitely; three saves are needed because the SET replies again
                // come as -1068, -1, then 25.
                Container.Run("click rbNo", "select cboDuration 3");
                Container.Run(PickProvider);
                Container.Run("click btnSave", "click OK", "click btnSave", "click OK", "click btnSave");
                // With warfarin not indicated, the range text is N/A and the low and high pieces
                // stay empty.
                Assert.StartsWith("^0^8^77^102^N/A^^^Indefinitely^", Sets().Last());
            });
        }

        /// <summary>
        /// Each table picks its own RPC and file. The search is upper-cased with its caret dropped
        /// ("as^p" becomes ASP), and the provider lookup adds its active-provider screen. ICD names
        /// come back in title case while CPT names do not, and a transaction code shows as code and
        /// name joined by " - ".
        /// </summary>
        [Theory]
        [InlineData(frmLookup.rtRefTable.rtDrug, "as^p", "BGOUTL DICLKUP|50^ASP^^^2500^^^^.01", "ASPIRIN 81MG TAB", "310")]
        [InlineData(frmLookup.rtRefTable.rtProvider, "smith", "BGOUTL DICLKUP|200^SMITH^^^2500^^I $$ACTPRV(Y)^^.01", "SMITH,JOHN MD", "101")]
        [InlineData(frmLookup.rtRefTable.rtICD, "diab", "BGOICDLK ICDLKUP|^DIAB^^^2500^^^^.01", "Diabetes Mellitus Type Ii", "4421")]
        [InlineData(frmLookup.rtRefTable.rtICDLex, "hyper", "BGOUTL ICDLEX|^HYPER^^^2500^^^^.01", "Hypertension", "5010")]
        [InlineData(frmLookup.rtRefTable.rtCPT, "992", "BGOVCPT CPTLKUP|^992^^^2500^^^^.01", "OFFICE VISIT EST PT LOW", "99213")]
        [InlineData(frmLookup.rtRefTable.rtCPTLex, "prot", "BGOUTL LEXLKUP|^PROT^^^2500^^^^.01", "PROTHROMBIN TIME", "85610")]
        [InlineData(frmLookup.rtRefTable.rtCPTCategory, "anti", "BGOCPTPR OTHCATS|^ANTI^^^2500^^^^.01", "ANTICOAGULATION MANAGEMENT", "7")]
        [InlineData(frmLookup.rtRefTable.rtTransCode, "tc", "BGOVTC CMLKUP|^TC^^^2500^^^^.01;.07;.05;.06", "TC01 - WARFARIN CLINIC VISIT", "12")]
        public void Lookup_returns_the_chosen_name_and_record_id(frmLookup.rtRefTable table, string search, string call, string name, string id)
        {
            Ui.Do(() =>
            {
                Container.StartWith(Data);
                var lookup = (frmLookup)ProgIds.Create("QuasaVan.frmLookup");
                Container.Queue("select dgvData 0", "click OK");
                Assert.True(lookup.RunQuery(table, search));
                // Single makes sure RunQuery sent exactly one RPC; RpcCall.ToString gives the
                // name, a bar and the arguments.
                Assert.Equal(call, RpcServer.Calls.Single().ToString());
                Assert.Equal(name, lookup.m_sName);
                Assert.Equal(id, lookup.m_sRecId);
            });
        }

        [Fact]
        public void Auto_return_takes_a_single_match_without_the_list()
        {
            Ui.Do(() =>
            {
                Container.StartWith(Data);
                var lookup = (frmLookup)ProgIds.Create("QuasaVan.frmLookup");
                // With auto-return set and one DICLKUP row, the record id is expected from that
                // row although the only queued action is a Cancel click.
                Container.Queue("click btnCancel");
                Assert.True(lookup.RunQuery(frmLookup.rtRefTable.rtDrug, "asp", true));
                Assert.Equal("310", lookup.m_sRecId);
            });
        }

        [Fact]
        public void The_lookup_gives_its_shown_columns_the_width()
        {
            Ui.Do(() =>
            {
                Container.StartWith(Data);
                var lookup = (frmLookup)ProgIds.Create("QuasaVan.frmLookup");
                lookup.Show();
                lookup.RunQuery(frmLookup.rtRefTable.rtTransCode, "tc");
                var grid = (DataGridView)Container.Find("dgvData");
                // Only visible columns are compared: the name column gets 460 and the other three
                // 150 each.
                Assert.Equal(new[] { 150, 460, 150, 150 }, grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Width));
            });
        }

        [Fact]
        public void Moving_over_the_immunization_lookup_shows_the_brand_of_the_row_under_the_mouse()
        {
            Ui.Do(() =>
            {
                // A reply keyed to the immunization lookup's exact arguments gives two rows whose
                // fourth piece is the brand.
                Container.StartWith(Data.Concat(new[] { "[rpc BGOUTL DICLKUP|9999999.14^FLU^^^2500^^.07'=1^^.01;1.14]", "1^^FLU^FLUZONE", "2^^FLU HD^FLUZONE HD" }).ToArray());
                var lookup = (frmLookup)ProgIds.Create("QuasaVan.frmLookup");
                lookup.Show();
                lookup.RunQuery(frmLookup.rtRefTable.rtImmunization, "flu");
                var grid = (DataGridView)Container.Find("dgvData");
                Rectangle cell = grid.GetCellDisplayRectangle(3, 0, false);
                // OnMouseMove is protected, so reflection raises a move two pixels inside cell
                // column 3, row 0.
                typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.None, 0, cell.X + 2, cell.Y + 2, 0) });
                // m_ir and m_ic are static on frmLookup and hold the row and column under the
                // pointer.
                Assert.Equal(new[] { 0, 3 }, new[] { frmLookup.m_ir, frmLookup.m_ic });
                var tip = (ToolTip)typeof(frmLookup).GetField("toolTip1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lookup);
                Assert.Equal("FLUZONE", tip.GetToolTip(grid));
            });
        }
    }
}
