/*
 * A WinForms control that lists a patient's red and yellow zone instructions in a read-only grid
 * and writes them back through the BGOVAST RPCs. LoadGrid fetches the rows with BGOVAST GETZONE
 * for the current patient and then calls UpdateControls, which enables or disables the buttons and
 * menu items based on security, the visit and the row count. Add and Update open frmUpdateZones
 * and send both zones through BGOVAST SETZONE, then reload the grid. Load subscribes to the
 * session REFRESH event, and each session callback reloads the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SELNONEX;
using CSS_Encounter;
using CSS_Patient;
using FENLEVEL.VC.ActiveForms;
using FENLEVEL.VC.Common;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace FENLEVEL.FENBEBEX
{
	[Guid("207AD3EE-21A9-4eff-90CE-5B7C23CEE24B"), ProgId("RenlaLix.FenbebexAsthmaZones")]
	[ProvideProperty("Asthma Zones Component", "fenbebexAsthmaZones")]

	public class UserControl : TFenbebexBase, ICSS_SessionEvents, ICSS_PatientEvents, ICSS_EncounterEvents
	{
		private const string MODULE_NAME = "RenlaLix";
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem mnuAdd;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem mnuRefresh;
		public  System.Windows.Forms.DataGridView dgvData;
        private DataGridViewTextBoxColumn IEN_Zone;
        private DataGridViewTextBoxColumn colEntryDate;
        private DataGridViewTextBoxColumn colZone;
        private DataGridViewTextBoxColumn colInstructions;
        private ToolStripMenuItem mnuEdit;
        private HelpProvider helpProvider1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// VCInit.ReleaseAll runs on every Dispose call, whether or not disposing is true, and
        /// before the designer components and the base class are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            VCInit.ReleaseAll();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.IEN_Zone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEntryDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colZone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInstructions = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgFenbebex)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgFenbebex
            // 
            this.imgFenbebex.Image = ((System.Drawing.Image)(resources.GetObject("imgFenbebex.Image")));
            this.toolTip1.SetToolTip(this.imgFenbebex, "Version Info");
            this.imgFenbebex.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.imgFenbebex_LoadCompleted);
            this.imgFenbebex.MouseHover += new System.EventHandler(this.imgFenbebex_MouseHover);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(498, 9);
            this.btnDelete.Visible = false;
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(439, 9);
            this.btnEdit.Size = new System.Drawing.Size(59, 23);
            this.btnEdit.Text = "Update";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(391, 9);
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(111, 17);
            this.lblTitle.Text = "Asthma Zones";
            this.lblTitle.Click += new System.EventHandler(this.lblTitle_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.dgvData);
            this.pnlMain.Size = new System.Drawing.Size(551, 78);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = false;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.None;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.AllowUserToResizeRows = false;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IEN_Zone,
            this.colEntryDate,
            this.colZone,
            this.colInstructions});
            this.dgvData.ContextMenuStrip = this.contextMenuStrip1;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvData.Location = new System.Drawing.Point(0, 0);
            this.dgvData.MultiSelect = false;
            this.dgvData.Name = "dgvData";
            this.dgvData.ReadOnly = true;
            this.dgvData.RowHeadersVisible = false;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.Size = new System.Drawing.Size(551, 78);
            this.dgvData.TabIndex = 0;
            this.dgvData.ChangeUICues += new System.Windows.Forms.UICuesEventHandler(this.dgvData_ChangeUICues);
            this.dgvData.Click += new System.EventHandler(this.dgvData_Click);
            // 
            // IEN_Zone
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.IEN_Zone.DefaultCellStyle = dataGridViewCellStyle1;
            this.IEN_Zone.HeaderText = "IEN";
            this.IEN_Zone.Name = "IEN_Zone";
            this.IEN_Zone.ReadOnly = true;
            this.IEN_Zone.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.IEN_Zone.Width = 50;
            // 
            // colEntryDate
            // 
            dataGridViewCellStyle2.Format = "g";
            dataGridViewCellStyle2.NullValue = null;
            this.colEntryDate.DefaultCellStyle = dataGridViewCellStyle2;
            this.colEntryDate.HeaderText = "Entry Date";
            this.colEntryDate.Name = "colEntryDate";
            this.colEntryDate.ReadOnly = true;
            this.colEntryDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colEntryDate.Width = 130;
            // 
            // colZone
            // 
            this.colZone.HeaderText = "Zone";
            this.colZone.Name = "colZone";
            this.colZone.ReadOnly = true;
            this.colZone.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colZone.Width = 70;
            // 
            // colInstructions
            // 
            this.colInstructions.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colInstructions.FillWeight = 300F;
            this.colInstructions.HeaderText = "Instructions";
            this.colInstructions.Name = "colInstructions";
            this.colInstructions.ReadOnly = true;
            this.colInstructions.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAdd,
            this.mnuEdit,
            this.toolStripSeparator1,
            this.mnuRefresh});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(181, 76);
            // 
            // mnuAdd
            // 
            this.mnuAdd.Name = "mnuAdd";
            this.mnuAdd.Size = new System.Drawing.Size(180, 22);
            this.mnuAdd.Text = "Add Instructions";
            this.mnuAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(180, 22);
            this.mnuEdit.Text = "Update Instructions";
            this.mnuEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // mnuRefresh
            // 
            this.mnuRefresh.Name = "mnuRefresh";
            this.mnuRefresh.Size = new System.Drawing.Size(180, 22);
            this.mnuRefresh.Text = "Refresh";
            this.mnuRefresh.Click += new System.EventHandler(this.mnuRefresh_Click);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "C:\\Development\\Vuecentric\\GARRALIN\\v1.1p11\\Debug\\RenlaLix.chm";
            // 
            // UserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UserControl";
            this.Size = new System.Drawing.Size(551, 116);
            this.Load += new System.EventHandler(this.UserControl_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.UserControl_HelpRequested);
            this.Controls.SetChildIndex(this.pnlHeader, 0);
            this.Controls.SetChildIndex(this.pnlMain, 0);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgFenbebex)).EndInit();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		/// <summary>
		/// These column indexes must match the order of the columns in the AddRange call in
		/// InitializeComponent: IEN, entry date, zone, instructions.
		/// </summary>
		public int cnIEN = 0;
		public int cnEntryDate = 1;
		public int cnZone = 2;
		public int cnInstructions = 3;

		public UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// lblTitle_Click and UserControl_HelpRequested both open this file.
			HelpFile = "RenlaLix.chm";
		}

		#region Grid Methods

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			frmUpdateZones oZones;
			object[]		objt;
			string[]		sub;
            string			sDelimited;
            // The Save flag is requested here in addition to Write and Add, so a visit must be
            // ready to save before the dialog is shown.
            if (!VCInit.VCEncounter().Prepare(TxOptionFlags.Write | TxOptionFlags.Add | TxOptionFlags.Save))
            {
                Utility.ShowError("Cannot add the Zone because an active visit has not been selected.", "Active Visit Not Selected");
                return;
            }
			try
			{
				oZones = new frmUpdateZones();
				if (this.dgvData.IsHandleCreated == false) return;
				// If Execute returns false, the method returns before Close and RefreshGrid, so
				// the grid is not reloaded.
				if (oZones.Execute("") == false) return;
				if (oZones.DialogResult == DialogResult.OK)
				{
					// The RPC arguments are the patient handle, the encounter handle and a
					// two-entry array. Both the red and yellow entries are always sent, even if a
					// text box is empty, each as a zone letter joined by MFunctions.U to its text.
					objt = new object[3];
					sub = new string[2];
					objt.SetValue(VCInit.VCPatient().Handle, 0);
					objt.SetValue(VCInit.VCEncounter().Handle, 1);
					sub.SetValue("R" + MFunctions.U + oZones.txtRedZone.Text, 0);
					sub.SetValue("Y" + MFunctions.U + oZones.txtYellowZone.Text, 1);
					objt.SetValue(sub, 2);
					sDelimited = VCInit.CallRPCStr("BGOVAST SETZONE" , objt);
					// A null or empty reply is treated as success. Any other reply goes to
					// ModShared.ErrorCheck.
					if (sDelimited != "" && sDelimited != null) ModShared.ErrorCheck(sDelimited, "");
				}
				// This step runs for any dialog result other than a false Execute, so a cancelled
				// dialog still closes the form and reloads the grid.
				oZones.Close();
				RefreshGrid();
			}  // end try
			catch (Exception ex)
			{
				Utility.ShowError(ex.Message, "RenlaLix btnAdd_Click");
			}
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			frmUpdateZones	oZones;
			int				i;
			int				j;
			object[]			objt;
			string[]			sub;
			string			sDelimited;
			if (!VCInit.VCEncounter().Prepare(TxOptionFlags.Write | TxOptionFlags.Add | TxOptionFlags.Save))
			{
				Utility.ShowError("Cannot add the Zone because an active visit has not been selected.", "Active Visit Not Selected");
				return;
			}
			try
			{
				oZones = new frmUpdateZones();
				if (this.dgvData.IsHandleCreated == false) return;
				// This prefill reads the first two rows at most, and picks the red or yellow box by
				// the first letter of the zone cell.
				if (dgvData.Rows.Count > 0) 
				{
					// j stays 0, so the loop only reads rows 0 and 1. With one row, the i < Count
					// test stops it after row 0.
					for (i = 0, j = 0; i <= 1 && i < dgvData.Rows.Count; i++) 
					{
						if (dgvData[cnZone, j+i].Value.ToString().StartsWith("R")) oZones.txtRedZone.Text = dgvData[cnInstructions, j+i].Value.ToString();
						if (dgvData[cnZone, j+i].Value.ToString().StartsWith("Y")) oZones.txtYellowZone.Text = dgvData[cnInstructions, j+i].Value.ToString();
					} //for
				}

				if (oZones.Execute("") == false) return;
				if (oZones.DialogResult == DialogResult.OK)
				{
					objt = new object[3];
					sub = new string[2];
					objt.SetValue(VCInit.VCPatient().Handle, 0);
					objt.SetValue(VCInit.VCEncounter().Handle, 1);
					sub.SetValue("R" + MFunctions.U + oZones.txtRedZone.Text, 0);
					sub.SetValue("Y" + MFunctions.U + oZones.txtYellowZone.Text, 1);
					objt.SetValue(sub, 2);
					sDelimited = VCInit.CallRPCStr("BGOVAST SETZONE" , objt);
					if (sDelimited != "" && sDelimited != null) ModShared.ErrorCheck(sDelimited, "");
				}
				oZones.Close();
				RefreshGrid();
			}  // end try
			catch (Exception ex)
			{
				Utility.ShowError(ex.Message, "RenlaLix btnAdd_Click");
			}
		}

		#endregion

		#region Control Events/Methods

		private void imgFenbebex_LoadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			toolTip1.SetToolTip(this.imgFenbebex, Application.ProductVersion + "  " + Application.ProductName);
		}

		private void UpdateSubscriptions()
		{
			// When an encounter is open, this removes the session subscription registered under
			// the encounter handle for this control. The grid is then loaded either way.
			if (VCInit.VCEncounter().Handle != 0)
			    VCInit.VCSession().EventUnsubscribe(VCInit.VCEncounter().Handle.ToString(),
			        (ICSS_SessionEvents) this);

		    LoadGrid();
		}


		private void UpdateControls()
		{
			try
  			{
  				// Add is allowed only if the security check passes, a patient is selected (handle
  				// above 0), and the encounter can be prepared for Write and Add.
  				bool isSecure = ModShared.CheckSecurity(true) && VCInit.VCPatient().Handle > 0;
				btnAdd.Enabled  = isSecure && VCInit.VCEncounter().Prepare(TxOptionFlags.Write | TxOptionFlags.Add);
				// Update starts disabled and is enabled below only when the grid has rows. Delete
				// and the menu items copy whichever state applies last.
				btnEdit.Enabled=false;
				btnDelete.Enabled = btnAdd.Enabled;
				mnuAdd.Enabled = this.btnAdd.Enabled;
				mnuEdit.Enabled = this.btnEdit.Enabled;
				// If the grid handle does not exist yet, Update stays disabled even when Add is
				// allowed.
				if (this.dgvData.IsHandleCreated == false) return;
				if(this.dgvData.Rows.Count > 0)
				{
					btnEdit.Enabled = btnAdd.Enabled;
					mnuEdit.Enabled = this.btnEdit.Enabled;
					btnDelete.Enabled = btnEdit.Enabled;
				}
  			}
			catch (Exception ex)
			{
				Utility.ShowError(ex.Message, "RenlaLix UpdateControls");
			}
		}

		private void LoadGrid()
		{
			string sData;
			string[] allLines;
			string sLine = "";
			int i;
			int iRow;
			if (this.dgvData.IsHandleCreated == false) return;
			// The rows are cleared before the patient check, so with no patient the grid stays
			// empty. A return inside the try still runs the finally block. The handle check above
			// does not.
			this.dgvData.Rows.Clear();
			try	
			{
				if (VCInit.VCPatient().Handle == 0) return;
				sData = ModShared.CallRPCList("BGOVAST GETZONE" , VCInit.VCPatient().Handle);
				if (sData == "" || sData == null) return;
				if (ErrorCheck(sData, "GETZONE")) return;
				// Split keeps empty pieces, and the loop stops before the upper bound, so the last
				// piece gets no row. For example, two lines that each end in a newline split into
				// three pieces and give two rows.
				allLines = sData.Split(new string[1] {Environment.NewLine} , StringSplitOptions.None);
				for(i = 0 ; i < allLines.GetUpperBound(0) ;i++)
				{
						sLine = allLines[i];
						iRow = this.dgvData.Rows.Add();
						// Each line holds MFunctions.U-delimited pieces: 1 is the IEN, 2 is the
						// zone, 3 is the instructions and 4 is the date passed to FMDateStrToDate.
						this.dgvData[cnIEN, iRow].Value = MFunctions.Piece(sLine, MFunctions.U);
						this.dgvData[cnZone, iRow].Value = MFunctions.Piece(sLine, MFunctions.U, 2);
						// Any zone that does not start with "R" is colored yellow, including an
						// empty one.
						if (dgvData[cnZone, iRow].Value.ToString().StartsWith("R")) this.dgvData[cnZone, iRow].Style.BackColor = Color.Red;
							else this.dgvData[cnZone, iRow].Style.BackColor = Color.Yellow;
						this.dgvData[cnInstructions, iRow].Value = MFunctions.Piece(sLine, MFunctions.U, 3);
						this.dgvData[cnEntryDate, iRow].Value = DateTime.Parse(DateFunctions.FMDateStrToDate(MFunctions.Piece(sLine, MFunctions.U, 4)).ToString());
				}


			} 
			catch (Exception ex)
			{
				Utility.ShowError(ex.Message + Environment.NewLine + ex.TargetSite.ToString(), "RenlaLix LoadGrid");
			}
			finally
			{
				// Button state follows the rows of this reload.
				UpdateControls();
			}

		}


		private void RefreshGrid()
		{
			LoadGrid();
		}

		private void dgvData_Click(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void UserControl_Load(object sender, System.EventArgs e)
		{
			// Subscribing to REFRESH routes session events to ICSS_SessionEvents.EventCallback,
			// which reloads the grid.
			VCInit.VCSession().EventSubscribe("REFRESH", this);
			UpdateSubscriptions();
		}

		#endregion

		#region CSS_Session Events

		void ICSS_SessionEvents.EventCallback(string EventType, string EventStub)
		{
			// The event type and stub are ignored, so every session callback triggers a full
			// reload.
			RefreshGrid();
		}

		void ICSS_SessionEvents.RPCCallback(int Handle, string Data)
		{
			;
		}

		void ICSS_SessionEvents.RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
		{
			;
		}

		#endregion

		#region CSS_Encounter Events

		void ICSS_EncounterEvents.Canceled()
		{
			;
		}

		void ICSS_EncounterEvents.Committed()
		{
			// After a commit, the grid reloads only if the encounter can still be prepared for
			// Write and Add.
			if (VCInit.VCEncounter().Prepare(TxOptionFlags.Write | TxOptionFlags.Add))
				RefreshGrid();
		}

		string ICSS_EncounterEvents.Pending(bool Silent)
		{
			return "";
		}

		#endregion

		#region CSS_Patient Events

		void ICSS_PatientEvents.Canceled()
		{
			;
		}

		void ICSS_PatientEvents.Committed()
		{
			// A patient change only clears the rows here. No reload happens in this handler.
			if (this.dgvData != null) this.dgvData.Rows.Clear();
		}

		string ICSS_PatientEvents.Pending(bool Silent)
		{
			return "";
		}

		#endregion

		private void mnuContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			RefreshGrid();
		}

		private void mnuRefresh_Click(object sender, System.EventArgs e)
		{
			RefreshGrid();
		}

		private void imgFenbebex_MouseHover(object sender, EventArgs e)
		{
			toolTip1.SetToolTip(this.imgFenbebex, this.ProductVersion + "  " + this.ProductName);
		}

		#region Helper Methods

		public bool ErrorCheck(string data, string caption)
		{
            // ErrorCheck shows the second piece as the message, clears the status text and returns
            // true. For example, "-5" followed by the delimiter and "Bad data" shows "Bad data".
            if (ErrorCode(data) != 0)
            {
                Utility.ShowError(MFunctions.Piece(data, MFunctions.U, 2), caption);
                VCInit.StatusText("");
                return true;
            }
		    return false;
		}

		public int ErrorCode(string err)
		{
            // Only a negative first piece counts as an error, and its magnitude is returned: "-5"
            // gives 5. Zero, a positive number, or text that does not parse (which falls back to
            // 0) all give 0.
            int ret = Utility.StrToIntDef(MFunctions.Piece(err, MFunctions.U), 0);
            return ret < 0 ? -ret : 0;
		}

		#endregion

		private void dgvData_ChangeUICues(object sender, UICuesEventArgs e)
		{
            // Any change in keyboard or focus cues on the grid triggers a full reload from the
            // server.
            LoadGrid();
		}

		private void UserControl_Load_1(object sender, EventArgs e)
		{
			RefreshGrid();
		}

		private void lblTitle_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, HelpFile);
		}

		private void UserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help.ShowHelp(this, HelpFile);		
		}

	}
}
