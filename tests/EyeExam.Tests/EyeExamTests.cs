/*
 * Tests the eyeglass prescription panel by starting the container with fixed patient, encounter
 * and user data and canned RPC replies, creating the panel, driving its controls with container
 * commands and checking control text and the arguments of the RPCs it sent. The GET reply is a
 * prescription of five records: a header, two lens lines, a pupil distance line and the lens use
 * with instructions after a tilde. SET sends the same five records comma-joined in parentheses.
 * VAL accepts every value except an axis of 200, which comes back refused with its message.
 */
using System.Linq;
using System.Windows.Forms;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The eyeglass prescription panel (ValleTor.fenbebexEyeExam) as the container creates it.</summary>
    public class EyeExamTests
    {
        /// <summary>
        /// The VAL section keyed with R AXIS^200 answers only that argument; every other VAL call
        /// gets the plain reply of 1.
        /// </summary>
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "[user]", "Handle=5", "[site]", "Handle=1",
            "[rpc BGOUTL CHKSEC]", "1|0|0^",
            "[rpc BGOVEYE GET]",
            "12^3261210^DEMO HOSPITAL^5^44^3261210.1015^77^A^0",
            "+1.25^-0.50^90^^^^^2.00",
            "+1.00^-0.25^85^^^^^2.00",
            "^62^64^31^31",
            "Full Time Use~Wear at all times",
            "[rpc BGOVEYE1 VAL]", "1",
            "[rpc BGOVEYE1 VAL|R AXIS^200]", "-1^Axis must be 0 to 180",
            "[rpc ORWRP PRINT WINDOWS REPORT]", "EYEGLASS PRESCRIPTION", "OS +1.25 -0.50 90",
        };

        private static Control Panel()
        {
            Container.StartWith(Data);
            // Each call starts a new container, so every test begins from this data.
            return (Control)Container.Create("ValleTor.fenbebexEyeExam");
        }

        private static string Text(string name)
        {
            return Container.Find(name).Text;
        }

        private static RpcCall Last(string rpc)
        {
            // Last throws if the RPC was never called, which fails the test at that point.
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        [Fact]
        public void Shows_the_prescription_of_the_patient()
        {
            Ui.Do(() =>
            {
                Panel();
                Assert.Equal("8", Last("BGOVEYE GET").Args[0]);
                // The first lens line fills the left eye's fields and the second the right eye's.
                Assert.Equal("+1.25", Text("txtLSphere"));
                Assert.Equal("85", Text("txtRAxis"));
                // Distance PD is the third field of the fourth record.
                Assert.Equal("64", Text("txtPDDist"));
                Assert.Equal("Full Time Use", Text("lblType"));
                Assert.True(Container.Find("btnEdit").Enabled);
            });
        }

        [Fact]
        public void New_prescription_is_saved_as_five_records()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("click btnNewRx", "set txtRSphere +1.5", "set txtRAxis 90", "set txtPDNear 60",
                    "click rbReadingOnly", "set txtInstructions Reading", "click btnSave");
                // A new prescription has an empty first header field, then patient 8, encounter
                // 77, user 5 and today's date converted by DateToFMDateStr; the left lens record
                // stays empty because only right values were set, and the typed +1.5 is stored as
                // +1.50.
                Assert.Equal("(^8^77^5^" + FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(System.DateTime.Today)
                    + "^1^^0,^^^^^^^,+1.50^^90^^^^^,Y^60^^^,Reading Only~Reading)", Last("BGOVEYE SET").Args[0]);
            });
        }

        [Fact]
        public void Edit_starts_from_the_shown_prescription_and_keeps_its_record()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("click btnEdit", "set txtInstructions Night only", "click btnSave");
                // Strips the parentheses and splits the argument into its five records.
                string[] records = Last("BGOVEYE SET").Args[0].Trim('(', ')').Split(',');
                // An edit keeps record ID 12 in the header but fills patient, encounter and user
                // from the current session.
                Assert.StartsWith("12^8^77^5^", records[0]);
                // The untouched lens line goes back exactly as loaded.
                Assert.Equal("+1.25^-0.50^90^^^^^2.00", records[1]);
                // The lens use is kept and only the instructions after the tilde change.
                Assert.Equal("Full Time Use~Night only", records[4]);
            });
        }

        [Fact]
        public void Enter_on_a_lens_use_button_moves_on_as_on_a_text_box()
        {
            Ui.Do(() =>
            {
                Panel();
                // Return on a radio button in edit mode must not fail; the output is checked for
                // ERROR.
                Container.Run("click btnEdit", "key rbFullTimeUse Return", "click btnCancel");
                Assert.DoesNotContain("ERROR", Ui.Output.ToString());
            });
        }

        [Fact]
        public void A_value_without_sign_or_refused_by_the_server_is_not_taken()
        {
            Ui.Do(() =>
            {
                Panel();
                // Each dump shows the message box and click OK dismisses it; the last dump prints
                // the form so the refused sphere can be seen still in its box.
                Container.Run("click btnNewRx", "set txtRSphere 1.5", "dump", "click OK", "set txtRAxis 200", "dump", "click OK",
                    "dump frmEyeExam", "click btnCancel");
                string shown = Ui.Output.ToString();
                Assert.Contains("message: Missing + or -", shown);
                Assert.Contains("message: Axis must be 0 to 180", shown);
                // Carriage returns are removed so the check holds with either line ending.
                Assert.Contains("txtRSphere: 1.5\n", shown.Replace("\r", ""));
                Assert.Equal("R AXIS^200", Last("BGOVEYE1 VAL").Args[0]);
                // The missing sign is caught before any server check: 1.5 is never sent to VAL.
                Assert.DoesNotContain(RpcServer.Calls, c => c.Args.Contains("R SPHERE^1.5"));
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BGOVEYE SET");
            });
        }

        [Fact]
        public void Delete_sends_the_record_and_reloads()
        {
            Ui.Do(() =>
            {
                Panel();
                // Loads are counted before the delete so only the reload it causes is measured.
                int loads = RpcServer.Calls.Count(c => c.Name == "BGOVEYE GET");
                Container.Run("click btnDelete", "click Yes");
                // Delete sends the record ID from the header.
                Assert.Equal("12", Last("BGOVEYE DEL").Args[0]);
                Assert.Equal(loads + 1, RpcServer.Calls.Count(c => c.Name == "BGOVEYE GET"));
            });
        }

        [Fact]
        public void Print_shows_the_report_in_the_report_box()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("click btnPrint", "dump", "click Close");
                Assert.Equal("8", Last("ORWRP PRINT WINDOWS REPORT").Args[0]);
                Assert.Contains("WINDOW frmReportBox \"Eyeglass Prescription\"", Ui.Output.ToString());
                // The dump joins the report's lines with a bar.
                Assert.Contains("txtReport: EYEGLASS PRESCRIPTION | OS +1.25 -0.50 90", Ui.Output.ToString());
            });
        }
    }
}
