/*
 * Provides a composite selector control made of a label, a read-only-style text box and a "..."
 * button. Pressing the button opens a modal frmMChooser dialog for whichever source was set last:
 * generic chooser info, a predefined chooser data type, or a data list. The constructors and the
 * three data properties record that source in ControlMode, and InitControl then checks it and
 * resets the public ret* results. After the dialog closes, the control copies its clear, cancel or
 * selection outcome into the ret* fields and the displayed text, then raises SelectedItemChanged.
 * The formatting properties push their values straight onto the child controls, and the width and
 * font properties also lay the control out again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using FENLEVEL.VC.Common;

namespace GalvoZa.BEH
{
	/// <summary>
	/// This class contains the code for the Data Selector control
	/// </summary>
	public class ctlDataSelector : System.Windows.Forms.UserControl
	{
		///////////////////////////////////////////////////////////////////////////
		#region "AUTOMATIC VARIABLE DECLARATIONS, INITIALIZATIONS, AND PROPERTIES"
		///////////////////////////////////////////////////////////////////////////
		private const string ModuleName = "ctlDataSelector";
		private System.Windows.Forms.Label lblLabel;
		private System.Windows.Forms.TextBox txtTextBox;
		private System.Windows.Forms.Button btnSelectButton;
		/// <summary>
		/// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
        #endregion
		///////////////////////////////////////////////////////////////////////////
		#region "USER DECLARED VARIABLES INITIALIZATION AND PROPERTIES"
		///////////////////////////////////////////////////////////////////////////
		private System.Drawing.Font DefaultControlFont = new System.Drawing.Font("MS Sans Serif", 10, FontStyle.Regular);

		///////////////////////////////////////////////////////////////////////////
		// CONTROL METHODS AND VARIABLES
		///////////////////////////////////////////////////////////////////////////
		private string ControlMode = null;
		/// <summary>
		/// The signature matches System.EventHandler, so ordinary (object, EventArgs) methods can
		/// subscribe.
		/// </summary>
		public delegate void SelectedItemChangedEventHandler(Object sender, System.EventArgs e);
		private SelectedItemChangedEventHandler evtSelectedItemChanged = null;
		public event SelectedItemChangedEventHandler SelectedItemChanged;
		/// <summary>
		/// The results of the last dialog are parallel arrays, one entry per chosen item. They are
		/// null until a selection is made, and again after InitControl, Clear or the start of each
		/// button click.
		/// </summary>
		public string[] retCODEs = null;
		public string[] retIENs = null;
		public string[] retDESCRIPTIONs = null;
		/// <summary>
		/// At most one of these flags is set per dialog, and both are reset when the button is
		/// clicked. Clear does not reset retCleared.
		/// </summary>
		public bool retCleared = false;
		public bool retCancelled = false;

		///////////////////////////////////////////////////////////////////////////
		// PREDEFINED CHOOSER TYPE PROPERTIES
		///////////////////////////////////////////////////////////////////////////
		private MDAOFunctions.ChooserDataType datatype;

		/// <summary>
		/// Setting any of the three data properties switches the control to that source and calls
		/// InitControl, so the last one assigned decides which dialog the button opens and discards
		/// earlier results.
		/// </summary>
		public MDAOFunctions.ChooserDataType dataDataType
		{
			get { return datatype; }
			set
			{
				datatype = value;
				ControlMode = "PREDEFINED";
				InitControl();
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		// DATALIST VALUES DECLARATIONS AND PROPERTIES
		///////////////////////////////////////////////////////////////////////////
		private frmMChooser.DataList_Structure datalist;

		/// <summary>
		/// Assigning a data list makes the button open the data-list chooser, replacing any generic
		/// or predefined source.
		/// </summary>
		public frmMChooser.DataList_Structure DataList
		{
			get { return datalist; }
			set
			{
				datalist = value;
				ControlMode = "DATALIST";
				InitControl();
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		// GENERIC CHOOSER INFO DECLARATIONS AND PROPERTIES
		///////////////////////////////////////////////////////////////////////////
		private frmMChooser.frmMChooserGenericChooserProperties_Structure genericchooserinfo;

		/// <summary>
		/// An info value equal to a newly constructed one makes InitControl fail, which disables
		/// and hides the control.
		/// </summary>
		public frmMChooser.frmMChooserGenericChooserProperties_Structure dataGenericChooserInfo
		{
			get { return genericchooserinfo; }
			set
			{
				genericchooserinfo = value;
				ControlMode = "GENERIC";
				InitControl();
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		// ALL DEFAULT TABLE CONTROLS - MRU OPTIONS
		///////////////////////////////////////////////////////////////////////////
		private MRUFunctions.MRULookupType mrulookuptype = MRUFunctions.MRULookupType.ByUser;

		/// <summary>
		/// Both MRU settings are only stored here and handed to each new chooser dialog before it
		/// is shown.
		/// </summary>
		public MRUFunctions.MRULookupType MRULookupType
		{
			get { return mrulookuptype; }
			set { mrulookuptype = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		private string mruien = null;

		public string MRUPersonOrUserIEN
		{
			get { return mruien; }
			set { mruien = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		// ALL DEFAULT TABLE CONTROLS - OBJECT FORMATTING PROPERTIES 
		///////////////////////////////////////////////////////////////////////////
		private System.Drawing.Color textboxforecolor = System.Drawing.Color.Blue;

		/// <summary>
		/// The field starts as Blue, but the designer gives the text box ActiveCaption, so the
		/// getter and the on-screen colour can differ until this setter runs.
		/// </summary>
		public System.Drawing.Color fmtTextBoxForeColor
		{
			get { return textboxforecolor; }
			set
			{
				textboxforecolor = value;
				txtTextBox.ForeColor = value;
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private System.Drawing.Font textboxfont;

		/// <summary>
		/// The constructors set the text box font directly, so this getter returns null until the
		/// property is assigned. The setter relays out the control because a new font can change
		/// the box height.
		/// </summary>
		public System.Drawing.Font fmtTextBoxFont
		{
			get { return textboxfont; }
			set
			{
				textboxfont = value;
				txtTextBox.Font = value;
				SetControlSize();
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private System.Drawing.Color labelforecolor = System.Drawing.Color.Firebrick;

		public System.Drawing.Color fmtLabelForeColor
		{
			get { return labelforecolor; }
			set
			{
				labelforecolor = value;
				lblLabel.ForeColor = value;
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private System.Drawing.Font labelfont;

		/// <summary>
		/// As with the text box font, the getter is null until this property is assigned, and
		/// assigning it lays the control out again.
		/// </summary>
		public System.Drawing.Font fmtLabelFont
		{
			get { return labelfont; }
			set
			{
				labelfont = value;
				lblLabel.Font = value;
				SetControlSize();
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private System.Drawing.Color buttonforecolor = System.Drawing.Color.Black;

		public System.Drawing.Color fmtButtonForeColor
		{
			get { return buttonforecolor; }
			set
			{
				buttonforecolor = value;
				btnSelectButton.ForeColor = value;
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private System.Drawing.Font buttonfont;

		/// <summary>
		/// The button width is fixed, so a new button font does not trigger SetControlSize.
		/// </summary>
		public System.Drawing.Font fmtButtonFont
		{
			get { return buttonfont; }
			set
			{
				buttonfont = value;
				btnSelectButton.Font = value;
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private int labelwidth = 100;

		/// <summary>
		/// Widths feed SetControlSize. For example, a label width of 80 with the 175-wide box and
		/// 32-wide button gives a control 287 wide, with the box at 80 and the button at 255.
		/// </summary>
		public int fmtLabelWidth
		{
			get { return labelwidth; }
			set
			{
				labelwidth = value;
				lblLabel.Width = value;
				SetControlSize();
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private int textboxwidth = 175;

		public int fmtTextBoxWidth
		{
			get { return textboxwidth; }
			set
			{
				textboxwidth = value;
				txtTextBox.Width = value;
				SetControlSize();
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		private string labeltext = null;

		/// <summary>
		/// Only the label caption changes; the label width is not adjusted to fit the text.
		/// </summary>
		public string fmtLabelText
		{
			get { return labeltext; }
			set
			{
				labeltext = value;
				lblLabel.Text = value;
			}
		} // property

		///////////////////////////////////////////////////////////////////////////
		// ALL DEFAULT TABLE CONTROLS - CHOOSER FORM PROPERTIES 
		///////////////////////////////////////////////////////////////////////////
		private string chooserformcaption = null;

		/// <summary>
		/// Each of the three caption strings reaches the dialog only when it is non-null and not
		/// blank; otherwise the chooser keeps its own caption.
		/// </summary>
		public string fmtChooserFormCaption
		{
			get { return chooserformcaption; }
			set { chooserformcaption = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		private string chooserdatatypecaption = null;

		public string fmtChooserDataTypeCaption
		{
			get { return chooserdatatypecaption; }
			set { chooserdatatypecaption = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		private string chooserfiltercaption = null;

		public string fmtChooserFilterCaption
		{
			get { return chooserfiltercaption; }
			set { chooserfiltercaption = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		private bool allowtextboxedit = false;

		/// <summary>
		/// This is read in txtTextBox_Enter. When it is false, focus entering the box is moved to
		/// the button, so the box cannot be typed into.
		/// </summary>
		public bool optAllowTextBoxEdit
		{
			get { return allowtextboxedit; }
			set { allowtextboxedit = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		private bool allowmultiselect = false;

		/// <summary>
		/// Read each time a dialog opens.
		/// </summary>
		public bool optAllowMultiSelect
		{
			get { return allowmultiselect; }
			set { allowmultiselect = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		private bool showclearbutton = true;

		/// <summary>
		/// This is passed to every dialog as ShowClearButton. Choosing clear there empties the
		/// control and raises SelectedItemChanged.
		/// </summary>
		public bool optShowClearButton
		{
			get { return showclearbutton; }
			set { showclearbutton = value; }
		} // property

		///////////////////////////////////////////////////////////////////////////
		// OVERLOADED/ALIAS PROPERTY DECLARATIONS

		private string text = "";

		/// <summary>
		/// The getter returns the stored field, not the text box contents. Anything typed into the
		/// box while editing is allowed is not reported here until the setter runs again.
		/// </summary>
		public override string Text
		{
			get { return text; }
			set
			{
				txtTextBox.Text = value;
				text = value;
			}

		} // property

        #endregion
        ///////////////////////////////////////////////////////////////////////////
		#region "CONSTRUCTORS AND DISPOSE"
		///////////////////////////////////////////////////////////////////////////

		public ctlDataSelector()
		{
			try
			{
				// This call is required by the Windows Form Designer.
				InitializeComponent();

				// The button font goes through its property and so fills buttonfont. The box and
				// label fonts are set on the controls directly, so their fields stay null and no
				// relayout happens. All three replace the designer fonts.
				fmtButtonFont = DefaultControlFont;
				txtTextBox.Font = DefaultControlFont;
				lblLabel.Font = DefaultControlFont;
			}
			catch (Exception e)
			{
				// A failure here is only reported, so the instance is still created. Its
				// ControlMode stays null, and the button then reports an unknown control mode.
				Utility.ShowError("ctlDataSelector: ctlDataSelector (CONSTRUCTOR): " + e.Message);
			} // try
			finally
			{
			}
		}

		/// <summary>
		/// This constructor selects the generic chooser. An empty info value makes InitControl
		/// disable and hide the control, rather than making the constructor throw.
		/// </summary>
		public ctlDataSelector(frmMChooser.frmMChooserGenericChooserProperties_Structure GenericChooserInfo, Boolean blAllowMultiSelect)
		{
			try
			{
				// This call is required by the Windows Form Designer.
				InitializeComponent();

				fmtButtonFont = DefaultControlFont;
				txtTextBox.Font = DefaultControlFont;
				lblLabel.Font = DefaultControlFont;

				// The fields are assigned directly and InitControl is called once. Going through
				// dataGenericChooserInfo would also set the mode and call InitControl by itself.
				genericchooserinfo = GenericChooserInfo;
				allowmultiselect = blAllowMultiSelect;
				ControlMode = "GENERIC";
				InitControl();
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: ctlDataSelector (CONSTRUCTOR): " + e.Message);
			} // try
			finally
			{
			}
		}

		/// <summary>
		/// This constructor selects a predefined chooser data type and the multi-select option,
		/// then validates through InitControl.
		/// </summary>
		public ctlDataSelector(MDAOFunctions.ChooserDataType ChooserDataType, Boolean blAllowMultiSelect)
		{
			try
			{
				// This call is required by the Windows Form Designer.
				InitializeComponent();

				fmtButtonFont = DefaultControlFont;
				txtTextBox.Font = DefaultControlFont;
				lblLabel.Font = DefaultControlFont;

				datatype = ChooserDataType;
				allowmultiselect = blAllowMultiSelect;
				ControlMode = "PREDEFINED";
				InitControl();
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: ctlDataSelector (CONSTRUCTOR): " + e.Message);
			} // try
			finally
			{
			}
		}

		/// <summary>
		/// This constructor selects a data list. The mode is set before the list, but only
		/// InitControl reads either, and it runs last.
		/// </summary>
		public ctlDataSelector(frmMChooser.DataList_Structure DataListValues, Boolean blAllowMultiSelect)
		{
			try
			{
				// This call is required by the Windows Form Designer.
				InitializeComponent();

				fmtButtonFont = DefaultControlFont;
				txtTextBox.Font = DefaultControlFont;
				lblLabel.Font = DefaultControlFont;

				ControlMode = "DATALIST";
				datalist = DataListValues;
				allowmultiselect = blAllowMultiSelect;
				InitControl();
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: ctlDataSelector (CONSTRUCTOR): " + e.Message);
			} // try
			finally
			{
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Clean up any resources being used.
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

			// A full garbage collection is forced every time the control is disposed, after the
			// base class has released its resources.
			GC.Collect();
		}
		#endregion

		///////////////////////////////////////////////////////////////////////////
		#region "Class Methods and Functions"
		///////////////////////////////////////////////////////////////////////////
		private void InitControl()
		{
			try
			{
				// ControlMode is upper-cased before matching. It would be null only if InitControl
				// ran before a mode was set, which none of its callers in this class do.
				switch (ControlMode.ToUpper())
				{
					///////////////////////////////////////////////////////////////////////////
					case "GENERIC":
						// The chooser info is compared with a newly constructed instance; a match
						// is treated as an empty structure and rejected.
						if (genericchooserinfo.Equals(new frmMChooser.frmMChooserGenericChooserProperties_Structure()))
							throw new Exception("The passed Generic Chooser Information structure is empty");

							break;
					///////////////////////////////////////////////////////////////////////////
					case "PREDEFINED":
							break;
					///////////////////////////////////////////////////////////////////////////
					case "DATALIST":
							break;
					///////////////////////////////////////////////////////////////////////////
					default:
							throw new Exception("Unknown Control Mode: " + ControlMode);
				} // select

				// Results are reset only after the mode passes validation, so a failed check
				// leaves earlier ret* values in place.
				retCancelled = false;
				retCleared = false;
				retCODEs = null;
				retDESCRIPTIONs = null;
				retIENs = null;
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: InitControl: " + e.Message);
				// Disabling fires ctlDataSelector_EnabledChanged, which disables the box and the
				// button. Hiding removes the control from view entirely.
				this.Enabled = false;
				this.Visible = false;
			} // try
			finally
			{
			}
		} // InitControl()

		///////////////////////////////////////////////////////////////////////////
		private void SetControlSize()
		{
			int ControlWidth = 0;
			try
			{
				// The control width is exactly the sum of the three child widths, with no gaps, so
				// each child is then placed at the right edge of the previous one.
				ControlWidth = lblLabel.Width + txtTextBox.Width + btnSelectButton.Width;
				this.Width = ControlWidth;

				lblLabel.Left = 0;
				txtTextBox.Left = lblLabel.Right;
				btnSelectButton.Left = txtTextBox.Right;

				// The height is the taller of the box and the label. For example, a 22-high box
				// beside a 23-high label gives 23, and the button is stretched to match.
				if (txtTextBox.Height > lblLabel.Height)
					this.Height = txtTextBox.Height;
				else
					this.Height = lblLabel.Height;

				btnSelectButton.Height = this.Height;
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: SetControlSize: " + e.Message);
			} // try
			finally
			{
			}
		} // SetControlSize()

		///////////////////////////////////////////////////////////////////////////
		private void DisplayGenericChooser()
		{
            frmMChooser fm = new frmMChooser(MDAOFunctions.ChooserDataType.Patients, this.allowmultiselect);
			try
			{
				// The dialog is built from the generic chooser info, and multi-select is read now,
				// so a change to optAllowMultiSelect applies to the next dialog.
				fm = new frmMChooser(genericchooserinfo, allowmultiselect);
				fm.ShowClearButton = showclearbutton;
				fm.MRULookupMode = mrulookuptype;
				fm.MRUPersonOrUserIEN = mruien;

				///////////////////////////////////////////////////////////////////////////
				if (chooserformcaption != null)
					if (chooserformcaption.Trim() != "")
						fm.fmtFormCaption = chooserformcaption;

				// This follows the same non-null, non-blank rule as the form caption above.
				if (chooserdatatypecaption != null)
					if (chooserdatatypecaption.Trim() != "")
						fm.fmtDataTypeCaption = chooserdatatypecaption;

				if (chooserfiltercaption != null)
					if (chooserfiltercaption.Trim() != "")
						fm.fmtFilterCaption = chooserfiltercaption;


				///////////////////////////////////////////////////////////////////////////
				fm.ShowDialog();

				///////////////////////////////////////////////////////////////////////////
				if (fm.blClear == true)
				{
					// Clear nulls the ret* arrays and empties the text, and the event then lets
					// subscribers see the emptied state. retCleared survives because Clear does
					// not reset it.
					retCleared = true;
					Clear();
					///////////////////////////////////////////////////////////////////////////
					OnSelectedItemChanged((object)this, new System.EventArgs());
				}
				else
					if (fm.blCancelled == true)
						retCancelled = true;
					else
						if (fm.SelectedIENs != null && fm.SelectedIENs.GetUpperBound(0) >= 0)
						{
							// A selection counts only when SelectedIENs is non-null with at least
							// one element. A dialog that returns neither clear, cancel nor items
							// leaves the results null and raises no event.
							retCODEs = fm.SelectedCodes;
							retIENs = fm.SelectedIENs;
							retDESCRIPTIONs = fm.SelectedItems;

							// The box shows only the last description. For example, with three
							// items chosen under multi-select, the third item's text is displayed,
							// while all three stay in retDESCRIPTIONs.
							Text = retDESCRIPTIONs[retDESCRIPTIONs.GetUpperBound(0)];

							OnSelectedItemChanged((object)this, new System.EventArgs());
						}

				///////////////////////////////////////////////////////////////////////////
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: DisplayGenericChooser: " + e.Message);
			} // try
			finally
			{
				fm.Dispose();
			}
		} // DisplayGenericChooser()

		///////////////////////////////////////////////////////////////////////////
		private void DisplayPredefinedChooser()
		{
			// This dialog is built from the predefined data type and is shown owned by this
			// control. The outcome handling is the same as for the generic chooser.
			frmMChooser fm = new frmMChooser(datatype, allowmultiselect);
			try
			{
				fm.MRULookupMode = mrulookuptype;
				fm.MRUPersonOrUserIEN = mruien;
				fm.ShowClearButton = showclearbutton;

				///////////////////////////////////////////////////////////////////////////
				if (chooserformcaption != null)
					if (chooserformcaption.Trim() != "")
						fm.fmtFormCaption = chooserformcaption;

				if (chooserdatatypecaption != null)
					if (chooserdatatypecaption.Trim() != "")
						fm.fmtDataTypeCaption = chooserdatatypecaption;

				if (chooserfiltercaption != null)
					if (chooserfiltercaption.Trim() != "")
						fm.fmtFilterCaption = chooserfiltercaption;


				///////////////////////////////////////////////////////////////////////////
				fm.ShowDialog((IWin32Window)this);

				///////////////////////////////////////////////////////////////////////////
				if (fm.blClear == true)
				{
					// This takes the same clear path as the generic chooser: the arrays and text
					// are emptied, retCleared stays true, and subscribers are notified.
					retCleared = true;
					Clear();
					///////////////////////////////////////////////////////////////////////////
					OnSelectedItemChanged((object)this, new System.EventArgs());
				}
				else
					if (fm.blCancelled == true)
						retCancelled = true;
					else
						if (fm.SelectedIENs != null && fm.SelectedIENs.GetUpperBound(0) >= 0)
						{
							// The three arrays are taken from the dialog together, so indexes line
							// up: entry i of retCODEs, retIENs and retDESCRIPTIONs describe the
							// same item.
							retCODEs = fm.SelectedCodes;
							retIENs = fm.SelectedIENs;
							retDESCRIPTIONs = fm.SelectedItems;

							Text = retDESCRIPTIONs[retDESCRIPTIONs.GetUpperBound(0)];

							OnSelectedItemChanged((object)this, new System.EventArgs());
						}

				///////////////////////////////////////////////////////////////////////////
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: DisplayPredefinedChooser: " + e.Message);
			} // try
			finally
			{
				fm.Dispose();
			}
		} // DisplayPredefinedChooser()

		///////////////////////////////////////////////////////////////////////////
		private void DisplayDataListChooser()
		{
			// This dialog is built from the stored data list, with the same settings, captions and
			// outcome handling as the predefined chooser.
			frmMChooser fm = new frmMChooser(datalist, allowmultiselect);
			try
			{
				fm.MRULookupMode = mrulookuptype;
				fm.MRUPersonOrUserIEN = mruien;
				fm.ShowClearButton = showclearbutton;

				///////////////////////////////////////////////////////////////////////////
				if (chooserformcaption != null)
					if (chooserformcaption.Trim() != "")
						fm.fmtFormCaption = chooserformcaption;

				if (chooserdatatypecaption != null)
					if (chooserdatatypecaption.Trim() != "")
						fm.fmtDataTypeCaption = chooserdatatypecaption;

				if (chooserfiltercaption != null)
					if (chooserfiltercaption.Trim() != "")
						fm.fmtFilterCaption = chooserfiltercaption;


				///////////////////////////////////////////////////////////////////////////
				fm.ShowDialog((IWin32Window)this);

				///////////////////////////////////////////////////////////////////////////
				if (fm.blClear == true)
				{
					retCleared = true;
					Clear();
					///////////////////////////////////////////////////////////////////////////
					OnSelectedItemChanged((object)this, new System.EventArgs());
				}
				else
					if (fm.blCancelled == true)
						retCancelled = true;
					else
						if (fm.SelectedIENs != null && fm.SelectedIENs.GetUpperBound(0) >= 0)
						{
							// The same rules as the other two choosers apply: a non-empty
							// SelectedIENs is required, and the last description is displayed.
							retCODEs = fm.SelectedCodes;
							retIENs = fm.SelectedIENs;
							retDESCRIPTIONs = fm.SelectedItems;

							Text = retDESCRIPTIONs[retDESCRIPTIONs.GetUpperBound(0)];

							OnSelectedItemChanged((object)this, new System.EventArgs());
						}

				///////////////////////////////////////////////////////////////////////////
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: DisplayDataListChooser: " + e.Message);
			} // try
			finally
			{
				fm.Dispose();
			}
		} // DisplayDataListChooser()

		///////////////////////////////////////////////////////////////////////////
		public void Clear()
		{
			try
			{
				// Clear can also be called from outside the control. Unlike the dialog's clear
				// path, it raises no SelectedItemChanged and leaves both ret flags as they are.
				txtTextBox.Clear();

				retCODEs = null;
				retDESCRIPTIONs = null;
				retIENs = null;
				Text = "";
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: Clear: " + e.Message);
			} // try
			finally
			{
			}
		} // Clear()
        #endregion
        ///////////////////////////////////////////////////////////////////////////
		#region "FORM EVENTS"
		///////////////////////////////////////////////////////////////////////////
		private void txtTextBox_Enter(object sender, System.EventArgs e)
		{
			try
			{
				// Focus is pushed to the button instead of the box, so with editing off the user
				// reaches the chooser rather than typing free text.
				if (allowtextboxedit == false)
				{
					btnSelectButton.Focus();
				} // if
			}
			catch (Exception xe)
			{
				Utility.ShowError("ctlDataSelector: txtTextBox_Enter: " + xe.Message);
			} // try
			finally
			{
			}
		}

		///////////////////////////////////////////////////////////////////////////
		private void ctlDataSelector_EnabledChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Only the text box and the button follow the control's state. The label is set
				// enabled in both branches.
				if (this.Enabled == true)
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
			catch (Exception xe)
			{
				Utility.ShowError("ctlDataSelector: ctlDataSelector_EnabledChanged: " + xe.Message);
			} // try
			finally
			{
			}
		} // ctlDataSelector_EnabledChanged

		///////////////////////////////////////////////////////////////////////////
		private void btnSelectButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The results are cleared before any dialog opens. After a cancel, the ret* arrays
				// are therefore null while Text still shows the earlier choice.
				retCancelled = false;
				retCleared = false;
				retIENs = null;
				retDESCRIPTIONs = null;
				retCODEs = null;

				// Modes are compared exactly here, unlike InitControl's upper-cased switch. The
				// values assigned in this class are all upper-case literals, so both switches
				// agree. A null mode falls to the default case.
				switch (ControlMode)
				{
					///////////////////////////////////////////////////////////////////////////
					case "GENERIC":
						DisplayGenericChooser();
						break;
					///////////////////////////////////////////////////////////////////////////
					case "PREDEFINED":
						DisplayPredefinedChooser();
						break;
					///////////////////////////////////////////////////////////////////////////
					case "DATALIST":
						DisplayDataListChooser();
						break;
					///////////////////////////////////////////////////////////////////////////
					default:
						throw new Exception("Unknown control mode: " + ControlMode);
				} //switch
			}
			catch (Exception xe)
			{
				Utility.ShowError("ctlDataSelector: btnSelectButton_Click: " + xe.Message);
			} // try
			finally
			{
			}
		} // btnSelectButton_Click

		///////////////////////////////////////////////////////////////////////////
		public void AddOnSelectedItemChangedEventHandler(SelectedItemChangedEventHandler handler)
		{
			try
			{
				// This has the same effect as subscribing with += on SelectedItemChanged, and any
				// error is shown rather than thrown.
				SelectedItemChanged += handler;
			}
			catch (Exception e)
			{
				Utility.ShowError("ctlDataSelector: AddOnSelectedItemChangedEventHandler: " + e.Message);

			} // try
			finally
			{
			}
		} // AddOnSelectedItemChangedEventHandler()

		///////////////////////////////////////////////////////////////////////////
		public void RemoveSelectedItemChangedEventHandler(SelectedItemChangedEventHandler handler)
		{
			try
			{
				SelectedItemChanged -= handler;
			}
			catch (Exception xe)
			{
				Utility.ShowError("ctlDataSelector: RemoveSelectedItemChangedEventHandler: " + xe.Message);
			} // try
			finally
			{
			}
		} // RemoveSelectedItemChangedEventHandler()

		///////////////////////////////////////////////////////////////////////////
		private void OnSelectedItemChanged(Object o, System.EventArgs e)
		{
			try
			{
				// The null check skips raising when nobody has subscribed.
				if (SelectedItemChanged != null)
				{
					// Every subscriber runs through this one call. An exception in one subscriber
					// stops the later ones and is shown as an error instead of reaching the
					// chooser method.
					SelectedItemChanged(o, e);
				}
			}
			catch (Exception xe)
			{
				Utility.ShowError("ctlDataSelector: OnSelectedItemChanged: " + xe.Message);
			} // try
			finally
			{
			}
		} // OnSelectedItemChanged()

        #endregion

        #region "Component Designer generated code"
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
			this.lblLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLabel.ForeColor = System.Drawing.Color.Firebrick;
			this.lblLabel.Location = new System.Drawing.Point(0, 0);
			this.lblLabel.Name = "lblLabel";
			this.lblLabel.TabIndex = 0;
			this.lblLabel.Text = "lblLabel";
			// 
			// txtTextBox
			// 
			this.txtTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.btnSelectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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

    } // class ctlDataSelector
} // namespace
