/*
 * Loads visits and referrals over RPC into two trees, lets the user tick nodes, and turns the
 * ticked nodes back into the loaded view models. PickVisits_Load fills _visits and _referrals
 * once, and BtnGenerate_Click matches tree nodes against those lists, so the lists and the trees
 * must come from the same load. Review fetches the document for the first selected item and hands
 * it, with the whole selection, to CCDACustomization inside a window launcher.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CALTANIX.Helpers;
using CALTANIX.Service;
using CALTANIX.ViewModel;
using CSS_Encounter;
using CSS_Patient;
using SELNONEX;

namespace CALTANIX.Views
{
    /// <summary>
    /// Picks the visits (Clinical Summary) or referrals (Transition of Care) to generate documents
    /// for, then opens the review window on them. IsReferral lists the referrals of the current
    /// visit, with ReferralsForDateOfService those of all visits on its date; GetAllReferrals lists
    /// all visits and all referrals of the patient.
    /// </summary>
    public partial class PickVisits
    {
        private readonly CSS_Session _session;
        private readonly ICSS_Patient _patient;
        private readonly ICSS_Encounter _encounter;
        /// <summary>
        /// Kept for the window's lifetime: the visit tree reads SelectVisitXml from this same
        /// instance right after GetAllVisitsByPatient.
        /// </summary>
        private readonly RpcCall _rpcCall = new RpcCall();
        private readonly TreeViewSvc _treeViewSvc = new TreeViewSvc();
        private List<VisitViewModel> _visits = new List<VisitViewModel>();
        private List<ReferralTabViewModel> _referrals = new List<ReferralTabViewModel>();

        public bool IsReferral { get; set; }
        public bool ReferralsForDateOfService { get; set; }
        public bool GetAllReferrals { get; set; }
        public string HelpTopic { get; set; }

        public PickVisits(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter)
        {
            InitializeComponent();
            _session = session;
            _patient = patient;
            _encounter = encounter;
            ToolTip = Keys.HelpFileTopics.HELP_MESSAGE;
        }

        private void PickVisits_Load(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            // F1 anywhere on the host window opens HelpTopic, which the caller sets before the
            // control loads.
            if (window != null) window.KeyDown += (o, k) => { if (k.Key == Key.F1) CcdaHelp.ShowHelp(HelpTopic); };

            // In all-referrals mode both tabs stay visible and no message is shown for empty
            // lists; the visit tree is left unset when the patient has no visits.
            if (GetAllReferrals)
            {
                _visits = _rpcCall.GetAllVisitsByPatient(_session, _patient);
                if (_visits.Count > 0) VisitTree.ItemsSource = _treeViewSvc.FillVisitTree(_rpcCall.SelectVisitXml);
                _referrals = _rpcCall.GetAllReferrals(_session, _patient, _encounter);
                ReferralTree.ItemsSource = _treeViewSvc.FillRefVisitTree2(_referrals);
                return;
            }

            TabVisits.Visibility = Visibility.Collapsed;
            Tabs.SelectedItem = TabReferals;
            // The single-visit referral list labels its tree with the encounter date as a short
            // date in the current culture; the date-of-service list uses the other tree builder.
            if (ReferralsForDateOfService)
            {
                _referrals = _rpcCall.GetReferralsForDateOfService(_session, _patient, _encounter);
                ReferralTree.ItemsSource = _treeViewSvc.FillRefVisitTree2(_referrals);
            }
            else
            {
                _referrals = _rpcCall.GetReferrals(_session, _patient, _encounter);
                ReferralTree.ItemsSource = _treeViewSvc.FillRefVisitTree(_referrals, _encounter.DateTime.ToShortDateString());
            }
            if (_referrals.Count == 0) MessageBox.Show(Keys.UserMessages.NO_REFERRALS2, "CCDA");
        }

        /// <summary>
        /// Walks the tree depth first and yields each checked node before its descendants; a
        /// checked child under an unchecked parent is still yielded. For A (unchecked) with
        /// children B (checked) and C (checked, with a checked child D), the order is B, C, D.
        /// </summary>
        private static IEnumerable<VisitNode> Checked(IEnumerable<VisitNode> nodes)
        {
            // A null collection, whether a tree never filled or a node without children, yields
            // nothing.
            if (nodes == null) return new VisitNode[0];
            return nodes.SelectMany(n => (n.IsChecked ? new[] { n } : new VisitNode[0]).Concat(Checked(n.Children)));
        }

        private void BtnGenerate_Click(object sender, RoutedEventArgs e)
        {
            if (Equals(Tabs.SelectedItem, TabVisits))
            {
                // When no visits were loaded the tree's ItemsSource is null. The cast passes null
                // through, the selection comes out empty, and the user gets the select-a-visit
                // message.
                var picked = Checked((ObservableCollection<VisitNode>)VisitTree.ItemsSource).Select(n => n.VisitDescriptor).ToList();
                // Filtering _visits keeps the load order, not the tick order, so visits[0] is the
                // earliest loaded of the ticked visits.
                var visits = _visits.Where(v => picked.Contains(v.VisitDescriptor)).ToList();
                if (visits.Count == 0)
                {
                    MessageBox.Show(Keys.UserMessages.SELECT_VISIT, "CCDA");
                    return;
                }
                Review(Keys.CcdaDocumentType.CLINICAL_SUMMARY, visits[0].VisitId, visits, null, Keys.WindowTitles.CCDA_TITLE_CLINICAL_SUMMARY);
            }
            else
            {
                // Ticked nodes without a ReferralIen are dropped before matching.
                var picked = Checked((ObservableCollection<VisitNode>)ReferralTree.ItemsSource).Where(n => n.ReferralIen != null).Select(n => n.ReferralIen).ToList();
                var referrals = _referrals.Where(r => picked.Contains(r.ReferralIen)).ToList();
                if (referrals.Count == 0)
                {
                    MessageBox.Show(Keys.UserMessages.SELECT_REFERRAL, "CCDA");
                    return;
                }
                // The first referral's numeric VisitId is written with the invariant culture, so
                // the id text does not change with regional settings.
                Review(Keys.CcdaDocumentType.TRANSITION_OF_CARE, referrals[0].VisitId.ToString(CultureInfo.InvariantCulture), null, referrals, Keys.WindowTitles.CCDA_TITLE_TRANSITION_OF_CARE);
            }
        }

        /// <summary>
        /// Fetches the first document and opens the review window on the picked visits or referrals.
        /// </summary>
        private void Review(string documentType, string visitId, List<VisitViewModel> visits, List<ReferralTabViewModel> referrals, string title)
        {
            // Set before the fetch. The referral path passes no visit list, so it takes the
            // current encounter's visit string instead.
            Keys.EncounterManagement.CurrentVisitString = visits != null ? visits[0].VisitDescriptor : _encounter.VisitStr;
            var xml = _rpcCall.GetSummaryForOneVisit(documentType, visitId, _session, _patient);
            // An empty reply ends here, with no message and no window.
            if (xml.Length == 0) return;

            // Exactly one of the two lists is non-null, and IsReferral follows from which one it
            // is.
            var editor = new CCDACustomization(_session, _patient)
            {
                XmlContents = xml,
                SelectedVisits = visits,
                SelectedReferrals = referrals,
                IsReferral = referrals != null,
                CcdaDocumentType = documentType,
                CurrentSelectedSection = "",
                HelpTopic = HelpTopic
            };
            // The launcher is disposed as soon as LaunchCcdaWindow returns.
            using (var launcher = new CLaunchWindow())
            {
                launcher.LaunchCcdaWindow(editor, title, 600, 1000, Keys.WindowName.HEALTH_SUMMARY, true);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            if (window != null) window.Close();
        }
    }
}
