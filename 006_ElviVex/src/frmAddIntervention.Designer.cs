using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Controls;

namespace ElviVex
{
    partial class frmAddIntervention
    {
        private Label lblDate;
        private GroupBox gbTOD;
        private Label lblPSE;
        private Label lblNSG;
        private Label lblLTG;
        private Label lblSTG;
        private Label lblPSEcount;
        private Label lblNSGcount;
        private Label lblLTGcount;
        private Label lblSTGcount;
        public RadioButton rbLowComplexity;
        public RadioButton rbStraightforward;
        public RadioButton rbTertiary;
        public RadioButton rbSecondary;
        public RadioButton rbHighComplexity;
        public RadioButton rbModerateComplexity;
        public TextBox txtPSE;
        public TextBox txtNSG;
        public TextBox txtLTG;
        public TextBox txtSTG;
        public Button btnSave;
        public Button btnCancel;
        public GroupBox gbLOI;
        public RadioButton rbNone;
        public TvcDateBox vcDateBox;
        public RadioButton rbPrimary;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDate = new System.Windows.Forms.Label();
            this.gbTOD = new System.Windows.Forms.GroupBox();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.rbHighComplexity = new System.Windows.Forms.RadioButton();
            this.rbModerateComplexity = new System.Windows.Forms.RadioButton();
            this.rbLowComplexity = new System.Windows.Forms.RadioButton();
            this.rbStraightforward = new System.Windows.Forms.RadioButton();
            this.gbLOI = new System.Windows.Forms.GroupBox();
            this.rbTertiary = new System.Windows.Forms.RadioButton();
            this.rbSecondary = new System.Windows.Forms.RadioButton();
            this.rbPrimary = new System.Windows.Forms.RadioButton();
            this.txtPSE = new System.Windows.Forms.TextBox();
            this.lblPSE = new System.Windows.Forms.Label();
            this.lblNSG = new System.Windows.Forms.Label();
            this.txtNSG = new System.Windows.Forms.TextBox();
            this.lblLTG = new System.Windows.Forms.Label();
            this.txtLTG = new System.Windows.Forms.TextBox();
            this.lblSTG = new System.Windows.Forms.Label();
            this.txtSTG = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPSEcount = new System.Windows.Forms.Label();
            this.lblNSGcount = new System.Windows.Forms.Label();
            this.lblLTGcount = new System.Windows.Forms.Label();
            this.lblSTGcount = new System.Windows.Forms.Label();
            this.vcDateBox = new FENLEVEL.VC.Controls.TvcDateBox();
            this.btnHidden = new System.Windows.Forms.Button();
            this.gbTOD.SuspendLayout();
            this.gbLOI.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(9, 9);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(61, 13);
            this.lblDate.TabIndex = 50;
            this.lblDate.Text = "Event Date";
            // 
            // gbTOD
            // 
            this.gbTOD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbTOD.Controls.Add(this.rbNone);
            this.gbTOD.Controls.Add(this.rbHighComplexity);
            this.gbTOD.Controls.Add(this.rbModerateComplexity);
            this.gbTOD.Controls.Add(this.rbLowComplexity);
            this.gbTOD.Controls.Add(this.rbStraightforward);
            this.gbTOD.Location = new System.Drawing.Point(190, 31);
            this.gbTOD.Name = "gbTOD";
            this.gbTOD.Size = new System.Drawing.Size(170, 117);
            this.gbTOD.TabIndex = 59;
            this.gbTOD.TabStop = false;
            this.gbTOD.Text = "Type of Decision";
            // 
            // rbNone
            // 
            this.rbNone.AutoSize = true;
            this.rbNone.Checked = true;
            this.rbNone.Location = new System.Drawing.Point(6, 15);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(51, 17);
            this.rbNone.TabIndex = 63;
            this.rbNone.TabStop = true;
            this.rbNone.Text = "None";
            this.rbNone.UseVisualStyleBackColor = true;
            // 
            // rbHighComplexity
            // 
            this.rbHighComplexity.AutoSize = true;
            this.rbHighComplexity.Location = new System.Drawing.Point(6, 95);
            this.rbHighComplexity.Name = "rbHighComplexity";
            this.rbHighComplexity.Size = new System.Drawing.Size(100, 17);
            this.rbHighComplexity.TabIndex = 62;
            this.rbHighComplexity.Text = "High Complexity";
            this.rbHighComplexity.UseVisualStyleBackColor = true;
            // 
            // rbModerateComplexity
            // 
            this.rbModerateComplexity.AutoSize = true;
            this.rbModerateComplexity.Location = new System.Drawing.Point(6, 75);
            this.rbModerateComplexity.Name = "rbModerateComplexity";
            this.rbModerateComplexity.Size = new System.Drawing.Size(123, 17);
            this.rbModerateComplexity.TabIndex = 61;
            this.rbModerateComplexity.Text = "Moderate Complexity";
            this.rbModerateComplexity.UseVisualStyleBackColor = true;
            // 
            // rbLowComplexity
            // 
            this.rbLowComplexity.AutoSize = true;
            this.rbLowComplexity.Location = new System.Drawing.Point(6, 55);
            this.rbLowComplexity.Name = "rbLowComplexity";
            this.rbLowComplexity.Size = new System.Drawing.Size(97, 17);
            this.rbLowComplexity.TabIndex = 60;
            this.rbLowComplexity.Text = "Low complexity";
            this.rbLowComplexity.UseVisualStyleBackColor = true;
            // 
            // rbStraightforward
            // 
            this.rbStraightforward.AutoSize = true;
            this.rbStraightforward.Location = new System.Drawing.Point(6, 35);
            this.rbStraightforward.Name = "rbStraightforward";
            this.rbStraightforward.Size = new System.Drawing.Size(93, 17);
            this.rbStraightforward.TabIndex = 59;
            this.rbStraightforward.Text = "Straighforward";
            this.rbStraightforward.UseVisualStyleBackColor = true;
            // 
            // gbLOI
            // 
            this.gbLOI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLOI.Controls.Add(this.rbTertiary);
            this.gbLOI.Controls.Add(this.rbSecondary);
            this.gbLOI.Controls.Add(this.rbPrimary);
            this.gbLOI.Location = new System.Drawing.Point(12, 31);
            this.gbLOI.Name = "gbLOI";
            this.gbLOI.Size = new System.Drawing.Size(170, 99);
            this.gbLOI.TabIndex = 60;
            this.gbLOI.TabStop = false;
            this.gbLOI.Text = "Level of Intervention";
            // 
            // rbTertiary
            // 
            this.rbTertiary.AutoSize = true;
            this.rbTertiary.Location = new System.Drawing.Point(6, 65);
            this.rbTertiary.Name = "rbTertiary";
            this.rbTertiary.Size = new System.Drawing.Size(60, 17);
            this.rbTertiary.TabIndex = 55;
            this.rbTertiary.Text = "Tertiary";
            this.rbTertiary.UseVisualStyleBackColor = true;
            // 
            // rbSecondary
            // 
            this.rbSecondary.AutoSize = true;
            this.rbSecondary.Location = new System.Drawing.Point(6, 42);
            this.rbSecondary.Name = "rbSecondary";
            this.rbSecondary.Size = new System.Drawing.Size(76, 17);
            this.rbSecondary.TabIndex = 54;
            this.rbSecondary.Text = "Secondary";
            this.rbSecondary.UseVisualStyleBackColor = true;
            // 
            // rbPrimary
            // 
            this.rbPrimary.AutoSize = true;
            this.rbPrimary.Checked = true;
            this.rbPrimary.Location = new System.Drawing.Point(6, 19);
            this.rbPrimary.Name = "rbPrimary";
            this.rbPrimary.Size = new System.Drawing.Size(59, 17);
            this.rbPrimary.TabIndex = 53;
            this.rbPrimary.TabStop = true;
            this.rbPrimary.Text = "Primary";
            this.rbPrimary.UseVisualStyleBackColor = true;
            // 
            // txtPSE
            // 
            this.txtPSE.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPSE.BackColor = System.Drawing.SystemColors.Window;
            this.txtPSE.Location = new System.Drawing.Point(12, 155);
            this.txtPSE.MaxLength = 200;
            this.txtPSE.Multiline = true;
            this.txtPSE.Name = "txtPSE";
            this.txtPSE.Size = new System.Drawing.Size(421, 50);
            this.txtPSE.TabIndex = 61;
            this.txtPSE.TextChanged += new System.EventHandler(this.txtPSE_TextChanged);
            this.txtPSE.Enter += new System.EventHandler(this.txtPSE_Enter);
            this.txtPSE.Leave += new System.EventHandler(this.txtPSE_Leave);
            // 
            // lblPSE
            // 
            this.lblPSE.AutoSize = true;
            this.lblPSE.Location = new System.Drawing.Point(9, 138);
            this.lblPSE.Name = "lblPSE";
            this.lblPSE.Size = new System.Drawing.Size(178, 13);
            this.lblPSE.TabIndex = 62;
            this.lblPSE.Text = "Psychological/Social/Environmental";
            // 
            // lblNSG
            // 
            this.lblNSG.AutoSize = true;
            this.lblNSG.Location = new System.Drawing.Point(9, 209);
            this.lblNSG.Name = "lblNSG";
            this.lblNSG.Size = new System.Drawing.Size(92, 13);
            this.lblNSG.TabIndex = 64;
            this.lblNSG.Text = "Nursing Diagnosis";
            // 
            // txtNSG
            // 
            this.txtNSG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNSG.Location = new System.Drawing.Point(12, 226);
            this.txtNSG.MaxLength = 200;
            this.txtNSG.Multiline = true;
            this.txtNSG.Name = "txtNSG";
            this.txtNSG.Size = new System.Drawing.Size(421, 50);
            this.txtNSG.TabIndex = 63;
            this.txtNSG.TextChanged += new System.EventHandler(this.txtNSG_TextChanged);
            this.txtNSG.Enter += new System.EventHandler(this.txtNSG_Enter);
            this.txtNSG.Leave += new System.EventHandler(this.txtNSG_Leave);
            // 
            // lblLTG
            // 
            this.lblLTG.AutoSize = true;
            this.lblLTG.Location = new System.Drawing.Point(9, 280);
            this.lblLTG.Name = "lblLTG";
            this.lblLTG.Size = new System.Drawing.Size(88, 13);
            this.lblLTG.TabIndex = 66;
            this.lblLTG.Text = "Long Term Goals";
            // 
            // txtLTG
            // 
            this.txtLTG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLTG.Location = new System.Drawing.Point(12, 297);
            this.txtLTG.MaxLength = 200;
            this.txtLTG.Multiline = true;
            this.txtLTG.Name = "txtLTG";
            this.txtLTG.Size = new System.Drawing.Size(421, 50);
            this.txtLTG.TabIndex = 65;
            this.txtLTG.TextChanged += new System.EventHandler(this.txtLTG_TextChanged);
            this.txtLTG.Enter += new System.EventHandler(this.txtLTG_Enter);
            this.txtLTG.Leave += new System.EventHandler(this.txtLTG_Leave);
            // 
            // lblSTG
            // 
            this.lblSTG.AutoSize = true;
            this.lblSTG.Location = new System.Drawing.Point(9, 351);
            this.lblSTG.Name = "lblSTG";
            this.lblSTG.Size = new System.Drawing.Size(89, 13);
            this.lblSTG.TabIndex = 68;
            this.lblSTG.Text = "Short Term Goals";
            // 
            // txtSTG
            // 
            this.txtSTG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSTG.Location = new System.Drawing.Point(12, 368);
            this.txtSTG.MaxLength = 200;
            this.txtSTG.Multiline = true;
            this.txtSTG.Name = "txtSTG";
            this.txtSTG.Size = new System.Drawing.Size(421, 50);
            this.txtSTG.TabIndex = 67;
            this.txtSTG.TextChanged += new System.EventHandler(this.txtSTG_TextChanged);
            this.txtSTG.Enter += new System.EventHandler(this.txtSTG_Enter);
            this.txtSTG.Leave += new System.EventHandler(this.txtSTG_Leave);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(372, 10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 25);
            this.btnSave.TabIndex = 69;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(372, 40);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 25);
            this.btnCancel.TabIndex = 70;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblPSEcount
            // 
            this.lblPSEcount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPSEcount.AutoSize = true;
            this.lblPSEcount.Location = new System.Drawing.Point(361, 138);
            this.lblPSEcount.Name = "lblPSEcount";
            this.lblPSEcount.Size = new System.Drawing.Size(74, 13);
            this.lblPSEcount.TabIndex = 71;
            this.lblPSEcount.Text = "chars left: 000";
            this.lblPSEcount.Visible = false;
            // 
            // lblNSGcount
            // 
            this.lblNSGcount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNSGcount.AutoSize = true;
            this.lblNSGcount.Location = new System.Drawing.Point(361, 209);
            this.lblNSGcount.Name = "lblNSGcount";
            this.lblNSGcount.Size = new System.Drawing.Size(74, 13);
            this.lblNSGcount.TabIndex = 72;
            this.lblNSGcount.Text = "chars left: 000";
            this.lblNSGcount.Visible = false;
            // 
            // lblLTGcount
            // 
            this.lblLTGcount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLTGcount.AutoSize = true;
            this.lblLTGcount.Location = new System.Drawing.Point(361, 280);
            this.lblLTGcount.Name = "lblLTGcount";
            this.lblLTGcount.Size = new System.Drawing.Size(74, 13);
            this.lblLTGcount.TabIndex = 73;
            this.lblLTGcount.Text = "chars left: 000";
            this.lblLTGcount.Visible = false;
            // 
            // lblSTGcount
            // 
            this.lblSTGcount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSTGcount.AutoSize = true;
            this.lblSTGcount.Location = new System.Drawing.Point(361, 351);
            this.lblSTGcount.Name = "lblSTGcount";
            this.lblSTGcount.Size = new System.Drawing.Size(74, 13);
            this.lblSTGcount.TabIndex = 74;
            this.lblSTGcount.Text = "chars left: 000";
            this.lblSTGcount.Visible = false;
            //
            // vcDateBox
            //
            this.vcDateBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.vcDateBox.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            this.vcDateBox.HidePromptOnLeave = true;
            this.vcDateBox.Location = new System.Drawing.Point(76, 5);
            this.vcDateBox.MinimumSize = new System.Drawing.Size(100, 20);
            this.vcDateBox.Name = "vcDateBox";
            this.vcDateBox.Size = new System.Drawing.Size(140, 20);
            this.vcDateBox.TabIndex = 77;
            this.vcDateBox.TemplateField = false;
            this.vcDateBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnHidden
            // 
            this.btnHidden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHidden.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnHidden.Location = new System.Drawing.Point(373, 71);
            this.btnHidden.Name = "btnHidden";
            this.btnHidden.Size = new System.Drawing.Size(60, 25);
            this.btnHidden.TabIndex = 78;
            this.btnHidden.Text = "Hidden";
            this.btnHidden.UseVisualStyleBackColor = true;
            this.btnHidden.Visible = false;
            // 
            // frmAddIntervention
            // 
            this.AcceptButton = this.btnHidden;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 432);
            this.ControlBox = false;
            this.Controls.Add(this.btnHidden);
            this.Controls.Add(this.vcDateBox);
            this.Controls.Add(this.lblSTGcount);
            this.Controls.Add(this.lblLTGcount);
            this.Controls.Add(this.lblNSGcount);
            this.Controls.Add(this.lblPSEcount);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblSTG);
            this.Controls.Add(this.txtSTG);
            this.Controls.Add(this.lblLTG);
            this.Controls.Add(this.txtLTG);
            this.Controls.Add(this.lblNSG);
            this.Controls.Add(this.txtNSG);
            this.Controls.Add(this.lblPSE);
            this.Controls.Add(this.txtPSE);
            this.Controls.Add(this.gbLOI);
            this.Controls.Add(this.gbTOD);
            this.Controls.Add(this.lblDate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 425);
            this.Name = "frmAddIntervention";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Add Intervention";
            this.gbTOD.ResumeLayout(false);
            this.gbTOD.PerformLayout();
            this.gbLOI.ResumeLayout(false);
            this.gbLOI.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
