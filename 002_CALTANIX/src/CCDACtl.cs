/*
 * Shows a single button as a COM-visible control and, on mouse hover, rebuilds a context menu of
 * clinical document actions for the patient and encounter taken from the session's services. Menu
 * items either call an RPC directly, open a visit picker or customization window through
 * CLaunchWindow, or go to SubmenuItem_Click. SubmenuItem_Click chooses its action from the parent
 * item's Name and the clicked item's Text. While it works, a Worker runs on a background STA
 * thread, and the handler stops and joins that thread before opening a window and before it
 * leaves. Printing writes transformed text to a temporary .html file, loads it in a WebBrowser,
 * and prints and deletes it once the document has finished loading. The save location is read in
 * the constructor and kept in static state, which decides whether Save items appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using FENLEVEL.VC.ActiveForms;
using FENLEVEL.VC.Common;
using CALTANIX.Helpers;
using CALTANIX.Service;
using CALTANIX.Service.CCDAObjects;
using CALTANIX.ViewModel;
using CALTANIX.Views;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Forms.Button;
using ContextMenu = System.Windows.Forms.ContextMenu;
using MenuItem = System.Windows.Forms.MenuItem;

namespace CALTANIX
{
    /// <summary>
    /// ProgId and Guid give COM clients a fixed name and class id for creating this control.
    /// </summary>
    [ProgId("CALTANIX.CCDACTRL")]
    [Guid("04F6E297-DC4E-409D-A228-049A614324CA")]
    [ComVisible(true)]
    public class CCDACtl : TvcBaseForm, ICSS_EncounterEvents
    {
        /// <summary>
        /// Released and set to null in Dispose.
        /// </summary>
        private CSS_Session _session;
        /// <summary>
        /// Replaced on every hover so that the menu handlers act on the encounter the session
        /// currently holds.
        /// </summary>
        private ICSS_Encounter _encounter;
        /// <summary>
        /// Fetched once in the constructor; because it is readonly, Dispose can release it but
        /// cannot clear it.
        /// </summary>
        private readonly ICSS_Patient _patient;
        /// <summary>
        /// Backing delegate for VisitChanged, raised from Committed.
        /// </summary>
        private EventHandler _visitChanged;
        /// <summary>
        /// One menu instance is reused; each hover clears it and refills it.
        /// </summary>
        private readonly ContextMenu _cm = new ContextMenu();
        /// <summary>
        /// Refreshed on every hover; it decides whether the "active PHR" item is added.
        /// </summary>
        private bool _patientHasActivePhr;
        private readonly RpcCall _rpcCall = new RpcCall();
        private readonly CXml _cxml = new CXml();
        /// <summary>
        /// Rebuilt by LaunchCcdaCustomizationScreen as a one-entry list for the current encounter.
        /// </summary>
        private List<VisitViewModel> _visitViewModel;
        private readonly CcdaDocumentService _documentService = new CcdaDocumentService();
        /// <summary>
        /// Static, so every instance in the process shares the same value.
        /// </summary>
        private static string _saveLocation;
        private IContainer components;
        private Button btnCCDA;

        public event EventHandler VisitChanged
        {
            add
            {
                // The add uses a lock-free retry loop: it snapshots the delegate, combines the new
                // handler into the snapshot, and stores the result only if the field still holds
                // that snapshot.
                EventHandler eventHandler = _visitChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    var eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    // CompareExchange returns the value the field held; if another thread changed
                    // it in the meantime, that value differs from eventHandler2 and the loop
                    // retries from the newer delegate.
                    eventHandler = Interlocked.CompareExchange(ref _visitChanged, eventHandler3, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                // The same retry pattern as add; Delegate.Remove returns its input unchanged when
                // the handler is not in the list.
                EventHandler eventHandler = _visitChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    var eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref _visitChanged, eventHandler3, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Set in the constructor from the session via BehoCcdUrl.
        /// </summary>
        private string UncPath { get; set; }
        /// <summary>
        /// Holds the temporary file path of the most recently started print; PrintDocument resets
        /// it to an empty string.
        /// </summary>
        private string CurrentPrintJob { get; set; }

        public static string SaveLocation
        {
            // Null when no valid location was loaded.
            get { return _saveLocation; }
            set
            {
                _saveLocation = value;
                // The setter keeps the flag in step: null or "" gives false, any other string
                // gives true.
                HasSaveLocation = !string.IsNullOrEmpty(_saveLocation);
            }
        }

        /// <summary>
        /// Read on each hover to decide whether the Save items are added under both Clinical
        /// Summary entries.
        /// </summary>
        public static bool HasSaveLocation { get; set; }

        /// <summary>
        /// Caches the assembly loaded from embedded bytes, so the resource is read at most once per
        /// process.
        /// </summary>
        private static Assembly _mshtmlAssembly;

        /// <summary>
        /// Initialization and Load
        /// </summary>
        public CCDACtl()
        {
            // Has to run before LoadButtonImage, because btnCCDA is null until InitializeComponent
            // creates it.
            InitializeComponent();

            // Delegate to resolve the Microsoft.mshtml.dll from the embedded resources
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Get a Session object to use for detecting when we get destroyed.
            _session = new CSS_ServerClass().Session;
            _session.RegisterObject(this);

            // Get Patient object to restrict to VE's that are for this patient.
            _patient = _session.FindServiceByProgID("CSS_Patient.Patient") as ICSS_Patient;

            // Get Encounter object to find default encounter.
            _encounter = _session.FindServiceByProgID("CSS_Encounter.Encounter") as ICSS_Encounter;

            // Only a location that exists as a directory right now is accepted; an empty result
            // leaves the static state untouched, which may still hold a value set by an earlier
            // instance.
            var savedLocation = _rpcCall.GetCCDASaveLocation();

            if (!string.IsNullOrEmpty(savedLocation))
            {
                if (Directory.Exists(savedLocation))
                {
                    SaveLocation = savedLocation;
                }
                else
                {
                    // An invalid path only produces a message and does not clear an earlier
                    // SaveLocation.
                    MessageBox.Show("CCDA Save location '" + savedLocation + "' is invalid.");
                }
            }

            UncPath = _rpcCall.BehoCcdUrl(_session);
            // Replaces the designer image when the embedded JPEG is present.
            LoadButtonImage();
        }

        /// <summary>
        /// This handler answers failed lookups for Microsoft.mshtml with the embedded mshtml
        /// bytes, loaded once and reused. It returns null for other names or when the resource is
        /// absent, so normal resolution failure goes on.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only the simple name is compared, so a request that carries a version, culture or
            // public key token still matches.
            if (new AssemblyName(args.Name).Name != "Microsoft.mshtml")
            {
                return null;
            }
            if (_mshtmlAssembly != null)
            {
                return _mshtmlAssembly;
            }
            // The manifest resource name is the default namespace plus the folder path, with dots
            // as separators.
            using (var assemblyStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CALTANIX.Resources.Assemblies.Microsoft.mshtml.dll"))
            {
                if (assemblyStream != null)
                {
                    // The buffer is sized to the full stream length, and the whole image is passed
                    // to Assembly.Load as bytes.
                    var data = new byte[assemblyStream.Length];
                    assemblyStream.Read(data, 0, data.Length);
                    // Stored before it is returned, so later resolve requests take the cached
                    // branch.
                    _mshtmlAssembly = Assembly.Load(data);
                    return _mshtmlAssembly;
                }
            }
            return null;
        }

        /// <summary>
        /// This builds a resource key from the file name by dropping ".dll" and turning dots into
        /// underscores. For example, "CALTANIX.Resources.Assemblies.Microsoft.mshtml.dll" becomes
        /// "CALTANIX_Resources_Assemblies_Microsoft_mshtml".
        /// </summary>
        private Assembly LoadMicrosoftMshtml()
        {
            var resource = "CALTANIX.Resources.Assemblies.Microsoft.mshtml.dll";
            resource = resource.Replace(".dll", "");
            resource = resource.Replace(".", "_");

            // GetObject returns null when the key is absent, and Assembly.Load then throws
            // ArgumentNullException; a value that is not a byte array fails the cast first.
            ResourceManager resource1 = new ResourceManager("CALTANIX.Resources.Assemblies", Assembly.GetExecutingAssembly());
            Byte[] value = (Byte[])resource1.GetObject(resource);

            return Assembly.Load(value);
        }

        private void LoadButtonImage()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The resource name contains a space; GetManifestResourceStream returns null when
            // nothing is embedded under it, and the designer image then stays.
            var imageStream = assembly.GetManifestResourceStream("CALTANIX.Resources.CCDA Button.jpg");
            if (imageStream != null)
            {
                // The stream is left open, which Image.FromStream requires for as long as the
                // image is in use.
                btnCCDA.Image = System.Drawing.Image.FromStream(imageStream);
            }
        }

        #region Contextual Print
        /// <summary>
        /// Runs as the DocumentCompleted handler wired in PrintCcdaDocument, on the UI thread,
        /// after the browser has loaded the temporary file.
        /// </summary>
        private void PrintDocument(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The file path is read from the event's URL before the browser is disposed, so the
            // file that was actually loaded is the one deleted.
            var printPath = e.Url.LocalPath;
            ((WebBrowser)sender).ShowPrintDialog();
            ((WebBrowser)sender).Dispose();
            File.Delete(printPath);
            CurrentPrintJob = "";
        }

        /// <summary>
        /// Sends a document to the printer by way of a temporary HTML file and an off-screen
        /// WebBrowser; the actual print happens later, in PrintDocument.
        /// </summary>
        private void PrintCcdaDocument(string xml)
        {
            var browser = new WebBrowser();
            browser.DocumentCompleted += PrintDocument;

            try
            {
                // GetTempPath returns a path that ends in a separator, so simple concatenation
                // gives "<temp>\<guid>.html"; the new Guid keeps prints started back to back from
                // sharing a file.
                var tempPath = Path.GetTempPath();
                var file = Guid.NewGuid() + ".html";
                tempPath = tempPath + file;
                File.WriteAllText(tempPath, xml);
                System.Threading.Thread.Sleep(50);
                // A file URI built from a local path gives the same path back through
                // Uri.LocalPath in PrintDocument.
                var uri = new Uri(tempPath);
                // Setting Url only starts an asynchronous navigation; DocumentCompleted fires
                // later through the UI message loop, so this method returns before anything is
                // printed.
                browser.Url = uri;
                System.Threading.Thread.Sleep(100);
                // This is set after navigation starts, and PrintDocument clears it. PrintDocument
                // deletes the file its own browser loaded, so each document printed in a row
                // removes its own file.
                CurrentPrintJob = tempPath;
            }
            catch (Exception ex)
            {
                // Failures while writing the file or building the URI are shown and not rethrown.
                MessageBox.Show(ex.Message, "Print CCDA Document");
            }
        }


        #endregion

        #region Context Menu Events
        /// <summary>
        /// The RPC result reports success; a false result gets a message, and success passes
        /// silently.
        /// </summary>
        private void DoNotGenerateSummaryHasActivePhr(object sender, EventArgs eventArgs)
        {
            if (!_rpcCall.DoNotGenerateSummaryPatientHasActivePhr(_session, _patient, _encounter))
            {
                MessageBox.Show("Unable to submit request to not generate summary because Patient has active PHR",
                    "CCDA");
            }
        }

        /// <summary>
        /// Same pattern as the active-PHR handler, but it calls the "patient declines" RPC.
        /// </summary>
        private void DoNotGenerateSummaryPatientDeclines(object sender, EventArgs eventArgs)
        {
            if (!_rpcCall.DoNotGenerateSummaryPatientDeclines(_session, _patient, _encounter))
            {
                MessageBox.Show(
                    "Unable to submit request to not generate summary because Patient declines", "CCDA");
            }
        }

        /// <summary>
        /// Only shows the patient name, the patient handle and the encounter's short date, one per
        /// line, in a message box; it makes no RPC.
        /// </summary>
        private void GenerateClinicalSummaryForOneVisit(object sender, EventArgs eventArgs)
        {
            var patientName = _patient.Name;
            var patientIen = _patient.Handle;
            var visitDate = _encounter.DateTime.ToShortDateString();

            var message = string.Format("Name: {0}\nPatient ID: {1}\nDate: {2}", patientName, patientIen, visitDate);
            MessageBox.Show(message, "CCDA");
        }

        private void GenerateClinicalSummaryForAllVisitsOnOneDate(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// IsReferral alone sets up the picker for the current selected visit; the launcher is
        /// disposed in finally even if the launch throws.
        /// </summary>
        private void GenerateTransitionOfCareForOneVisit(object sender, EventArgs eventArgs)
        {
            var pickVisits = new PickVisits(_session, _patient, _encounter)
            {
                IsReferral = true,
                HelpTopic = @"Generate_Transition_of_Care_for_Current_Selected_Visit.htm"
            };

            var launcher = new CLaunchWindow();
            try
            {
                launcher.LaunchCcdaWindow(
                pickVisits,
                 "GENERATE CCDA for Visits/Referrals",
                 500,
                 560,
                 "SelectVisit",
                 true);
            }
            finally
            {
                if (launcher != null)
                {
                    launcher.Dispose();
                }
            }
        }

        /// <summary>
        /// Differs from the single-visit handler only in adding ReferralsForDateOfService and a
        /// different help topic.
        /// </summary>
        private void GenerateTransitionOfCareForAllVisitsOnOneDate(object sender, EventArgs eventArgs)
        {
            var pickVisits = new PickVisits(_session, _patient, _encounter)
            {
                IsReferral = true,
                ReferralsForDateOfService = true,
                HelpTopic = @"Generate_Transition_of_Care_for_Current_Date_of_Service_Visits.htm"
            };

            var launcher = new CLaunchWindow();
            try
            {
                launcher.LaunchCcdaWindow(
                pickVisits,
                 "GENERATE CCDA for Visits/Referrals",
                 500,
                 560,
                 "SelectVisit",
                 true);
            }
            finally
            {
                if (launcher != null)
                {
                    launcher.Dispose();
                }
            }
        }

        private void GenerateCcdaForMultipleVisits(object sender, EventArgs eventArgs)
        {
            // The visit string is set before the patient check, so it is updated even when the
            // method stops at that check.
            if (_encounter != null)
            {
                Keys.EncounterManagement.CurrentVisitString = _encounter.VisitStr;
            }

            // A handle of 0 is treated as no patient selected.
            if (_patient == null || _patient.Handle == 0)
            {
                MessageBox.Show("Please select a patient.", "CCDA");
                return;
            }

            // GetAllReferrals takes the place of the IsReferral flags used by the Transition of
            // Care handlers.
            var pickVisits = new PickVisits(_session, _patient, _encounter)
            {
                GetAllReferrals = true,
                HelpTopic = @"Generate_CCDA_for_Visits_Referrals.htm"
            };

            var launcher = new CLaunchWindow();
            try
            {
                launcher.LaunchCcdaWindow(
                pickVisits,
                 "GENERATE CCDA for Visits/Referrals",
                 500,
                 560,
                 "SelectVisit",
                 true);
            }
            finally
            {
                if (launcher != null)
                {
                    launcher.Dispose();
                }
            }
        }
        #endregion
        /// <summary>
        /// Events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCCDA_MouseHover(object sender, EventArgs e)
        {
            // Clearing first stops items from piling up, because hover can fire many times on the
            // same menu.
            _cm.MenuItems.Clear();
            // The PHR state is queried on every hover, even when there turns out to be no visit.
            _patientHasActivePhr = _rpcCall.PatientHasActivePHR(_session, _patient);
            // Fetching the encounter again here means later clicks use the session's current
            // encounter rather than the one found in the constructor.
            _encounter = _session.FindServiceByProgID("CSS_Encounter.Encounter") as ICSS_Encounter;

            // Visit-specific items appear only when an encounter has a VisitID; otherwise at most
            // the Visits/Referrals item below is shown.
            if (_encounter != null && _encounter.VisitID != null)
            {
                if (_patientHasActivePhr)
                {
                    _cm.MenuItems.Add("DO NOT GENERATE Summary, Patient has active PHR",
                        DoNotGenerateSummaryHasActivePhr);
                }

                _cm.MenuItems.Add("DO NOT GENERATE Summary, Patient declines", DoNotGenerateSummaryPatientDeclines);

                // The returned items are kept so that the Print, Review/Customize and Save
                // submenus can be attached to them.
                var ccdaOne = _cm.MenuItems.Add("GENERATE 'Clinical Summary'   for current selected visit",
                    GenerateClinicalSummaryForOneVisit);

                var ccdaMany = _cm.MenuItems.Add("GENERATE 'Clinical Summary'   for current date of service visits",
                    GenerateClinicalSummaryForAllVisitsOnOneDate);

                _cm.MenuItems.Add("GENERATE 'Transition of Care' for current selected visit",
                    GenerateTransitionOfCareForOneVisit);

                _cm.MenuItems.Add("GENERATE 'Transition of Care' for current date of service visits",
                    GenerateTransitionOfCareForAllVisitsOnOneDate);


                var ccdaOnePrint = new MenuItem("Print");
                ccdaOnePrint.Click += SubmenuItem_Click;
                var ccdaOneReview = new MenuItem("Review/Customize");
                ccdaOneReview.Click += SubmenuItem_Click;
                var ccdaOneSubmit = new MenuItem("Submit");
                ccdaOneSubmit.Click += SubmenuItem_Click;

                ccdaOne.MenuItems.Add(ccdaOnePrint);
                // Parent is set only by the Add call above, so Name is assigned afterwards;
                // SubmenuItem_Click switches on this Name, which must match its case labels
                // exactly, including the three spaces.
                ccdaOnePrint.Parent.Name = "GENERATE 'Clinical Summary'   for current selected visit";
                ccdaOne.MenuItems.Add(ccdaOneReview);
                ccdaOneReview.Parent.Name = "GENERATE 'Clinical Summary'   for current selected visit";

                // The Save item exists only when a valid save location was loaded when the menu
                // was built.
                if (HasSaveLocation)
                {
                    var ccdaOneSave = new MenuItem("Save") { Visible = true };
                    ccdaOneSave.Click += SubmenuItem_Click;
                    ccdaOne.MenuItems.Add(ccdaOneSave);
                    ccdaOneSave.Parent.Name = "GENERATE 'Clinical Summary'   for current selected visit";
                }

                // Builds the same submenu for the date-of-service entry, tagged with that entry's
                // text.
                var ccdaManyPrint = new MenuItem("Print");
                ccdaManyPrint.Click += SubmenuItem_Click;
                var ccdaManyReview = new MenuItem("Review/Customize");
                ccdaManyReview.Click += SubmenuItem_Click;
                var ccdaManySubmit = new MenuItem("Submit");
                ccdaManySubmit.Click += SubmenuItem_Click;

                ccdaMany.MenuItems.Add(ccdaManyPrint);
                ccdaManyPrint.Parent.Name = "GENERATE 'Clinical Summary'   for current date of service visits";
                ccdaMany.MenuItems.Add(ccdaManyReview);
                ccdaManyReview.Parent.Name = "GENERATE 'Clinical Summary'   for current date of service visits";

                if (HasSaveLocation)
                {
                    var ccdaManySave = new MenuItem("Save") { Visible = true };
                    ccdaManySave.Click += SubmenuItem_Click;
                    ccdaMany.MenuItems.Add(ccdaManySave);
                    ccdaManySave.Parent.Name = "GENERATE 'Clinical Summary'   for current date of service visits";
                }
            }

            // Checked separately from the visit test, so a selected patient without a visit still
            // gets this item.
            if (_patient != null && _patient.Handle != 0)
            {
                _cm.MenuItems.Add("GENERATE CCDA for Visits/Referrals", GenerateCcdaForMultipleVisits);
            }

            // The menu is shown only when it has at least one item, at an offset of 20,20 inside
            // the button.
            if (_cm.MenuItems.Count > 0)
            {
                // Assigning ContextMenu also makes a right-click on the button open the same menu.
                btnCCDA.ContextMenu = _cm;
                _cm.Show(btnCCDA, new Point(20, 20));
            }
        }

        /// <summary>
        /// Handles the Print, Save and Review/Customize items; the worker thread runs while RPCs
        /// execute and is stopped with RequestStop and then Join, which blocks the UI thread until
        /// DoWork returns.
        /// </summary>
        private void SubmenuItem_Click(object sender, EventArgs e)
        {
            var worker = new Worker();
            var demoThread = new System.Threading.Thread(worker.DoWork);
            demoThread.SetApartmentState(System.Threading.ApartmentState.STA);
            // A background thread does not keep the process alive if this control goes away
            // mid-call.
            demoThread.IsBackground = true;
            demoThread.Start();

            // Cleared first, so a missing encounter leaves the string empty instead of keeping an
            // old visit.
            Keys.EncounterManagement.CurrentVisitString = "";
            if (_encounter == null)
            {
                worker.RequestStop();
                demoThread.Join();
                return;
            }
            Keys.EncounterManagement.CurrentVisitString = _encounter.VisitStr;
            try
            {
                var senderMenu = sender as MenuItem;
                if (senderMenu != null)
                {
                    // The parent's Name, set when the menu was built, picks the visit scope, and
                    // the item's Text picks the action.
                    var menuitemname = senderMenu.Parent.Name;
                    switch (menuitemname)
                    {
                        case "GENERATE 'Clinical Summary'   for current selected visit":
                            switch (senderMenu.Text)
                            {
                                case "Print":
                                    {
                                        string xml = _rpcCall.GetSummaryForOneVisit(@"ClinicalSummary",
                                            _encounter.Handle.ToString(CultureInfo.InvariantCulture), _session, _patient);

                                        if (xml.Length == 0)
                                        {
                                            // An empty summary leaves the switch, so the
                                            // worker is stopped below.
                                            break;
                                        }
                                        // The store RPC runs before the print starts, using the
                                        // DocumentId read from the untransformed XML.
                                        _rpcCall.CallStoreSn(_session, _patient, "N", "C", _encounter.Handle.ToString(),
                                            null, new CcdaDocument(xml).DocumentId);
                                        // The transformed text is what PrintCcdaDocument writes
                                        // into the .html file for the browser.
                                        xml = _cxml.TransformXml(xml).Replace("�", " ");
                                        PrintCcdaDocument(xml);
                                    }
                                    break;
                                case "Save":
                                    {
                                        string xml = _rpcCall.GetSummaryForOneVisit(@"ClinicalSummary",
                                            _encounter.Handle.ToString(), _session, _patient);

                                        if (xml.Length == 0)
                                        {
                                            break;
                                        }

                                        // Attributes are removed before saving, and the DocumentId
                                        // passed to SaveXml is read from the cleaned text.
                                        xml = _documentService.RemoveMscidAttributes(xml);
                                        UiHelper.SaveXml(xml, new CcdaDocument(xml).DocumentId);
                                    }
                                    break;
                                case "Review/Customize":
                                    {
                                        if (_encounter != null)
                                        {
                                            worker.RequestStop();
                                            demoThread.Join();
                                            // The worker is stopped before the customization
                                            // screen opens, and the return skips the shared stop
                                            // at the end.
                                            LaunchCcdaCustomizationScreen(
                                            "Generate_Clinical_Summary_for_Current_Selected_Visit.htm");
                                        }
                                    }
                                    return;
                            }
                            break;
                        case "GENERATE 'Clinical Summary'   for current date of service visits":
                            switch (senderMenu.Text)
                            {
                                case "Print":
                                    {
                                        // Fetches all of the patient's visits and keeps those on
                                        // the encounter's calendar date.
                                        var visits = _rpcCall.GetAllVisitsByPatient(_session, _patient);

                                        var currentVisitDate = _encounter.DateTime;
                                        foreach (var visit in visits)
                                        {
                                            // Comparing month, day and year ignores time of day,
                                            // so a visit at 09:30 matches an encounter at 14:00 on
                                            // the same day.
                                            if (visit.Date.Month == currentVisitDate.Date.Month)
                                            {
                                                if (visit.Date.Day == currentVisitDate.Date.Day)
                                                {
                                                    if (visit.Date.Year == currentVisitDate.Date.Year)
                                                    {
                                                        // VisitId selects the summary, while VisitIEN is
                                                        // what the store RPC receives.
                                                        string xml = _rpcCall.GetSummaryForOneVisit(@"ClinicalSummary",
                                                            visit.VisitId, _session, _patient);

                                                        if (xml.Length == 0)
                                                        {
                                                            // A visit with an empty summary is skipped, and the
                                                            // loop goes on to the next visit.
                                                            continue;
                                                        }

                                                        var document = new CcdaDocument(xml);
                                                         _rpcCall.CallStoreSn(_session, _patient, "N", "C", visit.VisitIEN, null, document.DocumentId);
                                                        xml = _cxml.TransformXml(xml).Replace("�", " ");
                                                        // Each matching visit starts its own browser and
                                                        // temporary file, so several prints can be pending
                                                        // at once; CurrentPrintJob keeps only the last path.
                                                        PrintCcdaDocument(xml);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case "Save":
                                    {
                                        var visits = _rpcCall.GetAllVisitsByPatient(_session, _patient);

                                        var currentVisitDate = _encounter.DateTime;
                                        foreach (var visit in visits)
                                        {
                                            if (visit.Date.Month == currentVisitDate.Date.Month)
                                            {
                                                if (visit.Date.Day == currentVisitDate.Date.Day)
                                                {
                                                    if (visit.Date.Year == currentVisitDate.Date.Year)
                                                    {
                                                        string xml = _rpcCall.GetSummaryForOneVisit(@"ClinicalSummary",
                                                            visit.VisitId, _session, _patient);

                                                        if (xml.Length == 0)
                                                        {
                                                            continue;
                                                        }

                                                        xml = _documentService.RemoveMscidAttributes(xml);
                                                        // Each matching visit is saved as its own document.
                                                        UiHelper.SaveXml(xml, new CcdaDocument(xml).DocumentId);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case "Review/Customize":
                                    {
                                        var visits = _rpcCall.GetAllVisitsByPatient(_session, _patient);

                                        var currentVisitDate = _encounter.DateTime;
                                        // Filters the list in place; after RemoveAt the index goes
                                        // back by one so that the item which slid down is checked.
                                        // For [A same day, B other day, C same day]: i=0 keeps A,
                                        // i=1 removes B and steps back to 0, the loop moves to 1,
                                        // which is now C and is kept, giving [A, C].
                                        for (var i = 0; i < visits.Count; i++)
                                        {
                                            if (visits[i].Date.Month == currentVisitDate.Date.Month)
                                            {
                                                if (visits[i].Date.Day == currentVisitDate.Date.Day)
                                                {
                                                    if (visits[i].Date.Year == currentVisitDate.Date.Year)
                                                    {
                                                        continue;
                                                    }
                                                }
                                            }
                                            visits.RemoveAt(i);
                                            i--;
                                        }
                                        // The worker is stopped before the two message boxes, and
                                        // the method returns without reaching the shared stop.
                                        if(visits.Count == 0)
                                        {
                                            worker.RequestStop();
                                            demoThread.Join();
                                            var m1 = string.Format("There are no Visits or Referrals for {0} \non selected visit date {1} ", _patient.Name, currentVisitDate.ToShortDateString());
                                            MessageBox.Show(m1, "CCDA");
                                            var m2 = "Visit is outside of the allowable range.  Allowable range is set in BEHOENCX SEARCH RANGE START";
                                            MessageBox.Show(m2, "CCDA");
                                            return;
                                        }
                                        // The summary is built from the first matching visit only,
                                        // while the window receives the whole filtered list.
                                        string xml = _rpcCall.GetSummaryForOneVisit(@"ClinicalSummary",
                                            visits[0].VisitId, _session, _patient);

                                        if (xml.Length == 0)
                                        {
                                            // Leaves both switches and reaches the shared stop at
                                            // the end.
                                            break;
                                        }
                                        var tTitle = "CCDA - Clinical Summary";
                                        worker.RequestStop();
                                        demoThread.Join();
                                        LaunchCcdaCustomizationWindow(xml, visits, tTitle);
                                    }
                                    return;
                            }
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are shown, and execution then falls through to the shared stop, so
                // the worker still ends.
                MessageBox.Show(exception.Message, "Sub MenuItem Click");
            }

            worker.RequestStop();
            demoThread.Join();
        }

        /// <summary>
        /// Opens the Clinical Summary editor for a list of visits with the XML already fetched; the
        /// launcher is disposed in finally.
        /// </summary>
        private void LaunchCcdaCustomizationWindow(string xml, List<VisitViewModel> visits, string tTitle)
        {
            var editor = new CCDACustomization(_session, _patient)
            {
                XmlContents = xml,
                SelectedVisits = visits,
                CcdaDocumentType = "ClinicalSummary",
                CurrentSelectedSection = "",
                HelpTopic = "Generate_Clinical_Summary_for_Current_Date_of_Service_Visits.htm"
            };

            var launcher = new CLaunchWindow();
            try
            {
                launcher.LaunchCcdaWindow(
                editor,
                 tTitle,
                 600,
                 1000,
                 "HealthSummary",
                 true);
            }
            finally
            {
                if (launcher != null)
                {
                    launcher.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs its own worker, separate from the one SubmenuItem_Click stopped before calling
        /// here, so only one runs at a time.
        /// </summary>
        private void LaunchCcdaCustomizationScreen(string helpTopic)
        {
            var worker = new Worker();
            var demoThread = new System.Threading.Thread(worker.DoWork);
            demoThread.SetApartmentState(System.Threading.ApartmentState.STA);
            demoThread.IsBackground = true;
            demoThread.Start();
            var type = "ClinicalSummary";
            // The visit id is the fourth ';'-separated field: "a;b;c;123" gives "123"; fewer than
            // four fields throws IndexOutOfRangeException, which the caller's catch shows.
            var splitString = _encounter.VisitStr.Split(new char[] { ';' });
            var trimmedSplitString = splitString[3];
            var s = _rpcCall.GetSummaryForOneVisit(type, trimmedSplitString, _session, _patient);

            if (s.Length == 0)
            {
                // This method's worker is stopped before returning.
                worker.RequestStop();
                demoThread.Join();
                return;
            }
            var title = "CCDA - Clinical Summary";
            _visitViewModel = new List<VisitViewModel>();
            // Wraps the current encounter as a single visit; VisitString and VisitDescriptor both
            // take VisitStr.
            VisitViewModel visit = new VisitViewModel()
            {
                Date = _encounter.DateTime,
                Location = _encounter.LocationName,
                Status = _encounter.Location.ToString(CultureInfo.InvariantCulture),
                VisitString = _encounter.VisitStr,
                VisitDescriptor = _encounter.VisitStr
            };
            _visitViewModel.Add(visit);
            var editor = new CCDACustomization(_session, _patient)
            {
                XmlContents = s,
                SelectedVisits = _visitViewModel,
                CcdaDocumentType = type,
                CurrentSelectedSection = "",
                HelpTopic = helpTopic,
            };
            // Stopped after the editor is built and before the window opens.
            worker.RequestStop();
            demoThread.Join();

            var launcher = new CLaunchWindow();
            try
            {
                launcher.LaunchCcdaWindow(
                editor,
                 title,
                 600,
                 1000,
                 "HealthSummary",
                 true);


            }
            finally
            {
                if (launcher != null)
                {
                    launcher.Dispose();
                }
            }
        }

        private void CCDACtl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CcdaHelp.ShowHelp("");
        }

        #region Unused methods
        /// <summary>
        /// Any empty sFunctionKey makes IsEnabled true, and any empty sDisableParam makes
        /// DisabledForUser true and DisabledForClass false, whatever the RPC reply is.
        /// </summary>
        private static SecurityKeys CheckSecurity(string sDisableParam = "", string sFunctionKey = "")
        {
            var o_ret = new SecurityKeys();
            // The request joins three fixed key names and the function key with '|', then adds the
            // disable parameter after '^'.
            var s_args = @"PROVIDER|BGOZ CAC|BGOZ VIEW ONLY|" + sFunctionKey + "^" + sDisableParam;
            s_args = VCInit.CallRPCStr("BGOUTL CHKSEC", s_args);

            // The reply is split on '^': the first part carries '|'-separated key flags and the
            // second part '~'-separated button flags.
            string s_keysresult = s_args.Piece("^", 1);
            string s_buttonresult = s_args.Piece("^", 2);

            // Get individual keys
            o_ret.IsProvider = s_keysresult.Piece("|", 1) == "1";
            o_ret.IsCAC = s_keysresult.Piece("|", 2) == "1";
            o_ret.IsViewOnly = s_keysresult.Piece("|", 3) == "1";
            o_ret.IsEnabled = s_keysresult.Piece("|", 4) == "1" || String.IsNullOrEmpty(sFunctionKey);

            // Get button disablement tags
            o_ret.DisabledForUser = s_buttonresult.Piece("~", 1) == "1" || String.IsNullOrEmpty(sDisableParam);
            o_ret.DisabledForClass = !String.IsNullOrEmpty(s_buttonresult.Piece("~", 2)) && !String.IsNullOrEmpty(sDisableParam);

            return o_ret;
        }

        /// <summary>
        /// Gives "CCDA_&lt;patientIEN&gt;_&lt;yyyyMMddHHmmss&gt;_&lt;ccdaNum&gt;.xml".
        /// </summary>
        public static string CCDAFileName(string patientIEN, DateTime dt, string ccdaNum)
        {
            return "CCDA_" + patientIEN + "_" + SortDateTime(dt) + "_" + ccdaNum + ".xml";
        }
        private static string SortDateTime(DateTime dt)
        {
            // The format is fixed width, uses a 24-hour clock and puts the most significant field
            // first, so sorting the strings also sorts them in time order.
            return dt.ToString("yyyyMMddHHmmss");
        }

        #endregion
        #region ICSS_EncounterEvents Members

        // Pending is called when this visit's form is active and another visit has
        // been selected.  Ask user and return an error string if form should not close.
        public string Pending(bool silent)
        {
            return null;
        }

        // Committed is called when another form, perhaps of the same type has been
        // loaded.  Dispose and release any encounter resources.
        public void Committed()
        {
            // Copying to a local first means a handler removed on another thread between the check
            // and the call cannot leave a null to invoke.
            var handler = _visitChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        // Canceled is called if this form is reactivated after another visit form is
        // moved to the foreground.  Nothing to do since this form did not change.
        public void Canceled()
        {
        }
        #endregion

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            // COM references are released whatever the value of disposing is; IsComObject guards
            // ReleaseComObject, which throws for objects that are not COM objects.
            if (_session != null)
            {
                if (Marshal.IsComObject(_session)) Marshal.ReleaseComObject(_session);
                _session = null;
            }

            if (_encounter != null)
            {
                if (Marshal.IsComObject(_encounter)) Marshal.ReleaseComObject(_encounter);
                _encounter = null;
            }

            if (_patient != null)
            {
                if (Marshal.IsComObject(_patient)) Marshal.ReleaseComObject(_patient);
            }

            // Managed components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
            // Forces a full garbage collection on every Dispose call, after the base class has
            // disposed.
            GC.Collect();
            FENLEVEL.VC.Common.VCInit.ReleaseAll();

        }
        #endregion

        /// <summary>
        /// Control designer generated
        /// </summary>
        #region Code generated by the Microsoft Windows Control Designer
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CCDACtl));
            this.btnCCDA = new Button();
            this.SuspendLayout();
            // 
            // btnCCDA
            // 
            this.btnCCDA.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right));
            this.btnCCDA.BackColor = Color.Transparent;
            this.btnCCDA.BackgroundImageLayout = ImageLayout.Center;
            this.btnCCDA.FlatAppearance.BorderSize = 0;
            this.btnCCDA.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnCCDA.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnCCDA.FlatStyle = FlatStyle.Flat;
            this.btnCCDA.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 
            ((byte)(0)));
            this.btnCCDA.ForeColor = Color.Black;
            this.btnCCDA.Image = ((Image)(resources.GetObject("btnCCDA.Image")));
            this.btnCCDA.Location = new Point(3, 3);
            this.btnCCDA.Margin = new Padding(0);
            this.btnCCDA.Name = "btnCCDA";
            this.btnCCDA.Size = new Size(50, 50);
            this.btnCCDA.TabIndex = 0;
            this.btnCCDA.UseVisualStyleBackColor = false;
            this.btnCCDA.MouseHover += new EventHandler(this.btnCCDA_MouseHover);
            // 
            // CCDACtl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.BackColor = SystemColors.ControlLight;
            this.Controls.Add(this.btnCCDA);
            this.HelpFile = "CALTANIX.chm";
            this.Name = "CCDACtl";
            this.Size = new Size(56, 56);
            this.HelpRequested += new HelpEventHandler(this.CCDACtl_HelpRequested);
            this.ResumeLayout(false);

        }
        #endregion
        #pragma warning disable 169
        #pragma warning restore 169
        /// <summary>
        /// Filled by CheckSecurity from the reply of a security RPC.
        /// </summary>
        private struct SecurityKeys
        {
            public bool IsProvider;
            public bool IsCAC;
            public bool IsViewOnly;
            public bool IsEnabled;          // True if not disabled by function call
            public bool DisabledForUser;    // True if not disabled by class of user
            public bool DisabledForClass;   // True if not disabled by user class membership
        };

    }
}
