using System.Linq;
using Host;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.ViewModel;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class ZzProbe
    {
        private readonly ITestOutputHelper o;
        public ZzProbe(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Probe()
        {
            Container.StartWith("[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=44;3261214.103;A", "VisitID=5001",
                "[user]", "Handle=5", "[site]", "Handle=1", "[rpc BGOCPLAN SET]", "1");
            var pi = new PlanningInstruction { IEN = 7, ProblemIEN = 77230, PatientIEN = 8, IType = InstructionType.CarePlan };
            pi.Texts.Value = "Walk daily";
            var s = new RPCActionSnapShot(null, null, pi, RPCAction.Inactivate, "x", "y", IPLType.PlanningInstruction, IPLType.InstructionText, InstructionType.CarePlan, "Old text", 0);
            s.SetUpRollbackOperation();
            try { s.Rollback(); } catch (System.Exception e) { o.WriteLine("EXC " + e); }
            foreach (var c in RpcServer.Calls) o.WriteLine(c.Name + " " + string.Join("|", c.Args));
            Assert.True(false);
        }
    }
}
