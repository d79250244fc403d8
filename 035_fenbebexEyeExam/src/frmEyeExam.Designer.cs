namespace fenbebexEyeExam
{
    partial class frmEyeExam
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEyeExam));
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblInstCount = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.txtInstructions = new System.Windows.Forms.TextBox();
            this.lblPupilDistance = new System.Windows.Forms.Label();
            this.rbReadingOnly = new System.Windows.Forms.RadioButton();
            this.rbDistanceOnly = new System.Windows.Forms.RadioButton();
            this.lblEyeExam = new System.Windows.Forms.Label();
            this.lblPDLeft = new System.Windows.Forms.Label();
            this.lblPDRght = new System.Windows.Forms.Label();
            this.lblPDNear = new System.Windows.Forms.Label();
            this.lblPDDist = new System.Windows.Forms.Label();
            this.txtPDLeft = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblReading = new System.Windows.Forms.Label();
            this.lblPrismVD = new System.Windows.Forms.Label();
            this.lblPrismV = new System.Windows.Forms.Label();
            this.lblPrismHD = new System.Windows.Forms.Label();
            this.lblPrismH = new System.Windows.Forms.Label();
            this.lblAxis = new System.Windows.Forms.Label();
            this.lblCylinder = new System.Windows.Forms.Label();
            this.lblSphere = new System.Windows.Forms.Label();
            this.txtPDRght = new System.Windows.Forms.TextBox();
            this.txtPDNear = new System.Windows.Forms.TextBox();
            this.txtPDDist = new System.Windows.Forms.TextBox();
            this.picPupilDistance = new System.Windows.Forms.PictureBox();
            this.rbFullTimeUse = new System.Windows.Forms.RadioButton();
            this.cboLPrismV = new System.Windows.Forms.ComboBox();
            this.cboRPrismV = new System.Windows.Forms.ComboBox();
            this.cboRPrismH = new System.Windows.Forms.ComboBox();
            this.cboLPrismH = new System.Windows.Forms.ComboBox();
            this.txtRReading = new System.Windows.Forms.TextBox();
            this.txtLReading = new System.Windows.Forms.TextBox();
            this.cboRPrismVD = new System.Windows.Forms.ComboBox();
            this.cboLPrismVD = new System.Windows.Forms.ComboBox();
            this.cboLPrismHD = new System.Windows.Forms.ComboBox();
            this.cboRPrismHD = new System.Windows.Forms.ComboBox();
            this.lblPrism = new System.Windows.Forms.Label();
            this.txtRAxis = new System.Windows.Forms.TextBox();
            this.txtLAxis = new System.Windows.Forms.TextBox();
            this.txtRCylinder = new System.Windows.Forms.TextBox();
            this.txtLCylinder = new System.Windows.Forms.TextBox();
            this.txtRSphere = new System.Windows.Forms.TextBox();
            this.txtLSphere = new System.Windows.Forms.TextBox();
            this.lblRightOD = new System.Windows.Forms.Label();
            this.lblLeftOS = new System.Windows.Forms.Label();
            this.btnHidden = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picPupilDistance)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(209, 310);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 25);
            this.btnSave.TabIndex = 24;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(275, 310);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 25);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblInstCount
            // 
            this.lblInstCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstCount.AutoSize = true;
            this.lblInstCount.Location = new System.Drawing.Point(429, 148);
            this.lblInstCount.Name = "lblInstCount";
            this.lblInstCount.Size = new System.Drawing.Size(107, 13);
            this.lblInstCount.TabIndex = 40;
            this.lblInstCount.Text = "chars left: 220 of 220";
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(281, 148);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(61, 13);
            this.lblInstructions.TabIndex = 39;
            this.lblInstructions.Text = "Instructions";
            // 
            // txtInstructions
            // 
            this.txtInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInstructions.Location = new System.Drawing.Point(281, 166);
            this.txtInstructions.MaxLength = 220;
            this.txtInstructions.Multiline = true;
            this.txtInstructions.Name = "txtInstructions";
            this.txtInstructions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInstructions.Size = new System.Drawing.Size(253, 138);
            this.txtInstructions.TabIndex = 23;
            this.txtInstructions.TextChanged += new System.EventHandler(this.txtInstructions_TextChanged);
            this.txtInstructions.Enter += new System.EventHandler(this.txtInstructions_Enter);
            this.txtInstructions.Leave += new System.EventHandler(this.Control_Leave);
            // 
            // lblPupilDistance
            // 
            this.lblPupilDistance.AutoSize = true;
            this.lblPupilDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPupilDistance.Location = new System.Drawing.Point(8, 148);
            this.lblPupilDistance.Name = "lblPupilDistance";
            this.lblPupilDistance.Size = new System.Drawing.Size(99, 13);
            this.lblPupilDistance.TabIndex = 38;
            this.lblPupilDistance.Text = "Pupil Distance (PD)";
            // 
            // rbReadingOnly
            // 
            this.rbReadingOnly.AutoSize = true;
            this.rbReadingOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbReadingOnly.Location = new System.Drawing.Point(137, 123);
            this.rbReadingOnly.Name = "rbReadingOnly";
            this.rbReadingOnly.Size = new System.Drawing.Size(89, 17);
            this.rbReadingOnly.TabIndex = 16;
            this.rbReadingOnly.TabStop = true;
            this.rbReadingOnly.Text = "Reading Only";
            this.rbReadingOnly.UseVisualStyleBackColor = true;
            this.rbReadingOnly.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            // 
            // rbDistanceOnly
            // 
            this.rbDistanceOnly.AutoSize = true;
            this.rbDistanceOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbDistanceOnly.Location = new System.Drawing.Point(240, 123);
            this.rbDistanceOnly.Name = "rbDistanceOnly";
            this.rbDistanceOnly.Size = new System.Drawing.Size(91, 17);
            this.rbDistanceOnly.TabIndex = 17;
            this.rbDistanceOnly.TabStop = true;
            this.rbDistanceOnly.Text = "Distance Only";
            this.rbDistanceOnly.UseVisualStyleBackColor = true;
            this.rbDistanceOnly.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            // 
            // lblEyeExam
            // 
            this.lblEyeExam.AutoSize = true;
            this.lblEyeExam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEyeExam.Location = new System.Drawing.Point(2, 6);
            this.lblEyeExam.Name = "lblEyeExam";
            this.lblEyeExam.Size = new System.Drawing.Size(160, 16);
            this.lblEyeExam.TabIndex = 26;
            this.lblEyeExam.Text = "Eyeglass Prescription";
            // 
            // lblPDLeft
            // 
            this.lblPDLeft.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDLeft.Location = new System.Drawing.Point(211, 166);
            this.lblPDLeft.Name = "lblPDLeft";
            this.lblPDLeft.Size = new System.Drawing.Size(66, 21);
            this.lblPDLeft.TabIndex = 44;
            this.lblPDLeft.Text = "Left";
            this.lblPDLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPDLeft, "Range: 25 to 40");
            // 
            // lblPDRght
            // 
            this.lblPDRght.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDRght.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDRght.Location = new System.Drawing.Point(144, 166);
            this.lblPDRght.Name = "lblPDRght";
            this.lblPDRght.Size = new System.Drawing.Size(66, 21);
            this.lblPDRght.TabIndex = 43;
            this.lblPDRght.Text = "Right";
            this.lblPDRght.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPDRght, "Range: 25 to 40");
            // 
            // lblPDNear
            // 
            this.lblPDNear.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDNear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDNear.Location = new System.Drawing.Point(77, 166);
            this.lblPDNear.Name = "lblPDNear";
            this.lblPDNear.Size = new System.Drawing.Size(66, 21);
            this.lblPDNear.TabIndex = 42;
            this.lblPDNear.Text = "Near";
            this.lblPDNear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPDNear, "Range: 40 to 80");
            // 
            // lblPDDist
            // 
            this.lblPDDist.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDDist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDDist.Location = new System.Drawing.Point(10, 166);
            this.lblPDDist.Name = "lblPDDist";
            this.lblPDDist.Size = new System.Drawing.Size(66, 21);
            this.lblPDDist.TabIndex = 41;
            this.lblPDDist.Text = "Distance";
            this.lblPDDist.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPDDist, "Range: 40 to 80");
            // 
            // txtPDLeft
            // 
            this.txtPDLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDLeft.Location = new System.Drawing.Point(211, 188);
            this.txtPDLeft.Name = "txtPDLeft";
            this.txtPDLeft.Size = new System.Drawing.Size(66, 24);
            this.txtPDLeft.TabIndex = 22;
            this.txtPDLeft.Tag = "LEFT PD";
            this.txtPDLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPDLeft.Enter += new System.EventHandler(this.Control_Enter);
            this.txtPDLeft.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtPDLeft.Leave += new System.EventHandler(this.Control_Leave);
            this.txtPDLeft.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // lblReading
            // 
            this.lblReading.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblReading.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReading.Location = new System.Drawing.Point(464, 31);
            this.lblReading.Name = "lblReading";
            this.lblReading.Size = new System.Drawing.Size(60, 28);
            this.lblReading.TabIndex = 35;
            this.lblReading.Text = "Near Add";
            this.lblReading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblReading, "Range: .75 to 10.00");
            // 
            // lblPrismVD
            // 
            this.lblPrismVD.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismVD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismVD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismVD.Location = new System.Drawing.Point(408, 31);
            this.lblPrismVD.Name = "lblPrismVD";
            this.lblPrismVD.Size = new System.Drawing.Size(55, 28);
            this.lblPrismVD.TabIndex = 34;
            this.lblPrismVD.Text = "Base V";
            this.lblPrismVD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPrismVD, "BU BD BI or BO");
            // 
            // lblPrismV
            // 
            this.lblPrismV.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismV.Location = new System.Drawing.Point(352, 31);
            this.lblPrismV.Name = "lblPrismV";
            this.lblPrismV.Size = new System.Drawing.Size(55, 28);
            this.lblPrismV.TabIndex = 33;
            this.lblPrismV.Text = "V";
            this.lblPrismV.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPrismV, "Range .25 to 50");
            // 
            // lblPrismHD
            // 
            this.lblPrismHD.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismHD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismHD.Location = new System.Drawing.Point(296, 31);
            this.lblPrismHD.Name = "lblPrismHD";
            this.lblPrismHD.Size = new System.Drawing.Size(55, 28);
            this.lblPrismHD.TabIndex = 32;
            this.lblPrismHD.Text = "Base H";
            this.lblPrismHD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPrismHD, "BU BD BI or BO");
            // 
            // lblPrismH
            // 
            this.lblPrismH.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismH.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismH.Location = new System.Drawing.Point(240, 31);
            this.lblPrismH.Name = "lblPrismH";
            this.lblPrismH.Size = new System.Drawing.Size(55, 28);
            this.lblPrismH.TabIndex = 31;
            this.lblPrismH.Text = "H";
            this.lblPrismH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPrismH, "Range .25 to 50");
            // 
            // lblAxis
            // 
            this.lblAxis.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAxis.Location = new System.Drawing.Point(184, 31);
            this.lblAxis.Name = "lblAxis";
            this.lblAxis.Size = new System.Drawing.Size(55, 28);
            this.lblAxis.TabIndex = 30;
            this.lblAxis.Tag = "R AXIS";
            this.lblAxis.Text = "Axis";
            this.lblAxis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblAxis, "Range: 0 to 180");
            // 
            // lblCylinder
            // 
            this.lblCylinder.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblCylinder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCylinder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCylinder.Location = new System.Drawing.Point(123, 31);
            this.lblCylinder.Name = "lblCylinder";
            this.lblCylinder.Size = new System.Drawing.Size(60, 28);
            this.lblCylinder.TabIndex = 29;
            this.lblCylinder.Tag = "R_CYL";
            this.lblCylinder.Text = "Cylinder";
            this.lblCylinder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblCylinder, "Range: -9.50 to +9.50");
            // 
            // lblSphere
            // 
            this.lblSphere.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblSphere.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSphere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSphere.Location = new System.Drawing.Point(62, 31);
            this.lblSphere.Name = "lblSphere";
            this.lblSphere.Size = new System.Drawing.Size(60, 28);
            this.lblSphere.TabIndex = 28;
            this.lblSphere.Tag = "SPHERE";
            this.lblSphere.Text = "Sphere";
            this.lblSphere.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblSphere, "Range: -28.00 to +16.00 (include + or -) or PLANO");
            // 
            // txtPDRght
            // 
            this.txtPDRght.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDRght.Location = new System.Drawing.Point(144, 188);
            this.txtPDRght.Name = "txtPDRght";
            this.txtPDRght.Size = new System.Drawing.Size(66, 24);
            this.txtPDRght.TabIndex = 21;
            this.txtPDRght.Tag = "RIGHT PD";
            this.txtPDRght.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPDRght.Enter += new System.EventHandler(this.Control_Enter);
            this.txtPDRght.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtPDRght.Leave += new System.EventHandler(this.Control_Leave);
            this.txtPDRght.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtPDNear
            // 
            this.txtPDNear.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDNear.Location = new System.Drawing.Point(77, 188);
            this.txtPDNear.Name = "txtPDNear";
            this.txtPDNear.Size = new System.Drawing.Size(66, 24);
            this.txtPDNear.TabIndex = 20;
            this.txtPDNear.Tag = "PD NEAR";
            this.txtPDNear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPDNear.Enter += new System.EventHandler(this.Control_Enter);
            this.txtPDNear.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtPDNear.Leave += new System.EventHandler(this.Control_Leave);
            this.txtPDNear.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtPDDist
            // 
            this.txtPDDist.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDDist.Location = new System.Drawing.Point(10, 188);
            this.txtPDDist.Name = "txtPDDist";
            this.txtPDDist.Size = new System.Drawing.Size(66, 24);
            this.txtPDDist.TabIndex = 19;
            this.txtPDDist.Tag = "PD FAR";
            this.txtPDDist.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPDDist.Enter += new System.EventHandler(this.Control_Enter);
            this.txtPDDist.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtPDDist.Leave += new System.EventHandler(this.Control_Leave);
            this.txtPDDist.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // picPupilDistance
            // 
            this.picPupilDistance.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picPupilDistance.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picPupilDistance.Image = ((System.Drawing.Image)(resources.GetObject("picPupilDistance.Image")));
            this.picPupilDistance.Location = new System.Drawing.Point(10, 215);
            this.picPupilDistance.Name = "picPupilDistance";
            this.picPupilDistance.Size = new System.Drawing.Size(266, 89);
            this.picPupilDistance.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPupilDistance.TabIndex = 99;
            this.picPupilDistance.TabStop = false;
            // 
            // rbFullTimeUse
            // 
            this.rbFullTimeUse.AutoSize = true;
            this.rbFullTimeUse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbFullTimeUse.Location = new System.Drawing.Point(345, 123);
            this.rbFullTimeUse.Name = "rbFullTimeUse";
            this.rbFullTimeUse.Size = new System.Drawing.Size(89, 17);
            this.rbFullTimeUse.TabIndex = 18;
            this.rbFullTimeUse.TabStop = true;
            this.rbFullTimeUse.Text = "Full Time Use";
            this.rbFullTimeUse.UseVisualStyleBackColor = true;
            this.rbFullTimeUse.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            // 
            // cboLPrismV
            // 
            this.cboLPrismV.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLPrismV.FormattingEnabled = true;
            this.cboLPrismV.Location = new System.Drawing.Point(352, 86);
            this.cboLPrismV.Name = "cboLPrismV";
            this.cboLPrismV.Size = new System.Drawing.Size(55, 24);
            this.cboLPrismV.TabIndex = 13;
            this.cboLPrismV.Tag = "L PRISM V";
            this.cboLPrismV.Enter += new System.EventHandler(this.Control_Enter);
            this.cboLPrismV.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.cboLPrismV.Leave += new System.EventHandler(this.Control_Leave);
            this.cboLPrismV.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // cboRPrismV
            // 
            this.cboRPrismV.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRPrismV.FormattingEnabled = true;
            this.cboRPrismV.Location = new System.Drawing.Point(352, 61);
            this.cboRPrismV.Name = "cboRPrismV";
            this.cboRPrismV.Size = new System.Drawing.Size(55, 24);
            this.cboRPrismV.TabIndex = 5;
            this.cboRPrismV.Tag = "R PRISM V";
            this.cboRPrismV.Enter += new System.EventHandler(this.Control_Enter);
            this.cboRPrismV.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.cboRPrismV.Leave += new System.EventHandler(this.Control_Leave);
            this.cboRPrismV.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // cboRPrismH
            // 
            this.cboRPrismH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRPrismH.Location = new System.Drawing.Point(240, 61);
            this.cboRPrismH.Name = "cboRPrismH";
            this.cboRPrismH.Size = new System.Drawing.Size(55, 24);
            this.cboRPrismH.TabIndex = 3;
            this.cboRPrismH.Tag = "R PRISM H";
            this.cboRPrismH.Enter += new System.EventHandler(this.Control_Enter);
            this.cboRPrismH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.cboRPrismH.Leave += new System.EventHandler(this.Control_Leave);
            this.cboRPrismH.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // cboLPrismH
            // 
            this.cboLPrismH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLPrismH.FormattingEnabled = true;
            this.cboLPrismH.Location = new System.Drawing.Point(240, 86);
            this.cboLPrismH.Name = "cboLPrismH";
            this.cboLPrismH.Size = new System.Drawing.Size(55, 24);
            this.cboLPrismH.TabIndex = 11;
            this.cboLPrismH.Tag = "L PRISM H";
            this.cboLPrismH.Enter += new System.EventHandler(this.Control_Enter);
            this.cboLPrismH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.cboLPrismH.Leave += new System.EventHandler(this.Control_Leave);
            this.cboLPrismH.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtRReading
            // 
            this.txtRReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRReading.Location = new System.Drawing.Point(464, 61);
            this.txtRReading.Name = "txtRReading";
            this.txtRReading.Size = new System.Drawing.Size(60, 24);
            this.txtRReading.TabIndex = 7;
            this.txtRReading.Tag = "R READING";
            this.txtRReading.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRReading.Enter += new System.EventHandler(this.Control_Enter);
            this.txtRReading.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtRReading.Leave += new System.EventHandler(this.Control_Leave);
            this.txtRReading.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtLReading
            // 
            this.txtLReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLReading.Location = new System.Drawing.Point(464, 86);
            this.txtLReading.Name = "txtLReading";
            this.txtLReading.Size = new System.Drawing.Size(60, 24);
            this.txtLReading.TabIndex = 15;
            this.txtLReading.Tag = "L READING";
            this.txtLReading.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLReading.Enter += new System.EventHandler(this.Control_Enter);
            this.txtLReading.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtLReading.Leave += new System.EventHandler(this.Control_Leave);
            this.txtLReading.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // cboRPrismVD
            // 
            this.cboRPrismVD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRPrismVD.Items.AddRange(new object[] {
            "",
            "BU",
            "BD",
            "BI",
            "BO"});
            this.cboRPrismVD.Location = new System.Drawing.Point(408, 61);
            this.cboRPrismVD.Name = "cboRPrismVD";
            this.cboRPrismVD.Size = new System.Drawing.Size(55, 24);
            this.cboRPrismVD.TabIndex = 6;
            this.cboRPrismVD.Tag = "R BASE V";
            this.cboRPrismVD.Enter += new System.EventHandler(this.Control_Enter);
            this.cboRPrismVD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboPrismD_KeyDown);
            this.cboRPrismVD.Leave += new System.EventHandler(this.Control_Leave);
            this.cboRPrismVD.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // cboLPrismVD
            // 
            this.cboLPrismVD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLPrismVD.Items.AddRange(new object[] {
            "",
            "BU",
            "BD",
            "BI",
            "BO"});
            this.cboLPrismVD.Location = new System.Drawing.Point(408, 86);
            this.cboLPrismVD.Name = "cboLPrismVD";
            this.cboLPrismVD.Size = new System.Drawing.Size(55, 24);
            this.cboLPrismVD.TabIndex = 14;
            this.cboLPrismVD.Tag = "L BASE V";
            this.cboLPrismVD.Enter += new System.EventHandler(this.Control_Enter);
            this.cboLPrismVD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboPrismD_KeyDown);
            this.cboLPrismVD.Leave += new System.EventHandler(this.Control_Leave);
            this.cboLPrismVD.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // cboLPrismHD
            // 
            this.cboLPrismHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLPrismHD.Items.AddRange(new object[] {
            "",
            "BU",
            "BD",
            "BI",
            "BO"});
            this.cboLPrismHD.Location = new System.Drawing.Point(296, 86);
            this.cboLPrismHD.Name = "cboLPrismHD";
            this.cboLPrismHD.Size = new System.Drawing.Size(55, 24);
            this.cboLPrismHD.TabIndex = 12;
            this.cboLPrismHD.Tag = "L BASE H";
            this.cboLPrismHD.Enter += new System.EventHandler(this.Control_Enter);
            this.cboLPrismHD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboPrismD_KeyDown);
            this.cboLPrismHD.Leave += new System.EventHandler(this.Control_Leave);
            this.cboLPrismHD.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // cboRPrismHD
            // 
            this.cboRPrismHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRPrismHD.Items.AddRange(new object[] {
            "",
            "BU",
            "BD",
            "BI",
            "BO"});
            this.cboRPrismHD.Location = new System.Drawing.Point(296, 61);
            this.cboRPrismHD.Name = "cboRPrismHD";
            this.cboRPrismHD.Size = new System.Drawing.Size(55, 24);
            this.cboRPrismHD.TabIndex = 4;
            this.cboRPrismHD.Tag = "R BASE H";
            this.cboRPrismHD.Enter += new System.EventHandler(this.Control_Enter);
            this.cboRPrismHD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboPrismD_KeyDown);
            this.cboRPrismHD.Leave += new System.EventHandler(this.Control_Leave);
            this.cboRPrismHD.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // lblPrism
            // 
            this.lblPrism.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrism.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrism.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrism.Location = new System.Drawing.Point(240, 6);
            this.lblPrism.Name = "lblPrism";
            this.lblPrism.Size = new System.Drawing.Size(223, 24);
            this.lblPrism.TabIndex = 27;
            this.lblPrism.Text = "Prism";
            this.lblPrism.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtRAxis
            // 
            this.txtRAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRAxis.Location = new System.Drawing.Point(184, 61);
            this.txtRAxis.Name = "txtRAxis";
            this.txtRAxis.Size = new System.Drawing.Size(55, 24);
            this.txtRAxis.TabIndex = 2;
            this.txtRAxis.Tag = "R AXIS";
            this.txtRAxis.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRAxis.Enter += new System.EventHandler(this.Control_Enter);
            this.txtRAxis.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtRAxis.Leave += new System.EventHandler(this.Control_Leave);
            this.txtRAxis.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtLAxis
            // 
            this.txtLAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLAxis.Location = new System.Drawing.Point(184, 86);
            this.txtLAxis.Name = "txtLAxis";
            this.txtLAxis.Size = new System.Drawing.Size(55, 24);
            this.txtLAxis.TabIndex = 10;
            this.txtLAxis.Tag = "L AXIS";
            this.txtLAxis.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLAxis.Enter += new System.EventHandler(this.Control_Enter);
            this.txtLAxis.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtLAxis.Leave += new System.EventHandler(this.Control_Leave);
            this.txtLAxis.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtRCylinder
            // 
            this.txtRCylinder.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRCylinder.Location = new System.Drawing.Point(123, 61);
            this.txtRCylinder.Name = "txtRCylinder";
            this.txtRCylinder.Size = new System.Drawing.Size(60, 24);
            this.txtRCylinder.TabIndex = 1;
            this.txtRCylinder.Tag = "R CYL";
            this.txtRCylinder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRCylinder.Enter += new System.EventHandler(this.Control_Enter);
            this.txtRCylinder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtRCylinder.Leave += new System.EventHandler(this.Control_Leave);
            this.txtRCylinder.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtLCylinder
            // 
            this.txtLCylinder.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLCylinder.Location = new System.Drawing.Point(123, 86);
            this.txtLCylinder.Name = "txtLCylinder";
            this.txtLCylinder.Size = new System.Drawing.Size(60, 24);
            this.txtLCylinder.TabIndex = 9;
            this.txtLCylinder.Tag = "L CYL";
            this.txtLCylinder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLCylinder.Enter += new System.EventHandler(this.Control_Enter);
            this.txtLCylinder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtLCylinder.Leave += new System.EventHandler(this.Control_Leave);
            this.txtLCylinder.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtRSphere
            // 
            this.txtRSphere.BackColor = System.Drawing.SystemColors.Window;
            this.txtRSphere.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRSphere.Location = new System.Drawing.Point(62, 61);
            this.txtRSphere.Name = "txtRSphere";
            this.txtRSphere.Size = new System.Drawing.Size(60, 24);
            this.txtRSphere.TabIndex = 0;
            this.txtRSphere.Tag = "R SPHERE";
            this.txtRSphere.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRSphere.Enter += new System.EventHandler(this.Control_Enter);
            this.txtRSphere.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtRSphere.Leave += new System.EventHandler(this.Control_Leave);
            this.txtRSphere.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // txtLSphere
            // 
            this.txtLSphere.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLSphere.Location = new System.Drawing.Point(62, 86);
            this.txtLSphere.Name = "txtLSphere";
            this.txtLSphere.Size = new System.Drawing.Size(60, 24);
            this.txtLSphere.TabIndex = 8;
            this.txtLSphere.Tag = "L SPHERE";
            this.txtLSphere.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLSphere.Enter += new System.EventHandler(this.Control_Enter);
            this.txtLSphere.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            this.txtLSphere.Leave += new System.EventHandler(this.Control_Leave);
            this.txtLSphere.Validating += new System.ComponentModel.CancelEventHandler(this.Control_Validating);
            // 
            // lblRightOD
            // 
            this.lblRightOD.AutoSize = true;
            this.lblRightOD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightOD.Location = new System.Drawing.Point(2, 66);
            this.lblRightOD.Name = "lblRightOD";
            this.lblRightOD.Size = new System.Drawing.Size(57, 13);
            this.lblRightOD.TabIndex = 36;
            this.lblRightOD.Text = "Right (OD)";
            // 
            // lblLeftOS
            // 
            this.lblLeftOS.AutoSize = true;
            this.lblLeftOS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftOS.Location = new System.Drawing.Point(2, 91);
            this.lblLeftOS.Name = "lblLeftOS";
            this.lblLeftOS.Size = new System.Drawing.Size(55, 13);
            this.lblLeftOS.TabIndex = 37;
            this.lblLeftOS.Text = "Left   (OS)";
            // 
            // btnHidden
            // 
            this.btnHidden.Location = new System.Drawing.Point(341, 310);
            this.btnHidden.Name = "btnHidden";
            this.btnHidden.Size = new System.Drawing.Size(66, 23);
            this.btnHidden.TabIndex = 100;
            this.btnHidden.Text = "Hidden";
            this.btnHidden.UseVisualStyleBackColor = true;
            this.btnHidden.Visible = false;
            // 
            // frmEyeExam
            // 
            this.AcceptButton = this.btnHidden;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(544, 347);
            this.ControlBox = false;
            this.Controls.Add(this.btnHidden);
            this.Controls.Add(this.cboLPrismV);
            this.Controls.Add(this.cboRPrismV);
            this.Controls.Add(this.cboRPrismH);
            this.Controls.Add(this.cboLPrismH);
            this.Controls.Add(this.txtRReading);
            this.Controls.Add(this.txtLReading);
            this.Controls.Add(this.lblReading);
            this.Controls.Add(this.cboRPrismVD);
            this.Controls.Add(this.cboLPrismVD);
            this.Controls.Add(this.cboLPrismHD);
            this.Controls.Add(this.cboRPrismHD);
            this.Controls.Add(this.lblPrism);
            this.Controls.Add(this.lblPrismVD);
            this.Controls.Add(this.lblPrismV);
            this.Controls.Add(this.lblPrismHD);
            this.Controls.Add(this.lblPrismH);
            this.Controls.Add(this.lblAxis);
            this.Controls.Add(this.lblCylinder);
            this.Controls.Add(this.lblSphere);
            this.Controls.Add(this.txtRAxis);
            this.Controls.Add(this.txtLAxis);
            this.Controls.Add(this.txtRCylinder);
            this.Controls.Add(this.txtLCylinder);
            this.Controls.Add(this.txtRSphere);
            this.Controls.Add(this.txtLSphere);
            this.Controls.Add(this.lblRightOD);
            this.Controls.Add(this.lblLeftOS);
            this.Controls.Add(this.rbFullTimeUse);
            this.Controls.Add(this.picPupilDistance);
            this.Controls.Add(this.txtPDDist);
            this.Controls.Add(this.txtPDNear);
            this.Controls.Add(this.txtPDRght);
            this.Controls.Add(this.txtPDLeft);
            this.Controls.Add(this.lblPDDist);
            this.Controls.Add(this.lblPDNear);
            this.Controls.Add(this.lblPDRght);
            this.Controls.Add(this.lblPDLeft);
            this.Controls.Add(this.lblEyeExam);
            this.Controls.Add(this.rbDistanceOnly);
            this.Controls.Add(this.rbReadingOnly);
            this.Controls.Add(this.lblInstCount);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.txtInstructions);
            this.Controls.Add(this.lblPupilDistance);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEyeExam";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "New Eye Exam";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEyeExam_FormClosing);
            this.Load += new System.EventHandler(this.frmEyeExam_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picPupilDistance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Button btnSave;
        public System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblInstCount;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Label lblPupilDistance;
        private System.Windows.Forms.Label lblEyeExam;
        private System.Windows.Forms.Label lblPDLeft;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblPDRght;
        private System.Windows.Forms.Label lblPDNear;
        private System.Windows.Forms.Label lblPDDist;
        private System.Windows.Forms.PictureBox picPupilDistance;
        internal System.Windows.Forms.TextBox txtInstructions;
        internal System.Windows.Forms.TextBox txtPDLeft;
        internal System.Windows.Forms.TextBox txtPDRght;
        internal System.Windows.Forms.TextBox txtPDNear;
        internal System.Windows.Forms.TextBox txtPDDist;
        internal System.Windows.Forms.RadioButton rbReadingOnly;
        internal System.Windows.Forms.RadioButton rbDistanceOnly;
        internal System.Windows.Forms.RadioButton rbFullTimeUse;
        internal System.Windows.Forms.ComboBox cboLPrismV;
        internal System.Windows.Forms.ComboBox cboRPrismV;
        internal System.Windows.Forms.ComboBox cboRPrismH;
        internal System.Windows.Forms.ComboBox cboLPrismH;
        internal System.Windows.Forms.TextBox txtRReading;
        internal System.Windows.Forms.TextBox txtLReading;
        private System.Windows.Forms.Label lblReading;
        internal System.Windows.Forms.ComboBox cboRPrismVD;
        internal System.Windows.Forms.ComboBox cboLPrismVD;
        internal System.Windows.Forms.ComboBox cboLPrismHD;
        internal System.Windows.Forms.ComboBox cboRPrismHD;
        private System.Windows.Forms.Label lblPrism;
        private System.Windows.Forms.Label lblPrismVD;
        private System.Windows.Forms.Label lblPrismV;
        private System.Windows.Forms.Label lblPrismHD;
        private System.Windows.Forms.Label lblPrismH;
        private System.Windows.Forms.Label lblAxis;
        private System.Windows.Forms.Label lblCylinder;
        private System.Windows.Forms.Label lblSphere;
        internal System.Windows.Forms.TextBox txtRAxis;
        internal System.Windows.Forms.TextBox txtLAxis;
        internal System.Windows.Forms.TextBox txtRCylinder;
        internal System.Windows.Forms.TextBox txtLCylinder;
        internal System.Windows.Forms.TextBox txtRSphere;
        internal System.Windows.Forms.TextBox txtLSphere;
        private System.Windows.Forms.Label lblRightOD;
        private System.Windows.Forms.Label lblLeftOS;
        private System.Windows.Forms.Button btnHidden;
    }
}
