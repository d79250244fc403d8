/*
 * A composite input control places a caption label, a text box and a "..." button side by side;
 * clicking the button opens a modal frmMChooser in one of three modes, chosen by whichever
 * constructor or data property last set ControlMode. When the dialog closes, its clear, cancel or
 * selection result is copied into the public ret fields, the last chosen description is shown in
 * the text box, and SelectedItemChanged is raised after a clear or a non-empty selection. The
 * formatting properties push colours, fonts and widths into the child controls, and most of them
 * re-lay the children out from the left. Constructors, handlers and helper methods catch their own
 * exceptions and report them through Utility.ShowError instead of throwing to the caller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH.MDAO.FORMS
{
    /// <summary>
    /// Each constructor and each data property stores the chooser data and the mode string
    /// together, then calls InitControl, so the mode and its data always change as a pair.
    /// </summary>
    public class ctlDataSelector : UserControl
    {
        /// <summary>
        /// Used as the prefix of every error message and also as the control's Name in
        /// InitializeComponent.
        /// </summary>
        private const String ModuleName = "ctlDataSelector";
        #region  Event Declarations
        /// <summary>
        /// Has the standard EventHandler shape and is used both by SelectedItemChanged and by the
        /// add and remove helper methods.
        /// </summary>
        public delegate void SelectedItemChangedEventHandler(object sender, System.EventArgs e);
        #endregion

        #region  Private Class Globals 
        private System.Windows.Forms.Label lblLabel;
        private System.Windows.Forms.TextBox txtTextBox;
        private System.Windows.Forms.Button btnSelectButton;
        private System.ComponentModel.Container components;
        /// <summary>
        /// One Font instance per control, which three of the constructors assign to the button,
        /// text box and label, replacing the fonts set by the designer code.
        /// </summary>
        private Font DefaultControlFont = new Font("MS Sans Serif", 10.0f, FontStyle.Regular);
        /// <summary>
        /// Copied to the chooser's MRULookupMode each time a dialog is opened.
        /// </summary>
        private MRUFunctions.MRULookupType mrulookuptype = MRUFunctions.MRULookupType.Patients;
        /// <summary>
        /// Holds "GENERIC", "PREDEFINED" or "DATALIST" in upper case; it stays null after the
        /// parameterless constructor until one of the three data properties is assigned.
        /// </summary>
        private String ControlMode; // Can be: Predefined, Generic, DataList
        private MDAOFunctions.ChooserDataType datatype;
        private frmMChooser.DataList_Structure datalist;
        private frmMChooser.frmMChooserGenericChooserProperties_Structure genericchooserinfo;
        private Color textboxforecolor = Color.Blue;
        private Color labelforecolor = Color.Firebrick;
        private Color buttonforecolor = Color.Black;
        private Font textboxfont;
        private Font labelfont;
        private Font buttonfont;
        private int labelwidth = 100;
        private int textboxwidth = 175;
        private String labeltext;
        private String chooserformcaption;
        private String chooserdatatypecaption;
        private String chooserfiltercaption;
        private Boolean allowtextboxedit;
        private Boolean allowmultiselect;
        private Boolean showclearbutton = true;
        /// <summary>
        /// Passed unchanged to each chooser as MRUPersonOrUserIEN and stays null unless that
        /// property is set.
        /// </summary>
        private String mruien;

        /// <summary>
        /// Backs the Text override and is kept apart from the text box's own contents.
        /// </summary>
        private String text = "";
        #endregion

        #region  Public Variables 
        /// <summary>
        /// Filled from the chooser's SelectedCodes, SelectedIENs and SelectedItems after a
        /// selection, and reset to null by Clear, by InitControl and at the start of every button
        /// click.
        /// </summary>
        public String[] retCODEs;
        public String[] retIENs;
        public String[] retDESCRIPTIONs;
        /// <summary>
        /// Both flags are reset to false at each button click, and a dialog result sets at most one
        /// of them.
        /// </summary>
        public Boolean retCleared;
        public Boolean retCancelled;
        #endregion

        #region  Public Constructors 
        // Simple Interface Constructor
        public ctlDataSelector()
        {
            try
            { 
                InitializeComponent();
                // The button font is set through its property so that buttonfont tracks it, while
                // the text box and label are set directly, so fmtTextBoxFont and fmtLabelFont
                // return null until they are assigned.
                fmtButtonFont = DefaultControlFont;
                txtTextBox.Font = DefaultControlFont;
                lblLabel.Font = DefaultControlFont;
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": ctlDataSelector: " + ex.Message);
            }
        }

        // Full Constructor
        public ctlDataSelector(frmMChooser.frmMChooserGenericChooserProperties_Structure GenericChooserInfo, bool blAllowMultiSelect)
        {
            try
            { 
                InitializeComponent();
                fmtButtonFont = DefaultControlFont;
                txtTextBox.Font = DefaultControlFont;
                lblLabel.Font = DefaultControlFont;
                genericchooserinfo = GenericChooserInfo;
                allowmultiselect = blAllowMultiSelect;
                // ControlMode has to be set before InitControl, because InitControl switches on it
                // and rejects an empty generic structure.
                ControlMode = "GENERIC";
                InitControl();
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": ctlDataSelector: " + ex.Message);
            }
        }

        // MDAO Constructor
        public ctlDataSelector(MDAOFunctions.ChooserDataType ChooserDataType, bool blAllowMultiSelect)
        {
            try
            { 
                InitializeComponent();
                fmtButtonFont = DefaultControlFont;
                txtTextBox.Font = DefaultControlFont;
                lblLabel.Font = DefaultControlFont;
                datatype = ChooserDataType;
                allowmultiselect = blAllowMultiSelect;
                ControlMode = "PREDEFINED";
                InitControl();
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": ctlDataSelector: " + ex.Message);
            }
        }

        // DataList Constructor
        public ctlDataSelector(frmMChooser.DataList_Structure DataListValues, bool blAllowMultiSelect)
        {
            try
            { 
                InitializeComponent();
                // Unlike the other two data constructors, this one leaves the designer fonts on
                // the child controls.
                ControlMode = "DATALIST";
                datalist = DataListValues;
                allowmultiselect = blAllowMultiSelect;
                InitControl();
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": ctlDataSelector: " + ex.Message);
            }
        }
        #endregion

        #region  Windows Form Designer generated code 
        /// <summary>
        /// Disposes the designer container only on an explicit dispose, runs the base disposal, and
        /// then forces a full garbage collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            GC.Collect();
        }
        /// <summary>
        /// Designer layout puts the label at x=0, the text box at x=104 and a 32-pixel button at
        /// x=280 inside a 312x24 control; SetControlSize moves them once a width or a label or text
        /// box font is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtTextBox = new System.Windows.Forms.TextBox();
            this.btnSelectButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblLabel
            // 
            this.lblLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel.ForeColor = System.Drawing.Color.Firebrick;
            this.lblLabel.Location = new System.Drawing.Point(0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.TabIndex = 0;
            this.lblLabel.Text = "lblLabel";
            // 
            // txtTextBox
            // 
            this.txtTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextBox.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtTextBox.Location = new System.Drawing.Point(104, 0);
            this.txtTextBox.Name = "txtTextBox";
            this.txtTextBox.Size = new System.Drawing.Size(175, 22);
            this.txtTextBox.TabIndex = 34;
            this.txtTextBox.Text = "";
            this.txtTextBox.WordWrap = false;
            this.txtTextBox.Enter += new System.EventHandler(this.txtTextBox_Enter);
            // 
            // btnSelectButton
            // 
            this.btnSelectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectButton.Location = new System.Drawing.Point(280, 0);
            this.btnSelectButton.Name = "btnSelectButton";
            this.btnSelectButton.Size = new System.Drawing.Size(32, 23);
            this.btnSelectButton.TabIndex = 33;
            this.btnSelectButton.Text = "...";
            this.btnSelectButton.Click += new System.EventHandler(this.btnSelectButton_Click);
            // 
            // ctlDataSelector
            // 
            this.Controls.Add(this.txtTextBox);
            this.Controls.Add(this.btnSelectButton);
            this.Controls.Add(this.lblLabel);
            this.Name = ModuleName;
            this.Size = new System.Drawing.Size(312, 24);
            this.EnabledChanged += new System.EventHandler(this.ctlDataSelector_EnabledChanged);
            this.ResumeLayout(false);

        }
        #endregion

        #region  Public Properties 

        /// <summary>
        /// Handlers run inside the try block of the Display methods, so an exception a handler
        /// throws is reported by that method's ShowError call.
        /// </summary>
        public event SelectedItemChangedEventHandler SelectedItemChanged;

        // DataType
        public MDAOFunctions.ChooserDataType dataDataType
        {
            get
            {
                return datatype;
            }
            set
            {
                // Switches the control into predefined mode and reruns InitControl, which also
                // discards any earlier results.
                datatype = value;
                ControlMode = "PREDEFINED";
                InitControl();
            }
        }

        // DataList
        public frmMChooser.DataList_Structure DataList
        {
            get
            {
                return datalist;
            }
            set
            {
                // Switches to data list mode; InitControl accepts any list without checking it.
                datalist = value;
                ControlMode = "DATALIST";
                InitControl();
            }
        }

        // GenericChooserInfo
        public frmMChooser.frmMChooserGenericChooserProperties_Structure dataGenericChooserInfo
        {
            get
            {
                return genericchooserinfo;
            }
            set
            {
                // Switches to generic mode; if the structure equals its default value, InitControl
                // reports an error and hides the control.
                genericchooserinfo = value;
                ControlMode = "GENERIC";
                InitControl();
            }
        }

        // MRU
        public MRUFunctions.MRULookupType MRULookupType
        {
            get
            {
                return mrulookuptype;
            }
            set
            {
                // Read only when a chooser is opened, so a change takes effect at the next button
                // click.
                mrulookuptype = value;
            }
        }

        // Person or User IEN - Can be DUZ, 200.9999, or Proper Person IEN
        public string MRUPersonOrUserIEN
        {
            get
            {
                return mruien;
            }
            set
            {
                mruien = value;
            }
        }

        public System.Drawing.Color fmtTextBoxForeColor
        {
            get
            {
                return textboxforecolor;
            }
            // Both the backing field and the text box are updated, so the getter matches what is
            // shown after the first assignment.
            set
            {
                textboxforecolor = value;
                txtTextBox.ForeColor = value;
            }
        }

        public Font fmtTextBoxFont
        {
            get
            {
                return textboxfont;
            }
            // The text box and label font setters call SetControlSize so that the control height
            // follows the new font, whereas the button font setter does not resize.
            set
            {
                textboxfont = value;
                txtTextBox.Font = value;
                SetControlSize();
            }
        }

        public System.Drawing.Color fmtLabelForeColor
        {
            get
            {
                return labelforecolor;
            }
            set
            {
                labelforecolor = value;
                lblLabel.ForeColor = value;
            }
        }

        public Font fmtLabelFont
        {
            get
            {
                return labelfont;
            }
            set
            {
                labelfont = value;
                lblLabel.Font = value;
                SetControlSize();
            }
        }

        public System.Drawing.Color fmtButtonForeColor
        {
            get
            {
                return buttonforecolor;
            }
            set
            {
                buttonforecolor = value;
                btnSelectButton.ForeColor = value;
            }
        }

        public Font fmtButtonFont
        {
            get
            {
                return buttonfont;
            }
            set
            {
                buttonfont = value;
                btnSelectButton.Font = value;
            }
        }

        public int fmtLabelWidth
        {
            get
            {
                return labelwidth;
            }
            // After the label width changes, SetControlSize moves the text box and the button to
            // the right of the label.
            set
            {
                labelwidth = value;
                lblLabel.Width = value;
                SetControlSize();
            }
        }

        public int fmtTextBoxWidth
        {
            get
            {
                return textboxwidth;
            }
            // SetControlSize widens the whole control by the same amount as the text box.
            set
            {
                textboxwidth = value;
                txtTextBox.Width = value;
                SetControlSize();
            }
        }

        public String fmtLabelText
        {
            get
            {
                return this.labeltext;
            }
            // Updates both the backing field and the visible label.
            set
            {
                labeltext = value;
                lblLabel.Text = value;
            }
        }

        public String fmtChooserFormCaption
        {
            get
            {
                return chooserformcaption;
            }
            // The three chooser captions are applied only when they are not null and not blank;
            // otherwise the chooser keeps its own caption.
            set
            {
                chooserformcaption = value;
            }
        }

        public String fmtChooserDataTypeCaption
        {
            get
            {
                return chooserdatatypecaption;
            }
            set
            {
                chooserdatatypecaption = value;
            }
        }

        public String fmtChooserFilterCaption
        {
            get
            {
                return chooserfiltercaption;
            }
            set
            {
                chooserfiltercaption = value;
            }
        }

        /// <summary>
        /// Defaults to false, so by default txtTextBox_Enter always sends focus to the button.
        /// </summary>
        public Boolean optAllowTextBoxEdit
        {
            get
            {
                return allowtextboxedit;
            }
            set
            {
                allowtextboxedit = value;
            }
        }

        public Boolean optAllowMultiSelect
        {
            get
            {
                return allowmultiselect;
            }
            // Read when a chooser is built, so a change applies to the next dialog without
            // rerunning InitControl.
            set
            {
                allowmultiselect = value;
            }
        }

        public Boolean optShowClearButton
        {
            get
            {
                return showclearbutton;
            }
            // Defaults to true and is copied to the chooser's ShowClearButton on each open.
            set
            {
                showclearbutton = value;
            }
        }

        /// <summary>
        /// The getter returns the value last assigned through this property, not what is currently
        /// in the text box.
        /// </summary>
        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                txtTextBox.Text = value;
                text = value;
            }
        }

        #endregion

        #region  Public Methods 
        // Clear
        public void Clear()
        {
            // Setting Text to "" also resets the backing field that txtTextBox.Clear leaves
            // untouched; the ret flags are not reset here, so a retCleared set by a dialog stays
            // true, and no event is raised here.
            try
            {
                txtTextBox.Clear();
                retCODEs = null;
                retDESCRIPTIONs = null;
                retIENs = null;
                Text = "";
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": Clear: " + ex.Message);
            }
        }
        #endregion
        #region  Event Handlers 
        private void txtTextBox_Enter(System.Object sender, System.EventArgs e)
        {
            try
            {
                // If we are not allowing the user to edit the textbox, when he enters, goto the
                // Select button instead
                if (allowtextboxedit == false)
                {
                    btnSelectButton.Focus();
                }
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": txtTextBoxEnter: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the container's Enabled state on to the text box and the button so that they
        /// follow it.
        /// </summary>
        private void ctlDataSelector_EnabledChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Change the colors/status if enabled changes
                if (Enabled == true)
                {
                    txtTextBox.Enabled = true;
                    btnSelectButton.Enabled = true;
                    lblLabel.Enabled = true;
                }
                else
                {
                    txtTextBox.Enabled = false;
                    btnSelectButton.Enabled = false;
                    lblLabel.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": ctlDataSelector_EnabledChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs when the "..." button is clicked and sends the request to the Display method that
        /// matches the current mode.
        /// </summary>
        private void btnSelectButton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Reset
                retCancelled = false;
                // Resetting before the dialog opens means a cancelled or empty result leaves no
                // values from an earlier pick.
                retCleared = false;
                retIENs = null;
                retDESCRIPTIONs = null;
                retCODEs = null;
                switch (ControlMode)
                {
                    case "GENERIC":
                        {
                            DisplayGenericChooser();
                            break;
                        }

                    case "PREDEFINED":
                        {
                            DisplayPredefinedChooser();
                            break;
                        }

                    case "DATALIST":
                        {
                            DisplayDataListChooser();
                            break;
                        }
                    // Reached when ControlMode is still null, as after the parameterless
                    // constructor with no data property set; the exception is caught below and
                    // shown.
                    default:
                        {
                            throw new Exception("Unknown control mode: " + ControlMode);
                        }
                }
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": btnSelectButton_Click: " + ex.Message);
            }
        }
        #endregion

        #region  Private Methods 

        // InitControl
        private void InitControl()
        {
            // Checks that the mode is known and, in generic mode, that real chooser properties
            // were supplied, then clears the results.
            try
            {
                // The mode is compared in upper case; the predefined and data list modes pass
                // without any check on their data.
                switch ((ControlMode.ToUpper()))
                {
                    case "PREDEFINED":
                    case "DATALIST":
                        {
                            break;
                        }

                    case "GENERIC":
                        {
                            // An all-default structure counts as missing data.
                            if (genericchooserinfo.Equals(new frmMChooser.frmMChooserGenericChooserProperties_Structure()))
                            {
                                throw new Exception("The passed Generic Chooser Information structure is empty");
                            }
                            break;
                        }

                    default:
                        {
                            throw new Exception("Unknown Control Mode: " + ControlMode);
                        }
                }
                // Results are cleared only when validation succeeds, because the exception jumps
                // past these lines.
                retCancelled = false;
                retCleared = false;
                retCODEs = null;
                retDESCRIPTIONs = null;
                retIENs = null;
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": InitControl: " + ex.Message);
                // A failed validation leaves the control disabled and hidden, not throwing at the
                // caller.
                Enabled = false;
                Visible = false;
            }
        }

        // SetControlSize
        private void SetControlSize()
        {
            // Lays the three children out left to right with no gaps; for example, widths 100, 175
            // and 32 give a control width of 307, the text box at x=100 and the button at x=275.
            int newwidth = 0;
            try
            {
                newwidth = lblLabel.Width + txtTextBox.Width + btnSelectButton.Width;
                Width = newwidth;
                lblLabel.Left = 0;
                txtTextBox.Left = lblLabel.Right;
                btnSelectButton.Left = txtTextBox.Right;
                // The control takes the height of the taller child, and the button is stretched to
                // that height.
                if ((txtTextBox.Height > lblLabel.Height))
                {
                    Height = txtTextBox.Height;
                }
                else
                {
                    Height = lblLabel.Height;
                }
                btnSelectButton.Height = Height;
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": SetControlSize: " + ex.Message);
            }

        }

        // DisplayGenericChooser
        private void DisplayGenericChooser()
        {
            var frmMChooserFrame = new frmMChooser(CommonFormFunctions.ChooserDataType.Patients, allowmultiselect);
            try
            {
                // The dialog is built from the generic properties structure, and the MRU settings,
                // the clear button option and any non-blank captions are copied on before it is
                // shown.
                frmMChooserFrame = new frmMChooser(genericchooserinfo, allowmultiselect);
                frmMChooserFrame.ShowClearButton = showclearbutton;
                frmMChooserFrame.MRULookupMode = mrulookuptype;
                frmMChooserFrame.MRUPersonOrUserIEN = mruien;
                if (!(chooserformcaption == null) && chooserformcaption.Trim() != "")
                {
                    frmMChooserFrame.fmtFormCaption = chooserformcaption;
                }
                if (!(chooserdatatypecaption == null) && chooserdatatypecaption.Trim() != "")
                {
                    frmMChooserFrame.fmtDataTypeCaption = chooserdatatypecaption;
                }
                if (!(chooserfiltercaption == null) && chooserfiltercaption.Trim() != "")
                {
                    frmMChooserFrame.fmtFilterCaption = chooserfiltercaption;
                }
                // Shown modally without an owner, while the other two modes pass this control as
                // the owner.
                frmMChooserFrame.ShowDialog();
                // The outcome is checked in a fixed order: clear, then cancel, then selection; if
                // none applies, the results stay null and no event is raised.
                if (frmMChooserFrame.blClear)
                {
                    retCleared = true;
                    Clear();
                    SelectedItemChanged?.Invoke(this, new EventArgs());
                }
                else if (frmMChooserFrame.blCancelled)
                {
                    retCancelled = true;
                }
                else if (!(frmMChooserFrame.SelectedIENs == null) && frmMChooserFrame.SelectedIENs.GetUpperBound(0) >= 0)
                {
                    retCODEs = frmMChooserFrame.SelectedCodes;
                    retIENs = frmMChooserFrame.SelectedIENs;
                    retDESCRIPTIONs = frmMChooserFrame.SelectedItems;
                    // The text box shows the last description; with three descriptions the upper
                    // bound is 2, so the third is shown.
                    Text = retDESCRIPTIONs[retDESCRIPTIONs.GetUpperBound(0)];
                    SelectedItemChanged?.Invoke(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": DisplayGenericChooser: " + ex.Message);
            }
            finally
            {
                // The dialog is disposed whether it closed normally or an exception was raised.
                frmMChooserFrame.Dispose();
            }
        }

        // DisplayPredefinedChooser
        private void DisplayPredefinedChooser()
        {
            // The dialog is built outside the try block, so a failure in its constructor goes to
            // the catch in btnSelectButton_Click.
            var frmMChooserFrame = new frmMChooser(datatype, allowmultiselect);
            try
            {
                frmMChooserFrame.MRULookupMode = mrulookuptype;
                frmMChooserFrame.MRUPersonOrUserIEN = mruien;
                frmMChooserFrame.ShowClearButton = showclearbutton;
                if (!(chooserformcaption == null) && chooserformcaption.Trim() != "")
                {
                    frmMChooserFrame.fmtFormCaption = chooserformcaption;
                }
                if (!(chooserdatatypecaption == null) && chooserdatatypecaption.Trim() != "")
                {
                    frmMChooserFrame.fmtDataTypeCaption = chooserdatatypecaption;
                }
                if (!(chooserfiltercaption == null) && chooserfiltercaption.Trim() != "")
                {
                    frmMChooserFrame.fmtFilterCaption = chooserfiltercaption;
                }
                // Shown modally with this control as its owner.
                frmMChooserFrame.ShowDialog(this);
                // Handles the result in the same order and with the same effects as the generic
                // chooser.
                if (frmMChooserFrame.blClear)
                {
                    retCleared = true;
                    Clear();
                    SelectedItemChanged?.Invoke(this, new EventArgs());
                }
                else if (frmMChooserFrame.blCancelled)
                {
                    retCancelled = true;
                }
                else if (!(frmMChooserFrame.SelectedIENs == null) && frmMChooserFrame.SelectedIENs.GetUpperBound(0) >= 0)
                {
                    retCODEs = frmMChooserFrame.SelectedCodes;
                    retIENs = frmMChooserFrame.SelectedIENs;
                    retDESCRIPTIONs = frmMChooserFrame.SelectedItems;
                    Text = retDESCRIPTIONs[retDESCRIPTIONs.GetUpperBound(0)];
                    SelectedItemChanged?.Invoke(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": DisplayPredefinedChooser: " + ex.Message);
            }
            finally
            {
                frmMChooserFrame.Dispose();
            }
        }

        // DisplayDataListChooser
        private void DisplayDataListChooser()
        {
            // The dialog is built from the stored data list and, as in predefined mode, outside
            // the try block.
            var frmMChooserFrame = new frmMChooser(datalist, allowmultiselect);
            try
            {
                frmMChooserFrame.MRULookupMode = mrulookuptype;
                frmMChooserFrame.MRUPersonOrUserIEN = mruien;
                frmMChooserFrame.ShowClearButton = showclearbutton;
                if (!(chooserformcaption == null) && chooserformcaption.Trim() != "")
                {
                    frmMChooserFrame.fmtFormCaption = chooserformcaption;
                }
                if (!(chooserdatatypecaption == null) && chooserdatatypecaption.Trim() != "")
                {
                    frmMChooserFrame.fmtDataTypeCaption = chooserdatatypecaption;
                }
                if (!(chooserfiltercaption == null) && chooserfiltercaption.Trim() != "")
                {
                    frmMChooserFrame.fmtFilterCaption = chooserfiltercaption;
                }
                frmMChooserFrame.ShowDialog(this);
                // Handles the result in the same order and with the same effects as the other two
                // choosers.
                if (frmMChooserFrame.blClear)
                {
                    retCleared = true;
                    Clear();

                    SelectedItemChanged?.Invoke(this, new EventArgs());
                }
                else if (frmMChooserFrame.blCancelled)
                {
                    retCancelled = true;
                }
                else if (!(frmMChooserFrame.SelectedIENs == null) && frmMChooserFrame.SelectedIENs.GetUpperBound(0) >= 0)
                {
                    retCODEs = frmMChooserFrame.SelectedCodes;
                    retIENs = frmMChooserFrame.SelectedIENs;
                    retDESCRIPTIONs = frmMChooserFrame.SelectedItems;
                    Text = retDESCRIPTIONs[retDESCRIPTIONs.GetUpperBound(0)];
                    SelectedItemChanged?.Invoke(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                 Utility.ShowError(ModuleName + ": DisplayDataListChooser: " + ex.Message);
            }
            finally
            {
                frmMChooserFrame.Dispose();
            }
        }

        /// <summary>
        /// Wraps event subscription so that a failure is reported through ShowError and not thrown.
        /// </summary>
        public void AddOnSelectedItemChangedEventHandler(SelectedItemChangedEventHandler handler)
        {
            try
            {
                SelectedItemChanged += handler;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": AddOnSelectedItemChangedEventHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Wraps event unsubscription; removing a handler that was never added leaves the event
        /// unchanged.
        /// </summary>
        public void RemoveSelectedItemChangedEventHandler(SelectedItemChangedEventHandler handler)
        {
            try
            {
                SelectedItemChanged -= handler;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": RemoveOnSelectedItemChangedEventHandler: " + ex.Message);
            }
        }
        /// <summary>
        /// Raises SelectedItemChanged with the given sender and arguments, reporting any exception
        /// a handler throws.
        /// </summary>
        private void OnSelectedItemChanged(object o, EventArgs e)
        {
            try
            {
                SelectedItemChanged?.Invoke(o, e);
            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": OnSelectedItemChanged: " + ex.Message);
            }
        }

#endregion
    }
}
