/*
 * Provides a toolbar button control that opens a point-of-care lab entry dialog for the current
 * patient and encounter. The constructor connects to a COM session and looks up the patient, user
 * and encounter services. It enables the button only when a patient and a prepared encounter are
 * present. A click first checks that the user record has initials, then fetches the tests
 * available for this location, user and patient. Only if that list is non-empty does it open the
 * data form, passing display settings and the carried-over symptoms and collection date, and it
 * keeps the values the form returns. Patient commits reset that carried state, while encounter
 * commits only re-check whether the button is enabled.
 */
namespace GalvoZa.CALRENOR.POCLab
{
	using SELNONEX;
	using CSS_User;
	using CSS_Encounter;
	using CSS_Patient;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using FENLEVEL.VC.ActiveForms;
	using FENLEVEL.VC.Common;
	using vcActiveForms;

    [Guid("CBBE75E2-5010-4823-83F6-CBCCB8A96A2A")]
    public class GaldaLor : FENLEVEL.VC.ActiveForms.TvcButton, vcActiveForms.IvcButton, vcActiveForms.IvcBaseForm, CSS_Patient.ICSS_PatientEvents, CSS_Encounter.ICSS_EncounterEvents
    {
        /// <summary>
        /// Every error message is prefixed with this and the method name, so the failing step can
        /// be told apart.
        /// </summary>
        private const string ModuleName = "GaldaLor (Control)";
	    /// <summary>
	    /// OtherSymptoms, dtCollectionDate and strProvider persist between clicks: each click hands
	    /// them to the data form, and the first two are replaced from the form after it closes.
	    /// </summary>
	    ArrayList OtherSymptoms = new ArrayList();
        DateTime dtCollectionDate = new DateTime();
        private string cannedCommentButtonText = "Add Canned Comment";
        private Color normalResultCellColor = Color.White;
        private Color abnormalResultCellColor = Color.Yellow;
        private Color criticalResultCellColor = Color.Red;
        private Color deltaResultCellColor = Color.Green;

        [Description("The text that will appear on the comment selection button")]
        public string CANNEDCOMMENTBUTTONTEXT
        {
            get { return this.cannedCommentButtonText; }
            set { this.cannedCommentButtonText = value; }
        }

        /// <summary>
        /// Colors are exposed as integers in Win32 COLORREF form, where red is the low byte. For
        /// example, setting 255 stores Color.Red and reading it back gives 255 again.
        /// </summary>
        public int NORMALRESULTCELLCOLOR
        {
            get { return ColorTranslator.ToWin32(this.normalResultCellColor); }
            set { this.normalResultCellColor = ColorTranslator.FromWin32(value); }
        }

        public int ABNORMALRESULTCELLCOLOR
        {
            get { return ColorTranslator.ToWin32(this.abnormalResultCellColor); }
            set { this.abnormalResultCellColor = ColorTranslator.FromWin32(value); }
        }

        public int CRITICALRESULTCELLCOLOR
        {
            get { return ColorTranslator.ToWin32(this.criticalResultCellColor); }
            set { this.criticalResultCellColor = ColorTranslator.FromWin32(value); }
        }

        public int DELTARESULTCELLCOLOR
        {
            get { return ColorTranslator.ToWin32(this.deltaResultCellColor); }
            set { this.deltaResultCellColor = ColorTranslator.FromWin32(value); }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// These COM references are filled by SetContext and released in Dispose.
        /// </summary>
        private SELNONEX.ICSS_Session gSession;
        private CSS_Patient.ICSS_Patient gPatient;
        private CSS_User.ICSS_User gUser;
        private CSS_Encounter.ICSS_Encounter gEncounter;
        private string strProvider;

        /// <summary>
        /// The COM references are released whatever the value of disposing. Each is set to null, so
        /// a second Dispose skips it. The final GC.Collect forces a collection once the references
        /// are dropped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (gSession != null) { if (Marshal.IsComObject(gSession)) Marshal.ReleaseComObject(gSession); gSession = null; }
            if (gUser != null) { if (Marshal.IsComObject(gUser)) Marshal.ReleaseComObject(gUser); gUser = null; }
            if (gPatient != null) { if (Marshal.IsComObject(gPatient)) Marshal.ReleaseComObject(gPatient); gPatient = null; }
            if (gEncounter != null) { if (Marshal.IsComObject(gEncounter)) Marshal.ReleaseComObject(gEncounter); gEncounter = null; }

            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
            GC.Collect();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // Button
            // 
            this.Button.BackColor = System.Drawing.SystemColors.Control;
            this.Button.Text = "POC Lab Entry";
            this.toolTip1.SetToolTip(this.Button, "Point of Care Lab Entry Component");
            this.Button.UseVisualStyleBackColor = false;
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // GaldaLor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "POC Lab Entry";
            this.Name = "GaldaLor";
            this.ResumeLayout(false);
        }

        public GaldaLor() : base()
        {
            // Required by the Windows Form Designer
            InitializeComponent();

            // Errors are shown rather than thrown, so constructing the control does not fail.
            try
            {
                SetContext();
                Button.Enabled = CheckContext();
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": GaldaLor: " + ex.Message);
            }
        }

        private void SetContext()
        {
            try
            {
                // Each service is looked up by ProgID and cast with "as". A missing or mismatched
                // service leaves its field null, which CheckContext treats as no context.
                gSession = new SELNONEX.CSS_ServerClass().Session;
                gPatient = gSession.FindServiceByProgID("CSS_Patient.Patient") as CSS_Patient.ICSS_Patient;
                gUser = gSession.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User;
                gEncounter = gSession.FindServiceByProgID("CSS_Encounter.Encounter") as CSS_Encounter.ICSS_Encounter;
            }
            catch (Exception exSession)
            {
                Utility.ShowError(ModuleName + ": SetContext: " + exSession.Message);
            }
        }

        private bool CheckContext()
        {
            try
            {
                // A handle of zero or below counts as no patient selected.
                if ((gPatient == null) || (gPatient.Handle <= 0)) return false;
                if ((gEncounter == null) || (gEncounter.Prepared == false)) return false;
                return true;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": CheckContext: " + ex.Message);
                return false;
            }
        }

        private bool UserHasInitials()
        {
            System.Collections.ArrayList x = new ArrayList();
            object[] Params = new object[4];

            try
            {
                Params[0] = MFunctions.BuildSubscript(new object[] { "FILE" }) + "\u0001200";
                Params[1] = MFunctions.BuildSubscript(new object[] { "IENS" }) + "\u0001" + gUser.Handle.ToString() + ",";
                Params[2] = MFunctions.BuildSubscript(new object[] { "FIELDS" }) + "\u00011";
                Params[3] = MFunctions.BuildSubscript(new object[] { "FLAGS" }) + "\u0001E";
                Helper.CallRPCList(gSession, "DDR GETS ENTRY DATA", x, new Object[2] { Params, null });
                // Fewer than two lines means the read itself failed. Blank lines mean the field
                // simply has no value, so the method returns false instead of throwing.
                if (x.Count < 2) throw new Exception("Unable to read file 200 for USER INITIALS retrieval.  Contact EHR Support for assistance.");
                if (x[0].ToString().Trim() == "" || x[1].ToString().Trim() == "") return false;
                // The value is the fifth caret piece of the second line. For example, "a^b^c^d^XY"
                // gives XY and returns true, while "a^b^c^d^" gives an empty piece and returns
                // false.
                if ((MFunctions.PieceCount(x[1].ToString(), "^")) < 5) throw new Exception("When checking for user initials, the data returned does not match what was expected.  Contact EHR support for further assistance");
                if (MFunctions.Piece(x[1].ToString().Trim(), "^", 5) == "") return false;
                return true;
            }
            catch (Exception ex_1)
            {
                Utility.ShowError(ModuleName + ":UserHasInitials :" + ex_1.Message);
                return false;
            }
        }

        /// <summary>
        /// The form is built before the try block so the finally block can always dispose it, even
        /// when a check returns early.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
	        System.Collections.ArrayList x = new ArrayList();
	        GaldaLorDataForm lcmForm = new GaldaLorDataForm(ref gSession, ref gPatient, ref gUser, ref gEncounter, OtherSymptoms, strProvider, dtCollectionDate);
            Object[] Params = new Object[4];

            try
            {
		        if (UserHasInitials() == false)
		        {
			        MessageBox.Show("In order to use the Lab POC (Fast Bypass Entry) EHR component, your file 200 user record MUST have a value in the INITIALS field (field 1).  Your file 200 record does not contain this value.  Please contact your site CAC to have your initials added to your file 200 entry to allow access to this component", "No initials in file 200", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			        return;
		        }
		
                // The first slot is left null. The location, user handle and patient handle are
                // sent as strings.
                Params[0] = null;
                Params[1] = gEncounter.Location.ToString();
                Params[2] = gUser.Handle.ToString();
                Params[3] = gPatient.Handle.ToString();
		        Helper.CallRPCList(gSession, "BLRPOC POCTSTS", x, Params);
                // An empty reply means no tests are set up, so the form is never shown. The reply
                // is only used for this count.
                if (x.Count <= 0)
		        {
			        MessageBox.Show("No lab tests have been set up for Fast Bypass Entry.  Please contact your Lab Package coordinator or local CAC.", "No Fast Bypass tests defined", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			        return;
		        }
		
                // Display settings are copied onto the form before it opens, so changes made by
                // the host since the last click take effect.
                lcmForm.CANNEDCOMMENTBUTTONTEXT = cannedCommentButtonText;
                lcmForm.NORMALRESULTCELLCOLOR = normalResultCellColor;
                lcmForm.ABNORMALRESULTCELLCOLOR = abnormalResultCellColor;
                lcmForm.CRITICALRESULTCELLCOLOR = criticalResultCellColor;
                lcmForm.DELTARESULTCELLCOLOR = deltaResultCellColor;
                lcmForm.ShowDialog(this);
		        // The results are read after the modal dialog closes but before the finally block
		        // disposes the form.
		        OtherSymptoms = lcmForm.OtherSymptoms;
                dtCollectionDate = lcmForm.SelectedCollectionDate;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": " + ex.Message);
            }
            finally
            {
                lcmForm.Dispose();
            }
        }
        /// <summary>
        /// Both accessors throw, so any host read or write of HelpFile raises an exception.
        /// </summary>
        string IvcBaseForm.HelpFile
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #region ICSS_PatientEvents Members

        /// <summary>
        /// A canceled patient change needs no action.
        /// </summary>
        public void Canceled()
        {
        }

        public void Committed()
        {
            try
            {
		        // A committed patient change clears the carried symptoms, provider and date, so
		        // the next patient starts fresh. new DateTime() is DateTime.MinValue.
		        OtherSymptoms = new System.Collections.ArrayList();
		        strProvider = null;
                dtCollectionDate = new DateTime();
                Button.Enabled = CheckContext();
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": Committed (Patient): " + ex.Message);
            }
        }

        /// <summary>
        /// Both Pending handlers do no work and return null.
        /// </summary>
        public string Pending(bool Silent)
        {
            return null;
        }

        #endregion

        #region ICSS_EncounterEvents Members

        void CSS_Encounter.ICSS_EncounterEvents.Canceled()
        {
        }

        /// <summary>
        /// An encounter commit only re-checks whether the button is enabled and keeps the carried
        /// state.
        /// </summary>
        void CSS_Encounter.ICSS_EncounterEvents.Committed()
        {
            try
            {
                Button.Enabled = CheckContext();
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": Committed (Encounter): " + ex.Message);
            }
        }

        string CSS_Encounter.ICSS_EncounterEvents.Pending(bool Silent)
        {
            return null;
        }

        #endregion
    }
}
