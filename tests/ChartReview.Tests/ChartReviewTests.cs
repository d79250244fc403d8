/*
 * Tests that drive the chart review panel through the scripted container. Panel seeds the context
 * and canned RPC replies, then creates the panel. Each test runs UI steps or fired events and
 * checks three things: the RPC calls recorded, the button text and colour, and the e-signature
 * queue. Stores and Queued read the shared records that every test reads after Panel has reset the
 * container, all inside Ui.Do.
 */
using System.Collections.Generic;
using System.Linq;
using BEHChartReview;
using BEHESigService;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The chart review buttons (BEHChartReview.ChartReview) as the container creates them.</summary>
    public class ChartReviewTests
    {
        /// <summary>
        /// The encounter's visit string, seeded as VisitStr. Expected RPC arguments and fired
        /// events are built from it, so they stay in step when it changes.
        /// </summary>
        private const string Visit = "12;3261214.103;A";

        /// <summary>
        /// Action type ids 1–9 come in threes per domain, in the order reviewed, updated, no
        /// active. So 4 is allergy reviewed and 9 is no active medications. In the REVIEW rows the
        /// last field decides the popup: with 0 (medications) Reviewed is disabled, and with 1
        /// (problems) No Active is disabled. The section keyed by visit^5^A^8 is the allergy reply
        /// the signing test sees after its store, which repaints btnAR as reviewed.
        /// </summary>
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=" + Visit, "ProviderIEN=5",
            "[user]", "Handle=5", "[site]", "Handle=1",
            "[rpc BGOVUPD2 GETTYP]",
            "1^PROBLEM LIST REVIEWED", "2^PROBLEM LIST UPDATED", "3^NO ACTIVE PROBLEMS",
            "4^ALLERGY LIST REVIEWED", "5^ALLERGY LIST UPDATED", "6^NO ACTIVE ALLERGIES",
            "7^MEDICATION LIST REVIEWED", "8^MEDICATION LIST UPDATED", "9^NO ACTIVE MEDICATIONS",
            "[rpc BGOVUPD2 REVIEW]", "P^21^PROBLEM LIST REVIEWED^1", "A^0^ALLERGIES NEED REVIEW^1", "M^0^MEDICATIONS NEED REVIEW^0",
            "[rpc BGOVUPD2 REVIEW|" + Visit + "^5^A^8]", "A^31^ALLERGY LIST REVIEWED^1",
        };

        /// <summary>
        /// Swaps in the chosen Prepared line and appends the reply to BGOVUPD SET. "33" is taken as
        /// a stored mark, while a reply such as "-1^Not a provider" is refused.
        /// </summary>
        private static ChartReview Panel(string store = "33", string prepared = "Prepared=1")
        {
            Container.StartWith(Data.Select(l => l == "Prepared=1" ? prepared : l).Concat(new[] { "[rpc BGOVUPD SET]", store }).ToArray());
            return (ChartReview)Container.Create("BEHChartReview.ChartReview");
        }

        private static string Text(string name)
        {
            return Container.Find(name).Text;
        }

        /// <summary>
        /// The first argument of every BGOVUPD SET call, in order. Each begins with the action type
        /// id, e.g. "4^0^8^" for allergy reviewed on patient 8.
        /// </summary>
        private static List<string> Stores()
        {
            return RpcServer.Calls.Where(c => c.Name == "BGOVUPD SET").Select(c => c.Args[0]).ToList();
        }

        /// <summary>
        /// Each queued item as type:id:state, joined by commas. Gives "" when the queue is empty.
        /// </summary>
        private static string Queued()
        {
            return string.Join(",", ESigServiceClass.Items.Select(i => i.Type + ":" + i.ID + ":" + i.State));
        }

        [Fact]
        public void Reads_the_action_types_and_paints_each_domain()
        {
            Ui.Do(() =>
            {
                ChartReview panel = Panel();
                // Action types are read for the three domain letters at once, and the review state
                // is read with them after the visit, 5 and before patient 8.
                Assert.Equal("PAM", RpcServer.Calls.First(c => c.Name == "BGOVUPD2 GETTYP").Args[0]);
                Assert.Equal(Visit + "^5^PAM^8", RpcServer.Calls.Last(c => c.Name == "BGOVUPD2 REVIEW").Args[0]);
                // DomainActions is indexed by action type id, so 5 is allergy updated and 9 is no
                // active medications.
                Assert.Equal(ChartReview.DomainState.RsUpdated, panel.DomainActions[5].State);
                Assert.Equal(ChartReview.DomainState.RsNoActive, panel.DomainActions[9].State);
                // A reviewed domain shows R followed by five spaces.
                Assert.Equal("R     ", Text("btnPL"));
                Assert.Equal(System.Drawing.Color.Lime, Container.Find("btnPL").BackColor);
                Assert.Equal("Needs Rvw", Text("btnAR"));
                // Medications have no review yet (id 0) and no active data, so the button is
                // yellow but stays enabled.
                Assert.Equal(System.Drawing.Color.Yellow, Container.Find("btnME").BackColor);
                Assert.True(Container.Find("btnME").Enabled);
            });
        }

        [Fact]
        public void Reviewed_from_the_popup_queues_an_e_signature_item()
        {
            Ui.Do(() =>
            {
                Panel();
                // Choosing Reviewed queues type 100 with the action id 4 already Signed. The mark
                // is stored only when the signing step runs, so no store has been sent yet.
                Container.Run("click btnAR", "click Reviewed");
                Assert.Equal("100:4:Signed", Queued());
                Assert.Equal("Adverse Reactions - Reviewed", ESigServiceClass.Items[0].Text);
                // The pending mark shows in brackets after five spaces until it is stored.
                Assert.Equal("     [R]", Text("btnAR"));
                Assert.Empty(Stores());
            });
        }

        [Fact]
        public void Signing_stores_the_mark_and_repaints_the_domain()
        {
            Ui.Do(() =>
            {
                Panel();
                // The sign step turns the queued item into one BGOVUPD SET.
                Container.Run("click btnAR", "click Reviewed", "sign");
                string store = Stores().Single();
                // The date part is computed from today, so the expectation holds on any run date.
                Assert.StartsWith("4^0^8^" + Visit + "^" + FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(System.DateTime.Today), store);
                Assert.EndsWith("^5^0^", store);
                Assert.Equal("R     ", Text("btnAR"));
            });
        }

        [Fact]
        public void A_stored_mark_leaves_the_signature_queue()
        {
            Ui.Do(() =>
            {
                Panel();
                // A second sign finds the queue empty and sends nothing more.
                Container.Run("click btnAR", "click Reviewed", "sign", "sign");
                Assert.Single(Stores());
                Assert.Equal("", Queued());
            });
        }

        [Fact]
        public void Pending_stores_an_updated_mark()
        {
            Ui.Do(() =>
            {
                Panel();
                // A CHARTREVIEW event for P^U on this visit marks the problem list updated. That
                // keeps the reviewed R and adds [U], but stores nothing yet.
                Container.Run("fire CHARTREVIEW P^U^" + Visit);
                Assert.Equal("R    [U]", Text("btnPL"));
                Assert.Empty(Stores());
                // The pending step stores id 2 (problem list updated) directly, without passing
                // through the signature queue.
                Container.Run("pending");
                Assert.StartsWith("2^0^8^" + Visit + "^", Stores().Single());
                Assert.Equal("", Queued());
            });
        }

        [Fact]
        public void No_active_is_offered_only_without_active_data_and_also_marks_reviewed()
        {
            Ui.Do(() =>
            {
                Panel();
                // The first Reviewed click on medications is disabled and does nothing. No Active
                // then queues 9 and also 7 (medication list reviewed).
                Container.Run("click btnME", "click Reviewed", "click btnME", "click NoActive");
                Assert.Contains("DISABLED Reviewed", Ui.Output.ToString());
                Assert.Equal("100:9:Signed,100:7:Signed", Queued());
                Container.Run("click btnPL", "click NoActive");
                Assert.Contains("DISABLED NoActive", Ui.Output.ToString());
                Container.Run("sign");
                // Both marks are stored in queue order, no active before reviewed.
                Assert.Equal(new[] { "9^", "7^" }, Stores().Select(s => s.Substring(0, 2)));
            });
        }

        [Fact]
        public void Only_signed_chart_review_items_are_stored()
        {
            Ui.Do(() =>
            {
                Panel();
                // Neither event is taken as a signed chart review item, so nothing is stored and
                // the pending mark remains.
                Container.Run("click btnAR", "click Reviewed", "fire SIGN.100 4^100^2", "fire SIGN.805 12|34^805^1");
                Assert.Empty(Stores());
                Assert.Equal("     [R]", Text("btnAR"));
            });
        }

        [Fact]
        public void A_refused_store_is_shown_and_stays_queued()
        {
            Ui.Do(() =>
            {
                // The store reply starts with -1, so the signing step shows it as a message and
                // keeps the item queued. The dump and OK steps read and close that message.
                Panel("-1^Not a provider");
                Container.Run("click btnAR", "click Reviewed", "sign", "dump", "click OK");
                Assert.Contains("message: -1^Not a provider", Ui.Output.ToString());
                Assert.Equal("100:4:Signed", Queued());
                Assert.Equal("     [R]", Text("btnAR"));
            });
        }

        [Fact]
        public void Without_a_prepared_encounter_nothing_is_read_or_stored()
        {
            Ui.Do(() =>
            {
                // With Prepared=0 the review is never read and the buttons are disabled. Neither
                // the event nor the pending step stores anything.
                Panel(prepared: "Prepared=0");
                Container.Run("fire CHARTREVIEW P^U^" + Visit, "pending");
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BGOVUPD2 REVIEW");
                Assert.False(Container.Find("btnPL").Enabled);
                Assert.Empty(Stores());
            });
        }
    }
}
