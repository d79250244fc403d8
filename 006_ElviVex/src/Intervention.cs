/*
 * Shows the current patient's level-of-intervention history in a read-only grid and lets the user
 * add, edit or delete entries. GetInterventionLevelHistory fills the grid from the "BGOVPHN GET"
 * list, and it runs on load, on session REFRESH events, on patient commits and on prepared
 * encounter commits. Each load ends by calling UpdateControls, which reads the m_bVisitHasEntry
 * flag set during the load. Add and Edit reuse one frmAddIntervention dialog, which
 * Intervention_Load creates, and reload the grid after it closes. Delete calls "BGOVPHN DEL"
 * directly.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SELNONEX;
using CSS_Patient;
using CSS_Site;
using CSS_User;
using FENLEVEL.VC.ActiveForms;
using FENLEVEL.VC.Common;
using System.Collections;
using System.Drawing;

namespace ElviVex
{
    /// <summary>
    /// The fixed Guid attribute gives this class a stable COM identity.
    /// </summary>
    [Guid("03BB82FD-F7D4-4E08-84D7-754B4806CE21")]
    public class Intervention : FENLEVEL.VC.ActiveForms.TvcBaseForm, SELNONEX.ICSS_SessionEvents, CSS_Encounter.ICSS_EncounterEvents, CSS_Patient.ICSS_PatientEvents
    {
    #region Constructor, Destructor
        private System.Windows.Forms.Panel pnl;
        private Label lblIntervention;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.HelpProvider helpProvider1;
        private Button btnAdd;
        /// <summary>
        /// These indexes follow the order of the columns in the AddRange call. Letting users
        /// reorder columns changes only the display order, not these indexes.
        /// </summary>
        private int cnIEN = 0;
        private int cnVisitDate = 1;
        private int cnDateDone = 2;
        private int cnLOI = 3;
        private int cnTOD = 4;
        private int cnFacility = 5;
        private int cnProviderIEN = 6;
        private int cnLocationIEN = 7;
        private int cnVisitIEN = 8;
        private int cnVisitCat = 9;
        private int cnLocked = 10;
        private int cnPSE = 11;
        private int cnNSG = 12;
        private int cnLTG = 13;
        private int cnSTG = 14;
        private DataGridView dgvData;
        private DataGridViewTextBoxColumn IEN;
        private DataGridViewTextBoxColumn VisitDate;
        private DataGridViewTextBoxColumn Entered;
        private DataGridViewTextBoxColumn LevelOfIntervention;
        private DataGridViewTextBoxColumn TypeDecisionMaking;
        private DataGridViewTextBoxColumn FacilityName;
        private DataGridViewTextBoxColumn ProviderIEN;
        private DataGridViewTextBoxColumn LocationName;
        private DataGridViewTextBoxColumn VisitIEN;
        private DataGridViewTextBoxColumn VisitCategory;
        private DataGridViewTextBoxColumn Locked;
        private DataGridViewTextBoxColumn PsychoSocialEnviron;
        private DataGridViewTextBoxColumn NSGDX1200;
        private DataGridViewTextBoxColumn LongTermGoals;
        private DataGridViewTextBoxColumn ShortTermGoals;
        private Button btnEdit;
        private PictureBox picLogo;
        /// <summary>
        /// True when a loaded row's visit IEN equals the current encounter handle. UpdateControls
        /// then disables Add, so a visit can't get a second entry.
        /// </summary>
        private bool m_bVisitHasEntry = false;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuAdd;
        private ToolStripMenuItem mnuEdit;
        private ToolTip toolTip2;
        private Button btnDelete;
        private ToolStripMenuItem mnuDelete;
        private Label lblStatus;

        public Intervention()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Both the HelpRequested handler and a click on the title label open this file.
            HelpFile = "ElviVex.chm";
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            VCInit.ReleaseAll();
            base.Dispose(disposing);
        }
        ~Intervention()
        {
            VCInit.ReleaseAll();
        }
        #endregion
    #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Intervention));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.pnl = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.IEN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VisitDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Entered = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LevelOfIntervention = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeDecisionMaking = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FacilityName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProviderIEN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LocationName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VisitIEN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VisitCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Locked = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PsychoSocialEnviron = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NSGDX1200 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LongTermGoals = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ShortTermGoals = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblIntervention = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.pnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.pnl.BackColor = System.Drawing.SystemColors.Control;
            this.pnl.Controls.Add(this.lblStatus);
            this.pnl.Controls.Add(this.btnDelete);
            this.pnl.Controls.Add(this.picLogo);
            this.pnl.Controls.Add(this.btnEdit);
            this.pnl.Controls.Add(this.dgvData);
            this.pnl.Controls.Add(this.btnAdd);
            this.pnl.Controls.Add(this.lblIntervention);
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(749, 251);
            this.pnl.TabIndex = 39;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.Color.Maroon;
            this.lblStatus.Location = new System.Drawing.Point(188, 18);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 55;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(693, 7);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(50, 24);
            this.btnDelete.TabIndex = 54;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // picLogo
            // 
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(2, 2);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(32, 32);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLogo.TabIndex = 53;
            this.picLogo.TabStop = false;
            this.picLogo.MouseHover += new System.EventHandler(this.ID_MouseHover);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Enabled = false;
            this.btnEdit.Location = new System.Drawing.Point(637, 7);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(50, 24);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.AllowUserToOrderColumns = true;
            this.dgvData.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.dgvData.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IEN,
            this.VisitDate,
            this.Entered,
            this.LevelOfIntervention,
            this.TypeDecisionMaking,
            this.FacilityName,
            this.ProviderIEN,
            this.LocationName,
            this.VisitIEN,
            this.VisitCategory,
            this.Locked,
            this.PsychoSocialEnviron,
            this.NSGDX1200,
            this.LongTermGoals,
            this.ShortTermGoals});
            this.dgvData.Location = new System.Drawing.Point(0, 35);
            this.dgvData.MultiSelect = false;
            this.dgvData.Name = "dgvData";
            this.dgvData.ReadOnly = true;
            this.dgvData.RowHeadersVisible = false;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.Size = new System.Drawing.Size(743, 214);
            this.dgvData.TabIndex = 3;
            this.dgvData.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellDoubleClick);
            this.dgvData.SelectionChanged += new System.EventHandler(this.dgvData_SelectionChanged);
            this.dgvData.Click += new System.EventHandler(this.dgvData_Click);
            // 
            // IEN
            // 
            this.IEN.HeaderText = "IEN";
            this.IEN.MaxInputLength = 10;
            this.IEN.Name = "IEN";
            this.IEN.ReadOnly = true;
            this.IEN.Visible = false;
            this.IEN.Width = 40;
            // 
            // VisitDate
            // 
            this.VisitDate.HeaderText = "Visit";
            this.VisitDate.MaxInputLength = 10;
            this.VisitDate.Name = "VisitDate";
            this.VisitDate.ReadOnly = true;
            this.VisitDate.Width = 65;
            // 
            // Entered
            // 
            this.Entered.HeaderText = "Date Entered";
            this.Entered.Name = "Entered";
            this.Entered.ReadOnly = true;
            this.Entered.Visible = false;
            this.Entered.Width = 125;
            // 
            // LevelOfIntervention
            // 
            this.LevelOfIntervention.HeaderText = "Level Of Intervention";
            this.LevelOfIntervention.Name = "LevelOfIntervention";
            this.LevelOfIntervention.ReadOnly = true;
            this.LevelOfIntervention.Width = 80;
            // 
            // TypeDecisionMaking
            // 
            this.TypeDecisionMaking.HeaderText = "Type Decision Making";
            this.TypeDecisionMaking.Name = "TypeDecisionMaking";
            this.TypeDecisionMaking.ReadOnly = true;
            this.TypeDecisionMaking.Width = 145;
            // 
            // FacilityName
            // 
            this.FacilityName.HeaderText = "Facility";
            this.FacilityName.Name = "FacilityName";
            this.FacilityName.ReadOnly = true;
            this.FacilityName.Visible = false;
            // 
            // ProviderIEN
            // 
            this.ProviderIEN.HeaderText = "Provider IEN";
            this.ProviderIEN.MaxInputLength = 10;
            this.ProviderIEN.Name = "ProviderIEN";
            this.ProviderIEN.ReadOnly = true;
            this.ProviderIEN.Visible = false;
            // 
            // LocationName
            // 
            this.LocationName.HeaderText = "Location Name";
            this.LocationName.Name = "LocationName";
            this.LocationName.ReadOnly = true;
            this.LocationName.Visible = false;
            // 
            // VisitIEN
            // 
            this.VisitIEN.HeaderText = "Visit IEN";
            this.VisitIEN.MaxInputLength = 10;
            this.VisitIEN.Name = "VisitIEN";
            this.VisitIEN.ReadOnly = true;
            this.VisitIEN.Visible = false;
            this.VisitIEN.Width = 80;
            // 
            // VisitCategory
            // 
            this.VisitCategory.HeaderText = "Visit Category";
            this.VisitCategory.Name = "VisitCategory";
            this.VisitCategory.ReadOnly = true;
            this.VisitCategory.Visible = false;
            this.VisitCategory.Width = 60;
            // 
            // Locked
            // 
            this.Locked.HeaderText = "Locked";
            this.Locked.MaxInputLength = 5;
            this.Locked.Name = "Locked";
            this.Locked.ReadOnly = true;
            this.Locked.Visible = false;
            this.Locked.Width = 60;
            // 
            // PsychoSocialEnviron
            // 
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.PsychoSocialEnviron.DefaultCellStyle = dataGridViewCellStyle3;
            this.PsychoSocialEnviron.HeaderText = "Psycho/Social/Environ";
            this.PsychoSocialEnviron.MaxInputLength = 200;
            this.PsychoSocialEnviron.Name = "PsychoSocialEnviron";
            this.PsychoSocialEnviron.ReadOnly = true;
            this.PsychoSocialEnviron.Width = 120;
            // 
            // NSGDX1200
            // 
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.NSGDX1200.DefaultCellStyle = dataGridViewCellStyle4;
            this.NSGDX1200.HeaderText = "NSG DX-1-200";
            this.NSGDX1200.MaxInputLength = 200;
            this.NSGDX1200.Name = "NSGDX1200";
            this.NSGDX1200.ReadOnly = true;
            this.NSGDX1200.Width = 110;
            // 
            // LongTermGoals
            // 
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.LongTermGoals.DefaultCellStyle = dataGridViewCellStyle5;
            this.LongTermGoals.HeaderText = "Long Term Goals";
            this.LongTermGoals.MaxInputLength = 200;
            this.LongTermGoals.Name = "LongTermGoals";
            this.LongTermGoals.ReadOnly = true;
            this.LongTermGoals.Width = 110;
            // 
            // ShortTermGoals
            // 
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ShortTermGoals.DefaultCellStyle = dataGridViewCellStyle6;
            this.ShortTermGoals.HeaderText = "Short Term Goals";
            this.ShortTermGoals.MaxInputLength = 200;
            this.ShortTermGoals.Name = "ShortTermGoals";
            this.ShortTermGoals.ReadOnly = true;
            this.ShortTermGoals.Width = 110;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(581, 7);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(50, 24);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblIntervention
            // 
            this.lblIntervention.AutoSize = true;
            this.lblIntervention.BackColor = System.Drawing.SystemColors.Control;
            this.lblIntervention.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIntervention.Location = new System.Drawing.Point(38, 5);
            this.lblIntervention.Name = "lblIntervention";
            this.lblIntervention.Size = new System.Drawing.Size(147, 16);
            this.lblIntervention.TabIndex = 42;
            this.lblIntervention.Text = "Level of Intervention";
            this.lblIntervention.Click += new System.EventHandler(this.lblIntervention_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAdd,
            this.mnuEdit,
            this.mnuDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(117, 70);
            // 
            // mnuAdd
            // 
            this.mnuAdd.Name = "mnuAdd";
            this.mnuAdd.Size = new System.Drawing.Size(116, 22);
            this.mnuAdd.Text = "Add";
            this.mnuAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(116, 22);
            this.mnuEdit.Text = "Edit";
            this.mnuEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(116, 22);
            this.mnuDelete.Text = "Delete";
            this.mnuDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolTip2
            // 
            this.toolTip2.ToolTipTitle = "Row is locked.";
            // 
            // Intervention
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.pnl);
            this.Name = "Intervention";
            this.Size = new System.Drawing.Size(749, 254);
            this.Load += new System.EventHandler(this.Intervention_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Intervention_HelpRequested);
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

#region " Event Implementation "
        void ICSS_SessionEvents.EventCallback(string EventType, string EventStub)
        {
            // Any event type that starts with "REFRESH" reloads the grid, for example "REFRESH-X".
            // All other events are ignored.
            if (EventType.StartsWith("REFRESH")) GetInterventionLevelHistory();
        }

        void ICSS_SessionEvents.RPCCallback(int Handle, string Data)
        {
        }

        void ICSS_SessionEvents.RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
        {
        }

        void CSS_Encounter.ICSS_EncounterEvents.Canceled()
        {
        }

        void CSS_Encounter.ICSS_EncounterEvents.Committed()
        {
            // The grid reloads only once the encounter is prepared.
            if (VCInit.VCEncounter().Prepared)
            {
                GetInterventionLevelHistory();
            }
        }

        string CSS_Encounter.ICSS_EncounterEvents.Pending(bool Silent)
        {
            return "";
        }

        void CSS_Patient.ICSS_PatientEvents.Canceled()
        {
        }

        void CSS_Patient.ICSS_PatientEvents.Committed()
        {
            // UpdateControls runs again here because GetInterventionLevelHistory returns early,
            // without refreshing the buttons, when no patient is selected or the list returns an
            // error.
            GetInterventionLevelHistory();
            UpdateControls();
        }

        string CSS_Patient.ICSS_PatientEvents.Pending(bool Silent)
        {
            return "";
        }

        private void ID_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(picLogo, ProductName + " " + ProductVersion);
        }
#endregion

#region " Event Handlers "
        private void Intervention_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, this.HelpFile);
        }

        private void Intervention_Load(object sender, EventArgs e)
        {
            // The dialog is created once and reused by Add and Edit, which reset its fields before
            // each use.
            frmAdd = new frmAddIntervention();
            // AllCells lets rows grow to fit the wrapped text in the goal and diagnosis columns.
            dgvData.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            GetInterventionLevelHistory();            
        }
#endregion

#region " Button Actions "
        private void UpdateControls()
        {
            bool bEnable;

            // The general flag needs a security pass, a selected patient (handle above zero), and
            // a prepared encounter that isn't locked. The non-short-circuit & evaluates every
            // call.
            bEnable = ModShared.CheckSecurity(true) & (VCInit.VCPatient().Handle > 0) & VCInit.VCEncounter().Prepared & !VCInit.VCEncounter().Locked;
            try
            {
                if (dgvData.CurrentRow != null)
                {
                    int i = dgvData.CurrentRow.Index;
                    btnAdd.Enabled = bEnable && !m_bVisitHasEntry;
                    // Edit needs the row's Locked cell to read "0" and the "BGOVPHN CHKPRV" check
                    // on the row IEN to return "1". Because && short-circuits, that check is only
                    // called when the general flag is true and the row is unlocked.
                    btnEdit.Enabled = bEnable && (dgvData[cnLocked, i].FormattedValue.Equals("0") && VCInit.CallRPCStr("BGOVPHN CHKPRV", dgvData[cnIEN, i].Value.ToString()) == "1");
                    // Delete follows Edit, and each context-menu item follows its button.
                    btnDelete.Enabled = btnEdit.Enabled;
                    mnuAdd.Enabled = btnAdd.Enabled;
                    mnuEdit.Enabled = btnEdit.Enabled;
                    mnuDelete.Enabled = btnDelete.Enabled;
               }
                else
                {
                    // With no row selected, Add follows only the general flag, and the Add menu
                    // item follows the button.
                    btnAdd.Enabled = bEnable;
                    btnEdit.Enabled = false;
                    btnDelete.Enabled = false;
                    mnuAdd.Enabled = btnAdd.Enabled;
                    mnuEdit.Enabled = false;
                    mnuDelete.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception here, including one from the check call, is shown to the user and
                // not rethrown.
                Utility.ShowError("UpdateControls error: " + ex.Message);
            }
        }

        private void GetInterventionLevelHistory()
        {
            string sPtIEN;
            ArrayList arrList;
            int row, index;

            // State is cleared before the patient check, so a cleared patient leaves an empty grid
            // with no stale status text.
            m_bVisitHasEntry = false;
            lblStatus.Text = "";
            dgvData.Rows.Clear();
            if (VCInit.VCPatient().Handle == 0) return;
            sPtIEN = VCInit.VCPatient().Handle.ToString();
            arrList = new ArrayList();
            // Each returned line is a delimited record whose first piece names its type.
            VCInit.CallRPCList("BGOVPHN GET", arrList, sPtIEN);
            if (arrList.Count > 0)
            {
                // When the first line starts with "-", ErrorCheck decides what happens. A false
                // result ends the load with an empty grid.
                if (arrList[0].ToString().StartsWith("-") && !ModShared.ErrorCheck(arrList[0].ToString(), "Error Result")) return;
                // Text lines (P, N, L, S) write into the last row added by a D line. A text line
                // that comes before any D line indexes a row that doesn't exist, and the catch
                // below reports the error.
                row = 0;
                try
                {
                    m_bVisitHasEntry = false;
                    lblStatus.Text = "";
                    for (index = 0; index < arrList.Count; index++)
                    {
                        // Lines with any other type are skipped.
                        switch (MFunctions.Piece(arrList[index].ToString(), MFunctions.U))
                        {
                            case "D":
                                // A D line fills a new row from pieces 2 to 12, from the entry IEN
                                // through the lock flag. Its two date pieces are converted by
                                // DateFunctions, the visit date to a short date and the done date
                                // to a full date-time.
                                row = dgvData.Rows.Add();
                                dgvData[cnIEN, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 2);
                                dgvData[cnVisitDate, row].Value = DateFunctions.FMDateStrToDate(MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 3)).ToShortDateString();
                                dgvData[cnDateDone, row].Value = DateFunctions.FMDateStrToDate(MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 4)).ToString();
                                dgvData[cnLOI, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 5);
                                dgvData[cnTOD, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 6);
                                dgvData[cnFacility, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 7);
                                dgvData[cnProviderIEN, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 8);
                                dgvData[cnLocationIEN, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 9);
                                dgvData[cnVisitIEN, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 10);
                                dgvData[cnVisitCat, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 11);
                                dgvData[cnLocked, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 12);
                                // Locked rows are shaded so they stand out.
                                if (dgvData[cnLocked, row].FormattedValue.Equals("1"))
                                {
                                    dgvData.Rows[row].DefaultCellStyle.BackColor = Color.PapayaWhip;
                                }
                                // Both sides are compared as strings. For example, encounter
                                // handle 5012 matches a visit IEN cell of "5012".
                                if (VCInit.VCEncounter().Handle.ToString().Equals(dgvData[cnVisitIEN, row].Value))
                                {
                                    m_bVisitHasEntry = true;
                                    lblStatus.Text = "This visit has an entry";
                                }
                                break;
                            case "P":
                                // For each text line, piece 3 is stored in that line's column of
                                // the current row.
                                dgvData[cnPSE, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 3);
                                break;
                            case "N":
                                dgvData[cnNSG, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 3);
                                break;
                            case "L":
                                dgvData[cnLTG, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 3);
                                break;
                            case "S":
                                dgvData[cnSTG, row].Value = MFunctions.Piece(arrList[index].ToString(), MFunctions.U, 3);
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Utility.ShowError("Error loading the Interventions. " + ex.Message);
                }
            }
            UpdateControls();
        }

        private frmAddIntervention frmAdd;
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // An empty ms_VIEN opens the dialog for a new entry, dated from the current encounter.
            frmAdd.Text = "Add Intervention";
            frmAdd.ms_VIEN = "";
            frmAdd.vcDateBox.Text = VCInit.VCEncounter().DateTime.ToString();
            // When the encounter's visit category starts with "T" or "C", the secondary and
            // tertiary options are disabled.
            if (VCInit.VCEncounter().VisitCategory.StartsWith("T") ||
                VCInit.VCEncounter().VisitCategory.StartsWith("C"))
            {
                frmAdd.rbSecondary.Enabled = false;
                frmAdd.rbTertiary.Enabled = false;
            }
            else
            {
                frmAdd.rbSecondary.Enabled = true;
                frmAdd.rbTertiary.Enabled = true;
            }
            // Both defaults are set every time, so the dialog never keeps a previous entry's
            // choices.
            frmAdd.rbNone.Checked = true;
            frmAdd.rbPrimary.Checked = true;
            frmAdd.txtLTG.Text = "";
            frmAdd.txtNSG.Text = "";
            frmAdd.txtPSE.Text = "";
            frmAdd.txtSTG.Text = "";
            // The grid reloads after the modal dialog closes, whatever the user did in it.
            frmAdd.ShowDialog();
            GetInterventionLevelHistory();            
        }

        public void btnEdit_Click(object sender, EventArgs e)
        {
            // This needs a current row. The button, the menu item and the double-click handler
            // reach this code only while Edit is enabled.
            int i = dgvData.CurrentRow.Index;
            frmAdd.Text = "Edit Intervention";
            // A non-empty ms_VIEN carries the row's IEN into the dialog for editing.
            frmAdd.ms_VIEN = dgvData[cnIEN, i].Value.ToString();
            frmAdd.vcDateBox.Text = dgvData[cnVisitDate, i].Value.ToString();
            frmAdd.LevelOfIntervention = dgvData[cnLOI, i].Value.ToString();
            frmAdd.TypeDecisionMaking = dgvData[cnTOD, i].Value.ToString();
            // A cell is null if the row had no matching text line; Convert.ToString then gives
            // an empty string.
            frmAdd.txtPSE.Text = Convert.ToString(dgvData[cnPSE, i].Value);
            frmAdd.txtNSG.Text = Convert.ToString(dgvData[cnNSG, i].Value);
            frmAdd.txtLTG.Text = Convert.ToString(dgvData[cnLTG, i].Value);
            frmAdd.txtSTG.Text = Convert.ToString(dgvData[cnSTG, i].Value);
            // The option rule here uses the visit category stored in the row, not the current
            // encounter's.
            if (dgvData[cnVisitCat, i].Value.ToString().StartsWith("T") ||
                dgvData[cnVisitCat, i].Value.ToString().StartsWith("C"))
            {
                frmAdd.rbSecondary.Enabled = false;
                frmAdd.rbTertiary.Enabled = false;
            }
            else
            {
                frmAdd.rbSecondary.Enabled = true;
                frmAdd.rbTertiary.Enabled = true;
            }
            frmAdd.ShowDialog();
            GetInterventionLevelHistory();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            string sResult;
            if (Utility.Confirm("Are you sure you want to delete the selected entry?"))
            {
                // The selected row's IEN is sent to the delete call, and its result goes to
                // ErrorCheck. A true result returns without reloading.
                sResult = VCInit.CallRPCStr("BGOVPHN DEL", dgvData[cnIEN, dgvData.CurrentRow.Index].Value.ToString());
                if (ModShared.ErrorCheck(sResult, dgvData[cnIEN, dgvData.CurrentRow.Index].Value.ToString())) return;
                GetInterventionLevelHistory();
            }
        }
#endregion

        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
        }

        private void dgvData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click opens Edit only when the Edit button is enabled, so locked rows and
            // rows the user can't edit are ignored.
            if (btnEdit.Enabled) btnEdit_Click(sender, e);
        }

        private void lblIntervention_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, this.HelpFile);
        }

        private void dgvData_Click(object sender, EventArgs e)
        {
            // Button and menu states are recomputed on each grid click, since the SelectionChanged
            // handler does nothing.
            UpdateControls();
        }

    }
}
