/*
 * A dialog that records whether warfarin is indicated for the current patient and encounter, with
 * an INR goal range, a therapy duration, a start date, a provider and a comment, and saves them as
 * one caret-delimited RPC string. On load it fills the goal and duration choices from a server
 * list call, sets the start date from the host session and splits a preset goal into min and max.
 * Text-change handlers keep the min/max boxes, the end-date label and the Save button in step, and
 * each one ends in UpdateControls. m_sVIEN is sent as the first field and then replaced by the
 * save reply, and a successful save sets DialogResult to OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.ActiveForms;

namespace QuasaVan
{
	/// <summary>
	/// Summary description for frmAntiCoag.
	/// </summary>
	public partial class frmAntiCoag : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDateStart;
		private System.Windows.Forms.Label lblProvider;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.Label lblDuration;
		private System.Windows.Forms.Label lblINRGoal;
		private System.Windows.Forms.Label lblWarfarin;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblComment;
		internal System.Windows.Forms.RadioButton rbYes;
		internal System.Windows.Forms.DateTimePicker dpDateStart;
		internal System.Windows.Forms.Label lblDateEnd;
		internal System.Windows.Forms.ComboBox cboDuration;
		internal System.Windows.Forms.ComboBox cboMax;
		internal System.Windows.Forms.ComboBox cboMin;
		internal System.Windows.Forms.Label lblOther;
		internal System.Windows.Forms.ComboBox cboINRGoal;
		internal System.Windows.Forms.RadioButton rbNo;
		internal System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.Button btnProviderLookup;
		internal System.Windows.Forms.TextBox txtProvider;
		private System.Windows.Forms.Button btnHidden;
        
		// --- local variables
        public string m_sVIEN = "";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only the controls are built here; the choice lists, start date and goal split are set in
        /// frmAntiCoag_Load.
        /// </summary>
        public frmAntiCoag() 
        {
            InitializeComponent();
        }

        // ----------------------------------------------------------
        //  Purpose: Save and Add Anticoagulation Data
        // 
        //  Input:  
        //  Output: n/a
        // ----------------------------------------------------------
        private void SaveAnticoagulationData()
        {
            string sRet, sData;

            // --- Checks to see if the
            //     Patient and Encounter are set
            if (VCInit.VCPatient().Handle == 0)
                return;
            // If the encounter cannot be prepared with the authenticate, validate and lock flags,
            // the save stops without any message.
            if (!VCInit.VCEncounter().Prepare(CSS_Encounter.TxOptionFlags.egOptAuthenticate |
                                   CSS_Encounter.TxOptionFlags.egOptValidate |
                                   CSS_Encounter.TxOptionFlags.egOptLock))
                return;

            // The field order is: record id, indicated flag, patient, encounter, provider id,
            // goal, min, max, duration, start date, entry date, site, an empty field, a fixed 0
            // and the comment.
            sData=m_sVIEN;
            sData = sData + "^" + (rbYes.Checked?"1":"0");
            sData = sData + "^" + VCInit.VCPatient().Handle;
            sData = sData + "^" + VCInit.VCEncounter().Handle;
            // Tag holds the record id set by the provider lookup; if no lookup has run, Tag is
            // null and this field goes out empty.
            sData = sData + "^" + txtProvider.Tag;
            // With No checked, the goal is sent as the literal "N/A" and min and max go out empty,
            // whatever the combo boxes hold.
            if (rbNo.Checked)
            {
                sData = sData + "^N/A" ;
                sData = sData + "^";
                sData = sData + "^";   
            }
            else
            {
                sData = sData + "^" + cboINRGoal.Text;
                sData = sData + "^" + cboMin.Text;
                sData = sData + "^" + cboMax.Text;
            }
            sData = sData + "^" + cboDuration.Text;
            sData = sData + "^" + DateFunctions.DateToFMDateStr(dpDateStart.Value);
            // The entry date is the client's own date, while the start date was seeded from the
            // host session date.
            sData = sData + "^" + DateFunctions.DateToFMDateStr(DateTime.Today);
            sData = sData + "^" + VCInit.VCSite().Handle ;
            sData = sData + "^" ;
            sData = sData + "^0" ;
            sData = sData + "^" + txtComment.Text;

            // --- Save the Data
            sRet = VCInit.CallRPCStr("BGOVCOAG SET", sData);
            // For a reply such as "-1068^text", only "text" is shown, followed by the
            // one-per-visit note, and the dialog stays open.
            if (sRet.StartsWith("-1068"))
            {
                MessageBox.Show(MFunctions.Piece(sRet, MFunctions.U, 2, 2) + "\r\n\r\nOnly one entry per visit allowed.", "Add Error");
                return;
            }
            // Any other reply that starts with '-' is shown as an error, and the dialog stays
            // open.
            if (ErrorCheck(sRet, sData) == true)
                return;
            // --- Save return Data; only a saved entry closes the dialog with OK
            m_sVIEN = sRet ;
            btnSave.Enabled = false;
            DialogResult = DialogResult.OK;
        }

        // ----------------------------------------------------------
        //  Purpose: Update the Controls
        // 
        //  Input: none  
        //  Output: none
        // ----------------------------------------------------------
        private void UpdateControls()
        {
            // --- Checks to see if the
            //     Patient and Encounter are set
            if (VCInit.VCPatient().Handle == 0)
                return;
            if (!VCInit.VCEncounter().Prepared)
                return;

            // Save is enabled only when goal, duration and provider text are all non-empty.
            btnSave.Enabled = (cboINRGoal.Text != "" && cboDuration.Text != "" && txtProvider.Text != "");
                               
        }
        
        // ----------------------------------------------------------
        //  Purpose: Fill the Combo Boxes
        // 
        //  Input: none  
        //  Output: none
        // ----------------------------------------------------------
        internal void LoadComboValues() 
        {
            // --- Populate INR Goal - Combo Box
            ArrayList sRet = new ArrayList();
            object[] sData = { "9000010.51", ".04", "" };
            // Each returned line is caret-delimited, and its second piece is the text shown in the
            // list.
            VCInit.CallRPCList("BGOUTL3 GETSET", sRet, sData );
            // Only the first line is checked for an error marker.
            if (ErrorCheck(sRet[0].ToString(), sData.ToString()))
                return;
            cboINRGoal.Items.Clear();
            for (int i = 0; i < sRet.Count; i++)
            {
                // The first empty line ends the list.
                if (sRet[i].ToString() == "") break;
                
                string sText = MFunctions.Piece(sRet[i].ToString(), MFunctions.U, 2);
                // N/A entries are dropped from the list; choosing No sets that text directly in
                // rbYesNo_Click.
                if (sText.ToUpper() != "N/A") cboINRGoal.Items.Add(sText);
            }

            // --- Populate Duration - Combo Box
            sData = new object[] { "9000010.51", ".07", "" };
            VCInit.CallRPCList("BGOUTL3 GETSET", sRet, sData);
            if (ErrorCheck(sRet[0].ToString(), sData.ToString()))
                return;
            cboDuration.Items.Clear();
            for (int i = 0; i < sRet.Count; i++)
            {
                if (sRet[i].ToString() == "") return;
                cboDuration.Items.Add(MFunctions.Piece(sRet[i].ToString(), MFunctions.U, 2));
            }
        }

        // ----------------------------------------------------------
        //  Purpose: Error Check
        // 
        //  Input: msg - message
        //         data - data passed to function
        //  Output: Boolean  
        // ----------------------------------------------------------
        private bool ErrorCheck(string msg, string data)
        {
            // An empty reply counts as success.
            if (msg.Equals("")) return false;
            // A leading '-' marks an error: "-1^..." shows the message and returns true, so
            // callers stop.
            if (msg[0] == '-')
            {
                Utility.ShowError("Data: " + data + "  \n\n" + msg, "Error check");
                return true;
            }
            return false;
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // UpdateControls runs after the save attempt, so the Save button reflects the fields
            // again.
            SaveAnticoagulationData();
            UpdateControls();
        }

        // ----------------------------------------------------------
        //  Purpose: Text Changed - INR Goal
        // ----------------------------------------------------------
        private void cboINRGoal_TextChanged(object sender, System.EventArgs e)
        {
            // The "Other" check ignores case and reveals the free min/max boxes.
            bool b = (cboINRGoal.Text.ToUpper() == "OTHER");
            lblOther.Visible = b;
            cboMin.Visible = b;
            cboMax.Visible = b;
            if (!b)
            {
                if (cboINRGoal.Text.ToUpper() != "N/A")
                {
                    // A preset "2.0 - 3.0" gives min "2.0" and then max "3.0". Setting min first
                    // fires cboMin_TextChanged, which picks its own max, so max must be assigned
                    // after min to win.
                    cboMin.Text = MFunctions.Piece(cboINRGoal.Text, " - ");
                    cboMax.Text = MFunctions.Piece(cboINRGoal.Text, " - ", 2);
                }
            }
            UpdateControls();
        }

        // ----------------------------------------------------------
        //  Purpose: Text Changed - Min
        // ----------------------------------------------------------
        private void cboMin_TextChanged(object sender, System.EventArgs e)
        {
            // Both lists share their first six values, so min "2.0" (index 3) selects max index 5,
            // "3.0". An unmatched min gives FindString -1, which selects index 1, "1.0".
            if (cboMin.Text != "")
                cboMax.SelectedIndex = cboMin.FindString(cboMin.Text) + 2;

            UpdateControls();
        }

        // ----------------------------------------------------------
        //  Purpose: Text Changed - duration
        // ----------------------------------------------------------
        private void cboDuration_TextChanged(object sender, System.EventArgs e)
        {
            switch (cboDuration.Text)
            {
                case "3 Months":
                    // Months are counted as fixed day spans (90, 180, 365) rather than calendar
                    // months. Any text outside the four cases leaves the end label unchanged.
                    lblDateEnd.Text = dpDateStart.Value.AddDays(90).ToShortDateString();
                    break;
                case "6 Months":
                    lblDateEnd.Text = dpDateStart.Value.AddDays(180).ToShortDateString();
                    break;
                case "12 Months":
                    lblDateEnd.Text = dpDateStart.Value.AddDays(365).ToShortDateString();
                    break;
                case "Indefinitely":
                    lblDateEnd.Text = "Indefinitely";
                    break;
            }

            UpdateControls();
        }

        // ----------------------------------------------------------
        //  Purpose: Load Form
        // ----------------------------------------------------------
        private void frmAntiCoag_Load(object sender, System.EventArgs e)
        {
            // The choices come from the server and the start date is the host's date.
            LoadComboValues();
            // Setting the value fires dpDateStart_ValueChanged, which recomputes the end date.
            dpDateStart.Value = VCInit.VCSession().HostDateTime.Date;
            // No is checked by default, so the goal box starts disabled until Yes is chosen.
            cboINRGoal.Enabled = rbYes.Checked;
            if (cboINRGoal.Text.ToUpper() != "OTHER" && cboINRGoal.Text.ToUpper() != "N/A")
            {
                cboMin.Text = MFunctions.Piece(cboINRGoal.Text, " - ");
                cboMax.Text = MFunctions.Piece(cboINRGoal.Text, " - ", 2);
            }
            
            UpdateControls();
        }

        // ----------------------------------------------------------
        //  Purpose: Start date changed
        // ----------------------------------------------------------
        private void dpDateStart_ValueChanged(object sender, System.EventArgs e)
        {
            // This reuses the duration handler so the end date follows the new start date.
            cboDuration_TextChanged(sender, e);
            UpdateControls();
        }

        // ----------------------------------------------------------
        //  Purpose: Provider lookup clicked
        // ----------------------------------------------------------
        private string _mSProvider;

        private void bntProviderLookup_Click(object sender, System.EventArgs e)
        {
            try
            {
                frmLookup frmLookup;
                frmLookup = new frmLookup();
                // A false result from the lookup leaves the provider text and Tag unchanged.
                if (!frmLookup.RunQuery(frmLookup.rtRefTable.rtProvider, txtProvider.Text))
                    return;
                // An empty record id restores the last chosen name, so unmatched typed text
                // reverts. Tag keeps the previous id.
                if (frmLookup.m_sRecId != "")
                {
                    txtProvider.Text = frmLookup.m_sName;
                    // The record id in Tag is what the save sends, not the displayed name.
                    txtProvider.Tag = frmLookup.m_sRecId;
                    _mSProvider = txtProvider.Text;
                }
                else
                {
                    txtProvider.Text = _mSProvider;
                }
            }
            catch (Exception ex)
            {
                // The method name and the exception message are joined with no separator.
                Utility.ShowError("bntProviderLookup_Click" + ex.Message);
            }
        }

        private void txtProvider_TextChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        private void cboMax_TextChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closing here leaves m_sVIEN as it was.
            Close();
        }

        /// <summary>
        /// Both radio buttons share this handler.
        /// </summary>
        private void rbYesNo_Click(object sender, System.EventArgs e)
        {
            cboINRGoal.Enabled = rbYes.Checked;
            // Choosing Yes clears the goal to force a new choice. Choosing No sets "N/A", and
            // through cboINRGoal_TextChanged that hides min/max and refreshes Save.
            cboINRGoal.Text = rbNo.Checked? "N/A" : "" ;
            if (rbNo.Checked) 
            {
                // Min and max are cleared so no stale range remains shown after switching to No.
                cboMin.Text = "" ;
                cboMax.Text = "";
            }
        }

	}



    #region Auto-generated code for VC Dynamic
    partial class frmAntiCoag
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, and only when it
            // exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Enter maps to btnHidden, which is disabled and invisible, so Enter does not press Save.
        /// Escape maps to btnCancel. Min, max and the "Other" label start hidden until the goal
        /// text is "Other".
        /// </summary>
        private void InitializeComponent()
        {
            this.dpDateStart = new System.Windows.Forms.DateTimePicker();
            this.lblDateStart = new System.Windows.Forms.Label();
            this.lblProvider = new System.Windows.Forms.Label();
            this.lblTo = new System.Windows.Forms.Label();
            this.lblDateEnd = new System.Windows.Forms.Label();
            this.cboDuration = new System.Windows.Forms.ComboBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.cboMax = new System.Windows.Forms.ComboBox();
            this.cboMin = new System.Windows.Forms.ComboBox();
            this.lblOther = new System.Windows.Forms.Label();
            this.cboINRGoal = new System.Windows.Forms.ComboBox();
            this.lblINRGoal = new System.Windows.Forms.Label();
            this.rbNo = new System.Windows.Forms.RadioButton();
            this.rbYes = new System.Windows.Forms.RadioButton();
            this.lblWarfarin = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.btnProviderLookup = new System.Windows.Forms.Button();
            this.txtProvider = new System.Windows.Forms.TextBox();
            this.btnHidden = new System.Windows.Forms.Button();

            this.SuspendLayout();

            this.dpDateStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dpDateStart.Location = new System.Drawing.Point(107, 110);
            this.dpDateStart.Name = "dpDateStart";
            this.dpDateStart.Size = new System.Drawing.Size(90, 20);
            this.dpDateStart.TabIndex = 85;
            this.dpDateStart.Value = new System.DateTime(2012, 4, 20, 0, 0, 0, 0);
            this.dpDateStart.ValueChanged += new System.EventHandler(this.dpDateStart_ValueChanged);

            this.lblDateStart.AutoSize = true;
            this.lblDateStart.Location = new System.Drawing.Point(50, 115);
            this.lblDateStart.Name = "lblDateStart";
            this.lblDateStart.Size = new System.Drawing.Size(55, 13);
            this.lblDateStart.TabIndex = 84;
            this.lblDateStart.Text = "Start Date";

            this.lblProvider.AutoSize = true;
            this.lblProvider.Location = new System.Drawing.Point(59, 140);
            this.lblProvider.Name = "lblProvider";
            this.lblProvider.Size = new System.Drawing.Size(46, 13);
            this.lblProvider.TabIndex = 82;
            this.lblProvider.Text = "Provider";

            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(199, 114);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(16, 13);
            this.lblTo.TabIndex = 81;
            this.lblTo.Text = "to";

            this.lblDateEnd.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDateEnd.Location = new System.Drawing.Point(218, 110);
            this.lblDateEnd.Name = "lblDateEnd";
            this.lblDateEnd.Size = new System.Drawing.Size(72, 20);
            this.lblDateEnd.TabIndex = 80;
            this.lblDateEnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.cboDuration.FormattingEnabled = true;
            this.cboDuration.Items.AddRange(new object[] {
            "3 Months",
            "6 Months",
            "12 Months",
            "Indefinitely"});
            this.cboDuration.Location = new System.Drawing.Point(107, 85);
            this.cboDuration.Name = "cboDuration";
            this.cboDuration.Size = new System.Drawing.Size(92, 21);
            this.cboDuration.TabIndex = 79;
            this.cboDuration.TextChanged += new System.EventHandler(this.cboDuration_TextChanged);

            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new System.Drawing.Point(4, 90);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(101, 13);
            this.lblDuration.TabIndex = 78;
            this.lblDuration.Text = "Duration of Therapy";

            this.cboMax.FormattingEnabled = true;
            this.cboMax.Items.AddRange(new object[] {
            "0.5",
            "1.0",
            "1.5",
            "2.0",
            "2.5",
            "3.0",
            "3.5",
            "4.0"});
            this.cboMax.Location = new System.Drawing.Point(155, 60);
            this.cboMax.Name = "cboMax";
            this.cboMax.Size = new System.Drawing.Size(45, 21);
            this.cboMax.TabIndex = 77;
            this.cboMax.Visible = false;
            this.cboMax.TextChanged += new System.EventHandler(this.cboMax_TextChanged);

            this.cboMin.FormattingEnabled = true;
            this.cboMin.Items.AddRange(new object[] {
            "0.5",
            "1.0",
            "1.5",
            "2.0",
            "2.5",
            "3.0"});
            this.cboMin.Location = new System.Drawing.Point(107, 60);
            this.cboMin.Name = "cboMin";
            this.cboMin.Size = new System.Drawing.Size(45, 21);
            this.cboMin.TabIndex = 76;
            this.cboMin.Visible = false;
            this.cboMin.TextChanged += new System.EventHandler(this.cboMin_TextChanged);

            this.lblOther.AutoSize = true;
            this.lblOther.Location = new System.Drawing.Point(72, 65);
            this.lblOther.Name = "lblOther";
            this.lblOther.Size = new System.Drawing.Size(33, 13);
            this.lblOther.TabIndex = 75;
            this.lblOther.Text = "Other";
            this.lblOther.Visible = false;

            this.cboINRGoal.FormattingEnabled = true;
            this.cboINRGoal.Items.AddRange(new object[] {
            "2.0 - 3.0",
            "2.5 - 3.5",
            "Other"});
            this.cboINRGoal.Location = new System.Drawing.Point(107, 35);
            this.cboINRGoal.Name = "cboINRGoal";
            this.cboINRGoal.Size = new System.Drawing.Size(93, 21);
            this.cboINRGoal.TabIndex = 74;
            this.cboINRGoal.TextChanged += new System.EventHandler(this.cboINRGoal_TextChanged);

            this.lblINRGoal.AutoSize = true;
            this.lblINRGoal.Location = new System.Drawing.Point(54, 40);
            this.lblINRGoal.Name = "lblINRGoal";
            this.lblINRGoal.Size = new System.Drawing.Size(51, 13);
            this.lblINRGoal.TabIndex = 73;
            this.lblINRGoal.Text = "INR Goal";

            this.rbNo.AutoSize = true;
            this.rbNo.Checked = true;
            this.rbNo.Location = new System.Drawing.Point(160, 10);
            this.rbNo.Name = "rbNo";
            this.rbNo.Size = new System.Drawing.Size(39, 17);
            this.rbNo.TabIndex = 72;
            this.rbNo.TabStop = true;
            this.rbNo.Text = "No";
            this.rbNo.UseVisualStyleBackColor = true;
            this.rbNo.Click += new System.EventHandler(this.rbYesNo_Click);

            this.rbYes.AutoSize = true;
            this.rbYes.Location = new System.Drawing.Point(110, 10);
            this.rbYes.Name = "rbYes";
            this.rbYes.Size = new System.Drawing.Size(43, 17);
            this.rbYes.TabIndex = 71;
            this.rbYes.Text = "Yes";
            this.rbYes.UseVisualStyleBackColor = true;
            this.rbYes.Click += new System.EventHandler(this.rbYesNo_Click);

            this.lblWarfarin.AutoSize = true;
            this.lblWarfarin.Location = new System.Drawing.Point(12, 13);
            this.lblWarfarin.Name = "lblWarfarin";
            this.lblWarfarin.Size = new System.Drawing.Size(93, 13);
            this.lblWarfarin.TabIndex = 70;
            this.lblWarfarin.Text = "Warfarin indicated";

            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(226, 13);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 25);
            this.btnSave.TabIndex = 69;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(btnSave_Click);
           
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(226, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 25);
            this.btnCancel.TabIndex = 86;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(btnCancel_Click);

            this.txtComment.Location = new System.Drawing.Point(54, 183);
            this.txtComment.MaxLength = 240;
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(237, 100);
            this.txtComment.TabIndex = 87;
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(54, 165);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(51, 13);
            this.lblComment.TabIndex = 88;
            this.lblComment.Text = "Comment";

            this.btnProviderLookup.Location = new System.Drawing.Point(262, 134);
            this.btnProviderLookup.Name = "btnProviderLookup";
            this.btnProviderLookup.Size = new System.Drawing.Size(27, 22);
            this.btnProviderLookup.TabIndex = 89;
            this.btnProviderLookup.Text = "...";
            this.btnProviderLookup.UseVisualStyleBackColor = true;
            this.btnProviderLookup.Click += new System.EventHandler(bntProviderLookup_Click);

            this.txtProvider.Location = new System.Drawing.Point(107, 135);
            this.txtProvider.Name = "txtProvider";
            this.txtProvider.Size = new System.Drawing.Size(154, 20);
            this.txtProvider.TabIndex = 90;
            this.txtProvider.TextChanged += new System.EventHandler(this.txtProvider_TextChanged);
 
            this.btnHidden.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnHidden.Enabled = false;
            this.btnHidden.Location = new System.Drawing.Point(227, 75);
            this.btnHidden.Name = "btnHidden";
            this.btnHidden.Size = new System.Drawing.Size(64, 25);
            this.btnHidden.TabIndex = 91;
            this.btnHidden.Text = "Hidden Dummy";
            this.btnHidden.UseVisualStyleBackColor = true;
            this.btnHidden.Visible = false;

            this.AcceptButton = btnHidden;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(303, 292);
            this.ControlBox = false;
            this.Controls.Add(this.btnHidden);
            this.Controls.Add(this.txtProvider);
            this.Controls.Add(this.btnProviderLookup);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dpDateStart);
            this.Controls.Add(this.lblDateStart);
            this.Controls.Add(this.lblProvider);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.lblDateEnd);
            this.Controls.Add(this.cboDuration);
            this.Controls.Add(this.lblDuration);
            this.Controls.Add(this.cboMax);
            this.Controls.Add(this.cboMin);
            this.Controls.Add(this.lblOther);
            this.Controls.Add(this.cboINRGoal);
            this.Controls.Add(this.lblINRGoal);
            this.Controls.Add(this.rbNo);
            this.Controls.Add(this.rbYes);
            this.Controls.Add(this.lblWarfarin);

            this.Controls.Add(this.btnSave);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAntiCoag";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Anticoagulation Goal";
            this.Load += new System.EventHandler(this.frmAntiCoag_Load);

            this.ResumeLayout(false);
            this.PerformLayout();
         }
        #endregion
    }

  #endregion

}
