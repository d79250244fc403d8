/*
 * Drives a form for adding a new suicide report or viewing and editing an existing one. The
 * constructor picks the ADD or EDIT mode and calls InitForm, which reads the session, user, site
 * and patient context, sets up the choosers, list views and combo boxes, and then either fills in
 * defaults for a new report or loads the saved record through DisplayIncident. ClearForm,
 * UncheckAllCF and UncheckAllMethods reset the controls, and LoadCBOs fills each combo box from a
 * code set on SuiLib. ValidData runs strict checks that block a save, and then a completeness
 * check that lets the user save a partial form. The mode, IEN, the loaded record and the
 * blDisplaying and blDataChanged flags are shared fields that tie these steps together.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using GalvoZa.BEH.MDAO;
using GalvoZa.BEH.MDAO.FORMS;
using GalvoZa.BEH;
using FENLEVEL.VC.Common;
using BEHSpellCheck;

namespace GalvoZa.BEH.IBH.SUICIDE
{
    public partial class frmSuicideInfo : Form
    {
        /// <summary>
        /// Designer container for the form's components; it starts null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Spell checker for the narrative; InitForm shows the narrative spell-check button only
        /// when this checker reports Enabled.
        /// </summary>
        private BEHSpellCheck.SpellCheckClass SpellChecker = new BEHSpellCheck.SpellCheckClass();
        /// <summary>
        /// Helper instance from the MDAO library, created once per form.
        /// </summary>
        private readonly MDAOFunctions _mdaoLib = new MDAOFunctions();

        #region Public Functions
        /// <summary>
        /// sLib is kept in SuiLib and supplies the code sets and code constants used in every later
        /// step. Any failure here, including a bad operation string or an EDIT with no case number,
        /// is shown to the user and the form is closed instead of being left half built.
        /// </summary>
        public frmSuicideInfo(string operationAddEdit, string strIEN, ref SuicideLibrary sLib)
        {
            // Designer controls must exist before the switch below sets the title and before
            // InitForm touches the controls.
            InitializeComponent();

            try {
                SuiLib = sLib;

                // Matching ignores case, so "add", "Add" and "ADD" all select ADD mode; a null
                // operation string throws at ToUpper and is handled by the catch below.
                switch (operationAddEdit.ToUpper()) {
                    case "ADD":
                        strOp = "ADD";
                        this.Text = "Suicide Reporting Form - ADD";
                        // A null IEN marks an unsaved report; DisplayIncident refuses to run
                        // without an IEN.
                        IEN = null;
                        break;
                    case "EDIT":
                        strOp = "EDIT";
                        // EDIT needs a record number to load, so an empty or null strIEN is
                        // rejected before InitForm runs.
                        if (String.IsNullOrEmpty(strIEN))
                            throw new Exception("No case number passed");
                        this.Text = "Suicide Reporting Form - VIEW/EDIT"; 
                        IEN = strIEN;
                        break;
                    default:
                        // Any other mode string is rejected; the catch shows this message and
                        // closes the form.
                        throw new Exception("Invalid operation '" + operationAddEdit + "'.  Please pass 'ADD', or 'EDIT'.");
                }

                // initialize the form...data connections, structures, etc.
                this.InitForm();
            }
            catch (Exception exc) {
                // The form is closed after the message, so the caller gets a closed form rather
                // than an exception.
                Utility.ShowError(exc.Message);
                this.Close();
            }
        }
        /// <summary>
        /// Fills eSession, ePatient, eUser and eSite from the current server session. A failure is
        /// only shown here and not rethrown, so InitForm carries on after it.
        /// </summary>
        private void SetContext()
        {
            try {
                // A missing session, or a session with an ID of zero or below, counts as no
                // session.
                eSession = new SELNONEX.CSS_ServerClass().Session;
                if (eSession == null || eSession.SessionID <= 0)
                    throw new Exception("Session not set!");
                // The patient service is not checked here; InitForm later reads ePatient.DOB for
                // the earliest date of the act.
                ePatient = eSession.FindServiceByProgID("CSS_Patient.Patient") as CSS_Patient.ICSS_Patient;

                eUser = eSession.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User;
                // A user handle of zero or below is treated the same as no user.
                if (eUser == null || eUser.Handle <= 0)
                    throw new Exception("No user context");

                eSite = eSession.FindServiceByProgID("CSS_Site.Site") as CSS_Site.ICSS_Site;
                // The site check works like the user check: a null service or a handle of zero or
                // below stops the lookup.
                if (eSite == null || eSite.Handle <= 0)
                    throw new Exception("No site context");
            }
            catch (Exception excp)
            {
                Utility.ShowError(excp.Message);
            }
        }
        /// <summary>
        /// Builds the form in a fixed order: context first, since later steps read eUser and
        /// ePatient, then choosers, date limits, list view columns, a clear, combo lists, and
        /// finally mode-specific data. Any exception shows a message and closes the form.
        /// </summary>
        private void InitForm()
        {
            try {
                this.SetContext();

                // CR followed by LF, built from character codes 13 and 10; GetCodes passes it to
                // Utility.ParseData.
                CRLF = Utility.ChrString(13) + Utility.ChrString(10);
                // Whether the user holds this key decides if the Delete button is enabled, here
                // and again after a record is displayed.
                this.UserHasDeleteKey = eUser.HasKey("APCDZ SUICIDE FORM DELETE");

                btnSpellCheckNarrative.Visible = this.SpellChecker.Enabled;

                this.SetDataSelectors();

                // The date of the act may fall between the patient's date of birth and today,
                // inclusive.
                mdpDateOfAct.MaxDate = DateTime.Today.Date;
                mdpDateOfAct.MinDate = ePatient.DOB;
                // The value is set to today and then cleared, so the picker opens on today but
                // starts with no date chosen.
                mdpDateOfAct.DateValue = DateTime.Today.Date;
                mdpDateOfAct.ClearDate();

                // Resets the working record structures; the three flags below are then set to
                // false.
                InitStructs();
                this.isProviderIEN = false;
                this.isCommunityIEN = false;
                this.isDispositionIEN = false;

                // The patient footer is built with this form as its owner and added to the form's
                // controls.
                _pf = new ctlIBHPatientFooter(this);
                Controls.Add(_pf);

                // Columns must be in place before ClearForm and DisplayIncident work with the list
                // view items.
                this.FormatLVs();

                // ClearForm runs before LoadCBOs, so its SelectedIndex = -1 resets act on combo
                // boxes that are still empty.
                ClearForm();
                LoadCBOs();

                // A new report defaults the provider to the logged-in user, using the user's
                // handle as the provider IEN, and the date of the act to today.
                if (strOp == "ADD") {
                    cdsProvider.Text = eUser.Name;
                    FormIENs.ProviderIEN = eUser.Handle.ToString();
                    mdpDateOfAct.DateValue = DateTime.Today.Date;
                }
                if (strOp == "EDIT") {
                    // EDIT mode loads the saved record into the controls; the constructor has
                    // already checked that IEN is set.
                    this.DisplayIncident();
                }

                // Save starts disabled, then SetDataChanged below turns it on for ADD only, so an
                // edited record can't be saved until something changes.
                this.btnSave.Enabled = false;
                // Sets the Delete button from the key read above.
                if (this.UserHasDeleteKey)
                    this.EnableDeleteButton();
                else
                    this.DisableDeleteButton();

                SetDataChanged(strOp == "ADD" ? true : false);
                // No save has happened yet in this form instance.
                blSaved = false;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
                Close();
            }
        }
        /// <summary>
        /// Sets up the three chooser controls: community and provider use built-in chooser types,
        /// and disposition uses a generic chooser described field by field.
        /// </summary>
        private void SetDataSelectors()
        {
            frmMChooser.frmMChooserGenericChooserProperties_Structure cProps;
            try {
                cdsCommunity.dataDataType = MDAOFunctions.ChooserDataType.Community_File;

                cdsProvider.dataDataType = MDAOFunctions.ChooserDataType.Provider;

                // disposition codes
                cProps = new frmMChooser.frmMChooserGenericChooserProperties_Structure();
                cProps.FormTitle = "Dispositions";
                cProps.FilterText = "Enter Disposition";
                cProps.LabelTitle = "Disposition";
                // The disposition chooser reads this file through its "B" cross-reference, with no
                // screen, so every entry is offered.
                cProps.FileInfo.FileName = "MHSS SUICIDE DISPOSITION TYPES";
                cProps.FileInfo.XRef = new string[1] { "B" };
                cProps.FileInfo.Screen = null;

                // FieldCount sizes all five parallel arrays below; adding a column means raising
                // this count and filling the new index in every array.
                cProps.FileInfo.FieldCount = 2;
                cProps.FileInfo.FieldIndex = new string[cProps.FileInfo.FieldCount];
                cProps.FileInfo.FieldLength = new int[cProps.FileInfo.FieldCount];
                cProps.FileInfo.FieldName = new string[cProps.FileInfo.FieldCount];
                cProps.FileInfo.ColumnTitle = new string[cProps.FileInfo.FieldCount];
                cProps.FileInfo.ColumnWidth = new int[cProps.FileInfo.FieldCount];

                // Column 0 holds the entry's IEN; its width of 0 hides it from the user.
                cProps.FileInfo.FieldName[0] = "IEN";
                cProps.FileInfo.FieldIndex[0] = "IEN";
                cProps.FileInfo.FieldLength[0] = 6;
                cProps.FileInfo.ColumnTitle[0] = "IEN";
                cProps.FileInfo.ColumnWidth[0] = 0;

                // Column 1 shows field .01, the disposition name, in a 500-wide column.
                cProps.FileInfo.FieldName[1] = "DISP";
                cProps.FileInfo.FieldIndex[1] = ".01";
                cProps.FileInfo.FieldLength[1] = 49;
                cProps.FileInfo.ColumnTitle[1] = "Disposition";
                cProps.FileInfo.ColumnWidth[1] = 500;

                // add the data source
                this.cdsDisposition.dataGenericChooserInfo = cProps;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
            }
        }
        /// <summary>
        /// Empties every entry control, both substance lists and all check boxes, including the
        /// Unknown ones, and clears the date of the act. List view columns stay, since only Items
        /// are cleared.
        /// </summary>
        private void ClearForm()
        {
            try {
                txtCaseNumber.Clear();
                txtCFOther.Clear();
                cdsCommunity.Clear();
                txtEduOther.Clear();
                txtMethodOther.Clear();
                txtNarrative.Clear();
                cdsProvider.Clear();
                txtActLocation.Clear();
                cdsDisposition.Clear();
                txtDisposition2.Clear();
                lvSASubstances.Items.Clear();
                lvODUsing.Items.Clear();
                // Passing true also clears the Unknown box, so no contributing factor stays
                // checked.
                UncheckAllCF(true);
                UncheckAllMethods(true);
                // An index of -1 leaves each combo box with no selection, which ValidData's
                // completeness check counts as missing.
                cboEmploymentStatus.SelectedIndex = -1;
                cboEducation.SelectedIndex = -1;
                cboLocationOfAct.SelectedIndex = -1;
                cboPreviousAttempts.SelectedIndex = -1;
                cboRelationshipStatus.SelectedIndex = -1;
                cboSelfDestructiveAct.SelectedIndex = -1;
                cboLethality.SelectedIndex = -1;
                // dates
                mdpDateOfAct.ClearDate();
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
            }
        }
        /// <summary>
        /// Clears every contributing-factor check box. When uncheckUnknown is false the Unknown box
        /// keeps its state, so the other boxes can be cleared without touching it.
        /// </summary>
        private void UncheckAllCF(bool uncheckUnknown)
        {
            try {
                if(uncheckUnknown)
                    chkCFUnknown.Checked = false;
                chkCFDeathOfFriendOrRelative.Checked = false;
                chkCFDivorce.Checked = false;
                chkCFFinancial.Checked = false;
                chkCFLegal.Checked = false;
                chkCFMental.Checked = false;
                chkCFOccEduProblem.Checked = false;
                chkCFOther.Checked = false;
                chkCFPhysical.Checked = false;
                chkCFSubstanceAbuse.Checked = false;
                chkCFSuicideFriendOrRelative.Checked = false;
                chkCFVictimCurrent.Checked = false;
                chkCFVictimPast.Checked = false;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
            }
        }
        /// <summary>
        /// Clears the method check boxes in the same way as UncheckAllCF, with uncheckUnknown
        /// deciding whether the Unknown method box is cleared too.
        /// </summary>
        private void UncheckAllMethods(bool uncheckUnknown)
        {
            try {
                if(uncheckUnknown)
                    chkMethodUnknown.Checked = false;
                chkMethodCarbonMonoxide.Checked = false;
                chkMethodGunshot.Checked = false;
                chkMethodHanging.Checked = false;
                chkMethodJumping.Checked = false;
                chkMethodMotorVehicle.Checked = false;
                chkMethodOther.Checked = false;
                chkMethodOverdose.Checked = false;
                chkMethodStabbing.Checked = false;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
            }
        }
        /// <summary>
        /// Fills the seven combo boxes from SuiLib's code sets, turning each set into display
        /// values with Utility.GetCodeValueList. A null list leaves that combo box empty. Items are
        /// appended without clearing first, so a second call would add duplicates; InitForm calls
        /// it once.
        /// </summary>
        private void LoadCBOs()
        {
            try {
                System.Collections.Specialized.StringCollection sCodes = Utility.GetCodeValueList(SuiLib.SuicideCodeSets.EducationLevelCodes);
                if (sCodes != null) {
                    foreach (string s in sCodes) {
                        this.cboEducation.Items.Add(s);
                    }
                }
                sCodes = Utility.GetCodeValueList(SuiLib.SuicideCodeSets.ActLocationCodes);
                if (sCodes != null) {
                    foreach (string s in sCodes) {
                        this.cboLocationOfAct.Items.Add(s);
                    }
                }
                sCodes = Utility.GetCodeValueList(SuiLib.SuicideCodeSets.PreviousAttemptsCodes);
                if (sCodes != null) {
                    foreach (string s in sCodes) {
                        this.cboPreviousAttempts.Items.Add(s);
                    }
                }
                sCodes = Utility.GetCodeValueList(SuiLib.SuicideCodeSets.RelationshipStatusCodes);
                if (sCodes != null) {
                    foreach (string s in sCodes) {
                        this.cboRelationshipStatus.Items.Add(s);
                    }
                }
                sCodes = Utility.GetCodeValueList(SuiLib.SuicideCodeSets.ActCodes);
                if (sCodes != null) {
                    foreach (string s in sCodes) {
                        // The values "ASH" and "CSH" are left out, so they can never be picked as
                        // the self-destructive act.
                        if(!s.Equals("ASH") && !s.Equals("CSH"))
                            this.cboSelfDestructiveAct.Items.Add(s);
                    }
                }
                sCodes = Utility.GetCodeValueList(SuiLib.SuicideCodeSets.EmploymentStatusCodes);
                if (sCodes != null) {
                    foreach (string s in sCodes) {
                        this.cboEmploymentStatus.Items.Add(s);
                    }
                }
                sCodes = Utility.GetCodeValueList(SuiLib.SuicideCodeSets.LethalityCodes);
                if (sCodes != null) {
                    foreach (string s in sCodes) {
                        this.cboLethality.Items.Add(s);
                    }
                }
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
            }
        }
        /// <summary>
        /// Splits rawData into records with recordDelimiter, splits each record with
        /// fieldDelimiter, and keeps the second field of each. The result has one entry per record,
        /// in record order.
        /// </summary>
        private string[] GetCodes(string rawData, string recordDelimiter, string fieldDelimiter)
        {
            try {
                StringCollection arrayCodeSets = Utility.ParseData(rawData, recordDelimiter, CRLF, false);
                StringCollection codein;
                string[] codes = new string[arrayCodeSets.Count];
                for (int i = 0; i <= arrayCodeSets.Count - 1; i++) {
                    codein = Utility.ParseData(arrayCodeSets[i], fieldDelimiter, CRLF, false);
                    // Each record needs at least two fields; with fewer, this index throws and the
                    // handler returns null.
                    codes[i] = codein[1];
                }
                return codes;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
                // A null return means parsing failed and a message has already been shown.
                return null;
            }
        }
        /// <summary>
        /// Sets up six matching columns in both substance list views. ListView.Clear removes
        /// columns as well as items, so repeated calls don't stack up columns.
        /// </summary>
        private void FormatLVs()
        {
            try {
                lvODUsing.Clear();
                // Only Substance Name and the last unnamed column have a width; the others have
                // width 0, so they hold data the user doesn't see.
                lvODUsing.Columns.Add("ArrayIndex", 0, HorizontalAlignment.Left);
                lvODUsing.Columns.Add("IEN", 0, HorizontalAlignment.Left);
                lvODUsing.Columns.Add("Substance Name", 200, HorizontalAlignment.Left);
                lvODUsing.Columns.Add("AED", 0, HorizontalAlignment.Left);
                lvODUsing.Columns.Add("MethodIEN", 0, HorizontalAlignment.Left);
                // The unnamed last column holds the free-text description for entries whose name
                // starts with "OTHER", as DisplayIncident fills it.
                lvODUsing.Columns.Add("", 200);

                lvSASubstances.Clear();
                lvSASubstances.Columns.Add("ArrayIndex", 0, HorizontalAlignment.Left);
                lvSASubstances.Columns.Add("IEN", 0, HorizontalAlignment.Left);
                lvSASubstances.Columns.Add("Substance Name", 200, HorizontalAlignment.Left);
                lvSASubstances.Columns.Add("AED", 0, HorizontalAlignment.Left);
                // Same layout as the overdose list, except that the fifth column is named DrugIEN
                // instead of MethodIEN.
                lvSASubstances.Columns.Add("DrugIEN", 0, HorizontalAlignment.Left);
                lvSASubstances.Columns.Add("", 200);
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
            }
        }
        /// <summary>
        /// Loads the record for IEN and copies each non-null field into its control; a null field
        /// leaves the control as ClearForm left it. blDisplaying is true for the length of the load
        /// and is reset on both the success and error paths.
        /// </summary>
        private void DisplayIncident()
        {
            try {
                // An empty or blank IEN can't be looked up, so the load stops with a message.
                if (IEN == null || IEN.Trim() == "")
                    throw new Exception("IEN is not set");
                // Clearing first stops values from an earlier record from staying in fields the
                // new record leaves null.
                ClearForm();
                // GetExistingRecord reports success as a bool and fills _mhssSuicideFormsRecord,
                // which every line below reads.
                if (!GetExistingRecord())
                    throw new Exception("No data returned for IEN " + IEN);

                // Set only after the record has loaded; if the load fails, the catch resets it
                // anyway.
                blDisplaying = true;

                // local case number
                if (_mhssSuicideFormsRecord.strLocalCaseNumber != null)
                    txtCaseNumber.Text = _mhssSuicideFormsRecord.strLocalCaseNumber;
                // provider
                if (_mhssSuicideFormsRecord.strProvider != null)
                    cdsProvider.Text = _mhssSuicideFormsRecord.strProvider;
                // community
                if (_mhssSuicideFormsRecord.strActCommunity != null)
                    cdsCommunity.Text = _mhssSuicideFormsRecord.strActCommunity;
                // date of act
                if (_mhssSuicideFormsRecord.strDateOfAct != null)
                    mdpDateOfAct.DateValue = DateFunctions.FMDateStrToDate(_mhssSuicideFormsRecord.strDateOfAct);
                // relationship
                if (_mhssSuicideFormsRecord.strRelationshipStatusCode != null)
                    cboRelationshipStatus.Text = Utility.GetCodeValue(SuiLib.SuicideCodeSets.RelationshipStatusCodes, _mhssSuicideFormsRecord.strRelationshipStatusCode);
                // employed code
                if (_mhssSuicideFormsRecord.strEmployedCode != null)
                    cboEmploymentStatus.Text = Utility.GetCodeValue(SuiLib.SuicideCodeSets.EmploymentStatusCodes, _mhssSuicideFormsRecord.strEmployedCode);
                // education code
                if (_mhssSuicideFormsRecord.strEducationCode != null)
                    cboEducation.Text = Utility.GetCodeValue(SuiLib.SuicideCodeSets.EducationLevelCodes, _mhssSuicideFormsRecord.strEducationCode);
                // highest grade completed
                if (_mhssSuicideFormsRecord.strHighestGradeCompleted != null)
                    txtEduOther.Text = _mhssSuicideFormsRecord.strHighestGradeCompleted;
                // act code
                if (_mhssSuicideFormsRecord.strActCode != null)
                    cboSelfDestructiveAct.Text = Utility.GetCodeValue(SuiLib.SuicideCodeSets.ActCodes, _mhssSuicideFormsRecord.strActCode);
                // location of act code
                if (_mhssSuicideFormsRecord.strLocationOfActCode != null)
                    cboLocationOfAct.Text = Utility.GetCodeValue(SuiLib.SuicideCodeSets.ActLocationCodes, _mhssSuicideFormsRecord.strLocationOfActCode);
                // location if other
                if (_mhssSuicideFormsRecord.strLocationIfOther != null)
                    txtActLocation.Text = _mhssSuicideFormsRecord.strLocationIfOther;
                // previous attempts code
                if (_mhssSuicideFormsRecord.strPreviousAttemptsCode != null)
                    cboPreviousAttempts.Text = Utility.GetCodeValue(SuiLib.SuicideCodeSets.PreviousAttemptsCodes, _mhssSuicideFormsRecord.strPreviousAttemptsCode);
                // lethality code
                if (_mhssSuicideFormsRecord.strLethalityCode != null)
                    cboLethality.Text = Utility.GetCodeValue(SuiLib.SuicideCodeSets.LethalityCodes, _mhssSuicideFormsRecord.strLethalityCode);
                // disposition
                if (_mhssSuicideFormsRecord.strDisposition != null) {
                    // Stored codes are turned back into display text with Utility.GetCodeValue.
                    // The disposition is free text, and "OTHER" in any case, with spaces trimmed,
                    // shows and unlocks the extra description box.
                    cdsDisposition.Text = _mhssSuicideFormsRecord.strDisposition;
                    if (cdsDisposition.Text.ToUpper().Trim() == "OTHER") {
                        this.lblOtherDisposition.Visible = true;
                        this.txtDisposition2.Enabled = true;
                        this.txtDisposition2.Visible = true;
                        this.txtDisposition2.ReadOnly = false;
                    }
                    else {
                        // Any other disposition hides the box and makes it read-only.
                        this.lblOtherDisposition.Visible = false;
                        this.txtDisposition2.Enabled = false;
                        this.txtDisposition2.Visible = false;
                        this.txtDisposition2.ReadOnly = true;
                    }
                }
                // disposition if other
                if (_mhssSuicideFormsRecord.strDispositionIfOther != null)
                    txtDisposition2.Text = _mhssSuicideFormsRecord.strDispositionIfOther;
                // narrative
                if (_mhssSuicideFormsRecord.strNarrative != null)
                    txtNarrative.Text = _mhssSuicideFormsRecord.strNarrative;

                // methods
                if (_mhssSuicideFormsRecord.strMethodsCodes != null && _mhssSuicideFormsRecord.strMethodsCodes.GetUpperBound(0) >= 0) {
                    // Counts the overdose entries marked OTHER, since strMethodOverdosedOtherText
                    // holds only those descriptions, in order.
                    int otherMethodIterator = 0;
                    ListViewItem objLVItem;
                    // Each stored method code is checked against every method constant, so one
                    // code can tick only the box whose constant it equals.
                    foreach(string s in _mhssSuicideFormsRecord.strMethodsCodes) {
                        if (s == SuiLib.SuicideMethods.CarbonMonoxide) chkMethodCarbonMonoxide.Checked = true;
                        if (s == SuiLib.SuicideMethods.Gunshot) chkMethodGunshot.Checked = true;
                        if (s == SuiLib.SuicideMethods.Hanging) chkMethodHanging.Checked = true;
                        if (s == SuiLib.SuicideMethods.Jumping) chkMethodJumping.Checked = true;
                        if (s == SuiLib.SuicideMethods.MotorVehicle) chkMethodMotorVehicle.Checked = true;
                        if (s == SuiLib.SuicideMethods.Other) {
                            chkMethodOther.Checked = true;
                            txtMethodOther.ReadOnly = false;
                            txtMethodOther.Text = _mhssSuicideFormsRecord.strMethodIfOther;
                        }
                        if (s == SuiLib.SuicideMethods.Overdose) {
                            chkMethodOverdose.Checked = true;
                            grpOD.Enabled = true;
                            if (_mhssSuicideFormsRecord.strMethodOverdosedText != null && _mhssSuicideFormsRecord.strMethodOverdosedText.GetUpperBound(0) >= 0) {
                                for (int i = 0; i <= _mhssSuicideFormsRecord.strMethodOverdosedText.GetUpperBound(0); i++) {
                                    // Row layout follows FormatLVs: array index, code, substance
                                    // name, an empty AED column, the code again in the MethodIEN
                                    // column, and the OTHER description. The text and code arrays
                                    // are read with the same index, so they are expected to be the
                                    // same length.
                                    objLVItem = lvODUsing.Items.Add((i).ToString());
                                    objLVItem.SubItems.Add(_mhssSuicideFormsRecord.strMethodOverdosedCodes[i]);
                                    objLVItem.SubItems.Add(_mhssSuicideFormsRecord.strMethodOverdosedText[i]);
                                    objLVItem.SubItems.Add("");
                                    objLVItem.SubItems.Add(_mhssSuicideFormsRecord.strMethodOverdosedCodes[i]);
                                    
                                    // Example: texts ["ASPIRIN", "Other pills", "OTHER X"] give
                                    // descriptions strMethodOverdosedOtherText[0] and [1] on the
                                    // second and third rows, and "" on the first. Texts shorter
                                    // than 5 characters are never treated as OTHER.
                                    if (_mhssSuicideFormsRecord.strMethodOverdosedText[i].Length >= 5 && _mhssSuicideFormsRecord.strMethodOverdosedText[i].Substring(0, 5).ToUpper() == "OTHER") {
                                        objLVItem.SubItems.Add(_mhssSuicideFormsRecord.strMethodOverdosedOtherText[otherMethodIterator]);
                                        otherMethodIterator++;
                                    }
                                    else
                                        objLVItem.SubItems.Add("");
                                }
                            }
                        }
                        if (s == SuiLib.SuicideMethods.StabbingLaceration) chkMethodStabbing.Checked = true;
                        if (s == SuiLib.SuicideMethods.Unknown) chkMethodUnknown.Checked = true;
                    }
                }
                // substance use
                if (_mhssSuicideFormsRecord.strSubstanceUse != null) {
                    // "1" ticks None and "U" ticks Unknown; any other value leaves all three
                    // substance-use boxes unchecked.
                    switch (_mhssSuicideFormsRecord.strSubstanceUse) {
                        case "1":
                            chkSANone.Checked = true;
                            break;
                        case "2":
                            // "2" ticks Alcohol and Drugs only when at least one abused-drug code
                            // is stored; an empty list leaves that box unchecked too.
                            if (_mhssSuicideFormsRecord.strDrugsAbusedCodes != null && _mhssSuicideFormsRecord.strDrugsAbusedCodes.GetUpperBound(0) >= 0) {
                                int otherSubIterator = 0;
                                grpSubstanceUse.Enabled = true;
                                chkSAAlcoholAndDrugs.Checked = true;
                                for (int i = 0; i <= _mhssSuicideFormsRecord.strDrugsAbusedCodes.GetUpperBound(0); i++) {
                                    // Same six-column layout as the overdose rows, with the code
                                    // copied into the DrugIEN column.
                                    ListViewItem subCodes = lvSASubstances.Items.Add((i).ToString());
                                    subCodes.SubItems.Add(_mhssSuicideFormsRecord.strDrugsAbusedCodes[i]);
                                    subCodes.SubItems.Add(_mhssSuicideFormsRecord.strDrugsAbusedText[i]);
                                    subCodes.SubItems.Add("");
                                    subCodes.SubItems.Add(_mhssSuicideFormsRecord.strDrugsAbusedCodes[i]);
                                    // As with overdoses, only names of 5 or more characters
                                    // starting with "OTHER" take the next entry of
                                    // strDrugsAbusedOtherText.
                                    if (_mhssSuicideFormsRecord.strDrugsAbusedText[i].Length >= 5) {
                                        if (_mhssSuicideFormsRecord.strDrugsAbusedText[i].Substring(0, 5).ToUpper() == "OTHER") {
                                            subCodes.SubItems.Add(_mhssSuicideFormsRecord.strDrugsAbusedOtherText[otherSubIterator]);
                                            otherSubIterator++;
                                        }
                                        else
                                            subCodes.SubItems.Add("");
                                    }
                                    else
                                        subCodes.SubItems.Add("");
                                }
                            }
                            break;
                        case "U":
                            chkSAUnknown.Checked = true;
                            break;
                    }
                }

                // contributing factors
                if (_mhssSuicideFormsRecord.strContributingFactorsCodes != null && _mhssSuicideFormsRecord.strContributingFactorsCodes.GetUpperBound(0) >= 0) {
                    // Each stored contributing-factor code ticks the box whose SuiLib constant it
                    // equals, and Other also unlocks and fills its description box.
                    foreach (string s in _mhssSuicideFormsRecord.strContributingFactorsCodes) {
                        if (s == SuiLib.SuicideContributingFactors.DeathOfFriendOrRelative) chkCFDeathOfFriendOrRelative.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.DivorceSeparationBreakupOfRelationship) chkCFDivorce.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.FinancialStress) chkCFFinancial.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.HistoryOfMentalIllness) chkCFMental.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.HistoryOfPhysicalIllness) chkCFPhysical.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.HistoryOfSubstanceAbuseDependence) chkCFSubstanceAbuse.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.Legal) chkCFLegal.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.OccupationalEducationalProblem) chkCFOccEduProblem.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.Other) {
                            chkCFOther.Checked = true;
                            txtCFOther.ReadOnly = false;
                            txtCFOther.Text = _mhssSuicideFormsRecord.strContribFactorIfOther;
                        }
                        if (s == SuiLib.SuicideContributingFactors.SuicideOfFriendOrRelative) chkCFSuicideFriendOrRelative.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.Unknown) chkCFUnknown.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.VictimOfAbuseCurrent) chkCFVictimCurrent.Checked = true;
                        if (s == SuiLib.SuicideContributingFactors.VictimOfAbusePast) chkCFVictimPast.Checked = true;
                    }
                }
                // The Delete button is reset here because the display steps above may have changed
                // it.
                if (this.UserHasDeleteKey)
                    this.EnableDeleteButton();
                else
                    this.DisableDeleteButton();

                // A displayed record can be printed.
                btnPrint.Enabled = true;

                blDisplaying = false;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
                // Reset here as well, so a failed load does not leave the form in display mode.
                blDisplaying = false; 
            }
        }
        /// <summary>
        /// Keeps blDataChanged and the Save button in step; Save is enabled exactly when data has
        /// changed.
        /// </summary>
        private void SetDataChanged(bool dataChanged)
        {
            try {
                blDataChanged = dataChanged;
                btnSave.Enabled = blDataChanged;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
            }
        }
        /// <summary>
        /// Runs in two stages. The first stage has hard rules that show a warning, move focus or
        /// switch tab to the field, and return false. The second stage is a completeness check that
        /// lets the user choose to save an incomplete form anyway. Any exception returns false.
        /// </summary>
        private bool ValidData()
        {
            string ss = "Validation Error";
            try {
                // Provider and date of act are the only fields needed for any save.
                if (cdsProvider.Text.Trim() == "") {
                    MessageBox.Show("Provider is required", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cdsProvider.Focus();
                    return false;
                }
                if (mdpDateOfAct.NoDateSet) {
                    MessageBox.Show("Date of act is required", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    mdpDateOfAct.Focus();
                    return false;
                }

                // Picking this education level requires a grade from 1 to 11: "7" passes, while
                // "12", "0" and "abc" are rejected.
                if (cboEducation.Text.ToUpper().Trim() == "LESS THAN 12 YEARS") {
                    if (txtEduOther.Text.Trim() == "") {
                        MessageBox.Show("When the education level of LESS THAN 12 YEARS is selected, highest grade completed is required", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtEduOther.Focus();
                        return false;
                    }
                    // IsNumeric is checked first, and || stops evaluation there, so
                    // Convert.ToInt32 never runs on non-numeric text.
                    if (!Utility.IsNumeric(txtEduOther.Text) || Convert.ToInt32(txtEduOther.Text) < 1 || Convert.ToInt32(txtEduOther.Text) > 11) {
                        MessageBox.Show("Highest grade completed must be a numeric value between 1 and 11", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtEduOther.Focus();
                        return false;
                    }
                }
                // An OTHER location needs a text description.
                if (cboLocationOfAct.Text.ToUpper() == "OTHER") {
                    if (txtActLocation.Text.Trim() == "") {
                        MessageBox.Show("When the Location of OTHER is selected, you must enter a text description of the location", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtActLocation.Focus();
                        return false;
                    }
                }

                // An OTHER disposition needs a text description, the same as the location.
                if (cdsDisposition.Text.ToUpper() == "OTHER") {
                    if (txtDisposition2.Text.Trim() == "") {
                        MessageBox.Show("When a disposition of OTHER is selected, you must enter a text description of the disposition", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtDisposition2.Focus();
                        return false;
                    }
                }

                // Counted before the method checks; the completeness check below uses it.
                int numberOfMethodsChecked = GetMethodCount();
                if (chkMethodOverdose.Checked) {
                    if (lvODUsing.Items.Count <= 0) {
                        MessageBox.Show("You have selected 'Overdose' as a method.  When 'Overdose' is selected, you must list the Substance Used to overdose.", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Tab 0 holds the methods, so the user is taken to the overdose list that
                        // needs an entry.
                        tabSuicide.SelectedIndex = 0;
                        lvODUsing.Focus();
                        return false;
                    }
                }
                if (chkMethodOther.Checked) {
                    if (txtMethodOther.Text.Trim() == "") {
                        MessageBox.Show("You have selected 'Other' as a method.  When 'Other' has been selected, you must enter a description of the method.", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        tabSuicide.SelectedIndex = 0;
                        txtMethodOther.Focus();
                        return false;
                    }
                }
                if (chkSAAlcoholAndDrugs.Checked) {
                    if (lvSASubstances.Items.Count <= 0) {
                        MessageBox.Show("You have checked 'Alcohol and Other Drugs' on the substance use tab.  When 'Alcohol and Other Drugs' is selected, you must list the Substance Used.", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Tab 1 holds substance use; Alcohol and Drugs needs at least one listed
                        // substance.
                        tabSuicide.SelectedIndex = 1;
                        lvSASubstances.Focus();
                        return false;
                    }
                }
                // A count of zero or below is treated as no contributing factor in the
                // completeness check.
                int numberOfCFChecked = GetCFCount();
                if (chkCFOther.Checked) {
                    if (txtCFOther.Text.Trim() == "") {
                        MessageBox.Show("You have selected 'Other' as a Contributing Factor.  When 'Other' has been selected, you must enter a description of the contributing factor.", ss, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Tab 2 holds the contributing factors.
                        tabSuicide.SelectedIndex = 2;
                        txtCFOther.Focus();
                        return false;
                    }
                }

                // Every field except local case number and narrative must be filled. The method
                // and contributing-factor counts must be at least 1, so a -1 error result also
                // counts as missing.
                if (cdsProvider.Text.Trim() == "" || cdsCommunity.Text.Trim() == "" || cboRelationshipStatus.SelectedIndex < 0
                    || cboEducation.SelectedIndex < 0 || cboEmploymentStatus.SelectedIndex < 0 || cboSelfDestructiveAct.SelectedIndex < 0
                    || cboPreviousAttempts.SelectedIndex < 0 || cboLocationOfAct.SelectedIndex < 0 || (cboLocationOfAct.Text == "OTHER" && txtActLocation.Text.Trim() == "")
                    || cdsDisposition.Text.Trim() == "" || (cdsDisposition.Text.Trim() == "OTHER" && txtDisposition2.Text.Trim() == "") || numberOfCFChecked <= 0
                    || numberOfMethodsChecked <= 0)
                {
                    DialogResult result = MessageBox.Show("All of the fields on the Suicide Report Form, except Local Case Number and Narrative, are required to complete a form.\n\nWould you like to save the form as it is and complete it later?",
                        "Required", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk);
                    // Yes returns true, so the caller goes on to save an incomplete form; No
                    // returns false and the user stays on the form.
                    if (result == DialogResult.Yes) return true;
                    else return false;
                }
                else return true;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
                return false;
            }
        }
        /// <summary>
        /// Counts the checked method boxes, including Unknown and Other, from 0 to 9. It returns -1
        /// if reading the boxes throws.
        /// </summary>
        private int GetMethodCount()
        {
            int methodCount = 0;
            try {
                if (chkMethodGunshot.Checked) methodCount += 1;
                if (chkMethodHanging.Checked) methodCount += 1;
                if (chkMethodMotorVehicle.Checked) methodCount += 1;
                if (chkMethodJumping.Checked) methodCount += 1;
                if (chkMethodStabbing.Checked) methodCount += 1;
                if (chkMethodCarbonMonoxide.Checked) methodCount += 1;
                if (chkMethodOverdose.Checked) methodCount += 1;
                if (chkMethodUnknown.Checked) methodCount += 1;
                if (chkMethodOther.Checked) methodCount += 1;
                return methodCount;
            }
            catch (Exception exc) {
                Utility.ShowError(exc.Message);
                return -1;
            }
        }
        #endregion
    }
}
