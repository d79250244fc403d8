using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALTANIX;
using CALTANIX.Helpers;
using CALTANIX.Service;
using CALTANIX.Service.CCDAObjects;
using CSS_Patient;
using FENLEVEL.VC.Common;
using Host;
using HostStandIn;
using MagImportXControl1;
using SELNONEX;
using RpcCall = CALTANIX.Service.RpcCall;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The CCDA button (CALTANIX.CCDACTRL) and the document work beneath its menu and review window,
    /// on samples/ccda.txt, with the CCDA web service stand-in, the imaging stand-in and a mail
    /// server on this machine. The review screens are WPF and do not load under Mono.
    /// </summary>
    public class CcdaTests : IDisposable
    {
        /// <summary>
        /// The sample is read once for the class from samples/ccda.txt, one folder above the folder
        /// of the test assembly.
        /// </summary>
        private static readonly string[] Sample = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(CcdaTests).Assembly.Location), "..", "samples", "ccda.txt"));
        /// <summary>
        /// xUnit creates a new instance for every test, so each test has its own service, sink and
        /// folder, and Dispose releases them afterwards.
        /// </summary>
        private readonly CcdaService service = new CcdaService(Sample);
        private readonly MailSink mail = new MailSink();
        /// <summary>
        /// The folder name is a new GUID with no hyphens, so tests never share a save folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // Environment variables are process-wide, so clearing the one that Start sets keeps it
            // out of later tests.
            Environment.SetEnvironmentVariable("BEHDIRECT_INTERNET_CHECK_URL", null);
            service.Dispose();
            mail.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>The sample with its service URL, save folder and mail port pointed at this test's stand-ins.</summary>
        private void Start(string url = null, string[] data = null)
        {
            // A whole line that starts with the service address becomes the given url, or else
            // this test's service, so anything after the address is dropped. A line that is
            // exactly "/tmp" becomes the test folder, and a line that is exactly "2525" becomes
            // the sink's port. Other lines pass unchanged.
            Container.StartWith((data ?? Sample).Select(l => l.StartsWith("http://127.0.0.1:8090/") ? url ?? service.Url : l == "/tmp" ? folder : l == "2525" ? mail.Port.ToString() : l).ToArray());
            VCInit.ReleaseAll();
            Environment.SetEnvironmentVariable("BEHDIRECT_INTERNET_CHECK_URL", mail.WebUrl);
            // This runs after StartWith, so the visit string comes from this test's encounter.
            Keys.EncounterManagement.CurrentVisitString = VCInit.VCEncounter().VisitStr;
        }

        /// <summary>
        /// Each use builds a new CSS_ServerClass and takes its Session.
        /// </summary>
        private static CSS_Session Session { get { return new CSS_ServerClass().Session; } }

        private static ICSS_Patient Patient { get { return VCInit.VCPatient(); } }

        private static string Document(string type, string visit)
        {
            return new RpcCall().GetSummaryForOneVisit(type, visit, Session, Patient);
        }

        /// <summary>
        /// Gives the recorded calls of one RPC in the order they were made, each in its
        /// "name|arg|..." form.
        /// </summary>
        private static IEnumerable<string> Calls(string rpc)
        {
            return RpcServer.Calls.Where(c => c.Name == rpc).Select(c => c.ToString());
        }

        [Fact]
        public void Do_not_generate_records_the_visit_and_its_referrals()
        {
            Ui.Do(() =>
            {
                Start();
                Container.Create("CALTANIX.CCDACTRL");
                // Hovering opens the button's menu, and each click stores a refusal for the
                // current visit.
                Container.Run("hover btnCCDA", "click DO NOT GENERATE Summary, Patient has active PHR",
                    "click DO NOT GENERATE Summary, Patient declines");
                // The active PHR choice stores P and the decline choice stores R, each with visit
                // (5678) and referral (301).
                Assert.Equal(new[] { "BEHOCCD STORESN|1234|(5678)|P|C|(301)|", "BEHOCCD STORESN|1234|(5678)|R|C|(301)|" },
                    Calls("BEHOCCD STORESN"));
            });
        }

        [Fact]
        public void Clinical_summary_of_the_visit_comes_from_the_service_and_prints_as_html()
        {
            Ui.Do(() =>
            {
                Start();
                string xml = Document("ClinicalSummary", "5678");
                // Single also checks that fetching the document made exactly one service request.
                string request = service.Requests.Single();
                Assert.Contains("<wsse:Username>DEMOACC1</wsse:Username>", request);
                Assert.Contains("<s0:DocumentType>ClinicalSummary</s0:DocumentType><s0:RequestorDUZ>983</s0:RequestorDUZ><s0:PatientId>1234</s0:PatientId>", request);
                Assert.Contains("<s0:VisitIdItem>5678</s0:VisitIdItem>", request);
                Assert.Contains("effectiveTime value=\"202612141030\"", xml);
                Assert.Contains("<item mscid=\"", xml);

                string id = new CcdaDocument(xml).DocumentId;
                // A null referral leaves the referral field empty, so the stored line ends "C||"
                // followed by the document id.
                new RpcCall().CallStoreSn(Session, Patient, "N", "C", "5678", null, id);
                Assert.Equal("BEHOCCD STORESN|1234|(5678)|N|C||" + id, Calls("BEHOCCD STORESN").Single());
                string html = new CXml().TransformXml(xml);
                Assert.Contains("<h1>Clinical Summary &ndash; Some information may have been redacted", html);
                Assert.Contains("Visit Date: 12/14/2026</span><br>", html);
                Assert.Contains("<b>Visit Provider:</b> JOHN SMITH", html);
            });
        }

        [Fact]
        public void Save_writes_the_summary_without_mscid_to_the_save_folder()
        {
            Ui.Do(() =>
            {
                Start();
                Container.Create("CALTANIX.CCDACTRL");
                // SaveLocation is the test folder because Start replaced the sample's "/tmp" line.
                Assert.Equal(folder, CCDACtl.SaveLocation);
                string xml = new CcdaDocumentService().RemoveMscidAttributes(Document("ClinicalSummary", "5678"));
                string id = new CcdaDocument(xml).DocumentId;
                string file = UiHelper.SaveXml(xml, id);
                // The file name is CCDA_, then the patient 1234, then fourteen digits, then the
                // document id, then .xml.
                Assert.Matches(@"/CCDA_1234_\d{14}_" + id + @"\.xml$", file);
                string saved = File.ReadAllText(file);
                Assert.DoesNotContain("mscid", saved);
                Assert.Contains("<content ID=\"M1\">Lisinopril 10 MG tablet</content>", saved);
            });
        }

        [Fact]
        public void Save_for_the_date_of_service_from_the_menu_writes_each_visit_of_that_day()
        {
            Ui.Do(() =>
            {
                Start();
                Container.Create("CALTANIX.CCDACTRL");
                // The step after ">" picks Save from the submenu of that menu item.
                Container.Run("hover btnCCDA", "click GENERATE 'Clinical Summary'   for current date of service visits>Save");
                // OrderBy puts false before true, so the file for visit 5678 comes first and the
                // file that contains 5679 comes last.
                var saved = Directory.GetFiles(folder).Select(File.ReadAllText).OrderBy(x => x.Contains("extension=\"5679\"")).ToList();
                Assert.Equal(2, saved.Count);
                Assert.Contains("<encompassingEncounter><id extension=\"5678\"", saved[0]);
                Assert.Contains("<encompassingEncounter><id extension=\"5679\"", saved[1]);
                Assert.All(saved, x => Assert.Contains("<content ID=\"M1\">Lisinopril 10 MG tablet</content>", x));
            });
        }

        [Fact]
        public void Transition_of_care_for_the_date_of_service_covers_the_referrals_of_its_visits()
        {
            Ui.Do(() =>
            {
                Start();
                var referrals = new RpcCall().GetReferralsForDateOfService(Session, Patient, VCInit.VCEncounter());
                // Referral 301 belongs to visit 5678 and referral 302 to visit 5679, both on the
                // current date of service.
                Assert.Equal(new[] { "301", "302" }, referrals.Select(r => r.ReferralIen));
                Assert.Equal(new[] { 5678, 5679 }, referrals.Select(r => r.VisitId));
                // The tree has one date node, with one node per visit under it and the visit's
                // single referral under that.
                var date = new TreeViewSvc().FillRefVisitTree2(referrals).Single();
                Assert.Equal(new[] { "301", "302" }, date.Children.Select(v => v.Children.Single().ReferralIen));

                string xml = Document("TransitionOfCare", referrals[1].VisitId.ToString());
                // The TransitionOfCare type is sent to the service as "Toc".
                Assert.Contains("<s0:DocumentType>Toc</s0:DocumentType>", service.Requests.Single());
                Assert.Contains("<title>Transition of Care</title>", xml);
                Assert.Contains("<encompassingEncounter><id extension=\"5679\"", xml);
            });
        }

        [Fact]
        public void Generate_for_visits_and_referrals_lists_every_visit_by_date_and_every_referral()
        {
            Ui.Do(() =>
            {
                Start();
                var rpc = new RpcCall();
                Assert.Equal(new[] { "5601", "5678", "5679" }, rpc.GetAllVisitsByPatient(Session, Patient).Select(v => v.VisitId));
                // The tree is built from SelectVisitXml of the same RpcCall, read after
                // GetAllVisitsByPatient has run on it. Visit 5601 falls on one date and 5678 and
                // 5679 on the other.
                var dates = new TreeViewSvc().FillVisitTree(rpc.SelectVisitXml).Single().Children;
                Assert.Equal(new[] { 1, 2 }, dates.Select(d => d.Children.Count));
                Assert.Equal("14;3261214.14;A;5679", dates[1].Children[1].VisitDescriptor);

                var referrals = rpc.GetAllReferrals(Session, Patient, VCInit.VCEncounter());
                // The list of all referrals starts with 303, before the two referrals of the date
                // of service. Only 301 has a mail address and only 302 has a fax number.
                Assert.Equal(new[] { "303", "301", "302" }, referrals.Select(r => r.ReferralIen));
                Assert.Equal(new[] { false, true, false }, referrals.Select(r => r.HasEmail));
                Assert.Equal(new[] { false, false, true }, referrals.Select(r => r.HasFaxNumber));
            });
        }

        [Fact]
        public void Unticking_a_section_or_an_item_redacts_it_in_the_rebuilt_document()
        {
            Ui.Do(() =>
            {
                Start();
                var document = new CcdaDocument(new CcdaDocumentService().RemoveMscidAttributes(Document("ClinicalSummary", "5678")));
                var root = new TreeViewSvc().FillTree(document).Single();
                var medications = root.Children.Single(n => n.Text == "MEDICATIONS");
                // Peanuts is the second child of the single entry under the allergies section.
                var peanuts = root.Children.Single(n => n.Text == "ALLERGIES, ADVERSE REACTIONS, ALERTS").Children.Single().Children[1];
                Assert.Equal("Peanuts", peanuts.Text);

                foreach (var node in new[] { medications, peanuts })
                {
                    // The untick reads this static id, so it is set before each node is unticked.
                    CheckBoxId.checkBoxId = node.Id;
                    // The rebuilt page then goes to the review window's browser, which is WPF's (not in Mono).
                    var error = Record.Exception(() => node.IsChecked = false);
                    Assert.Contains("PresentationFramework", error.Message);
                }
                // Each untick had already rebuilt the document before the window threw, so this
                // holds both changes: the medication section text becomes Redacted, Peanuts is
                // removed and Penicillin stays.
                string redacted = Keys.XmlDocumentManagement.CustomizedXmlFileContents;
                Assert.Contains("<title>MEDICATIONS</title><text><paragraph>Redacted</paragraph></text></section>", redacted);
                Assert.DoesNotContain("Lisinopril", redacted);
                Assert.DoesNotContain("Peanuts", redacted);
                Assert.Contains("Penicillin", redacted);
                // The root is neither ticked nor unticked once some of its children have been
                // unticked.
                Assert.Null(root.IsChecked);
            });
        }

        [Fact]
        public void Submit_files_the_document_and_sends_it_by_direct_mail()
        {
            Ui.Do(() =>
            {
                Start();
                var referral = new RpcCall().GetReferrals(Session, Patient, VCInit.VCEncounter()).Single();
                string xml = new CcdaDocumentService().RemoveMscidAttributes(Document("TransitionOfCare", "5678"));
                Keys.XmlDocumentManagement.CustomizedXmlFileContents = xml;
                bool print = true;
                // The queued steps answer the mail dialog that Submit opens, filling in the sender
                // and pressing Send.
                Container.Queue("set txtFrom doctor@direct.clinic.test", "click btnSend");
                // The print flag goes in true and comes back false once the document has been
                // mailed.
                Assert.True(new Direct().Submit(referral, xml, "T", ref print));
                Assert.False(print);

                StoredImage image = MagImportXClass.Stored.Last();
                Assert.Equal(new[] { "1234", "CCD-SUMMARY", "NON-VA", "CCD;1234_4585_3261214_103" }, new[] { image.DFN, image.IndexType, image.IndexOrigin, image.TrkID });
                Assert.Equal(xml, image.Content);
                // The image keeps the document content, but its file no longer exists after
                // filing.
                Assert.False(File.Exists(image.FileName));
                // A mailed transition of care stores E with document type T and referral 301 for
                // visit (5678).
                Assert.Equal("BEHOCCD STORESN|1234|(5678)|E|T|301|" + new CcdaDocument(xml).DocumentId, Calls("BEHOCCD STORESN").Single());
            });
            string message = mail.Messages.Single();
            Assert.Contains("To: specialist@direct.hospital.test", message);
            Assert.Contains("Subject: Transition of Care for Patient Referral", message);
            Assert.Contains("filename=CCDA.xml", message);
            Assert.Contains("filename=CDA.xsl", message);
        }

        [Fact]
        public void Submit_without_mail_address_sends_a_fax_alert_or_leaves_the_document_to_print()
        {
            Ui.Do(() =>
            {
                Start();
                var rpc = new RpcCall();
                var visits = rpc.GetAllVisitsByPatient(Session, Patient);
                // visits[2] is 5679, whose referral 302 has only a fax number, and visits[0] is
                // 5601, whose referral 303 has neither a fax number nor a mail address.
                var fax = rpc.GetReferrals(Session, Patient, VCInit.VCEncounter(), visits[2]).Single();
                var paper = rpc.GetReferrals(Session, Patient, VCInit.VCEncounter(), visits[0]).Single();
                string xml = Document("TransitionOfCare", "5679");
                bool print = false;
                // The dump records the fax message box before OK closes it.
                Container.Queue("dump", "click OK");
                Assert.True(new Direct().Submit(fax, xml, "T", ref print));
                Assert.Contains("message: Image sent to VistA Imaging for faxing.", Ui.Output.ToString());
                Assert.False(print);
                Assert.True(new Direct().Submit(paper, xml, "T", ref print));
                Assert.True(print);

                string id = new CcdaDocument(xml).DocumentId;
                Assert.Equal(new[] { "BEHOCCD SNDALRT|1234|FAX VENDOR|505-555-0100" }, Calls("BEHOCCD SNDALRT"));
                // The fax path stores F and the paper path stores N, each with its own visit and
                // referral and the same document id.
                Assert.Equal(new[] { "BEHOCCD STORESN|1234|(5679)|F|T|302|" + id, "BEHOCCD STORESN|1234|(5601)|N|T|303|" + id }, Calls("BEHOCCD STORESN"));
            });
            Assert.Empty(mail.Messages);
        }

        [Fact]
        public void Care_team_fix_up_leaves_the_sections_after_it_as_they_are()
        {
            Ui.Do(() =>
            {
                // The extra PLAN OF CARE section has text between and after its content elements,
                // which the care team change must leave in place.
                using (var other = new CcdaService(Sample.Concat(new[] { "[ccda PLAN OF CARE]", "<content>Diet</content>; low salt<content>Activity</content>; walk daily" })))
                {
                    Start(other.Url);
                    // The queued OK is there to close a message box if one appears while the
                    // document is fetched.
                    Container.Queue("click OK");
                    string xml = Document("ClinicalSummary", "5678");
                    Assert.Contains("</content>; low salt<content", xml);
                    Assert.Contains("</content>; walk daily</text>", xml);
                }
            });
        }

        [Fact]
        public void A_provider_without_a_role_and_an_item_of_adjacent_parts_keep_the_document()
        {
            Ui.Do(() =>
            {
                // The provider line loses its third field, and the medication's instruction is
                // split into two adjacent content elements.
                string[] data = Sample.Select(l => l == "77^SMITH,JOHN^1" ? "77^SMITH,JOHN"
                    : l.Replace("<content ID=\"M1_S\">take one tablet daily</content>", "<content ID=\"M1_S\">take one tablet</content><content ID=\"M1_T\">daily</content>")).ToArray();
                using (var other = new CcdaService(data))
                {
                    // The altered data goes both to the service and to the container, so the two
                    // agree on the provider.
                    Start(other.Url, data);
                    // The dump would record any message box, and the last assertion requires that
                    // none appeared.
                    Container.Queue("dump", "click OK");
                    string xml = Document("ClinicalSummary", "5678");
                    Assert.Contains("SMITH", xml);
                    var document = new CcdaDocument(new CcdaDocumentService().RemoveMscidAttributes(xml));
                    Assert.Contains(new TreeViewSvc().FillTree(document).Single().Children, n => n.Text == "MEDICATIONS");
                    Assert.DoesNotContain("message:", Ui.Output.ToString());
                }
            });
        }

        [Fact]
        public void A_patient_the_service_does_not_know_gets_its_error_and_no_document()
        {
            Ui.Do(() =>
            {
                // Only the service's data changes, so the container still asks for patient 1234
                // and the service does not know that patient.
                using (var other = new CcdaService(Sample.Select(l => l == "Handle=1234" ? "Handle=1" : l)))
                {
                    Start(other.Url);
                    Container.Queue("dump", "click OK");
                    // The fetch gives an empty string, and the dump shows both the service's error
                    // text and the retrieval message.
                    Assert.Equal("", Document("ClinicalSummary", "5678"));
                    Assert.Contains("ErrorText: Patient 1234 not found.", Ui.Output.ToString());
                    Assert.Contains("Unable to retrieve TOC Document.", Ui.Output.ToString());
                }
            });
        }
    }
}
