/*
 * Shows one text note's title and date in a small header and offers one action button. The
 * button's caption is the state the click handler switches on, and the mode property sets that
 * caption. In create mode, the click opens the note-entry dialog, copies its results into
 * ReturnValues and the text boxes, and raises the note-added notification. In view mode, the click
 * reads the note record through a server and file object pair and fires a caret-delimited local
 * event through a session object. The session subscription made at construction hides and reshows
 * the calling form around popups. The Load handler wires the internal delegate that the create
 * path invokes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IHSCMDAOLib;

namespace GalvoZa.BEH
{
	/// <summary>
	///    Summary description for TIU Header User Control.
	/// </summary>
	public class ctlTIUHeader : System.Windows.Forms.UserControl, SELNONEX.ICSS_SessionEvents
	{
		#region Private Members

		/// <summary>
		/// Prefix for every error message passed to ShowError, joined with each method's ProcName,
		/// for example "ctlTIUHeader: SetActionButton: Invalid mode passed".
		/// </summary>
		private const string ModuleName = "ctlTIUHeader";
		private System.Windows.Forms.TextBox txtNoteTitle;
		private System.Windows.Forms.TextBox txtNoteDate;
		private System.Windows.Forms.GroupBox grpTIUHeader;
		private System.Windows.Forms.Label lblNoteDate;
		private System.Windows.Forms.Label lblNoteTitle;
		private System.Windows.Forms.Button btnTIUAction;
		private System.Windows.Forms.Label lblTIUIEN;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Remembers the caller's chosen button text color so the EnabledChanged handler can
		/// restore it after graying the button out.
		/// </summary>
		Color ButtonColor= Color.Black;
		/// <summary>
		/// Starts at 384, the designer width of both the control and its group box; the
		/// vControlWidth setter refuses anything smaller.
		/// </summary>
		int ControlWidth =384;
		/// <summary>
		/// When true, enabling or disabling the whole control is mirrored onto the action button;
		/// the default of false leaves the button alone.
		/// </summary>
		bool ButtonDisableActive = false;
		/// <summary>
		/// Passed by ref to the note dialog, given focus again after every button click, and hidden
		/// or shown again by the popup events in EventCallback, which does nothing while this is
		/// null.
		/// </summary>
		System.Windows.Forms.Form CallingForm = null;
		private string FileNumber = null;
		private string FieldNumber = null;
		private string FieldName = null;
		/// <summary>
		/// Note record number kept as a string; the title and date lookup only runs when it is
		/// non-empty and numeric, and GetNoteData returns an empty result when it is null or blank.
		/// </summary>
		private string TIUIEN = null;
		/// <summary>
		/// Document class exposed through vTIUDocumentClass, with "3" as the starting value.
		/// </summary>
		private string TIUDocumentClass = "3";
		/// <summary>
		/// Paired with the button caption: SetActionButton turns ADD into "Create Note" and VIEW
		/// into "View Note", and the click handler branches on that caption.
		/// </summary>
		private TIUFunctions.TIUHeaderControlMode Mode;
		/// <summary>
		/// Forwarded to the note-entry dialog each time the button is clicked.
		/// </summary>
		private TIUFunctions.TIU_Note_Titles_ParameterField_Enum ParameterField;
		private MDAOFunctions MDAOLib = new MDAOFunctions();
		/// <summary>
		/// Public result of the last button click: filled from the dialog after a note is created,
		/// and reset to nulls and a default date after a note is viewed.
		/// </summary>
		public ReturnValues_Structure ReturnValues = new ReturnValues_Structure();
		/// <summary>
		/// Reset at the start of every GetNoteData call; the view path compares it with a default
		/// structure to detect that no record was read.
		/// </summary>
		private TIUNoteData_Structure TIUNoteData = new TIUNoteData_Structure();
		/// <summary>
		/// This value, ArrivalTime and NoteTitle are passed unchanged to the note-entry dialog
		/// constructor on each click.
		/// </summary>
		private DateTime EncounterDate = new DateTime();
		private DateTime ArrivalTime = new DateTime();
		private string NoteTitle = null;
        /// <summary>
        /// Session object created in SetContext that delivers the popup show and close events to
        /// EventCallback; Dispose releases it.
        /// </summary>
        private SELNONEX.ICSS_Session xSession = null;
		/// <summary>
		/// Holds the last font built by one of the bold setters; each setter replaces it with a new
		/// font object.
		/// </summary>
		System.Drawing.Font myFont;

		#endregion

		#region Constructor and Destructor

		//*************************************************************************
		// Default constructor
		//*************************************************************************
		public ctlTIUHeader()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			const string ProcName = "ctlTIUHeader";
			// Failures here are reported through ShowError instead of being thrown, so
			// construction always completes.
			try
			{
				this.vCallingForm = (System.Windows.Forms.Form) this.Parent;
				SetContext();
				// Only this overload starts the control hidden; the two overloads that take an
				// owner leave it visible.
				Visible = false;

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": ctlTIUHeader: " + e.Message);

			}
			finally
			{
			}
		}

		//**********************************************************************
		//**********************************************************************
		/// <summary>
		/// <para>Constructor</para>
		/// <para>This overload requires that a TIU Note already exists in VistA.  It will populate the note title and date fields for display.</para>
		/// </summary>
		/// <param name="owner">The form that is calling this constructor, so that the new form adopts the calling forms properties.</param>
		/// <param name="eMode">The mode of the control.</param>
		/// <param name="strTIUIEN">This is required, and must equal an existing TIU Document IEN.</param>
		public ctlTIUHeader(System.Windows.Forms.Form owner, TIUFunctions.TIUHeaderControlMode eMode, string strTIUIEN)
		{
			const string ProcName = "ctlTIUHeader";
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Errors, including an invalid IEN, are caught below; the control is disabled instead
			// of letting the exception leave the constructor.
			try
			{
				// The form is set before subscribing, so popup events that arrive after SetContext
				// already have a form to hide or show.
				this.vCallingForm = owner;
				SetContext();
				// Going through the property, not the field, also sets the button caption for this
				// mode.
				vMode = eMode;

				// A null, empty or non-numeric value such as "12a" is rejected here, and the bad
				// value is quoted in the message.
				if (strTIUIEN == null || strTIUIEN == "" || FENLEVEL.VC.Common.Utility.IsNumeric(strTIUIEN) != true) throw new Exception("The passed TIU Note IEN ('" + strTIUIEN + "') is invalid");

				TIUIEN = strTIUIEN;
				// A successful lookup switches the mode to VIEW, which overrides the eMode passed
				// in.
				DisplayNoteTitleAndDate(strTIUIEN);

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": ctlTIUHeader: " + e.Message);
				// ButtonDisableActive still holds its false default here, so the EnabledChanged
				// handler leaves the button as it is.
				this.Enabled = false;

			}
			finally
			{
			}
		}

		//**********************************************************************
		//**********************************************************************
		/// <summary>
		/// <para>Constructor</para>
		/// <para>This overload just accepts the calling form and Mode</para>
		/// </summary>
		/// <param name="owner">The form that is calling this constructor, so that the new form adopts the calling forms properties.</param>
		/// <param name="eMode">The mode of the control.</param>
		public ctlTIUHeader(System.Windows.Forms.Form owner, TIUFunctions.TIUHeaderControlMode eMode)
		{
			const string ProcName = "ctlTIUHeader";
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			try
			{
				this.vCallingForm = owner;
				SetContext();
				// No IEN is given here, so the text boxes stay empty until vTIUIEN is set or a
				// note is created.
				vMode = eMode;

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": ctlTIUHeader: " + e.Message);

			}
			finally
			{
			}
		}

		#endregion

		#region " Control Functions "

		//**********************************************************************
		//**********************************************************************
		protected override void Dispose(bool disposing)
		{
			// The session wrapper is released whether the call comes from Dispose or from
			// finalization, because it is not part of the components container.
			if (xSession != null)
			{
				if (Marshal.IsComObject(xSession)) Marshal.ReleaseComObject(xSession);
				xSession = null;
			}

			// Designer components are disposed only on an explicit Dispose, as the standard
			// Dispose pattern requires.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
			// Forces a full garbage collection after every disposal of this control.
			System.GC.Collect();
		}

//**********************************************************************
// Required method for Designer support - do not modify
// The contents of this method must be modified using
// the code modification tool.
//**********************************************************************
private void InitializeComponent()
{
    this.grpTIUHeader = new System.Windows.Forms.GroupBox();
			this.lblTIUIEN = new System.Windows.Forms.Label();
			this.lblNoteDate = new System.Windows.Forms.Label();
			this.txtNoteDate = new System.Windows.Forms.TextBox();
			this.btnTIUAction = new System.Windows.Forms.Button();
			this.txtNoteTitle = new System.Windows.Forms.TextBox();
			this.lblNoteTitle = new System.Windows.Forms.Label();
			this.grpTIUHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpTIUHeader
			// 
			this.grpTIUHeader.Controls.Add(this.lblTIUIEN);
			this.grpTIUHeader.Controls.Add(this.lblNoteDate);
			this.grpTIUHeader.Controls.Add(this.txtNoteDate);
			this.grpTIUHeader.Controls.Add(this.btnTIUAction);
			this.grpTIUHeader.Controls.Add(this.txtNoteTitle);
			this.grpTIUHeader.Controls.Add(this.lblNoteTitle);
			this.grpTIUHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.grpTIUHeader.ForeColor = System.Drawing.Color.Firebrick;
			this.grpTIUHeader.Location = new System.Drawing.Point(0, 0);
			this.grpTIUHeader.Name = "grpTIUHeader";
			this.grpTIUHeader.Size = new System.Drawing.Size(384, 88);
			this.grpTIUHeader.TabIndex = 0;
			this.grpTIUHeader.TabStop = false;
			this.grpTIUHeader.Text = "TIU Note";
			// 
			// lblTIUIEN
			// 
			this.lblTIUIEN.Enabled = false;
			this.lblTIUIEN.Location = new System.Drawing.Point(256, 16);
			this.lblTIUIEN.Name = "lblTIUIEN";
			this.lblTIUIEN.Size = new System.Drawing.Size(104, 14);
			this.lblTIUIEN.TabIndex = 7;
			this.lblTIUIEN.Text = "TIU IEN";
			this.lblTIUIEN.Visible = false;
			// 
			// lblNoteDate
			// 
			this.lblNoteDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblNoteDate.Location = new System.Drawing.Point(16, 56);
			this.lblNoteDate.Name = "lblNoteDate";
			this.lblNoteDate.Size = new System.Drawing.Size(72, 16);
			this.lblNoteDate.TabIndex = 5;
			this.lblNoteDate.Text = "Note Date";
			// 
			// txtNoteDate
			// 
			this.txtNoteDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtNoteDate.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.txtNoteDate.Location = new System.Drawing.Point(88, 56);
			this.txtNoteDate.Name = "txtNoteDate";
			this.txtNoteDate.Size = new System.Drawing.Size(144, 22);
			this.txtNoteDate.TabIndex = 4;
			this.txtNoteDate.Text = "";
			this.txtNoteDate.Enter += new System.EventHandler(this.txtNoteDate_Enter);
			// 
			// btnTIUAction
			// 
			this.btnTIUAction.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnTIUAction.ForeColor = System.Drawing.Color.Black;
			this.btnTIUAction.Location = new System.Drawing.Point(240, 56);
			this.btnTIUAction.Name = "btnTIUAction";
			this.btnTIUAction.Size = new System.Drawing.Size(136, 24);
			this.btnTIUAction.TabIndex = 0;
			this.btnTIUAction.Text = "Action";
			this.btnTIUAction.Click += new System.EventHandler(this.btnAction_Click);
			// 
			// txtNoteTitle
			// 
			this.txtNoteTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtNoteTitle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.txtNoteTitle.Location = new System.Drawing.Point(16, 32);
			this.txtNoteTitle.Name = "txtNoteTitle";
			this.txtNoteTitle.Size = new System.Drawing.Size(360, 22);
			this.txtNoteTitle.TabIndex = 3;
			this.txtNoteTitle.Text = "";
			this.txtNoteTitle.Enter += new System.EventHandler(this.txtNoteTitle_Enter);
			// 
			// lblNoteTitle
			// 
			this.lblNoteTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblNoteTitle.Location = new System.Drawing.Point(16, 16);
			this.lblNoteTitle.Name = "lblNoteTitle";
			this.lblNoteTitle.Size = new System.Drawing.Size(100, 16);
			this.lblNoteTitle.TabIndex = 2;
			this.lblNoteTitle.Text = "Note Title";
			// 
			// ctlTIUHeader
			// 
			this.Controls.Add(this.grpTIUHeader);
			this.Name = "ctlTIUHeader";
			this.Size = new System.Drawing.Size(384, 88);
			this.EnabledChanged += new System.EventHandler(this.ctlTIUHeader_EnabledChanged);
			this.Load += new System.EventHandler(this.ctlTIUHeader_Load);
			this.grpTIUHeader.ResumeLayout(false);
			this.ResumeLayout(false);

}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads the current control title text</para>
        /// </summary>
        public string optControlTitleText
		{
			set
			{
				// A null caption is stored as an empty string instead.
				if (value == null)
				{
					grpTIUHeader.Text = "";
				}
				else
				{
					grpTIUHeader.Text = value;
				}
			}
			get
			{
				return grpTIUHeader.Text;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Gets or sets whether the control title is bolded</para>
        /// <para>Set to True to bold the Control Title text, Set to False to not bold the Control Title text</para>
        /// </summary>
        /// <value>Boolean</value>
        public bool optBoldControlTitle
		{
			set
			{
				// True gives 10pt bold Microsoft Sans Serif; false gives 10pt regular in the
				// default control font family. Either way the designer's 9.75pt size is replaced.
				// The three other bold setters follow the same rule.
				if (value == true)
				{
					myFont = new System.Drawing.Font("Microsoft Sans Serif", 10, FontStyle.Bold);
				}
				else
				{
					myFont = new System.Drawing.Font(Control.DefaultFont.FontFamily.Name, 10, System.Drawing.FontStyle.Regular);
				}
				grpTIUHeader.Font = myFont;
			}
			get
			{
				// Reads the live font, so before any set it reports the designer font, which is
				// regular, and returns false.
				return grpTIUHeader.Font.Bold;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Gets or sets whether the label 'Note Title' is bolded</para>
        /// <para>Set to True to bold the label title, False to not bold the label title</para>
        /// </summary>
        /// <value>Boolean</value>
        public bool optBoldNoteTitleLabel
		{
			set
			{
				// Same bold or regular rule as optBoldControlTitle, applied only to the Note Title
				// label.
				if (value == true)
				{
					myFont = new System.Drawing.Font("Microsoft Sans Serif", 10, FontStyle.Bold);
				}
				else
				{
					myFont = new System.Drawing.Font(Control.DefaultFont.FontFamily.Name, 10, System.Drawing.FontStyle.Regular);
				}
				lblNoteTitle.Font = myFont;
			}
			get
			{
				return lblNoteTitle.Font.Bold;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Gets or sets whether the label 'Note Date' is bolded</para>
        /// <para>Set to True to bold the label title, False to not bold the label title</para>
        /// </summary>
        /// <value>Boolean</value>
		public bool optBoldNoteDateLabel
		{
			set
			{
				// Same bold or regular rule as optBoldControlTitle, applied only to the Note Date
				// label.
				if (value == true)
				{
					myFont = new System.Drawing.Font("Microsoft Sans Serif", 10, FontStyle.Bold);
				}
				else
				{
					myFont = new System.Drawing.Font(Control.DefaultFont.FontFamily.Name, 10, System.Drawing.FontStyle.Regular);
				}
				lblNoteDate.Font = myFont;
			}
			get
			{
				return lblNoteDate.Font.Bold;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or Reads the text color of the ctlTIUHeader Control Title</para>
        /// </summary>
        public System.Drawing.Color optColorControlTitle
		{
			set
			{
				// Changes only the group box caption color; the labels keep their own colors
				// through the two properties below.
				grpTIUHeader.ForeColor = value;
			}
			get
			{
				return grpTIUHeader.ForeColor;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or Reads the color of the 'Note Title' label</para>
        /// </summary>
        /// <value>System.Drawing.Color</value>
        public System.Drawing.Color optColorNoteTitleLabel
		{
			set
			{
				lblNoteTitle.ForeColor = value;
			}
			get
			{
				return lblNoteTitle.ForeColor;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads the text color of the 'Note Date' label</para>
        /// </summary>
        /// <value>System.Drawing.Color</value>
        public System.Drawing.Color optColorNoteDateLabel
		{
			set
			{
				lblNoteDate.ForeColor = value;
			}
			get
			{
				return lblNoteDate.ForeColor;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Bolds/Unbolds the Button text</para>
        /// </summary>
        public bool optBoldButtonText
		{
			set
			{
				// Same bold or regular rule as optBoldControlTitle, applied to the action button's
				// text.
				if (value == true)
				{
					myFont = new System.Drawing.Font("Microsoft Sans Serif", 10, FontStyle.Bold);
				}
				else
				{
					myFont = new System.Drawing.Font(Control.DefaultFont.FontFamily.Name, 10, System.Drawing.FontStyle.Regular);
				}
				btnTIUAction.Font = myFont;
			}
			get
			{
				return btnTIUAction.Font.Bold;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads the ctlTIUHeader button text color</para>
        /// </summary>
        public System.Drawing.Color optColorButton
		{
			set
			{
				// Stored as well as applied, because the EnabledChanged handler grays the button
				// and later restores this color.
				ButtonColor = value;
				btnTIUAction.ForeColor = ButtonColor;
			}
			get
			{
				return ButtonColor;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads the overall ctlTIUHeader Control width.  This cannot be set to less than 384</para>
        /// </summary>
        public int vControlWidth
		{
			set
			{
				// For example, 300 shows a warning and resets the stored width to 384, but it does
				// not resize the control, so the current layout stays as it is.
				if (value < 384)
				{
					MessageBox.Show("The TIU Header Control width cannot be less than 384", "Invalid width", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					ControlWidth = 384;
				}
				else
				{
					ControlWidth = value;
					// Only accepted widths trigger the relayout of the group box, title box and
					// button.
					ResizeTIUHeaderControl();
				}
			}
			get
			{
				return ControlWidth;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads whether the ctlTIUHeader button follows the enabled state of the control.</para>
        /// <para>TRUE - The button is enabled and disabled together with the Control</para>
        /// <para>FALSE - The button is not changed when the Control is enabled or disabled</para>
        /// </summary>
        public bool vButtonDisableActive
		{
			set
			{
				// Read only in the EnabledChanged handler, so it takes effect at the next change
				// to Enabled, not right away.
				ButtonDisableActive = value;
			}
			get
			{
				return ButtonDisableActive;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Use to set or read the TIU HEADER control calling form</para>
        /// </summary>
        /// <value>System.Windows.Form</value>
        public System.Windows.Forms.Form vCallingForm
		{
			set
			{
				CallingForm = value;
			}
			get
			{
				return CallingForm;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads the calling form's File Number</para>
        /// </summary>
        /// <value>string</value>
        public string vFileNumber
		{
			set
			{
				FileNumber = value;
			}
			get
			{
				return FileNumber;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads the Field Number</para>
        /// </summary>
        /// <value>string</value>
        public string vFieldNumber
		{
			set
			{
				FieldNumber = value;
			}
			get
			{
				return FieldNumber;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets or reads the Field Name</para>
        /// </summary>
        /// <value>string</value>
        public string vFieldName
		{
			set
			{
				FieldName = value;
			}
			get
			{
				return FieldName;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Returns the TIUIEN variable</para>
        /// </summary>
        /// <value>string</value>
        public string vTIUIEN
		{
			set
			{
				// The raw value is stored even when it is invalid; only the display depends on the
				// check below.
				TIUIEN = value;
				// For example, "1234" triggers a lookup that fills both boxes and switches to
				// VIEW, while null, "" or "abc" just clears both boxes.
				if (((value != null && value != "")) && FENLEVEL.VC.Common.Utility.IsNumeric(value))
				{
					DisplayNoteTitleAndDate(TIUIEN);
				}
				else
				{
					txtNoteTitle.Clear();
					txtNoteDate.Clear();
				}
			}
			get
			{
				return TIUIEN;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Sets the TIU Document Class to pull titles from</para>
        /// <para>DEFAULT = 3</para>
        /// </summary>
        /// <value>string</value>
        public string vTIUDocumentClass
		{
			set
			{
				TIUDocumentClass = value;
			}
			get
			{
				return TIUDocumentClass;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Returns the object mode</para>
        /// </summary>
        /// <value>TIUFunctions.TIUHeaderControlMode</value>
        public TIUFunctions.TIUHeaderControlMode vMode
		{
			set
			{
				// Assigning the mode always rewrites the button caption, which is what the click
				// handler actually branches on.
				Mode = value;
				SetActionButton(Mode);
			}
			get
			{
				return Mode;
			}
		}

        //**********************************************************************
        //**********************************************************************
        /// <summary>
        /// <para>Allows for PARENT FILE - PARENT FIELD NAME - PARENT NAME to be passed into the Header Control for use on the first screen of the Action button service</para>
        /// </summary>
        public TIUFunctions.TIU_Note_Titles_ParameterField_Enum vParameterField
		{
			set
			{
				// Forwarded to the note-entry dialog's constructor when the action button is
				// clicked.
				ParameterField = value;
			}
			get
			{
				return ParameterField;
			}
		}

        #endregion

        #region " Events "

        //**********************************************************************
        //**********************************************************************
        public delegate void TIUNoteAddedEventHandler(object sender, System.EventArgs e);
        
        /// <summary>
        /// <para>Subscribe to this event to receive notification of TIU documents that are created in the TIU Header Control</para>
        /// </summary>
        public event TIUNoteAddedEventHandler TIUNoteAdded;
		/// <summary>
		/// Internal delegate pointing at OnTIUNoteAdded, created in the Load handler; the create
		/// path calls it, so it must be set before a note is created.
		/// </summary>
		TIUNoteAddedEventHandler evtTIUNoteAdded = null;

		#endregion

		#region " Create Note Functions "

		//******************************************************************************
		//******************************************************************************
		private bool DefineTIUDOCUMENTFileFields(ref IMFile TIUFile)
		{
			
			try
			{
				// A null file object is reported through the catch below and turns into a false
				// result.
				if (TIUFile == null) throw new Exception("Error defining the TIU DOCUMENT file structure");

				// Attribute mode is switched on before any field is mapped.
				TIUFile.FieldAttributes = true;
				// Each call maps a name the code uses with get_Value to a field number string in
				// the document file.
				TIUFile.set_Field("DocumentType", ".01");
				TIUFile.set_Field("Patient", ".02");
				TIUFile.set_Field("Visit", ".03");
				TIUFile.set_Field("ParentDocumentType", ".04");
				TIUFile.set_Field("Status", ".05");
				TIUFile.set_Field("Parent", ".06");
				TIUFile.set_Field("EpisodeBeginDate", ".07");
				TIUFile.set_Field("EpisodeEndDate", ".08");
				TIUFile.set_Field("Urgency", ".09");
				TIUFile.set_Field("LineCount", ".1");
				TIUFile.set_Field("CreditStopCodeOnCompletion", ".11");
				TIUFile.set_Field("MarkDischDtForCorrection", ".12");
				TIUFile.set_Field("VisitType", ".13");
				TIUFile.set_Field("ReportText", "2!.01");
				TIUFile.set_Field("EditTextBuffer", "3!.01");
				TIUFile.set_Field("EntryDateTime", "1201");
				TIUFile.set_Field("Author", "1202");
				TIUFile.set_Field("Clinic", "1203");
				TIUFile.set_Field("ExpectedSigner", "1204");
				TIUFile.set_Field("HospitalLocation", "1205");
				TIUFile.set_Field("ServiceCreditStop", "1206");
				TIUFile.set_Field("Secondary Visit", "1207");
				TIUFile.set_Field("ExpectedCosigned", "1208");
				TIUFile.set_Field("AttendingPhysician", "1209");
				TIUFile.set_Field("Order", "1210");
				TIUFile.set_Field("VisitLocation", "1211");
				TIUFile.set_Field("DateTimeOfNote", "1301");
				TIUFile.set_Field("EnteredBy", "1302");
				TIUFile.set_Field("CaptureMethod", "1303");
				TIUFile.set_Field("ReleaseDate", "1304");
				TIUFile.set_Field("VerificationDateTime", ".1305");
				TIUFile.set_Field("VerifiedBy", "1306");
				TIUFile.set_Field("DictationDate", "1307");
				TIUFile.set_Field("SuspenseDateTime", "1308");
				TIUFile.set_Field("PatientMovementRecord", "1401");
				TIUFile.set_Field("TreatingSpecialty", "1402");
				TIUFile.set_Field("IRTRecord", "1403");
				TIUFile.set_Field("Service", "1404");
				TIUFile.set_Field("RequestingPackagePreference", "1405");
				TIUFile.set_Field("RetractedOriginal", "1406");
				TIUFile.set_Field("SignatureDateTime", "1501");
				TIUFile.set_Field("SignedBy", "1502");
				TIUFile.set_Field("SignatureBlockName", "1503");
				TIUFile.set_Field("SignatureBlockTitle", "1504");
				TIUFile.set_Field("SignatureMode", "1505");
				TIUFile.set_Field("CosignatureNeeded", "1506");
				TIUFile.set_Field("CosignatureDateTime", "1507");
				TIUFile.set_Field("CosignedBy", "1508");
				TIUFile.set_Field("CosignatureBlockName", "1509");
				TIUFile.set_Field("CosignatureBlockTitle", "1510");
				TIUFile.set_Field("CosignatureMode", "1511");
				TIUFile.set_Field("MarkedSignedOnChartBy", "1512");
				TIUFile.set_Field("MarkedCosignedOnChartBy", "1513");
				TIUFile.set_Field("AmendedDateTime", "1601");
				TIUFile.set_Field("AmendedBy", "1602");
				TIUFile.set_Field("AmendmentSigned", "1603");
				TIUFile.set_Field("AmendmentSignBlockName", "1604");
				TIUFile.set_Field("AmendmentSignBlockTitle", "1605");
				TIUFile.set_Field("AdminClosureDate", "1606");
				TIUFile.set_Field("AdminClosureSigBlockName", "1607");
				TIUFile.set_Field("AdminClosureSigBlockTitle", "1608");
				TIUFile.set_Field("ArchivePurgeDateTime", "1609");
				TIUFile.set_Field("DeletedBy", "1610");
				TIUFile.set_Field("DeletionDate", "1611");
				TIUFile.set_Field("ReasonForDeletion", "1612");
				TIUFile.set_Field("AdminClosureMode", "1613");
				TIUFile.set_Field("Subject", "1701");
				TIUFile.set_Field("IDParent", "2101");
				TIUFile.set_Field("VisitID", "15001");
				TIUFile.set_Field("ProcedureSummaryCode", "70201");
				TIUFile.set_Field("DateTimePerformed", "70202");

				// True means every mapping call finished without throwing.
				return true;

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": DefineTIUDocumentFields: " + e.Message);
				return false;
			}
			finally
			{
			}
		}

		//******************************************************************************
		// Displays the Note Title and Note Date
		//******************************************************************************
		private void DisplayNoteTitleAndDate(string strTIUIEN)
		{
			const string ProcName = "DisplayNoteTitleAndDate";
			// Both objects are created before the try so that the finally block can release them
			// on every path.
			IServer TIUServer = new Server();
			IMFile TIUDocumentFile = new MFile();
			string strMessage = null;

			try
			{
				// Clearing first means an invalid IEN, a missing record or an error leaves both
				// boxes and the hidden IEN label blank.
				txtNoteDate.Clear();
				txtNoteTitle.Clear();
				lblTIUIEN.Text = "";
				// An invalid IEN just returns with the fields cleared, without any message.
				if (strTIUIEN == null | strTIUIEN == "" || FENLEVEL.VC.Common.Utility.IsNumeric(strTIUIEN) == false) return;

				// A failed connection becomes an exception that carries the server's LastError
				// text, and ShowError reports it below.
				if (TIUServer.Connect() == false)
				{
					strMessage = TIUServer.LastError;
					throw new Exception("Unable to connect to server: " + strMessage);
				}

				TIUDocumentFile = TIUServer.CreateFileObject();
				// Only two fields are mapped and the IEN is set, so the read is limited to that
				// one record's title and date.
				TIUDocumentFile.File = "8925";
				TIUDocumentFile.Max = 99;
				TIUDocumentFile.set_Field("DocumentType", ".01");
				TIUDocumentFile.set_Field("DateTimeOfNote", "1301");
				TIUDocumentFile.IEN = strTIUIEN;

				// If OpenFile fails with an empty LastError, the note is treated as not found and
				// the method returns. With a non-empty error, the message is shown and execution
				// goes on to the record count check below.
				if (TIUDocumentFile.OpenFile() == false)
				{
					strMessage = TIUDocumentFile.LastError;
					if (strMessage != "")
					{
						MessageBox.Show("Error opening the TIU DOCUMENT file: " + strMessage);
					}
					else
					{
						MessageBox.Show("No record with an IEN of '" + strTIUIEN + "' was found in the TIU DOCUMENT file", "TIU Note not found", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}
				}

				// Anything other than exactly one record, including zero, is raised as an error
				// that reports the count found.
				if (TIUDocumentFile.RecordCount != 1)
				{
					throw new Exception("Expected 1 record to be returned from the TIU DOCUMENT file, " + TIUDocumentFile.RecordCount.ToString().Trim() + " records were returned");
				}
				TIUDocumentFile.MoveFirst();
				txtNoteTitle.Text = TIUDocumentFile.get_Value("DocumentType", null);
				// The stored date string is converted with FMDateStrToDate and shown as a short
				// date only, while the create path shows both date and time.
				txtNoteDate.Text = FENLEVEL.VC.Common.DateFunctions.FMDateStrToDate(TIUDocumentFile.get_Value("DateTimeOfNote", null)).ToShortDateString();

				// Finding the note switches the control to VIEW, so the button reads "View Note".
				vMode = TIUFunctions.TIUHeaderControlMode.VIEW;

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + e.Message);
			}
			finally
			{
				// Runs on every exit, including the early returns, so both interop wrappers are
				// released each time.
				if (TIUServer != null)
				{
					if (Marshal.IsComObject(TIUServer)) Marshal.ReleaseComObject(TIUServer);
					TIUServer = null;
				}

				if (TIUDocumentFile != null)
				{
					if (Marshal.IsComObject(TIUDocumentFile)) Marshal.ReleaseComObject(TIUDocumentFile);
					TIUDocumentFile = null;

				}
			}
		}

		//******************************************************************************
		//******************************************************************************
		private void SetActionButton(TIUFunctions.TIUHeaderControlMode eMode)
		{
			const string ProcName = "SetActionButton";
			try
			{
				// Only ADD and VIEW are handled; any other value is reported as an error and the
				// current caption stays unchanged.
				switch (eMode)
				{
					case TIUFunctions.TIUHeaderControlMode.ADD:
						// The caption must match, after ToUpper and Trim, a case label in
						// btnAction_Click, so "Create Note" becomes "CREATE NOTE".
						btnTIUAction.Text = "Create Note";
						break;
					case TIUFunctions.TIUHeaderControlMode.VIEW:
						btnTIUAction.Text = "View Note";
						break;
					default:
						throw new Exception("Invalid mode passed");
				}

			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}
		}

		//******************************************************************************
		// This procedure simply hides the action button.  It serves no other purpose
		//******************************************************************************
		public void HideActionButton()
		{
			const string ProcName = "HideActionButton";
			try
			{
				
				// The button is hidden and disabled together, so it cannot be triggered through
				// the keyboard while invisible.
				btnTIUAction.Hide();
				btnTIUAction.Enabled = false;

			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}
		}

		//******************************************************************************
		// This procedure simply displays the action button.  It serves no other purpose
		//******************************************************************************
		public void ShowActionButton()
		{
			const string ProcName = "ShowActionButton";
			try
			{

				// Re-enables the button even if a note was created earlier and OnTIUNoteAdded had
				// disabled it.
				btnTIUAction.Show();
				btnTIUAction.Enabled = true;

			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}
		}

		//******************************************************************************
		//******************************************************************************
		private bool GetNoteData()
		{
			GalvoZa.BEH.ctlTIUHeader.TIUNoteData_Structure tmpTIUNoteData;
			IServer MDAOServer = new Server();
			IMFile TIUDocumentFile = default(IMFile);
			string strMessage = null;

			const string ProcName = "GetNoteData";			

			try
			{
                // Reset first, so every early return leaves a default structure, which the view
                // path takes to mean no data.
                TIUNoteData = new TIUNoteData_Structure();
                // True means "no error", not "found"; callers tell a missing note apart by the
                // still-default TIUNoteData.
                if (TIUIEN == null || TIUIEN.Trim() == "") return true;

				if (MDAOServer.Connect() == false)
				{
					strMessage = MDAOServer.LastError;
					throw new Exception("Unable to connect to server: " + strMessage);
				}

				TIUDocumentFile = MDAOServer.CreateFileObject();
				TIUDocumentFile.File = "8925";
				TIUDocumentFile.IEN = TIUIEN;
				// One record at most, read by IEN, with only the fields the view path needs mapped
				// below.
				TIUDocumentFile.Max = 1;
				TIUDocumentFile.set_Field("IEN", "IEN");
				TIUDocumentFile.set_Field("Patient", ".02");
				TIUDocumentFile.set_Field("Title", ".01");
				TIUDocumentFile.set_Field("RefDateTime", "1301");
				TIUDocumentFile.set_Field("Author", "1202");
				TIUDocumentFile.set_Field("HospitalLocation", "1205");
				TIUDocumentFile.set_Field("SigStat", "1505");
				TIUDocumentFile.set_Field("VisitDate", ".03");
				TIUDocumentFile.set_Field("DischargeDate", "1304");

				// An open failure with no error text is taken to mean the record is missing and
				// gives a non-error return; a failure with text becomes an exception.
				if (TIUDocumentFile.OpenFile() == false)
				{
					strMessage = TIUDocumentFile.LastError;

					if (strMessage != "")
					{
						throw new Exception("Error opening the TIU DOCUMENT file: " + strMessage);
					}
					else
					{
						return true;
					}
				}

				// Zero records is also a quiet true result, with TIUNoteData left at its default.
				if (TIUDocumentFile.RecordCount <= 0) return true;

				TIUDocumentFile.MoveFirst();
				// Filled in a temporary structure and copied at the end, so a read that throws
				// halfway leaves TIUNoteData at its default.
				tmpTIUNoteData = new TIUNoteData_Structure();
				tmpTIUNoteData.IEN = TIUDocumentFile.get_Value("IEN", null);
				// Each name read with a "-P" suffix is stored in the matching IEN member, and the
				// plain name fills the name member; this applies to Author, HospitalLocation,
				// Patient and Title.
				tmpTIUNoteData.AuthorIEN = TIUDocumentFile.get_Value("Author-P", null);
				tmpTIUNoteData.AuthorName = TIUDocumentFile.get_Value("Author", null);
				tmpTIUNoteData.DischargeDate = TIUDocumentFile.get_Value("DischargeDate", null);
				tmpTIUNoteData.HospitalLocationIEN = TIUDocumentFile.get_Value("HospitalLocation-P", null);
				tmpTIUNoteData.HospitalLocationName = TIUDocumentFile.get_Value("HospitalLocation", null);
				// Members that have no mapped field are set to empty strings instead of being left
				// null.
				tmpTIUNoteData.NumOfImages = "";
				tmpTIUNoteData.PatientIEN = TIUDocumentFile.get_Value("Patient-P", null);
				tmpTIUNoteData.PatientName = TIUDocumentFile.get_Value("Patient", null);
				tmpTIUNoteData.ReferenceDateTime = TIUDocumentFile.get_Value("RefDateTime", null);
				tmpTIUNoteData.SignatureStatus = TIUDocumentFile.get_Value("SigStat", null);
				tmpTIUNoteData.Template = "";
				tmpTIUNoteData.TemplateRPCName = "";
				tmpTIUNoteData.TitleIEN = TIUDocumentFile.get_Value("Title-P", null);
				tmpTIUNoteData.TitleName = TIUDocumentFile.get_Value("Title", null);
				tmpTIUNoteData.VarPtrToReq = "";
				tmpTIUNoteData.VisitDateTime = TIUDocumentFile.get_Value("VisitDate", null);

				TIUNoteData = tmpTIUNoteData;
				return true;

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + e.Message);
				// False is returned only when an exception was caught, after its message has been
				// shown.
				return false;
			}
			finally
			{
				if (MDAOServer != null)
				{
					if (Marshal.IsComObject(MDAOServer)) Marshal.ReleaseComObject(MDAOServer);
					MDAOServer = null;
				}
				if (TIUDocumentFile != null)
				{
					if (Marshal.IsComObject(TIUDocumentFile)) Marshal.ReleaseComObject(TIUDocumentFile);
					TIUDocumentFile = null;
				}
			}
		}

		//******************************************************************************
		//******************************************************************************
		private bool ValidateNewNoteParms()
		{
			return true;
		}

		#endregion

		#region " Control Procedures "

		//******************************************************************************
		// Subscribes to the VueCentric popup show and close events
		//******************************************************************************
		private void SetContext()
		{
			const string ProcName = "SetContext";

			try
			{
				// Each constructor calls this once, so every instance gets its own session
				// subscription.
				xSession = new SELNONEX.CSS_ServerClass().Session;
				// Registering this control as the event sink routes both popup event types to
				// EventCallback below.
				xSession.EventSubscribe("VIM.POPUP.SHOW", this);
				xSession.EventSubscribe("VIM.POPUP.CLOSE", this);

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + e.Message);

			}
			finally
			{
			}
		}

		//******************************************************************************
		// This procedure resizes the ctlTIUHeader
		//******************************************************************************
		private void ResizeTIUHeaderControl()
		{
			const string ProcName = "ResizeTIUHeaderControl";

			try
			{
				// For example, width 500 gives a 500 group box, a 476 title box (500 - 24), and a
				// button left of 476 - 136 + 17 = 357. At 384 the same formula gives a 360 title
				// box and a button left of 241.
				this.Width = ControlWidth;
				grpTIUHeader.Width = this.Width;
				txtNoteTitle.Width = grpTIUHeader.Width - 24;
				btnTIUAction.Left = txtNoteTitle.Width - btnTIUAction.Width + 17;

			}
			catch (Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + e.Message);

			}
			finally
			{
			}
		}

		//******************************************************************************
		//******************************************************************************
		private void ctlTIUHeader_EnabledChanged(object sender, System.EventArgs e)
		{
			const string ProcName = "ctlTIUHeader";

			try
			{
				// With ButtonDisableActive false, enabling or disabling the control leaves the
				// button's state and color untouched.
				if (ButtonDisableActive == true)
				{
					btnTIUAction.Enabled = this.Enabled;
					if (this.Enabled == true)
					{
						// Restores the caller's color from optColorButton rather than the
						// designer's black.
						btnTIUAction.ForeColor = ButtonColor;
					}
					else
					{
						// Gray marks the disabled button; the stored ButtonColor is kept for when
						// the control is enabled again.
						btnTIUAction.ForeColor = System.Drawing.Color.Gray;
					}
				}
			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}

		}

		#endregion

		#region " Parameter Functions "

		//******************************************************************************
		//******************************************************************************
		private void btnAction_Click(object sender, System.EventArgs e)
		{
            SELNONEX.ICSS_Session mySession = null;
			// The dialog is built on every click, even in view mode, and is disposed in the
			// finally block.
			frmTIUHeaderInfo frmTIUNote = new frmTIUHeaderInfo(ref CallingForm, ParameterField, EncounterDate, ArrivalTime, NoteTitle);
			int i = 0;
			string strMessage = null;
			// One slot for each of the 19 caret-separated fields sent with the view event.
			string[] varValues = new string[19];
 
			const string ProcName = "btnAction_Click";
			
			try
			{
				// Branches on the caption set by SetActionButton, so a caption changed any other
				// way ends in the default error.
				string bVal = btnTIUAction.Text.ToUpper().Trim();
				switch (bVal)
				{
					case "CREATE NOTE":
						// Modal with this control as owner; execution resumes only after the
						// dialog closes.
						frmTIUNote.ShowDialog(this);

						// A cancelled dialog shows a notice and returns; ReturnValues and the text
						// boxes keep their earlier contents.
						if (frmTIUNote.Cancelled == true)
						{
							MessageBox.Show("Creation of the TIU note was cancelled", "TIU Create Cancelled", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return;
						}
						ReturnValues = new ReturnValues_Structure();
						ReturnValues.NoteIEN = frmTIUNote.NoteData.TIUNoteIEN;
						ReturnValues.NoteTitle = frmTIUNote.NoteData.TIUNoteTitle;
						ReturnValues.NoteTitleIEN = frmTIUNote.NoteData.TIUNoteTitleIEN;
						ReturnValues.NoteDate = frmTIUNote.NoteData.TIUNoteDate;
						txtNoteTitle.Text = ReturnValues.NoteTitle;
						// The date is shown with its time here, for example "3/4/2021 2:30 PM" in
						// a US culture, unlike the date-only lookup display.
						txtNoteDate.Text = ReturnValues.NoteDate.ToShortDateString() + " " + ReturnValues.NoteDate.ToShortTimeString();
	
						// Calls the delegate created in the Load handler, which passes the notice
						// on to outside subscribers through OnTIUNoteAdded.
						evtTIUNoteAdded(this, new EventArgs());

						break;
					case "VIEW NOTE":

                        // A new session object is fetched for each view click and released in the
                        // finally block.
                        mySession = new SELNONEX.CSS_ServerClass().Session;
                        // The session must exist and have a positive SessionID; otherwise an
                        // exception is raised and reported below.
                        if (!((mySession == null) || (mySession.SessionID <= 0)))
                        {
                            // With no subscriber for EXTNOTE, the user is told to load the notes
                            // component and nothing is fired.
                            if (mySession.EventHasSubscribers("EXTNOTE") == false)
                            {
                                MessageBox.Show("The TIU NOTES component MUST BE LOADED in the VueCentric environment to be able to create a TIU note.  Please load the notes component and try again.", "Notes component not loaded", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            
                            
                        }
                        else
                        {
                            throw new Exception("The Session context object did not initialize correctly");
                        }
                        
                        
					    if (GetNoteData() == false) throw new Exception("Error getting the note data!");

						// A default structure, where every member is null, means GetNoteData found
						// no record for this IEN.
						if (TIUNoteData.Equals(new TIUNoteData_Structure())) throw new Exception("No data was returned for TIU Note IEN '" + TIUIEN + "'");

						// Every slot is blanked first, so the unused fields join as empty strings
						// instead of null.
						for (i = 0; i <= 18; i++)
						{
							varValues[i] = "";
						}
					
						varValues[0] = "0";
						varValues[1] = TIUNoteData.IEN;
						varValues[2] = TIUNoteData.TitleName;
						varValues[18] = "1";
						strMessage = "";
						// With IEN "1234" and title "Sample Title" this builds "0^1234^Sample
						// Title", then sixteen carets in a row, then "1": 18 carets in all, since
						// none follows the last field.
						for (i = 0; i <= 18; i++)
						{
							strMessage = strMessage + System.Convert.ToString(varValues[i]);
							if (i < 18) strMessage = strMessage + "^";
						}

						mySession.EventFireLocal("EXTNOTE", strMessage);

						// Viewing creates nothing, so the public results are cleared to nulls and
						// a default date.
						ReturnValues = new ReturnValues_Structure();
						ReturnValues.NoteIEN = null;
						ReturnValues.NoteTitle = null;
						ReturnValues.NoteTitleIEN = null;
						ReturnValues.NoteDate = new DateTime();
						break;

					default:
						throw new Exception("Button text '" + btnTIUAction.Text + "' is invalid");
				} 

			}
			catch (Exception ex)
			{
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
				// Runs on every path, including cancel and the early returns, so focus always goes
				// back to the calling form when there is one.
				if (CallingForm != null) CallingForm.Focus();
                if (mySession != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(mySession)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mySession);
                    mySession = null;
                }
				// The dialog built at the top of the method is disposed whichever branch ran.
				frmTIUNote.Dispose();
			}
		}

		#endregion

		#region " Events "

		//******************************************************************************
		//******************************************************************************
		private void ctlTIUHeader_Load(object sender, System.EventArgs e)
		{
			const string ProcName = "ctlTIUHeader_Load";

			try
			{
				// Created only when the control loads, so the create path's call depends on Load
				// having happened first.
				evtTIUNoteAdded = new TIUNoteAddedEventHandler(OnTIUNoteAdded);

			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}			
		}
		#endregion

		#region " Shortcut Keys "

		//******************************************************************************
		//******************************************************************************
		private void txtNoteTitle_Enter(object sender, System.EventArgs e)
		{
			const string ProcName = "txtNoteTitle_Enter";
			try
			{
				// Focus that enters the read-only-style title box is passed straight to the action
				// button, so the box cannot be typed into through focus.
				btnTIUAction.Focus();
			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}
		}

		//******************************************************************************
		//******************************************************************************
		private void txtNoteDate_Enter(object sender, System.EventArgs e)
		{
			const string ProcName = "txtNoteDate_Enter";
			try
			{
				// Same redirect as the title box: entering the date box moves focus to the action
				// button.
				btnTIUAction.Focus();
			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}
		}

		#endregion

		#region " Event Procedures "

		//*************************************************************************
		// This procedure subscribes a handler to the TIUNoteAdded event
		//*************************************************************************
		public void AddOnTIUNoteAddedEventHandler(TIUNoteAddedEventHandler handler)
		{
			const string ProcName = "AddOnTIUNoteAddedEventHandler";
			try
			{
				// Adds the handler to the public TIUNoteAdded event, the same list that
				// OnTIUNoteAdded checks and calls.
				this.TIUNoteAdded += handler;
			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);

			}
			finally
			{
			}
		}

		//*************************************************************************
		// This procedure unsubscribes a handler from the TIUNoteAdded event
		//*************************************************************************
		public void RemoveOnTIUNoteAddedEventHandler(TIUNoteAddedEventHandler handler)
		{
			const string ProcName = "RemoveOnTIUNoteAddedEventHandler";
			try
			{
				// Removing a handler that was never added leaves the event as it was.
				this.TIUNoteAdded -= handler;
			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
			finally
			{
			}
		}

		//**********************************************************************
		// This procedure receives the note added event from the calling process
		//**********************************************************************
		private void OnTIUNoteAdded(object o, EventArgs e)
		{
			const string ProcName = "OnTIUNoteAdded";

			try
			{
				// With no subscribers, neither the forward nor the mode switch happens, so the
				// button stays in Create Note mode.
				if (this.TIUNoteAdded != null) 
				{
					TIUNoteAdded(o, e);
					// After notifying, the control switches to VIEW and disables the button, so no
					// second note can be created from it until ShowActionButton is called.
					vMode = TIUFunctions.TIUHeaderControlMode.VIEW;
					btnTIUAction.Enabled = false;
				}

			}
			catch (Exception ex)
			{
				FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
			}
		}

		#endregion

		#region " Runtime Data Structures "

		//**********************************************************************
		//**********************************************************************
		public struct ReturnValues_Structure
		{
			/// <summary>
			/// The members default to null and DateTime's default value until a create or view
			/// click fills or resets them.
			/// </summary>
			public string NoteIEN;
			public string NoteTitle;
			public string NoteTitleIEN;
			public DateTime NoteDate;
		}

		//*************************************************************************
		//*************************************************************************
		public struct TIUNoteData_Structure
		{
			/// <summary>
			/// All members are strings, so a default instance has every member null; the view path
			/// relies on this in its Equals comparison.
			/// </summary>
			public string IEN;
			public string PatientName;
			public string PatientIEN;
			public string TitleName;
			public string TitleIEN;
			public string ReferenceDateTime;
			public string AuthorName;
			public string AuthorIEN;
			public string HospitalLocationName;
			public string HospitalLocationIEN;
			public string SignatureStatus;
			public string VisitDateTime;
			public string DischargeDate;
			public string VarPtrToReq;
			public string NumOfImages;
			public string Template;
			public string TemplateRPCName;
		}

		#endregion

        #region " VueCentric Interface Procedures "

        //********************************************************************
        //********************************************************************
        public void RPCCallback(int Handle, string Data)
        {

        }

        //********************************************************************
        //********************************************************************
        public void EventCallback(string EventType, string EventStub)
        {
            const string ProcName = "EventCallBack";

            try
            {
                // No calling form means there is nothing to hide or show. An
                // ObjectDisposedException from a form already disposed is swallowed below; other
                // errors are shown.
                if (this.CallingForm == null) return;

                if (EventType == "VIM.POPUP.SHOW")
                {
                    // The calling form is hidden while a popup is open, so the popup is not left
                    // behind it.
                    this.CallingForm.Visible = false;
                }

                if (EventType == "VIM.POPUP.CLOSE")
                {
                    // Brought to the front before it is shown again, so the form reappears on top
                    // once the popup closes.
                    this.CallingForm.BringToFront();
                    this.CallingForm.Show();
                }
            }
            catch (System.ObjectDisposedException)
            {
                //Do Nothing
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": " + ProcName + ": " + ex.Message);
            }
            finally
            {
            }
        }

        //********************************************************************
        //********************************************************************
        public void RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
        {
        }

        #endregion
    }
}
