/*
 * Checks the RPCs that care plan, goal and visit instruction records and the treatment dialog
 * produce. It calls ProblemRepos and the view models directly against replies scripted in Data,
 * then reads back the arguments RpcServer recorded. Each test calls Start first, so the container
 * holds this data before VCInit.ReleaseAll runs, and Last picks the newest recorded call of one
 * name. ProblemRepos.IsBEHPovCvg is static, so the test that sets it restores it before any later
 * test can read it.
 */
using System.Linq;
using Host;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.ViewModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The care plan / goal / instruction dialog's records (007). CVGViewModel and MainViewModel's
    /// SIGN handlers reach ProblemViewModel, which does not load under Mono, so their RPCs are
    /// followed from the repository and model calls they make.
    /// </summary>
    public class CarePlanTests
    {
        /// <summary>
        /// Each "[rpc NAME]" section holds the reply lines for that call, so the SET replies 43 and
        /// 42 become the Codes checked below. The user handle 5 reappears as the last SIGN
        /// argument, and the VisitStr's middle piece matches the 3261214.103 carried in the care
        /// plan arguments.
        /// </summary>
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=44;3261214.103;A", "VisitID=5001",
            "[user]", "Handle=5", "[site]", "Handle=1",
            "[rpc BGOVVI SET]", "43",
            "[rpc BGOCPLAN SET]", "42",
            "[rpc BGOVVI SIGN]", "1", "[rpc BGOCPLAN SIGN]", "1", "[rpc BGOVOB SIGN]", "1",
            "[rpc BGOSNLK TREAT]", "Stretching exercises^301^229070002^^A^EXERCISE", "Diet education^302^61310001^^A^DIET",
        };

        private static void Start()
        {
            Container.StartWith(Data);
            FENLEVEL.VC.Common.VCInit.ReleaseAll();
        }

        private static RpcCall Last(string rpc)
        {
            // Enumerable.Last throws when no call of that name was recorded, so a missing RPC
            // fails the test here instead of giving null.
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        [Fact]
        public void Saving_the_dialog_sends_each_text_with_its_problem_visit_and_patient()
        {
            Start();
            // As CVGViewModel.SaveVI and SaveCP fill them.
            var vi = new VisitInstruction { VisitIEN = 5001, ProblemIEN = 77230, PatientIEN = 8, ProviderIEN = 5 };
            // The two lines end up as one argument, "(Drink water,Rest)": the text is split on
            // NewLine and joined with commas inside parentheses.
            vi.Texts.Value = "Drink water" + System.Environment.NewLine + "Rest";
            Assert.Equal(43, ProblemRepos.AddVisitInstruction(vi).Code);
            Assert.Equal(new[] { "0^5001^77230^8^^", "(Drink water,Rest)" }, Last("BGOVVI SET").Args);

            var cp = new PlanningInstruction { ProblemIEN = 77230, PatientIEN = 8, ProviderIEN = 5, IType = InstructionType.CarePlan,
                Event = new System.DateTime(2026, 12, 14, 10, 30, 0) };
            cp.Texts.Value = "Walk daily";
            Assert.Equal(42, ProblemRepos.AddCarePlan(cp).Code);
            // Patient 8 and problem 77230 go as arguments of their own, the type C, provider 5 and
            // 3261214.103 fill the two caret rows, and the text is wrapped as for the visit
            // instruction.
            Assert.Equal(new[] { "8", "77230", "C^^3261214.103^5", "^A^5^3261214.103", "(Walk daily)" }, Last("BGOCPLAN SET").Args);
        }

        [Fact]
        public void The_care_plan_data_call_follows_the_edition_and_each_kind_is_signed_through_its_own_call()
        {
            Start();
            ProblemRepos.GetCarePlanData(77230, 999);
            Assert.Equal(new[] { "77230", "999" }, Last("BGOVVI PROBDATA").Args);
            ProblemRepos.IsBEHPovCvg = true;
            try
            {
                ProblemRepos.GetCarePlanData(77230, 999);
                Assert.Equal(new[] { "77230", "999" }, Last("BGOVOB PROBDATA").Args);
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave the BGOVOB branch
                // switched on for later tests.
                ProblemRepos.IsBEHPovCvg = ProblemRepos.GetBEHPovCvg;
            }

            // The calls MainViewModel's SIGN handlers make for "77230|<ien>" stubs of each kind.
            ProblemRepos.SignInstruction(InstructionType.CarePlan, 42);
            // A goal note is signed through BGOCPLAN SIGN like a care plan; visit instructions use
            // BGOVVI SIGN and OB notes BGOVOB SIGN.
            ProblemRepos.SignInstruction(InstructionType.GoalNote, 41);
            ProblemRepos.SignInstruction(InstructionType.VisitIns, 43);
            ProblemRepos.SignOBNote(44);
            Assert.Equal(new[] { "BGOCPLAN SIGN 42,5", "BGOCPLAN SIGN 41,5", "BGOVVI SIGN 43,5", "BGOVOB SIGN 44,5" },
                RpcServer.Calls.Where(c => c.Name.EndsWith(" SIGN")).Select(c => c.Name + " " + string.Join(",", c.Args)));
        }

        [Fact]
        public void Cancelling_the_treatment_dialog_leaves_the_problems_treatments_as_they_were()
        {
            Start();
            // A treatment already on the problem, as BGOPROB GET's T row gives it.
            var given = new TreatmentRecord { IEN = 31, SNOMEDConceptID = "229070002", SNOMEDDesc = "Stretching exercises", IsSelected = true };
            var problem = new ProblemRecord { IEN = 77230 };
            problem.Treatments.Add(given);
            var vm = new TreatmentSelectViewModel { Problem = problem };
            // Single needs the concept to appear once, so the treatment already on the problem and
            // the matching BGOSNLK TREAT row must be listed as one entry.
            vm.Treatments.Single(t => t.SNOMEDConceptID == "229070002").IsSelected = false;
            vm.CloseCommand.Execute(null);
            Assert.True(given.IsSelected);

            // Opened again, the dialog shows it ticked, and OK returns it with its IEN.
            var again = new TreatmentSelectViewModel { Problem = problem };
            System.Collections.Generic.List<TreatmentRecord> chosen = null;
            // SaveCommand hands the list to CloseCallback; the one ticked entry must still carry
            // IEN 31 from the problem's record.
            again.CloseCallback = cr => chosen = cr;
            again.SaveCommand.Execute(null);
            Assert.Equal(31, chosen.Single(t => t.IsSelected).IEN);
        }
    }
}
