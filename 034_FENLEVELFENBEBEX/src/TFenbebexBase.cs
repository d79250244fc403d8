/*
 * Base form for fenbebex panels that lays out a Top-docked header and a Fill-docked main panel,
 * and exposes every control as protected for derived panels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FENLEVEL.VC.ActiveForms;

namespace FENLEVEL.FENBEBEX
{
	/// <summary>
	/// The frame of a fenbebex panel: a header with the logo, the title and the Add, Edit and
	/// Delete buttons, above a main panel that the derived panel fills. The derived panel sets
	/// the texts, places the buttons and hooks their clicks.
	/// </summary>
	public class TFenbebexBase : TvcBaseForm
	{
		protected System.Windows.Forms.Panel pnlHeader;
		protected System.Windows.Forms.PictureBox imgFenbebex;
		protected System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Add, Edit and Delete are anchored Top and Right, so they follow the right edge when the
		/// panel widens.
		/// </summary>
		protected System.Windows.Forms.Button btnAdd;
		protected System.Windows.Forms.Button btnEdit;
		protected System.Windows.Forms.Button btnDelete;
		protected System.Windows.Forms.Panel pnlMain;
		protected System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components = null;

		public TFenbebexBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// pnlMain is added before pnlHeader so the Fill panel takes only the space below the
		/// Top-docked header; reversing the order lets the header cover it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.imgFenbebex = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pnlHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgFenbebex)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlHeader
			// 
			this.pnlHeader.Controls.Add(this.imgFenbebex);
			this.pnlHeader.Controls.Add(this.lblTitle);
			this.pnlHeader.Controls.Add(this.btnAdd);
			this.pnlHeader.Controls.Add(this.btnEdit);
			this.pnlHeader.Controls.Add(this.btnDelete);
			this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHeader.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new System.Drawing.Size(551, 38);
			this.pnlHeader.TabIndex = 0;
			// 
			// imgFenbebex
			// 
			this.imgFenbebex.Location = new System.Drawing.Point(3, 3);
			this.imgFenbebex.Name = "imgFenbebex";
			this.imgFenbebex.Size = new System.Drawing.Size(32, 32);
			this.imgFenbebex.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgFenbebex.TabIndex = 0;
			this.imgFenbebex.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(38, 11);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(150, 17);
			this.lblTitle.TabIndex = 1;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnAdd.Location = new System.Drawing.Point(380, 9);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(48, 23);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Add";
			this.btnAdd.UseVisualStyleBackColor = true;
			// 
			// btnEdit
			// 
			this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnEdit.Location = new System.Drawing.Point(434, 9);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(48, 23);
			this.btnEdit.TabIndex = 3;
			this.btnEdit.Text = "Edit";
			this.btnEdit.UseVisualStyleBackColor = true;
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnDelete.Location = new System.Drawing.Point(488, 9);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(48, 23);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "Delete";
			this.btnDelete.UseVisualStyleBackColor = true;
			// 
			// pnlMain
			// 
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 38);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(551, 78);
			this.pnlMain.TabIndex = 1;
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// TFenbebexBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.pnlHeader);
			this.Name = "TFenbebexBase";
			this.Size = new System.Drawing.Size(551, 116);
			this.pnlHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imgFenbebex)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
