/*
 * Defines a cell-drawing delegate and a date-range dialog whose two date boxes are built in code
 * after the designer layout. Pressing OK checks the begin box, then the end box, and keeps the
 * dialog open on the first error.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using FENLEVEL.VC.Common;

namespace FENLEVEL.VC.Controls
{
	public delegate object CustomDraw(object sender, int col, int row, Rectangle rect);
    
    public class TvcfrmDateRange : System.Windows.Forms.Form
	{
		public Label lblInstruct;
		public Label lblStart;
		public Label lblStop;
		public TvcDateBox FCalStart;
		public TvcDateBox FCalStop;
		private Button btnOK;
		private Button btnCancel;

		protected override void Dispose(bool disposing)
		{
            if (disposing && components != null) 
            {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;

#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblInstruct = new System.Windows.Forms.Label();
            this.lblStart = new System.Windows.Forms.Label();
            this.lblStop = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInstruct
            // 
            this.lblInstruct.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstruct.Location = new System.Drawing.Point(0, 0);
            this.lblInstruct.Name = "lblInstruct";
            this.lblInstruct.Padding = new System.Windows.Forms.Padding(5);
            this.lblInstruct.Size = new System.Drawing.Size(274, 32);
            this.lblInstruct.TabIndex = 0;
            this.lblInstruct.Text = "Select a date range -";
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(0, 42);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(60, 13);
            this.lblStart.TabIndex = 1;
            this.lblStart.Text = "Begin Date";
            // 
            // lblStop
            // 
            this.lblStop.AutoSize = true;
            this.lblStop.Location = new System.Drawing.Point(144, 42);
            this.lblStop.Name = "lblStop";
            this.lblStop.Size = new System.Drawing.Size(52, 13);
            this.lblStop.TabIndex = 2;
            this.lblStop.Text = "End Date";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(100, 107);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 21);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(187, 107);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 21);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // vcfrmDateRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(274, 139);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblStop);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.lblInstruct);
            this.Name = "vcfrmDateRange";
            this.Text = "Date Range";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
#endregion

		public TvcfrmDateRange() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The date boxes are added here rather than in InitializeComponent, placed at y=58
			// under their labels.
			FCalStart = new TvcDateBox();
			FCalStart.Parent = this;
			FCalStart.TabIndex = 0;
			FCalStart.SetBounds(8, 58, 121, 21);

			FCalStop = new TvcDateBox();
			FCalStop.Parent = this;
			FCalStop.TabIndex = 1;
			FCalStop.SetBounds(145, 58, 121, 21);
		}

		/// <summary>
		/// Seeds a non-empty string and lets the box rewrite it by reference. An empty result means
		/// success; anything else is shown as the error, with a caption such as "Start Date Error".
		/// </summary>
		private bool DoValidate(TvcDateBox dateBox, string which) 
        {
			string aString = "Validate DateBox";
 			dateBox.Validate(ref aString);
			if (aString != "") Utility.ShowError(aString, which + " Date Error");
			return (aString == "");
		}

		/// <summary>
		/// The button's own OK result is applied before this handler runs, so setting None is what
		/// keeps the form open. The &amp;&amp; skips the end box once the begin box fails.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Dialog Closes when DialogResult is set to OK and no validation errors
			if (DoValidate(FCalStart, "Start") && DoValidate(FCalStop, "Stop")) 
				DialogResult = DialogResult.OK;
			else
				DialogResult = DialogResult.None;
		}

	}
}
