/*
 * Tests for the level-of-intervention panel. Panel seeds a patient, an encounter and canned RPC
 * replies, optionally with extra sections, then creates the panel. The tests click and set
 * controls through the container and check the arguments of BGOVPHN calls via Last and Count, or
 * the dumped window text.
 */
using System.Linq;
using System.Windows.Forms;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The level-of-intervention panel (ElviVex.Intervention) as the container creates it.</summary>
    public class ElviVexTests
    {
        /// <summary>
        /// Each history entry is a D row with its record id (31, 30) followed by P, N, L and S text
        /// rows under the same id. The tenth D field is the visit: 70 and 65 differ from this
        /// encounter's 77. The last field set to 1 marks entry 30 as a row that cannot be edited or
        /// deleted.
        /// </summary>
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitCategory=A", "DateTime=2026-12-14 10:30",
            "[user]", "Handle=5", "[site]", "Handle=1",
            "[rpc BGOUTL CHKSEC]", "1|0|0^",
            "[rpc BGOVPHN GET]",
            "D^31^3261101^3261101.0915^PRIMARY^LOW COMPLEXITY^DEMO HOSPITAL^5^44^70^A^0",
            "P^31^Lives alone", "N^31^Knowledge deficit", "L^31^Stable INR", "S^31^Weekly checks",
            "D^30^3261015^3261015.14^SECONDARY^STRAIGHTFORWARD^DEMO HOSPITAL^6^44^65^A^1",
            "P^30^", "N^30^", "L^30^", "S^30^",
            "[rpc BGOVPHN CHKPRV]", "1",
            "[rpc BGOVPHN DEL]", "\\",
        };

        /// <summary>
        /// Extra sections are appended after the defaults, letting a test add replies such as a
        /// second BGOVPHN SET.
        /// </summary>
        private static Control Panel(params string[] more)
        {
            Container.StartWith(Data.Concat(more).ToArray());
            return (Control)Container.Create("ElviVex.Intervention");
        }

        private static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        private static int Count(string rpc)
        {
            return RpcServer.Calls.Count(c => c.Name == rpc);
        }

        [Fact]
        public void Shows_the_history_of_the_patient()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("dump");
                Assert.Equal("8", Last("BGOVPHN GET").Args[0]);
                // Entry 31's date 3261101 is shown as 11/01/2026, followed by its level,
                // complexity and four texts.
                Assert.Contains("| 11/01/2026 | PRIMARY | LOW COMPLEXITY | Lives alone | Knowledge deficit | Stable INR | Weekly checks",
                    Ui.Output.ToString());
                Assert.True(Container.Find("btnAdd").Enabled);
            });
        }

        [Fact]
        public void Without_history_the_menu_Add_opens_the_dialog_as_the_button_does()
        {
            Ui.Do(() =>
            {
                // Keeping only the lines before the GET section drops the history and the CHKPRV
                // and DEL replies.
                Container.StartWith(Data.TakeWhile(l => l != "[rpc BGOVPHN GET]").ToArray());
                Container.Create("ElviVex.Intervention");
                Container.Run("click mnuAdd", "dump", "click btnCancel");
                Assert.Contains("WINDOW frmAddIntervention", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Add_saves_the_entry_and_its_texts()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("click btnAdd", "click rbSecondary", "click rbModerateComplexity", "set txtPSE Support at home",
                    "set txtSTG Daily log", "click btnSave");
                // A new entry has no record id. It carries patient 8, encounter 77, user 5 and the
                // visit time, and texts left empty are still sent as N^ and L^.
                Assert.Equal("(D^^SECONDARY^MODERATE COMPLEXITY^8^77^5^3261214.103^1^^0,P^Support at home,N^,S^Daily log,L^)",
                    Last("BGOVPHN SET").Args[0]);
            });
        }

        [Fact]
        public void Edit_saves_the_chosen_entry_under_its_record()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("select dgvData 0", "click dgvData", "click btnEdit", "set txtLTG Goal met", "click btnSave");
                // Edit asks CHKPRV about the chosen record before opening the dialog.
                Assert.Equal("31", Last("BGOVPHN CHKPRV").Args[0]);
                // The edited entry keeps its record id 31 and its own date, not the visit's.
                Assert.Equal("(D^31^PRIMARY^LOW COMPLEXITY^8^77^5^3261101^1^^0,P^Lives alone,N^Knowledge deficit,S^Weekly checks,L^Goal met)",
                    Last("BGOVPHN SET").Args[0]);
            });
        }

        [Fact]
        public void Delete_sends_the_record_and_reloads()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("select dgvData 0", "click dgvData");
                // Delete reloads the history, so one more GET than before the click is expected.
                int loads = Count("BGOVPHN GET");
                Container.Run("click btnDelete", "click Yes");
                Assert.Equal("31", Last("BGOVPHN DEL").Args[0]);
                Assert.Equal(loads + 1, Count("BGOVPHN GET"));
            });
        }

        [Fact]
        public void Edit_needs_an_unlocked_row_and_the_server_yes_and_Add_one_entry_a_visit()
        {
            Ui.Do(() =>
            {
                // CHKPRV for 31 answers 0, and the added history holds an entry on this visit
                // (77). That disables Add and blocks Edit of that row.
                Panel("[rpc BGOVPHN CHKPRV|31]", "0", "[rpc BGOVPHN GET]",
                    "D^31^3261214^3261214.0915^PRIMARY^^DEMO HOSPITAL^5^44^77^A^0",
                    "D^30^3261015^3261015.14^SECONDARY^^DEMO HOSPITAL^6^44^65^A^1");
                Container.Run("select dgvData 0", "click dgvData", "dump");
                Assert.False(Container.Find("btnEdit").Enabled);
                Assert.False(Container.Find("btnAdd").Enabled);
                Assert.Contains("lblStatus: This visit has an entry", Ui.Output.ToString());
                // Row 1 has the last field set to 1, so both Edit and Delete stay disabled.
                Container.Run("select dgvData 1", "click dgvData");
                Assert.False(Container.Find("btnEdit").Enabled);
                Assert.False(Container.Find("btnDelete").Enabled);
            });
        }

        [Fact]
        public void Save_refuses_a_second_entry_for_the_day_and_an_empty_date()
        {
            Ui.Do(() =>
            {
                // The two saves receive these replies in order. -1 is shown as the existing-entry
                // message, and -5 is shown with the server's text as is.
                Panel("[rpc BGOVPHN SET]", "-1^exists", "[rpc BGOVPHN SET]", "-5^Visit locked");
                Container.Run("click btnAdd", "click btnSave", "dump", "click OK", "click btnAdd", "click btnSave", "dump", "click OK");
                string shown = Ui.Output.ToString();
                Assert.Contains("message: Cannot add Intervention when an Intervention already exists for the current day.", shown);
                Assert.Contains("-5^Visit locked", shown);
                int sets = Count("BGOVPHN SET");
                // Clearing the date box stops the save before any BGOVPHN SET is sent.
                Container.Run("click btnAdd", "set vcDateBox", "click btnSave");
                Assert.Equal(sets, Count("BGOVPHN SET"));
            });
        }
    }
}
