/*
 * A WinForms user control that shows the title and date of one TIU DOCUMENT record and offers one
 * action button. The button either creates a note through a dialog or asks the host session to
 * open an existing note. Setting vTIUIEN, or using the IEN constructor, reads the record over an
 * IHSCMDAOLib server connection and moves the control into VIEW mode. Setting vMode rewrites the
 * button caption, and btnAction_Click dispatches on that caption. A SELNONEX session obtained in
 * SetContext is held for the control's life so EventCallback can hide and reshow the calling form
 * around popup events, and Dispose releases it. After a note is created, the control raises
 * TIUNoteAdded through a delegate built in the Load handler and, when that event has subscribers,
 * switches to VIEW with the button disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GalvoZa.BEH;
using System.Runtime.InteropServices;
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH.MDAO.FORMS
{
	#region TIU Note header control
	/// <summary>
	/// Implements ICSS_SessionEvents so the session created in SetContext can call back into
	/// EventCallback, RPCCallback and RPCCallbackError on this control.
	/// </summary>
	public class ctlTIUHeader : System.Windows.Forms.UserControl, SELNONEX.ICSS_SessionEvents
	{
		#region Class declarations and TIU Note Header event delegate
		/// <summary>
		/// Used both as the control's Name and as the prefix of the error messages passed to
		/// Utility.ShowError in this class.
		/// </summary>
		private const string ModuleName = "ctlTIUHeader";
		private System.ComponentModel.Container components;
    private System.Windows.Forms.TextBox txtNoteTitle;
    private System.Windows.Forms.TextBox txtNoteDate;
    private System.Windows.Forms.GroupBox grpTIUHeader;
    private System.Windows.Forms.Label lblNoteDate;
    private System.Windows.Forms.Label lblNoteTitle;
    private System.Windows.Forms.Button btnTIUAction;
    private System.Windows.Forms.Label lblTIUIEN;

    //To share with metholds
    private System.Drawing.Color ButtonColor = Color.Black;
    /// <summary>
    /// Width in pixels. 384 matches the designer size and is also the minimum that vControlWidth
    /// accepts.
    /// </summary>
    private int ControlWidth = 384;
    /// <summary>
    /// When true, enabling or disabling the whole control also enables or disables the action
    /// button and greys its text.
    /// </summary>
    private System.Boolean ButtonDisableActive = false;
    /// <summary>
    /// Form that hosts the control. EventCallback hides and shows it, btnAction_Click passes it by
    /// reference to the create dialog, and focus returns to it after every click.
    /// </summary>
    private System.Windows.Forms.Form CallingForm = null;
    private string FileNumber = null;
    private string FieldNumber = null;
    private string FieldName = null;
    /// <summary>
    /// Record number of the note, set through vTIUIEN or the IEN constructor and read by
    /// GetNoteData.
    /// </summary>
    private string TIUIEN = null;
    private string TIUDocumentClass = "3";
    /// <summary>
    /// Starts in ADD. The vMode setter keeps this field and the button caption in step.
    /// </summary>
    private CommonFormFunctions.TIUHeaderControlMode Mode = CommonFormFunctions.TIUHeaderControlMode.ADD;
    /// <summary>
    /// Filled from the create dialog after a note is made and reset to empty values after a view
    /// request, so the host can read the outcome of the last click.
    /// </summary>
    public ctlTIUHeader.ReturnValues_Structure ReturnValues = new ctlTIUHeader.ReturnValues_Structure();
    private TIUFunctions.TIU_Note_Titles_ParameterField_Enum ParameterField = TIUFunctions.TIU_Note_Titles_ParameterField_Enum.Ignore_Parm_Field;
    private System.Drawing.Font myFont;
    private string NoteTitle; // For future use
    /// <summary>
    /// Replaced on each GetNoteData call. Its all-default value is the sign that no note was read.
    /// </summary>
    private ctlTIUHeader.TIUNoteData_Structure TIUNoteData = new ctlTIUHeader.TIUNoteData_Structure();
    /// <summary>
    /// Created in ctlTIUHeader_Load as a wrapper around OnTIUNoteAdded, and invoked after a note is
    /// created from the dialog.
    /// </summary>
    private TIUNoteAddedEventHandler evtTIUNoteAdded;
    
    //Session and event handling stuff
    private SELNONEX.ICSS_Session xSession = null;
    #endregion
    
    /// <summary>
    /// Passed, together with ArrivalTime, to the create-note dialog in btnAction_Click. Both start
    /// at the default DateTime.
    /// </summary>
    private System.DateTime EncounterDate = new DateTime();
    private System.DateTime ArrivalTime = new DateTime();

    /// <summary>
    /// Releases the session COM object on both the disposing and finalizer paths, because it is not
    /// a managed component in the components container. The field is cleared so a second call skips
    /// it, and a garbage collection is forced at the end.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if (xSession != null) 
      { 
        System.Runtime.InteropServices.Marshal.ReleaseComObject(xSession);
        xSession = null; 
      }

      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }

      base.Dispose( disposing );
      GC.Collect();
    }


		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: a 384 by 88 group box holds the title and date boxes, their labels, the
		/// action button and a hidden IEN label. The text boxes get Enter handlers that push focus
		/// to the button.
		/// </summary>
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
      this.Name = ModuleName;
      this.Size = new System.Drawing.Size(384, 88);
      this.EnabledChanged += new System.EventHandler(this.ctlTIUHeader_EnabledChanged);
      this.Load += new System.EventHandler(this.ctlTIUHeader_Load);
      this.grpTIUHeader.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

    #region Control properties for appearance options
    /// <summary>
    /// Caption of the group box. A null value is stored as an empty string, so the getter never
    /// returns null.
    /// </summary>
    public string optControlTitleText
    {
      get
      {
        return this.grpTIUHeader.Text;
      }
      set
      {
        if (value == null) { this.grpTIUHeader.Text = ""; return; }
        this.grpTIUHeader.Text = value;
      }

    }
    //-------------------------------------------------------------------------------------
    
    public bool optBoldControlTitle
    {
      get
      {
        return this.grpTIUHeader.Font.Bold;
      }
      // Each set builds a new 10-point Font: bold Microsoft Sans Serif, or regular in the default
      // font family. The font is kept in the shared myFont field, so myFont only holds the font
      // from whichever bold setter ran last.
      set
      {
        if (value == true) 
        {
          this.myFont = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        
        }
        else
        {
          this.myFont = new Font(Control.DefaultFont.FontFamily.Name, 10, FontStyle.Regular);
        }

        // Assigning a font to the group box does not restyle its children, because the designer
        // gave each child an explicit font of its own.
        this.grpTIUHeader.Font = this.myFont;
      }
    }
    //-------------------------------------------------------------------------------------

    public bool optBoldNoteTitleLabel
    {
      get
      {
        return this.lblNoteTitle.Font.Bold;
      }
      set
      {
        if (value == true) 
        {
          this.myFont = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        
        }
        else
        {
          this.myFont = new Font(Control.DefaultFont.FontFamily.Name, 10, FontStyle.Regular);
        }

        // Only the title label changes; the title text box keeps its designer font.
        this.lblNoteTitle.Font = this.myFont;
      }
    }
    //-------------------------------------------------------------------------------------

    public bool optBoldNoteDateLabel
    {
      get
      {
        return this.lblNoteDate.Font.Bold;
      }
      set
      {
        if (value == true) 
        {
          this.myFont = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        }
        else
        {
          this.myFont = new Font(Control.DefaultFont.FontFamily.Name, 10, FontStyle.Regular);
        }

        // Only the date label changes; the date text box keeps its designer font.
        this.lblNoteDate.Font = this.myFont;
      }
    }
    //-------------------------------------------------------------------------------------

    public System.Drawing.Color optColorControlTitle
    {
      get
      {
        return this.grpTIUHeader.ForeColor;
      }
      set
      {
        this.grpTIUHeader.ForeColor = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public System.Drawing.Color optColorNoteTitleLabel
    {
      get
      {
        return this.lblNoteTitle.ForeColor;
      }
      set
      {
        this.lblNoteTitle.ForeColor = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public System.Drawing.Color optColorNoteDateLabel
    {
      get
      {
        return this.lblNoteDate.ForeColor;
      }
      set
      {
        this.lblNoteDate.ForeColor = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public bool optBoldButtonText
    {
      get
      {
        return this.btnTIUAction.Font.Bold;
      }
      set
      {
        if (value == true) 
        {
          this.myFont = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        
        }
        else
        {
          this.myFont = new Font(Control.DefaultFont.FontFamily.Name, 10, FontStyle.Regular);
        }

        // Only the weight and size change, never the caption text, so the caption-based dispatch
        // in btnAction_Click is unaffected.
        this.btnTIUAction.Font = this.myFont;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public System.Drawing.Color optColorButton
    {
      get
      {
        return this.ButtonColor;
      }
      set
      {
        // Stored as well as applied so that ctlTIUHeader_EnabledChanged can restore this colour
        // after greying the button.
        this.ButtonColor = value;
        this.btnTIUAction.ForeColor = this.ButtonColor;
      }
    }
    #endregion

    #region Public properties
    public int vControlWidth
    {
      get
      {
        return this.ControlWidth;
      }
      set
      {
        // Values below 384 are rejected with a message, and the stored width is reset to 384
        // without re-laying out. For example, setting 300 leaves the current layout as it was.
        if (value< 384)
        {
          System.Windows.Forms.MessageBox.Show("The TIU Header Control width cannot be less than 384",
            "Invalid width",
            System.Windows.Forms.MessageBoxButtons.OK, 
            System.Windows.Forms.MessageBoxIcon.Exclamation);
          ControlWidth = 384;
        }
        else
        {
          this.ControlWidth = value;
          // Re-lays out the child controls for the accepted width.
          this.ResizeTIUHeaderControl();
        }
      }
    }
    //-------------------------------------------------------------------------------------
    
    public System.Boolean vButtonDisableActive
    {
      get
      {
        return this.ButtonDisableActive;
      }
      set
      {
        // Read only by ctlTIUHeader_EnabledChanged.
        this.ButtonDisableActive = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public System.Windows.Forms.Form vCallingForm
    {
      get
      {
        return this.CallingForm;
      }
      set
      {
        // EventCallback does nothing while this is null, and btnAction_Click only refocuses it
        // when it is set.
        this.CallingForm = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public string vFileNumber
    {
      get
      {
        return this.FileNumber;
      }
      set
      {
        this.FileNumber = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public string vFieldNumber
    {
      get
      {
        return this.FieldNumber;
      }
      set
      {
        this.FieldNumber = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public string vFieldName
    {
      get
      {
        return this.FieldName;
      }
      set
      {
        this.FieldName = value;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public string vTIUIEN
    {
      get
      {
        return this.TIUIEN;
      }
      set
      {
        this.TIUIEN = value;
        // The raw value is stored even when it is not numeric. Only a non-empty numeric value
        // triggers a server read; any other value blanks both text boxes and leaves the mode
        // unchanged.
        if ((value != null) && (value != "") && (Utility.IsNumeric((string)value)))
        {
          // On a successful read this also switches the control into VIEW mode.
          this.DisplayNoteTitleAndDate((string)value);
        }
        else
        {
          this.txtNoteTitle.Clear();
          this.txtNoteDate.Clear();
        }
      }
    }
    //-------------------------------------------------------------------------------------
    
    public string vTIUDocumentClass
    {
      get
      {
        return this.TIUDocumentClass;
      }
      set
      {
        this.TIUDocumentClass = value;
      }
    }
    //-------------------------------------------------------------------------------------
    public CommonFormFunctions.TIUHeaderControlMode vMode
    {
      get
      {
        return this.Mode;
      }
      set
      {
        this.Mode = value;
        // The caption set here is the value btnAction_Click switches on, so the mode and the
        // caption must always change together.
        this.SetActionButton(this.Mode);
      }
    }
    //-------------------------------------------------------------------------------------
    
    public TIUFunctions.TIU_Note_Titles_ParameterField_Enum vParameterField
    {
      get
      {
        return this.ParameterField;
      }
      set
      {
        this.ParameterField = value;
      }
    }
    //-------------------------------------------------------------------------------------
    #endregion

    #region TIUNoteAdded event handling
    public delegate void TIUNoteAddedEventHandler(object sender, System.EventArgs e);
    /// <summary>
    /// Raised by OnTIUNoteAdded after a note has been created from the dialog.
    /// </summary>
    public event TIUNoteAddedEventHandler TIUNoteAdded;
    //-------------------------------------------------------------------------------------

    public void AddOnTIUNoteAddedEventHandler(TIUNoteAddedEventHandler handler)
    {
      try
      {
        // Same effect as subscribing with += directly; the wrapper only routes exceptions to
        // Utility.ShowError.
        this.TIUNoteAdded += handler;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError("ctlTIUHeader: AddOnTIUNoteAddedEventHandler: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------
    
    public void RemoveOnTIUNoteAddedEventHandler(TIUNoteAddedEventHandler handler)
    {
      try
      {
        this.TIUNoteAdded -= handler;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError("ctlTIUHeader: RemoveOnTIUNoteAddedEventHandler: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------
    
    private void OnTIUNoteAdded(object o, System.EventArgs e)
    {
      try
      {
        // The switch to VIEW and the disabled button happen only when at least one handler is
        // attached. With no handlers, the control stays in ADD and its button stays live.
        if (this.TIUNoteAdded != null) 
        {
          this.TIUNoteAdded(o, e);
          // Goes through vMode so the caption becomes View Note as well.
          this.vMode = CommonFormFunctions.TIUHeaderControlMode.VIEW;
          this.btnTIUAction.Enabled = false;
        }
      }
      catch (System.Exception ex)
      {
        Utility.ShowError("ctlTIUHeader: OnTIUNoteAdded: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------
    #endregion
    
    #region Constructors
    public ctlTIUHeader()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			this.InitializeComponent();
      try
      {
        // Parent is not yet set while a constructor runs, so the host assigns vCallingForm later
        // when it needs popup handling and refocusing.
        this.vCallingForm = (System.Windows.Forms.Form)this.Parent;
        this.SetContext();
        // Starts hidden; the host is expected to show it.
        this.Visible = false;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": ctlTIUHeader: " + ex.Message);
      }
		}
    //-------------------------------------------------------------------------------------

    public ctlTIUHeader(System.Windows.Forms.Form owner, CommonFormFunctions.TIUHeaderControlMode eMode, string strTIUIEN)
    {
      this.InitializeComponent();
      try
      {
        this.vCallingForm = owner;
        this.SetContext();
        this.vMode = eMode;
        // The mode was applied before this check, so an invalid IEN still leaves the requested
        // caption. The throw lands in the catch below, which reports it and disables the whole
        // control.
        if ((strTIUIEN == null) || (strTIUIEN == "") || (! Utility.IsNumeric(strTIUIEN)))
        {
          throw (new Exception("The passed TIU Note IEN ('" + strTIUIEN + "') is invalid"));
        }
        this.TIUIEN = strTIUIEN;
        // Reads the title and date and, on success, moves to VIEW, overriding eMode.
        this.DisplayNoteTitleAndDate(strTIUIEN);
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": ctlTIUHeader: " + ex.Message);
        this.Enabled = false;
      }
    }
    //-------------------------------------------------------------------------------------
    
    public ctlTIUHeader(System.Windows.Forms.Form owner, CommonFormFunctions.TIUHeaderControlMode eMode)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			this.InitializeComponent();
      try
      {
        this.vCallingForm = owner;
        this.SetContext();
        // Creates the control without a note. A note can be attached later through vTIUIEN.
        this.vMode = eMode;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": ctlTIUHeader: " + ex.Message);
      }
		}

    /// <summary>
    /// Gets the session from a new server object and subscribes this control to the popup show and
    /// close events, which then arrive in EventCallback. The session is kept in xSession until
    /// Dispose releases it. A failure here is reported but does not stop construction.
    /// </summary>
    private void SetContext()
    {
      try
      {
        SELNONEX.CSS_Server xSrv = new SELNONEX.CSS_ServerClass();
      
        xSession = xSrv.Session;
        xSession.EventSubscribe("VIM.POPUP.SHOW", this);
        xSession.EventSubscribe("VIM.POPUP.CLOSE", this);
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": SetContext: " + ex.Message);
      }
    }
    #endregion

    #region TIU Header Control methods
    /// <summary>
    /// Widens the control and group box to ControlWidth, makes the title box 24 pixels narrower,
    /// and aligns the button's right edge near the end of the title box. For example, a width of
    /// 500 gives a 476-pixel title box and a button at Left 357 (476 - 136 + 17).
    /// </summary>
    private void ResizeTIUHeaderControl()
    {
      try
      {
        this.Width = this.ControlWidth;
        this.grpTIUHeader.Width = this.Width;
        this.txtNoteTitle.Width = this.grpTIUHeader.Width - 24;
        this.btnTIUAction.Left = this.txtNoteTitle.Width - this.btnTIUAction.Width + 17;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": ResizeTIUHeaderControl: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------
    #endregion
    
    #region File Functions
    private bool DefineTIUDOCUMENTFileFields(ref IHSCMDAOLib.IMFile TIUFile)
    {
      //Define the fields of the TIU DOCUMENT file
      try
      {
        // Maps names to field numbers of the TIU DOCUMENT file on the passed file object, so
        // values can later be read by name through get_Value. A null object is reported as an
        // error and gives false.
        if (TIUFile == null) { throw (new Exception("Error defining the TIU DOCUMENT file structure")); }
        TIUFile.FieldAttributes = true;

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
        // True once every mapping has been set. An exception from the file object is reported and
        // gives false.
        return true;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": DefineTIUDocumentFields: " + ex.Message);
        return false;
      }
    }
    //-------------------------------------------------------------------------------------
    
    private void DisplayNoteTitleAndDate(string strTIUIEN)
    {
      // Connects to the server, reads the note's document type and note date from one record,
      // fills the two text boxes and switches to VIEW. The finally block releases the server and
      // file objects whatever path is taken.
      IHSCMDAOLib.IServer oServer = new IHSCMDAOLib.ServerClass();
      IHSCMDAOLib.IMFile oTIUFile = new IHSCMDAOLib.MFileClass();
      string strServerError = null;

      try
      {
        // Cleared first so a failed or skipped read leaves the boxes empty rather than showing the
        // previous note.
        this.txtNoteDate.Clear();
        this.txtNoteTitle.Clear();
        this.lblTIUIEN.Text = "";
        // An IEN that is empty or not numeric just leaves the cleared boxes; no error is shown.
        if ((strTIUIEN == null || strTIUIEN == "") || (!Utility.IsNumeric(strTIUIEN))) { return; }

        //Connect to server
        if (!oServer.Connect())
        {
          strServerError = oServer.LastError;
          throw (new Exception("Unable to connect to server: " + strServerError));
        }
        
        oTIUFile = (IHSCMDAOLib.IMFile)oServer.CreateFileObject();
        // File number of the TIU DOCUMENT file, as the messages below name it. Only the two
        // displayed fields are mapped.
        oTIUFile.File = "8925";
        oTIUFile.Max = 99;
        oTIUFile.set_Field("DocumentType", ".01");
        oTIUFile.set_Field("DateTimeOfNote", "1301");
        oTIUFile.IEN = strTIUIEN;

        if (!oTIUFile.OpenFile())
        {
          strServerError = oTIUFile.LastError;
          // An empty LastError is treated as no matching record, which is shown as a warning and
          // ends the method.
          if (strServerError != "")
          {
            System.Windows.Forms.MessageBox.Show("Error opening the TIU DOCUMENT file: " + strServerError);
          }
          else
          {
            System.Windows.Forms.MessageBox.Show("No record with an IEN of '" + strTIUIEN +
              "' was found in the TIU DOCUMENT file",
              "TIU Note not found",
              System.Windows.Forms.MessageBoxButtons.OK,
              System.Windows.Forms.MessageBoxIcon.Exclamation);
            return;
          }
        }

        // Exactly one record is required. Zero or several records are reported as errors, and the
        // boxes stay empty.
        if (oTIUFile.RecordCount != 1) { throw (new Exception("Expected 1 record to be returned from the TIU DOCUMENT file, " + oTIUFile.RecordCount.ToString().Trim() + " records were returned")); }
        oTIUFile.MoveFirst();
        this.txtNoteTitle.Text = oTIUFile.get_Value("DocumentType", null);
        // Only the date part is shown here, while the create path shows both date and time.
        this.txtNoteDate.Text = DateFunctions.FMDateStrToDate(oTIUFile.get_Value("DateTimeOfNote", null)).ToShortDateString();
        this.vMode = CommonFormFunctions.TIUHeaderControlMode.VIEW;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": DisplayNoteTitleAndDate: " + ex.Message);
      }
      finally
      {
        if (oServer != null)
        {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(oServer);
          oServer = null;
        }
        if (oTIUFile != null)
        {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(oTIUFile);
          oTIUFile = null;
        }
      }
    }
    //-------------------------------------------------------------------------------------
    #endregion

    #region Action Button Methods
    private void SetActionButton(CommonFormFunctions.TIUHeaderControlMode eMode)
    {
      try
      {
        // ADD and VIEW are the only modes with a caption. Any other value is reported and leaves
        // the previous caption in place.
        switch (eMode)
        {
          case CommonFormFunctions.TIUHeaderControlMode.ADD:
            this.btnTIUAction.Text = "Create Note";
            break;
          case CommonFormFunctions.TIUHeaderControlMode.VIEW:
            this.btnTIUAction.Text = "View Note";
            break;
          default:
            throw (new Exception("Invalid mode passed"));
        }
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": SetActionButton: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------

    public void HideActionButton()
    {
      try
      {
        this.btnTIUAction.Hide();
        // Disabled as well as hidden, so it cannot be triggered while out of view.
        this.btnTIUAction.Enabled = false;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": HideActionButton: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------

    public void ShowActionButton()
    {
      try
      {
        this.btnTIUAction.Show();
        // Re-enables unconditionally, even if OnTIUNoteAdded had disabled the button.
        this.btnTIUAction.Enabled = true;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": ShowActionButton: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------

    private bool GetNoteData()
    {
      // Reads one TIU DOCUMENT record for TIUIEN into TIUNoteData and returns true, including when
      // there is nothing to read. It returns false only after a reported error. btnAction_Click
      // tells the two true cases apart by comparing TIUNoteData with a fresh default structure.
      IHSCMDAOLib.IServer oServer = new IHSCMDAOLib.ServerClass();
      IHSCMDAOLib.IMFile oDocument = null;
      string strServerError = null;

      try
      {
        // Reset first so an early return leaves every field null, which is the sentinel checked in
        // btnAction_Click.
        this.TIUNoteData = new TIUNoteData_Structure();
        if ((this.TIUIEN == null) || (this.TIUIEN.Trim() == "")) { return true; }
        
        //Connect to server
        if (!oServer.Connect())
        {
          strServerError = oServer.LastError;
          throw (new Exception("Unable to connect to server: " + strServerError));
        }
        
        oDocument = (IHSCMDAOLib.IMFile)oServer.CreateFileObject();
        oDocument.File = "8925";
        oDocument.IEN = this.TIUIEN;
        oDocument.Max = 1;
        // The record number itself is mapped as a field so that it comes back in TIUNoteData.IEN.
        oDocument.set_Field("IEN", "IEN");
        oDocument.set_Field("Patient", ".02");
        oDocument.set_Field("Title", ".01");
        oDocument.set_Field("RefDateTime", "1301");
        oDocument.set_Field("Author", "1202");
        oDocument.set_Field("HospitalLocation", "1205");
        oDocument.set_Field("SigStat", "1505");
        oDocument.set_Field("VisitDate", ".03");
        oDocument.set_Field("DischargeDate", "1304");
      
        if (!oDocument.OpenFile()) 
        { 
          strServerError = oDocument.LastError;
          // A non-empty error text is raised as an error. An empty one means no record, which
          // returns true with empty data.
          if (strServerError != "")
          {
            throw (new Exception("Error opening the TIU DOCUMENT file: " + strServerError));
          }
          else
          {
            return true;
          }
        }

        // An opened file with no rows also counts as no note.
        if (oDocument.RecordCount <= 0) { return true; }

        oDocument.MoveFirst();

        this.TIUNoteData.IEN = oDocument.get_Value("IEN", null);
        // Several values are read under a '-P' name next to the plain name registered above,
        // giving separate IEN and name strings for the author, location, patient and title.
        this.TIUNoteData.AuthorIEN = oDocument.get_Value("Author-P", null);
        this.TIUNoteData.AuthorName = oDocument.get_Value("Author", null);
        this.TIUNoteData.DischargeDate = oDocument.get_Value("DischargeDate", null);
        this.TIUNoteData.HospitalLocationIEN = oDocument.get_Value("HospitalLocation-P", null);
        this.TIUNoteData.HospitalLocationName = oDocument.get_Value("HospitalLocation", null);
        // Fields not read from the file are set to empty strings. This also guarantees that a
        // filled structure never equals the default one.
        this.TIUNoteData.NumOfImages = "";
        this.TIUNoteData.PatientIEN = oDocument.get_Value("Patient-P", null);
        this.TIUNoteData.PatientName = oDocument.get_Value("Patient", null);
        this.TIUNoteData.ReferenceDateTime = oDocument.get_Value("RefDateTime", null);
        this.TIUNoteData.SignatureStatus = oDocument.get_Value("SigStat", null);
        this.TIUNoteData.Template = "";
        this.TIUNoteData.TemplateRPCName = "";
        this.TIUNoteData.TitleIEN = oDocument.get_Value("Title-P", null);
        this.TIUNoteData.TitleName = oDocument.get_Value("Title", null);
        this.TIUNoteData.VarPtrToReq = "";
        this.TIUNoteData.VisitDateTime = oDocument.get_Value("VisitDate", null);
        return true;
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": GetNoteData: " + ex.Message);
        return false;
      }
      finally
      {
        if (oServer != null)
        {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(oServer);
          oServer = null;
        }
        if (oDocument != null)
        {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(oDocument);
          oDocument = null;
        }
      }
    }
    //-------------------------------------------------------------------------------------

    private bool ValidateNewNoteParms()
    {
      return true;
    }
    //-------------------------------------------------------------------------------------
    #endregion

    #region Control Events
    private void ctlTIUHeader_EnabledChanged(object sender, System.EventArgs e)
    {
      try
      {
        // Without ButtonDisableActive, enabling or disabling the control leaves the button's own
        // Enabled value and colour untouched.
        if (this.ButtonDisableActive)
        {
          this.btnTIUAction.Enabled = this.Enabled;
          if (this.Enabled)
          {
            // Restores the colour last set through optColorButton.
            this.btnTIUAction.ForeColor = this.ButtonColor;
          }
          else
          {
            this.btnTIUAction.ForeColor = System.Drawing.Color.Gray;
          }
        }
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": ctlTIUHeader_EnabledChanged: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------
    
    private void btnAction_Click(object sender, System.EventArgs e)
    {
      // This local shadows the xSession field, so the finally block releases only the session
      // fetched in the view path. The subscribed session in the field stays alive.
      SELNONEX.ICSS_Session xSession = null;
      string strArgs = null;
      // Nineteen slots for the caret-delimited argument string sent with EXTNOTE.
      string[] arXfer = new string[19];
      // Built before the switch on every click, even for View Note, and disposed in finally.
      GalvoZa.BEH.frmTIUHeaderInfo oTIUHeaderInfo = new frmTIUHeaderInfo(ref this.CallingForm, this.ParameterField, this.EncounterDate, this.ArrivalTime, this.NoteTitle);
      
      try
      {
        // Dispatches on the caption set by SetActionButton, compared after upper-casing and
        // trimming.
        switch(this.btnTIUAction.Text.ToUpper().Trim())
        {
          case "CREATE NOTE":
            // Shown modally, owned by this control. Unless cancelled, the dialog returns the new
            // note's data through NoteData.
            oTIUHeaderInfo.ShowDialog(this);
            if (oTIUHeaderInfo.Cancelled)
            {
              System.Windows.Forms.MessageBox.Show("Creation of the TIU note was cancelled",
                "TIU Create Cancelled",
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
              return;
            }
            this.ReturnValues = new ReturnValues_Structure();
            this.ReturnValues.NoteIEN = oTIUHeaderInfo.NoteData.TIUNoteIEN;
            this.ReturnValues.NoteTitle = oTIUHeaderInfo.NoteData.TIUNoteTitle;
            this.ReturnValues.NoteTitleIEN = oTIUHeaderInfo.NoteData.TIUNoteTitleIEN;
            this.ReturnValues.NoteDate = oTIUHeaderInfo.NoteData.TIUNoteDate;

            // Here the date box shows both date and time, unlike DisplayNoteTitleAndDate.
            this.txtNoteTitle.Text = this.ReturnValues.NoteTitle;
            this.txtNoteDate.Text = this.ReturnValues.NoteDate.ToShortDateString() + " " + this.ReturnValues.NoteDate.ToShortTimeString();
            // Calls OnTIUNoteAdded through the delegate made in ctlTIUHeader_Load. That method
            // raises TIUNoteAdded and, when the event is handled, moves the control to VIEW.
            this.evtTIUNoteAdded(this, new System.EventArgs());
            break;
          case "VIEW NOTE":
            SELNONEX.CSS_Server xSrv = new SELNONEX.CSS_ServerClass();
            xSession = xSrv.Session;
            // A session id of zero or less is treated as a context that did not initialise.
            if ((xSession == null) || (xSession.SessionID <= 0)) { throw (new Exception("The Session context object did not initialize correctly")); }
            // Opening a note depends on some component listening for EXTNOTE. With no subscriber,
            // the user is told to load the notes component.
            if (!xSession.EventHasSubscribers("EXTNOTE")) 
            { 
              System.Windows.Forms.MessageBox.Show("The TIU NOTES component MUST BE LOADED in the VueCentric environment to be able to create a TIU note."
                + "  Please load the notes component and try again.",
                "Notes component not loaded",
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
              return;
            }

            if (!GetNoteData()) { throw (new Exception("Error getting the note data!")); }

            // True when GetNoteData returned early (no IEN, no record, or an open failure with no
            // error text), because every field is then still null.
            if (this.TIUNoteData.Equals(new TIUNoteData_Structure()))
            {
              throw (new Exception("No data was returned for TIU Note IEN '" + this.TIUIEN + "'"));
            }

            // Every slot starts as an empty string before the three known values are set.
            for (int i = 0; i <= 18; i++)
            {
              arXfer[i] = "";
            }

            // Slot 0 is "0", slot 1 the note IEN, slot 2 the title name and slot 18 "1"; the 15
            // slots between stay empty. Joining the 19 slots gives 18 carets, for example
            // "0^123^Title" followed by sixteen carets and a final "1".
            arXfer[0] = "0";
            arXfer[1] = this.TIUNoteData.IEN;
            arXfer[2] = this.TIUNoteData.TitleName;
            arXfer[18] = "1";
            strArgs = "";
            for (int i = 0; i <= 18; i++)
            {
              strArgs = strArgs + arXfer[i];
              if (i < 18) { strArgs = strArgs + "^"; }
            }

            // Fired locally so EXTNOTE subscribers in this session receive the argument string.
            xSession.EventFireLocal("EXTNOTE", strArgs);

            // The view path clears ReturnValues so a host reading them after a view sees no new
            // note.
            this.ReturnValues = new ReturnValues_Structure();
            this.ReturnValues.NoteIEN = null;
            this.ReturnValues.NoteTitle = null;
            this.ReturnValues.NoteTitleIEN = null;
            this.ReturnValues.NoteDate = new DateTime();
            break;
          default:
            throw (new Exception("Button text '" + this.btnTIUAction.Text + "' is invalid"));
        }
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": btnAction_Click: " + ex.Message);
      }
      finally
      {
        // Runs on every outcome, including cancel and errors, so focus returns to the host form
        // whenever one is set.
        if (this.CallingForm != null) { this.CallingForm.Focus(); }
        if (xSession != null)
        {
          System.Runtime.InteropServices.Marshal.ReleaseComObject(xSession);
          xSession = null;
        }
        oTIUHeaderInfo.Dispose();
      }
    }
    //-------------------------------------------------------------------------------------

    private void ctlTIUHeader_Load(object sender, System.EventArgs e)
    {
      try
      {
        // Wraps OnTIUNoteAdded so btnAction_Click can raise the public event through one private
        // delegate.
        this.evtTIUNoteAdded = new TIUNoteAddedEventHandler(this.OnTIUNoteAdded);
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": ctlTIUHeader_Load: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------

    private void txtNoteTitle_Enter(object sender, System.EventArgs e)
    {
      try
      {
      // Moving focus away on entry keeps the text box from holding focus, so both boxes act as
      // display-only fields.
      this.btnTIUAction.Focus();
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": txtNoteTitle_Enter: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------
    
    private void txtNoteDate_Enter(object sender, System.EventArgs e)
    {
      try
      {
        this.btnTIUAction.Focus();
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": txtNoteDate_Enter: " + ex.Message);
      }
    }
    //-------------------------------------------------------------------------------------
    #endregion

    #region Structures
    public struct ReturnValues_Structure
    {
      /// <summary>
      /// Taken from the dialog's NoteData after a create. All null, with a default NoteDate, after
      /// a view.
      /// </summary>
      public string NoteIEN;
      public string NoteTitle;
      public string NoteTitleIEN;
      public System.DateTime NoteDate;
    };
    //-------------------------------------------------------------------------------------

    public struct TIUNoteData_Structure
    {
      /// <summary>
      /// Populated by GetNoteData. All fields null means no note was read.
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
      /// <summary>
      /// Not read from the file: GetNoteData sets this and NumOfImages, Template and
      /// TemplateRPCName to empty strings.
      /// </summary>
      public string VarPtrToReq;
      public string NumOfImages;
      public string Template;
      public string TemplateRPCName;
    };
    #endregion

    #region ICSS_SessionEvents implementation
    /// <summary>
    /// Empty body required by the interface; this class issues no RPC calls through the session.
    /// </summary>
    public void RPCCallback(int Handle, string Data)
    {
    }
    
    /// <summary>
    /// Handles the two events subscribed in SetContext: it hides the calling form while a popup
    /// shows and brings the form back to the front when the popup closes. Other event types are
    /// ignored.
    /// </summary>
    public void EventCallback(string EventType, string EventStub)
    {
      try
      {
        // Without a calling form there is nothing to hide or show.
        if (this.CallingForm == null) { return; }
        if (EventType == "VIM.POPUP.SHOW")
        {
          this.CallingForm.Visible = false;
        }

        if (EventType == "VIM.POPUP.CLOSE")
        {
          this.CallingForm.BringToFront();
          this.CallingForm.Show();
        }
      }
      catch (System.ObjectDisposedException)
      {
        //Eat the exception; The form has passed its life, but somehow we still got an event callback
      }
      catch (System.Exception ex)
      {
        Utility.ShowError(ModuleName + ": EventCallback: " + ex.Message);
      }
    }

    /// <summary>
    /// Empty body required by the interface; RPC errors are not handled here.
    /// </summary>
    public void RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
    {
    }
    #endregion
  }
  #endregion
}
