/*
 * Gets the SNOMED lookup service from the session by its ProgID on the sample data, drives its
 * search dialogs, and checks the BSTS RPC arguments, the shown grid and the returned ^-delimited
 * strings. Service replaces the sample's default preference line with the one given and puts extra
 * answers first. Run queues the dialog commands and a closing cancel, then calls the job. Last
 * reads the arguments of the latest call to an RPC.
 */
using System;
using System.IO;
using System.Linq;
using BEHSNMDSvc;
using Host;
using HostStandIn;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>The SNOMED CT lookup service (BEHSNMDSVC.SNMDSVC) as other components find it, and its dialogs.</summary>
    public class SNOMEDTests
    {
        /// <summary>
        /// Searches send today's date in its short form, so expected arguments are built the same
        /// way.
        /// </summary>
        private static readonly string Today = DateTime.Today.ToShortDateString();

        /// <summary>The service on the sample data; lines given first answer before the sample's.</summary>
        private static SNMDSVC Service(string prefs = "F|50|0|0", params string[] firstLines)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(SNMDSVC).Assembly.Location), "..", "samples", "snomed.txt");
            // Only a line that is exactly F|50|0|0 is replaced, so the default prefs leave the
            // data unchanged.
            Container.StartWith(firstLines.Concat(File.ReadAllLines(file).Select(l => l == "F|50|0|0" ? prefs : l)).ToArray());
            return (SNMDSVC)CSS_SessionClass.Current.FindServiceByProgID("BEHSNMDSVC.SNMDSVC");
        }

        /// <summary>Runs the job while the driver works its dialog; a dialog left open is cancelled.</summary>
        private static string Run(Func<string> job, params string[] commands)
        {
            Container.Queue(commands);
            Container.Queue("click ubtnCancel");
            return job();
        }

        private static string[] Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc).Args;
        }

        [Fact]
        public void Execute_searches_and_returns_the_picked_concept()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                string result = Run(() => svc.Execute("diabetes"), "dump", "select ugdSNOMEDResults 0", "click ubtnSelect");
                // The ICD codes inside the concept string are joined by |, and the default status
                // comes last.
                Assert.Equal("121589010^73211009^Diabetes mellitus^E11.9|E10.9^CHRONIC", result);
                // The search sends the text, the F preference, the IHS Problem List subset,
                // today's date and 50 results, with 1 as the second argument.
                Assert.Equal(new[] { "diabetes|F||IHS Problem List|" + Today + "|50", "1" }, Last("BSTS SNOMED SEARCH"));
                Assert.Contains("| Diabetic retinopathy | E11.319", Ui.Output.ToString());
            });
        }

        [Fact]
        public void ExecuteSubList_searches_the_locked_subset_only()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                // The first argument lists the subsets offered, one per line, and the second names
                // the locked one. The search then goes to ALL, and the result has no status field.
                string result = Run(() => svc.ExecuteSubList("SRCH Diabetes\r\nSRCH Eye", "SRCH Diabetes:1", "diabetes"),
                    "dump", "select ugdSNOMEDResults 0", "click ubtnSelect");
                Assert.Equal("|||", Last("BSTS GET SUBSET LIST")[0]);
                Assert.Equal("diabetes|F||ALL|" + Today + "|50", Last("BSTS SNOMED SEARCH")[0]);
                string shown = Ui.Output.ToString();
                Assert.Contains("lstSubset: Diabetes\n    | Diabetes\n    | Eye\n", shown.Replace("\r", ""));
                Assert.DoesNotContain("Diabetic retinopathy", shown);
                Assert.Equal("121589010^73211009^Diabetes mellitus^E11.9|E10.9", result);
            });
        }

        [Fact]
        public void Default_subsets_the_server_lacks_offer_no_subset()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                // SRCH Heart is not on the server's list, so the subset box stays empty and
                // disabled.
                Run(() => svc.ExecuteSubList("SRCH Heart", "", "diabetes"), "dump");
                Assert.Contains("lstSubset (disabled): \n  lblSubset", Ui.Output.ToString().Replace("\r", ""));
            });
        }

        [Fact]
        public void ExecuteICD9toSNMD_maps_the_code_and_returns_the_search_text()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                string result = Run(() => svc.ExecuteICD9toSNMD("250.00", "", ""), "select ugdSNOMEDResults 0", "click ubtnSelect");
                // The mapping call sends the code, an empty value and today's date, and the result
                // ends with the ICD-9 code that was passed in.
                Assert.Equal("250.00||" + Today, Last("BSTS ICD9 TO SNOMED")[0]);
                Assert.Equal("121589010^73211009^Diabetes mellitus^250.00", result);
            });
        }

        [Fact]
        public void ExecuteLaterality_asks_the_laterality_of_a_concept_that_needs_it()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                string result = Run(() => svc.ExecuteLaterality("diabetes", true),
                    "select ugdSNOMEDResults 1", "dump", "click ubtnSelect", "click radRight", "click btnOK");
                Assert.Contains("lblDescription: Default Status: CHRONIC            * Laterality Required", Ui.Output.ToString());
                Assert.Equal("19838019^4855003^Diabetic retinopathy^E11.319^272741003|24028007~Laterality|Right^1^CHRONIC^0", result);
            });
        }

        [Fact]
        public void Parent_and_child_rows_show_when_expanded_and_return_the_concept_detail()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                // After expanding all and showing parent/child rows, row 3 is the child Type 2
                // diabetes mellitus, and its detail is fetched by id 67084011.
                string result = Run(() => svc.Execute("diabetes"), "click ubtnExpandAll", "dump", "set chkShowPCrelationship 1", "dump",
                    "select ugdSNOMEDResults 3", "click ubtnSelect");
                string shown = Ui.Output.ToString().Replace("\r", "");
                Assert.Contains("|     DM - Diabetes mellitus | Synonym | \n    | Diabetic retinopathy", shown);
                Assert.Contains("|     DM - Diabetes mellitus | Synonym | \n    |     Type 2 diabetes mellitus | Child | \n", shown);
                Assert.Contains("ubtnExpandAll: Collapse All", shown);
                Assert.Equal("67084011", Last("BSTS GET CONCEPT DETAIL")[0]);
                Assert.Equal("67084011^44054006^Type 2 diabetes mellitus^E11.9^CHRONIC", result);
            });
        }

        [Fact]
        public void Cancel_after_a_row_that_cannot_be_chosen_returns_the_empty_concept()
        {
            Ui.Do(() =>
            {
                // This detail answer marks the concept not selectable with N in its SELECTABLE
                // column.
                SNMDSVC svc = Service("F|50|0|0", "[rpc BSTS GET CONCEPT DETAIL]",
                    "CONCID^PRB_DSC^PRB_TRM^ICD^SELECTABLE^REQUIRE_EPISODICITY^PROMPT_LATERALITY^DEFAULT_STATUS", "44054006^67084011^Type 2 diabetes mellitus^E11.9^N^1^0^CHRONIC");
                string result = Run(() => svc.Execute("diabetes"), "click ubtnExpandAll", "set chkShowPCrelationship 1", "select ugdSNOMEDResults 3",
                    "click ubtnSelect", "dump", "click OK");
                Assert.Contains("not a selectable concept", Ui.Output.ToString());
                // Cancelling after the refusal returns five empty fields.
                Assert.Equal("^^^^", result);
            });
        }

        [Fact]
        public void Type_ahead_lists_the_terms_the_server_suggests()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                // The 1000 ms wait lets the type-ahead request run before the dump.
                Run(() => svc.Execute(), "set autoCompleteTextBox1 diab", "wait 1000", "dump");
                Assert.Equal(new[] { "", "10", "diab", "" }, Last("BSTS SEARCH TYPE AHEAD"));
                Assert.Contains("lstAutoComplete: \n    | Diabetes mellitus\n    | Diabetic retinopathy\n", Ui.Output.ToString().Replace("\r", ""));
            });
        }

        [Fact]
        public void Subset_selection_filters_the_shown_rows()
        {
            Ui.Do(() =>
            {
                SNMDSVC svc = Service();
                Run(() => svc.Execute("diabetes"), "select lstSubset Eye", "dump");
                string shown = Ui.Output.ToString();
                Assert.Contains("| Diabetic retinopathy", shown);
                Assert.DoesNotContain("| Diabetes mellitus", shown);
            });
        }

        [Fact]
        public void User_preferences_are_applied_saved_and_restored()
        {
            Ui.Do(() =>
            {
                // S|100|0|1 loads the synonym view, 100 results and disabled autocomplete.
                SNMDSVC svc = Service("S|100|0|1");
                Run(() => svc.Execute(), "dump", "set radResults25 1", "click SaveSettings", "click RestoreDefaults", "dump");
                string shown = Ui.Output.ToString();
                Assert.Equal(new[] { "36" }, Last("BSTS GET USER PREFS"));
                // Saving after choosing 25 sends S|25|0|1. Restoring defaults then sends a SET
                // with only the 36 argument.
                Assert.Contains(new[] { "36", "S|25|0|1" }, RpcServer.Calls.Where(c => c.Name == "BSTS SET USER PREFS").Select(c => c.Args));
                Assert.Equal(new[] { "36" }, Last("BSTS SET USER PREFS"));
                Assert.Contains("radSynonym: (o) Synonym", shown);
                Assert.Contains("radResults100: (o) 100", shown);
                Assert.Contains("chkAutoComplete: [x] Disable autocomplete", shown);
                // Only the dump after the last WINDOW, taken after restoring defaults, is checked
                // for the default choices.
                Assert.Contains("radFully: (o) Fully specified name", shown.Substring(shown.LastIndexOf("WINDOW")));
                Assert.Contains("radResults50: (o) 50", shown.Substring(shown.LastIndexOf("WINDOW")));
            });
        }
    }
}
