/*
 * The BEH.DATA list wrappers are driven against scripted RPC replies. The tests check both the
 * arguments each call sends and how the reply records become objects. BehData.Start loads the
 * replies, and the current session is read right after it because every wrapper takes that session
 * by ref. A reply begins with a record count and then ^-separated records, where a "..MORE" record
 * marks that another page follows. Calls that raise a message box run through BehData.Modal
 * together with the driver commands that answer that box.
 */
using System.Linq;
using GalvoZa.BEH.DATA;
using GalvoZa.BEH.RCIS.DATA;
using HostStandIn;
using SELNONEX;
using Xunit;
using D = GalvoZa.BEH.DATA.DATA_DEFINITIONS;

namespace Tests
{
    /// <summary>The RPC list wrappers of GalvoZa.BEH.DATA (019, 021-028).</summary>
    public class BehDataTests
    {
        /// <summary>
        /// Set by Start and passed by ref to every wrapper call. It must be read after Start has
        /// made the new session current.
        /// </summary>
        private static ICSS_Session session;

        private static void Start(params string[] more)
        {
            BehData.Start(more);
            session = CSS_SessionClass.Current;
        }

        [Fact]
        public void Each_list_call_sends_filter_page_size_and_cursor_and_maps_its_records()
        {
            Ui.Do(() =>
            {
                // Each section names an RPC and is followed by its count and records. The ..MORE
                // record is itself counted, so GETDXLST reports 2.
                Start("[rpc BEHORC2 GETDXLST]", "2", "250.00^DIABETES^11", "..MORE^250.01",
                    "[rpc BEHORC GETCPTLIST]", "1", "99213^OFFICE VISIT^1",
                    "[rpc BEHORC1 GETDRGLIST]", "1", "SEPSIS^871",
                    "[rpc BEH GETCOMMUNITIES]", "1", "44^TUBA CITY^AZ",
                    "[rpc BEHORC GETPROVIDERS]", "1", "ALPHA,ANN^101",
                    "[rpc BEHORC GETRCISPROV]", "1", "OUT,SIDE^201",
                    "[rpc BEHORC GETLOCATIONS]", "1", "DEMO HOSPITAL^1",
                    "[rpc BEHORC GETTEMPLATELIST]", "1", "7^CARDIOLOGY",
                    "[rpc BEHORC GETVENDORS]", "2", "ACME LAB^31", "..MORE^31");
                var dx = new ICD_DIAGNOSES().GETDXLIST(ref session, new D.ICD_DIAGNOSES.GETDXLIST_Call_Parameters { GD_0_strFilter = "250", GD_2_strMore = "" });
                // The filter is sent first. When no page size is given, 10000 is sent, followed by
                // the empty cursor and an empty last argument.
                Assert.Equal("250|10000||", string.Join("|", RpcServer.Calls.Last().Args));
                // The ..MORE record still yields an object, but its missing third field comes back
                // empty.
                Assert.Equal(new[] { "250.00", "DIABETES", "11", "" }, new[] { dx[0].strDXCode, dx[0].strDXDescription, dx[0].strDXIEN, dx[1].strDXIEN });
                var cpt = new CPT_PROCEDURES().GETCPTLIST(ref session, new D.CPT_PROCEDURES.GETCPTLIST_Call_Parameters { GC_1_intMaxRecordsToReturn = 13, GC_2_strMore = "99212" });
                // A given page size and cursor are sent as they are, after the empty filter.
                Assert.Equal("|13|99212|", string.Join("|", RpcServer.Calls.Last().Args));
                Assert.Equal("OFFICE VISIT", cpt[0].strCPTDescription);
                Assert.Equal("871", new DRG().GETDRGLIST(ref session, new D.DRG.GETDRGLIST_Call_Parameters())[0].strDRGIEN);
                Assert.Equal("AZ", new COMMUNITIES().GETCOMMUNITIES(ref session, new D.COMMUNITIES.GETCOMMUNITIES_Call_Parameters())[0].GC_02_strCommunityState);
                Assert.Equal("101", new PROVIDERS().GETPROVIDERS(ref session, new D.PROVIDERS.GETPROVIDERS_Call_Parameters())[0].strProvIEN);
                Assert.Equal("OUT,SIDE", new PROVIDERS().GETRCISPROV(ref session, new D.PROVIDERS.GETRCISPROV_Call_Parameters())[0].strProviderName);
                Assert.Equal("1", new FACILITIES().GETLOCATIONS(ref session, new D.FACILITIES.GETLOCATIONS_Call_Parameters())[0].strFacilityIEN);
                Assert.Equal("CARDIOLOGY", new REFERRAL_TEMPLATES().GETTEMPLATELIST(ref session, new D.REFERRAL_TEMPLATE.GETTEMPLATELIST_Call_Parameters())[0].strReferralTemplateDescription);
                var vendors = new VENDORS().GETVENDORS(ref session, new D.VENDORS.GETVENDORS_Call_Parameters());
                // The ..MORE record yields a vendor whose EIN is null.
                Assert.Equal(new[] { "12-3456789", null }, vendors.Select(v => v.strVendorEIN));
            });
        }

        [Fact]
        public void A_count_of_zero_gives_null_an_empty_record_keeps_the_others_and_a_failed_call_shows_the_server_text()
        {
            Ui.Do(() =>
            {
                // Scripts four failing shapes: a count of 0, a count of -1 followed by server
                // text, a count of 3 with one record, and a count of 3 whose middle record is only
                // \\.
                Start("[rpc BEHORC GETPROVIDERS]", "0",
                    "[rpc BEHORC2 GETDXLST]", "-1", "Filter too short", "\\",
                    "[rpc BEHORC1 GETDRGLIST]", "3", "SEPSIS^871",
                    "[rpc BEH GETCOMMUNITIES]", "3", "44^TUBA CITY^AZ", "\\", "45^KAYENTA^AZ");
                // A count of zero returns null rather than an empty array.
                Assert.Null(new PROVIDERS().GETPROVIDERS(ref session, new D.PROVIDERS.GETPROVIDERS_Call_Parameters()));
                // A count of -1 shows the server text in a box and returns an empty array.
                var dx = BehData.Modal(() => new ICD_DIAGNOSES().GETDXLIST(ref session, new D.ICD_DIAGNOSES.GETDXLIST_Call_Parameters()), "dump", "click OK");
                Assert.Empty(dx);
                // With three records reported but one sent, a box reports the mismatch and the
                // missing records come back with null fields.
                var drg = BehData.Modal(() => new DRG().GETDRGLIST(ref session, new D.DRG.GETDRGLIST_Call_Parameters()), "dump", "click OK");
                Assert.Null(drg[0].strDRGIEN);
                // The middle record yields an object with a null name, while the records on either
                // side keep their names.
                var communities = BehData.Modal(() => new COMMUNITIES().GETCOMMUNITIES(ref session, new D.COMMUNITIES.GETCOMMUNITIES_Call_Parameters()), "click OK");
                Assert.Equal(new[] { "TUBA CITY", null, "KAYENTA" }, communities.Select(c => c.GC_01_strCommunityName));
                // The box text starts with the wrapper and call names, followed by the server's
                // message.
                Assert.Contains("message: CIAI_DATA_ICD_DIAGNOSES: GETDXLIST: Filter too short", Ui.Output.ToString());
                Assert.Contains("Reported record count does not match", Ui.Output.ToString());
            });
        }
    }
}
