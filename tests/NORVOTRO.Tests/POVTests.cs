/*
 * Checks how an E&M code is replaced and how an instruction record is replaced, by calling
 * ProblemRepos and reading the recorded RPCs. Data answers BGOVCPT GET with a stored code whose
 * last piece is 88. It lets the delete of 88 succeed and makes the delete of 89 fail with a
 * message. It also gives 90 and 45 as the new record numbers returned by the two SET calls.
 */
using System.Linq;
using Host;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The POV dialog's records (007): the E&amp;M code and the cell menu's instruction records. The
    /// POV and menu view models hold ProblemViewModels, which do not load under Mono (WPF brushes,
    /// CollectionViewSource), so their RPCs are followed from the repository calls they make.
    /// </summary>
    public class POVTests
    {
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=44;3261214.103;A", "VisitID=5001",
            "[user]", "Handle=5", "[site]", "Handle=1",
            "[rpc BGOVCPT GET]", "5001^8^MEDICAL^99213^^^^^^^88",
            "[rpc BGOVCPT DEL|88]", "1",
            "[rpc BGOVCPT DEL|89]", "-1^Visit is locked",
            "[rpc BGOVCPT SET]", "90",
            "[rpc BGOCPLAN SET]", "45",
        };

        private static void Start()
        {
            Container.StartWith(Data);
            FENLEVEL.VC.Common.VCInit.ReleaseAll();
        }

        private static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        [Fact]
        public void Changing_the_E_and_M_level_deletes_the_stored_code_then_sets_the_new_one()
        {
            Start();
            // The visit and patient go out as one caret string with the patient first. The
            // result's Str is the stored code, and its SIEN, 88, comes from the reply's last
            // piece.
            StringId stored = ProblemRepos.EMGetCPTCode(5001, 8);
            Assert.Equal(new[] { "8^^5001^MEDICAL" }, Last("BGOVCPT GET").Args);
            Assert.Equal("99213", stored.Str);

            // Passing the stored SIEN makes the save delete record 88 first.
            OperationResult result = ProblemRepos.EMSaveCPTCode(5001, "99214", 8, stored.SIEN);
            // Order matters here: the delete must be sent before the set.
            Assert.Equal(new[] { "BGOVCPT DEL", "BGOVCPT SET" }, RpcServer.Calls.Select(c => c.Name).Where(n => n == "BGOVCPT DEL" || n == "BGOVCPT SET"));
            Assert.Equal(new[] { "88" }, Last("BGOVCPT DEL").Args);
            Assert.Equal(new[] { "5001^99214^8" }, Last("BGOVCPT SET").Args);
            Assert.Equal(90, result.Code);
            // A successful save also fires a REFRESH event with empty data.
            Assert.Contains("REFRESH^", CSS_SessionClass.Current.FiredEvents);
        }

        [Fact]
        public void A_code_whose_delete_fails_is_not_replaced()
        {
            Start();
            // Record 89 gets the -1 reply, so the save stops after the delete.
            OperationResult result = ProblemRepos.EMSaveCPTCode(5001, "99214", 8, "89");
            Assert.False(result.StatusOk.Value);
            // The message is the reply's text after the caret.
            Assert.Equal("Visit is locked", result.Message);
            Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BGOVCPT SET");
        }

        [Fact]
        public void A_replacing_instruction_is_a_new_record_linked_to_the_old_one_and_blank_text_is_refused()
        {
            Start();
            // As POVChildMenuViewModel.ReplacePlanningInstruction builds it.
            var replacement = new PlanningInstruction { IEN = 0, ProblemIEN = 77230, PatientIEN = 8, ProviderIEN = 5, IType = InstructionType.GoalNote,
                Event = new System.DateTime(2026, 12, 14, 10, 30, 0) };
            replacement.Texts.Value = "Lose 10 pounds";
            OperationResult result = ProblemRepos.ReplaceCarePlan(replacement, 41);
            Assert.Equal(45, result.Code);
            // The layout matches a new care plan, with G for the goal note and the old record 41
            // added as the last piece of the fourth arg. The returned code is the BGOCPLAN SET
            // reply.
            Assert.Equal(new[] { "8", "77230", "G^^3261214.103^5", "^A^5^3261214.103^41", "(Lose 10 pounds)" }, Last("BGOCPLAN SET").Args);

            replacement.Texts.Value = "";
            // Blank text is refused before any call is sent, so only the first SET is recorded.
            Assert.False(ProblemRepos.ReplaceCarePlan(replacement, 41).StatusOk.Value);
            Assert.Single(RpcServer.Calls, c => c.Name == "BGOCPLAN SET");
        }
    }
}
