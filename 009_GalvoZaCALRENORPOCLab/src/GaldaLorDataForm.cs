/*
 * Lets a user enter point of care lab results for a patient and files them through BLRPOC POCTSTS.
 * Load asks that call for the tests and stores each returned caret-separated line in its grid
 * row's Tag. The result colouring and the canned comment menu later read their limits and choices
 * from that Tag. Save sends the same call an entry list. Only when the reply passes the error
 * check does Save copy the symptoms and collection date into the public fields and set
 * DialogResult to OK.
 */
namespace GalvoZa.CALRENOR.POCLab
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using FENLEVEL.VC.Common;

    /// <summary>
    /// Point of care (fast bypass) lab entry for the patient in context: one row per test set up
    /// for the location and user (BLRPOC POCTSTS), a result and a comment for each, the collection
    /// date, the provider and the patient's other symptoms. Results outside the reference range,
    /// the critical range or the allowed change from the previous result are coloured.
    /// </summary>
    public class GaldaLorDataForm : System.Windows.Forms.Form
    {
        private const string ModuleName = "GaldaLorDataForm";

        /// <summary>
        /// Set once in the constructor. The session gives the host time and the server calls; the
        /// encounter gives the location, the visit handle and the default provider.
        /// </summary>
        private SELNONEX.ICSS_Session gSession;
        private CSS_Patient.ICSS_Patient gPatient;
        private CSS_User.ICSS_User gUser;
        private CSS_Encounter.ICSS_Encounter gEncounter;
        // IEN^name of the provider the results are entered for
        private string strProvider;

        /// <summary>The other symptoms and collection date after a save; what was given otherwise.</summary>
        public ArrayList OtherSymptoms;
        /// <summary>
        /// A value equal to new DateTime() means none was given, and Load then shows the host's
        /// current time instead.
        /// </summary>
        public DateTime SelectedCollectionDate;

        /// <summary>
        /// Applied by dgvTests_CellValueChanged. The properties below replace them, and a new
        /// colour affects only results entered after the change.
        /// </summary>
        private Color normalResultCellColor = Color.White;
        private Color abnormalResultCellColor = Color.Yellow;
        private Color criticalResultCellColor = Color.Red;
        private Color deltaResultCellColor = Color.Green;

        /// <summary>
        /// Passes straight through to the button, so setting it replaces the "Add Canned Comment"
        /// label.
        /// </summary>
        public string CANNEDCOMMENTBUTTONTEXT
        {
            get { return this.btnCannedComment.Text; }
            set { this.btnCannedComment.Text = value; }
        }

        public Color NORMALRESULTCELLCOLOR
        {
            get { return this.normalResultCellColor; }
            set { this.normalResultCellColor = value; }
        }

        public Color ABNORMALRESULTCELLCOLOR
        {
            get { return this.abnormalResultCellColor; }
            set { this.abnormalResultCellColor = value; }
        }

        public Color CRITICALRESULTCELLCOLOR
        {
            get { return this.criticalResultCellColor; }
            set { this.criticalResultCellColor = value; }
        }

        public Color DELTARESULTCELLCOLOR
        {
            get { return this.deltaResultCellColor; }
            set { this.deltaResultCellColor = value; }
        }

        private System.Windows.Forms.Label lblPatient;
        private System.Windows.Forms.Label lblProvider;
        private System.Windows.Forms.Label lblCollectionDate;
        private System.Windows.Forms.DateTimePicker dtpCollectionDate;
        private System.Windows.Forms.DataGridView dgvTests;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIEN;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTest;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResult;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnits;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRange;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComment;
        private System.Windows.Forms.Button btnCannedComment;
        private System.Windows.Forms.ContextMenuStrip mnuCannedComments;
        private System.Windows.Forms.Label lblOtherSymptoms;
        private System.Windows.Forms.TextBox txtOtherSymptoms;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        // Column indexes, in the order the columns are added in InitializeComponent.
        private const int cnIEN = 0, cnTest = 1, cnResult = 2, cnUnits = 3, cnRange = 4, cnComment = 5;

        /// <summary>
        /// Only stores its arguments; nothing comes from the server until Load. otherSymptoms must
        /// not be null: Load walks it before the server call, so a null list ends Load in its error
        /// message with no tests.
        /// </summary>
        public GaldaLorDataForm(ref SELNONEX.ICSS_Session session, ref CSS_Patient.ICSS_Patient patient, ref CSS_User.ICSS_User user, ref CSS_Encounter.ICSS_Encounter encounter, ArrayList otherSymptoms, string provider, DateTime collectionDate)
        {
            // Required by the Windows Form Designer
            InitializeComponent();

            gSession = session;
            gPatient = patient;
            gUser = user;
            gEncounter = encounter;
            OtherSymptoms = otherSymptoms;
            SelectedCollectionDate = collectionDate;
            strProvider = provider;
        }

        /// <summary>
        /// Grid columns are added in the order the cn constants index. The IEN column is hidden and
        /// Test, Units and Reference are read-only, so only Result and Comment can be edited.
        /// Cancel, also the Esc key, closes with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPatient = new System.Windows.Forms.Label();
            this.lblProvider = new System.Windows.Forms.Label();
            this.lblCollectionDate = new System.Windows.Forms.Label();
            this.dtpCollectionDate = new System.Windows.Forms.DateTimePicker();
            this.dgvTests = new System.Windows.Forms.DataGridView();
            this.colIEN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTest = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnits = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCannedComment = new System.Windows.Forms.Button();
            this.mnuCannedComments = new System.Windows.Forms.ContextMenuStrip();
            this.lblOtherSymptoms = new System.Windows.Forms.Label();
            this.txtOtherSymptoms = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTests)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPatient
            // 
            this.lblPatient.AutoSize = true;
            this.lblPatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblPatient.Location = new System.Drawing.Point(8, 8);
            this.lblPatient.Name = "lblPatient";
            // 
            // lblProvider
            // 
            this.lblProvider.AutoSize = true;
            this.lblProvider.Location = new System.Drawing.Point(8, 32);
            this.lblProvider.Name = "lblProvider";
            // 
            // lblCollectionDate
            // 
            this.lblCollectionDate.AutoSize = true;
            this.lblCollectionDate.Location = new System.Drawing.Point(330, 32);
            this.lblCollectionDate.Name = "lblCollectionDate";
            this.lblCollectionDate.Text = "Collected";
            // 
            // dtpCollectionDate
            // 
            this.dtpCollectionDate.CustomFormat = "MM/dd/yyyy HH:mm";
            this.dtpCollectionDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpCollectionDate.Location = new System.Drawing.Point(390, 28);
            this.dtpCollectionDate.Name = "dtpCollectionDate";
            this.dtpCollectionDate.Size = new System.Drawing.Size(130, 20);
            this.dtpCollectionDate.TabIndex = 0;
            // 
            // dgvTests
            // 
            this.dgvTests.AllowUserToAddRows = false;
            this.dgvTests.AllowUserToDeleteRows = false;
            this.dgvTests.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dgvTests.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colIEN, this.colTest, this.colResult, this.colUnits, this.colRange, this.colComment });
            this.dgvTests.Location = new System.Drawing.Point(8, 56);
            this.dgvTests.MultiSelect = false;
            this.dgvTests.Name = "dgvTests";
            this.dgvTests.RowHeadersVisible = false;
            this.dgvTests.Size = new System.Drawing.Size(612, 180);
            this.dgvTests.TabIndex = 1;
            this.dgvTests.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTests_CellValueChanged);
            this.colIEN.Name = "colIEN";
            this.colIEN.Visible = false;
            this.colTest.HeaderText = "Test";
            this.colTest.Name = "colTest";
            this.colTest.ReadOnly = true;
            this.colTest.Width = 150;
            this.colResult.HeaderText = "Result";
            this.colResult.Name = "colResult";
            this.colResult.Width = 80;
            this.colUnits.HeaderText = "Units";
            this.colUnits.Name = "colUnits";
            this.colUnits.ReadOnly = true;
            this.colUnits.Width = 60;
            this.colRange.HeaderText = "Reference";
            this.colRange.Name = "colRange";
            this.colRange.ReadOnly = true;
            this.colRange.Width = 80;
            this.colComment.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colComment.HeaderText = "Comment";
            this.colComment.Name = "colComment";
            // 
            // btnCannedComment
            // 
            this.btnCannedComment.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnCannedComment.Location = new System.Drawing.Point(8, 242);
            this.btnCannedComment.Name = "btnCannedComment";
            this.btnCannedComment.Size = new System.Drawing.Size(150, 23);
            this.btnCannedComment.TabIndex = 2;
            this.btnCannedComment.Text = "Add Canned Comment";
            this.btnCannedComment.Click += new System.EventHandler(this.btnCannedComment_Click);
            // 
            // lblOtherSymptoms
            // 
            this.lblOtherSymptoms.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblOtherSymptoms.AutoSize = true;
            this.lblOtherSymptoms.Location = new System.Drawing.Point(8, 272);
            this.lblOtherSymptoms.Name = "lblOtherSymptoms";
            this.lblOtherSymptoms.Text = "Other symptoms (one a line)";
            // 
            // txtOtherSymptoms
            // 
            this.txtOtherSymptoms.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtOtherSymptoms.Location = new System.Drawing.Point(8, 290);
            this.txtOtherSymptoms.Multiline = true;
            this.txtOtherSymptoms.Name = "txtOtherSymptoms";
            this.txtOtherSymptoms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtOtherSymptoms.Size = new System.Drawing.Size(612, 50);
            this.txtOtherSymptoms.TabIndex = 3;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.Location = new System.Drawing.Point(464, 348);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(545, 348);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // GaldaLorDataForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(628, 379);
            this.Controls.Add(this.lblPatient);
            this.Controls.Add(this.lblProvider);
            this.Controls.Add(this.lblCollectionDate);
            this.Controls.Add(this.dtpCollectionDate);
            this.Controls.Add(this.dgvTests);
            this.Controls.Add(this.btnCannedComment);
            this.Controls.Add(this.lblOtherSymptoms);
            this.Controls.Add(this.txtOtherSymptoms);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "GaldaLorDataForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "POC Lab Entry";
            this.Load += new System.EventHandler(this.GaldaLorDataForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTests)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Loads the tests when the form opens. Each line of BLRPOC POCTSTS is
        /// IEN^test^units^low^high^critical low^critical high^previous result^allowed change^canned comments (~).
        /// </summary>
        private void GaldaLorDataForm_Load(object sender, EventArgs e)
        {
            // Any failure, the server call included, is shown as one error and leaves the grid
            // with the rows already added.
            try
            {
                // With no provider remembered, the results are entered for the encounter's provider.
                if (string.IsNullOrEmpty(strProvider))
                    strProvider = gEncounter.ProviderIEN.ToString() + "^" + gEncounter.ProviderName;
                lblPatient.Text = gPatient.Name;
                // Piece 2 of IEN^name is the name shown; Save files piece 1, the IEN.
                lblProvider.Text = "Provider: " + MFunctions.Piece(strProvider, "^", 2);
                dtpCollectionDate.Value = (SelectedCollectionDate == new DateTime()) ? gSession.HostDateTime : SelectedCollectionDate;
                foreach (object symptom in OtherSymptoms)
                    txtOtherSymptoms.AppendText(symptom.ToString() + Environment.NewLine);

                ArrayList x = new ArrayList();
                // A null first parameter asks for the test list only; the location, user and
                // patient follow in the same order Save uses.
                Helper.CallRPCList(gSession, "BLRPOC POCTSTS", x, new Object[4] { null, gEncounter.Location.ToString(), gUser.Handle.ToString(), gPatient.Handle.ToString() });
                foreach (object test in x)
                {
                    string s = test.ToString();
                    int row = dgvTests.Rows.Add();
                    // The whole line stays on the row so that colouring and canned comments can
                    // read its later pieces by number.
                    dgvTests.Rows[row].Tag = s;
                    dgvTests[cnIEN, row].Value = MFunctions.Piece(s, "^", 1);
                    dgvTests[cnTest, row].Value = MFunctions.Piece(s, "^", 2);
                    dgvTests[cnUnits, row].Value = MFunctions.Piece(s, "^", 3);
                    // Shown when either limit is set: a low of 70 with no high gives "70-".
                    if (MFunctions.Piece(s, "^", 4) != "" || MFunctions.Piece(s, "^", 5) != "")
                        dgvTests[cnRange, row].Value = MFunctions.Piece(s, "^", 4) + "-" + MFunctions.Piece(s, "^", 5);
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": Load: " + ex.Message);
            }
        }

        /// <summary>
        /// Colours an entered result: critical before abnormal before a change from the previous
        /// result larger than allowed. Text results and limits left empty are not compared.
        /// </summary>
        private void dgvTests_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips a negative row index and edits to any column but Result, such as Comment.
            if (e.RowIndex < 0 || e.ColumnIndex != cnResult) return;
            DataGridViewCell cell = dgvTests[cnResult, e.RowIndex];
            string s = (string)dgvTests.Rows[e.RowIndex].Tag;
            Color color = normalResultCellColor;
            double value;
            // Empty or non-numeric results, such as POS, keep the normal colour.
            if (cell.Value != null && double.TryParse(cell.Value.ToString(), out value))
            {
                // Take reference 70-110, critical 40-400, previous 60 and allowed change 30. Then
                // 35 is critical and 60 is abnormal. 100 gets the delta colour because |100-60| =
                // 40 exceeds 30. The delta check runs only when pieces 8 and 9 are both present.
                if (Outside(value, MFunctions.Piece(s, "^", 6), MFunctions.Piece(s, "^", 7)))
                    color = criticalResultCellColor;
                else if (Outside(value, MFunctions.Piece(s, "^", 4), MFunctions.Piece(s, "^", 5)))
                    color = abnormalResultCellColor;
                else if (MFunctions.Piece(s, "^", 8) != "" && MFunctions.Piece(s, "^", 9) != ""
                    && Math.Abs(value - Utility.StrToFloatDef(MFunctions.Piece(s, "^", 8), value)) > Utility.StrToFloatDef(MFunctions.Piece(s, "^", 9), double.MaxValue))
                    color = deltaResultCellColor;
            }
            // Always assigned, so correcting a result back into range restores the normal colour.
            cell.Style.BackColor = color;
        }

        /// <summary>
        /// Empty limits are never crossed and the comparisons are strict: with a low of "70", 70 is
        /// inside and 69.9 is outside.
        /// </summary>
        private static bool Outside(double value, string low, string high)
        {
            return (low != "" && value < Utility.StrToFloatDef(low, double.MinValue))
                || (high != "" && value > Utility.StrToFloatDef(high, double.MaxValue));
        }

        /// <summary>Offers the canned comments of the selected test; the one picked becomes its comment.</summary>
        private void btnCannedComment_Click(object sender, EventArgs e)
        {
            // Nothing happens when the grid has no current row, for example when no tests were
            // loaded.
            if (dgvTests.CurrentRow == null) return;
            DataGridViewRow row = dgvTests.CurrentRow;
            // Rebuilt on every click because the choices come from the current row's own Tag.
            mnuCannedComments.Items.Clear();
            // Piece 10 holds comments separated by ~, and empty ones are skipped, so "A~~B" gives
            // two items. Each handler captures this row, so a pick replaces the comment of the row
            // that was current at click time.
            foreach (string comment in MFunctions.Piece((string)row.Tag, "^", 10).Split('~'))
                if (comment != "")
                    mnuCannedComments.Items.Add(comment, null, delegate(object s, EventArgs a) { row.Cells[cnComment].Value = ((ToolStripItem)s).Text; });
            // Zero when piece 10 is empty or holds only separators.
            if (mnuCannedComments.Items.Count == 0)
            {
                Utility.ShowInfo("No canned comments are set up for " + row.Cells[cnTest].Value + ".", Text);
                return;
            }
            mnuCannedComments.Show(btnCannedComment, new Point(0, btnCannedComment.Height));
        }

        /// <summary>
        /// Files the entered results. The entry goes in the first parameter of BLRPOC POCTSTS, which
        /// is left empty when only the tests are asked for, as a list of subscript \u0001 value
        /// entries: VISIT, COLLECTED (FileMan), PROVIDER, ("RESULT",test IEN) = result^comment and
        /// ("SYMPTOM",n) = symptom. The other parameters are the location, user and patient.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits a cell still being edited; without it, a result typed but not yet left
                // would be missing from Cells.
                dgvTests.EndEdit();
                // Checked against the session's host time, not the workstation clock. The warning
                // keeps the form open with nothing sent.
                if (dtpCollectionDate.Value > gSession.HostDateTime)
                {
                    Utility.ShowWarning("The collection date cannot be in the future.", Text);
                    return;
                }
                // Entries go in this order: visit, collection date, provider, then results, then
                // symptoms.
                ArrayList entry = new ArrayList();
                entry.Add(MFunctions.BuildSubscript(new object[] { "VISIT" }) + "\u0001" + gEncounter.Handle.ToString());
                entry.Add(MFunctions.BuildSubscript(new object[] { "COLLECTED" }) + "\u0001" + DateFunctions.DateToFMDateStr(dtpCollectionDate.Value));
                entry.Add(MFunctions.BuildSubscript(new object[] { "PROVIDER" }) + "\u0001" + MFunctions.Piece(strProvider, "^", 1));
                int results = 0;
                foreach (DataGridViewRow row in dgvTests.Rows)
                {
                    // Convert.ToString turns an untouched null cell into an empty string, so tests
                    // left blank are skipped.
                    string result = Convert.ToString(row.Cells[cnResult].Value).Trim();
                    if (result == "") continue;
                    entry.Add(MFunctions.BuildSubscript(new object[] { "RESULT", row.Cells[cnIEN].Value }) + "\u0001" + result + "^" + Convert.ToString(row.Cells[cnComment].Value));
                    results++;
                }
                // Nothing is sent when no test has a result.
                if (results == 0)
                {
                    Utility.ShowWarning("Enter a result for at least one test.", Text);
                    return;
                }
                // Symptoms are numbered from 1 over non-blank lines only: "fever", "", "cough"
                // become ("SYMPTOM",1)=fever and ("SYMPTOM",2)=cough.
                ArrayList symptoms = new ArrayList();
                foreach (string line in txtOtherSymptoms.Lines)
                    if (line.Trim() != "")
                    {
                        symptoms.Add(line.Trim());
                        entry.Add(MFunctions.BuildSubscript(new object[] { "SYMPTOM", symptoms.Count }) + "\u0001" + line.Trim());
                    }

                string reply = Helper.CallRPCStr(gSession, "BLRPOC POCTSTS", entry.ToArray(), gEncounter.Location.ToString(), gUser.Handle.ToString(), gPatient.Handle.ToString());
                // Only the first line of the reply is checked. On a true result the form stays
                // open and the public fields keep their earlier values.
                if (ModShared.ErrorCheck(MFunctions.Piece(reply, "\r\n"), Text)) return;

                OtherSymptoms = symptoms;
                SelectedCollectionDate = dtpCollectionDate.Value;
                // Setting DialogResult closes a form shown with ShowDialog and reports OK to the
                // caller.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failure leaves the form open, so the entry can be tried again or cancelled.
                Utility.ShowError(ModuleName + ": Save: " + ex.Message);
            }
        }
    }
}
