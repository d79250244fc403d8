/*
 * Shows a patient's designated providers in a read-only grid, with Add, Edit and Delete buttons
 * and matching context-menu items. GetPCPs clears the grid and refills it from the "BEHOPTPC
 * GETBDP" RPC, keyed by the current patient handle. It runs on load, on the "REFRESH" and
 * "BEHPCP.REFRESH" session events, and when an encounter or patient change is committed. Delete
 * calls "BEHOPTPC SETBDP" and then fires "BEHPCP.REFRESH" locally, so the grid reloads through
 * EventCallback. UpdateControls decides which buttons and menu items are enabled from the security
 * check, the patient handle and the current selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;

using FENLEVEL.VC.Common;
using FENLEVEL.VC.ActiveForms;

namespace BEHPCP
{
    /// <summary>
    /// The fixed Guid gives this class a stable identity when it is exposed through COM.
    /// </summary>
    [Guid("666CC312-DE18-4d73-A283-3F5279FEF5D5")]
    public class PCP : TvcBaseForm, SELNONEX.ICSS_SessionEvents, CSS_Encounter.ICSS_EncounterEvents, CSS_Patient.ICSS_PatientEvents
    {
        private Panel pnl;
        private Label lblPCP;
        private ToolTip toolTip1;
        public HelpProvider helpProvider1;
        private Button btnAdd;
        private DataGridView dgvData;
        private Button btnEdit;
        private PictureBox picLogo;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuAdd;
        private ToolStripMenuItem mnuEdit;
        private ToolTip toolTip2;
        private Button btnDelete;
        private ToolStripMenuItem mnuDelete;
        /// <summary>
        /// This hidden column holds piece 3 of each RPC line, which Edit passes to frmEditPCP.
        /// </summary>
        private DataGridViewTextBoxColumn IEN;
        private DataGridViewTextBoxColumn Category;
        private DataGridViewTextBoxColumn Provider;
        private DataGridViewTextBoxColumn Updated;
        private IContainer components = null;

        #region Component Designer generated code
        /// <summary>
        /// VCInit.ReleaseAll runs whether or not disposing is true, after the designer components
        /// are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            VCInit.ReleaseAll();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PCP));
            DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsCellStyle = new DataGridViewCellStyle();
            toolTip1 = new ToolTip(components);
            pnl = new Panel();
            btnDelete = new Button();
            picLogo = new PictureBox();
            btnEdit = new Button();
            dgvData = new DataGridView();
            IEN = new DataGridViewTextBoxColumn();
            Category = new DataGridViewTextBoxColumn();
            Provider = new DataGridViewTextBoxColumn();
            Updated = new DataGridViewTextBoxColumn();
            btnAdd = new Button();
            lblPCP = new Label();
            helpProvider1 = new HelpProvider();
            contextMenuStrip1 = new ContextMenuStrip(components);
            mnuAdd = new ToolStripMenuItem();
            mnuEdit = new ToolStripMenuItem();
            mnuDelete = new ToolStripMenuItem();
            toolTip2 = new ToolTip(components);
            pnl.SuspendLayout();
            ((ISupportInitialize)picLogo).BeginInit();
            ((ISupportInitialize)dgvData).BeginInit();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // pnl
            // 
            pnl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnl.BackColor = SystemColors.Control;
            pnl.Controls.Add(btnDelete);
            pnl.Controls.Add(picLogo);
            pnl.Controls.Add(btnEdit);
            pnl.Controls.Add(dgvData);
            pnl.Controls.Add(btnAdd);
            pnl.Controls.Add(lblPCP);
            pnl.Location = new Point(0, 0);
            pnl.Name = "pnl";
            pnl.Size = new Size(583, 251);
            pnl.TabIndex = 39;
            // 
            // btnDelete
            // 
            btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDelete.Enabled = false;
            btnDelete.Location = new Point(527, 7);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(50, 24);
            btnDelete.TabIndex = 54;
            btnDelete.Text = "Delete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += new EventHandler(btnDelete_Click);
            // 
            // picLogo
            // 
            picLogo.Image = (Image)resources.GetObject("picLogo.Image");
            picLogo.Location = new Point(2, 2);
            picLogo.Name = "picLogo";
            picLogo.Size = new Size(32, 32);
            picLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            picLogo.TabIndex = 53;
            picLogo.TabStop = false;
            picLogo.MouseHover += new EventHandler(ID_MouseHover);
            // 
            // btnEdit
            // 
            btnEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnEdit.Enabled = false;
            btnEdit.Location = new Point(471, 7);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(50, 24);
            btnEdit.TabIndex = 2;
            btnEdit.Text = "Edit";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // dgvData
            // 
            dgvData.AllowUserToAddRows = false;
            dgvData.AllowUserToDeleteRows = false;
            dgvData.AllowUserToOrderColumns = true;
            dgvData.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = Color.FromArgb(240, 240, 240);
            dgvData.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            dgvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvData.Columns.AddRange(new DataGridViewColumn[] { IEN, Category, Provider, Updated });
            dgvData.Location = new Point(0, 35);
            dgvData.MultiSelect = false;
            dgvData.Name = "dgvData";
            dgvData.ReadOnly = true;
            dgvData.RowHeadersWidth = 25;
            rowsCellStyle.WrapMode = DataGridViewTriState.True;
            dgvData.RowsDefaultCellStyle = rowsCellStyle;
            dgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvData.Size = new Size(577, 214);
            dgvData.TabIndex = 3;
            dgvData.CellDoubleClick += new DataGridViewCellEventHandler(dgvData_CellDoubleClick);
            dgvData.SelectionChanged += new EventHandler(dgvData_SelectionChanged);
            // 
            // IEN
            // 
            IEN.HeaderText = "IEN";
            IEN.MaxInputLength = 10;
            IEN.Name = "IEN";
            IEN.ReadOnly = true;
            IEN.Visible = false;
            IEN.Width = 20;
            // 
            // Category
            // 
            Category.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Category.FillWeight = 50F;
            Category.HeaderText = "Category";
            Category.Name = "Category";
            Category.ReadOnly = true;
            // 
            // Provider
            // 
            Provider.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Provider.FillWeight = 30F;
            Provider.HeaderText = "Provider";
            Provider.MaxInputLength = 10;
            Provider.Name = "Provider";
            Provider.ReadOnly = true;
            // 
            // Updated
            // 
            Updated.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Updated.FillWeight = 20F;
            Updated.HeaderText = "Date Updated";
            Updated.Name = "Updated";
            Updated.ReadOnly = true;
            // 
            // btnAdd
            // 
            btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAdd.Location = new Point(415, 7);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(50, 24);
            btnAdd.TabIndex = 1;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // lblPCP
            // 
            lblPCP.AutoSize = true;
            lblPCP.BackColor = SystemColors.Control;
            lblPCP.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblPCP.Location = new Point(38, 5);
            lblPCP.Name = "lblPCP";
            lblPCP.Size = new Size(159, 16);
            lblPCP.TabIndex = 42;
            lblPCP.Text = "Designated Providers";
            lblPCP.Click += new EventHandler(lblPCP_Click);
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { mnuAdd, mnuEdit, mnuDelete });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(117, 70);
            // 
            // mnuAdd
            // 
            mnuAdd.Name = "mnuAdd";
            mnuAdd.Size = new Size(116, 22);
            mnuAdd.Text = "Add";
            mnuAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // mnuEdit
            // 
            mnuEdit.Name = "mnuEdit";
            mnuEdit.Size = new Size(116, 22);
            mnuEdit.Text = "Edit";
            mnuEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // mnuDelete
            // 
            mnuDelete.Name = "mnuDelete";
            mnuDelete.Size = new Size(116, 22);
            mnuDelete.Text = "Delete";
            mnuDelete.Click += new EventHandler(btnDelete_Click);
            // 
            // toolTip2
            // 
            toolTip2.ToolTipTitle = "Row is locked.";
            // 
            // PCP
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ContextMenuStrip = contextMenuStrip1;
            Controls.Add(pnl);
            Name = "PCP";
            Size = new Size(583, 254);
            Load += new EventHandler(PCP_Load);
            HelpRequested += new HelpEventHandler(PCP_HelpRequested);
            pnl.ResumeLayout(false);
            pnl.PerformLayout();
            ((ISupportInitialize)picLogo).EndInit();
            ((ISupportInitialize)dgvData).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region var
        // use to look up columns as and when needed
        int cnIEN = 0;
        /// <summary>
        /// These indices must match the column order given to Columns.AddRange: IEN, Category,
        /// Provider, Updated.
        /// </summary>
        int cnCategory = 1;
        int cnProvider = 2;
        int cnDateUpdated = 3;
        #endregion

        public PCP()
        {
            InitializeComponent();
            // Both PCP_HelpRequested and lblPCP_Click open this help file.
            HelpFile = "BEHPCP.chm";

            // this is to hook fired events for the active screen
            // to get the events to fire you need to use the FireEvent give
            // it the EventType and the EventStub and this screen will catch any fires
            VCInit.VCSession().EventSubscribe("REFRESH", this);
            // Both event names are subscribed here, and EventCallback reloads the grid for either
            // one.
            VCInit.VCSession().EventSubscribe("BEHPCP.REFRESH", this);
        }

        ~PCP()
        {
            VCInit.ReleaseAll();
        }

        #region evt
        #region SELNONEX.ICSS_SessionEvents Members
        /// <summary>
        /// The eventStub argument is ignored, so any subscribed event reloads the whole grid.
        /// </summary>
        void SELNONEX.ICSS_SessionEvents.EventCallback(string eventType, string eventStub)
        {
            #region A user session event is triggered
            // this will catch the event fired from this scren and anywhere 
            // else in the application
            if (eventType.Equals("REFRESH") || eventType.Equals("BEHPCP.REFRESH"))
                GetPCPs();
            #endregion
        }

        void SELNONEX.ICSS_SessionEvents.RPCCallback(int handle, string data)
        {
            // intentionally left blank
        }

        void SELNONEX.ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText)
        {
            // intentionally left blank
        }
        #endregion

        #region CSS_Encounter.ICSS_EncounterEvents Members
        void CSS_Encounter.ICSS_EncounterEvents.Canceled()
        {
            // do nothing
        }
        /// <summary>
        /// A committed encounter triggers a reload so the grid matches the new context.
        /// </summary>
        void CSS_Encounter.ICSS_EncounterEvents.Committed()
        {
            GetPCPs();
        }
        /// <summary>
        /// This returns an empty string whatever the value of silent.
        /// </summary>
        string CSS_Encounter.ICSS_EncounterEvents.Pending(bool silent)
        {
            return "";
        }
        #endregion

        #region CSS_Patient.ICSS_PatientEvents Members
        void CSS_Patient.ICSS_PatientEvents.Canceled()
        {
            // do nothing
        }

        /// <summary>
        /// A committed patient change triggers a reload, so the grid shows the newly selected
        /// patient's providers.
        /// </summary>
        void CSS_Patient.ICSS_PatientEvents.Committed()
        {
            GetPCPs();
        }

        string CSS_Patient.ICSS_PatientEvents.Pending(bool silent)
        {
            return "";
        }
        #endregion
        #endregion

        #region Methods
        #region Form Methods
        private void ID_MouseHover(System.Object sender, System.EventArgs e)
        {
            toolTip1.SetToolTip(picLogo, ProductName + " " + ProductVersion);
        }

        private void PCP_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, HelpFile);
        }
        #endregion

        #region CPRS methods
        private void PCP_Load(object sender, EventArgs e)
        {
            // Rows auto-size to all cells so that wrapped text in the default cell style is shown
            // in full.
            dgvData.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            GetPCPs();
        }
        #endregion

        #region Public methods
        public void DisplayPCPs()
        {
            frmDisplayPCPs dispPCPs = new frmDisplayPCPs();
            dispPCPs.DisplayPCPs();

        }
        #endregion

        #region Private methods
        private void UpdateControls()
        {
            // Changes need both a passing security check and a selected patient, meaning a handle
            // above zero.
            bool allowEdit = ModShared.CheckSecurity(true) && VCInit.VCPatient().Handle > 0;
            // When there is a current row, Edit and Delete also need at least one selected row.
            // The menu items copy the button states.
            if (dgvData.CurrentRow != null && dgvData.SelectedRows != null)
            {
                btnAdd.Enabled = allowEdit;
                btnEdit.Enabled = allowEdit & dgvData.SelectedRows.Count > 0;
                btnDelete.Enabled = allowEdit & dgvData.SelectedRows.Count > 0;
                mnuAdd.Enabled = btnAdd.Enabled;
                mnuEdit.Enabled = btnEdit.Enabled;
                mnuDelete.Enabled = btnDelete.Enabled;
            }
            else
            {
                btnAdd.Enabled = allowEdit;
                btnEdit.Enabled = false;
                btnDelete.Enabled = false;
                mnuAdd.Enabled = allowEdit;
                mnuEdit.Enabled = false;
                mnuDelete.Enabled = false;
            }
        }

        private void GetPCPs()
        {
            // The grid is cleared before the handle check, so having no patient leaves it empty
            // with only Add possibly enabled.
            dgvData.Rows.Clear();

            if (VCInit.VCPatient().Handle == 0)
            {
                UpdateControls();
                return;
            }
            else
            {
                // The patient handle, as text, is the only RPC parameter.
                String Encounter = VCInit.VCPatient().Handle.ToString();
                ArrayList Msgs = new ArrayList();
                // Each returned line is caret-delimited: piece 1 is the category, 2 the provider,
                // 3 the IEN and 5 a FileMan date.
                VCInit.CallRPCList("BEHOPTPC GETBDP", Msgs, Encounter);
                int i = 0;
                if (Msgs.Count > 0)
                {
                    // A first line starting with "-" is treated as a server error; when ErrorCheck
                    // reports it, the method updates the controls for the empty grid and returns.
                    if (Msgs[0].ToString().StartsWith("-") && ModShared.ErrorCheck(Msgs[0].ToString(), "Error Result"))
                    {
                        UpdateControls();
                        return;
                    }

                    try
                    {
                        for (i = 0; i < Msgs.Count; i++)
                        {
                            int row = dgvData.Rows.Add();

                            dgvData[cnIEN, row].Value = MFunctions.Piece(Msgs[i].ToString(), MFunctions.U, 3);
                            // The FileMan date is converted to a DateTime and formatted. The text
                            // before the first space is kept, which leaves out the time when the
                            // format separates date and time with a space.
                            dgvData[cnDateUpdated, row].Value = MFunctions.Piece(DateFunctions.FMDateStrToDate(MFunctions.Piece(Msgs[i].ToString(), MFunctions.U, 5)).ToString(), " ");
                            dgvData[cnProvider, row].Value = MFunctions.Piece(Msgs[i].ToString(), MFunctions.U, 2);
                            dgvData[cnCategory, row].Value = MFunctions.Piece(Msgs[i].ToString(), MFunctions.U, 1);
                        }

                        // Clearing the default selection keeps Edit and Delete disabled until the
                        // user picks a row.
                        if (dgvData.Rows.Count > 0)
                            if (dgvData.SelectedRows.Count > 0)
                                dgvData.SelectedRows[0].Selected = false;

                    }
                    catch (Exception ex)
                    {
                        // If a line fails, the rows added before it stay in the grid and
                        // UpdateControls still runs below.
                        Utility.ShowError("Error loading the Primary Care Providers. " + ex.Message);
                    }

                }

                UpdateControls();
            }
        }

        #endregion
        #endregion
        #region Events
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The dialog is modal, and this handler does not reload the grid itself.
            frmAddPCP add = new frmAddPCP();
            add.ShowDialog();
        }

        public void btnEdit_Click(object sender, EventArgs e)
        {
            // Returns at once when the grid has no current row, for example when it is empty.
            if (dgvData.CurrentRow == null)
                return;

            int row = dgvData.CurrentRow.Index;

            // The category, IEN and provider strings of the current row are passed to the edit
            // dialog.
            frmEditPCP pcp = new frmEditPCP(dgvData[cnCategory, row].Value.ToString(), dgvData[cnIEN, row].Value.ToString(), dgvData[cnProvider, row].Value.ToString());
            pcp.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {

            // The prompt shows the entry as "Category: Provider" from the current row.
            if (Utility.Confirm("Are you sure you want to delete the selected entry?\r\n\r\n" +
                dgvData[cnCategory, dgvData.CurrentRow.Index].Value + ": " + dgvData[cnProvider, dgvData.CurrentRow.Index].Value))
            {
                object[] args = new object[3];
                args.SetValue(VCInit.VCPatient().Handle.ToString(), 0);
                args.SetValue(dgvData[cnCategory, dgvData.CurrentRow.Index].Value.ToString(), 1);
                // The three RPC arguments are the patient handle, the row's category and "@".
                args.SetValue("@", 2);


                var Msg = VCInit.CallRPCStr("BEHOPTPC SETBDP", args);
                // When ErrorCheck reports an error, the method returns without firing the refresh.
                if (ModShared.ErrorCheck(Msg, dgvData[cnCategory, dgvData.CurrentRow.Index].Value.ToString()))
                    return;
                var eType = "Delete";

                // This local event reaches EventCallback through the constructor's subscription
                // and reloads the grid. "Delete" is passed as the stub, which EventCallback does
                // not read.
                VCInit.VCSession().EventFireLocal("BEHPCP.REFRESH", eType);
            }

        }

        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            // After GetPCPs clears the selection, the count is zero, so this returns; GetPCPs has
            // already called UpdateControls.
            if (dgvData.SelectedRows.Count == 0)
            {
                return;
            }

            try
            {
                if (dgvData.CurrentRow == null)
                    return;
                int row = dgvData.CurrentRow.Index;

                if (row < 0)
                    return; //catch headers

                if (dgvData.Rows.Count == 0)
                    return;

                UpdateControls();

                return;
            }
            catch (System.Exception ex)
            {
                Utility.ShowError("SelectionChanged error: " + ex.Message);
            }

        }

        private void dgvData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click goes through the same path as the Edit button, including its
            // current-row check.
            btnEdit_Click(sender, e);
        }

        /// <summary>
        /// Clicking the title label opens the same help file as F1.
        /// </summary>
        private void lblPCP_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, HelpFile);
        }
        #endregion




    }
}
