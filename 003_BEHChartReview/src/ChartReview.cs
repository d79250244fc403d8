/*
 * Shows a three-button review strip for the Problem List, Adverse Reactions and Medications
 * domains, and records review actions for each through RPC calls and the extended-signature
 * service. At construction the form reads the domain-action catalog, subscribes to session events
 * and paints the buttons from the server's current review state. A user action or a CHARTREVIEW
 * event goes through ProcessAction, which fills a slot in the ActionInfo grid and, for Reviewed
 * and No Active, adds a signature item keyed by the catalog index. When a SIGN event reports that
 * item signed, StoreEntry saves the slot and GetPAM repaints the domain from the server. The
 * ActionInfo grid, HasActiveData and DomainActions are shared state that every path reads and
 * writes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using Application = System.Windows.Forms.Application;
using HelpEventArgs = System.Windows.Forms.HelpEventArgs;
using MessageBox = System.Windows.Forms.MessageBox;
using Button = System.Windows.Forms.Button;

namespace BEHChartReview
{
    /// <summary>
    /// Hosts the review buttons and also receives session events (CHARTREVIEW, SIGN, CONTEXT,
    /// REFRESH) and encounter events (Canceled, Committed, Pending).
    /// </summary>
    [System.Runtime.InteropServices.Guid("CED564CE-246A-4194-BBE3-7DED40244952")]
    public class ChartReview : FENLEVEL.VC.ActiveForms.TvcBaseForm, SELNONEX.ICSS_SessionEvents, CSS_Encounter.ICSS_EncounterEvents
    {
        private ContextMenuStrip popupMenu;
        private ToolStripMenuItem NoActive;
        private Panel pnl;
        private Button btnME;
        private Label lblPL;
        private Label lblME;
        private Button btnAR;
        private Label lblAR;
        public Button btnPL;
        private ToolStripMenuItem Reviewed;
        private Label ID;
        private ToolTip toolTip2;
        private ToolTip toolTip1;
        public HelpProvider helpProvider1;

        // Defines for the domains and actions within domains.
        private const int PROBLEMLIST   = 0;
        /// <summary>
        /// Domain indices; they are the first index of ActionInfo and HasActiveData, and the value
        /// stored in each domain button's Tag.
        /// </summary>
        private const int ADVERSREACT   = 1;
        private const int MEDICATIONS   = 2;
        private const int UNK           = -1;
        /// <summary>
        /// Action indices, the second index of ActionInfo; they equal the matching DomainState
        /// values (0, 1, 2), so GetPAM can cast a state straight to an index.
        /// </summary>
        private const int REVIEWD       = 0;
        private const int UPDATED       = 1;
        private const int NOACTIV       = 2;
        
        /// <summary>
        /// Review state of one domain action; RsNeedsReview (3) has no ActionInfo column and only
        /// drives the yellow button look.
        /// </summary>
        public enum DomainState
        {
            RsNotSet = -1,
            RsReviewed = 0,
            RsUpdated = 1,
            RsNoActive = 2,
            RsNeedsReview = 3,
        }


        /// <summary>
        /// Everything needed to store one domain action through StoreEntry, plus its display state.
        /// </summary>
        public class DomainActionInfo
        {
            public int ProviderIEN;
            public int PatientIEN;
            public string EventDT;
            public string VisitStr;
            public int VFileIEN;
            /// <summary>
            /// Catalog index used as the signature item id; 0 means no item is registered, so
            /// nothing is removed before a new one is added.
            /// </summary>
            public int ESigID;
            public DomainState State = DomainState.RsNotSet;
            /// <summary>
            /// False between ProcessAction and a successful StoreEntry; unsaved actions show in
            /// brackets on the button.
            /// </summary>
            public bool StatusSaved = true;
        }

        /// <summary>
        /// Grid of 3 domains by 3 actions; every slot is created in the constructor before any
        /// method indexes it.
        /// </summary>
        public readonly DomainActionInfo[,] ActionInfo = new DomainActionInfo[3,3];

        /// <summary>
        /// Button the pointer last entered; the popup menu handlers read its Tag to know which
        /// domain to act on.
        /// </summary>
        public Button CurBtn = new Button();

        // Class structure containing Domain actions.
        public class DomainAction
        {
            /// <summary>
            /// Catalog wording of the action; its first letter and third word are parsed again when
            /// a SIGN event arrives.
            /// </summary>
            public string Text;
            public DomainState State;
        }

        // Esignature variables
        // *************************************************************************************************
        public const int ESIGTYPE = 100;
        /// <summary>
        /// Per domain, whether the server reports active data; it picks which popup item (Reviewed
        /// or No Active) is enabled.
        /// </summary>
        public readonly bool[] HasActiveData = new bool[3];

       // Create the Extended Signature Object.
        public readonly BEHESigService.ESigService ESig = new BEHESigService.ESigServiceClass();

        /// <summary>
        /// Replaced in the constructor by the catalog from ReadDomainActions, so the initial
        /// 20-slot array does not survive construction.
        /// </summary>
        public readonly DomainAction[] DomainActions = new DomainAction[20];
        // *************************************************************************************************

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChartReview()
        {
            // Must run first: every control field used below is created here.
            InitializeComponent();

            HelpFile = "BEHChartReview.chm";

            BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
            pnl.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
		    
		    // Constructor
			try
			{
                // Initialize the Domain Actions object Array.
                btnPL.Tag = PROBLEMLIST;
                // The int Tag set just above replaces the designer's string Tag, which matters
                // because SetButtonState unboxes Tag with (int) and would throw on a string; the
                // slots must exist before RefreshButtons, since InitState writes into them.
                ActionInfo.SetValue(new DomainActionInfo(), PROBLEMLIST, REVIEWD);
                ActionInfo.SetValue(new DomainActionInfo(), PROBLEMLIST, UPDATED);
                ActionInfo.SetValue(new DomainActionInfo(), PROBLEMLIST, NOACTIV);

                btnAR.Tag = ADVERSREACT;
                ActionInfo.SetValue(new DomainActionInfo(), ADVERSREACT, REVIEWD);
                ActionInfo.SetValue(new DomainActionInfo(), ADVERSREACT, UPDATED);
                ActionInfo.SetValue(new DomainActionInfo(), ADVERSREACT, NOACTIV);

                btnME.Tag = MEDICATIONS;
                ActionInfo.SetValue(new DomainActionInfo(), MEDICATIONS, REVIEWD);
                ActionInfo.SetValue(new DomainActionInfo(), MEDICATIONS, UPDATED);
                ActionInfo.SetValue(new DomainActionInfo(), MEDICATIONS, NOACTIV);

                // Until the server answers, every domain counts as having no active data.
                HasActiveData[PROBLEMLIST]   = false;
                HasActiveData[ADVERSREACT]   = false;
                HasActiveData[MEDICATIONS]    = false;

                // Register to get Chart Review events
                VCInit.VCSession().EventSubscribe("CHARTREVIEW", this);
                // Register to get e-sig events
                VCInit.VCSession().EventSubscribe("SIGN", this);
                // register to get the Session Events
                VCInit.VCSession().EventSubscribe("CONTEXT", this);
                // register to get the Context refresh Events
                VCInit.VCSession().EventSubscribe("REFRESH", this);
                
                // Register Esignatures.
                ESig.RegisterGroup("Chart Review");
                // The signature group and type must be registered before ProcessAction adds items
                // under ESIGTYPE.
                ESig.RegisterType(ESIGTYPE, "Chart Review");

                // The catalog must be loaded before RefreshButtons, because GetPAM maps server
                // action text to states through FindActionState, which searches DomainActions.
                ReadDomainActions(out DomainActions);

                // Clears all three buttons, then fills them from the server.
                RefreshButtons();
			}
			catch (Exception e)
			{
  				// A failure anywhere above only shows a message; the form still constructs,
  				// possibly with no subscriptions or catalog.
  				MessageBox.Show("Startup error: " + e.Message, "ChartReview Constructor Error");
			}        
        }

        // ICSS_SessionEvents implementation for the chart review events
        // *************************************************************************************************

        void SELNONEX.ICSS_SessionEvents.EventCallback(string eventType, string eventStub)
        {
            // Events are ignored until an encounter is prepared, so no action is recorded without
            // a visit.
            if (!VCInit.VCEncounter().Prepared) return;

            // CHARTREVIEW    no data for store only
            // ===========
            // A$A$AAA^BBB$$$$
            if (eventType == "CHARTREVIEW")
            {
                char domain, action; // A, R, U  P, M, A
                bool hasActiveData;

                // The stub is '^'-separated: piece 1 gives the domain letter, piece 2 the action
                // letter, piece 3 the visit string and piece 6 the active-data flag.
                domain = MFunctions.Piece(eventStub, "^", 1)[0];
                action = MFunctions.Piece(eventStub, "^", 2)[0];
                // Active data is true for any piece-6 value except "1".
                hasActiveData = MFunctions.Piece(eventStub, "^", 6) != "1";

                // Unknown domain letters fall through with no action recorded.
                switch (domain)
                {
                    case 'P':
                        ProcessAction(btnPL, PROBLEMLIST, action, MFunctions.Piece(eventStub, "^", 3), hasActiveData);
                        break;
                    case 'A':
                        ProcessAction(btnAR, ADVERSREACT, action, MFunctions.Piece(eventStub, "^", 3), hasActiveData);
                        break;
                    case 'M':
                        ProcessAction(btnME, MEDICATIONS, action, MFunctions.Piece(eventStub, "^", 3), hasActiveData);
                        break;
                }
                // Re-reads the active-data flag of the event's domain from the server, overwriting
                // the value used above.
                GetActiveDataState(domain);
            }
            else if (eventType == "REFRESH")
            {
                // A refresh only re-reads active-data flags for all three domains; button states
                // are left as they are.
                GetActiveDataState('P');
                GetActiveDataState('A');
                GetActiveDataState('M');
            }
                // SIGN|XXXXX|SIGN + 1^x|signed^state^status^verifier^verify stats^note^...
            // *********************************
            else if (eventType.Substring(0, 4) == "SIGN")
            {
                // Only a Signed notification goes on; any other signature state returns without
                // storing.
                if (Convert.ToInt16(MFunctions.Piece(eventStub, "^", 3)) != Convert.ToInt16(BEHESigService.TxSignState.Signed)) return;

                int id;
                // Piece 1 is the signature item id, which ProcessAction set to the DomainActions
                // index.
                if (!int.TryParse(MFunctions.Piece(eventStub, "^", 1), out id)) return;

                // The catalog text gives the domain from its first letter and the action from its
                // third word, e.g. "PROBLEM LIST REVIEWED" gives 'P' and 'R'.
                char domain = DomainActions[id].Text[0];
                char action = MFunctions.Piece(DomainActions[id].Text, " ", 3)[0];
                // "NO ACTIVE ..." texts start with 'N', so the third word names the domain
                // instead: "NO ACTIVE MEDICATIONS" gives domain 'M' and action 'N'.
                if (domain == 'N')
                {
                    domain = MFunctions.Piece(DomainActions[id].Text, " ", 3)[0];
                    action = 'N';
                }
                // Letters map to grid indices; any other letter leaves UNK and the event is
                // dropped.
                int domainType = UNK;
                    
                if (domain == 'P') domainType = PROBLEMLIST;
                if (domain == 'A') domainType = ADVERSREACT;
                if (domain == 'M') domainType = MEDICATIONS;
                
                if (domainType == UNK) return;

                int actionType = UNK;
                    
                if (action == 'R') actionType = REVIEWD;
                if (action == 'U') actionType = UPDATED;
                if (action == 'N') actionType = NOACTIV;
 
                if (actionType == UNK) return;

                // The signature item is removed and the domain repainted from the server only
                // after a successful store; on failure both are left in place.
                if (StoreEntry(domainType, actionType))
                {
                    // Remove the Database object.
                    ESig.Remove(ESIGTYPE, id.ToString());

                    // Re-reading one domain replaces the local unsaved marks with the server's
                    // stored state.
                    GetPAM(domain.ToString());
                }
            }
        }

        /// <summary>
        /// No RPCs are sent asynchronously from this form, so these callbacks only announce
        /// themselves.
        /// </summary>
        void SELNONEX.ICSS_SessionEvents.RPCCallback(int handle, string data)
        {
            // not needed for this form
            MessageBox.Show("RPCCallback", "ICSS_Session Events");
        }

        void SELNONEX.ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText)
        {
            // not needed for this form
            MessageBox.Show("RPCCallbackError", "ICSS_Session Events");
        }

        // ICSS_EncounterEvents implementation for the summary pages
        // *************************************************************************************************
        public void Canceled()
        {
        }

        /// <summary>
        /// After the encounter commits, buttons are reset and reloaded from the server.
        /// </summary>
        public void Committed()
        {
            RefreshButtons();
        }


        /// <summary>
        /// Stores pending Updated actions before the encounter is saved; Reviewed and No Active
        /// actions are stored when their signature event arrives instead. Returns an empty string
        /// in every path.
        /// </summary>
        public string Pending(bool silent)
        {
            // update the chart review info that has been selected
            if (!VCInit.VCEncounter().Prepared) return "";
            // Only Updated slots are stored here, one call per domain.
            if (ActionInfo[PROBLEMLIST,UPDATED].State == DomainState.RsUpdated) StoreEntry(PROBLEMLIST,UPDATED);
            if (ActionInfo[ADVERSREACT,UPDATED].State == DomainState.RsUpdated) StoreEntry(ADVERSREACT,UPDATED);
            if (ActionInfo[MEDICATIONS,UPDATED].State == DomainState.RsUpdated) StoreEntry(MEDICATIONS,UPDATED);

            RefreshButtons();
            
            return "";
        }


        /// <summary>
        /// Sends one ActionInfo slot to the server and returns true only when the server accepted
        /// it.
        /// </summary>
        private bool StoreEntry(int domain, int action)
        {
            // XXXXX^PPPP^aPPPP^tPPPP^dPPPP^1^REASON
            // store data
            string retVal = "0";
            string thirdpc = "";

            // Field order sent: signature id, V-file entry, patient, visit, event time, provider,
            // a fixed "0" and an empty last piece.
            string input = ActionInfo[domain, action].ESigID + "^" +
                           ActionInfo[domain, action].VFileIEN + "^" +
                           ActionInfo[domain, action].PatientIEN + "^" +
                           ActionInfo[domain, action].VisitStr + "^" +
                           ActionInfo[domain, action].EventDT + "^" +
                           ActionInfo[domain, action].ProviderIEN + "^" +
                           retVal + "^" +
                           thirdpc;

            // Returns false without an RPC when the provider is 0, or when the patient is 0 and no
            // event time is set, as after InitState.
            if ((ActionInfo[domain, action].PatientIEN.ToString()=="0" && ActionInfo[domain, action].EventDT=="") || ActionInfo[domain, action].ProviderIEN==0) return false;

            string call = "BGOVUPD SET";

            // The reply is checked only by its first character; a leading '-' marks a server
            // error, which is shown to the user.
            string val = VCInit.CallRPCStr(call, new object[] { input });
            if (val[0] == '-')
            {
                MessageBox.Show(val, "BGOVUPD SET");
                return false;
            }

            // State is left unchanged; only the unsaved mark is cleared.
            ActionInfo[domain, action].StatusSaved = true;
            return true;
        }

        /// <summary>
        /// Resets every slot of every domain to RsNotSet and blanks the buttons, then GetPAM
        /// repaints whatever the server reports.
        /// </summary>
        private void RefreshButtons()
        {
            SetButtonState(btnPL, DomainState.RsNotSet);
            SetButtonState(btnAR, DomainState.RsNotSet);
            SetButtonState(btnME, DomainState.RsNotSet);
            GetPAM("PAM");
        }

        /// <summary>
        /// Loads the action catalog for all three domains and derives each entry's state from its
        /// wording.
        /// </summary>
        private void ReadDomainActions(out DomainAction[] domainActions)
        {
            const string domains = "PAM";

            var vistaInfo = new ArrayList(20);
            VCInit.CallRPCList("BGOVUPD2 GETTYP", vistaInfo, new Object[] { domains });
            // One extra slot because entries are placed by their server-given number; with 6 lines
            // numbered 1 to 6 the array has 7 slots and slot 0 stays null. Numbers outside
            // 1..count make SetValue throw.
            domainActions = new DomainAction[vistaInfo.Count+1];

    	    for (var i = 0; i < domainActions.Length-1; i++)
	        {
                // Piece 1 of each line is the slot number and piece 2 the display text.
                var j = Convert.ToInt16(MFunctions.Piece(vistaInfo[i].ToString(), "^", 1));
                domainActions.SetValue(new DomainAction(), j);
 		        domainActions[j].Text = MFunctions.Piece(vistaInfo[i].ToString(), "^", 2);

	            // Tests run in order: "NO ACTIVE" first, then "NEED", then the third word's first
	            // letter R or U; text matching none keeps the default state RsNotSet (-1).
	            if (domainActions[j].Text.Contains("NO ACTIVE"))
	            {
		            domainActions[j].State = DomainState.RsNoActive;
				}
			    else if (domainActions[j].Text.Contains("NEED"))
                {
       			    domainActions[j].State = DomainState.RsNeedsReview;
				}
			    else if (MFunctions.Piece(domainActions[j].Text, " ", 3)[0]=='R')
			    {
				    domainActions[j].State = DomainState.RsReviewed;
				}
			    else if (MFunctions.Piece(domainActions[j].Text, " ", 3)[0]=='U')
			    {
				    domainActions[j].State = DomainState.RsUpdated;
			    }
	        }
        }
        /// <summary>
        /// Runs for both popup items; the domain comes from the button the pointer last entered.
        /// </summary>
        private void Action_Click(Object sender, EventArgs e)
        {
            var domainType = Convert.ToInt16(CurBtn.Tag);
            // The item's first letter selects the action: "Reviewed" gives 'R', any "No Active
            // ..." text gives 'N'.
            var action = ((ToolStripItem)sender).Text[0];

            ProcessAction(CurBtn, domainType, action, VCInit.VCEncounter().VisitStr, true);
            // Marking No Active also records the domain as Reviewed, so both actions get signature
            // items.
            if (action=='N')
            {
                ProcessAction(CurBtn, domainType, 'R', VCInit.VCEncounter().VisitStr, true);
            }
        }


        /// <summary>
        /// Fills the ActionInfo slot for one domain action, registers a signature item when one
        /// applies and repaints the button. When isChecked is true the item is added already
        /// Signed, otherwise SaveOnly.
        /// </summary>
        private void ProcessAction(Button btn, int type, char state, string visitStr, bool isChecked)
        {
            int actionIndex = -1;
            int stateIndex = -1;
            try
            {

            // No Active is handled on its own and returns early; it always writes the NOACTIV
            // column.
            if (state == 'N')
            {
                ActionInfo[type, NOACTIV].State = DomainState.RsNoActive; // only one that matters
                ActionInfo[type, NOACTIV].ProviderIEN = VCInit.VCEncounter().Provider;
                if (visitStr != "") ActionInfo[type, NOACTIV].VisitStr = VCInit.VCEncounter().VisitStr;
                ActionInfo[type, NOACTIV].EventDT = DateFunctions.DateToFMDateStr(System.DateTime.Now);
                ActionInfo[type, NOACTIV].StatusSaved = false;
                ActionInfo[type, NOACTIV].PatientIEN = VCInit.VCPatient().Handle;
                // A signature item left from an earlier No Active action is removed before the new
                // one is added.
                if (ActionInfo[type, NOACTIV].ESigID != 0) ESig.Remove(ESIGTYPE, ActionInfo[type, NOACTIV].ESigID.ToString());
                // add the ESig event to the ESIG server
                switch (type)
                {
                    case PROBLEMLIST :
                        actionIndex = FindActionIndex("NO ACTIVE PROBLEMS");
                        // The catalog index is the item id, which comes back as piece 1 of the
                        // SIGN event.
                        ESig.Add(ESIGTYPE,actionIndex.ToString(),"No Active Problems","",isChecked ? BEHESigService.TxSignState.Signed : BEHESigService.TxSignState.SaveOnly);
                        break;

                    case ADVERSREACT :
                        actionIndex = FindActionIndex("NO ACTIVE ALLERGIES");
                        ESig.Add(ESIGTYPE,actionIndex.ToString(),"No Active Adverse Reactions","",isChecked ? BEHESigService.TxSignState.Signed : BEHESigService.TxSignState.SaveOnly);
                        break;

                    case MEDICATIONS :
                        actionIndex = FindActionIndex("NO ACTIVE MEDICATIONS");
                        ESig.Add(ESIGTYPE,actionIndex.ToString(),"No Active Medications","",isChecked ? BEHESigService.TxSignState.Signed : BEHESigService.TxSignState.SaveOnly);
                        break;
                }
                // The button is repainted only when a catalog index was set; FindActionIndex gives
                // 0 when not found, which still passes this test.
                if (actionIndex != -1)
                {
                    ActionInfo[type, NOACTIV].ESigID = actionIndex;
                    SetButtonState(btn, DomainState.RsNoActive);
                }
                // The R/U path below is skipped for No Active.
                return;
            }

            // Only 'R' and 'U' pick a column; any other letter leaves stateIndex at -1, the next
            // index throws, and the catch shows the error.
            switch (state)
            {
                case 'R' :
                    stateIndex = REVIEWD;
                    ActionInfo[type, stateIndex].State = DomainState.RsReviewed;
                    break;

                case 'U' :
                    stateIndex = UPDATED;
                    ActionInfo[type, stateIndex].State = DomainState.RsUpdated;
                    break;
            }

            // Provider, patient and the current time are taken from the session at the moment of
            // the action, not from the event stub.
            ActionInfo[type, stateIndex].ProviderIEN = VCInit.VCEncounter().Provider;
            if (visitStr != "") ActionInfo[type, stateIndex].VisitStr = VCInit.VCEncounter().VisitStr;
            ActionInfo[type, stateIndex].EventDT = DateFunctions.DateToFMDateStr(System.DateTime.Now);
            ActionInfo[type, stateIndex].StatusSaved = false;
            ActionInfo[type, stateIndex].PatientIEN = VCInit.VCPatient().Handle;
            // Only a Reviewed action replaces an earlier signature item; Updated never gets one.
            if (state == 'R' && ActionInfo[type,stateIndex].ESigID != 0) ESig.Remove(ESIGTYPE,ActionInfo[type,stateIndex].ESigID.ToString());
            // now add the Extended Signature object
            switch (type)
            {
                case PROBLEMLIST:
                    if (state == 'R')
                    {
                        actionIndex = FindActionIndex("PROBLEM LIST REVIEWED");
                        ESig.Add(ESIGTYPE, actionIndex.ToString(), "Problem List - Reviewed", "",
                                 isChecked ? BEHESigService.TxSignState.Signed : BEHESigService.TxSignState.SaveOnly);
                        ;
                    }
                    else if (state == 'U')
                    {
                        // Updated gets a catalog index but no signature item; it is stored by
                        // Pending instead.
                        actionIndex = FindActionIndex("PROBLEM LIST UPDATED");
                    }
                    break;

                case ADVERSREACT:
                    if (state == 'R')
                    {
                        actionIndex = FindActionIndex("ALLERGY LIST REVIEWED");
                        ESig.Add(ESIGTYPE, actionIndex.ToString(), "Adverse Reactions - Reviewed", "",
                                 isChecked ? BEHESigService.TxSignState.Signed : BEHESigService.TxSignState.SaveOnly);
                    }
                    else if (state == 'U')
                    {
                        actionIndex = FindActionIndex("ALLERGY LIST UPDATED");
                    }
                    break;

                case MEDICATIONS:
                    if (state == 'R')
                    {
                        actionIndex = FindActionIndex("MEDICATION LIST REVIEWED");
                        ESig.Add(ESIGTYPE, actionIndex.ToString(), "Medications - Reviewed", "",
                                 isChecked ? BEHESigService.TxSignState.Signed : BEHESigService.TxSignState.SaveOnly);
                    }
                    else if (state == 'U')
                    {
                        actionIndex = FindActionIndex("MEDICATION LIST UPDATED");
                    }
                    break;
            }
            // Saves the index as ESigID, so the next Reviewed action can remove this item.
            if (actionIndex != -1)
            {
                ActionInfo[type, stateIndex].ESigID = actionIndex;
                SetButtonState(btn, ActionInfo[type, stateIndex].State);
            }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "ProcessAction Error");
            }
        }

        /// <summary>
        /// Writes the given state into the domain's ActionInfo and redraws the button from all
        /// three slots of that domain.
        /// </summary>
        private void SetButtonState(Button btn, DomainState state)
        {
            // The Tag must hold a boxed int (set in the constructor), otherwise this cast throws
            // and the catch reports it.
            var domainType = (int)btn.Tag;
            var txt = "";
            var txtSaved = "";

            try
            {
                switch (state)
                {
                    // Resets every slot of the domain and disables the blank button, so it cannot
                    // be clicked until a state arrives.
                    case DomainState.RsNotSet:
                        InitState(domainType, REVIEWD);
                        InitState(domainType, UPDATED);
                        InitState(domainType, NOACTIV);
                        btn.BackColor = System.Drawing.Color.Transparent;
                        btn.Enabled = false;
                        toolTip2.SetToolTip(btn, "");
                        btn.Text = "";
                        return;

                    // All three slots take RsNeedsReview, so none of them shows a letter on a
                    // later redraw until a new action sets it.
                    case DomainState.RsNeedsReview:
                        ActionInfo[domainType, REVIEWD].State = DomainState.RsNeedsReview;
                        ActionInfo[domainType, UPDATED].State = DomainState.RsNeedsReview;
                        ActionInfo[domainType, NOACTIV].State = DomainState.RsNeedsReview;
                        btn.Text = "Needs Rvw";
                        btn.BackColor = System.Drawing.Color.Yellow;
                        btn.Enabled = VCInit.VCEncounter().Prepared;
                        toolTip2.SetToolTip(btn, "Needs Review");
                        return;

                    case DomainState.RsReviewed:
                        ActionInfo[domainType, REVIEWD].State = DomainState.RsReviewed;
                        break;

                    case DomainState.RsUpdated:
                        ActionInfo[domainType, UPDATED].State = DomainState.RsUpdated;
                        break;

                    case DomainState.RsNoActive:
                        ActionInfo[domainType, NOACTIV].State = DomainState.RsNoActive;
                        break;
                }

                // Reviewed, Updated and No Active share one green look; the text shows which
                // actions are present.
                btn.BackColor = System.Drawing.Color.Lime;
                btn.Enabled = VCInit.VCEncounter().Prepared;
                btn.Text = "";
                toolTip2.SetToolTip(btn, "");
                // Each set slot adds its letter to the saved text or to the unsaved text; an unset
                // slot adds a space to the saved text.
                if (ActionInfo[domainType, REVIEWD].State != DomainState.RsNotSet &&
                    ActionInfo[domainType, REVIEWD].State != DomainState.RsNeedsReview)
                {
                    if (ActionInfo[domainType, REVIEWD].StatusSaved) txt += "R"; else txtSaved += "R";
                }
                else txt += " ";

                if (ActionInfo[domainType, UPDATED].State != DomainState.RsNotSet &&
                    ActionInfo[domainType, UPDATED].State != DomainState.RsNeedsReview)
                {
                    if (ActionInfo[domainType, UPDATED].StatusSaved) txt += "U"; else txtSaved += "U";
                }
                else txt += " ";

                if (ActionInfo[domainType, NOACTIV].State != DomainState.RsNotSet &&
                    ActionInfo[domainType, NOACTIV].State != DomainState.RsNeedsReview)
                {
                    if (ActionInfo[domainType, NOACTIV].StatusSaved) txt += "N"; else txtSaved += "N";
                }
                else txt += " ";

                // Example: Reviewed saved, Updated unset, No Active unsaved gives "R " plus three
                // spaces plus "[N]", that is "R    [N]".
                btn.Text = txt + "   " + (txtSaved.Length == 0 ? "" : "[" + txtSaved + "]");

            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "SetButtonState Error");
            }
        }
        
        /// <summary>
        /// Clears one slot back to "nothing recorded"; PatientIEN is left as it was.
        /// </summary>
        private void InitState(int type, int action)
        {
            ActionInfo[type, action].State = DomainState.RsNotSet;
            ActionInfo[type, action].ProviderIEN = 0;
            ActionInfo[type, action].EventDT = "";
            ActionInfo[type, action].VisitStr = "";
            ActionInfo[type, action].VFileIEN = 0;
            ActionInfo[type, action].StatusSaved = true;
            ActionInfo[type, action].ESigID = 0;
        }

        /// <summary>
        /// Asks the server for the review state of the domains named by the letters in domains and
        /// repaints their buttons. Does nothing before an encounter is prepared.
        /// </summary>
        public void GetPAM(string domains) // P A M
        {
            var vistaInfo = new ArrayList(10);
            // The list is created before the guard but only filled after it.
            if (!VCInit.VCEncounter().Prepared) return;
                
            try
            {
                // Input is visit, user, domain letters and patient, joined by '^'.
                var input = VCInit.VCEncounter().VisitStr + "^" + VCInit.VCUser().Handle + "^" + domains + "^" + VCInit.VCPatient().Handle;
                VCInit.CallRPCList("BGOVUPD2 REVIEW", vistaInfo, new Object[] { input });

    	        foreach (Object rtnInfo in vistaInfo)
	            {
		            string type = MFunctions.Piece(rtnInfo.ToString(), "^", 1);
		            if (type == "-1")
		            {
                        // A line whose first piece is "-1" ends processing; lines read before it
                        // are already applied.
                        break;      // exit the for loop and process the info read so far
		            }
                    int vFileIen = Convert.ToInt32(MFunctions.Piece(rtnInfo.ToString(), "^", 2));
                    // Piece 3 is catalog text turned into a state; piece 2 is stored as the V-file
                    // entry of that state's slot.
                    DomainState state = FindActionState(MFunctions.Piece(rtnInfo.ToString(), "^", 3));
                    bool hasActiveData = MFunctions.Piece(rtnInfo.ToString(), "^", 4) == "1";

                    switch(type)
		            {
                        case "P" :
                            // The state doubles as the column index (0 to 2); RsNeedsReview (3) is
                            // skipped, and RsNotSet (-1) throws and is reported by the catch.
                            if (state != DomainState.RsNeedsReview) ActionInfo[PROBLEMLIST, (int)state].VFileIEN = vFileIen;
                            HasActiveData[PROBLEMLIST] = hasActiveData;
                            SetButtonState(btnPL, state);
			                break;

                        case "A" :
                            if (state != DomainState.RsNeedsReview) 
                                ActionInfo[ADVERSREACT, (int)state].VFileIEN = vFileIen;
                            HasActiveData[ADVERSREACT] = hasActiveData;
                            SetButtonState(btnAR, state);
                            break;

                        case "M" :
                            if (state != DomainState.RsNeedsReview) ActionInfo[MEDICATIONS, (int)state].VFileIEN = vFileIen;
                            HasActiveData[MEDICATIONS] = hasActiveData;
                            SetButtonState(btnME, state);
			                break;

                        // Any first piece other than P, A, M or "-1" is shown to the user and the
                        // loop goes on.
                        default :
                            MessageBox.Show("Error(" + domains + " ): "+rtnInfo, "GetPAM");
                            break;
		            }
	            }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "GetPAM");
            }
        }
        
        /// <summary>
        /// Sends the same review RPC as GetPAM but only updates HasActiveData; button states are
        /// not touched.
        /// </summary>
        public void GetActiveDataState(char domains)
        {
            var vistaInfo = new ArrayList(10);
            if (!VCInit.VCEncounter().Prepared) return;
                
            try
            {
                var input = VCInit.VCEncounter().VisitStr + "^" + VCInit.VCUser().Handle + "^" + domains + "^" + VCInit.VCPatient().Handle;
                VCInit.CallRPCList("BGOVUPD2 REVIEW", vistaInfo, new Object[] { input });

    	        foreach (Object rtnInfo in vistaInfo)
	            {
		            string type = MFunctions.Piece(rtnInfo.ToString(), "^", 1);
		            if (type == "-1")
		            {
                        break;      // exit the for loop and process the info read so far
		            }
                    bool hasActiveData = MFunctions.Piece(rtnInfo.ToString(), "^", 4) == "1";
                    switch(type)
		            {
                        case "P" :
                            HasActiveData[PROBLEMLIST] = hasActiveData;
			                break;
                        case "A" :
                            HasActiveData[ADVERSREACT] = hasActiveData;
                            break;
                        case "M" :
                            HasActiveData[MEDICATIONS] = hasActiveData;
			                break;

                        default :
                            MessageBox.Show("Error(" + domains + " ): "+rtnInfo, "GetButtonStatus");
                            break;
		            }
	            }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "GetButtonStatus");
            }
        }

        /// <summary>
        /// Returns the first catalog slot from 1 upward whose text contains the given phrase, so it
        /// relies on slot 0 being the unused one.
        /// </summary>
        private int FindActionIndex(string action)
        {
            for (int i = 1; i <= DomainActions.GetUpperBound(0); i++)
            {
                if (DomainActions[i].Text.Contains(action))
                {
                    return i;
                }
            }
            MessageBox.Show("Action: "+action+" not found", "FindActionIndex");
            // When the phrase is missing the user is told and 0 is returned, which callers store
            // as the signature id.
            return 0;
        }

        /// <summary>
        /// Unlike FindActionIndex, the catalog text must match exactly here.
        /// </summary>
        private DomainState FindActionState(string action)
        {
            for (int i = 1; i <= DomainActions.GetUpperBound(0); i++)
            {
                if (DomainActions[i].Text == action) return DomainActions[i].State;
            }
            // The three "NEED REVIEW" texts map to RsNeedsReview even when they are not in the
            // catalog; anything else gives RsNotSet with a message.
            switch (action)
            {
                case "PROBLEMS NEED REVIEW" :
                case "ALLERGIES NEED REVIEW" :
                case "MEDICATIONS NEED REVIEW" :
                    return DomainState.RsNeedsReview;
            }
            MessageBox.Show("Action: "+action+" not found", "FindActionState");
            return DomainState.RsNotSet;
        }

        /// <summary>
        /// Records which domain button the pointer is over, so the popup handlers know the domain.
        /// </summary>
        private void Button_MouseEnter(object sender, EventArgs e)
        {
            CurBtn = (Button) sender;
        }

        /// <summary>
        /// Labels the No Active item for the domain and shows the menu below the clicked button.
        /// </summary>
        private void btn_Click(Object sender, EventArgs e)
        {
            var domain = (int) CurBtn.Tag;

            if (domain == PROBLEMLIST) popupMenu.Items[1].Text = "No Active Problems";
            if (domain == ADVERSREACT) popupMenu.Items[1].Text = "No Active Allergies";
            if (domain == MEDICATIONS) popupMenu.Items[1].Text = "No Active Medications";

            // Exactly one item is enabled: Reviewed when the domain has active data, No Active
            // when it has none.
            popupMenu.Items[0].Enabled = HasActiveData[domain];
            popupMenu.Items[1].Enabled = !HasActiveData[domain];

            popupMenu.Show(((Button)sender), 0, ((Button)sender).Height);
        }

        /// <summary>
        /// The small "*" label shows the product name and version as its tooltip.
        /// </summary>
        private void ID_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(this.ID, this.ProductName + " " + this.ProductVersion);
        }

        /// <summary>
        /// F1 opens the help file set in the constructor.
        /// </summary>
        private void ChartReview_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            System.Windows.Forms.Help.ShowHelp(this,HelpFile);
        }

        /// <summary>
        /// Designer components are disposed only when disposing, but the session resources are
        /// released on every call.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Runs on both dispose paths, after the designer components.
            VCInit.ReleaseAll();
            base.Dispose( disposing );

        }
		
        
        #region Component Designer generated code

        /// <summary>
        /// Container owning the menu and tooltips, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            popupMenu = new ContextMenuStrip(components);
            Reviewed = new ToolStripMenuItem();
            NoActive = new ToolStripMenuItem();
            toolTip1 = new ToolTip(components);
            pnl = new Panel();
            ID = new Label();
            btnME = new Button();
            lblPL = new Label();
            lblME = new Label();
            btnAR = new Button();
            lblAR = new Label();
            btnPL = new Button();
            toolTip2 = new ToolTip(components);
            helpProvider1 = new HelpProvider();
            popupMenu.SuspendLayout();
            pnl.SuspendLayout();
            SuspendLayout();
            // 
            // popupMenu
            // 
            popupMenu.AllowMerge = false;
            popupMenu.Items.AddRange(new ToolStripItem[] {
            this.Reviewed,
            this.NoActive});
            popupMenu.Name = "popupMenu";
            popupMenu.ShowImageMargin = false;
            popupMenu.ShowItemToolTips = false;
            popupMenu.Size = new System.Drawing.Size(108, 48);
            // 
            // Reviewed
            // 
            Reviewed.Name = "Reviewed";
            Reviewed.Size = new System.Drawing.Size(107, 22);
            Reviewed.Tag = "0";
            Reviewed.Text = "Reviewed";
            Reviewed.Click += new System.EventHandler(this.Action_Click);
            // 
            // NoActive
            // 
            NoActive.Name = "NoActive";
            NoActive.Size = new System.Drawing.Size(107, 22);
            NoActive.Tag = "2";
            NoActive.Text = "No Active";
            NoActive.Click += new System.EventHandler(this.Action_Click);
            // 
            // pnl
            // 
            pnl.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right;
            pnl.BackColor = System.Drawing.SystemColors.Control;
            pnl.Controls.Add(this.ID);
            pnl.Controls.Add(this.btnME);
            pnl.Controls.Add(this.lblPL);
            pnl.Controls.Add(this.lblME);
            pnl.Controls.Add(this.btnAR);
            pnl.Controls.Add(this.lblAR);
            pnl.Controls.Add(this.btnPL);
            pnl.Location = new System.Drawing.Point(0, 0);
            pnl.Name = "pnl";
            pnl.Size = new System.Drawing.Size(250, 50);
            pnl.TabIndex = 39;
            // 
            // ID
            // 
            ID.AutoSize = true;
            ID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
            System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
            ID.Location = new System.Drawing.Point(0, 0);
            ID.Name = "ID";
            ID.Size = new System.Drawing.Size(11, 13);
            ID.TabIndex = 45;
            ID.Text = "*";
            ID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            ID.MouseHover += new System.EventHandler(this.ID_MouseHover);
            // 
            // btnME
            // 
            btnME.BackColor = System.Drawing.SystemColors.Control;
            btnME.Location = new System.Drawing.Point(158, 15);
            btnME.Name = "btnME";
            btnME.Size = new System.Drawing.Size(72, 22);
            btnME.TabIndex = 2;
            btnME.Tag = "2";
            btnME.UseVisualStyleBackColor = false;
            btnME.Click += new System.EventHandler(this.btn_Click);
            btnME.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            // 
            // lblPL
            // 
            lblPL.BackColor = System.Drawing.SystemColors.Control;
            lblPL.Location = new System.Drawing.Point(13, 1);
            lblPL.Name = "lblPL";
            lblPL.Size = new System.Drawing.Size(71, 12);
            lblPL.TabIndex = 42;
            lblPL.Text = "Problem List";
            lblPL.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblME
            // 
            lblME.BackColor = System.Drawing.SystemColors.Control;
            lblME.Location = new System.Drawing.Point(159, 1);
            lblME.Name = "lblME";
            lblME.Size = new System.Drawing.Size(71, 12);
            lblME.TabIndex = 43;
            lblME.Text = "Medications";
            lblME.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnAR
            // 
            btnAR.BackColor = System.Drawing.SystemColors.Control;
            btnAR.Location = new System.Drawing.Point(85, 15);
            btnAR.Name = "btnAR";
            btnAR.Size = new System.Drawing.Size(72, 22);
            btnAR.TabIndex = 1;
            btnAR.Tag = "1";
            btnAR.UseVisualStyleBackColor = false;
            btnAR.Click += new System.EventHandler(this.btn_Click);
            btnAR.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            // lblAR
            // 
            lblAR.BackColor = System.Drawing.SystemColors.Control;
            lblAR.Location = new System.Drawing.Point(86, 1);
            lblAR.Name = "lblAR";
            lblAR.Size = new System.Drawing.Size(71, 12);
            lblAR.TabIndex = 41;
            lblAR.Text = "Advs React";
            lblAR.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnPL
            // 
            btnPL.BackColor = System.Drawing.SystemColors.Control;
            btnPL.Location = new System.Drawing.Point(12, 15);
            btnPL.Name = "btnPL";
            btnPL.Size = new System.Drawing.Size(72, 22);
            btnPL.TabIndex = 0;
            btnPL.Tag = "0";
            btnPL.UseVisualStyleBackColor = false;
            btnPL.Click += new System.EventHandler(this.btn_Click);
            btnPL.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            // 
            // ChartReview
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(this.pnl);
            Name = "ChartReview";
            Size = new System.Drawing.Size(250, 50);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ChartReview_HelpRequested);
            popupMenu.ResumeLayout(false);
            pnl.ResumeLayout(false);
            pnl.PerformLayout();
            ResumeLayout(false);

        }
        #endregion
    }
}
