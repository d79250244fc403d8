/*
 * Dialog that fills a two-column list view from label~value strings and closes on its single
 * button.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH.MDAO.FORMS
{
	/// <summary>
	/// Shows a list of "label~value" lines in two columns: the text before the first "~" under the
	/// first heading, the rest under the second.
	/// </summary>
	public class frmDisplayTextData : System.Windows.Forms.Form
	{
		private const string ModuleName = "frmDisplayTextData";
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ListView lvData;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmDisplayTextData(StringCollection Data, string FormCaption, string Title, string Column1Title, string Column2Title)
		{
			InitializeComponent();
			try
			{
				this.Text = FormCaption;
				lblTitle.Text = Title;
				// Widths 200 and 420 fill most of the 640-pixel list.
				lvData.Columns.Add(Column1Title, 200, HorizontalAlignment.Left);
				lvData.Columns.Add(Column2Title, 420, HorizontalAlignment.Left);
				foreach (string line in Data)
				{
					// Only the first "~" splits: "Dose~5 mg~daily" shows "Dose" and "5 mg~daily".
					// A line without "~" fills the first column and leaves the second empty.
					int tilde = line.IndexOf("~");
					ListViewItem lvi = lvData.Items.Add(tilde < 0 ? line : line.Substring(0, tilde));
					lvi.SubItems.Add(tilde < 0 ? "" : line.Substring(tilde + 1));
				}
			}
			catch (Exception exc)
			{
				// Any failure, such as a null Data, is shown, and the form still opens with the
				// rows added so far.
				Utility.ShowError(ModuleName + ": frmDisplayTextData: " + exc.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lvData = new System.Windows.Forms.ListView();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.Firebrick;
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(640, 23);
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lvData
			// 
			this.lvData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvData.FullRowSelect = true;
			this.lvData.Location = new System.Drawing.Point(8, 40);
			this.lvData.Name = "lvData";
			this.lvData.Size = new System.Drawing.Size(640, 400);
			this.lvData.TabIndex = 0;
			this.lvData.View = System.Windows.Forms.View.Details;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnClose.Location = new System.Drawing.Point(536, 448);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(112, 32);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			// 
			// frmDisplayTextData
			// 
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(656, 488);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lvData);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ModuleName;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
