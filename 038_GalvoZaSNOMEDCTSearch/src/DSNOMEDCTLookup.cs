/*
 * Runs a modal SNOMED CT or RxNorm lookup on a server reached through a BMXNet RemoteSession and
 * returns one chosen concept through public properties. The caller sets the session, Namespace,
 * SearchValue and subset lists; Load reads stored preferences, then Startup fills the subset list
 * and may run a first search. ExecuteSearch sends a delimited command through RPMSDataTable,
 * reshapes the rows and merges them into the grid's shared DataSet, adding a SYNS child table for
 * fully specified searches in namespace 36 or blank. Subset choices, the parent/child box and
 * alLocked decide visible rows and search scope; ReturnSelectedSNOMED copies the chosen row out
 * and sets DialogResult OK.
 */
namespace GalvoZa.SNOMEDCTSearch
{
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinToolbars;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The outputs ConceptID, DescriptionID, Description, ICD, DefaultStatus, the laterality and
    /// episodicity values and NumberofRecords are meant to be read after the dialog closes. On any
    /// close other than OK, FormClosing blanks the first five. DefaultSubset and SelectedSubset are
    /// emptied while the subset list loads, so a caller that reuses those lists must refill them
    /// before each showing.
    /// </summary>
    public class DSNOMEDCTLookup : Form
    {
        private string _strNamespace;
        private string _strSearchValue;
        private string _strFormTitle;
        private string _strConceptID;
        private string _strDescriptionID;
        private string _strDescription;
        private string _strICD;
        /// <summary>
        /// In practice one of "25", "50", "100", "200" or "ALL". Startup checks the matching radio
        /// button, and ReturnNumberofRecords writes the checked one back whenever the dialog
        /// closes.
        /// </summary>
        private string _strNumberofRecords;
        /// <summary>
        /// Zero means the caller left it unset, and Startup then uses 10. The value goes into the
        /// count field of the type-ahead command.
        /// </summary>
        private int _intAutoCompleteNumberofRecords = 0;
        private ArrayList _arrDefaultSubset;
        private ArrayList _arrSelectedSubset;
        /// <summary>
        /// Holds the subset codes the caller passed with a ":1" suffix in SelectedSubset that
        /// matched a listed subset. It is created in Startup before GetSubset fills it.
        /// lstSubset_SelectedIndexChanged keeps these codes selected. The search paths compare its
        /// count with the list's item count to choose FILTERED or ALL, and the RXNORM and
        /// type-ahead commands send the codes joined by "~".
        /// </summary>
        private ArrayList alLocked;
        /// <summary>
        /// Holds the "AllData" results table. For fully specified searches in namespace 36 or blank
        /// it also holds the "SYNS" child table, linked by the "SYNS" relation. It lives as long as
        /// the dialog: later searches clear and refill these tables instead of replacing them, so
        /// the grid bands keep their layout.
        /// </summary>
        private DataSet m_dsSNOMEDCTLookup = new DataSet();
        private Size _sizeForm;
        /// <summary>
        /// Pipe-separated pair set by the laterality prompt in ReturnSelectedSNOMED. It is empty
        /// when no prompt was shown or no recognised side was chosen.
        /// </summary>
        private string _strInternalLateralityValues;
        /// <summary>
        /// Text counterpart of InternalLateralityValues, such as "Laterality|Left". It is always
        /// set and cleared together with InternalLateralityValues.
        /// </summary>
        private string _strExternalLateralityValues;
        private string _strDefaultStatus;
        /// <summary>
        /// Set to 1 when the chosen row asked for laterality and the prompt was shown, and to 0
        /// when it did not. It is left alone when EnableLaterality is false.
        /// </summary>
        private int _intDisplayLaterality;
        /// <summary>
        /// Set to 1 only when the chosen row's REQUIRE_EPISODICITY text is exactly "1", otherwise
        /// to 0.
        /// </summary>
        private int _intRequireEpisodicity = 0;
        /// <summary>
        /// The field is static, but a new prompt dialog is created each time laterality is asked
        /// for, so no choice carries over between prompts.
        /// </summary>
        private static Laterality m_Laterality;
        private ImageList ilSNOMED;
        private UltraButton ubtnSelect;
        private UltraButton ubtnCancel;
        private UltraButton ubtnIHSSNOMED;
        private Label lblSearch;
        private System.Windows.Forms.ToolTip ttTableSearch;
        private Panel pnlSNOMEDResults;
        private Label lblDiagnosisLookup;
        private RadioButton radFully;
        private RadioButton radSynonym;
        private UltraGrid ugdSNOMEDResults;
        private UltraExpandableGroupBox uegbSNOMEDFilters;
        private UltraExpandableGroupBoxPanel uegbpSNOMEDFilters;
        private UltraDateTimeEditor udteSearchDate;
        private ListBox lstSubset;
        private Label label1;
        private Label lblSubset;
        private UltraButton ubtnALLSNOMED;
        private RadioButton radResults25;
        private Label label2;
        private RadioButton radResults50;
        private RadioButton radResults100;
        private RadioButton radResults200;
        private RadioButton radResultsALL;
        private UltraExpandableGroupBox uegbMaxResults;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private UltraButton ubtnExpandAll;
        private Label lblDescription;
        /// <summary>
        /// Set once the user accepts the warning for a one-word ALL search, so later such searches
        /// in the same dialog get no warning.
        /// </summary>
        private bool blnALLConfirmed = false;
        /// <summary>
        /// When false, ReturnSelectedSNOMED never prompts for laterality and the status line never
        /// shows the laterality marker, whatever the row says.
        /// </summary>
        private bool _blnEnableLaterality = false;
        private bool _blnSynonymSearch = false;
        /// <summary>
        /// Loaded from preferences and applied to chkShowPCrelationship in Load without firing its
        /// handler. It is then updated whenever the box changes, so a saved preference reflects the
        /// current box.
        /// </summary>
        private bool _blnShowParentChild = false;
        /// <summary>
        /// Set in Load when Namespace is "1552". It switches subset loading, searching and row
        /// reading to the RxNorm paths.
        /// </summary>
        private bool blnRXNorm = false;
        /// <summary>
        /// True when Namespace is null, empty or "36". Only then are synonym child rows built, the
        /// parent/child filter run, the expand button shown and the parent/child box offered.
        /// </summary>
        private bool bln36orBlankNamespace = false;
        private UltraToolbarsDockArea _PIPComponent_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _PIPComponent_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _PIPComponent_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _PIPComponent_Toolbars_Dock_Area_Bottom;
        private CheckBox chkShowPCrelationship;
        /// <summary>
        /// Debounce timer for type-ahead. Each qualifying keystroke restarts it at 500 ms, and only
        /// its tick sends the server request.
        /// </summary>
        private Timer timerCountDown;
        private Panel pnlTop;
        private Panel pnlBottom;
        private UltraToolbarsManager utbmSNOMED;
        private GalvoZa.SNOMEDCTSearch.UI.Input.AutoCompleteTextBox autoCompleteTextBox1;
        /// <summary>
        /// Its caption says it disables autocomplete, so checked means no type-ahead requests are
        /// sent. It is stored as the fourth saved preference.
        /// </summary>
        private CheckBox chkAutoComplete;
        private IContainer components = null;
        /// <summary>
        /// Every server call goes through this session by way of RPMSDataTable. When it is null,
        /// loading preferences and subsets is skipped.
        /// </summary>
        private BMXNet.RemoteSession _remoteSession = null;

        public DSNOMEDCTLookup()
        {
            this.InitializeComponent();
        }

        
        public int AutoCompleteNumberofRecords
        {
            get
            {
                return this._intAutoCompleteNumberofRecords;
            }
            set
            {
                this._intAutoCompleteNumberofRecords = value;
            }
        }

        /// <summary>
        /// Concept code of the returned row. When a parent or child synonym row is chosen and the
        /// server marks it selectable, this is the replacement concept's code instead.
        /// </summary>
        public string ConceptID
        {
            get
            {
                return this._strConceptID;
            }
            set
            {
                this._strConceptID = value;
            }
        }

        /// <summary>
        /// Subset codes that limit which subsets the list offers. GetSubset removes every entry as
        /// it reads it, so the list is empty after loading, and codes the server does not return
        /// are dropped. A null or empty list shows every subset returned, except in RxNorm mode,
        /// where the list stays empty.
        /// </summary>
        public ArrayList DefaultSubset
        {
            get
            {
                return this._arrDefaultSubset;
            }
            set
            {
                this._arrDefaultSubset = value;
            }
        }

        /// <summary>
        /// DEFAULT_STATUS of the returned row. The same value appears in the status line while a
        /// row is selected.
        /// </summary>
        public string DefaultStatus
        {
            get
            {
                return this._strDefaultStatus;
            }
            set
            {
                this._strDefaultStatus = value;
            }
        }

        /// <summary>
        /// Text of the returned description: the synonym text for a child row, PRB_TRM in synonym
        /// or RxNorm mode, and the preferred term for a top-level row without a DESC_ID column.
        /// </summary>
        public string Description
        {
            get
            {
                return this._strDescription;
            }
            set
            {
                this._strDescription = value;
            }
        }

        /// <summary>
        /// Description id paired with Description, taken from DESC_ID, PRB_DSC or PREF_DSC by the
        /// same rules.
        /// </summary>
        public string DescriptionID
        {
            get
            {
                return this._strDescriptionID;
            }
            set
            {
                this._strDescriptionID = value;
            }
        }

        public int DisplayLaterality
        {
            get
            {
                return this._intDisplayLaterality;
            }
            set
            {
                this._intDisplayLaterality = value;
            }
        }

        public bool EnableLaterality
        {
            get
            {
                return this._blnEnableLaterality;
            }
            set
            {
                this._blnEnableLaterality = value;
            }
        }

        public string ExternalLateralityValues
        {
            get
            {
                return this._strExternalLateralityValues;
            }
            set
            {
                this._strExternalLateralityValues = value;
            }
        }

        /// <summary>
        /// Applied in Load only when at least one dimension is non-zero. An empty Size keeps the
        /// built-in size.
        /// </summary>
        public Size FormSize
        {
            get
            {
                return this._sizeForm;
            }
            set
            {
                this._sizeForm = value;
            }
        }

        /// <summary>
        /// Replaces the window caption in Load when it is non-empty.
        /// </summary>
        public string FormTitle
        {
            get
            {
                return this._strFormTitle;
            }
            set
            {
                this._strFormTitle = value;
            }
        }

        /// <summary>
        /// Mapped ICD text with each line break turned into "^", so several codes come back as one
        /// caret-separated string.
        /// </summary>
        public string ICD
        {
            get
            {
                return this._strICD;
            }
            set
            {
                this._strICD = value;
            }
        }

        public string InternalLateralityValues
        {
            get
            {
                return this._strInternalLateralityValues;
            }
            set
            {
                this._strInternalLateralityValues = value;
            }
        }

        /// <summary>
        /// Selects the calling context. Null, empty or "36" is the default lookup and "1552" is
        /// RxNorm. Any non-empty value, "36" included, hides the ALL SNOMED button, skips
        /// reformatting of results and hides the SYN_SORT column. Preference commands send "36"
        /// when it is blank.
        /// </summary>
        public string Namespace
        {
            get
            {
                return this._strNamespace;
            }
            set
            {
                this._strNamespace = value;
            }
        }

        public string NumberofRecords
        {
            get
            {
                return this._strNumberofRecords;
            }
            set
            {
                this._strNumberofRecords = value;
            }
        }

        public int RequireEpisodicity
        {
            get
            {
                return this._intRequireEpisodicity;
            }
            set
            {
                this._intRequireEpisodicity = value;
            }
        }

        /// <summary>
        /// Initial search text. When it is non-empty, Startup puts it in the search box and runs a
        /// search as soon as the dialog loads.
        /// </summary>
        public string SearchValue
        {
            get
            {
                return this._strSearchValue;
            }
            set
            {
                this._strSearchValue = value;
            }
        }

        /// <summary>
        /// Subsets to preselect, each given as "code" or "code:1". The ":1" form also locks the
        /// subset so the user cannot deselect it. GetSubset removes every entry as it reads it.
        /// </summary>
        public ArrayList SelectedSubset
        {
            get
            {
                return this._arrSelectedSubset;
            }
            set
            {
                this._arrSelectedSubset = value;
            }
        }

        public bool ShowParentChild
        {
            get
            {
                return this._blnShowParentChild;
            }
            set
            {
                this._blnShowParentChild = value;
            }
        }

        public BMXNet.RemoteSession SNOMEDCTRemoteSession
        {
            get
            {
                return this._remoteSession;
            }
            set
            {
                this._remoteSession = value;
            }
        }

        /// <summary>
        /// Read once in Load to choose the search type. The radio handlers update it afterwards,
        /// and saved preferences are taken from the radio buttons, not from this value.
        /// </summary>
        public bool SynonymSearch
        {
            get
            {
                return this._blnSynonymSearch;
            }
            set
            {
                this._blnSynonymSearch = value;
            }
        }

        /// <summary>
        /// Runs last in Load, after the preferences were applied. The order matters: alLocked must
        /// exist before GetSubset fills it, and the subset list must be loaded before its item
        /// count is compared with the locked count. The search box must also hold the text before
        /// the first search, because ExecuteSearch sends the box's text rather than its argument.
        /// </summary>
        private void Startup()
        {
            this.alLocked = new ArrayList();

            //Always default date to today
            this.udteSearchDate.DateTime = System.DateTime.Today;

            // Zero is the unset value; any count the caller supplied is kept.
            if (this.AutoCompleteNumberofRecords == 0)
                this.AutoCompleteNumberofRecords = 10;

            // Only the five known strings move the radio selection. Any other value leaves the
            // built-in default of 50 checked.
            if (this.NumberofRecords != null && this.NumberofRecords != "")
            {
                switch (this.NumberofRecords)
                {
                    case "25":
                        this.radResults25.Checked = true;
                        break;
                    case "50":
                        this.radResults50.Checked = true;
                        break;
                    case "100":
                        this.radResults100.Checked = true;
                        break;
                    case "200":
                        this.radResults200.Checked = true;
                        break;
                    case "ALL":
                        this.radResultsALL.Checked = true;
                        break;
                        
                }
            }

            // Without a session the list stays empty, so in the check below both counts are 0 and
            // the list is disabled.
            if (this.SNOMEDCTRemoteSession != null)
            {
                this.GetSubset();
            }

            // Equal counts mean every listed subset is locked, for example 3 of 3, which leaves
            // the user nothing to change.
            if (this.lstSubset.Items.Count == this.alLocked.Count)
            {
                //All subsets locked so no user selection allowed
                this.lstSubset.Enabled = false;
            }

            // The handler is detached while the text is set, so filling in SearchValue does not
            // start the type-ahead timer.
            this.autoCompleteTextBox1.TextChanged -= new EventHandler(this.autoCompleteTextBox1_TextChanged);
            this.autoCompleteTextBox1.Text = this.SearchValue;
            this.autoCompleteTextBox1.TextChanged += new EventHandler(this.autoCompleteTextBox1_TextChanged);

            // Chooses the search scope the same way the Enter key does. RxNorm mode runs RXNORM.
            // With locked subsets, it runs FILTERED when every listed subset is locked and ALL
            // otherwise. With none locked it runs IHS. For example, with 2 of 5 subsets locked it
            // runs ALL, and the subset filter then hides rows outside the selected subsets.
            if (this.SearchValue != string.Empty && this.SearchValue != null)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;                

                if (this.blnRXNorm)
                {
                    this.ExecuteSearch(this.SearchValue, "RXNORM");
                }
                else
                {
                    if (this.alLocked.Count > 0)
                    {
                        this.ubtnALLSNOMED.Focus();

                        if (this.lstSubset.Items.Count == this.alLocked.Count)
                        {
                            this.ExecuteSearch(this.SearchValue, "FILTERED");
                        }
                        else
                        {
                            this.ExecuteSearch(this.SearchValue, "ALL");
                        }

                        // DoEvents lets the messages queued by the search and the grid binding run
                        // first, and the button is then focused again so focus ends on it.
                        Application.DoEvents();
                        this.ubtnALLSNOMED.Focus();
                    }
                    else
                    {
                        this.ubtnIHSSNOMED.Focus();
                        this.ExecuteSearch(this.SearchValue, "IHS");
                        Application.DoEvents();
                        this.ubtnIHSSNOMED.Focus();
                    }
                }

                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            else
            {
                // With no initial text, the caret goes to the search box.
                this.autoCompleteTextBox1.Select();
            }
        }

        /// <summary>
        /// Loads the stored preferences for this namespace ("36" when blank) into properties that
        /// Load and Startup then apply. The reply must be one row whose SETTINGS value has four "|"
        /// fields: F or S, the result count, the parent/child flag and the autocomplete-disabled
        /// flag. For "S|100|1|0" it sets SynonymSearch true, NumberofRecords "100" and
        /// ShowParentChild true, and unchecks the autocomplete box. An empty field leaves its value
        /// unchanged. Any failure shows a message and keeps the caller's values.
        /// </summary>
        private void GetUserSettings()
        {
            if (this.SNOMEDCTRemoteSession != null)
            {
                string strSQL = "BSTS GET USER PREFS";
                if (this.Namespace != null && this.Namespace != string.Empty)
                {
                    strSQL = strSQL + "^" + this.Namespace;
                }
                else
                {
                    strSQL = strSQL + "^36";
                }

                DataTable dt;
                try
                {
                    dt = RPMSDataTable(strSQL, "Settings");
                }
                catch (Exception ex)
                {
                    // The message adds the exception's own text and its inner exception's text on
                    // separate lines. The other server calls in this form build their messages the
                    // same way.
                    string strMessage = "A problem was encountered while trying to load user settings.\n";
                    if (ex.Message != null)
                        strMessage = strMessage + "\n" + ex.Message;

                    if (ex.InnerException != null && ex.InnerException.Message != null)
                        strMessage = strMessage + "\n" + ex.InnerException.Message;

                    MessageBox.Show(strMessage, "SNOMED CT Lookup  - Error loading user settings");
                    return;
                }

                if (dt.Rows.Count == 1)
                {
                    DataRow dr = dt.Rows[0];

                    string strPreferences = dr["SETTINGS"].ToString();

                    string[] arrayPreferences = strPreferences.Split('|');
                    if (arrayPreferences.Length != 4)
                    {
                        MessageBox.Show(this, "A problem was encountered while trying to retrieve user settings.\n\nIncorrect number of user preferences returned.", "SNOMED CT Lookup  - Error retrieve user settings");
                        return;
                    }

                    // Letters other than S or F leave SynonymSearch unchanged.
                    switch (arrayPreferences[0].ToString())
                    {
                        case "S":
                            SynonymSearch = true;
                            break;
                        case "F":
                            SynonymSearch = false;
                            break;
                    }

                    // Any non-empty count is stored as given; Startup ignores values it does not
                    // recognise.
                    if (arrayPreferences[1].ToString() == "")
                    {
                        //Do Nothing
                    }
                    else if (arrayPreferences[1].ToString() != "")
                    {
                        NumberofRecords = arrayPreferences[1].ToString();
                    }
                    else
                    {
                        NumberofRecords = "50";
                    }


                    // "1" turns parent/child display on and any other non-empty value turns it
                    // off. The autocomplete field below follows the same rule for the checkbox.
                    if (arrayPreferences[2].ToString() == "")
                    {
                        //Do Nothing
                    }
                    else if (arrayPreferences[2].ToString() == "1")
                    {
                        ShowParentChild = true;
                    }
                    else
                    {
                        ShowParentChild = false;
                    }


                    if (arrayPreferences[3].ToString() == "")
                    {
                        //Do Nothing
                    }
                    else if (arrayPreferences[3].ToString() == "1")
                    {
                        chkAutoComplete.Checked = true;
                    }
                    else
                    {
                        chkAutoComplete.Checked = false;
                    }
                }
                else
                {
                    MessageBox.Show(this, "A problem was encountered while trying to retrieve user settings.", "SNOMED CT Lookup  - Error retrieve user settings");
                    return;
                }
            }
        }

        /// <summary>
        /// Shows or hides the grid's right-click menu and its four expand/collapse entries, and
        /// attaches the menu to the grid or detaches it. In RxNorm ("1552") it is always turned
        /// off. Only visibility is set here; whether the entries are enabled is decided by
        /// ExecuteSearch and the search-type handlers.
        /// </summary>
        private void DisplayGridMenu(bool blnEnabled)
        {
            if (this.Namespace == "1552")
                blnEnabled = false;

            this.utbmSNOMED.Tools["Right Click Menu"].SharedProps.Visible = blnEnabled;
            this.utbmSNOMED.Tools["Right Click Menu"].SharedProps.Enabled = blnEnabled;
            this.utbmSNOMED.Tools["Expand All"].SharedProps.Visible = blnEnabled;
            this.utbmSNOMED.Tools["Expand Selected"].SharedProps.Visible = blnEnabled;
            this.utbmSNOMED.Tools["Collapse All"].SharedProps.Visible = blnEnabled;
            this.utbmSNOMED.Tools["Collapse Selected"].SharedProps.Visible = blnEnabled;

            if (blnEnabled == true)
            {
                
                this.utbmSNOMED.SetContextMenuUltra(this.ugdSNOMEDResults, "Right Click Menu");                
            }
            else
            {
                this.utbmSNOMED.SetContextMenuUltra(this.ugdSNOMEDResults, null);
            }
        }

        /// <summary>
        /// Writes the current controls back in the order GetUserSettings reads them, so each saved
        /// setting comes back on the next load. With Fully specified, 50 results, parent/child
        /// unchecked and autocomplete not disabled, a blank namespace sends "BSTS SET USER
        /// PREFS^36^F|50|0|0". A reply with RESULT "-1" carries ERROR_MESSAGE, which is appended to
        /// the message shown.
        /// </summary>
        private void SaveUserSettings()
        {
            if (this.SNOMEDCTRemoteSession != null)
            {

                string strSQL = "BSTS SET USER PREFS";
                if (this.Namespace != null && this.Namespace != string.Empty)
                {
                    strSQL = strSQL + "^" + this.Namespace + "^";
                }
                else
                {
                    strSQL = strSQL + "^36" + "^";
                }
                                
                if (this.radSynonym.Checked)
                {
                    strSQL = strSQL + "S|";
                }
                else
                {
                    strSQL = strSQL + "F|";
                }

                // The result-count radios share one panel, so at most one is checked and at most
                // one count segment is added.
                if (this.radResults25.Checked)
                {
                    strSQL = strSQL + "25|";
                }
                if (this.radResults50.Checked)
                {
                    strSQL = strSQL + "50|";
                }
                if (this.radResults100.Checked)
                {
                    strSQL = strSQL + "100|";
                }
                if (radResults200.Checked)
                {
                    strSQL = strSQL + "200|";
                }
                if (radResultsALL.Checked)
                {
                    strSQL = strSQL + "ALL|";
                }

                if (chkShowPCrelationship.Checked)
                {
                    strSQL = strSQL + "1|";
                }
                else
                {
                    strSQL = strSQL + "0|";
                }

                if (chkAutoComplete.Checked)
                {
                    strSQL = strSQL + "1";
                }
                else
                {
                    strSQL = strSQL + "0";
                }

                DataTable dt;
                try
                {
                    dt = RPMSDataTable(strSQL, "SaveSettings");
                }
                catch (Exception ex)
                {
                    string strMessage = "A problem was encountered while trying to save user settings.\n";
                    if (ex.Message != null)
                        strMessage = strMessage + "\n" + ex.Message;

                    if (ex.InnerException != null && ex.InnerException.Message != null)
                        strMessage = strMessage + "\n" + ex.InnerException.Message;

                    MessageBox.Show(strMessage, "SNOMED CT Lookup  - Error saving user settings");
                    return;
                }

                if (dt.Rows.Count != 1)
                {
                    MessageBox.Show("A problem was encountered while trying to save user settings." , "SNOMED CT Lookup  - Error saving user settings");
                }

                if (dt.Rows.Count == 1)
                {
                    DataRow dr = dt.Rows[0];

                    string strResult = dr["RESULT"].ToString();

                    if(strResult == "-1")
                    {
                        string strErrorMessage = dr["ERROR_MESSAGE"].ToString();

                        MessageBox.Show(this, "A problem was encountered while trying to save user settings." + strErrorMessage, "SNOMED CT Lookup  - Error saving user settings");
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(this, "A problem was encountered while trying to save user settings.", "SNOMED CT Lookup  - Error saving user settings");
                }
            }
        }

        /// <summary>
        /// Sends the set command with no preference string. When the server does not report "-1",
        /// the controls return to Fully specified, 50 results, parent/child off and autocomplete
        /// enabled. Changing those controls fires their handlers: switching back to Fully specified
        /// clears the grid, and unchecking parent/child re-runs its filter.
        /// </summary>
        private void RestoreUserDefaultSettings()
        {
            if (this.SNOMEDCTRemoteSession != null)
            {
                string strSQL = "BSTS SET USER PREFS";
                if (this.Namespace != null && this.Namespace != string.Empty)
                {
                    strSQL = strSQL + "^" + this.Namespace;
                }
                else
                {
                    strSQL = strSQL + "^36";
                }

                DataTable dt;
                try
                {
                    dt = RPMSDataTable(strSQL, "RestoreSettings");
                }
                catch (Exception ex)
                {
                    string strMessage = "A problem was encountered while trying to restore user settings.\n";
                    if (ex.Message != null)
                        strMessage = strMessage + "\n" + ex.Message;

                    if (ex.InnerException != null && ex.InnerException.Message != null)
                        strMessage = strMessage + "\n" + ex.InnerException.Message;

                    MessageBox.Show(strMessage, "SNOMED CT Lookup  - Error restoring user settings");
                    return;
                }

                if (dt.Rows.Count == 1)
                {
                    DataRow dr = dt.Rows[0];

                    string strResult = dr["RESULT"].ToString();

                    if (strResult == "-1")
                    {
                        string strErrorMessage = dr["ERROR_MESSAGE"].ToString();

                        MessageBox.Show(this, "A problem was encountered while trying to restore user settings." + strErrorMessage, "SNOMED CT Lookup  - Error restoring user settings");
                        return;
                    }
                    else
                    {
                        this.radFully.Checked = true;
                        this.radResults50.Checked = true;
                        this.chkShowPCrelationship.Checked = false;
                        this.chkAutoComplete.Checked = false;
                    }
                }
                else
                {
                    MessageBox.Show(this, "A problem was encountered while trying to restore user settings.", "SNOMED CT Lookup  - Error restoring user settings");
                }
            }
        }

        /// <summary>
        /// Fills lstSubset from the server, filtered by DefaultSubset, preselects SelectedSubset
        /// and records the locked codes in alLocked. It first disables the list and makes the IHS
        /// button the accept button. Only a full run re-enables the list, so each early return (an
        /// error, or RxNorm without defaults) leaves it disabled. Both caller lists are consumed.
        /// </summary>
        private void GetSubset()
        {
            this.lstSubset.Enabled = false;
            this.AcceptButton = this.ubtnIHSSNOMED;

            if (this.SNOMEDCTRemoteSession != null)
            {
                // The command has four forms. RxNorm sends the namespace alone, and other
                // namespaces add "|1||". With no namespace, a non-null DefaultSubset sends "|||"
                // and a null one sends "|||1".
                string strSQL = string.Empty;
                if (this.blnRXNorm)
                {
                    strSQL = "BSTS GET SUBSET LIST^" + this.Namespace;
                }
                else
                {
                    if (this.Namespace != null && this.Namespace != string.Empty)
                    {
                        strSQL = "BSTS GET SUBSET LIST^" + this.Namespace + "|1||";
                    }
                    else if (this.DefaultSubset != null)
                    {
                        strSQL = "BSTS GET SUBSET LIST^|||";
                    }
                    else
                    {
                        strSQL = "BSTS GET SUBSET LIST^|||1";
                    }
                }
                
                DataTable dt;
                try
                {
                    dt = RPMSDataTable(strSQL, "Subset");
                }
                catch (Exception ex)
                {
                    string strMessage = "A problem was encountered while trying to locate subsets.\n";
                    if (ex.Message != null)
                        strMessage = strMessage + "\n" + ex.Message;

                    if (ex.InnerException != null && ex.InnerException.Message != null)
                        strMessage = strMessage + "\n" + ex.InnerException.Message;

                    MessageBox.Show(strMessage, "SNOMED CT Lookup  - Error loading subsets");
                    return;
                }

                // A case-sensitive primary key on SUBSET lets Rows.Contains check each default
                // code by exact match.
                dt.CaseSensitive = true;
                DataColumn[] key = new DataColumn[1];
                DataColumn column = dt.Columns["SUBSET"];
                key[0] = column;
                dt.PrimaryKey = key;

                if (this.lstSubset.DataSource != null)
                    this.lstSubset.DataSource = null;

                // RxNorm subsets are offered only when the caller names them.
                if (this.blnRXNorm && (this.DefaultSubset == null || this.DefaultSubset.Count == 0))
                    return;

                // Builds a RowFilter from the default codes the server actually returned, doubling
                // single quotes for the filter syntax, and empties DefaultSubset as it goes.
                // Defaults "A" and "B'", both present, give SUBSET = 'A' OR SUBSET = 'B'''. A code
                // the server did not return is skipped. The do-while needs at least one entry,
                // which blnDefaultsGiven guarantees.
                string strFilter = string.Empty;
                bool blnDefaultsGiven = this.DefaultSubset != null && this.DefaultSubset.Count > 0;
                if (blnDefaultsGiven)
                {
                    string strSubset = string.Empty;

                    do
                    {
                        strSubset = this.DefaultSubset[0] as string;

                        if (dt.Rows.Contains(strSubset))
                        {
                            if (strFilter != "")
                            {
                                strFilter = strFilter + " OR SUBSET = '" + strSubset.Replace("'", "''") + "'";
                            }
                            else
                            {
                                strFilter = "SUBSET = '" + strSubset.Replace("'", "''") + "'";
                            }
                        }
                        DefaultSubset.RemoveAt(0);
                    } while (DefaultSubset.Count > 0);
                }

                // Items display DISPLAY_SUBSETS but are matched and sent by their SUBSET code.
                this.lstSubset.DisplayMember = "DISPLAY_SUBSETS";
                this.lstSubset.ValueMember = "SUBSET";

                if (strFilter != "")
                {
                    dt.DefaultView.RowFilter = strFilter;
                }
                else
                {
                    // In RxNorm mode, no matching default leaves nothing to offer, so the list
                    // stays unbound.
                    if (this.blnRXNorm)
                        return;

                    // Defaults were given but none matched. The filter then keeps only rows with
                    // an empty code instead of showing every subset.
                    if (blnDefaultsGiven)
                    {
                        dt.DefaultView.RowFilter = "SUBSET = ''";
                    }
                }

                // The selection handler is detached while the list is bound and preselected. This
                // stops binding and SetSelected from re-running the lock check and the subset
                // filter. It is attached again at the end.
                this.lstSubset.SelectedIndexChanged -= new System.EventHandler(this.lstSubset_SelectedIndexChanged);
                this.lstSubset.DataSource = dt.DefaultView;
                
                this.lstSubset.ClearSelected();

                // Each SelectedSubset entry is "code" or "code:1". The ":1" form sets the accept
                // button to ALL SNOMED (IHS in RxNorm), and without a namespace it disables the
                // IHS button; this happens even if the code is not listed. The code goes into
                // alLocked only when it matches a list item. For "ABC:1", ABC is selected and
                // locked. Matching ignores case and skips empty codes.
                if (this.SelectedSubset != null && this.SelectedSubset.Count > 0)
                {
                    string strSubset = string.Empty;
                    bool blnLockSubset = false;

                    do
                    {

                        strSubset = this.SelectedSubset[0] as string;

                        blnLockSubset = false;

                        if (strSubset.Contains(":"))
                        {
                            string[] strSubsetData = strSubset.Split(':');
                            strSubset = strSubsetData[0];

                            if (strSubsetData[1].ToString() == "1")
                            {
                                blnLockSubset = true;

                                if (this.Namespace == "1552")
                                {
                                    this.AcceptButton = this.ubtnIHSSNOMED;
                                }
                                else
                                {
                                    this.AcceptButton = this.ubtnALLSNOMED;
                                }


                                if (this.Namespace != null && this.Namespace != string.Empty)
                                {
                                    //Do Not Disable button in Problem List
                                }
                                else
                                {
                                    this.ubtnIHSSNOMED.Enabled = false;
                                }
                            }
                        }

                        string strDataRowValue = string.Empty;
                        for (int i = 0; i < this.lstSubset.Items.Count; i++)
                        {
                            DataRowView dataRowView1 = (DataRowView)this.lstSubset.Items[i];

                            strDataRowValue = dataRowView1["SUBSET"].ToString();

                            if (strDataRowValue.Length > 0)
                            {
                                if (strSubset.ToUpper() == strDataRowValue.ToUpper())
                                {
                                    this.lstSubset.SetSelected(i, true);

                                    if (blnLockSubset == true)
                                        alLocked.Add(strSubset);
                                }
                            }
                        }

                        SelectedSubset.RemoveAt(0);
                    } while (SelectedSubset.Count > 0);
                }

                this.lstSubset.SelectedIndexChanged += new System.EventHandler(this.lstSubset_SelectedIndexChanged);
                this.lstSubset.Enabled = true;
            }
        }

        /// <summary>
        /// Runs one search and rebuilds the grid. strSearchText is only checked for "^", which
        /// would split the command's fields; the command takes the box's current text. The format
        /// is text|F or S|namespace|scope|date|count^1. For "heart attack", Fully specified, blank
        /// namespace, IHS scope and 50 results, it sends BSTS SNOMED SEARCH^heart attack|F||IHS
        /// Problem List|&lt;date&gt;|50^1. The date uses the current culture's short date form. ALL
        /// sends 1000000, and an unknown scope adds no segment.
        /// </summary>
        private void ExecuteSearch(string strSearchText, string strSearchType)
        {
            //Security Checks
            if(strSearchText.Contains("^"))
            {
                MessageBox.Show("The \"^\" character is not allowed in the search criteria, please remove this character and try again.", "SNOMED CT Lookup");
                this.autoCompleteTextBox1.Select();
                return;
            }
            //End Security Check

            this.ubtnSelect.Enabled = false;
            // Select stays disabled and the status text stays empty until a row is picked from the
            // new results.
            lblDescription.Text = "";

            string strSQL = "BSTS SNOMED SEARCH^" + this.autoCompleteTextBox1.Text;

            if(this.radFully.Checked)
            {
                strSQL = strSQL + "|F";
            }
            if(this.radSynonym.Checked)
            {
                strSQL = strSQL + "|S";
            }

            if (this.Namespace != null && this.Namespace != string.Empty)
            {
                strSQL = strSQL + "|" + this.Namespace;
            }
            else
            {
                strSQL = strSQL + "|";
            }

            if (strSearchType == "ALL")
            {
                strSQL = strSQL + "|ALL";
            }
            else if (strSearchType == "IHS")
            {
                strSQL = strSQL + "|IHS Problem List";
            }
            else if (strSearchType == "FILTERED")
            {
                // FILTERED sends the codes selected in the list joined by "~", for example A~B.
                // With nothing selected the segment is empty.
                string strSelectedSubset = string.Empty;

                foreach (DataRowView drdSelected in this.lstSubset.SelectedItems)
                {
                    if (strSelectedSubset == string.Empty)
                    {
                        strSelectedSubset = strSelectedSubset + drdSelected["SUBSET"].ToString();
                    }
                    else
                    {
                        strSelectedSubset = strSelectedSubset + "~" + drdSelected["SUBSET"].ToString();
                    }

                }

                strSQL = strSQL + "|" + strSelectedSubset;
            }
            else if(strSearchType == "RXNORM")
            {
                // RXNORM sends the locked codes instead of the list selection, joined the same
                // way.
                string strSelectedSubset = string.Empty;

                for(int intIndex = 0; intIndex < this.alLocked.Count; intIndex++)
                {
                    if (strSelectedSubset == string.Empty)
                    {
                        strSelectedSubset = this.alLocked[intIndex].ToString();
                    }
                    else
                    {
                        strSelectedSubset = strSelectedSubset + "~" + this.alLocked[intIndex].ToString();
                    }
                }

                strSQL = strSQL + "|" + strSelectedSubset;
            }

            strSQL = strSQL + "|" + this.udteSearchDate.DateTime.Date.ToShortDateString();

            if (this.radResults25.Checked)
            {
                strSQL = strSQL + "|" + "25";
            }
            else if (this.radResults50.Checked)
            {
                strSQL = strSQL + "|" + "50";
            }
            else if (this.radResults100.Checked)
            {
                strSQL = strSQL + "|" + "100";
            }
            else if (this.radResults200.Checked)
            {
                strSQL = strSQL + "|" + "200";
            }
            else if (this.radResultsALL.Checked)
            {
                strSQL = strSQL + "|" + "1000000";
            }

            //Include Array Counter
            strSQL = strSQL + "^" + "1";

            DataTable dt;
            try
            {
                // RPMSDataTable names the table "AllData", which is the key for both the dataset
                // table and the grid band. The reply must carry PRB_TRM, MAPPED_ICD and ISA;
                // otherwise setting the captions throws and the lookup error below is shown.
                dt = RPMSDataTable(strSQL, "AllData");
                dt.Columns["PRB_TRM"].Caption = "Problem";
                dt.Columns["MAPPED_ICD"].Caption = "Mapped ICD";
                dt.Columns["ISA"].Caption = "\'is a\' relationship";
                dt.AcceptChanges();

                // Once the grid has been bound, the old results are torn down in this order: the
                // SYNS relation, then the constraints and rows of both tables, then the grid is
                // rebound to the emptied set. A failure here also ends in the lookup error
                // message.
                if (this.ugdSNOMEDResults.DataSource != null)
                {                    
                    if (this.m_dsSNOMEDCTLookup.Relations.IndexOf("SYNS") != -1)
                    this.m_dsSNOMEDCTLookup.Relations.Remove("SYNS");

                    if (this.m_dsSNOMEDCTLookup.Tables.IndexOf("AllData") != -1)
                    {
                        this.m_dsSNOMEDCTLookup.Tables["AllData"].Constraints.Clear();

                        if (this.m_dsSNOMEDCTLookup.Tables.IndexOf("SYNS") != -1)
                        {
                            this.m_dsSNOMEDCTLookup.Tables["SYNS"].Constraints.Clear();
                            this.m_dsSNOMEDCTLookup.Tables["SYNS"].Clear();
                        }


                        this.m_dsSNOMEDCTLookup.Tables["AllData"].Clear();

                        this.ugdSNOMEDResults.DataSource = this.m_dsSNOMEDCTLookup;
                    }
                }
            }
            catch (Exception ex)
            {
                string strMessage = "A problem was encountered while trying to locate a record for the given search text.\n";
                if (ex.Message != null)
                    strMessage = strMessage + "\n" + ex.Message;

                if (ex.InnerException != null && ex.InnerException.Message != null)
                    strMessage = strMessage + "\n" + ex.InnerException.Message;

                MessageBox.Show(strMessage, "SNOMED CT Lookup - Error during lookup");
                return;
            }
                        
            // Namespace callers get the server's text unchanged. Only the default lookup reformats
            // ICD and ISA for multi-line cells.
            if (this.Namespace != null && this.Namespace != string.Empty)            
            {
                //Do not reformat data for Problem List call
            }
            else
            {
                // Character 28 separates entries and character 29 separates the fields inside an
                // entry. Each MAPPED_ICD entry becomes one line. For fully specified searches, ISA
                // is rebuilt from the third field of each entry: two entries whose third fields
                // are X and Y give "is a X" and "is a Y" on separate lines. Every ISA entry needs
                // at least three fields.
                foreach (DataRow dr in dt.Rows)
                {
                    string strICD = dr["MAPPED_ICD"].ToString();
                    dr["MAPPED_ICD"] = strICD.Replace(((char)28).ToString(), ((char)10).ToString());
                    
                    if (this.radFully.Checked)
                    {
                        string strIsA = dr["ISA"].ToString();

                        dr["ISA"] = string.Empty;

                        string[] arrayIsA = strIsA.Split((char)28);                        
                        
                        foreach (string strArrayIsA in arrayIsA)
                        {
                            string[] arrayIsASplit = strArrayIsA.Split((char)29);
                            dr["ISA"] = dr["ISA"] + "is a " + arrayIsASplit[2].ToString() + ((char)10).ToString();
                        }
                    }
                    else //Synonym Search
                    {
                        // Synonym rows start with the fully specified term, prefixed with "synonym
                        // for " when ISA_SYN_HDR is S. Indented "is a" lines built from the same
                        // ISA entries follow.
                        string strIsA = dr["ISA"].ToString();

                        dr["ISA"] = string.Empty;

                        string[] arrayIsA = strIsA.Split((char)28);

                        if (dr["ISA_SYN_HDR"].ToString() == "S")
                            dr["ISA"] = "synonym for " + dr["FSN_TRM"].ToString() + ((char)10).ToString();
                        else
                            dr["ISA"] = dr["FSN_TRM"].ToString() + ((char)10).ToString();

                        foreach (string strArrayIsA in arrayIsA)
                        {
                            string[] arrayIsASplit = strArrayIsA.Split((char)29);
                            if (this.radFully.Checked)
                            {
                                dr["ISA"] = dr["ISA"] + "is a " + arrayIsASplit[2].ToString() + ((char)10).ToString();
                            }
                            else
                            {
                                dr["ISA"] = dr["ISA"] + "   is a " + arrayIsASplit[2].ToString() + ((char)10).ToString();
                            }
                        }
                    }
                }

                // AcceptChanges marks the rewritten rows as unchanged before they are copied into
                // the dataset.
                dt.AcceptChanges();
            }

            // Check if m_dsSNOMEDCTLookup contains the key AllData
            // if so use importrow otherwise use the import data
            if (m_dsSNOMEDCTLookup.Tables.IndexOf("AllData") != -1)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    m_dsSNOMEDCTLookup.Tables["AllData"].ImportRow(dr);
                }
            }
            else
            {
                m_dsSNOMEDCTLookup.Tables.Add(dt);
            }

            // Synonym child rows exist only for fully specified searches in namespace 36 or blank.
            // Synonym searches and other namespaces show a flat list.
            if (this.radFully.Checked)
            {
                if (this.bln36orBlankNamespace)
                {
                    // SYNS gets one row per character-28 entry of a result's SYNONYMS, with fields
                    // split on character 29: description id, text, then a type. The type sets
                    // SYN_SORT_ORDER: Preferred 1, Synonym 2, Parent 3, Child 4, anything else 0.
                    // "d1<29>Heart attack<29>Preferred" gives DESC_ID d1, SYNONYMS Heart attack
                    // and order 1. CONCID, the reformatted MAPPED_ICD and the status columns are
                    // copied from the parent, so a child row can be returned on its own.
                    DataTable dtSynonyms = new DataTable();
                    dtSynonyms.TableName = "SYNS";
                    dtSynonyms.Columns.Add("CONCID", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("DESC_ID", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("MAPPED_ICD", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("SYNONYMS", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("SYN_SORT", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("SYN_SORT_ORDER", Type.GetType("System.Int32"));
                    dtSynonyms.Columns.Add("SUBSETS", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("PROMPT_LATERALITY", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("DEFAULT_STATUS", Type.GetType("System.String"));
                    dtSynonyms.Columns.Add("REQUIRE_EPISODICITY", Type.GetType("System.String"));
                    dtSynonyms.AcceptChanges();

                    foreach (DataRow dr in dt.Rows)
                    {
                        string strSynonyms = dr["SYNONYMS"].ToString();

                        // First split by arrow for the rows
                        string[] arraySynonyms = strSynonyms.Split((char)28);

                        foreach (string strArraySynonyms in arraySynonyms)
                        {
                            string[] arraySynonymsColumns = strArraySynonyms.Split((char)29);

                            DataRow newRow = dtSynonyms.NewRow();

                            newRow["CONCID"] = dr["CONCID"].ToString();

                            newRow["DESC_ID"] = arraySynonymsColumns[0].ToString();
                            newRow["MAPPED_ICD"] = dr["MAPPED_ICD"].ToString();
                            newRow["SYNONYMS"] = arraySynonymsColumns[1].ToString();

                            switch (arraySynonymsColumns[2].ToString())
                            {
                                case "Preferred":
                                    newRow["SYN_SORT_ORDER"] = 1;
                                    break;
                                case "Synonym":
                                    newRow["SYN_SORT_ORDER"] = 2;
                                    break;
                                case "Parent":
                                    newRow["SYN_SORT_ORDER"] = 3;
                                    break;
                                case "Child":
                                    newRow["SYN_SORT_ORDER"] = 4;
                                    break;
                                default:
                                    newRow["SYN_SORT_ORDER"] = 0;
                                    break;
                            }

                            newRow["SYN_SORT"] = arraySynonymsColumns[2].ToString();
                            newRow["SUBSETS"] = dr["SUBSETS"].ToString();
                            newRow["PROMPT_LATERALITY"] = dr["PROMPT_LATERALITY"].ToString();
                            newRow["DEFAULT_STATUS"] = dr["DEFAULT_STATUS"].ToString();
                            newRow["REQUIRE_EPISODICITY"] = dr["REQUIRE_EPISODICITY"].ToString();
                            dtSynonyms.Rows.Add(newRow);
                            dtSynonyms.AcceptChanges();
                        }
                    }

                    dtSynonyms.Columns["SYNONYMS"].Caption = "Synonyms";
                    dtSynonyms.AcceptChanges();

                    // An existing SYNS table is emptied and refilled, keeping the table the grid
                    // band is bound to. On the first search the new table is added instead.
                    if (m_dsSNOMEDCTLookup.Tables.IndexOf("SYNS") != -1)
                    {
                        m_dsSNOMEDCTLookup.Tables["SYNS"].Constraints.Clear();
                        m_dsSNOMEDCTLookup.Tables["SYNS"].Clear();

                        foreach (DataRow dr in dtSynonyms.Rows)
                        {
                            m_dsSNOMEDCTLookup.Tables["SYNS"].ImportRow(dr);
                        }
                    }
                    else
                    {
                        m_dsSNOMEDCTLookup.Tables.Add(dtSynonyms);
                    }

                    // The relation is created without constraints, so child rows need no unique
                    // parent key and can be cleared freely. It is removed before every later
                    // search and in ClearGrid.
                    m_dsSNOMEDCTLookup.Relations.Add("SYNS", m_dsSNOMEDCTLookup.Tables["AllData"].Columns["CONCID"],
                        m_dsSNOMEDCTLookup.Tables["SYNS"].Columns["CONCID"], false);


                }
            }

            // Rebinding and then hiding every root column leaves only PRB_TRM visible. For the
            // default lookup, ISA (multi-line) and MAPPED_ICD (at least 75 wide) are shown as
            // well.
            this.ugdSNOMEDResults.DataSource = this.m_dsSNOMEDCTLookup;

            foreach (UltraGridColumn gridColumn in this.ugdSNOMEDResults.Rows.Band.Columns)
            {
                gridColumn.Hidden = true;
            }

            if (this.ugdSNOMEDResults.DisplayLayout.Bands.Exists("AllData"))
            {
                if (this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns.Exists("PRB_TRM"))
                {
                    this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["PRB_TRM"].Hidden = false;
                }

                if (this.Namespace != null && this.Namespace != string.Empty)            
                {
                    //Do not show more columns for Problem List Call                
                }
                else
                {
                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns.Exists("ISA"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["ISA"].Hidden = false;
                        this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["ISA"].CellMultiLine = DefaultableBoolean.True;
                    }

                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns.Exists("MAPPED_ICD"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["MAPPED_ICD"].Hidden = false;
                        this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["MAPPED_ICD"].MinWidth = 75;
                    }
                }
            }

            // In the child band only SYNONYMS and SYN_SORT stay visible. SYN_SORT is also hidden
            // for a non-empty namespace such as "36", so it shows only when Namespace is null or
            // empty.
            if (this.radFully.Checked)
            {
                if (this.ugdSNOMEDResults.DisplayLayout.Bands.Exists("SYNS"))
                {
                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("CONCID"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["CONCID"].Hidden = true;
                    }

                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("DESC_ID"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["DESC_ID"].Hidden = true;
                    }

                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("MAPPED_ICD"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["MAPPED_ICD"].Hidden = true;
                    }
                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("SUBSETS"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["SUBSETS"].Hidden = true;
                    }
                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("PROMPT_LATERALITY"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["PROMPT_LATERALITY"].Hidden = true;
                    }
                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("DEFAULT_STATUS"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["DEFAULT_STATUS"].Hidden = true;
                    }

                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("REQUIRE_EPISODICITY"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["REQUIRE_EPISODICITY"].Hidden = true;
                    }

                    if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("SYN_SORT_ORDER"))
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["SYN_SORT_ORDER"].Hidden = true;
                    }

                    if (this.Namespace != null && this.Namespace != string.Empty)            
                    {
                        //Do not show more columns for Problem List Call
                        if (this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns.Exists("SYN_SORT"))
                        {
                            this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["SYN_SORT"].Hidden = true;
                        }
                    }
                }
            }

            this.ResizeColumns();

            //Confirm grid contains rows before executing subset filter which suppresses rows.
            //This allows 1 or 0 rows to always be visible when a subset filter is applied.
            if (this.ugdSNOMEDResults.Rows.Count > 0)
            {
                // The subset filter runs before the parent/child filter. The expand and collapse
                // tools are enabled only when child rows exist, that is, for fully specified
                // searches in namespace 36 or blank.
                this.ExecuteSubsetFilter();

                if (this.radFully.Checked)
                {                    
                    if (this.bln36orBlankNamespace)
                    {
                        this.ExecuteParentChildFilter();

                        this.utbmSNOMED.Tools["Expand All"].SharedProps.Enabled = true;
                        this.utbmSNOMED.Tools["Expand Selected"].SharedProps.Enabled = true;
                        this.utbmSNOMED.Tools["Collapse All"].SharedProps.Enabled = true;
                        this.utbmSNOMED.Tools["Collapse Selected"].SharedProps.Enabled = true;

                        this.DisplayGridMenu(true);

                        ubtnExpandAll.Enabled = true;
                    }
                }
                else
                {
                    utbmSNOMED.Tools["Expand All"].SharedProps.Enabled = false;
                    utbmSNOMED.Tools["Expand Selected"].SharedProps.Enabled = false;
                    utbmSNOMED.Tools["Collapse All"].SharedProps.Enabled = false;
                    utbmSNOMED.Tools["Collapse Selected"].SharedProps.Enabled = false;

                    this.DisplayGridMenu(false);

                    ubtnExpandAll.Enabled = false;
                }

                ubtnExpandAll.Text = "Expand All";
            }
            else
            {
                // With no rows, the grid menu and its tools are switched off, so expand and
                // collapse cannot act on an empty grid.
                utbmSNOMED.Tools["Expand All"].SharedProps.Enabled = false;
                utbmSNOMED.Tools["Expand Selected"].SharedProps.Enabled = false;
                utbmSNOMED.Tools["Collapse All"].SharedProps.Enabled = false;
                utbmSNOMED.Tools["Collapse Selected"].SharedProps.Enabled = false;

                this.DisplayGridMenu(false);
            }
        }

        /// <summary>
        /// Shows only the top-level rows whose SUBSETS value, split on character 28, contains a
        /// code selected in the list. The comparison is exact and case-sensitive. A row with
        /// A&lt;28&gt;B is shown when B is selected and hidden when only C is. With nothing
        /// selected, every row is shown. Child rows are not touched.
        /// </summary>
        private void ExecuteSubsetFilter()
        {
            if (this.lstSubset.SelectedItems.Count > 0 && this.ugdSNOMEDResults.Rows.Count > 0)
            {
                foreach (UltraGridRow ugr in this.ugdSNOMEDResults.Rows)
                {
                    ugr.Hidden = true;
                }
                foreach (UltraGridRow ugr in this.ugdSNOMEDResults.Rows)
                {
                    string[] arrayRowSubsets = UGCToStr(ugr, "SUBSETS").Split(((char)28));

                    foreach (string strArrayRowSubsetValue in arrayRowSubsets)
                    {
                        if (strArrayRowSubsetValue != "")
                        {
                            foreach (DataRowView drv in this.lstSubset.SelectedItems)
                            {
                                if (strArrayRowSubsetValue == drv["SUBSET"].ToString())
                                {
                                    ugr.Hidden = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (UltraGridRow ugr in this.ugdSNOMEDResults.Rows)
                {
                    ugr.Hidden = false;
                }
            }

            this.ResizeColumns();
        }

        /// <summary>
        /// Walks every data row of the SYNS band and shows or hides the rows with sort order 3 or 4
        /// (Parent or Child) to match the checkbox. Preferred and Synonym rows are left as they
        /// are. It indexes the SYNS band directly, so it expects that band to exist whenever the
        /// grid has rows.
        /// </summary>
        private void ExecuteParentChildFilter()
        {
            if (this.ugdSNOMEDResults.Rows.Count > 0)
            {
                foreach (UltraGridRow ugr in this.ugdSNOMEDResults.Rows.GetRowEnumerator(GridRowType.DataRow, this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"], null))
                {
                    if(ugr.Band.Columns.Exists("SYN_SORT_ORDER"))
                    {
                        string strSynonymHeader = UGCToStr(ugr, "SYN_SORT_ORDER");

                        if(strSynonymHeader == "3" || strSynonymHeader == "4")
                        {
                            if(this.chkShowPCrelationship.Checked)
                            {
                                ugr.Hidden = false;
                            }
                            else
                            {
                                ugr.Hidden = true;
                            }
                        }
                    }
                }
            }
            this.ResizeColumns();
        }

        /// <summary>
        /// Replaces the suggestion list with the server's type-ahead results for the current text,
        /// limited to the locked subsets. Old items are cleared first, so a caret in the text or a
        /// failed call leaves no suggestions. A null Namespace is joined as empty text. Each
        /// RESULTS value becomes both the entry text and its match string. The list is shown after
        /// a delay even when no row came back.
        /// </summary>
        public void ExecuteAutoCompleteSearchText()
        {
            this.autoCompleteTextBox1.Items.Clear();

            if (this.autoCompleteTextBox1.Text.Contains("^"))
                return;

            string strSelectedSubset = string.Empty;

            for (int intIndex = 0; intIndex < this.alLocked.Count; intIndex++)
            {
                if (strSelectedSubset == string.Empty)
                {
                    strSelectedSubset = this.alLocked[intIndex].ToString();
                }
                else
                {
                    strSelectedSubset = strSelectedSubset + "~" + this.alLocked[intIndex].ToString();
                }
            }

            //Calc- BSTS SEARCH TYPE AHEAD^36^10^{text} ^{subset}^{subset}
            string strSQL = "BSTS SEARCH TYPE AHEAD^" + this.Namespace + "^" + this.AutoCompleteNumberofRecords + "^" + this.autoCompleteTextBox1.Text.ToString() + "^" + strSelectedSubset;

            try
            {
                DataTable dt = RPMSDataTable(strSQL, "Terms");

                if(dt.Rows.Count > 0)
                {
                    AutoCompleteStringCollection acscSearches = new AutoCompleteStringCollection();

                    foreach (DataRow dr in dt.Rows)
                    {
                        autoCompleteTextBox1.Items.Add(new UI.Input.AutoCompleteEntry(dr["RESULTS"].ToString(), new string[] { dr["RESULTS"].ToString() }));
                    }
                }

                autoCompleteTextBox1.DelayedShowList();
            }
            catch
            {
                //Fail silently on this event
            }           
        }

        /// <summary>
        /// Lays out the columns for the visible rows, and does nothing before data is bound or when
        /// there are no rows. In fully specified mode it sizes the AllData band with two-line
        /// wrapped headers. In namespace 36 or blank it also hides the SYNS headers and sorts the
        /// child rows ascending by SYN_SORT_ORDER: other types (0) first, then Preferred, Synonym,
        /// Parent and Child. Synonym mode applies the same sizing to the whole layout.
        /// </summary>
        private void ResizeColumns()
        {
            if (this.ugdSNOMEDResults.DataSource != null && this.ugdSNOMEDResults.Rows.Count > 0)
            {
                if (this.radFully.Checked)
                {
                    this.ugdSNOMEDResults.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                    this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].ColHeaderLines = 2;
                    this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Override.WrapHeaderText = DefaultableBoolean.True;
                    this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, true);

                    if (this.bln36orBlankNamespace)
                    {
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].ColHeadersVisible = false;
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["SYN_SORT_ORDER"].SortIndicator = SortIndicator.Ascending;
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].Columns["SYN_SORT"].MinWidth = 75;
                        this.ugdSNOMEDResults.DisplayLayout.Bands["SYNS"].PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, true);
                    }
                }
                else
                {
                    this.ugdSNOMEDResults.DisplayLayout.Bands["AllData"].ColHeaderLines = 2;
                    this.ugdSNOMEDResults.DisplayLayout.Override.WrapHeaderText = DefaultableBoolean.True;
                    this.ugdSNOMEDResults.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, true);
                    this.ugdSNOMEDResults.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                }
            }
        }

        /// <summary>
        /// Copies the single selected row into the output properties and closes the dialog with OK.
        /// Synonym mode and RxNorm read the top-level PRB_DSC and PRB_TRM. Fully specified child
        /// rows read DESC_ID and SYNONYMS, and top-level rows without DESC_ID read PREF_DSC and
        /// PREF_TRM. An early return, such as a refused concept, a lookup error or a cancelled
        /// laterality prompt, keeps the dialog open.
        /// </summary>
        private void ReturnSelectedSNOMED()
        {
            if (this.ugdSNOMEDResults.Selected.Rows.Count == 1)
            {
                string strRequireEpisodicity = string.Empty;
                string strPromptLaterality = string.Empty;

                UltraGridRow ugr = this.ugdSNOMEDResults.Selected.Rows[0];

                if (radFully.Checked)
                {
                    // CONCID exists in both bands, so the concept code is taken before deciding
                    // how to read the rest.
                    this.ConceptID = UGCToStr(ugr, "CONCID");

                    if (this.blnRXNorm)
                    {
                        this.DescriptionID = UGCToStr(ugr, "PRB_DSC");
                        this.Description = UGCToStr(ugr, "PRB_TRM");

                        string strTempICD = UGCToStr(ugr, "MAPPED_ICD"); //Prevent 47 Deep Strings
                        // The line breaks added when the result was reformatted become "^": X1 and
                        // X2 on two lines give X1^X2. Every return path below converts ICD the
                        // same way.
                        this.ICD = strTempICD.Replace(((char)10).ToString(), "^");

                        this.DefaultStatus = UGCToStr(ugr, "DEFAULT_STATUS");
                        strRequireEpisodicity = UGCToStr(ugr, "REQUIRE_EPISODICITY");
                        strPromptLaterality = UGCToStr(ugr, "PROMPT_LATERALITY");
                    }
                    else
                    {
                        if (ugr.Band.Columns.Exists("SYN_SORT"))
                        {
                            string strSynonymHeader = UGCToStr(ugr, "SYN_SORT");

                            // A Parent or Child row names a related concept, so its details come
                            // from the server by DESC_ID. If SELECTABLE is Y, every output is
                            // replaced from the server row. Otherwise the user is told, and
                            // DialogResult None keeps the dialog open. A reply with any row count
                            // other than one leaves all outputs except ConceptID unchanged and
                            // still finishes with OK.
                            if (strSynonymHeader.ToUpper() == "CHILD" || strSynonymHeader.ToUpper() == "PARENT")
                            {
                                string strSQL = "BSTS GET CONCEPT DETAIL^" + UGCToStr(ugr, "DESC_ID");

                                try
                                {
                                    DataTable dt = RPMSDataTable(strSQL, "ParentChildReplacementInfo");

                                    if (dt.Rows.Count == 1)
                                    {
                                        DataRow dr = dt.Rows[0];

                                        if (dr["SELECTABLE"].ToString().ToUpper() == "Y")
                                        {
                                            this.ConceptID = dr["CONCID"].ToString();
                                            this.DescriptionID = dr["PRB_DSC"].ToString();
                                            this.Description = dr["PRB_TRM"].ToString();

                                            string strTempICD = dr["ICD"].ToString(); //Prevent 47 Deep Strings
                                            this.ICD = strTempICD.Replace(((char)10).ToString(), "^");

                                            strRequireEpisodicity = dr["REQUIRE_EPISODICITY"].ToString();

                                            strPromptLaterality = dr["PROMPT_LATERALITY"].ToString();

                                            this.DefaultStatus = dr["DEFAULT_STATUS"].ToString();
                                        }
                                        else
                                        {
                                            MessageBox.Show(dr["PRB_TRM"].ToString() + " is currently not a selectable concept.\n\nPlease file a request if you would like to be able to select this concept in the future.", "SNOMED CT Lookup");
                                            this.DialogResult = DialogResult.None;
                                            return;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string strMessage = "A problem was encountered while trying to locate parent/child information.\n";
                                    if (ex.Message != null)
                                        strMessage = strMessage + "\n" + ex.Message;

                                    if (ex.InnerException != null && ex.InnerException.Message != null)
                                        strMessage = strMessage + "\n" + ex.InnerException.Message;

                                    MessageBox.Show(strMessage, "SNOMED CT Lookup  - Error during data retrieval");
                                    return;
                                }
                            }
                            else
                            {
                                // Preferred and Synonym child rows return their own description id
                                // and text.
                                if (ugr.Band.Columns.Exists("DESC_ID"))
                                {
                                    this.DescriptionID = UGCToStr(ugr, "DESC_ID");
                                    this.Description = UGCToStr(ugr, "SYNONYMS");
                                }
                                else
                                {
                                    this.DescriptionID = UGCToStr(ugr, "PREF_DSC");
                                    this.Description = UGCToStr(ugr, "PREF_TRM");
                                }

                                string strTempICD = UGCToStr(ugr, "MAPPED_ICD"); //Prevent 47 Deep Strings
                                this.ICD = strTempICD.Replace(((char)10).ToString(), "^");

                                strRequireEpisodicity = UGCToStr(ugr, "REQUIRE_EPISODICITY");

                                strPromptLaterality = UGCToStr(ugr, "PROMPT_LATERALITY");

                                this.DefaultStatus = UGCToStr(ugr, "DEFAULT_STATUS");
                            }
                        }
                        else
                        {
                            // Top-level rows in fully specified mode have no SYN_SORT column.
                            // Without a DESC_ID column they return the preferred description.
                            if (ugr.Band.Columns.Exists("DESC_ID"))
                            {
                                this.DescriptionID = UGCToStr(ugr, "DESC_ID");
                                this.Description = UGCToStr(ugr, "SYNONYMS");
                            }
                            else
                            {
                                this.DescriptionID = UGCToStr(ugr, "PREF_DSC");
                                this.Description = UGCToStr(ugr, "PREF_TRM");
                            }

                            string strTempICD = UGCToStr(ugr, "MAPPED_ICD"); //Prevent 47 Deep Strings
                            this.ICD = strTempICD.Replace(((char)10).ToString(), "^");

                            strRequireEpisodicity = UGCToStr(ugr, "REQUIRE_EPISODICITY");

                            strPromptLaterality = UGCToStr(ugr, "PROMPT_LATERALITY");

                            this.DefaultStatus = UGCToStr(ugr, "DEFAULT_STATUS");
                        }
                    }   
                }
                
                // Synonym mode always reads the top-level row's columns. The two radio buttons are
                // exclusive, so this block and the one above never both run.
                if(radSynonym.Checked)
                {
                    this.ConceptID = UGCToStr(ugr, "CONCID");
                    this.DescriptionID = UGCToStr(ugr, "PRB_DSC");
                    this.Description = UGCToStr(ugr, "PRB_TRM");
                    string strTempICD = UGCToStr(ugr, "MAPPED_ICD"); //Prevent 47 Deep Strings
                    this.ICD = strTempICD.Replace(((char)10).ToString(), "^");
                    this.DefaultStatus = UGCToStr(ugr, "DEFAULT_STATUS");
                    strRequireEpisodicity = UGCToStr(ugr, "REQUIRE_EPISODICITY");
                    strPromptLaterality = UGCToStr(ugr, "PROMPT_LATERALITY");
                }

                if (strRequireEpisodicity == "1")
                {
                    this.RequireEpisodicity = 1;
                }
                else
                {
                    this.RequireEpisodicity = 0;
                }



                // Laterality is asked for only when it is enabled and the row's PROMPT_LATERALITY
                // is "1". Pressing OK in the modal prompt maps Left, Right, Bilateral or
                // Unspecified to fixed internal and text pairs; any other value empties both.
                // Closing the prompt without OK returns before DialogResult is set, so the lookup
                // stays open.
                if (this.EnableLaterality == true)
                {
                    if (strPromptLaterality == "1")
                    {
                        this.DisplayLaterality = 1;
                        this.InternalLateralityValues = "";
                        this.ExternalLateralityValues = "";

                        m_Laterality = new Laterality();

                        if (m_Laterality.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            switch (m_Laterality.LateralityValue)
                            {
                                case "Left":
                                    this.InternalLateralityValues = "272741003|7771000";
                                    this.ExternalLateralityValues = "Laterality|Left";
                                    break;
                                case "Right":
                                    this.InternalLateralityValues = "272741003|24028007";
                                    this.ExternalLateralityValues = "Laterality|Right";
                                    break;
                                case "Bilateral":
                                    this.InternalLateralityValues = "272741003|51440002";
                                    this.ExternalLateralityValues = "Laterality|Bilateral";
                                    break;
                                case "Unspecified":
                                    this.InternalLateralityValues = "272741003|";
                                    this.ExternalLateralityValues = "Laterality|";
                                    break;
                                default:
                                    this.InternalLateralityValues = "";
                                    this.ExternalLateralityValues = "";
                                    break;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        this.DisplayLaterality = 0;
                        this.InternalLateralityValues = "";
                        this.ExternalLateralityValues = "";
                    }
                }

                // Setting DialogResult on a form shown modally closes it. Because the result is
                // OK, FormClosing keeps the outputs.
                this.ReturnNumberofRecords();
                this.ubtnSelect.Focus();
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Maps the checked count radio to its preference string. ALL is stored as "ALL", not as
        /// the 1000000 sent to the server. If no radio is checked, the value stays as it was.
        /// </summary>
        private void ReturnNumberofRecords()
        {
            if (this.radResults25.Checked)
            {
                this.NumberofRecords = "25";
            }
            else if (this.radResults50.Checked)
            {
                this.NumberofRecords = "50";
            }
            else if (this.radResults100.Checked)
            {
                this.NumberofRecords = "100";
            }
            else if (radResults200.Checked)
            {
                this.NumberofRecords = "200";
            }
            else if (radResultsALL.Checked)
            {
                this.NumberofRecords = "ALL";
            }
        }

        /// <summary>
        /// Reads a cell as text and never returns null. DBNull, a null cell (GetType on null throws
        /// and is caught) or any other failure gives an empty string. A column missing from the
        /// row's band also gives an empty string, after a message box that names the column.
        /// </summary>
        private static string UGCToStr(UltraGridRow row, string strColumnName)
        {
            try
            {
                object objReturn;
                if (row.Band.Columns.Exists(strColumnName))
                {
                    objReturn = row.GetCellValue(row.Band.Columns[strColumnName]);
                }
                else
                {
                    MessageBox.Show("Invalid Column Name Referenced: " + strColumnName);
                    return string.Empty;
                }

                if (objReturn.GetType() == typeof(DBNull))
                {
                    return string.Empty;
                }

                string strReturn = objReturn.ToString();
                if (strReturn == null)
                {
                    return string.Empty;
                }
                return strReturn;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs a command on the session, names the returned table and returns it.
        /// InvalidOperationException, IOException, and other exceptions whose message mentions
        /// BMXNetLib.ReceiveString count as a lost connection. A message is then shown and, when it
        /// returns OK, the process exits with code 1. Any other exception is rethrown so the caller
        /// can show its own message. The loop repeats only while no table has been produced.
        /// </summary>
        private DataTable RPMSDataTable(string strSQL, string strTableName)
        {
            DataTable dt = null;

            do
            {
                try
                {
                    DateTime myDateTimenow = DateTime.Now;
                    dt = SNOMEDCTRemoteSession.TableFromCommand(strSQL);
                    dt.TableName = strTableName;
                }
                catch (System.InvalidOperationException mNetErr)
                {
                    mNetErr.GetType();
                    if (MessageBox.Show("It appears that the network connection to the server has been broken.", "SNOMED CT Lookup network connection to server broken", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.OK)
                    {
                        Environment.Exit(1);
                    }
                    dt = RPMSDataTable(strSQL, strTableName);
                }
                catch (System.IO.IOException mnetErr2)
                {
                    mnetErr2.GetType();
                    if (MessageBox.Show("It appears that the network connection to the server has been broken.", "SNOMED CT Lookup network connection to server broken", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.OK)
                    {
                        Environment.Exit(1);
                    }
                    dt = RPMSDataTable(strSQL, strTableName);
                }
                catch (Exception ex)
                {
                    // Both checks must pass to reach the lost-connection path: an outer message
                    // that mentions the marker is still rethrown when its inner message exists and
                    // does not.
                    if (ex.Message != null && !ex.Message.Contains("BMXNetLib.ReceiveString"))
                        throw;

                    if (ex.InnerException != null && ex.InnerException.Message != null && !ex.InnerException.Message.Contains("BMXNetLib.ReceiveString"))
                        throw;

                    if (MessageBox.Show("It appears that the network connection to the server has been broken.", "SNOMED CT Lookup network connection to server broken", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.OK)
                    {
                        Environment.Exit(1);
                    }
                    dt = null;
                }
            } while (dt == null);

            return dt;
        }

        /// <summary>
        /// Empties the results the same way ExecuteSearch does before a new search, resets the
        /// expand button's caption and clears the status text. The mode radio handlers call it so
        /// rows built for one search type never show under the other type's layout.
        /// </summary>
        private void ClearGrid()
        {
            if (this.ugdSNOMEDResults.DataSource != null)
            {
                if (this.m_dsSNOMEDCTLookup.Relations.IndexOf("SYNS") != -1)
                this.m_dsSNOMEDCTLookup.Relations.Remove("SYNS");

                if (this.m_dsSNOMEDCTLookup.Tables.IndexOf("AllData") != -1)
                {
                    this.m_dsSNOMEDCTLookup.Tables["AllData"].Constraints.Clear();

                    if (this.m_dsSNOMEDCTLookup.Tables.IndexOf("SYNS") != -1)
                    {
                        this.m_dsSNOMEDCTLookup.Tables["SYNS"].Constraints.Clear();
                        this.m_dsSNOMEDCTLookup.Tables["SYNS"].Clear();
                    }


                    this.m_dsSNOMEDCTLookup.Tables["AllData"].Clear();

                    this.ugdSNOMEDResults.DataSource = this.m_dsSNOMEDCTLookup;


                    this.ubtnExpandAll.Text = "Expand All";
                }
            }

            lblDescription.Text = "";

        }

        /// <summary>
        /// Darkens the grid's caption and header backgrounds while the grid has focus. It does
        /// nothing for a null or disposing grid.
        /// </summary>
        private static void ugd_Enter_Common(UltraGrid ugd)
        {
            if ((ugd != null) && (!ugd.Disposing))
            {
                ugd.DisplayLayout.CaptionAppearance.BackColor = SystemColors.ControlDark;
                ugd.DisplayLayout.Override.HeaderAppearance.BackColor = SystemColors.ControlDark;
            }
        }

        private static void ugd_Leave_Common(UltraGrid ugd)
        {
            if ((ugd != null) && (!ugd.Disposing))
            {
                ugd.DisplayLayout.CaptionAppearance.ResetBackColor();
                ugd.DisplayLayout.Override.HeaderAppearance.ResetBackColor();

            }
        }

        /// <summary>
        /// Returns a concept only when exactly one row is selected. Zero or several selected rows
        /// get a message and the dialog stays open.
        /// </summary>
        private void ubtnSelect_Click(object sender, EventArgs e)
        {
            if (this.ugdSNOMEDResults.Selected.Rows.Count == 1)
            {
                this.ReturnSelectedSNOMED();
            }
            else if (this.ugdSNOMEDResults.Selected.Rows.Count == 0)
            {
                MessageBox.Show(this, "Please select a SNOMED to return.", "SNOMED CT Lookup  Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                MessageBox.Show(this, "Please select only 1 SNOMED to return.", "SNOMED CT Lookup  Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        private void autoCompleteTextBox1_Enter(object sender, EventArgs e)
        {
            this.autoCompleteTextBox1.Select();
        }

        /// <summary>
        /// Cell activation is cancelled so a click always acts on the whole row. The selection is
        /// reset to that row, and the row becomes the pivot for keyboard and range selection, so
        /// Selected.Rows holds that one row for the return paths.
        /// </summary>
        private void ugdSNOMEDResults_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            e.Cancel = true;

            //Clear all selected rows
            this.ugdSNOMEDResults.Selected.Rows.Clear();

            //Select active row
            e.Cell.Row.Selected = true;

            //Ensure the new row has focus
            ((ISelectionManager)this.ugdSNOMEDResults).SetPivotItem(e.Cell.Row, false);
        }

        /// <summary>
        /// Typed carets are swallowed because a caret would split the server command. Enter chooses
        /// the scope exactly as Startup does for the initial text.
        /// </summary>
        private void autoCompleteTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '^')
                e.Handled = true;

            if (e.KeyChar == '\r')
            {
                if (this.blnRXNorm)
                {
                    this.ExecuteSearch(this.autoCompleteTextBox1.Text, "RXNORM");
                }
                else
                {
                    if (this.alLocked.Count > 0)
                    {
                        this.ubtnALLSNOMED.Focus();

                        if (this.lstSubset.Items.Count == this.alLocked.Count)
                        {
                            this.ExecuteSearch(this.autoCompleteTextBox1.Text, "FILTERED");
                        }
                        else
                        {
                            this.ExecuteSearch(this.autoCompleteTextBox1.Text, "ALL");
                        }
                    }
                    else
                    {
                        this.ubtnIHSSNOMED.Focus();
                        this.ExecuteSearch(this.autoCompleteTextBox1.Text, "IHS");
                    }
                }
            }
        }

        /// <summary>
        /// Shared by both search buttons; the sender's Name chooses the path. A search with ALL
        /// results checked on text without a space asks for confirmation once per dialog. The IHS
        /// button runs RXNORM in RxNorm mode, FILTERED for any other namespace and IHS otherwise.
        /// </summary>
        private void ubtnSearch_Click(object sender, EventArgs e)
        {

            if (this.autoCompleteTextBox1.Text == "")
            {
                if (this.Namespace == "1552")
                {
                    MessageBox.Show(this, "Please enter search text, before clicking the RxNorm Search button.");
                }
                else
                {
                    MessageBox.Show(this, "Please enter search text, before clicking either IHS SNOMED or ALL SNOMED buttons.");
                }
            }
            else
            {
                if (!this.blnALLConfirmed && this.radResultsALL.Checked && !this.autoCompleteTextBox1.Text.Contains(" "))
                {
                    if (MessageBox.Show(this, "Warning:  Searching on one word could return a large result set and take a long time to complete.\n\nDo you wish to continue?", "SNOMED CT Lookup Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                    {
                        return;
                    }
                    else
                    {
                        this.blnALLConfirmed = true;
                    }
                }

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                if (((Control)sender).Name.ToString() == "ubtnIHSSNOMED")
                {
                    this.ubtnIHSSNOMED.Focus();
                    if (this.blnRXNorm)
                    {
                        this.ExecuteSearch(this.autoCompleteTextBox1.Text, "RXNORM");
                    }
                    else if (this.Namespace != null && this.Namespace != string.Empty)
                    {
                        // Call from a namespace other than 36 such as 1552
                        this.ExecuteSearch(this.autoCompleteTextBox1.Text, "FILTERED");
                    }
                    else
                    {
                        this.ExecuteSearch(this.autoCompleteTextBox1.Text, "IHS");
                    }
                }
                else
                {
                    this.ubtnALLSNOMED.Focus();

                    // Check count of selected subsets and compare to total subsets count
                    // if they are the same then use ALL as there were no filters to execute
                    // against the search, else execute with filters applied.
                    if (this.lstSubset.Items.Count == this.alLocked.Count)
                    {
                        // Equal counts send FILTERED, and unequal counts send ALL. When no subsets
                        // loaded, both counts are 0, so FILTERED is sent with an empty subset
                        // list.
                        this.ExecuteSearch(this.autoCompleteTextBox1.Text, "FILTERED");
                    }
                    else
                    {
                        this.ExecuteSearch(this.autoCompleteTextBox1.Text, "ALL");
                    }
                }

                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// ubtnCancel also carries DialogResult Cancel, so FormClosing blanks the concept outputs
        /// but keeps the count choice.
        /// </summary>
        private void ubtnCancel_Click(object sender, EventArgs e)
        {
            this.ReturnNumberofRecords();
            this.Close();
        }

        /// <summary>
        /// A double-click goes straight to ReturnSelectedSNOMED, which does nothing unless exactly
        /// one row is selected.
        /// </summary>
        private void ugdSNOMEDResults_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            this.ReturnSelectedSNOMED();
        }

        private void ugd_Enter(object sender, EventArgs e)
        {
            if (sender != null)
            {
                ugd_Enter_Common((UltraGrid)sender);
            }
        }

        private void ugd_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter in the grid returns the selected concept. e.Handled is set only when a concept was
        /// returned, so after a selection message the key is passed on.
        /// </summary>
        private void ugdSNOMEDResults_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' && !this.autoCompleteTextBox1.Focused)
            {
                //Return Concept
                e.Handled = false;

                if (this.ugdSNOMEDResults.Focused)
                {
                    if (this.ugdSNOMEDResults.Selected.Rows.Count == 1)
                    {
                        this.ReturnSelectedSNOMED();
                        e.Handled = true;
                    }
                    else if (this.ugdSNOMEDResults.Selected.Rows.Count == 0)
                    {
                        MessageBox.Show(this, "Please select a SNOMED to return.", "SNOMED CT Lookup Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show(this, "Please select only 1 SNOMED to return.", "SNOMED CT Lookup Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every close, including the window's close box, so NumberofRecords always holds
        /// the count checked at closing. A close without a returned row (Cancel, the close box)
        /// returns the empty concept, whatever a refused row or a cancelled laterality prompt filled.
        /// </summary>
        private void DSNOMEDCTLookup_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.ReturnNumberofRecords();
            if (this.DialogResult != DialogResult.OK)
                this.DescriptionID = this.ConceptID = this.Description = this.ICD = this.DefaultStatus = "";
        }

        /// <summary>
        /// Applies the caller's properties and the stored preferences before Startup runs.
        /// Namespace decides the mode flags and buttons: any non-empty value hides ALL SNOMED and
        /// relabels the other button, as RxNorm Search for "1552". Preferences must load before the
        /// mode radios and the parent/child box are set. Startup must come last so the count radios
        /// reflect NumberofRecords and any first search uses the final settings.
        /// </summary>
        private void DSNOMEDCTLookup_Load(object sender, EventArgs e)
        {
            if (this.FormSize.Width != 0 || FormSize.Height != 0)
            {
                Size = FormSize;
            }

            if (this.FormTitle != null && this.FormTitle != string.Empty)
            {
                Text = this.FormTitle;
            }

            if (this.Namespace == null || this.Namespace == "36" || this.Namespace == "")
            {
                this.bln36orBlankNamespace = true;
                this.ubtnExpandAll.Visible = true;
            }

            

            if (this.Namespace != null)
            {
                if (this.Namespace == "1552")
                {
                    this.blnRXNorm = true;
                }
            }

            if (this.Namespace != null && this.Namespace != string.Empty)
            {
                this.ubtnALLSNOMED.Enabled = false;
                this.ubtnALLSNOMED.Visible = false;

                if (this.blnRXNorm)
                {
                    this.ubtnIHSSNOMED.Text = "RxNorm Search";
                    this.ubtnIHSSNOMED.AutoSize = true;
                }
                else
                {
                    this.ubtnIHSSNOMED.Text = "Search";                
                }
            }

            this.GetUserSettings();

            // Checking radSynonym fires both radio handlers, which clear the grid and adjust the
            // menu. This happens before any results exist.
            if (this.SynonymSearch == true)
            {
                this.DisplayGridMenu(false);
                this.radSynonym.Checked = true;
                this.chkShowPCrelationship.Visible = false;
            }
            else
            {
                this.DisplayGridMenu(true);
                this.radSynonym.Checked = false;

                if (this.bln36orBlankNamespace)
                    this.chkShowPCrelationship.Visible = true;
                else
                    this.chkShowPCrelationship.Visible = false;
            }

            // The parent/child box is set with its handler detached, so no filter runs against the
            // still empty grid. Outside namespace 36 or blank the box is always unchecked.
            if (this.bln36orBlankNamespace)
            {
                if (this.ShowParentChild == true)
                {
                    this.chkShowPCrelationship.CheckedChanged -= new System.EventHandler(this.chkShowPCrelationship_CheckedChanged);
                    this.chkShowPCrelationship.Checked = true;
                    this.chkShowPCrelationship.CheckedChanged += new System.EventHandler(this.chkShowPCrelationship_CheckedChanged);
                }
                else
                {
                    this.chkShowPCrelationship.CheckedChanged -= new System.EventHandler(this.chkShowPCrelationship_CheckedChanged);
                    this.chkShowPCrelationship.Checked = false;
                    this.chkShowPCrelationship.CheckedChanged += new System.EventHandler(this.chkShowPCrelationship_CheckedChanged);
                }
            }
            else
            {
                this.chkShowPCrelationship.CheckedChanged -= new System.EventHandler(this.chkShowPCrelationship_CheckedChanged);
                this.chkShowPCrelationship.Checked = false;
                this.chkShowPCrelationship.CheckedChanged += new System.EventHandler(this.chkShowPCrelationship_CheckedChanged);
            }

            this.Startup();
        }

        /// <summary>
        /// When collapsed, the group box shows its title vertically on the right in a larger bold
        /// font. When expanded, it returns to the defaults.
        /// </summary>
        private void uegbSNOMEDFilters_ExpandedStateChanged(object sender, EventArgs e)
        {
            UltraExpandableGroupBox ueSNOMEDFilters = (UltraExpandableGroupBox)sender;

            if (ueSNOMEDFilters.Expanded == true)
            {
                ueSNOMEDFilters.HeaderPosition = GroupBoxHeaderPosition.Default;
                ueSNOMEDFilters.VerticalTextOrientation = GroupBoxVerticalTextOrientation.Default;
                ueSNOMEDFilters.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            }
            else
            {
                ueSNOMEDFilters.HeaderPosition = GroupBoxHeaderPosition.RightInsideBorder;
                ueSNOMEDFilters.VerticalTextOrientation = GroupBoxVerticalTextOrientation.VerticalFacingIn;
                ueSNOMEDFilters.Font = new Font("Microsoft Sans Serif", 10.25F, FontStyle.Bold);
            }
        }

        /// <summary>
        /// Re-selects every locked subset after any change, so a click cannot deselect it, then
        /// reapplies the subset filter to the grid. The handler is detached around each SetSelected
        /// so it does not re-enter itself. Locked codes match list codes ignoring case.
        /// </summary>
        private void lstSubset_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.lstSubset.SuspendLayout();

            if (this.alLocked.Count > 0)
            {
                for (int Index = 0; Index < this.alLocked.Count; Index++)
                {
                    string strDefaultSubsetValue = string.Empty;
                    for (int i = 0; i < this.lstSubset.Items.Count; i++)
                    {

                        DataRowView dataRowView1 = (DataRowView)this.lstSubset.Items[i];

                        strDefaultSubsetValue = dataRowView1["SUBSET"].ToString();

                        if (strDefaultSubsetValue.Length > 0)
                        {
                            if (this.alLocked[Index].ToString().ToUpper() == strDefaultSubsetValue.ToUpper())
                            {
                                this.lstSubset.SelectedIndexChanged -= new System.EventHandler(this.lstSubset_SelectedIndexChanged);
                                this.lstSubset.SetSelected(i, true);
                                this.lstSubset.SelectedIndexChanged += new System.EventHandler(this.lstSubset_SelectedIndexChanged);
                            }
                        }
                    }
                }
            }

            this.lstSubset.ResumeLayout();

            this.ExecuteSubsetFilter();
        }

        /// <summary>
        /// The columns are re-fitted whenever the results panel changes size.
        /// </summary>
        private void pnlSNOMEDResults_Resize(object sender, EventArgs e)
        {
            this.ResizeColumns();
        }

        /// <summary>
        /// Keeps the Select button and the status line in step with the selection. A row with
        /// DEFAULT_STATUS X that asks for laterality shows "Default Status: X", then spaces and "*
        /// Laterality Required". The marker appears only when EnableLaterality is on.
        /// </summary>
        private void ugdSNOMEDResults_Click(object sender, EventArgs e)
        {
            if (this.ugdSNOMEDResults.Selected.Rows.Count > 0)
            {
                UltraGridRow ugr = this.ugdSNOMEDResults.Selected.Rows[0];

                this.ubtnSelect.Enabled = true;

                if (ugr.Band.Columns.Exists("DEFAULT_STATUS"))
                {
                    if (UGCToStr(ugr, "DEFAULT_STATUS") != "")
                    {
                        lblDescription.Text = "Default Status: " + UGCToStr(ugr, "DEFAULT_STATUS");
                    }
                    else
                    {
                        lblDescription.Text = "";
                    }
                }


                if (this.EnableLaterality == true)
                {
                    if (ugr.Band.Columns.Exists("PROMPT_LATERALITY"))
                    {
                        if (UGCToStr(ugr, "PROMPT_LATERALITY") == "1")
                        {
                            if (lblDescription.Text == "")
                            {
                                lblDescription.Text +=  "* Laterality Required";
                            }
                            else
                            {                                
                                lblDescription.Text += "            * Laterality Required";
                            }
                        }
                    }
                }
            }
            else
            {
                this.ubtnSelect.Enabled = false;
            }
        }

        /// <summary>
        /// The button's caption holds its state. "Expand All" expands every row with its
        /// descendants and flips the caption; the other caption collapses them all.
        /// </summary>
        private void ubtnExpandAll_Click(object sender, EventArgs e)
        {
            if (this.ubtnExpandAll.Text == "Expand All")
            {
                this.ugdSNOMEDResults.Rows.ExpandAll(true);
                this.ubtnExpandAll.Text = "Collapse All";
            }
            else
            {
                this.ugdSNOMEDResults.Rows.CollapseAll(true);
                this.ubtnExpandAll.Text = "Expand All";
            }

        }

        /// <summary>
        /// Runs the same logic as the Click handler whenever the grid's selection changes.
        /// </summary>
        private void ugdSNOMEDResults_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (this.ugdSNOMEDResults.Selected.Rows.Count > 0)
            {
                UltraGridRow ugr = this.ugdSNOMEDResults.Selected.Rows[0];

                this.ubtnSelect.Enabled = true;

                if (ugr.Band.Columns.Exists("DEFAULT_STATUS"))
                {
                    if (UGCToStr(ugr, "DEFAULT_STATUS") != "")
                    {
                        lblDescription.Text = "Default Status: " + UGCToStr(ugr, "DEFAULT_STATUS");
                    }
                    else
                    {
                        lblDescription.Text = "";
                    }
                }


                if (this.EnableLaterality == true)
                {
                    if (ugr.Band.Columns.Exists("PROMPT_LATERALITY"))
                    {
                        if (UGCToStr(ugr, "PROMPT_LATERALITY") == "1")
                        {
                            if (lblDescription.Text == "")
                            {
                                lblDescription.Text += "* Laterality Required";
                            }
                            else
                            {
                                lblDescription.Text += "            * Laterality Required";
                            }
                        }
                    }
                }
            }
            else
            {
                this.ubtnSelect.Enabled = false;
            }
        }

        /// <summary>
        /// Dispatches menu tools by key; the keys must match those created in InitializeComponent.
        /// Expand All, Collapse All and Collapse Selected keep the expand button's caption in step.
        /// Close records the count choice before closing.
        /// </summary>
        private void utbmSNOMED_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "Restore Defaults":
                    this.RestoreUserDefaultSettings();
                    break;
                case "Save Settings":
                    this.SaveUserSettings();
                    break;
                case "Close":
                    ReturnNumberofRecords();
                    Close();
                    break;
                case "Expand All":
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    this.ugdSNOMEDResults.Rows.ExpandAll(true);
                    this.ubtnExpandAll.Text = "Collapse All";
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    break;
                case "Expand Selected":
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    foreach (UltraGridRow ugr in this.ugdSNOMEDResults.Selected.Rows)
                    {
                        ugr.Expanded = true;
                    }
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    break;
                case "Collapse All":
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    this.ugdSNOMEDResults.Rows.CollapseAll(true);
                    this.ubtnExpandAll.Text = "Expand All";
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    break;
                case "Collapse Selected":
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    foreach (UltraGridRow ugr in this.ugdSNOMEDResults.Selected.Rows)
                    {
                        ugr.Expanded = false;
                    }
                    this.ubtnExpandAll.Text = "Expand All";
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// Runs when the Synonym radio flips either way. It clears the results, hides the
        /// parent/child box, disables the grid tools and menu, and in namespace 36 or blank hides
        /// the expand button. Results must be fetched again in the new mode.
        /// </summary>
        private void radSynonym_CheckedChanged(object sender, EventArgs e)
        {
            this.ClearGrid();

            if (this.radSynonym.Checked)
            {
                this.chkShowPCrelationship.Visible = false;
            }
            else
            {
                if (this.bln36orBlankNamespace)
                    this.chkShowPCrelationship.Visible = true;
                else
                    this.chkShowPCrelationship.Visible = false;
            }

            utbmSNOMED.Tools["Expand All"].SharedProps.Enabled = false;
            utbmSNOMED.Tools["Expand Selected"].SharedProps.Enabled = false;
            utbmSNOMED.Tools["Collapse All"].SharedProps.Enabled = false;
            utbmSNOMED.Tools["Collapse Selected"].SharedProps.Enabled = false;

            this.DisplayGridMenu(false);

            if (this.bln36orBlankNamespace)
            {
                this.ubtnExpandAll.Visible = false;
                this.ubtnExpandAll.Enabled = false;
            }

            this.SynonymSearch = true;
        }

        /// <summary>
        /// Counterpart for Fully specified. It clears the results and offers the parent/child box
        /// only in namespace 36 or blank. It shows the grid menu and the expand button but leaves
        /// them disabled until the next search returns rows.
        /// </summary>
        private void radFully_CheckedChanged(object sender, EventArgs e)
        {
            this.ClearGrid();

            if (this.radFully.Checked)
            {
                if (this.bln36orBlankNamespace)
                    this.chkShowPCrelationship.Visible = true;
                else
                    this.chkShowPCrelationship.Visible = false;
            }
            else
            {
                this.chkShowPCrelationship.Visible = false;
            }

            this.DisplayGridMenu(true);

            utbmSNOMED.Tools["Expand All"].SharedProps.Enabled = false;
            utbmSNOMED.Tools["Expand Selected"].SharedProps.Enabled = false;
            utbmSNOMED.Tools["Collapse All"].SharedProps.Enabled = false;
            utbmSNOMED.Tools["Collapse Selected"].SharedProps.Enabled = false;

            if (this.bln36orBlankNamespace)
            {
                this.ubtnExpandAll.Visible = true;
                this.ubtnExpandAll.Enabled = false;
            }

            this.SynonymSearch = false;
        }

        /// <summary>
        /// Records the choice for saving, and shows or hides the Parent and Child synonym rows at
        /// once without a new search.
        /// </summary>
        private void chkShowPCrelationship_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkShowPCrelationship.Checked)
            {
                this.ShowParentChild = true;
            }
            else
            { 
                this.ShowParentChild = false;
            }

            this.ExecuteParentChildFilter();
        }

        /// <summary>
        /// Type-ahead runs only while autocomplete is not disabled. Text longer than two characters
        /// restarts the 500 ms timer, so typing hea and then r within half a second sends one
        /// request, for hear. Shorter text hides and empties the suggestion list.
        /// </summary>
        private void autoCompleteTextBox1_TextChanged(object sender, EventArgs e)
        {
            if (!this.chkAutoComplete.Checked)
            {
                if (this.autoCompleteTextBox1.TextLength > 2)
                {
                    if (this.timerCountDown.Enabled)
                        this.timerCountDown.Stop();

                    this.timerCountDown.Interval = 500;
                    this.timerCountDown.Start();
                }
                else
                {
                    this.autoCompleteTextBox1.HideList();
                    this.autoCompleteTextBox1.Items.Clear();                
                }
            }
        }

        /// <summary>
        /// The timer fires once per restart. The request is skipped if the box has lost focus, or
        /// if the text has fallen to two characters or fewer since the key press.
        /// </summary>
        private void timerCountDown_Tick(object sender, EventArgs e)
        {            
            this.timerCountDown.Stop();

            if (this.autoCompleteTextBox1.Focused)
            {
                if (this.autoCompleteTextBox1.TextLength > 2)
                {
                    this.ExecuteAutoCompleteSearchText();
                }
            }
        }

        /// <summary>
        /// Toggling autocomplete drops any suggestions already loaded.
        /// </summary>
        private void chkAutoComplete_CheckedChanged(object sender, EventArgs e)
        {
            this.autoCompleteTextBox1.Items.Clear();
        }

        /// <summary>
        /// Disposes the components container before the base form disposes its controls. The
        /// container holds the tooltip, image list, timer and toolbar manager that were created
        /// with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. The toolbar tool keys (Expand All, Collapse All, Expand
        /// Selected, Collapse Selected, Right Click Menu, File, Save Settings, Restore Defaults,
        /// Close) are the strings the code looks tools up by. At start, Fully specified and 50
        /// results are checked, and the parent/child box is checked but hidden. The expand button
        /// is hidden, the subset list is disabled and multi-select, and the grid is read-only with
        /// single-row selection. Both search buttons use ubtnSearch_Click, and Cancel returns
        /// DialogResult Cancel. Startup sets the search date to today, and the timer runs at 500 ms
        /// from its first start.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LOINC CODE", 0);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSNOMEDCTLookup));
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Right Click Menu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand All");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse All");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Right Click Menu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand Selected");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand All");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse Selected");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse All");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand Selected");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse Selected");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save Settings");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Restore Defaults");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Close");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Restore Defaults");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save Settings");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Close");
            this.ubtnSelect = new Infragistics.Win.Misc.UltraButton();
            this.ubtnCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubtnIHSSNOMED = new Infragistics.Win.Misc.UltraButton();
            this.lblSearch = new System.Windows.Forms.Label();
            this.ttTableSearch = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSNOMEDResults = new System.Windows.Forms.Panel();
            this.ugdSNOMEDResults = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.uegbSNOMEDFilters = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.uegbpSNOMEDFilters = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.lstSubset = new System.Windows.Forms.ListBox();
            this.lblSubset = new System.Windows.Forms.Label();
            this.udteSearchDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDiagnosisLookup = new System.Windows.Forms.Label();
            this.radFully = new System.Windows.Forms.RadioButton();
            this.radSynonym = new System.Windows.Forms.RadioButton();
            this.ubtnALLSNOMED = new Infragistics.Win.Misc.UltraButton();
            this.radResults25 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.radResults50 = new System.Windows.Forms.RadioButton();
            this.radResults100 = new System.Windows.Forms.RadioButton();
            this.radResults200 = new System.Windows.Forms.RadioButton();
            this.radResultsALL = new System.Windows.Forms.RadioButton();
            this.uegbMaxResults = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.ubtnExpandAll = new Infragistics.Win.Misc.UltraButton();
            this.lblDescription = new System.Windows.Forms.Label();
            this.ilSNOMED = new System.Windows.Forms.ImageList(this.components);
            this._PIPComponent_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PIPComponent_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PIPComponent_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PIPComponent_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.chkShowPCrelationship = new System.Windows.Forms.CheckBox();
            this.timerCountDown = new System.Windows.Forms.Timer(this.components);
            this.pnlTop = new System.Windows.Forms.Panel();
            this.chkAutoComplete = new System.Windows.Forms.CheckBox();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.autoCompleteTextBox1 = new GalvoZa.SNOMEDCTSearch.UI.Input.AutoCompleteTextBox();
            this.utbmSNOMED = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.pnlSNOMEDResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugdSNOMEDResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uegbSNOMEDFilters)).BeginInit();
            this.uegbSNOMEDFilters.SuspendLayout();
            this.uegbpSNOMEDFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udteSearchDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uegbMaxResults)).BeginInit();
            this.uegbMaxResults.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utbmSNOMED)).BeginInit();
            this.SuspendLayout();
            // 
            // ubtnSelect
            // 
            this.ubtnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubtnSelect.Enabled = false;
            this.ubtnSelect.Location = new System.Drawing.Point(618, 9);
            this.ubtnSelect.Name = "ubtnSelect";
            this.ubtnSelect.Size = new System.Drawing.Size(75, 23);
            this.ubtnSelect.TabIndex = 0;
            this.ubtnSelect.Text = "Select";
            this.ubtnSelect.Click += new System.EventHandler(this.ubtnSelect_Click);
            // 
            // ubtnCancel
            // 
            this.ubtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubtnCancel.Location = new System.Drawing.Point(699, 9);
            this.ubtnCancel.Name = "ubtnCancel";
            this.ubtnCancel.Size = new System.Drawing.Size(75, 23);
            this.ubtnCancel.TabIndex = 1;
            this.ubtnCancel.Text = "Cancel";
            this.ubtnCancel.Click += new System.EventHandler(this.ubtnCancel_Click);
            // 
            // ubtnIHSSNOMED
            // 
            this.ubtnIHSSNOMED.Location = new System.Drawing.Point(578, 62);
            this.ubtnIHSSNOMED.Name = "ubtnIHSSNOMED";
            this.ubtnIHSSNOMED.Size = new System.Drawing.Size(91, 24);
            this.ubtnIHSSNOMED.TabIndex = 11;
            this.ubtnIHSSNOMED.Text = "IHS SNOMED";
            this.ubtnIHSSNOMED.Click += new System.EventHandler(this.ubtnSearch_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.Location = new System.Drawing.Point(13, 67);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(48, 16);
            this.lblSearch.TabIndex = 9;
            this.lblSearch.Text = "Search:";
            // 
            // pnlSNOMEDResults
            // 
            this.pnlSNOMEDResults.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.pnlSNOMEDResults.Controls.Add(this.ugdSNOMEDResults);
            this.pnlSNOMEDResults.Controls.Add(this.uegbSNOMEDFilters);
            this.pnlSNOMEDResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSNOMEDResults.Location = new System.Drawing.Point(0, 142);
            this.pnlSNOMEDResults.Name = "pnlSNOMEDResults";
            this.pnlSNOMEDResults.Padding = new System.Windows.Forms.Padding(5);
            this.pnlSNOMEDResults.Size = new System.Drawing.Size(784, 455);
            this.pnlSNOMEDResults.TabIndex = 64;
            this.pnlSNOMEDResults.Resize += new System.EventHandler(this.pnlSNOMEDResults_Resize);
            // 
            // ugdSNOMEDResults
            // 
            this.utbmSNOMED.SetContextMenuUltra(this.ugdSNOMEDResults, "Right Click Menu");
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugdSNOMEDResults.DisplayLayout.Appearance = appearance1;
            ultraGridColumn1.Header.Caption = "LOINC Code";
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn1.Width = 100;
            ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn1 });
            this.ugdSNOMEDResults.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugdSNOMEDResults.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugdSNOMEDResults.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugdSNOMEDResults.DisplayLayout.MaxColScrollRegions = 1;
            this.ugdSNOMEDResults.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugdSNOMEDResults.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            this.ugdSNOMEDResults.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugdSNOMEDResults.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugdSNOMEDResults.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ugdSNOMEDResults.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugdSNOMEDResults.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            this.ugdSNOMEDResults.DisplayLayout.Override.CardAreaAppearance = appearance6;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            appearance7.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellAppearance = appearance7;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellPadding = 0;
            appearance8.BackColor = System.Drawing.SystemColors.Control;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this.ugdSNOMEDResults.DisplayLayout.Override.GroupByRowAppearance = appearance8;
            appearance9.TextHAlignAsString = "Left";
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugdSNOMEDResults.DisplayLayout.Override.HeaderAppearance = appearance9;
            this.ugdSNOMEDResults.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugdSNOMEDResults.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.XPThemed;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowAlternateAppearance = appearance10;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            appearance12.BackColor = System.Drawing.SystemColors.Highlight;
            appearance12.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugdSNOMEDResults.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
            this.ugdSNOMEDResults.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugdSNOMEDResults.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugdSNOMEDResults.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.ugdSNOMEDResults.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugdSNOMEDResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugdSNOMEDResults.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ugdSNOMEDResults.Location = new System.Drawing.Point(242, 5);
            this.ugdSNOMEDResults.Name = "ugdSNOMEDResults";
            this.ugdSNOMEDResults.Size = new System.Drawing.Size(537, 445);
            this.ugdSNOMEDResults.TabIndex = 1;
            this.ugdSNOMEDResults.Text = "ultraGrid1";
            this.ugdSNOMEDResults.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ugdSNOMEDResults_AfterSelectChange);
            this.ugdSNOMEDResults.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ugdSNOMEDResults_BeforeCellActivate);
            this.ugdSNOMEDResults.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.ugdSNOMEDResults_DoubleClickRow);
            this.ugdSNOMEDResults.Click += new System.EventHandler(this.ugdSNOMEDResults_Click);
            this.ugdSNOMEDResults.Enter += new System.EventHandler(this.ugd_Enter);
            this.ugdSNOMEDResults.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ugdSNOMEDResults_KeyPress);
            this.ugdSNOMEDResults.Leave += new System.EventHandler(this.ugd_Leave);
            // 
            // uegbSNOMEDFilters
            // 
            appearance14.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.uegbSNOMEDFilters.Appearance = appearance14;
            this.uegbSNOMEDFilters.Controls.Add(this.uegbpSNOMEDFilters);
            this.uegbSNOMEDFilters.Dock = System.Windows.Forms.DockStyle.Left;
            this.uegbSNOMEDFilters.ExpandedSize = new System.Drawing.Size(237, 445);
            this.uegbSNOMEDFilters.Location = new System.Drawing.Point(5, 5);
            this.uegbSNOMEDFilters.Name = "uegbSNOMEDFilters";
            this.uegbSNOMEDFilters.Size = new System.Drawing.Size(237, 445);
            this.uegbSNOMEDFilters.TabIndex = 0;
            this.uegbSNOMEDFilters.Text = "Subset";
            this.uegbSNOMEDFilters.ExpandedStateChanged += new System.EventHandler(this.uegbSNOMEDFilters_ExpandedStateChanged);
            // 
            // uegbpSNOMEDFilters
            // 
            this.uegbpSNOMEDFilters.AutoScroll = true;
            this.uegbpSNOMEDFilters.Controls.Add(this.lstSubset);
            this.uegbpSNOMEDFilters.Controls.Add(this.lblSubset);
            this.uegbpSNOMEDFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uegbpSNOMEDFilters.Location = new System.Drawing.Point(3, 19);
            this.uegbpSNOMEDFilters.Name = "uegbpSNOMEDFilters";
            this.uegbpSNOMEDFilters.Size = new System.Drawing.Size(231, 423);
            this.uegbpSNOMEDFilters.TabIndex = 0;
            // 
            // lstSubset
            // 
            this.lstSubset.Enabled = false;
            this.lstSubset.FormattingEnabled = true;
            this.lstSubset.Location = new System.Drawing.Point(6, 28);
            this.lstSubset.Name = "lstSubset";
            this.lstSubset.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstSubset.Size = new System.Drawing.Size(219, 121);
            this.lstSubset.TabIndex = 1;
            this.lstSubset.SelectedIndexChanged += new System.EventHandler(this.lstSubset_SelectedIndexChanged);
            // 
            // lblSubset
            // 
            this.lblSubset.AutoSize = true;
            this.lblSubset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubset.Location = new System.Drawing.Point(3, 9);
            this.lblSubset.Name = "lblSubset";
            this.lblSubset.Size = new System.Drawing.Size(50, 13);
            this.lblSubset.TabIndex = 0;
            this.lblSubset.Text = "Subset:";
            // 
            // udteSearchDate
            // 
            this.udteSearchDate.DateTime = new System.DateTime(2013, 1, 17, 13, 40, 27, 0);
            this.udteSearchDate.Location = new System.Drawing.Point(624, 12);
            this.udteSearchDate.Name = "udteSearchDate";
            this.udteSearchDate.Size = new System.Drawing.Size(144, 21);
            this.udteSearchDate.TabIndex = 5;
            this.udteSearchDate.Value = new System.DateTime(2013, 1, 17, 13, 40, 27, 0);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(537, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Search Date:";
            // 
            // lblDiagnosisLookup
            // 
            this.lblDiagnosisLookup.Location = new System.Drawing.Point(13, 14);
            this.lblDiagnosisLookup.Name = "lblDiagnosisLookup";
            this.lblDiagnosisLookup.Size = new System.Drawing.Size(102, 16);
            this.lblDiagnosisLookup.TabIndex = 0;
            this.lblDiagnosisLookup.Text = "Diagnosis Lookup:";
            // 
            // radFully
            // 
            this.radFully.AutoSize = true;
            this.radFully.Checked = true;
            this.radFully.Location = new System.Drawing.Point(121, 12);
            this.radFully.Name = "radFully";
            this.radFully.Size = new System.Drawing.Size(120, 17);
            this.radFully.TabIndex = 1;
            this.radFully.TabStop = true;
            this.radFully.Text = "Fully specified name";
            this.radFully.UseVisualStyleBackColor = true;
            this.radFully.CheckedChanged += new System.EventHandler(this.radFully_CheckedChanged);
            // 
            // radSynonym
            // 
            this.radSynonym.AutoSize = true;
            this.radSynonym.Location = new System.Drawing.Point(255, 13);
            this.radSynonym.Name = "radSynonym";
            this.radSynonym.Size = new System.Drawing.Size(68, 17);
            this.radSynonym.TabIndex = 2;
            this.radSynonym.Text = "Synonym";
            this.radSynonym.UseVisualStyleBackColor = true;
            this.radSynonym.CheckedChanged += new System.EventHandler(this.radSynonym_CheckedChanged);
            // 
            // ubtnALLSNOMED
            // 
            this.ubtnALLSNOMED.Location = new System.Drawing.Point(675, 62);
            this.ubtnALLSNOMED.Name = "ubtnALLSNOMED";
            this.ubtnALLSNOMED.Size = new System.Drawing.Size(93, 24);
            this.ubtnALLSNOMED.TabIndex = 12;
            this.ubtnALLSNOMED.Text = "ALL SNOMED";
            this.ubtnALLSNOMED.Click += new System.EventHandler(this.ubtnSearch_Click);
            // 
            // radResults25
            // 
            this.radResults25.AutoSize = true;
            this.radResults25.Location = new System.Drawing.Point(115, 0);
            this.radResults25.Name = "radResults25";
            this.radResults25.Size = new System.Drawing.Size(37, 17);
            this.radResults25.TabIndex = 1;
            this.radResults25.Text = "25";
            this.radResults25.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "Maximum Results :";
            // 
            // radResults50
            // 
            this.radResults50.AutoSize = true;
            this.radResults50.Checked = true;
            this.radResults50.Location = new System.Drawing.Point(157, 0);
            this.radResults50.Name = "radResults50";
            this.radResults50.Size = new System.Drawing.Size(37, 17);
            this.radResults50.TabIndex = 2;
            this.radResults50.TabStop = true;
            this.radResults50.Text = "50";
            this.radResults50.UseVisualStyleBackColor = true;
            // 
            // radResults100
            // 
            this.radResults100.AutoSize = true;
            this.radResults100.Location = new System.Drawing.Point(201, 0);
            this.radResults100.Name = "radResults100";
            this.radResults100.Size = new System.Drawing.Size(43, 17);
            this.radResults100.TabIndex = 3;
            this.radResults100.Text = "100";
            this.radResults100.UseVisualStyleBackColor = true;
            // 
            // radResults200
            // 
            this.radResults200.AutoSize = true;
            this.radResults200.Location = new System.Drawing.Point(249, 0);
            this.radResults200.Name = "radResults200";
            this.radResults200.Size = new System.Drawing.Size(43, 17);
            this.radResults200.TabIndex = 4;
            this.radResults200.Text = "200";
            this.radResults200.UseVisualStyleBackColor = true;
            // 
            // radResultsALL
            // 
            this.radResultsALL.AutoSize = true;
            this.radResultsALL.Location = new System.Drawing.Point(298, 0);
            this.radResultsALL.Name = "radResultsALL";
            this.radResultsALL.Size = new System.Drawing.Size(44, 17);
            this.radResultsALL.TabIndex = 5;
            this.radResultsALL.Text = "ALL";
            this.radResultsALL.UseVisualStyleBackColor = true;
            // 
            // uegbMaxResults
            // 
            this.uegbMaxResults.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
            this.uegbMaxResults.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            this.uegbMaxResults.ExpandedSize = new System.Drawing.Size(391, 25);
            this.uegbMaxResults.ExpansionIndicator = Infragistics.Win.Misc.GroupBoxExpansionIndicator.CheckBox;
            this.uegbMaxResults.Location = new System.Drawing.Point(5, 35);
            this.uegbMaxResults.Name = "uegbMaxResults";
            this.uegbMaxResults.Size = new System.Drawing.Size(391, 25);
            this.uegbMaxResults.TabIndex = 6;
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.label2);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.radResults100);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.radResultsALL);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.radResults50);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.radResults25);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.radResults200);
            this.ultraExpandableGroupBoxPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(1, 0);
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(389, 24);
            this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
            // 
            // ubtnExpandAll
            // 
            this.ubtnExpandAll.Location = new System.Drawing.Point(684, 35);
            this.ubtnExpandAll.Name = "ubtnExpandAll";
            this.ubtnExpandAll.Size = new System.Drawing.Size(84, 24);
            this.ubtnExpandAll.TabIndex = 8;
            this.ubtnExpandAll.Text = "Expand All";
            this.ubtnExpandAll.Visible = false;
            this.ubtnExpandAll.Click += new System.EventHandler(this.ubtnExpandAll_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Location = new System.Drawing.Point(248, 12);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(356, 16);
            this.lblDescription.TabIndex = 100;
            // 
            // ilSNOMED
            // 
            this.ilSNOMED.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSNOMED.ImageStream")));
            this.ilSNOMED.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSNOMED.Images.SetKeyName(0, "accept.png");
            // 
            // _PIPComponent_Toolbars_Dock_Area_Top
            // 
            this._PIPComponent_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PIPComponent_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._PIPComponent_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PIPComponent_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PIPComponent_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PIPComponent_Toolbars_Dock_Area_Top.Name = "_PIPComponent_Toolbars_Dock_Area_Top";
            this._PIPComponent_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(784, 51);
            this._PIPComponent_Toolbars_Dock_Area_Top.ToolbarsManager = this.utbmSNOMED;
            // 
            // _PIPComponent_Toolbars_Dock_Area_Bottom
            // 
            this._PIPComponent_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PIPComponent_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._PIPComponent_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PIPComponent_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PIPComponent_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 637);
            this._PIPComponent_Toolbars_Dock_Area_Bottom.Name = "_PIPComponent_Toolbars_Dock_Area_Bottom";
            this._PIPComponent_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(784, 0);
            this._PIPComponent_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utbmSNOMED;
            // 
            // _PIPComponent_Toolbars_Dock_Area_Left
            // 
            this._PIPComponent_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PIPComponent_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._PIPComponent_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PIPComponent_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PIPComponent_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 51);
            this._PIPComponent_Toolbars_Dock_Area_Left.Name = "_PIPComponent_Toolbars_Dock_Area_Left";
            this._PIPComponent_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 586);
            this._PIPComponent_Toolbars_Dock_Area_Left.ToolbarsManager = this.utbmSNOMED;
            // 
            // _PIPComponent_Toolbars_Dock_Area_Right
            // 
            this._PIPComponent_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PIPComponent_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._PIPComponent_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PIPComponent_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PIPComponent_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(784, 51);
            this._PIPComponent_Toolbars_Dock_Area_Right.Name = "_PIPComponent_Toolbars_Dock_Area_Right";
            this._PIPComponent_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 586);
            this._PIPComponent_Toolbars_Dock_Area_Right.ToolbarsManager = this.utbmSNOMED;
            // 
            // chkShowPCrelationship
            // 
            this.chkShowPCrelationship.AutoSize = true;
            this.chkShowPCrelationship.Checked = true;
            this.chkShowPCrelationship.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowPCrelationship.Location = new System.Drawing.Point(346, 12);
            this.chkShowPCrelationship.Name = "chkShowPCrelationship";
            this.chkShowPCrelationship.Size = new System.Drawing.Size(171, 17);
            this.chkShowPCrelationship.TabIndex = 3;
            this.chkShowPCrelationship.Text = "Show Parent/Child relationship";
            this.chkShowPCrelationship.UseVisualStyleBackColor = true;
            this.chkShowPCrelationship.Visible = false;
            this.chkShowPCrelationship.CheckedChanged += new System.EventHandler(this.chkShowPCrelationship_CheckedChanged);
            // 
            // timerCountDown
            // 
            this.timerCountDown.Interval = 5000;
            this.timerCountDown.Tick += new System.EventHandler(this.timerCountDown_Tick);
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.pnlTop.Controls.Add(this.chkAutoComplete);
            this.pnlTop.Controls.Add(this.autoCompleteTextBox1);
            this.pnlTop.Controls.Add(this.lblDiagnosisLookup);
            this.pnlTop.Controls.Add(this.chkShowPCrelationship);
            this.pnlTop.Controls.Add(this.radFully);
            this.pnlTop.Controls.Add(this.ubtnExpandAll);
            this.pnlTop.Controls.Add(this.lblSearch);
            this.pnlTop.Controls.Add(this.udteSearchDate);
            this.pnlTop.Controls.Add(this.radSynonym);
            this.pnlTop.Controls.Add(this.label1);
            this.pnlTop.Controls.Add(this.ubtnIHSSNOMED);
            this.pnlTop.Controls.Add(this.uegbMaxResults);
            this.pnlTop.Controls.Add(this.ubtnALLSNOMED);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 51);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(784, 91);
            this.pnlTop.TabIndex = 0;
            // 
            // chkAutoComplete
            // 
            this.chkAutoComplete.AutoSize = true;
            this.chkAutoComplete.Location = new System.Drawing.Point(368, 36);
            this.chkAutoComplete.Name = "chkAutoComplete";
            this.chkAutoComplete.Size = new System.Drawing.Size(128, 17);
            this.chkAutoComplete.TabIndex = 7;
            this.chkAutoComplete.Text = "Disable autocomplete";
            this.chkAutoComplete.UseVisualStyleBackColor = true;
            this.chkAutoComplete.CheckedChanged += new System.EventHandler(this.chkAutoComplete_CheckedChanged);
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.pnlBottom.Controls.Add(this.lblDescription);
            this.pnlBottom.Controls.Add(this.ubtnCancel);
            this.pnlBottom.Controls.Add(this.ubtnSelect);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 597);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(784, 40);
            this.pnlBottom.TabIndex = 111;
            // 
            // autoCompleteTextBox1
            // 
            this.autoCompleteTextBox1.Location = new System.Drawing.Point(68, 64);
            this.autoCompleteTextBox1.Name = "autoCompleteTextBox1";
            this.autoCompleteTextBox1.PopupBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.autoCompleteTextBox1.PopupOffset = new System.Drawing.Point(12, 0);
            this.autoCompleteTextBox1.PopupSelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.autoCompleteTextBox1.PopupSelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.autoCompleteTextBox1.PopupWidth = 490;
            this.autoCompleteTextBox1.Size = new System.Drawing.Size(504, 20);
            this.autoCompleteTextBox1.TabIndex = 10;
            this.autoCompleteTextBox1.TextChanged += new System.EventHandler(this.autoCompleteTextBox1_TextChanged);
            this.autoCompleteTextBox1.Enter += new System.EventHandler(this.autoCompleteTextBox1_Enter);
            this.autoCompleteTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.autoCompleteTextBox1_KeyPress);
            // 
            // utbmSNOMED
            // 
            appearance15.BackColor = System.Drawing.SystemColors.MenuBar;
            appearance15.BackColor2 = System.Drawing.SystemColors.Control;
            appearance15.BackGradientAlignment = Infragistics.Win.GradientAlignment.Form;
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            this.utbmSNOMED.Appearance = appearance15;
            this.utbmSNOMED.DesignerFlags = 1;
            this.utbmSNOMED.DockWithinContainer = this;
            this.utbmSNOMED.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.utbmSNOMED.ImageListLarge = this.ilSNOMED;
            this.utbmSNOMED.ImageListSmall = this.ilSNOMED;
            this.utbmSNOMED.LockToolbars = true;
            this.utbmSNOMED.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.utbmSNOMED.ShowFullMenusDelay = 500;
            this.utbmSNOMED.ShowQuickCustomizeButton = false;
            this.utbmSNOMED.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            popupMenuTool2});
            ultraToolbar1.Text = "Main";
            this.utbmSNOMED.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            buttonTool1.SharedPropsInternal.Caption = "Expand All";
            buttonTool1.SharedPropsInternal.Enabled = false;
            buttonTool1.SharedPropsInternal.Visible = false;
            buttonTool2.SharedPropsInternal.Caption = "Collapse All";
            buttonTool2.SharedPropsInternal.Enabled = false;
            buttonTool2.SharedPropsInternal.Visible = false;
            popupMenuTool3.SharedPropsInternal.Caption = "Grid";
            popupMenuTool3.SharedPropsInternal.Enabled = false;
            popupMenuTool3.SharedPropsInternal.Visible = false;
            popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6});
            buttonTool7.SharedPropsInternal.Caption = "Expand Selected";
            buttonTool7.SharedPropsInternal.Enabled = false;
            buttonTool7.SharedPropsInternal.Visible = false;
            buttonTool8.SharedPropsInternal.Caption = "Collapse Selected";
            buttonTool8.SharedPropsInternal.Enabled = false;
            buttonTool8.SharedPropsInternal.Visible = false;
            popupMenuTool4.SharedPropsInternal.Caption = "&File";
            buttonTool11.InstanceProps.IsFirstInGroup = true;
            popupMenuTool4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool9,
            buttonTool10,
            buttonTool11});
            buttonTool12.SharedPropsInternal.Caption = "Restore Defaults";
            buttonTool13.SharedPropsInternal.Caption = "Save Settings";
            buttonTool14.SharedPropsInternal.Caption = "Close";
            this.utbmSNOMED.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            popupMenuTool3,
            buttonTool7,
            buttonTool8,
            popupMenuTool4,
            buttonTool12,
            buttonTool13,
            buttonTool14});
            this.utbmSNOMED.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utbmSNOMED_ToolClick);
            // 
            // DSNOMEDCTLookup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 637);
            this.Controls.Add(this.pnlSNOMEDResults);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this._PIPComponent_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PIPComponent_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PIPComponent_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._PIPComponent_Toolbars_Dock_Area_Bottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSNOMEDCTLookup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SNOMED CT Lookup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DSNOMEDCTLookup_FormClosing);
            this.Load += new System.EventHandler(this.DSNOMEDCTLookup_Load);
            this.pnlSNOMEDResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugdSNOMEDResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uegbSNOMEDFilters)).EndInit();
            this.uegbSNOMEDFilters.ResumeLayout(false);
            this.uegbpSNOMEDFilters.ResumeLayout(false);
            this.uegbpSNOMEDFilters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udteSearchDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uegbMaxResults)).EndInit();
            this.uegbMaxResults.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utbmSNOMED)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
