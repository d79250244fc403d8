/*
 * The chooser dialogs are opened through BehData.Dialog or Container.Create and driven by a script
 * of commands: dump, click, select, set and wait. The test then reads what the form hands back.
 * frmChooser pages through a scripted RPC whose section headers fix the exact arguments, so a page
 * request with other arguments finds no reply. frmMChooser and ctlDataSelector read FileMan data
 * loaded by BehData.Start, including the patients, users and CPT entries these tests use without
 * loading them.
 */
using System.Linq;
using GalvoZa.BEH;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>frmChooser (paged RPC lists), frmMChooser (FileMan picker) and ctlDataSelector.</summary>
    public class ChooserTests
    {
        /// <summary>
        /// Replies keyed by their full argument lists: the first page (no filter, 13 per page, no
        /// cursor), the page after BETA,BOB, and a ZZZ filter that matches nothing.
        /// </summary>
        private static readonly string[] Providers =
        {
            "[rpc BEHORC GETPROVIDERS||13||]", "3", "ALPHA,ANN^101", "BETA,BOB^102", "..MORE^BETA,BOB",
            "[rpc BEHORC GETPROVIDERS||13|BETA,BOB|]", "2", "GAMMA,GIL^103", "DELTA,DAN^104",
            "[rpc BEHORC GETPROVIDERS|ZZZ|13||]", "0",
        };

        [Fact]
        public void Chooser_fills_pages_with_More_and_returns_the_choice()
        {
            Ui.Do(() =>
            {
                BehData.Start(Providers);
                // The form gets the session, the list kind and a 0 flag, and the script after that
                // array drives it.
                var f = BehData.Dialog<frmChooser>("GalvoZa.BEH.frmChooser", new[] { "session", "Providers", "0" },
                    "dump", "click btnMore", "select lvChooser 1", "click btnOK");
                // Rows count from 0 and More replaces the rows rather than adding to them, so row
                // 1 after More is DELTA,DAN. SelectedItems maps IEN to name.
                Assert.Equal("DELTA,DAN", f.SelectedItems["104"]);
                Assert.Equal(1, f.SelectedItems.Count);
                // The dump taken before More lists BETA,BOB with IEN 102, and the ..MORE record is
                // never shown as a row.
                Assert.Contains("| 102 | BETA,BOB | 102", Ui.Output.ToString());
                Assert.DoesNotContain("..MORE", Ui.Output.ToString());
                // The More call sends the name from the ..MORE record as the cursor.
                Assert.Equal("|13|BETA,BOB|", string.Join("|", RpcServer.Calls.Last().Args));
            });
        }

        [Fact]
        public void A_new_filter_starts_from_the_first_page_and_no_match_disables_the_list()
        {
            Ui.Do(() =>
            {
                BehData.Start(Providers);
                var f = BehData.Dialog<frmChooser>("GalvoZa.BEH.frmChooser", new[] { "session", "Providers", "0" },
                    "click btnMore", "set txtFilter zzz", "click btnApply", "dump", "click btnCancel");
                // Applying a filter clears the cursor that More had set, and the filter is sent in
                // upper case.
                Assert.Equal("ZZZ|13||", string.Join("|", RpcServer.Calls.Last().Args));
                Assert.Contains("lvChooser (disabled)", Ui.Output.ToString());
                // With no match, the list is disabled and shows one row with IEN -1 and a
                // not-found text; Cancel leaves nothing selected.
                Assert.Contains("| -1 | No Providers Found", Ui.Output.ToString());
                Assert.Equal(0, f.SelectedItems.Count);
            });
        }

        [Fact]
        public void Chooser_returns_a_community()
        {
            Ui.Do(() =>
            {
                BehData.Start("[rpc BEH GETCOMMUNITIES]", "1", "44^TUBA CITY^AZ");
                var f = BehData.Dialog<frmChooser>("GalvoZa.BEH.frmChooser", new[] { "session", "Communities", "0" }, "select lvChooser 0", "click btnOK");
                Assert.Equal("TUBA CITY", f.SelectedItems["44"]);
            });
        }

        [Fact]
        public void ICD_More_asks_the_next_page_after_the_last_code()
        {
            Ui.Do(() =>
            {
                BehData.Start("[rpc BEHORC2 GETDXLST]", "3", "250.00^DIABETES^11", "250.01^DIABETES TYPE 1^12", "..MORE^250.01");
                BehData.Dialog<frmChooser>("GalvoZa.BEH.frmChooser", new[] { "session", "ICDDiagnosticCategories", "0" }, "click btnMore", "click btnCancel");
                // For ICD codes the cursor sent is the code carried in the ..MORE record, 250.01.
                Assert.Equal("|13|250.01|", string.Join("|", RpcServer.Calls.Last().Args));
            });
        }

        [Fact]
        public void Picking_a_sensitive_patient_warns_and_another_patient_does_not()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // Row 1 is the restricted patient, so after OK a warning box appears and is dumped
                // and closed.
                var f = BehData.Dialog<frmMChooser>("GalvoZa.BEH.frmMChooser", new[] { "Patients", "0" },
                    "select lvChooser 1", "click btnOK", "dump", "click OK");
                // The pick is still returned once the warning is accepted.
                Assert.Equal(new[] { "9" }, f.SelectedIENs);
                Assert.Equal(new[] { "SECRET,SAM" }, f.SelectedItems);
                Assert.Contains("***RESTRICTED RECORD***", Ui.Output.ToString());
                Assert.Contains("Access to this patient is tracked", Ui.Output.ToString());
                // Output is cleared so that the second pick's check sees only its own text.
                Ui.Output.GetStringBuilder().Clear();
                f = BehData.Dialog<frmMChooser>("GalvoZa.BEH.frmMChooser", new[] { "Patients", "0" }, "select lvChooser 0", "click btnOK");
                Assert.Equal(new[] { "8" }, f.SelectedIENs);
                Assert.DoesNotContain("RESTRICTED", Ui.Output.ToString());
            });
        }

        [Fact]
        public void A_large_file_shows_the_MRU_list_until_filtered_and_puts_the_pick_first_in_it()
        {
            Ui.Do(() =>
            {
                // Adds 60 CPT entries with IENs 10 to 69; each line is an IEN followed by
                // field=value pairs.
                BehData.Start(new[] { "[file CPT|81]" }.Concat(Enumerable.Range(10, 60).Select(i => i + "|.01=A00" + i + "|2=SUPPLY " + i)).ToArray());
                // Before filtering, the most recently used codes are shown. Applying 9921 lists
                // the matching codes, and row 0 is picked.
                var f = BehData.Dialog<frmMChooser>("GalvoZa.BEH.frmMChooser", new[] { "CPTProcedureCodes", "0" },
                    "dump", "set txtFilter 9921", "click btnApply", "select lvChooser 0", "click btnOK");
                Assert.Contains("lblMRU: Most Recently Used", Ui.Output.ToString());
                Assert.Contains("| 2 | 99214 | OFFICE VISIT EST MOD", Ui.Output.ToString());
                Assert.Equal(new[] { "99213" }, f.SelectedCodes);
                // The MRU store afterwards lists 99213 ahead of 99214, so the pick was moved to
                // the front.
                Assert.Equal(new[] { "99213", "99214" }, BehData.Values("90067", "8", "1", "1", "1", "1", "1"));
            });
        }

        [Fact]
        public void A_location_is_returned_by_its_name()
        {
            Ui.Do(() =>
            {
                // Row 1 is NORTH CLINIC, whose IEN is 2.
                BehData.Start("[file INSTITUTION|4]", "1|.01=DEMO HOSPITAL", "2|.01=NORTH CLINIC");
                var f = BehData.Dialog<frmMChooser>("GalvoZa.BEH.frmMChooser", new[] { "Locations", "0" }, "select lvChooser 1", "click btnOK");
                Assert.Equal(new[] { "2" }, f.SelectedIENs);
                Assert.Equal(new[] { "NORTH CLINIC" }, f.SelectedItems);
            });
        }

        [Fact]
        public void Data_selector_shows_the_chosen_user_and_raises_its_event()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // Created inside the container with list kind Users and 0 for a single choice.
                var c = (ctlDataSelector)Container.Create("GalvoZa.BEH.ctlDataSelector", "Users", "0");
                int changed = 0;
                c.SelectedItemChanged += delegate { changed++; };
                // The select button opens the chooser. OK writes the user's name into the text box
                // and raises SelectedItemChanged exactly once.
                Container.Run("click btnSelectButton", "select lvChooser 1", "click btnOK", "dump");
                Assert.Equal(new[] { "6" }, c.retIENs);
                Assert.Equal("PROVIDER,TWO", c.Text);
                Assert.Contains("txtTextBox: PROVIDER,TWO", Ui.Output.ToString());
                Assert.Equal(1, changed);
            });
        }

        [Fact]
        public void Data_selector_made_for_several_users_returns_every_user_picked()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // The 1 flag lets the chooser return several users.
                var c = (ctlDataSelector)Container.Create("GalvoZa.BEH.ctlDataSelector", "Users", "1");
                // The driver selects one row at a time: the user's second pick is made here.
                var pick = new System.Windows.Forms.Timer { Interval = 50 };
                // Polls every 50 ms until the chooser's list exists with at least two rows. It
                // then stops and selects rows 0 and 1 once.
                pick.Tick += delegate
                {
                    var lv = Container.Find("lvChooser") as System.Windows.Forms.ListView;
                    if (lv == null || lv.Items.Count < 2) return;
                    pick.Stop();
                    lv.Items[0].Selected = lv.Items[1].Selected = true;
                };
                pick.Start();
                // The 500 ms wait gives the timer time to make both picks before OK.
                Container.Run("click btnSelectButton", "wait 500", "click btnOK");
                // Both picked users come back in row order.
                Assert.Equal(new[] { "5", "6" }, c.retIENs);
            });
        }
    }
}
