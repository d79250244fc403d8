/*
 * Code-behind for a WPF control that shows one or more CCDA XML documents as HTML in an embedded
 * browser, with a tree of sections the user can tick or untick before saving, printing or sending
 * the result. On load, the XML is parsed into a CcdaDocument that feeds the section tree, and it
 * is transformed into HTML that is handed to a static BrowserViewModel shared by every instance.
 * When there are several visits or referrals, the pager fetches each document in turn over RPC and
 * rebuilds both the tree and the HTML. Keys.XmlDocumentManagement holds the original and
 * customized XML strings, and the save, print and submit handlers add or remove a redaction notice
 * in them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Xml;
using CALTANIX.Helpers;
using CALTANIX.Service;
using CALTANIX.Service.CCDAObjects;
using CALTANIX.ViewModel;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.ActiveForms;

namespace CALTANIX.Views
{
    public partial class CCDACustomization : ICSS_EncounterEvents
    {
// ReSharper disable FieldCanBeMadeReadOnly.Local
        private readonly CSS_Session _session;
        /// <summary>
        /// Patient whose name and HRN appear in the header label, and which is passed to every RPC
        /// and store call.
        /// </summary>
        private readonly ICSS_Patient _patient;
// ReSharper restore FieldCanBeMadeReadOnly.Local
        private readonly TreeViewSvc _treeViewSvc = new TreeViewSvc();
        private readonly RpcCall _rpcCall = new RpcCall();
        private readonly CcdaDocumentService _documentService = new CcdaDocumentService();

        #region ICSSEncounterEvents Members

        // declare the event handler field:
        public event EventHandler VisitChanged;
        public string XmlContents { get; set; }
        public List<VisitViewModel> SelectedVisits { get; set; }
        public List<ReferralTabViewModel> SelectedReferrals { get; set; }
        public bool IsReferral { get; set; }
        public string CcdaDocumentType { get; set; }

        /// <summary>
        /// How many visits or referrals can be paged through; it stays 0 when no selection list was
        /// supplied, and the pager is then hidden.
        /// </summary>
        private int _numberOfDocumentsToCustomize;
        private CXml _cxml;
        /// <summary>
        /// Zero-based position into SelectedVisits or SelectedReferrals, used for both the RPC
        /// lookup and the pager text.
        /// </summary>
        private int _currentDocumentIndex;
        /// <summary>
        /// Parsed form of the current XML, built in EnsureXmlIsPopulated; it supplies the tree
        /// items, section anchors, visit date and DocumentId.
        /// </summary>
        private CcdaDocument _ccdaDocument;
        private bool CcdaIsCustomized { get; set; }
        /// <summary>
        /// Set by the save and print handlers when any top-level tree node is not fully checked,
        /// which decides whether the redaction notice goes in or comes out.
        /// </summary>
        private bool ShowRedactedBlurb;
        public string HelpTopic { get; set; }

        #endregion

        /// <summary>
        /// Static, so it is shared by all instances and can be set by the static RefreshBrowser
        /// before the browser reloads.
        /// </summary>
        private static string _currentSelectedSection;

        public string CurrentSelectedSection
        {
            get { return _currentSelectedSection; }
            set { _currentSelectedSection = value; }
        }


        /// <summary>
        /// Any exception thrown here is shown in a message box and swallowed, so the control can
        /// end up only partly set up.
        /// </summary>
        public CCDACustomization(CSS_Session session, ICSS_Patient patient)
        {
            try
            {
                // Create the ToolTip.
                ToolTip = "For help on this subject press F1.";
                GC.GetTotalMemory(true); // Checking memory usage
                InitializeComponent();

                _session = session;
                _patient = patient;

                // The Save button is shown only when CCDACtl reports a save location, because
                // BtnSave_Click builds its file path from that location.
                BtnSave.Visibility = CCDACtl.HasSaveLocation ? Visibility.Visible : Visibility.Collapsed;
                _currentDocumentIndex = 0;

                // Loaded renders the XML passed in; LoadCompleted runs after each page the browser
                // finishes loading, including every refresh made through Bvm.
                Webctl.Loaded += Webctl_OnLoaded;
                Webctl.LoadCompleted += Webctl_LoadCompleted;

                Focusable = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "CCDA Customization");
            }
        }

        /// <summary>
        /// Attached to the parent window's KeyDown in CCDACustomization_Load, so F1 opens HelpTopic
        /// wherever focus is in that window.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F1:
                    CcdaHelp.ShowHelp(HelpTopic);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// After each render, scrolls to the section requested through RefreshBrowser and refreshes
        /// the visit date label from the rendered HTML.
        /// </summary>
        private void Webctl_LoadCompleted(object sender, NavigationEventArgs navigationEventArgs)
        {
            var doc = Webctl.Document as mshtml.DispHTMLDocument;

            if ((!string.IsNullOrEmpty(CurrentSelectedSection)) && (doc != null))
            {
                // The section name is mapped to an anchor name found in the body HTML; an empty
                // result means no scroll.
                string anchorText = _ccdaDocument.GetSectionAnchorText(doc.body.outerHTML, CurrentSelectedSection);

                if (!string.IsNullOrEmpty(anchorText))
                {
                    mshtml.IHTMLElementCollection elements = doc.getElementsByName(anchorText);
                    // Every element with that name is scrolled into view in turn, so when several
                    // match, the last one ends up visible.
                    foreach (mshtml.IHTMLElement renderWebCtl in elements)
                    {
                        if (renderWebCtl != null)
                        {
                            renderWebCtl.scrollIntoView();
                        }
                    }
                }
            }

            if (doc != null)
            {
                // Update visit date lbl
                VisitInfo.Visibility = Visibility.Visible;
                VisitInfo.Background = System.Windows.Media.Brushes.Yellow;
                // The visit date is read from the rendered body HTML, not from the XML.
                VisitInfo.Content = _ccdaDocument.GetVisitDate(doc.body.outerHTML);
            }
            else
            {
                VisitInfo.Visibility = Visibility.Hidden;
            }

            // Clearing the section means a later reload with no new section request leaves the
            // scroll position alone.
            CurrentSelectedSection = "";
        }

        /// <summary>
        /// Strips mscid attributes, stores the result as both the original and the customized copy,
        /// then renders it; nothing is rendered when XmlContents is empty.
        /// </summary>
        private void Webctl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(XmlContents))
                {
                    //Remove any old mscid attributes
                    XmlContents = _documentService.RemoveMscidAttributes(XmlContents);

                    // Save the original xml contents in Keys managements for later comparison
                    // so as not to insert the " - Some information may have been redacted at patients request or legal requirements." blurb
                    Keys.XmlDocumentManagement.OriginalXmlFileContents = XmlContents;
                    Keys.XmlDocumentManagement.CustomizedXmlFileContents = XmlContents;

                    LoadCcdaDoc();
                }

                if (!string.IsNullOrEmpty(_patient.Name))
                {
                    // The header line is built only when the patient has a name; otherwise the
                    // label keeps its XAML content.
                    PatientInfo.Content = "Patient: " + _patient.Name + " | HR#: " + _patient.HRN;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "WebCtl Loaded");
            }
        }

        /// <summary>
        /// Main setup: parses the XML, sets the document count and current visit string, fills the
        /// tree, sets up the pager and labels the action button by document type.
        /// </summary>
        private void CCDACustomization_Load(object sender, RoutedEventArgs e)
        {
            try
            {
                var window = Window.GetWindow(this);
                window.KeyDown += UserControl_KeyDown;

                // An empty XML string counts as a failed generator call, and the hosting window is
                // closed.
                if (XmlContents.Length < 1)
                {
                    MessageBox.Show("CCDA Generator is not responding.  Please contact your administrator.", "CCDA");
                    window.Close();
                    return;
                }

                // The XML is parsed, and the original and customized copies are reset, only while
                // the document is not marked customized.
                if (!CcdaIsCustomized)
                {
                    EnsureXmlIsPopulated();

                    // Save the original xml contents in Keys managements for later comparison
                    // so as not to insert the " - Some information may have been redacted at patients request or legal requirements." blurb
                    Keys.XmlDocumentManagement.OriginalXmlFileContents = XmlContents;
                    Keys.XmlDocumentManagement.CustomizedXmlFileContents = XmlContents;
                }

                if (!IsReferral)
                {
                    if (SelectedVisits != null)
                    {
                        // Get count of Visits for doc.  Per Corporate Data Dictionary v3.3 , PDF or CCD are generated from visit
                        _numberOfDocumentsToCustomize = SelectedVisits.Count;
                        // Needs at least one selected visit, since the first one's descriptor
                        // becomes the current visit string.
                        Keys.EncounterManagement.CurrentVisitString = SelectedVisits[0].VisitDescriptor;
                    }

                    // The combined submit-and-print action applies only to referrals, so it is
                    // hidden in visit mode.
                    BtnSubmitAndPrint.Visibility = Visibility.Collapsed;
                }
                else
                {
                    //Referral
                    if (SelectedReferrals != null)
                    {
                        _numberOfDocumentsToCustomize = SelectedReferrals.Count;
                        Keys.EncounterManagement.CurrentVisitString = SelectedReferrals[0].VisitDescriptor;

                        BtnSubmitAndPrint.Visibility = Visibility.Visible;
                    }
                }

                CcdaTreeView.ItemsSource = _treeViewSvc.FillTree(_ccdaDocument);

                Webctl.DataContext = Bvm;
                // Passes false because the browser render is done by Webctl_OnLoaded; here only
                // the pager is updated.
                UpdateDocumentAndPagination(false);

                //Set button text for ClinicalSummary and for Transition of Care
                if (CcdaDocumentType == "TransitionOfCare")
                {
                    // A Transition of Care can be sent electronically if at least one selected
                    // referral has an email or a fax number; if so, the button reads Submit,
                    // otherwise Print.
                    bool hasElectronicDistributionMechanism = (SelectedReferrals != null &&
                                                                SelectedReferrals.FindAll(p => p.HasEmail || p.HasFaxNumber).Count > 0);
                    BtnPrintOrSubmit.Content = hasElectronicDistributionMechanism ? "Submit" : "Print";
                }
                else
                {
                    //ClinicalSummary
                    BtnPrintOrSubmit.Content = "Print";
                    // Clinical summaries can only be printed, so the combined button is hidden
                    // even if the referral branch showed it.
                    BtnSubmitAndPrint.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "CCDA Customization Load");
            }
        }

        /// <summary>
        /// Parses XmlContents with external resolution turned off and builds _ccdaDocument from the
        /// re-serialized InnerXml. On a parse error it shows a message and leaves _ccdaDocument as
        /// it was.
        /// </summary>
        private void EnsureXmlIsPopulated()
        {
            var document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                document.LoadXml(XmlContents);
                _ccdaDocument = new CcdaDocument(document.InnerXml);
            }
            catch (Exception e)
            {
                MessageBox.Show("EnsureCCDAXml is populated: " + e.Message, "Ensure Xml Is Populated");
            }
        }

        /// <summary>
        /// Optionally re-renders the browser, then sets the pager state from the index. For
        /// example, with 3 documents at index 0, First and Previous are disabled, Next and Last are
        /// enabled, and the text reads "Document 1 of 3"; at index 2, Next and Last are disabled.
        /// </summary>
        private void UpdateDocumentAndPagination(bool refreshBrowser = true)
        {
            if (refreshBrowser)
                LoadCcdaDoc();

            if (_numberOfDocumentsToCustomize == 0)
            {
                SpPager.Visibility = Visibility.Hidden;
                return;
            }

            SpPager.Visibility = Visibility.Visible;

            // These enable flags keep Navigate2Doc's increments and decrements within 0 to count
            // minus 1, because Navigate2Doc itself does no bounds check.
            BtnPrevious.IsEnabled = _currentDocumentIndex > 0;
            BtnNext.IsEnabled = _currentDocumentIndex < _numberOfDocumentsToCustomize - 1;

            BtnLast.IsEnabled = !(_currentDocumentIndex == _numberOfDocumentsToCustomize - 1);
            BtnFirst.IsEnabled = !(_currentDocumentIndex == 0);

            TxtDocumentDisplay.Text = @"Document " + (_currentDocumentIndex + 1) + @" of " + _numberOfDocumentsToCustomize;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            if (win != null) win.Close();
        }

        /// <summary>
        /// Records which tree checkbox was clicked in the shared CheckBoxId holder. It also clears
        /// Finalized and disables every output button, so any change to the tree must be finalized
        /// again before output.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var checkbox = (CheckBox) sender;
            CheckBoxId.checkBoxId = checkbox.Uid;

            ChkFinalized.IsChecked = false;
            BtnSave.IsEnabled = false;
            BtnPrintOrSubmit.IsEnabled = false;
            BtnSubmitAndPrint.IsEnabled = false;
        }

        private void ChkFinalized_Click(object sender, RoutedEventArgs e)
        {
            // A null (indeterminate) IsChecked is treated as not checked, so the output buttons
            // are enabled only by an explicit tick.
            BtnSave.IsEnabled = ChkFinalized.IsChecked == true;
            BtnPrintOrSubmit.IsEnabled = ChkFinalized.IsChecked == true;
            BtnSubmitAndPrint.IsEnabled = ChkFinalized.IsChecked == true;
        }

        /// <summary>
        /// Moves the index, fetches that visit's or referral's XML by RPC, then rebuilds the tree
        /// and the rendered HTML.
        /// </summary>
        private void Navigate2Doc(string action)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Pumps pending messages so the wait cursor is painted before the RPC call blocks the
            // UI thread.
            System.Windows.Forms.Application.DoEvents();
            switch (action)
            {
                case "FIRST":
                    _currentDocumentIndex = 0;
                    break;
                case "PREVIOUS":
                    _currentDocumentIndex--;
                    break;
                case "NEXT":
                    _currentDocumentIndex++;
                    break;
                case "LAST":
                    _currentDocumentIndex = _numberOfDocumentsToCustomize - 1;
                    break;
            }

            // The id is taken from SelectedVisits when the document type is ClinicalSummary and
            // from SelectedReferrals otherwise, so the matching list must be populated for the
            // chosen type.
            string xmlreturned = _rpcCall.GetSummaryForOneVisit(CcdaDocumentType, (CcdaDocumentType == "ClinicalSummary") ?
                                                            SelectedVisits[_currentDocumentIndex].VisitId :
                                                            SelectedReferrals[_currentDocumentIndex].VisitId.ToString(CultureInfo.InvariantCulture),
                                                            _session, _patient);

            // An empty reply leaves XmlContents, the tree and the pager as they were, and only
            // restores the cursor.
            if (xmlreturned.Length == 0)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }

            if (IsReferral)
            {
                Keys.EncounterManagement.CurrentVisitString = SelectedReferrals[_currentDocumentIndex].VisitDescriptor;
            }
            else
            {
                Keys.EncounterManagement.CurrentVisitString = SelectedVisits[_currentDocumentIndex].VisitDescriptor;
            }
            
            XmlContents = xmlreturned;

            if (!CcdaIsCustomized)
            {
                EnsureXmlIsPopulated();
            }

            // Save the original xml contents in Keys managements for later comparison
            // so as not to insert the " - Some information may have been redacted at patients request or legal requirements." blurb
            Keys.XmlDocumentManagement.OriginalXmlFileContents = XmlContents;
            // The original copy keeps the mscid attributes while the customized copy has them
            // stripped, unlike the load paths, where both copies match.
            Keys.XmlDocumentManagement.CustomizedXmlFileContents = _documentService.RemoveMscidAttributes(XmlContents);

            CcdaTreeView.ItemsSource = _treeViewSvc.FillTree(_ccdaDocument);

            // Called with the default true, so the new XML is transformed and pushed to the
            // browser before the pager is updated.
            UpdateDocumentAndPagination();
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void BtnFirst_Click(object sender, RoutedEventArgs e)
        {
            Navigate2Doc(@"FIRST");
        }

        private void BtnPrevious_Click(object sender, RoutedEventArgs e)
        {
            Navigate2Doc(@"PREVIOUS");
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            Navigate2Doc(@"NEXT");
        }

        private void BtnLast_Click(object sender, RoutedEventArgs e)
        {
            Navigate2Doc(@"LAST");
        }


        /// <summary>
        /// Static entry point used to push already-transformed HTML into the shared view model. An
        /// empty section argument leaves any previously requested section in place for the next
        /// LoadCompleted.
        /// </summary>
        public static void RefreshBrowser(string customTransformedXml, string selectedSection = "")
        {
            if (!string.IsNullOrEmpty(selectedSection))
            {
                _currentSelectedSection = selectedSection;
            }

            try
            {
                Bvm.MyHtml = customTransformedXml;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Refresh Browser");
            }
        }

        /// <summary>
        /// Decides on the redaction notice from the top-level tree nodes, then writes the
        /// customized copy to disk when the button reads Save. The file extension chooses between
        /// writing the XML and writing the browser page content.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            ShowRedactedBlurb = false;
            // Only the root items of the tree are checked; a null (partly checked) node counts the
            // same as an unchecked one.
            foreach (Node childNode in CcdaTreeView.ItemsSource)
            {
                if (childNode.IsChecked == null || !childNode.IsChecked.Value)
                {
                    ShowRedactedBlurb = true;
                    break;
                }
            }

            if (ShowRedactedBlurb)
            {
                //add the redacted blurb
                Keys.XmlDocumentManagement.CustomizedXmlFileContents =
                    InsertRedactedWarning(Keys.XmlDocumentManagement.CustomizedXmlFileContents);
            }
            else
            {
                //remove the redacted blurb
                Keys.XmlDocumentManagement.CustomizedXmlFileContents =
                    Keys.XmlDocumentManagement.CustomizedXmlFileContents.Replace
                        (" - Some information may have been redacted at patients request or legal requirement.", "");
            }

            if (BtnSave.Content.ToString() == "Save")
            {
                // The file name comes from CCDACtl using the current VC patient handle, the
                // current time and the document id, and it is placed under the save location.
                string fileName = CCDACtl.SaveLocation + "\\" +
                                  CCDACtl.CCDAFileName(VCInit.VCPatient().Handle.ToString(), DateTime.Now, _ccdaDocument.DocumentId);
                if (Functions.HasSuffix(fileName, "xml"))
                {                        
                   // After an XML save the method returns, so the pdf branch never runs for the
                   // same file name.
                   File.WriteAllText(fileName, Keys.XmlDocumentManagement.CustomizedXmlFileContents);
                   return;
                }

                if (UiHelper.HasSuffix(fileName, "pdf"))
                {
                    string htmlContents = Service.WebBrowserSvc.GetPageContent(Webctl);
                    File.WriteAllText(fileName, htmlContents);
                }
            }
        }
                
        /// <summary>
        /// Applies the redaction notice to both XmlContents and the customized copy, then either
        /// prints with an imaging store step or sends a Direct message, depending on the button
        /// label set at load.
        /// </summary>
        private void BtnPrintOrSubmit_Click(object sender, RoutedEventArgs e)
        {
            ShowRedactedBlurb = false;
            foreach (Node childNode in CcdaTreeView.ItemsSource)
            {
                if (childNode.IsChecked == null || !childNode.IsChecked.Value)
                {
                    ShowRedactedBlurb = true;
                    break;
                }
            }

            if (ShowRedactedBlurb)
            {
                //add the redacted blurb
                XmlContents = InsertRedactedWarning(XmlContents);
            }
            else
            {
                //remove the redacted blurb
                XmlContents = XmlContents.Replace(" - Some information may have been redacted at patients request or legal requirement.", "");
            }
            Keys.XmlDocumentManagement.CustomizedXmlFileContents = ShowRedactedBlurb ? 
                        InsertRedactedWarning(Keys.XmlDocumentManagement.CustomizedXmlFileContents) 
                        : Keys.XmlDocumentManagement.CustomizedXmlFileContents.Replace(" - Some information may have been redacted at patients request or legal requirement.", "");

            // A one-letter type code is passed to the store RPC and to Direct: C for a clinical
            // summary, T for anything else.
            string documentType = (CcdaDocumentType == "ClinicalSummary") ? "C" : "T";

            //Print to printer
            if (BtnPrintOrSubmit.Content.ToString() == "Print")
            {
                var imageId = new CcdaDocumentService();

                // Each imaging step only reports a failure; the later steps, the store RPC and
                // printing still run.
                if (!imageId.InitializeViControl())
                    MessageBox.Show("Unable to initialize the Vista Imaging control", "CCDA");

                if (!imageId.AddImage(XmlContents))
                    MessageBox.Show("Unable to add the CCD Image to Vista Imaging", "CCDA");

                if (!imageId.StoreDocInVi())
                    MessageBox.Show("Unable to store Document in Vista Imaging", "CCDA");

                // Ids default to empty strings when the matching selection list is absent, so the
                // store call always gets both arguments.
                string referralIen = "";
                if(SelectedReferrals != null)
                {
                    referralIen = SelectedReferrals[_currentDocumentIndex].ReferralIen;
                }

                string vistId = "";
                if (SelectedVisits != null)
                {
                    vistId = SelectedVisits[_currentDocumentIndex].VisitId;
                }

                _rpcCall.CallStoreSn(_session, _patient, "N", 
                                     documentType, vistId,
                                     referralIen,
                                     _ccdaDocument.DocumentId);

                var doc = Webctl.Document as mshtml.IHTMLDocument2;
                // Passing false for showUI prints through MSHTML without a print dialog.
                if (doc != null) doc.execCommand("Print", false, null);
                return;
            }

            //Submit Direct e-mail
            if (BtnPrintOrSubmit.Content.ToString() == "Submit")
            {
                ReferralTabViewModel refferal = SelectedReferrals[_currentDocumentIndex];

                var test = new Direct();
                // The Direct service is reached only after an internet check against its
                // configured URL succeeds.
                if(!test.InternetAvailable(BEHDirectService.MailService.InternetCheckUrl))
                {
                    MessageBox.Show("Unable to Connect to the Direct Email Service", "CCDA");
                    return;
                }

                bool resultSuccessful = false;

                //Remove any old mscid attributes
                string xmlIn = _documentService.RemoveMscidAttributes(XmlContents);
                
                // Success is reported through the ref flag, and the page is printed only when that
                // flag comes back true.
                test.Submit(refferal, xmlIn, documentType, ref resultSuccessful, false);
                if(resultSuccessful)
                {
                    var doc = Webctl.Document as mshtml.IHTMLDocument2;
                    if (doc != null) doc.execCommand("Print", false, null);
                }
                return;
            }
        }

        /// <summary>
        /// Sends the current referral by Direct and then prints. Unlike BtnPrintOrSubmit_Click, it
        /// checks the Submit return value rather than the ref flag, and it prints with the dialog
        /// shown.
        /// </summary>
        private void BtnSubmitAndPrint_Click(object sender, RoutedEventArgs e)
        {
            ReferralTabViewModel refferal = SelectedReferrals[_currentDocumentIndex];

            var test = new Direct();
            if (!test.InternetAvailable(BEHDirectService.MailService.InternetCheckUrl))
            {
                MessageBox.Show("Unable to Connect to the Direct Email Service", "CCDA");
                return;
            }

            bool resultSuccessful = false;

                //Remove any old mscid attributes
                string xmlIn = _documentService.RemoveMscidAttributes(XmlContents);
                string documentType = (CcdaDocumentType == "ClinicalSummary") ? "C" : "T";
                bool saved = test.Submit(refferal, xmlIn, documentType, ref resultSuccessful, false);
                if (saved)
                {
                var doc = Webctl.Document as mshtml.IHTMLDocument2;
                // showUI is true here, so the user gets the print dialog.
                if (doc != null) doc.execCommand("Print", true, null);
            }
        }

        #region ICSS_EncounterEvents Members

        /// <summary>
        /// Always returns null whatever the silent flag is.
        /// </summary>
        public string Pending(bool silent)
        {
            return null;
        }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        public void Committed()
        {
            var evt = VisitChanged;
            if (evt != null) evt(this, EventArgs.Empty);
        }

        public void Canceled()
        {
        }

        #endregion

        /// <summary>
        /// Builds a new CXml each time, transforms the current XmlContents to HTML, replaces one
        /// particular character with a space and stores the result in the shared view model.
        /// Transform errors are shown and the previous HTML stays in place.
        /// </summary>
        private void LoadCcdaDoc()
        {
            _cxml = new CXml();
            try
            {
                Bvm.MyHtml = _cxml.TransformXml(XmlContents).Replace("�", " ");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Load CCDA Doc");
            }
        }

        /// <summary>
        /// Drops the browser and tree references, forces a full blocking collection, waits for
        /// finalizers, and then releases the VC objects.
        /// </summary>
        private void CCDACustomization_Unloaded(object sender, RoutedEventArgs e)
        {
            Webctl = null;
            CcdaTreeView.ItemsSource = null;

            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            VCInit.ReleaseAll();
            GC.GetTotalMemory(true);
        }

        /// <summary>
        /// Inserts the redaction notice just before the first TitleEnd marker. For example, if the
        /// marker starts at position 30, the result is the first 30 characters, then the notice,
        /// then the rest.
        /// </summary>
        private string InsertRedactedWarning(string xmlContent)
        {
            //exit - if this xml was not retrieved via the document service
            if (Keys.XmlDocumentManagement.BaseXmlFileFromDocService == Keys.XmlDocumentManagement.CustomizedXmlFileContents)
                return xmlContent;

            //exit - if the redaction notice was already inserted  
            if (xmlContent.IndexOf(" - Some information may have been redacted at patients request or legal requirement.",
                                   StringComparison.Ordinal) > 0) return xmlContent;

            // A match at position 0 is treated the same as no match by the test below, and in
            // either case the text is returned unchanged.
            string xpathLocationForInsertion = Keys.CcdaXmlTags.TitleEnd;
            int index = xmlContent.IndexOf(xpathLocationForInsertion, StringComparison.Ordinal);
            if (index > 0)
            {
                string firstPart = xmlContent.Substring(0, index);
                string secondPart = xmlContent.Substring(index, xmlContent.Length - index);
                //insert
                xmlContent = firstPart + " - Some information may have been redacted at patients request or legal requirement."
                                + secondPart;
            }
            return xmlContent;
        }

        /// <summary>
        /// A single static instance, so every CCDACustomization and every RefreshBrowser call feeds
        /// the same HTML source.
        /// </summary>
        private static readonly BrowserViewModel Bvm = new BrowserViewModel();
    }
}
