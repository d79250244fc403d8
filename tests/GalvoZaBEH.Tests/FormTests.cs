/*
 * The MDAO forms and CommonFormFunctions are run modally with scripted RPC replies and driver
 * commands. Each test then checks the returned values, the dumped controls, and the text that was
 * printed or previewed. MultiChoose returns a HybridDictionary keyed by IEN, with code,
 * description and note joined by |. Paging replies are keyed by their argument lists, so the
 * arguments a form sends decide which page it receives. The vcPrint preview and print lists hold
 * text the screen dump does not show.
 */
using System.Collections.Specialized;
using System.Linq;
using GalvoZa.BEH.MDAO;
using GalvoZa.BEH.MDAO.FORMS;
using Host;
using HostStandIn;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>The forms of GalvoZa.BEH.MDAO.FORMS (029) and CommonFormFunctions.</summary>
    public class FormTests
    {
        /// <summary>BEHORC5 GETFACEDATA: a count, then the DATA record of 50 "`" fields.</summary>
        private static readonly string[] FaceData =
        {
            "[rpc BEHORC5 GETFACEDATA|8]", "1",
            "DATA`DEMO,PATIENT`3200115`3261201`123456789`VERIFIED`F`2800101`46`YRS`INDIAN`TUBA CITY`COCONINO`1 MAIN ST```TUBA CITY`AZ`86045`555-1234``NAVAJO`F`F`12345`````````````````````````",
        };

        [Fact]
        public void MultiChoose_returns_the_codes_given_and_those_picked_before_More_with_their_notes()
        {
            Ui.Do(() =>
            {
                // The first page ends with ..MORE^99214. The second page is found only when 99214
                // is sent as the cursor, and these CPT pages hold 16 rows.
                BehData.Start("[rpc BEHORC GETCPTLIST||16||]", "3", "99213^OFFICE VISIT EST^1", "99214^OFFICE VISIT EST MOD^2", "..MORE^99214",
                    "[rpc BEHORC GETCPTLIST||16|99214|]", "1", "99215^OFFICE VISIT EST HIGH^3");
                ICSS_Session s = CSS_SessionClass.Current;
                // An earlier selection passed in is kept in the result next to the new pick.
                var existing = new HybridDictionary { { "9", "99201|NEW PATIENT VISIT|earlier note" } };
                // Row 1 is double-clicked into the selection and given a note. More then loads the
                // next page before OK, and the pick made before More is kept.
                HybridDictionary picked = BehData.Modal(() => new CommonFormFunctions().MultiChoose(ref s, CommonFormFunctions.MultiChooserType.CPT_Procedure, true, existing, null),
                    "select lvData 1", "dblclick lvData", "set txtInput Left knee", "click btnOK", "click btnMore", "click btnOK");
                // The first call sends an empty filter, a page size of 16 and an empty cursor.
                Assert.Equal("|16||", string.Join("|", RpcServer.Calls.First().Args));
                // Key 2 is the IEN of 99214, and its value carries the typed note last.
                Assert.Equal("99214|OFFICE VISIT EST MOD|Left knee", picked["2"]);
                Assert.Equal("99201|NEW PATIENT VISIT|earlier note", picked["9"]);
                Assert.Equal(2, picked.Count);
            });
        }

        [Fact]
        public void Edit_Notes_names_the_code_of_the_item_as_Add_does()
        {
            Ui.Do(() =>
            {
                BehData.Start("[rpc BEHORC GETCPTLIST]", "2", "99213^OFFICE VISIT EST^1", "99214^OFFICE VISIT EST MOD^2");
                ICSS_Session s = CSS_SessionClass.Current;
                HybridDictionary picked = BehData.Modal(() => new CommonFormFunctions().MultiChoose(ref s, CommonFormFunctions.MultiChooserType.CPT_Procedure, true, null),
                    "select lvData 1", "dblclick lvData", "click btnOK", "select lvSelected 0", "click btnEditNotes", "dump", "set txtInput Right knee", "click btnOK", "click btnOK");
                // The edit prompt names the code and description in the same way the add prompt
                // does.
                Assert.Contains("lblPrompt: Edit notes for 99214 - OFFICE VISIT EST MOD:", Ui.Output.ToString());
                // The note typed in Edit Notes is the one stored for the item.
                Assert.Equal("99214|OFFICE VISIT EST MOD|Right knee", picked["2"]);
            });
        }

        [Fact]
        public void CPT_More_is_disabled_on_the_last_page()
        {
            Ui.Do(() =>
            {
                // The second page has no ..MORE record, so More is disabled once it has loaded.
                BehData.Start("[rpc BEHORC GETCPTLIST||16||]", "2", "99213^OFFICE VISIT EST^1", "..MORE^99213",
                    "[rpc BEHORC GETCPTLIST||16|99213|]", "1", "99214^OFFICE VISIT EST MOD^2");
                ICSS_Session s = CSS_SessionClass.Current;
                BehData.Modal(() => new CommonFormFunctions().MultiChoose(ref s, CommonFormFunctions.MultiChooserType.CPT_Procedure, true, null),
                    "click btnMore", "dump", "click btnCancel", "click Yes");
                Assert.Equal("|16|99213|", string.Join("|", RpcServer.Calls.Last().Args));
                Assert.Contains("btnMore (disabled)", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Face_sheet_is_previewed_for_print_and_listed_for_display()
        {
            Ui.Do(() =>
            {
                BehData.Start(FaceData);
                ICSS_Session s = CSS_SessionClass.Current;
                // The lambda returns 0 only because Modal expects a result.
                BehData.Modal(() => { new CommonFormFunctions().PrintFaceSheet(ref s, "8"); return 0; }, "dump", "click btnClose");
                Assert.Contains("txtPreview:", Ui.Output.ToString());
                // The last previewed text is the sheet built from the DATA record, whose fields
                // are split on backquotes.
                string sheet = vcPrint.vcPrintXClass.Previewed.Last();
                Assert.Contains("Name: DEMO,PATIENT", sheet);
                // Age joins two separate fields, 46 and YRS.
                Assert.Contains("Age: 46 YRS", sheet);
                Assert.Contains("Tribe: NAVAJO", sheet);
                BehData.Modal(() => { new CommonFormFunctions().DisplayFaceSheet(ref s, "8"); return 0; }, "dump", "click btnClose");
                // Display shows the same data as label and value rows in a window titled Patient
                // Face Data.
                Assert.Contains("WINDOW frmDisplayTextData \"Patient Face Data\"", Ui.Output.ToString());
                Assert.Contains("| City | TUBA CITY", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Visit_browser_displays_and_prints_the_encounter_forms()
        {
            Ui.Do(() =>
            {
                // The reply lines are the encounter form text itself, with no count before them.
                BehData.Start("[rpc AMHBH ENCOUNTER FORM|12|F]", "ENCOUNTER FORM 12", "PROVIDER: PROVIDER,ONE");
                var f = BehData.Dialog<frmVisitBrowser>("GalvoZa.BEH.MDAO.FORMS.frmVisitBrowser", new[] { "IBHVisitEncounter", "12" },
                    "click btnDisplay", "dump", "click btnPrint", "click btnClose");
                Assert.Contains("| PROVIDER: PROVIDER,ONE", Ui.Output.ToString());
                Assert.Contains("| ENCOUNTER FORM 12", Ui.Output.ToString());
                // The printed pieces are joined before the search, so the line may be spread
                // across them.
                Assert.Contains("PROVIDER: PROVIDER,ONE", string.Join("", vcPrint.vcPrintXClass.Printed));
            });
        }

        [Fact]
        public void Sensitive_patient_form_shows_the_patient_and_the_message_and_returns_the_answer()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // The message passed as the second argument is shown as is, together with the
                // patient's name.
                var f = BehData.Dialog<frmSensitivePatient>("GalvoZa.BEH.MDAO.FORMS.frmSensitivePatient", new[] { "Long", "RESTRICTED RECORD" }, "dump", "click btnCancel");
                // Cancel sets SPWCancel.
                Assert.True(f.SPWCancel);
                Assert.Contains("lblMessageText: RESTRICTED RECORD", Ui.Output.ToString());
                Assert.Contains("DEMO,PATIENT", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Note_title_selector_returns_the_title_chosen()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // Row 1 of the title list is BH PROGRESS NOTE, IEN 1001.
                var f = BehData.Dialog<frmSelectTIUNoteTitle>("GalvoZa.BEH.MDAO.FORMS.frmSelectTIUNoteTitle", new[] { "session", "MHSSRecord1108" },
                    "select cboTitles 1", "click btnOK");
                Assert.Equal(new[] { "BH PROGRESS NOTE", "1001" }, new[] { f.SelectedNoteTitleName, f.SelectedNoteTitleIEN });
            });
        }

        [Fact]
        public void Retrieval_item_selector_lists_the_items_in_menu_order()
        {
            Ui.Do(() =>
            {
                // The C cross-reference is on field .09, which sets the menu order: REFERRAL DATE
                // (.09=1) comes before PATIENT NAME (.09=2).
                BehData.Start("[file RCIS REPORT LISTER ITEMS|90001.13]", "xref C=.09", "1|.01=PATIENT NAME|.09=2", "2|.01=REFERRAL DATE|.09=1");
                BehData.Dialog<frmGeneralRetrievalItemSelector>("GalvoZa.BEH.MDAO.FORMS.frmGeneralRetrievalItemSelector", new[] { "RCISReporting" }, "dump", "click btnOK");
                string shown = Ui.Output.ToString();
                // The row for IEN 2 must appear before the row for IEN 1, and the whole output is
                // shown as the failure message.
                Assert.True(shown.IndexOf("| 2 |  | 1 | REFERRAL DATE") > 0 && shown.IndexOf("| 2 |  | 1 | REFERRAL DATE") < shown.IndexOf("| 1 |  | 2 | PATIENT NAME"), shown);
            });
        }

        [Fact]
        public void Retrieval_item_selector_hands_the_marked_IENs_or_the_cancel_to_its_caller()
        {
            Ui.Do(() =>
            {
                BehData.Start("[file RCIS REPORT LISTER ITEMS|90001.13]", "xref C=.09", "1|.01=PATIENT NAME|.09=2", "2|.01=REFERRAL DATE|.09=1");
                // In menu order, row 1 is PATIENT NAME, whose IEN is 1.
                var f = BehData.Dialog<frmGeneralRetrievalItemSelector>("GalvoZa.BEH.MDAO.FORMS.frmGeneralRetrievalItemSelector", new[] { "RCISReporting" },
                    "select lvGRIS 1", "click btnSelect", "click btnOK");
                Assert.False(f.blCancelled);
                Assert.Equal(new[] { "1" }, f.SelectedIENs.Cast<string>());
                f = BehData.Dialog<frmGeneralRetrievalItemSelector>("GalvoZa.BEH.MDAO.FORMS.frmGeneralRetrievalItemSelector", new[] { "RCISReporting" },
                    "select lvGRIS 1", "click btnSelect", "click btnCancel", "click Yes");
                // A confirmed cancel sets blCancelled and drops the IENs already marked.
                Assert.True(f.blCancelled);
                Assert.Empty(f.SelectedIENs);
            });
        }
    }
}
