namespace GalvoZa.BEH.IBH.SUICIDE
{
    partial class frmSuicideInfo
    {
        /// <summary>
        /// Creates, places and wires the controls the other parts of the form use: the case and act
        /// fields at the top, the method, substance use, contributing factor and narrative tabs, the
        /// disposition and the Save / Print / Delete / Exit buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCaseNumber = new System.Windows.Forms.TextBox();
            this.cdsProvider = new ctlDataSelector();
            this.label2 = new System.Windows.Forms.Label();
            this.mdpDateOfAct = new FENLEVEL.VC.Common.CtlMaskedDatePicker();
            this.cdsCommunity = new ctlDataSelector();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cboRelationshipStatus = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cboEmploymentStatus = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cboEducation = new System.Windows.Forms.ComboBox();
            this.lblHighestGrade = new System.Windows.Forms.Label();
            this.txtEduOther = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cboSelfDestructiveAct = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cboPreviousAttempts = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cboLocationOfAct = new System.Windows.Forms.ComboBox();
            this.lblOtherLocation = new System.Windows.Forms.Label();
            this.txtActLocation = new System.Windows.Forms.TextBox();
            this.lblLethality = new System.Windows.Forms.Label();
            this.cboLethality = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cdsDisposition = new ctlDataSelector();
            this.lblOtherDisposition = new System.Windows.Forms.Label();
            this.txtDisposition2 = new System.Windows.Forms.TextBox();
            this.tabSuicide = new System.Windows.Forms.TabControl();
            this.tabMethod = new System.Windows.Forms.TabPage();
            this.tabSubstanceUse = new System.Windows.Forms.TabPage();
            this.tabContrib = new System.Windows.Forms.TabPage();
            this.tabNarrative = new System.Windows.Forms.TabPage();
            this.chkMethodGunshot = new System.Windows.Forms.CheckBox();
            this.chkMethodHanging = new System.Windows.Forms.CheckBox();
            this.chkMethodMotorVehicle = new System.Windows.Forms.CheckBox();
            this.chkMethodJumping = new System.Windows.Forms.CheckBox();
            this.chkMethodStabbing = new System.Windows.Forms.CheckBox();
            this.chkMethodCarbonMonoxide = new System.Windows.Forms.CheckBox();
            this.chkMethodOverdose = new System.Windows.Forms.CheckBox();
            this.chkMethodUnknown = new System.Windows.Forms.CheckBox();
            this.chkMethodOther = new System.Windows.Forms.CheckBox();
            this.txtMethodOther = new System.Windows.Forms.TextBox();
            this.grpOD = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.lvODUsing = new System.Windows.Forms.ListView();
            this.btnODUsingAdd = new System.Windows.Forms.Button();
            this.btnODUsingEdit = new System.Windows.Forms.Button();
            this.btnODUsingDelete = new System.Windows.Forms.Button();
            this.btnODUsingClear = new System.Windows.Forms.Button();
            this.chkSANone = new System.Windows.Forms.CheckBox();
            this.chkSAAlcoholAndDrugs = new System.Windows.Forms.CheckBox();
            this.chkSAUnknown = new System.Windows.Forms.CheckBox();
            this.grpSubstanceUse = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.lvSASubstances = new System.Windows.Forms.ListView();
            this.btnSAAdd = new System.Windows.Forms.Button();
            this.btnSAEdit = new System.Windows.Forms.Button();
            this.btnSADelete = new System.Windows.Forms.Button();
            this.btnSAClear = new System.Windows.Forms.Button();
            this.chkCFSuicideFriendOrRelative = new System.Windows.Forms.CheckBox();
            this.chkCFDeathOfFriendOrRelative = new System.Windows.Forms.CheckBox();
            this.chkCFVictimCurrent = new System.Windows.Forms.CheckBox();
            this.chkCFVictimPast = new System.Windows.Forms.CheckBox();
            this.chkCFOccEduProblem = new System.Windows.Forms.CheckBox();
            this.chkCFSubstanceAbuse = new System.Windows.Forms.CheckBox();
            this.chkCFDivorce = new System.Windows.Forms.CheckBox();
            this.chkCFFinancial = new System.Windows.Forms.CheckBox();
            this.chkCFMental = new System.Windows.Forms.CheckBox();
            this.chkCFPhysical = new System.Windows.Forms.CheckBox();
            this.chkCFLegal = new System.Windows.Forms.CheckBox();
            this.chkCFUnknown = new System.Windows.Forms.CheckBox();
            this.chkCFOther = new System.Windows.Forms.CheckBox();
            this.txtCFOther = new System.Windows.Forms.TextBox();
            this.txtNarrative = new System.Windows.Forms.TextBox();
            this.btnSpellCheckNarrative = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // groupBox1
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(404, 128);
            this.groupBox1.Text = "Case";
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtCaseNumber);
            this.groupBox1.Controls.Add(this.cdsProvider);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.mdpDateOfAct);
            this.groupBox1.Controls.Add(this.cdsCommunity);
            // label1
            this.label1.Location = new System.Drawing.Point(6, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.Text = "Local Case Number";
            // txtCaseNumber
            this.txtCaseNumber.Location = new System.Drawing.Point(128, 18);
            this.txtCaseNumber.Name = "txtCaseNumber";
            this.txtCaseNumber.Size = new System.Drawing.Size(236, 20);
            this.txtCaseNumber.TextChanged += new System.EventHandler(this.txtCaseNumber_TextChanged);
            // cdsProvider
            this.cdsProvider.Location = new System.Drawing.Point(6, 44);
            this.cdsProvider.Name = "cdsProvider";
            this.cdsProvider.Size = new System.Drawing.Size(392, 23);
            this.cdsProvider.fmtLabelText = "Provider";
            this.cdsProvider.fmtLabelWidth = 120;
            this.cdsProvider.fmtTextBoxWidth = 236;
            this.cdsProvider.optAllowTextBoxEdit = false;
            this.cdsProvider.optShowClearButton = true;
            this.cdsProvider.SelectedItemChanged += new ctlDataSelector.SelectedItemChangedEventHandler(this.cdsProvider_SelectedItemChanged);
            this.cdsProvider.TextChanged += new System.EventHandler(this.txtProvider_TextChanged);
            this.cdsProvider.Load += new System.EventHandler(this.cdsProvider_Load);
            // label2
            this.label2.Location = new System.Drawing.Point(6, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 20);
            this.label2.Text = "Date of Act";
            // mdpDateOfAct
            this.mdpDateOfAct.Location = new System.Drawing.Point(128, 70);
            this.mdpDateOfAct.Name = "mdpDateOfAct";
            this.mdpDateOfAct.Size = new System.Drawing.Size(168, 24);
            this.mdpDateOfAct.ShowClearButton = true;
            this.mdpDateOfAct.DateValueChanged += new FENLEVEL.VC.Common.CtlMaskedDatePicker.DateValueChangedEventHandler(this.mdpDateOfAct_DateValueChanged);
            this.mdpDateOfAct.Leave += new System.EventHandler(this.mdpDateOfAct_Leave);
            // cdsCommunity
            this.cdsCommunity.Location = new System.Drawing.Point(6, 98);
            this.cdsCommunity.Name = "cdsCommunity";
            this.cdsCommunity.Size = new System.Drawing.Size(392, 23);
            this.cdsCommunity.fmtLabelText = "Community of Act";
            this.cdsCommunity.fmtLabelWidth = 120;
            this.cdsCommunity.fmtTextBoxWidth = 236;
            this.cdsCommunity.optAllowTextBoxEdit = false;
            this.cdsCommunity.optShowClearButton = true;
            this.cdsCommunity.SelectedItemChanged += new ctlDataSelector.SelectedItemChangedEventHandler(this.cdsCommunity_SelectedItemChanged);
            this.cdsCommunity.TextChanged += new System.EventHandler(this.txtCommunity_TextChanged);
            // groupBox5
            this.groupBox5.Location = new System.Drawing.Point(420, 8);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(392, 128);
            this.groupBox5.Text = "Patient";
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.cboRelationshipStatus);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.cboEmploymentStatus);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.cboEducation);
            this.groupBox5.Controls.Add(this.lblHighestGrade);
            this.groupBox5.Controls.Add(this.txtEduOther);
            // label5
            this.label5.Location = new System.Drawing.Point(6, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(130, 20);
            this.label5.Text = "Relationship Status";
            // cboRelationshipStatus
            this.cboRelationshipStatus.Location = new System.Drawing.Point(140, 18);
            this.cboRelationshipStatus.Name = "cboRelationshipStatus";
            this.cboRelationshipStatus.Size = new System.Drawing.Size(240, 21);
            this.cboRelationshipStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRelationshipStatus.SelectedIndexChanged += new System.EventHandler(this.cboRelationshipStatus_SelectedIndexChanged);
            // label9
            this.label9.Location = new System.Drawing.Point(6, 46);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(130, 20);
            this.label9.Text = "Employment Status";
            // cboEmploymentStatus
            this.cboEmploymentStatus.Location = new System.Drawing.Point(140, 44);
            this.cboEmploymentStatus.Name = "cboEmploymentStatus";
            this.cboEmploymentStatus.Size = new System.Drawing.Size(240, 21);
            this.cboEmploymentStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEmploymentStatus.SelectedIndexChanged += new System.EventHandler(this.cboEmploymentStatus_SelectedIndexChanged);
            // label8
            this.label8.Location = new System.Drawing.Point(6, 72);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(130, 20);
            this.label8.Text = "Education";
            // cboEducation
            this.cboEducation.Location = new System.Drawing.Point(140, 70);
            this.cboEducation.Name = "cboEducation";
            this.cboEducation.Size = new System.Drawing.Size(240, 21);
            this.cboEducation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEducation.SelectedIndexChanged += new System.EventHandler(this.cboEducation_SelectedIndexChanged);
            // lblHighestGrade
            this.lblHighestGrade.Location = new System.Drawing.Point(6, 98);
            this.lblHighestGrade.Name = "lblHighestGrade";
            this.lblHighestGrade.Size = new System.Drawing.Size(160, 20);
            this.lblHighestGrade.Text = "Highest Grade Completed";
            this.lblHighestGrade.Visible = false;
            // txtEduOther
            this.txtEduOther.Location = new System.Drawing.Point(170, 96);
            this.txtEduOther.Name = "txtEduOther";
            this.txtEduOther.Size = new System.Drawing.Size(40, 20);
            this.txtEduOther.Visible = false;
            this.txtEduOther.Enabled = false;
            this.txtEduOther.ReadOnly = true;
            this.txtEduOther.TextChanged += new System.EventHandler(this.txtEduOther_TextChanged);
            // groupBox3
            this.groupBox3.Location = new System.Drawing.Point(8, 140);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(404, 154);
            this.groupBox3.Text = "Self-Destructive Act";
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.cboSelfDestructiveAct);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.cboPreviousAttempts);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.cboLocationOfAct);
            this.groupBox3.Controls.Add(this.lblOtherLocation);
            this.groupBox3.Controls.Add(this.txtActLocation);
            this.groupBox3.Controls.Add(this.lblLethality);
            this.groupBox3.Controls.Add(this.cboLethality);
            // label10
            this.label10.Location = new System.Drawing.Point(6, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(120, 20);
            this.label10.Text = "Act";
            // cboSelfDestructiveAct
            this.cboSelfDestructiveAct.Location = new System.Drawing.Point(128, 18);
            this.cboSelfDestructiveAct.Name = "cboSelfDestructiveAct";
            this.cboSelfDestructiveAct.Size = new System.Drawing.Size(264, 21);
            this.cboSelfDestructiveAct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSelfDestructiveAct.SelectedIndexChanged += new System.EventHandler(this.cboSelfDestructiveAct_SelectedIndexChanged);
            // label11
            this.label11.Location = new System.Drawing.Point(6, 46);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(120, 20);
            this.label11.Text = "Previous Attempts";
            // cboPreviousAttempts
            this.cboPreviousAttempts.Location = new System.Drawing.Point(128, 44);
            this.cboPreviousAttempts.Name = "cboPreviousAttempts";
            this.cboPreviousAttempts.Size = new System.Drawing.Size(264, 21);
            this.cboPreviousAttempts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPreviousAttempts.SelectedIndexChanged += new System.EventHandler(this.cboPreviousAttempts_SelectedIndexChanged);
            // label13
            this.label13.Location = new System.Drawing.Point(6, 72);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(120, 20);
            this.label13.Text = "Location of Act";
            // cboLocationOfAct
            this.cboLocationOfAct.Location = new System.Drawing.Point(128, 70);
            this.cboLocationOfAct.Name = "cboLocationOfAct";
            this.cboLocationOfAct.Size = new System.Drawing.Size(264, 21);
            this.cboLocationOfAct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLocationOfAct.SelectedIndexChanged += new System.EventHandler(this.cboLocationOfAct_SelectedIndexChanged);
            // lblOtherLocation
            this.lblOtherLocation.Location = new System.Drawing.Point(6, 98);
            this.lblOtherLocation.Name = "lblOtherLocation";
            this.lblOtherLocation.Size = new System.Drawing.Size(120, 20);
            this.lblOtherLocation.Text = "Other Location";
            this.lblOtherLocation.Visible = false;
            // txtActLocation
            this.txtActLocation.Location = new System.Drawing.Point(128, 96);
            this.txtActLocation.Name = "txtActLocation";
            this.txtActLocation.Size = new System.Drawing.Size(264, 20);
            this.txtActLocation.Visible = false;
            this.txtActLocation.Enabled = false;
            this.txtActLocation.ReadOnly = true;
            this.txtActLocation.TextChanged += new System.EventHandler(this.txtActLocation_TextChanged);
            // lblLethality
            this.lblLethality.Location = new System.Drawing.Point(6, 124);
            this.lblLethality.Name = "lblLethality";
            this.lblLethality.Size = new System.Drawing.Size(120, 20);
            this.lblLethality.Text = "Lethality";
            // cboLethality
            this.cboLethality.Location = new System.Drawing.Point(128, 122);
            this.cboLethality.Name = "cboLethality";
            this.cboLethality.Size = new System.Drawing.Size(264, 21);
            this.cboLethality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLethality.SelectedIndexChanged += new System.EventHandler(this.cboPreviousAttempts_SelectedIndexChanged);
            // groupBox2
            this.groupBox2.Location = new System.Drawing.Point(420, 140);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(392, 154);
            this.groupBox2.Text = "Disposition";
            this.groupBox2.Controls.Add(this.cdsDisposition);
            this.groupBox2.Controls.Add(this.lblOtherDisposition);
            this.groupBox2.Controls.Add(this.txtDisposition2);
            // cdsDisposition
            this.cdsDisposition.Location = new System.Drawing.Point(6, 20);
            this.cdsDisposition.Name = "cdsDisposition";
            this.cdsDisposition.Size = new System.Drawing.Size(392, 23);
            this.cdsDisposition.fmtLabelText = "Disposition";
            this.cdsDisposition.fmtLabelWidth = 120;
            this.cdsDisposition.fmtTextBoxWidth = 236;
            this.cdsDisposition.optAllowTextBoxEdit = false;
            this.cdsDisposition.optShowClearButton = true;
            this.cdsDisposition.SelectedItemChanged += new ctlDataSelector.SelectedItemChangedEventHandler(this.cdsDisposition_SelectedItemChanged);
            this.cdsDisposition.TextChanged += new System.EventHandler(this.txtDisposition_TextChanged);
            // lblOtherDisposition
            this.lblOtherDisposition.Location = new System.Drawing.Point(6, 48);
            this.lblOtherDisposition.Name = "lblOtherDisposition";
            this.lblOtherDisposition.Size = new System.Drawing.Size(120, 20);
            this.lblOtherDisposition.Text = "Other Disposition";
            this.lblOtherDisposition.Visible = false;
            // txtDisposition2
            this.txtDisposition2.Location = new System.Drawing.Point(128, 46);
            this.txtDisposition2.Name = "txtDisposition2";
            this.txtDisposition2.Size = new System.Drawing.Size(256, 20);
            this.txtDisposition2.Visible = false;
            this.txtDisposition2.Enabled = false;
            this.txtDisposition2.ReadOnly = true;
            this.txtDisposition2.TextChanged += new System.EventHandler(this.txtDisposition2_TextChanged);
            this.txtDisposition2.Leave += new System.EventHandler(this.txtDisposition2_Leave);
            // tabSuicide
            this.tabSuicide.Location = new System.Drawing.Point(8, 300);
            this.tabSuicide.Name = "tabSuicide";
            this.tabSuicide.Size = new System.Drawing.Size(804, 290);
            this.tabSuicide.Controls.Add(this.tabMethod);
            this.tabSuicide.Controls.Add(this.tabSubstanceUse);
            this.tabSuicide.Controls.Add(this.tabContrib);
            this.tabSuicide.Controls.Add(this.tabNarrative);
            this.tabSuicide.SelectedIndexChanged += new System.EventHandler(this.tabSuicide_SelectedIndexChanged);
            // tabMethod
            this.tabMethod.Location = new System.Drawing.Point(4, 22);
            this.tabMethod.Name = "tabMethod";
            this.tabMethod.Size = new System.Drawing.Size(796, 264);
            this.tabMethod.Text = "Method";
            // tabSubstanceUse
            this.tabSubstanceUse.Location = new System.Drawing.Point(4, 22);
            this.tabSubstanceUse.Name = "tabSubstanceUse";
            this.tabSubstanceUse.Size = new System.Drawing.Size(796, 264);
            this.tabSubstanceUse.Text = "Substance Use";
            // tabContrib
            this.tabContrib.Location = new System.Drawing.Point(4, 22);
            this.tabContrib.Name = "tabContrib";
            this.tabContrib.Size = new System.Drawing.Size(796, 264);
            this.tabContrib.Text = "Contributing Factors";
            // tabNarrative
            this.tabNarrative.Location = new System.Drawing.Point(4, 22);
            this.tabNarrative.Name = "tabNarrative";
            this.tabNarrative.Size = new System.Drawing.Size(796, 264);
            this.tabNarrative.Text = "Narrative";
            this.tabMethod.Controls.Add(this.chkMethodGunshot);
            this.tabMethod.Controls.Add(this.chkMethodHanging);
            this.tabMethod.Controls.Add(this.chkMethodMotorVehicle);
            this.tabMethod.Controls.Add(this.chkMethodJumping);
            this.tabMethod.Controls.Add(this.chkMethodStabbing);
            this.tabMethod.Controls.Add(this.chkMethodCarbonMonoxide);
            this.tabMethod.Controls.Add(this.chkMethodOverdose);
            this.tabMethod.Controls.Add(this.chkMethodUnknown);
            this.tabMethod.Controls.Add(this.chkMethodOther);
            this.tabMethod.Controls.Add(this.txtMethodOther);
            this.tabMethod.Controls.Add(this.grpOD);
            // chkMethodGunshot
            this.chkMethodGunshot.Location = new System.Drawing.Point(8, 8);
            this.chkMethodGunshot.Name = "chkMethodGunshot";
            this.chkMethodGunshot.Size = new System.Drawing.Size(160, 22);
            this.chkMethodGunshot.Text = "Gunshot";
            this.chkMethodGunshot.CheckedChanged += new System.EventHandler(this.chkMethodGunshot_CheckedChanged);
            // chkMethodHanging
            this.chkMethodHanging.Location = new System.Drawing.Point(8, 34);
            this.chkMethodHanging.Name = "chkMethodHanging";
            this.chkMethodHanging.Size = new System.Drawing.Size(160, 22);
            this.chkMethodHanging.Text = "Hanging";
            this.chkMethodHanging.CheckedChanged += new System.EventHandler(this.chkMethodHanging_CheckedChanged);
            // chkMethodMotorVehicle
            this.chkMethodMotorVehicle.Location = new System.Drawing.Point(8, 60);
            this.chkMethodMotorVehicle.Name = "chkMethodMotorVehicle";
            this.chkMethodMotorVehicle.Size = new System.Drawing.Size(160, 22);
            this.chkMethodMotorVehicle.Text = "Motor Vehicle";
            this.chkMethodMotorVehicle.CheckedChanged += new System.EventHandler(this.chkMethodMotorVehicle_CheckedChanged);
            // chkMethodJumping
            this.chkMethodJumping.Location = new System.Drawing.Point(8, 86);
            this.chkMethodJumping.Name = "chkMethodJumping";
            this.chkMethodJumping.Size = new System.Drawing.Size(160, 22);
            this.chkMethodJumping.Text = "Jumping";
            this.chkMethodJumping.CheckedChanged += new System.EventHandler(this.chkMethodJumping_CheckedChanged);
            // chkMethodStabbing
            this.chkMethodStabbing.Location = new System.Drawing.Point(8, 112);
            this.chkMethodStabbing.Name = "chkMethodStabbing";
            this.chkMethodStabbing.Size = new System.Drawing.Size(160, 22);
            this.chkMethodStabbing.Text = "Stabbing/Laceration";
            this.chkMethodStabbing.CheckedChanged += new System.EventHandler(this.chkMethodStabbing_CheckedChanged);
            // chkMethodCarbonMonoxide
            this.chkMethodCarbonMonoxide.Location = new System.Drawing.Point(8, 138);
            this.chkMethodCarbonMonoxide.Name = "chkMethodCarbonMonoxide";
            this.chkMethodCarbonMonoxide.Size = new System.Drawing.Size(160, 22);
            this.chkMethodCarbonMonoxide.Text = "Carbon Monoxide";
            this.chkMethodCarbonMonoxide.CheckedChanged += new System.EventHandler(this.chkMethodCarbonMonoxide_CheckedChanged);
            // chkMethodOverdose
            this.chkMethodOverdose.Location = new System.Drawing.Point(8, 164);
            this.chkMethodOverdose.Name = "chkMethodOverdose";
            this.chkMethodOverdose.Size = new System.Drawing.Size(160, 22);
            this.chkMethodOverdose.Text = "Overdose";
            this.chkMethodOverdose.CheckedChanged += new System.EventHandler(this.chkMethodOverdose_CheckedChanged);
            // chkMethodUnknown
            this.chkMethodUnknown.Location = new System.Drawing.Point(8, 190);
            this.chkMethodUnknown.Name = "chkMethodUnknown";
            this.chkMethodUnknown.Size = new System.Drawing.Size(160, 22);
            this.chkMethodUnknown.Text = "Unknown";
            this.chkMethodUnknown.CheckedChanged += new System.EventHandler(this.chkMethodUnknown_CheckedChanged);
            // chkMethodOther
            this.chkMethodOther.Location = new System.Drawing.Point(8, 216);
            this.chkMethodOther.Name = "chkMethodOther";
            this.chkMethodOther.Size = new System.Drawing.Size(160, 22);
            this.chkMethodOther.Text = "Other";
            this.chkMethodOther.CheckedChanged += new System.EventHandler(this.chkMethodOther_CheckedChanged);
            // txtMethodOther
            this.txtMethodOther.Location = new System.Drawing.Point(170, 216);
            this.txtMethodOther.Name = "txtMethodOther";
            this.txtMethodOther.Size = new System.Drawing.Size(220, 20);
            this.txtMethodOther.Visible = false;
            this.txtMethodOther.Enabled = false;
            this.txtMethodOther.ReadOnly = true;
            this.txtMethodOther.TextChanged += new System.EventHandler(this.txtMethodOther_TextChanged);
            this.txtMethodOther.Leave += new System.EventHandler(this.txtMethodOther_Leave);
            // grpOD
            this.grpOD.Location = new System.Drawing.Point(400, 8);
            this.grpOD.Name = "grpOD";
            this.grpOD.Size = new System.Drawing.Size(388, 246);
            this.grpOD.Text = "Overdosed Using";
            this.grpOD.Visible = false;
            this.grpOD.Enabled = false;
            this.grpOD.Controls.Add(this.label14);
            this.grpOD.Controls.Add(this.lvODUsing);
            this.grpOD.Controls.Add(this.btnODUsingAdd);
            this.grpOD.Controls.Add(this.btnODUsingEdit);
            this.grpOD.Controls.Add(this.btnODUsingDelete);
            this.grpOD.Controls.Add(this.btnODUsingClear);
            // label14
            this.label14.Location = new System.Drawing.Point(8, 18);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(370, 18);
            this.label14.Text = "Substances (OTHER entries carry their own text)";
            // lvODUsing
            this.lvODUsing.Location = new System.Drawing.Point(8, 38);
            this.lvODUsing.Name = "lvODUsing";
            this.lvODUsing.Size = new System.Drawing.Size(290, 200);
            this.lvODUsing.FullRowSelect = true;
            this.lvODUsing.HideSelection = false;
            this.lvODUsing.View = System.Windows.Forms.View.Details;
            this.lvODUsing.SelectedIndexChanged += new System.EventHandler(this.lvODUsing_SelectedIndexChanged);
            // btnODUsingAdd
            this.btnODUsingAdd.Location = new System.Drawing.Point(304, 38);
            this.btnODUsingAdd.Name = "btnODUsingAdd";
            this.btnODUsingAdd.Size = new System.Drawing.Size(76, 28);
            this.btnODUsingAdd.Text = "&Add";
            this.btnODUsingAdd.Click += new System.EventHandler(this.btnODUsingAdd_Click);
            // btnODUsingEdit
            this.btnODUsingEdit.Location = new System.Drawing.Point(304, 72);
            this.btnODUsingEdit.Name = "btnODUsingEdit";
            this.btnODUsingEdit.Size = new System.Drawing.Size(76, 28);
            this.btnODUsingEdit.Text = "&Edit";
            this.btnODUsingEdit.Enabled = false;
            this.btnODUsingEdit.Click += new System.EventHandler(this.btnODUsingEdit_Click);
            // btnODUsingDelete
            this.btnODUsingDelete.Location = new System.Drawing.Point(304, 106);
            this.btnODUsingDelete.Name = "btnODUsingDelete";
            this.btnODUsingDelete.Size = new System.Drawing.Size(76, 28);
            this.btnODUsingDelete.Text = "&Delete";
            this.btnODUsingDelete.Enabled = false;
            this.btnODUsingDelete.Click += new System.EventHandler(this.btnODUsingDelete_Click);
            // btnODUsingClear
            this.btnODUsingClear.Location = new System.Drawing.Point(304, 140);
            this.btnODUsingClear.Name = "btnODUsingClear";
            this.btnODUsingClear.Size = new System.Drawing.Size(76, 28);
            this.btnODUsingClear.Text = "C&lear";
            this.btnODUsingClear.Click += new System.EventHandler(this.btnODUsingClear_Click);
            this.tabSubstanceUse.Controls.Add(this.chkSANone);
            this.tabSubstanceUse.Controls.Add(this.chkSAAlcoholAndDrugs);
            this.tabSubstanceUse.Controls.Add(this.chkSAUnknown);
            this.tabSubstanceUse.Controls.Add(this.grpSubstanceUse);
            // chkSANone
            this.chkSANone.Location = new System.Drawing.Point(8, 8);
            this.chkSANone.Name = "chkSANone";
            this.chkSANone.Size = new System.Drawing.Size(200, 22);
            this.chkSANone.Text = "None";
            this.chkSANone.CheckedChanged += new System.EventHandler(this.chkSANone_CheckedChanged);
            // chkSAAlcoholAndDrugs
            this.chkSAAlcoholAndDrugs.Location = new System.Drawing.Point(8, 34);
            this.chkSAAlcoholAndDrugs.Name = "chkSAAlcoholAndDrugs";
            this.chkSAAlcoholAndDrugs.Size = new System.Drawing.Size(200, 22);
            this.chkSAAlcoholAndDrugs.Text = "Alcohol and Other Drugs";
            this.chkSAAlcoholAndDrugs.CheckedChanged += new System.EventHandler(this.chkSAAlcoholAndDrugs_CheckedChanged);
            // chkSAUnknown
            this.chkSAUnknown.Location = new System.Drawing.Point(8, 60);
            this.chkSAUnknown.Name = "chkSAUnknown";
            this.chkSAUnknown.Size = new System.Drawing.Size(200, 22);
            this.chkSAUnknown.Text = "Unknown";
            this.chkSAUnknown.CheckedChanged += new System.EventHandler(this.chkSAUnknown_CheckedChanged);
            // grpSubstanceUse
            this.grpSubstanceUse.Location = new System.Drawing.Point(400, 8);
            this.grpSubstanceUse.Name = "grpSubstanceUse";
            this.grpSubstanceUse.Size = new System.Drawing.Size(388, 246);
            this.grpSubstanceUse.Text = "Substances Used";
            this.grpSubstanceUse.Visible = false;
            this.grpSubstanceUse.Enabled = false;
            this.grpSubstanceUse.Controls.Add(this.label15);
            this.grpSubstanceUse.Controls.Add(this.lvSASubstances);
            this.grpSubstanceUse.Controls.Add(this.btnSAAdd);
            this.grpSubstanceUse.Controls.Add(this.btnSAEdit);
            this.grpSubstanceUse.Controls.Add(this.btnSADelete);
            this.grpSubstanceUse.Controls.Add(this.btnSAClear);
            // label15
            this.label15.Location = new System.Drawing.Point(8, 18);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(370, 18);
            this.label15.Text = "Substances (OTHER entries carry their own text)";
            // lvSASubstances
            this.lvSASubstances.Location = new System.Drawing.Point(8, 38);
            this.lvSASubstances.Name = "lvSASubstances";
            this.lvSASubstances.Size = new System.Drawing.Size(290, 200);
            this.lvSASubstances.FullRowSelect = true;
            this.lvSASubstances.HideSelection = false;
            this.lvSASubstances.View = System.Windows.Forms.View.Details;
            this.lvSASubstances.SelectedIndexChanged += new System.EventHandler(this.lvSASubstances_SelectedIndexChanged);
            // btnSAAdd
            this.btnSAAdd.Location = new System.Drawing.Point(304, 38);
            this.btnSAAdd.Name = "btnSAAdd";
            this.btnSAAdd.Size = new System.Drawing.Size(76, 28);
            this.btnSAAdd.Text = "&Add";
            this.btnSAAdd.Click += new System.EventHandler(this.btnSAAdd_Click);
            // btnSAEdit
            this.btnSAEdit.Location = new System.Drawing.Point(304, 72);
            this.btnSAEdit.Name = "btnSAEdit";
            this.btnSAEdit.Size = new System.Drawing.Size(76, 28);
            this.btnSAEdit.Text = "&Edit";
            this.btnSAEdit.Enabled = false;
            this.btnSAEdit.Click += new System.EventHandler(this.btnSAEdit_Click);
            // btnSADelete
            this.btnSADelete.Location = new System.Drawing.Point(304, 106);
            this.btnSADelete.Name = "btnSADelete";
            this.btnSADelete.Size = new System.Drawing.Size(76, 28);
            this.btnSADelete.Text = "&Delete";
            this.btnSADelete.Enabled = false;
            this.btnSADelete.Click += new System.EventHandler(this.btnSADelete_Click);
            // btnSAClear
            this.btnSAClear.Location = new System.Drawing.Point(304, 140);
            this.btnSAClear.Name = "btnSAClear";
            this.btnSAClear.Size = new System.Drawing.Size(76, 28);
            this.btnSAClear.Text = "C&lear";
            this.btnSAClear.Click += new System.EventHandler(this.btnSAClear_Click);
            this.tabContrib.Controls.Add(this.chkCFSuicideFriendOrRelative);
            this.tabContrib.Controls.Add(this.chkCFDeathOfFriendOrRelative);
            this.tabContrib.Controls.Add(this.chkCFVictimCurrent);
            this.tabContrib.Controls.Add(this.chkCFVictimPast);
            this.tabContrib.Controls.Add(this.chkCFOccEduProblem);
            this.tabContrib.Controls.Add(this.chkCFSubstanceAbuse);
            this.tabContrib.Controls.Add(this.chkCFDivorce);
            this.tabContrib.Controls.Add(this.chkCFFinancial);
            this.tabContrib.Controls.Add(this.chkCFMental);
            this.tabContrib.Controls.Add(this.chkCFPhysical);
            this.tabContrib.Controls.Add(this.chkCFLegal);
            this.tabContrib.Controls.Add(this.chkCFUnknown);
            this.tabContrib.Controls.Add(this.chkCFOther);
            this.tabContrib.Controls.Add(this.txtCFOther);
            // chkCFSuicideFriendOrRelative
            this.chkCFSuicideFriendOrRelative.Location = new System.Drawing.Point(8, 8);
            this.chkCFSuicideFriendOrRelative.Name = "chkCFSuicideFriendOrRelative";
            this.chkCFSuicideFriendOrRelative.Size = new System.Drawing.Size(260, 24);
            this.chkCFSuicideFriendOrRelative.Text = "Suicide of Friend or Relative";
            this.chkCFSuicideFriendOrRelative.CheckedChanged += new System.EventHandler(this.chkCFSuicideFriendOrRelative_CheckedChanged);
            // chkCFDeathOfFriendOrRelative
            this.chkCFDeathOfFriendOrRelative.Location = new System.Drawing.Point(8, 38);
            this.chkCFDeathOfFriendOrRelative.Name = "chkCFDeathOfFriendOrRelative";
            this.chkCFDeathOfFriendOrRelative.Size = new System.Drawing.Size(260, 24);
            this.chkCFDeathOfFriendOrRelative.Text = "Death of Friend or Relative";
            this.chkCFDeathOfFriendOrRelative.CheckedChanged += new System.EventHandler(this.chkCFDeathOfFriendOrRelative_CheckedChanged);
            // chkCFVictimCurrent
            this.chkCFVictimCurrent.Location = new System.Drawing.Point(8, 68);
            this.chkCFVictimCurrent.Name = "chkCFVictimCurrent";
            this.chkCFVictimCurrent.Size = new System.Drawing.Size(260, 24);
            this.chkCFVictimCurrent.Text = "Victim of Abuse (Current)";
            this.chkCFVictimCurrent.CheckedChanged += new System.EventHandler(this.chkCFVictimCurrent_CheckedChanged);
            // chkCFVictimPast
            this.chkCFVictimPast.Location = new System.Drawing.Point(8, 98);
            this.chkCFVictimPast.Name = "chkCFVictimPast";
            this.chkCFVictimPast.Size = new System.Drawing.Size(260, 24);
            this.chkCFVictimPast.Text = "Victim of Abuse (Past)";
            this.chkCFVictimPast.CheckedChanged += new System.EventHandler(this.chkCFVictimPast_CheckedChanged);
            // chkCFOccEduProblem
            this.chkCFOccEduProblem.Location = new System.Drawing.Point(8, 128);
            this.chkCFOccEduProblem.Name = "chkCFOccEduProblem";
            this.chkCFOccEduProblem.Size = new System.Drawing.Size(260, 24);
            this.chkCFOccEduProblem.Text = "Occupational/Educational Problem";
            this.chkCFOccEduProblem.CheckedChanged += new System.EventHandler(this.chkCFOccEduProblem_CheckedChanged);
            // chkCFSubstanceAbuse
            this.chkCFSubstanceAbuse.Location = new System.Drawing.Point(8, 158);
            this.chkCFSubstanceAbuse.Name = "chkCFSubstanceAbuse";
            this.chkCFSubstanceAbuse.Size = new System.Drawing.Size(260, 24);
            this.chkCFSubstanceAbuse.Text = "History of Substance Abuse";
            this.chkCFSubstanceAbuse.CheckedChanged += new System.EventHandler(this.chkCFSubstanceAbuse_CheckedChanged);
            // chkCFDivorce
            this.chkCFDivorce.Location = new System.Drawing.Point(8, 188);
            this.chkCFDivorce.Name = "chkCFDivorce";
            this.chkCFDivorce.Size = new System.Drawing.Size(260, 24);
            this.chkCFDivorce.Text = "Divorce/Separation/Breakup";
            this.chkCFDivorce.CheckedChanged += new System.EventHandler(this.chkCFDivorce_CheckedChanged);
            // chkCFFinancial
            this.chkCFFinancial.Location = new System.Drawing.Point(398, 8);
            this.chkCFFinancial.Name = "chkCFFinancial";
            this.chkCFFinancial.Size = new System.Drawing.Size(260, 24);
            this.chkCFFinancial.Text = "Financial Stress";
            this.chkCFFinancial.CheckedChanged += new System.EventHandler(this.chkCFFinancial_CheckedChanged);
            // chkCFMental
            this.chkCFMental.Location = new System.Drawing.Point(398, 38);
            this.chkCFMental.Name = "chkCFMental";
            this.chkCFMental.Size = new System.Drawing.Size(260, 24);
            this.chkCFMental.Text = "History of Mental Illness";
            this.chkCFMental.CheckedChanged += new System.EventHandler(this.chkCFMental_CheckedChanged);
            // chkCFPhysical
            this.chkCFPhysical.Location = new System.Drawing.Point(398, 68);
            this.chkCFPhysical.Name = "chkCFPhysical";
            this.chkCFPhysical.Size = new System.Drawing.Size(260, 24);
            this.chkCFPhysical.Text = "History of Physical Illness";
            this.chkCFPhysical.CheckedChanged += new System.EventHandler(this.chkCFPhysical_CheckedChanged);
            // chkCFLegal
            this.chkCFLegal.Location = new System.Drawing.Point(398, 98);
            this.chkCFLegal.Name = "chkCFLegal";
            this.chkCFLegal.Size = new System.Drawing.Size(260, 24);
            this.chkCFLegal.Text = "Legal";
            this.chkCFLegal.CheckedChanged += new System.EventHandler(this.chkCFLegal_CheckedChanged);
            // chkCFUnknown
            this.chkCFUnknown.Location = new System.Drawing.Point(398, 128);
            this.chkCFUnknown.Name = "chkCFUnknown";
            this.chkCFUnknown.Size = new System.Drawing.Size(260, 24);
            this.chkCFUnknown.Text = "Unknown";
            this.chkCFUnknown.CheckedChanged += new System.EventHandler(this.chkCFUnknown_CheckedChanged);
            // chkCFOther
            this.chkCFOther.Location = new System.Drawing.Point(398, 158);
            this.chkCFOther.Name = "chkCFOther";
            this.chkCFOther.Size = new System.Drawing.Size(260, 24);
            this.chkCFOther.Text = "Other";
            this.chkCFOther.CheckedChanged += new System.EventHandler(this.chkCFOther_CheckedChanged);
            // txtCFOther
            this.txtCFOther.Location = new System.Drawing.Point(662, 158);
            this.txtCFOther.Name = "txtCFOther";
            this.txtCFOther.Size = new System.Drawing.Size(120, 20);
            this.txtCFOther.Visible = false;
            this.txtCFOther.Enabled = false;
            this.txtCFOther.ReadOnly = true;
            this.txtCFOther.TextChanged += new System.EventHandler(this.txtCFOther_TextChanged);
            this.txtCFOther.Leave += new System.EventHandler(this.txtCFOther_Leave);
            this.tabNarrative.Controls.Add(this.txtNarrative);
            this.tabNarrative.Controls.Add(this.btnSpellCheckNarrative);
            // txtNarrative
            this.txtNarrative.Location = new System.Drawing.Point(8, 8);
            this.txtNarrative.Name = "txtNarrative";
            this.txtNarrative.Size = new System.Drawing.Size(780, 212);
            this.txtNarrative.Multiline = true;
            this.txtNarrative.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNarrative.TextChanged += new System.EventHandler(this.txtNarrative_TextChanged);
            // btnSpellCheckNarrative
            this.btnSpellCheckNarrative.Location = new System.Drawing.Point(8, 226);
            this.btnSpellCheckNarrative.Name = "btnSpellCheckNarrative";
            this.btnSpellCheckNarrative.Size = new System.Drawing.Size(110, 28);
            this.btnSpellCheckNarrative.Text = "Spell &Check";
            this.btnSpellCheckNarrative.Click += new System.EventHandler(this.btnSpellCheckNarrative_Click);
            // btnSave
            this.btnSave.Location = new System.Drawing.Point(412, 596);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 30);
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // btnPrint
            this.btnPrint.Location = new System.Drawing.Point(512, 596);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(90, 30);
            this.btnPrint.Text = "&Print";
            this.btnPrint.Enabled = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // btnDelete
            this.btnDelete.Location = new System.Drawing.Point(612, 596);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 30);
            this.btnDelete.Text = "De&lete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // btnExit
            this.btnExit.Location = new System.Drawing.Point(712, 596);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 30);
            this.btnExit.Text = "E&xit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // frmSuicideInfo
            this.ClientSize = new System.Drawing.Size(820, 680);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.tabSuicide);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSuicideInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Suicide Reporting Form";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSuicideInfo_Closing);
            this.ResumeLayout(false);
        }
    }
}
