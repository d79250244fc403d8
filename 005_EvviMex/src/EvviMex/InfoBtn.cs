/*
 * Answers the host session's INFOBUTTON event by turning the event stub into a web link and
 * opening it. EventCallback first refreshes the cached account number and search-site list over
 * RPC, at most every 30 minutes. It then asks URLBuilder for a URL, and BuildURI copies the
 * builder's type, code, name, trace text and flags into public fields that EventCallback reads
 * next. With a URL, OpenLink logs it, runs the default browser and waits for it to exit, then may
 * fire INFOBUTTON.CLOSE. Without one, a WebSearch dialog opens on the looked-up name.
 */
using System;
using SELNONEX;
using CSS_Patient;
using FENLEVEL.VC.Common;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace EvviMex
{
    /// <summary>
    /// The fixed Guid gives the COM class a stable identity, and AutoDual exposes its public
    /// members to COM clients through a generated dual interface.
    /// </summary>
    [Guid("13952E19-6A75-4bda-8526-4B3B2A38A33A")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class InfoBtnSvc : ICSS_SessionEvents
    {
        /// <summary>
        /// BuildURI sets these from URLBuilder, and EventCallback reads them to compose the close
        /// notification, so they hold only the latest event's values.
        /// </summary>
        public string m_sType, m_sCode, m_sName, m_sTraceLogText;
        public bool m_bNotifyInfoClose, m_bLab;
        public string m_gSiteId;
        private string m_gUserId;
        /// <summary>
        /// Only the "INFO_BUTTON" key is written here, and the whole map is handed to
        /// URLBuilder.BuildURL.
        /// </summary>
        private Dictionary<string, string> ButtonAccountNumbers;
        /// <summary>
        /// Null means never loaded, which forces a refresh on the first event.
        /// </summary>
        private DateTime? m_dLastUpdated = null;
        /// <summary>
        /// Stays null until the first successful refresh, and WebSearch receives it as it is.
        /// </summary>
        private WebSearch.TSite[] Sites = null;

        public ICSS_Session m_gSession = null;
        public Patient m_gPatient = null;

        /// <summary>
        /// Readies the service as the host creates it: the account numbers the links are built with
        /// and the user (CSS_User) they are built for. The host sets m_gSession and m_gSiteId.
        /// </summary>
        public InfoBtnSvc()
        {
            ButtonAccountNumbers = new Dictionary<string, string>();
            try
            {
                // If this fails, an error is shown and m_gUserId stays null, but construction
                // still completes.
                m_gUserId = VCInit.VCUser().Handle.ToString();
            }
            catch (Exception)
            {
                Utility.ShowError(Keys.ErrorMessages.SiteUserError, Keys.DialogCaptions.ErrorBoxCaption);
            }
        }

        #region ICSS_SessionEvents Members
        public void Dispose()
        {
            m_gSession = null;
            VCInit.ReleaseAll();
        }

        public void EventCallback(string EventType, string EventStub)
        {
            string sUrl = "";
            string notifyInfo = "";

            // Reset for each event so a name or flag left from an earlier event is not reused when
            // the stub is empty or yields no URL.
            m_bNotifyInfoClose = false;
            m_sName = "";

            switch (EventType)
            {
                case "INFOBUTTON":
                    // Runs before BuildURI so the account number it needs is loaded.
                    ReadDatabaseValues();
                    if (!String.IsNullOrEmpty(EventStub))
                        sUrl = BuildURI(EventStub);

                    //If Notify Info Close was returned true and user has a visit
                    //  then notify users of info viewed.
                    if (m_bNotifyInfoClose)
                    {
                        if (HasVisit())
                        {
                            if (m_bLab)
                            {
                                notifyInfo = "TYPE=" + m_sType + "^NAME=Laboratory-Literature";
                            }
                            else
                            {
                                // Each part is added only when non-empty. For example, code "123",
                                // type "" and name "X" give "CODE=123^NAME=X".
                                notifyInfo = (m_sCode != "" ? "CODE=" + m_sCode + "^" : "") +
                                            (m_sType != "" ? "TYPE=" + m_sType + "^" : "") +
                                            (m_sName != "" ? "NAME=" + m_sName : "");
                            }
                        }
                        m_bNotifyInfoClose = false;
                        m_bLab = false;
                    }

                    // An empty stub or an empty builder result leads to the search dialog instead
                    // of a browser.
                    if (String.IsNullOrEmpty(sUrl))
                    {
                        ShowWebSearch(m_sName);
                    }
                    else
                    {
                        OpenLink(sUrl, notifyInfo);
                    }
                    break;
            }
        }

        /// <summary>
        /// Both RPC callbacks are empty handlers that the interface requires.
        /// </summary>
        public void RPCCallback(int Handle, string Data)
        {
        }

        public void RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
        {
        }
        #endregion

        private void ReadDatabaseValues()
        {
            // For example, last loaded at 10:00, an event at 10:31 refreshes (31 > 30), but one at
            // exactly 10:30 does not.
            bool bUpdate = !m_dLastUpdated.HasValue;
            if (!bUpdate)
                bUpdate = ((DateTime.Now - m_dLastUpdated.Value).TotalMinutes > 30);

            // With no session the timestamp is not set, so the next event tries again.
            if (bUpdate && m_gSession != null)
            {
                string sResult;
                sResult = m_gSession.CallRPCStr("CIAVMRPC GETPAR", new object[] { "CALRENOR INFO BTN ACCOUNT ID" });
                // An empty reply keeps the previously stored account number.
                if (!String.IsNullOrEmpty(sResult))
                {
                    if (ButtonAccountNumbers.ContainsKey("INFO_BUTTON"))
                        ButtonAccountNumbers["INFO_BUTTON"] = sResult;
                    else
                        ButtonAccountNumbers.Add("INFO_BUTTON", sResult);
                }

                string sDefault = m_gSession.CallRPCStr("BEHWEB DEFSURL", "");
                string sValue = m_gSession.CallRPCList("BEHWEB GETSITES", "");
                System.Collections.ArrayList aTmp = new System.Collections.ArrayList();
                Utility.CommaTextToList(sValue, aTmp);
                // The array is sized to every entry, blank ones included, and blanks are skipped
                // without advancing i, so slots past the last filled one keep their default value.
                Array.Resize<WebSearch.TSite>(ref Sites, aTmp.Count);
                int i = 0;
                foreach (string sSite in aTmp)
                {
                    if (sSite != "")
                    {
                        // Each entry is caret-delimited: piece 1 is the name, 2 the numeric IEN
                        // and 3 the URL. A non-numeric IEN makes Convert.ToInt16 throw before
                        // m_dLastUpdated is set.
                        Sites[i].IEN = Convert.ToInt16(sSite.Piece(MFunctions.U, 2));
                        Sites[i].Name = sSite.Piece(MFunctions.U);
                        Sites[i].URL = sSite.Piece(MFunctions.U, 3);
                        Sites[i].IsDefault = sSite.Contains(sDefault);
                        i++;
                    }
                }
                m_dLastUpdated = DateTime.Now;
            }
        }

        /// <summary>
        /// Callers read m_sType, m_sCode, m_sName, m_sTraceLogText, m_bNotifyInfoClose and m_bLab
        /// only after this call.
        /// </summary>
        public string BuildURI(string lkupData)
        {
            URLBuilder gTmp = new URLBuilder(lkupData, m_gSiteId, m_gUserId);
            String sUrl = gTmp.BuildURL(ButtonAccountNumbers);
            m_sType = gTmp.Type;
            m_sCode = gTmp.Code;
            m_sName = gTmp.Name;
            m_sTraceLogText = gTmp.TraceLogText;
            m_bNotifyInfoClose = gTmp.NotifyInfoClose;
            m_bLab = gTmp.IsLab;

            return sUrl;
        }

        public void OpenLink(string sUrl, string notifyInfo)
        {
            try
            {
                //Log viewing of link in session trace log
                if(m_gSession != null)
                {
                    // TraceBegin returns a handle that ties the two TraceAdd lines and TraceEnd
                    // into one trace entry.
                    int i = m_gSession.TraceBegin("STATUS", "URL");
                    m_gSession.TraceAdd(i, m_sTraceLogText, true);
                    m_gSession.TraceAdd(i, sUrl, false);
                    m_gSession.TraceEnd(i);
                }

                //Accessing Web Site
                Process p = new Process();
                string sDefaultBrowser = GetSystemDefaultBrowser();
                p = System.Diagnostics.Process.Start(sDefaultBrowser, sUrl);

                const int SLEEP_TIMER = 1000;
                // Polls once a second until the browser process ends. This blocks the calling
                // thread, so the close event fires only afterwards.
                while (!p.HasExited)
                {
                    p.Refresh();
                    Thread.Sleep(SLEEP_TIMER);
                }

                // notifyInfo is non-empty only when the builder asked for a close notice and
                // HasVisit confirmed a visit.
                if (notifyInfo != "")
                {
                    m_gSession.EventFireLocal("INFOBUTTON.CLOSE", notifyInfo);
                }
            }
            catch
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Reads the HTTP open command from HKEY_CLASSES_ROOT. On any exception it returns an
        /// "ERROR:" message string instead of a path.
        /// </summary>
        internal static string GetSystemDefaultBrowser()
        {
            string browser = string.Empty;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);

                //trim off quotes
                browser = key.GetValue(null).ToString().ToLower().Replace("" + (char)34, "");
                // For example, "C:\App\browser.exe" -- "%1" becomes c:\app\browser.exe -- %1, and
                // cutting after the last ".exe" leaves c:\app\browser.exe.
                if (!browser.EndsWith("exe"))
                {
                    //get rid of everything after the ".exe"
                    browser = browser.Substring(0, browser.LastIndexOf(".exe") + 4);
                }
            }
            catch (Exception ex)
            {
                browser = string.Format("ERROR: An exception of type: {0} occurred in method: {1} in the following module: {2}",
                    ex.GetType(),
                    ex.TargetSite,
                    typeof(InfoBtnSvc));
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return browser;
        }

        /// <summary>
        /// Returns true when the shorter string is a prefix of the longer one, swapping the
        /// arguments so first is the shorter. "abc" and "abcd" match, but "abd" and "abcd" do not.
        /// </summary>
        private bool PartialMatch(string first, string second)
        {
            if (first.Length > second.Length)
                return PartialMatch(second, first);

            bool m = true;
            for (int p = 0; (p < first.Length) & m; p++)
                if (first[p] != second[p])
                    m = false;
            return m;
        }

        /// <summary>
        /// Returns true only when the Encounter service prepares a visit. Without the service it
        /// returns false without prompting.
        /// </summary>
        private bool HasVisit()
        {
            bool bActiveVisit = false;
            bool bIgnore = false;
            CSS_Encounter.ICSS_Encounter gEncounter = null;

            try
            {
                if (m_gSession != null)
                    gEncounter = m_gSession.FindServiceByProgID("CSS_Encounter.Encounter") as CSS_Encounter.ICSS_Encounter;
            }
            catch (Exception ex)
            {
                Utility.ShowError(String.Format("Unable to load the Encounter Service.\r{0}", ex.Message), "Info Button Service Error");
            }

            if (gEncounter != null)
            {
                // Each pass retries Prepare with the selected-visit flags. On failure the user is
                // asked: No stops the loop, while Yes opens the edit form, and a result other than
                // true also stops it. An exception in the prompt leaves bIgnore unchanged, so the
                // loop asks again.
                while (!bIgnore)
                {
                    bActiveVisit = gEncounter.Prepare(CSS_Encounter.TxOptionFlags.txoVRPCWriteBack | //= 4
                                                        CSS_Encounter.TxOptionFlags.txoUseSelected | //= 8
                                                        CSS_Encounter.TxOptionFlags.txoAllowImpliedUse); // = 32
                    if (bActiveVisit) break;
                    try
                    {
                        bIgnore = (System.Windows.Forms.MessageBox.Show(
                          "An active visit has not been selected.\n" +
                          "An active visit is required to update Patient Education Records.\n" +
                          "Do you wish to select an active visit?",
                          "Active Visit Not Selected",
                          System.Windows.Forms.MessageBoxButtons.YesNo,
                          System.Windows.Forms.MessageBoxIcon.Question) ==
                      System.Windows.Forms.DialogResult.No);

                        if (!bIgnore)
                            bIgnore = (gEncounter.Prepare(CSS_Encounter.TxOptionFlags.txoEditForm) != true);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowError(ex.Message, "Select Visit Error");
                    }
                }
            }
            return bActiveVisit;
        }

        /// <summary>
        /// Sites can still be null here if no refresh has succeeded.
        /// </summary>
        private void ShowWebSearch(string searchText = "")
        {
            WebSearch gForm = new WebSearch(this.Sites, searchText);
            gForm.ShowDialog();
        }
    }

    /// <summary>
    /// Holds a group index, a concept index and a match count that starts at zero.
    /// </summary>
    public class matchRecType
    {
        public int GrpIndex;
        public int CnpIndex;
        public int Matches;
        public matchRecType(int grp, int cnp)
        {
            GrpIndex = grp;
            CnpIndex = cnp;
            Matches = 0;
        }
    }
}
