/*
 * Modal dialog with two multiline text boxes whose text the caller sets and reads through the
 * public fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEVEL.FENBEBEX
{
	/// <summary>
	/// Takes the asthma zone instructions: what to do in the red zone and in the yellow zone.
	/// The caller fills the boxes before Execute and reads them back after OK.
	/// </summary>
	public class frmUpdateZones : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblRedZone;
		private System.Windows.Forms.Label lblYellowZone;
		public System.Windows.Forms.TextBox txtRedZone;
		public System.Windows.Forms.TextBox txtYellowZone;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmUpdateZones()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblRedZone = new System.Windows.Forms.Label();
			this.txtRedZone = new System.Windows.Forms.TextBox();
			this.lblYellowZone = new System.Windows.Forms.Label();
			this.txtYellowZone = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblRedZone
			// 
			this.lblRedZone.AutoSize = true;
			this.lblRedZone.BackColor = System.Drawing.Color.Red;
			this.lblRedZone.Location = new System.Drawing.Point(8, 8);
			this.lblRedZone.Name = "lblRedZone";
			this.lblRedZone.Text = "Red Zone Instructions";
			// 
			// txtRedZone
			// 
			this.txtRedZone.Location = new System.Drawing.Point(8, 26);
			this.txtRedZone.Multiline = true;
			this.txtRedZone.Name = "txtRedZone";
			this.txtRedZone.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtRedZone.Size = new System.Drawing.Size(400, 60);
			this.txtRedZone.TabIndex = 0;
			// 
			// lblYellowZone
			// 
			this.lblYellowZone.AutoSize = true;
			this.lblYellowZone.BackColor = System.Drawing.Color.Yellow;
			this.lblYellowZone.Location = new System.Drawing.Point(8, 94);
			this.lblYellowZone.Name = "lblYellowZone";
			this.lblYellowZone.Text = "Yellow Zone Instructions";
			// 
			// txtYellowZone
			// 
			this.txtYellowZone.Location = new System.Drawing.Point(8, 112);
			this.txtYellowZone.Multiline = true;
			this.txtYellowZone.Name = "txtYellowZone";
			this.txtYellowZone.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtYellowZone.Size = new System.Drawing.Size(400, 60);
			this.txtYellowZone.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(252, 182);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(333, 182);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmUpdateZones
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 213);
			this.Controls.Add(this.lblRedZone);
			this.Controls.Add(this.txtRedZone);
			this.Controls.Add(this.lblYellowZone);
			this.Controls.Add(this.txtYellowZone);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmUpdateZones";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Asthma Zones";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Shows the dialog; a non-empty caption replaces the window text. True when the user
		/// pressed OK; DialogResult tells the same afterwards.
		/// </summary>
		public bool Execute(string caption)
		{
			// A null or empty caption keeps the default "Asthma Zones" title.
			if (caption != null && caption.Length > 0) this.Text = caption;
			// OK returns true; Cancel, Esc or closing the window give another DialogResult and so
			// false.
			return this.ShowDialog() == DialogResult.OK;
		}
	}
}
