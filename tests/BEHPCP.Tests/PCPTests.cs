/*
 * Builds the designated providers panel through the container on canned server data, drives it
 * with scripted clicks and entries, and checks the RPC calls that were recorded, the events that
 * were fired and the dumped output. Every test runs inside Ui.Do. Panel restarts the container
 * with the shared Data plus any extra lines, then creates the panel. Loads counts the list
 * fetches, so comparing its value before and after an action shows whether the panel reloaded.
 */
using System.Linq;
using System.Windows.Forms;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The designated providers panel (BEHPCP.PCP) as the container creates it.</summary>
    public class PCPTests
    {
        /// <summary>
        /// Bracketed headers open sections whose following lines are the patient, encounter and
        /// user fields or an RPC's reply lines. A GETBDP row holds category^provider^provider
        /// number^^date, and the dump shows 3261120 as 11/20/2026. A header with arguments after a
        /// bar answers only the call that has those arguments.
        /// </summary>
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "Name=DEMO,PATIENT", "[encounter]", "Handle=77", "Prepared=1", "[user]", "Handle=5",
            "[rpc BGOUTL CHKSEC]", "1|0|0^",
            "[rpc BEHOPTPC GETBDP]", "Primary Care^DOCTOR,ANN^101^^3261120", "Mental Health^COUNSELOR,BEN^102^^3261002",
            "[rpc BGOUTL DICLKUP]", "101^DOCTOR,ANN", "103^DOCTOR,CARL",
            "[rpc BGOUTL DICLKUP|200^DOCTOR,C^^^^^I $$ACTPRV(Y)^^.01]", "103^DOCTOR,CARL",
            "[rpc BEHOPTPC SETBDP]", "\\",
        };

        /// <summary>
        /// The extra lines come after Data, and a repeated section in them takes the place of the
        /// one in Data, as the view-only case relies on.
        /// </summary>
        private static Control Panel(params string[] more)
        {
            Container.StartWith(Data.Concat(more).ToArray());
            return (Control)Container.Create("BEHPCP.PCP");
        }

        /// <summary>
        /// This counts every list fetch made so far, including the one that creates the panel, so
        /// tests take it after Panel and compare the later count with it.
        /// </summary>
        private static int Loads()
        {
            return RpcServer.Calls.Count(c => c.Name == "BEHOPTPC GETBDP");
        }

        [Fact]
        public void Lists_the_designated_providers_of_the_patient()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("dump");
                // The first argument of the fetch is the patient Handle 8 from the [patient]
                // section.
                Assert.Equal("8", RpcServer.Calls.Last(c => c.Name == "BEHOPTPC GETBDP").Args[0]);
                Assert.Contains("| Mental Health | COUNSELOR,BEN | 10/02/2026", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Add_stores_the_category_and_the_picked_provider_then_reloads()
        {
            Ui.Do(() =>
            {
                Panel();
                int loads = Loads();
                // Row 1 of the lookup is 103^DOCTOR,CARL, the second line of the plain DICLKUP
                // reply. The first OK takes the picked provider and the second stores the entry,
                // giving 8|Dental|103.
                Container.Run("click btnAdd", "set txtCategory Dental", "click btnFind", "select lvRecords 1", "click btnOK", "click btnOK");
                Assert.Equal("BEHOPTPC SETBDP|8|Dental|103", RpcServer.Calls.Last(c => c.Name == "BEHOPTPC SETBDP").ToString());
                Assert.Contains("BEHPCP.REFRESH^Add", SELNONEX.CSS_SessionClass.Current.FiredEvents);
                Assert.Equal(loads + 1, Loads());
            });
        }

        [Fact]
        public void Edit_changes_the_provider_of_the_selected_category()
        {
            Ui.Do(() =>
            {
                Panel();
                // Row 1 of the grid is Mental Health. Typing DOCTOR,C makes Find send the lookup
                // that the section with arguments answers, and its only row is 103.
                Container.Run("select dgvData 1", "click btnEdit", "set txtProvider DOCTOR,C", "click btnFind", "click btnOK");
                Assert.Equal("BEHOPTPC SETBDP|8|Mental Health|103", RpcServer.Calls.Last(c => c.Name == "BEHOPTPC SETBDP").ToString());
                Assert.Contains("BEHPCP.REFRESH^Edit", SELNONEX.CSS_SessionClass.Current.FiredEvents);
            });
        }

        [Fact]
        public void Display_shows_the_providers_in_a_window()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("call DisplayPCPs", "dump", "click Close");
                Assert.Contains("WINDOW frmDisplayPCPs \"Designated Providers - DEMO,PATIENT\"", Ui.Output.ToString());
                Assert.Contains("| Primary Care | DOCTOR,ANN | 11/20/2026", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Delete_sends_at_sign_for_the_category_then_reloads()
        {
            Ui.Do(() =>
            {
                Panel();
                int loads = Loads();
                // Row 0 is Primary Care, and "Yes" answers the confirmation. An "@" in place of a
                // provider number is what the panel sends to remove the category.
                Container.Run("select dgvData 0", "click btnDelete", "click Yes");
                Assert.Equal("BEHOPTPC SETBDP|8|Primary Care|@", RpcServer.Calls.Last(c => c.Name == "BEHOPTPC SETBDP").ToString());
                Assert.Equal(loads + 1, Loads());
            });
        }

        [Fact]
        public void Refused_changes_leave_the_list_as_it_is()
        {
            Ui.Do(() =>
            {
                // a view-only user may not add
                Panel("[rpc BGOUTL CHKSEC]", "1|0|1^");
                Assert.False(Container.Find("btnAdd").Enabled);

                // a category without a provider is not stored
                Container.Window.Dispose();
                Panel();
                // OK with no provider shows the message, "click OK" closes it, and Cancel then
                // leaves the add dialog.
                Container.Run("click btnAdd", "set txtCategory Dental", "click btnOK", "dump", "click OK", "click btnCancel");
                Assert.Contains("message: Look up the provider and select one.", Ui.Output.ToString());

                // the server's refusal is shown and nothing is reloaded
                Container.Window.Dispose();
                // The refusal applies only to the delete of Primary Care for patient 8, and the
                // server answers -1 followed by the text that the panel shows.
                Panel("[rpc BEHOPTPC SETBDP|8|Primary Care|@]", "-1^Entry is locked");
                int loads = Loads();
                Container.Run("select dgvData 0", "click btnDelete", "click Yes", "dump", "click OK");
                Assert.Contains("message: Entry is locked", Ui.Output.ToString());
                Assert.Equal(loads, Loads());
                // Every store that was sent was a delete, so the Dental entry that had no provider
                // never reached the server.
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BEHOPTPC SETBDP" && c.Args[2] != "@");
            });
        }
    }
}
