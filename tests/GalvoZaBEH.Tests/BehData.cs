using System;
using System.Linq;
using System.Windows.Forms;
using Host;
using IHSCMDAOLib;

namespace Tests
{
    /// <summary>The data of the GalvoZa.BEH library tests: context, FileMan files and RPC answers.</summary>
    public static class BehData
    {
        public static readonly string[] Base =
        {
            "[session]", "HostDateTime=2026-12-14 10:30", "Listeners=EXTNOTE",
            "[patient]", "Handle=8", "Name=DEMO,PATIENT", "Sex=F", "Age=46", "HRN=12345",
            "[encounter]", "Handle=77", "Prepared=1", "VisitID=88123",
            "[site]", "Handle=1", "LongName=DEMO HOSPITAL",
            "[file VA PATIENT|2]",
            "8|.01=DEMO,PATIENT|.02=F|.03=2800101|.09=123456789",
            "9|.01=SECRET,SAM|.02=M|.03=2700101|.09=987654321|.1=WARD A",
            "[file DG SECURITY LOG|38.1]", "def .01=P:2", "9|.01=9|2=1",
            "[file NEW PERSON|200]", "xref AK.PROVIDER=.01",
            "5|.01=PROVIDER,ONE|9=111223333", "6|.01=PROVIDER,TWO|9=987654321|.115=AZ",
            "[file MAS PARAMETERS|43]", "1|.01=1|9999999.01=1|1201=1",
            "[file CPT|81]", "xref C=2", "1|.01=99213|2=OFFICE VISIT EST", "2|.01=99214|2=OFFICE VISIT EST MOD",
            "[file BGU MOST RECENTLY USED ITEMS|90067]",
            "8|.01=8", "8,1:1|.01=ALLPATIENT", "8,1:1,1:1|.01=CPT", "8,1:1,1:1,1:1|.01=99214",
            "[file PROVIDER NARRATIVE|9999999.27]", "1|.01=CHEST PAIN",
            "[file VENDOR|9999999.11]", "31|.01=ACME LAB|1101=12-3456789",
            "[file TIU DOCUMENT|8925]", "def .01=P:8925.1", "def 1202=P:200",
            "5001|.01=1002|.02=8|1202=5|1301=3261214.1015",
            "[file TIU DOCUMENT DEFINITION|8925.1]", "1002|.01=BH INTAKE NOTE",
            "[rpc DG SENSITIVE RECORD BULLETIN]", "1",
            "[rpc CIAVMRPC GETPARLI|AMHBH TIU TITLES 9002011-1108||N]", "\"1001^BH PROGRESS NOTE\",\"1002^BH INTAKE NOTE\"",
            "[rpc CIAVMRPC GETPARLI|AMHBH HOSPITAL LOCATION (TIU)||N]", "\"12^BH CLINIC\"",
            "[rpc TIU REQUIRES COSIGNATURE]", "0",
            "[rpc TIU CREATE RECORD]", "5001",
        };

        public static readonly string[] User = { "[user]", "Handle=5", "Name=PROVIDER,ONE" };

        /// <summary>Starts a session on the base data and the lines given (with User unless they give a user).</summary>
        public static void Start(params string[] more)
        {
            Container.StartWith(Base.Concat(more.Contains("[user]") ? new string[0] : User).Concat(more).ToArray());
        }

        /// <summary>Runs a call that opens modal windows, with the driver commands that answer them.</summary>
        public static T Modal<T>(Func<T> call, params string[] commands)
        {
            Container.Queue(commands);
            T result = call();
            Container.Run();
            return result;
        }

        /// <summary>Shows a dialog made as its opener makes it, with the driver commands that close it.</summary>
        public static T Dialog<T>(string name, string[] args, params string[] commands) where T : Form
        {
            var form = (T)Container.Create(name, args);
            Container.Queue(commands);
            form.ShowDialog();
            Container.Run();
            return form;
        }

        /// <summary>The .01 values of a multiple, in IEN order.</summary>
        public static string[] Values(string file, string ien, params string[] path)
        {
            FmEntry e = FileMan.Find(file).Record(ien);
            for (int i = 0; i < path.Length - 1; i++) e = e.Multiple(path[i])[path[++i]];
            return e.Multiple(path[path.Length - 1]).Values.Select(x => x.Get(".01")).ToArray();
        }
    }
}
