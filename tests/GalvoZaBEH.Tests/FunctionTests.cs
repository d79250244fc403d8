/*
 * MRUFunctions, SPTFunctions and MDAOFunctions are checked against the FileMan data and scripted
 * RPC replies that BehData.Start loads. The MRU test reads the stored list back after each update.
 * The sensitive-patient tests follow SensitivePatientTrack from its warning box to the security
 * log entry and the bulletin call, changing the current user through a [user] section. Each new
 * Start replaces the data set up by the one before it.
 */
using System.Linq;
using GalvoZa.BEH;
using HostStandIn;
using IHSCMDAOLib;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>MRUFunctions, SPTFunctions and MDAOFunctions against the FileMan store and the RPC stand-in.</summary>
    public class FunctionTests
    {
        [Fact]
        public void MRU_list_puts_the_newest_item_first_and_keeps_each_item_once()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // Adding 99213, then 99214, then 99213 again moves 99213 to the front without
                // making a second copy.
                Assert.True(new MRUFunctions().UpdateMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.USER, "6", "99213"));
                Assert.True(new MRUFunctions().UpdateMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.USER, "6", "99214"));
                Assert.True(new MRUFunctions().UpdateMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.USER, "6", "99213"));
                var list = new MRUFunctions().GetMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.USER, "6");
                Assert.Equal(new[] { "99214", "99213" }, list.Select(x => x.CODE));
                // Descriptions are filled in from the CPT entries.
                Assert.Equal(new[] { "OFFICE VISIT EST MOD", "OFFICE VISIT EST" }, list.Select(x => x.DESC));
                // Lists are kept per lookup type, so user 6 has an empty PERSON list.
                Assert.Empty(new MRUFunctions().GetMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.PERSON, "6"));
                var mru = new MRUFunctions();
                // After a read for user 6 on the same object, the update must still go to user 7's
                // list.
                mru.GetMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.USER, "6");
                Assert.True(mru.UpdateMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.USER, "7", "99214"));
                Assert.Equal(new[] { "99214" }, new MRUFunctions().GetMRUList(MRUFunctions.MRUDataType.CPT, MRUFunctions.MRULookupType.USER, "7").Select(x => x.CODE));
            });
        }

        [Fact]
        public void A_sensitive_inpatient_is_warned_then_the_access_is_logged_and_bulletined()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // Patient 9 is sensitive; OK on the warning lets access go ahead, and the call
                // returns true.
                Assert.True(BehData.Modal(() => new SPTFunctions().SensitivePatientTrack("9", "SUICIDE FORM"), "dump", "click OK"));
                Assert.Contains("Access to this patient is tracked", Ui.Output.ToString());
                Assert.DoesNotContain("out of range", Ui.Output.ToString());
                // One entry per access is stored in the 50 multiple under the patient's record in
                // DG SECURITY LOG.
                FmEntry access = FileMan.Find("DG SECURITY LOG").Record("9").Multiple("50").Values.Single();
                // The entry holds user 5, the option text passed in, and y.
                Assert.Equal(new[] { "5", "SUICIDE FORM", "y" }, new[] { access.Get("2"), access.Get("3"), access.Get("4") });
                // The bulletin call sends the patient IEN, the option text after the prefix shown,
                // and 2.
                Assert.Equal(new[] { "9", (char)26 + "^SUICIDE FORM", "2" }, RpcServer.Calls.Single(c => c.Name == "DG SENSITIVE RECORD BULLETIN").Args);
            });
        }

        [Fact]
        public void Own_record_is_refused_a_cancelled_warning_is_not_logged_and_key_holders_get_no_bulletin()
        {
            Ui.Do(() =>
            {
                // With user 6 current, patient 9 counts as the user's own record, and access is
                // refused after a box.
                BehData.Start("[user]", "Handle=6", "Name=PROVIDER,TWO");
                Assert.False(BehData.Modal(() => new SPTFunctions().SensitivePatientTrack("9", "X"), "dump", "click OK"));
                Assert.Contains("prohibit computer access to your own medical record", Ui.Output.ToString());
                // A bare Start makes user 5 current again and clears the log.
                BehData.Start();
                // Cancel on the warning returns false, and nothing is logged.
                Assert.False(BehData.Modal(() => new SPTFunctions().SensitivePatientTrack("9", "X"), "click Cancel"));
                // Patient 8 passes without a box and is not logged under patient 9.
                Assert.True(new SPTFunctions().SensitivePatientTrack("8", "X"));
                Assert.Empty(FileMan.Find("DG SECURITY LOG").Record("9").Multiple("50"));
                // A holder of the DG SENSITIVITY key is still warned and logged, but no bulletin
                // is sent.
                BehData.Start("[user]", "Handle=5", "Name=PROVIDER,ONE", "Keys=DG SENSITIVITY");
                Assert.True(BehData.Modal(() => new SPTFunctions().SensitivePatientTrack("9", "X"), "click OK"));
                Assert.Single(FileMan.Find("DG SECURITY LOG").Record("9").Multiple("50"));
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "DG SENSITIVE RECORD BULLETIN");
            });
        }

        [Fact]
        public void A_user_without_SSN_is_refused_and_the_mail_names_the_user()
        {
            Ui.Do(() =>
            {
                // User 7 has a name but no SSN field, and the mail RPC answers 1.
                BehData.Start("[file NEW PERSON|200]", "7|.01=PROVIDER,THREE", "[user]", "Handle=7", "Name=PROVIDER,THREE", "[rpc BGU MAILMAN MESSAGE]", "1");
                // Access is refused after a box even for patient 8, and a mail message naming the
                // user is sent.
                Assert.False(BehData.Modal(() => new SPTFunctions().SensitivePatientTrack("8", "OP"), "dump", "click OK"));
                Assert.Contains("Your SSN is missing", Ui.Output.ToString());
                string mail = RpcServer.Calls.Single(c => c.Name == "BGU MAILMAN MESSAGE").Args[0];
                Assert.Contains("\rPROVIDER,THREE\r", mail);
                // The mail separates lines with \r and gives the user number after (DUZ):.
                Assert.Contains("(DUZ): 7\r", mail);
            });
        }

        [Fact]
        public void MDAO_functions_find_or_add_narratives_read_fields_and_run_RPCs()
        {
            Ui.Do(() =>
            {
                BehData.Start("[rpc AMHBH RECORD DISPLAY|12]", "HEADER", "LINE ONE", "LINE TWO");
                var mdao = new MDAOFunctions();
                // Each new narrative is added under the next IEN, and that IEN is returned.
                Assert.Equal(1, mdao.UpdateProviderNarrativeFile("CHEST PAIN"));
                Assert.Equal(2, mdao.UpdateProviderNarrativeFile("HEADACHE"));
                Assert.Equal("HEADACHE", FileMan.Find("PROVIDER NARRATIVE").Record("2").Get(".01"));
                // A partial text, HEAD, finds the HEADACHE entry.
                Assert.Equal(2, mdao.LookupProviderNarrative("HEAD"));
                Assert.Equal("987654321", mdao.GetFieldByIEN("NEW PERSON", "9", "6"));
                // Searching on a field value returns the matching IEN as a string.
                Assert.Equal("6", mdao.GetIENByFieldValue("NEW PERSON", ".01", "PROVIDER,TWO", null));
                var patient = mdao.GetPatientInfo("9");
                // The sex is returned as a word, and the inpatient state as a bool.
                Assert.Equal(new object[] { "SECRET,SAM", "Male", true }, new object[] { patient.Name, patient.Sex, patient.IsInpatient });
                Assert.Equal("AZ", mdao.GetProviderInfoByName("PROVIDER,TWO").State);
                // RPCGlobal returns lists whose first holds the reply lines. Empty lines are
                // dropped here before comparing.
                Assert.Equal(new[] { "HEADER", "LINE ONE", "LINE TWO" }, mdao.RPCGlobal("AMHBH RECORD DISPLAY", "12", "~", "\r\n")[0].Cast<string>().Where(l => l != ""));
            });
        }
    }
}
