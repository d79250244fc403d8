/*
 * Checks how ProblemRepos turns the replies of BGOPROB, BGOPRBN, BGOPRDD, BGOVPOV and CIAVMRPC
 * into model records, and how it packs records into the args it sends. Data gives the session and
 * a canned reply for each call. The BGOPROB GET reply is a run of rows in which each P row starts
 * a problem and the N and Q rows after it belong to that problem. Start loads Data before each
 * test. Last returns the latest call with a given name, so asserts read the args of the call just
 * made.
 */
using System.Linq;
using Host;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using Xunit;

namespace Tests
{
    /// <summary>The problem list's repository and model (007): WPF views do not run under Mono.</summary>
    public class ProblemListTests
    {
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=44;3261214.103;A", "VisitID=5001",
            "[user]", "Handle=5", "[site]", "Handle=1", "LongName=DEMO HOSPITAL",
            "[rpc BGOPROB GET]",
            "P^77230^195967001^301485011^87-11^A^3200300^Asthma|night cough^493.90^1^^^^0^88^1^1^0^~^^A",
            "P1^2^0^3261201",
            "N^1^12^1^Uses inhaler^A^12/01/2026^PROVIDER,ONE",
            "Q^E^3^255217005^First episode^5^3261201",
            "P^77231^38341003^64176011^87-12^I^^Hypertension^401.9^2",
            "[rpc BGOPROB SET]", "77232",
            "[rpc BGOPROB DEL]", "1",
            "[rpc BGOPROB1 EDIT]", "77230",
            "[rpc CIAVMRPC GETPAR]", "OnsetDate,1;Comments,0;",
            "[rpc BGOPROB2 DUPCHK]",
            "Add^0^38341003^64176011^Hypertension, left^401.9^7771000^0^1",
            "Select/Edit^77231^38341003^64176011^Hypertension^401.9^^0^0",
            "[rpc BGOPRBN SET]", "1^13^2^Uses inhaler daily^A^12/14/2026^PROVIDER,ONE",
            "[rpc BGOPRDD DETAIL]", "Problem: Asthma", "Onset: 03/2020",
            "[rpc BGOVPOV GET]", "88^^^^493.90^^^^^^^^^^^PRIMARY^^^^5;Well controlled^^night cough^^77230^^^^17621005^^Routine healing|1234005",
        };

        private static void Start()
        {
            Container.StartWith(Data);
        }

        private static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        [Fact]
        public void Problem_list_is_read_from_the_BGOPROB_GET_rows()
        {
            Start();
            // Two P rows give two records, and the N and Q rows attach to the asthma problem that
            // precedes them.
            var list = ProblemRepos.GetProblemRecords(false);
            Assert.Equal("8", Last("BGOPROB GET").Args[0]);
            Assert.Equal(2, list.Count);
            ProblemRecord asthma = list[0];
            Assert.Equal(77230, asthma.IEN);
            // The description piece holds the SNOMED text and the provider's text, separated by |.
            Assert.Equal("Asthma", asthma.SNOMEDDesc);
            Assert.Equal("night cough", asthma.ProviderText);
            Assert.Same(ProblemStatus.Chronic, asthma.Status);
            Assert.Equal("3/2020", asthma.OnsetDate.Display);
            Assert.Equal("Uses inhaler", asthma.Comments.Single().Narrative);
            Assert.Equal("First episode", asthma.Qualifiers.Single().Term);
            Assert.True(asthma.IsPOV);
            Assert.Same(ProblemStatus.Inactive, list[1].Status);
        }

        [Fact]
        public void A_default_status_the_SNOMED_lookup_names_in_capitals_is_that_status()
        {
            // Piece 7 of the lookup's answer, as ProblemViewModel.ExecuteLaterality reads it.
            Assert.Same(ProblemStatus.Chronic, ProblemStatus.FromCode("CHRONIC"));
        }

        [Fact]
        public void Saving_a_new_problem_sends_its_BGOPROB_SET_rows()
        {
            Start();
            var problem = new ProblemRecord
            {
                SNOMEDConceptID = "38341003", SNOMEDDescID = "64176011", SNOMEDDesc = "Hypertension", ICD = "401.9",
                ProblemID = "87-13", Status = ProblemStatus.Chronic, OnsetDate = IPDate.ToIPDate("3/15/2020"), Priority = 2
            };
            // The visit number set on the record's Visit goes out as the third arg.
            problem.Visit.IEN = 5001;
            OperationResult result = ProblemRepos.AddProblem(problem);
            Assert.Equal(77232, result.Code);
            // The args are the patient, 0 for a new problem, the visit, the row in parentheses, an
            // empty arg and 0. The row carries the number after the dash of ProblemID (13) and the
            // priority (2).
            Assert.Equal(new[] { "8", "0", "5001", "(P^38341003^64176011^^401.9^1^3200315^Chronic^^13^2^0^)", "", "0" }, Last("BGOPROB SET").Args);
        }

        [Fact]
        public void Deleting_a_problem_sends_the_record_with_the_reason()
        {
            Start();
            var problem = ProblemRepos.GetProblemRecords(false)[0];
            // Deletion sends one caret string: the IEN, an empty piece, the reason D, another
            // empty piece, then the ProblemID read from the row.
            ProblemRepos.DeleteProblem(problem, "D", "");
            Assert.Equal(new[] { "77230^^D^^87-11" }, Last("BGOPROB DEL").Args);
        }
    
        [Fact]
        public void Settings_are_read_and_saved_through_CIAVMRPC()
        {
            Start();
            // The stored text comes back exactly as the reply gives it.
            Assert.Equal("OnsetDate,1;Comments,0;", ProblemRepos.GetAppSettings("ColumnSettings", "ALL"));
            Assert.Equal(new[] { "BEH PARAMETER", "ALL", "ColumnSettings" }, Last("CIAVMRPC GETPAR").Args);
            ProblemRepos.SetAppSettings("ColumnSettings", "USR", "OnsetDate,0;");
            // On saving, the value goes right after BEH PARAMETER, ahead of the entity and the
            // parameter name that the read also sends.
            Assert.Equal(new[] { "BEH PARAMETER", "OnsetDate,0;", "USR", "ColumnSettings" }, Last("CIAVMRPC SETPAR").Args);
        }

        [Fact]
        public void Duplicate_check_offers_to_replace_after_a_lateralized_add()
        {
            Start();
            // The reply has an Add row for the lateralized term and a Select/Edit row for the
            // stored problem 77231.
            var dups = ProblemRepos.CheckForDuplication(new ProblemRecord { SNOMEDConceptID = "38341003", Laterality = "7771000" });
            Assert.Equal(new[] { "8", "38341003", "7771000", "" }, Last("BGOPROB2 DUPCHK").Args[0].Split('^'));
            Assert.Equal("Add", dups[0].Action);
            // After a lateralized Add, the Select/Edit row is offered as Select/Replace, and its
            // Desc names both the stored term and the new one.
            Assert.Equal("Select/Replace", dups[1].Action);
            Assert.Equal("Hypertension with Hypertension, left", dups[1].Desc);
            Assert.Equal(77231, dups[1].IEN);
        }

        [Fact]
        public void Editing_a_personal_history_problem_sends_it_inactive()
        {
            Start();
            var problem = ProblemRepos.GetProblemRecords(false)[0];
            problem.Status = ProblemStatus.PersonalHx;
            problem.IsPersonalHistory = true;
            // A personal-history problem goes out as Inactive followed by P, with ProblemID's
            // number 11 after it.
            ProblemRepos.UpdateProblem(problem);
            RpcCall edit = Last("BGOPROB1 EDIT");
            Assert.Equal(new[] { "8", "77230", "5001" }, edit.Args.Take(3));
            Assert.StartsWith("(P^195967001^301485011^night cough^493.90^1^3200300^Inactive^P^11^1^0^", edit.Args[3]);
        }

        [Fact]
        public void A_new_comment_is_sent_and_read_back()
        {
            Start();
            // The sent string is the problem, the facility, an empty piece, then the text. The
            // reply row's second piece, 13, becomes CommentIEN.
            var comment = ProblemRepos.AddCommentRecord(new CommentRecord { ProblemIEN = 77230, FacilityIEN = 1, Narrative = "Uses inhaler daily" });
            Assert.Equal(new[] { "77230^1^^Uses inhaler daily^" }, Last("BGOPRBN SET").Args);
            Assert.Equal(13, comment.CommentIEN);
            Assert.Equal("Uses inhaler daily", comment.Narrative);
        }

        [Fact]
        public void Problem_detail_is_the_BGOPRDD_DETAIL_text()
        {
            Start();
            // The detail lines come back as the reply's lines; the args are the problem, then the
            // patient.
            Assert.Equal(new[] { "Problem: Asthma", "Onset: 03/2020" }, ProblemRepos.GetProblemDetails(77230, 8));
            Assert.Equal(new[] { "77230", "8" }, Last("BGOPRDD DETAIL").Args);
        }

        [Fact]
        public void Visit_POVs_carry_their_asthma_control()
        {
            Start();
            // The single POV row carries the problem 77230 in a later piece.
            POVRecord pov = ProblemRepos.GetPOVs(5001).Single();
            Assert.Equal(77230, pov.ProblemIEN);
            // PRIMARY in the row makes it the primary POV.
            Assert.True(pov.IsPrimaryPOV);
            // The piece 5;Well controlled splits into AsthmaIEN and AsthmaControl.
            Assert.Equal(5, pov.AsthmaIEN);
            Assert.Equal("Well controlled", pov.AsthmaControl);
            // The healing piece at the end of the row leaves SelectedHealing marked selected.
            Assert.True(pov.SelectedHealing.IsSelected);
        }
    }
}
