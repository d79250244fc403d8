/*
 * Tests the asthma zones panel: the container data gives patient, encounter and user, a GETZONE
 * reply of two zones as ID^zone^instructions^timestamp, and a SETZONE reply; the panel is created
 * and driven, and the RPC log shows what it read and stored. Loads counts GETZONE calls, so
 * reloads are checked as the difference before and after an action.
 */
using System.Linq;
using System.Windows.Forms;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The asthma zones panel (RenlaLix.FenbebexAsthmaZones) as the container creates it.</summary>
    public class AsthmaZonesTests
    {
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "[user]", "Handle=5",
            "[rpc BGOUTL CHKSEC]", "1|0|0^",
            "[rpc BGOVAST GETZONE]", "21^RED^Call 911^3261201.0930", "22^YELLOW^Two puffs every 4 hours^3261201.0930",
            "[rpc BGOVAST SETZONE]", "\\",
        };

        /// <summary>
        /// Extra lines go after the standard data; the last test appends GETZONE sections so later
        /// loads get different replies.
        /// </summary>
        private static Control Panel(params string[] more)
        {
            Container.StartWith(Data.Concat(more).ToArray());
            FENLEVEL.VC.Common.VCInit.ReleaseAll(); // the panel reaches the session through VCInit: this run's session
            return (Control)Container.Create("RenlaLix.FenbebexAsthmaZones");
        }

        private static int Loads()
        {
            return RpcServer.Calls.Count(c => c.Name == "BGOVAST GETZONE");
        }

        [Fact]
        public void Lists_the_zones_of_the_patient()
        {
            Ui.Do(() =>
            {
                Panel();
                Container.Run("dump");
                Assert.Equal("8", RpcServer.Calls.Last(c => c.Name == "BGOVAST GETZONE").Args[0]);
                // Rows show ID, the formatted timestamp, zone and instructions.
                Assert.Contains("| 22 | 12/01/2026 09:30:00 | YELLOW | Two puffs every 4 hours", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Update_starts_from_the_shown_zones_and_stores_both_then_reloads()
        {
            Ui.Do(() =>
            {
                Panel();
                int loads = Loads();
                Container.Run("click btnEdit", "set txtYellowZone Four puffs", "click btnOK");
                // SETZONE gets patient, encounter and a list of letter^text for red then yellow;
                // the red text is kept from the load.
                Assert.Equal("BGOVAST SETZONE|8|77|(R^Call 911,Y^Four puffs)", RpcServer.Calls.Last(c => c.Name == "BGOVAST SETZONE").ToString());
                Assert.Equal(loads + 1, Loads());
            });
        }

        [Fact]
        public void Update_with_a_single_zone_starts_from_it()
        {
            Ui.Do(() =>
            {
                // Leaves out the yellow zone's reply line, so only the red zone loads.
                Container.StartWith(Data.Where(l => !l.StartsWith("22^")).ToArray());
                FENLEVEL.VC.Common.VCInit.ReleaseAll();
                Container.Create("RenlaLix.FenbebexAsthmaZones");
                Container.Run("click btnEdit", "click btnOK");
                // The missing yellow zone is still sent, with empty text.
                Assert.Equal("BGOVAST SETZONE|8|77|(R^Call 911,Y^)", RpcServer.Calls.Last(c => c.Name == "BGOVAST SETZONE").ToString());
            });
        }

        [Fact]
        public void Refresh_reloads_the_zones()
        {
            Ui.Do(() =>
            {
                Panel();
                int loads = Loads();
                Container.Run("click mnuRefresh", "fire REFRESH");
                // The menu item and the REFRESH event each reload once.
                Assert.Equal(loads + 2, Loads());
            });
        }

        [Fact]
        public void No_zone_is_stored_without_an_active_visit_and_a_server_error_is_shown()
        {
            Ui.Do(() =>
            {
                Panel();
                // Changes the live data, so the panel sees an encounter without Prepared=1 on its
                // next read.
                RpcServer.Sections.First(s => s.Kind == "encounter").Lines.Remove("Prepared=1");
                Container.Run("encounter", "fire REFRESH");
                Assert.False(Container.Find("btnAdd").Enabled);
                Assert.False(Container.Find("btnEdit").Enabled);

                // the panel loads twice as it starts; the next load is refused
                Container.Window.Dispose();
                Panel("[rpc BGOVAST GETZONE]", "21^RED^Call 911^3261201.0930", "[rpc BGOVAST GETZONE]", "-3^Patient record is locked");
                Container.Run("fire REFRESH", "dump", "click OK");
                Assert.Contains("message: Patient record is locked", Ui.Output.ToString());
                // After a refused load editing stays off and nothing is stored.
                Assert.False(Container.Find("btnEdit").Enabled);
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BGOVAST SETZONE");
            });
        }
    }
}
