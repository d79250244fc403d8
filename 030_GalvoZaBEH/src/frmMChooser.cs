/*
 * Provides a modal picker dialog that lists records from a server file, or from column data the
 * caller supplies, and returns the user's choice through public fields. A constructor fixes the
 * mode: a built-in ChooserDataType, a validated generic file description, or a DataList. The Load
 * event then runs InitForm, which connects the server, sets the captions, builds FileAttributes,
 * lays out the columns and calls LoadLV. LoadLV lists a small file at once; a larger one waits for
 * filter text and then tries each cross-reference until one returns rows, and DisplayData turns
 * the open cursor into list rows. For some files a most-recently-used list is shown first and is
 * updated on OK. The session, user, patient, server and file COM references are released in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GalvoZa.BEH;
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH
{
    // ********************************************************
    // * WARNING: DEPENDENT ON MODULE AND FORM NAMES
    // ********************************************************
    //


    public class frmMChooser : System.Windows.Forms.Form
{

	/// <summary>
	/// Used as the form's Name in InitializeComponent. The error texts below spell out the class
	/// name literally and do not use this constant.
	/// </summary>
	private const string ModuleName = "frmMChooser";

	/// <summary>
	/// Describes one lookup as parallel arrays indexed by field position. FieldName, FieldIndex,
	/// FieldLength, ColumnWidth and ColumnTitle each hold FieldCount entries, and every layout
	/// written out in DefineFileAttributes puts the IEN field at position 0. FormatColumns,
	/// DisplayData and btnOK_Click all rely on this positional order, so list column n (n &gt;= 1)
	/// is the n-th non-IEN field.
	/// </summary>
	public struct ChooserFileInfo_Structure
	{
		/// <summary>
		/// Server file name assigned to MFile.File. DisplayMRUs also switches on it to decide
		/// whether the file has an MRU list.
		/// </summary>
		public string FileName;

		/// <summary>
		/// Cross-references that LoadLV tries in array order. The first one that yields records is
		/// used for the listing.
		/// </summary>
		public string[] XRef;

		/// <summary>
		/// Number of entries each parallel array must hold. The generic constructor rejects any
		/// description whose arrays do not have exactly this many.
		/// </summary>
		public int FieldCount;

		/// <summary>
		/// Name under which a field is registered on the file object with set_Field and read back
		/// with get_Value. The names IEN and CODE are matched specially by FormatColumns,
		/// FirstVisibleNonCodeColumn and btnOK_Click.
		/// </summary>
		public string[] FieldName;

		/// <summary>
		/// Passed with the field name to set_Field. DataList layouts leave it null.
		/// </summary>
		public string[] FieldIndex;

		public int[] FieldLength;

		/// <summary>
		/// List view column width. A value of 0 hides the column, but the value is still loaded as
		/// a sub-item. FirstVisibleNonCodeColumn treats only widths above 0 as visible.
		/// </summary>
		public int[] ColumnWidth;

		public string[] ColumnTitle;

		/// <summary>
		/// Optional screen expression. LoadLV passes it to the file object only when it is set.
		/// </summary>
		public string Screen;
	}

	/// <summary>
	/// The layout currently in force. Every DefineFileAttributes call rebuilds it, and
	/// FormatColumns, LoadLV, DisplayData, FirstVisibleNonCodeColumn, DisplayMRUs and btnOK_Click
	/// all read it.
	/// </summary>
	private ChooserFileInfo_Structure FileAttributes;

	/// <summary>
	/// Selects the layout and the captions. The generic and DataList constructors force it to
	/// Generic or DataList.
	/// </summary>
	private MDAOFunctions.ChooserDataType DataType;

	/// <summary>
	/// Validated caller description kept by the generic constructor. DefineFileAttributes copies
	/// its FileInfo into FileAttributes, and SetForm reads its captions.
	/// </summary>
	private frmMChooserGenericChooserProperties_Structure GenericDataValues;

	/// <summary>
	/// Set by DisplayMRUs together with MRUActive. btnOK_Click uses it to decide whether codes or
	/// item text are written back to the MRU list.
	/// </summary>
	private MRUFunctions.MRUDataType MRUDataType;

	/// <summary>
	/// Caller-supplied column data. It is stored only after the DataList constructor has checked
	/// it.
	/// </summary>
	private DataList_Structure DataList;

	/// <summary>
	/// True only after the DataList constructor succeeds. LoadLV then builds rows from DataList
	/// without querying the server, and InitForm skips the MRU list.
	/// </summary>
	private bool DataListMode = false;

	/// <summary>
	/// Set by LoadLV's count pass. It is true when the file held no more than intMaxLVItems
	/// records, so everything is listed without a filter. InitForm shows MRUs only while it is
	/// false.
	/// </summary>
	private bool blShortList = false;

	/// <summary>
	/// Copied to lvChooser.MultiSelect in InitForm. The selection arrays filled on OK have one slot
	/// per selected row.
	/// </summary>
	private bool MultiSelect = false;

	/// <summary>
	/// Values from an earlier choice. Exactly one value prefills the filter box in SetForm. Two or
	/// more make DisplayData preselect rows whose field 1 value equals one of them exactly.
	/// </summary>
	private string[] ExistingItems;

	/// <summary>
	/// Filled on OK only when the layout has at least three fields and field 1 is named CODE.
	/// Otherwise it keeps whatever value it had.
	/// </summary>
	public string[] SelectedCodes;

	/// <summary>
	/// Display text chosen on OK, one entry per selected row in selection order. Clear sets it to
	/// null.
	/// </summary>
	public string[] SelectedItems;

	/// <summary>
	/// IEN of each selected row, taken from the item text, which is the hidden column 0.
	/// </summary>
	public string[] SelectedIENs;

	/// <summary>
	/// Set true by Cancel and false by OK and Clear. Callers read it after the dialog closes.
	/// </summary>
	public bool blCancelled = false;

	/// <summary>
	/// True only when the user confirmed the Clear button.
	/// </summary>
	public bool blClear = false;

	/// <summary>
	/// Read by InitForm and LoadLV to show or hide btnClear. It must be set before the form loads
	/// to take effect on the first display.
	/// </summary>
	public bool ShowClearButton = true;

	/// <summary>
	/// Created with the form. InitForm disconnects it if it is open and replaces it with a new
	/// connected instance before any file is read.
	/// </summary>
	private IHSCMDAOLib.IServer MCServer = new IHSCMDAOLib.ServerClass();

	/// <summary>
	/// The current file cursor. DefineFileAttributes and LoadLV replace it with a new object from
	/// MCServer whenever the query changes, and DisplayData and btnMore_Click read through it.
	/// </summary>
	private IHSCMDAOLib.MFile MCFile;

	/// <summary>
	/// Helper libraries for MRU lists, sensitive-patient checks and DAO functions.
	/// ReleaseCOMObjects only drops these references.
	/// </summary>
	private MRUFunctions MRULib = new MRUFunctions();

    private SPTFunctions SPTLib = new SPTFunctions();

    private MDAOFunctions MDAOLib = new MDAOFunctions();

    /// <summary>
    /// Session, patient and user services obtained in SetContext. The patient or user handle
    /// supplies the MRU key when MRUIEN has not been set.
    /// </summary>
    private SELNONEX.ICSS_Session xSession;

    private CSS_User.ICSS_User xUser;

    private CSS_Patient.ICSS_Patient xPatient;

    //	Maximum number of items that the View will show at one time
    private int intMaxLVItems = 50;

	private string qt;

	/// <summary>
	/// The current user's handle as trimmed text, set by SetContext.
	/// </summary>
	private string strUserIEN;

	/// <summary>
	/// Set by DisplayMRUs when the file has an MRU type. btnOK_Click updates the MRU list only
	/// while it is true.
	/// </summary>
	private bool MRUActive = false;

	/// <summary>
	/// Decides which handle fills MRUIEN when none was supplied. It defaults to the current
	/// patient.
	/// </summary>
	private MRUFunctions.MRULookupType MRULookupType = MRUFunctions.MRULookupType.LookupByPatient;

	/// <summary>
	/// MRU key. If it is still null when DisplayMRUs runs, it is taken from the patient or user
	/// handle.
	/// </summary>
	private string MRUIEN = null;

	/// <summary>
	/// Caller-set caption overrides. Each one wins over SetForm's per-type default only when it is
	/// not blank.
	/// </summary>
	private string formcaption = null;

	private string datatypecaption = null;

    private string filtercaption = null;

	/// <summary>
	/// Designer controls. btnApply runs the filter, btnMore pages through the cursor, lblMRU marks
	/// an MRU listing, and lvChooser holds the rows.
	/// </summary>
	private System.Windows.Forms.Button btnMore;
	private System.Windows.Forms.Button btnCancel;
	private System.Windows.Forms.Button btnOK;
	private System.Windows.Forms.Label lblDataType;
	private System.Windows.Forms.ListView lvChooser;
	private System.Windows.Forms.Button btnApply;
	private System.Windows.Forms.Label lblFilterText;
	private System.Windows.Forms.TextBox txtFilter;
	private System.Windows.Forms.Button btnClear;
	private System.Windows.Forms.Label lblMRU;
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;
	
	/// <summary>
	/// Input for the generic constructor: a full file layout plus captions and MRU settings. The
	/// constructor checks every member except the MRU ones before the form accepts it.
	/// </summary>
	public struct frmMChooserGenericChooserProperties_Structure
	{
		public ChooserFileInfo_Structure FileInfo;
		public string FormTitle;
		public string LabelTitle;
		public string FilterText;
		/// <summary>
		/// Copied into MRULookupType by the generic constructor, which overrides the patient
		/// default.
		/// </summary>
		public MRUFunctions.MRULookupType MRULookupType;
		public string MRUPersonOrUserIEN;
	}

	/// <summary>
	/// Releases the COM references first on every call, whether or not disposing is true. It then
	/// disposes the designer components and the base form, and finally forces a full garbage
	/// collection.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Also runs on the finalizer path, where disposing is false. ReleaseCOMObjects null-checks
		// each reference, so a second Dispose finds nothing left to release.
		ReleaseCOMObjects();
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
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
			this.btnMore = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblDataType = new System.Windows.Forms.Label();
			this.lvChooser = new System.Windows.Forms.ListView();
			this.btnApply = new System.Windows.Forms.Button();
			this.lblFilterText = new System.Windows.Forms.Label();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.lblMRU = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnMore
			// 
			this.btnMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnMore.Location = new System.Drawing.Point(120, 392);
			this.btnMore.Name = "btnMore";
			this.btnMore.Size = new System.Drawing.Size(104, 32);
			this.btnMore.TabIndex = 4;
			this.btnMore.Text = "&More";
			this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(344, 392);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 32);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(232, 392);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(104, 32);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblDataType
			// 
			this.lblDataType.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDataType.ForeColor = System.Drawing.Color.Firebrick;
			this.lblDataType.Location = new System.Drawing.Point(8, 8);
			this.lblDataType.Name = "lblDataType";
			this.lblDataType.Size = new System.Drawing.Size(432, 23);
			this.lblDataType.TabIndex = 12;
			this.lblDataType.Text = "DATA TYPE TEXT HERE";
			this.lblDataType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lvChooser
			// 
			this.lvChooser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvChooser.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lvChooser.FullRowSelect = true;
			this.lvChooser.HideSelection = false;
			this.lvChooser.Location = new System.Drawing.Point(8, 112);
			this.lvChooser.Name = "lvChooser";
			this.lvChooser.Size = new System.Drawing.Size(432, 272);
			this.lvChooser.TabIndex = 2;
			this.lvChooser.UseCompatibleStateImageBehavior = false;
			this.lvChooser.View = System.Windows.Forms.View.Details;
			this.lvChooser.DoubleClick += new System.EventHandler(this.lvChooser_DoubleClick);
			// 
			// btnApply
			// 
			this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnApply.Location = new System.Drawing.Point(367, 72);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(73, 24);
			this.btnApply.TabIndex = 1;
			this.btnApply.Text = "&Display";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblFilterText
			// 
			this.lblFilterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFilterText.ForeColor = System.Drawing.Color.Firebrick;
			this.lblFilterText.Location = new System.Drawing.Point(8, 40);
			this.lblFilterText.Name = "lblFilterText";
			this.lblFilterText.Size = new System.Drawing.Size(432, 32);
			this.lblFilterText.TabIndex = 8;
			this.lblFilterText.Text = "Filter Results or ? for all::";
			this.lblFilterText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFilter
			// 
			this.txtFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtFilter.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.txtFilter.Location = new System.Drawing.Point(8, 72);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(362, 22);
			this.txtFilter.TabIndex = 0;
			this.txtFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFilter_KeyPress);
			// 
			// btnClear
			// 
			this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnClear.Location = new System.Drawing.Point(8, 392);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(104, 32);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "&Clear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// lblMRU
			// 
			this.lblMRU.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMRU.ForeColor = System.Drawing.Color.Firebrick;
			this.lblMRU.Location = new System.Drawing.Point(8, 96);
			this.lblMRU.Name = "lblMRU";
			this.lblMRU.Size = new System.Drawing.Size(432, 16);
			this.lblMRU.TabIndex = 13;
			this.lblMRU.Text = "Most Recently Used";
			this.lblMRU.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblMRU.Visible = false;
			// 
			// frmMChooser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 430);
			this.ControlBox = false;
			this.Controls.Add(this.lblMRU);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnMore);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblDataType);
			this.Controls.Add(this.lvChooser);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.lblFilterText);
			this.Controls.Add(this.txtFilter);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = ModuleName;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MChooser";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMChooser_FormClosing);
			this.Load += new System.EventHandler(this.frmMChooser_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

	}
	
	/// <summary>
	/// Chooses whether the patient or the user handle becomes the MRU key. Set it before the form
	/// loads, because DisplayMRUs reads it during InitForm.
	/// </summary>
	public MRUFunctions.MRULookupType MRULookupMode
	{
		get
		{
			return MRULookupType;
		}
		set
		{
			MRULookupType = value;
		}
	}

	/// <summary>
	/// Explicit MRU key. When left null, DisplayMRUs fills it from the session handle chosen by
	/// MRULookupMode.
	/// </summary>
	public string MRUPersonOrUserIEN
	{
		get
		{
			return MRUIEN;
		}
		set
		{
			MRUIEN = value;
		}
	}

	/// <summary>
	/// Sets the window caption at once and keeps the value, so SetForm reapplies it over the
	/// per-type default when the form loads.
	/// </summary>
	public string fmtFormCaption
	{
		get
		{
			return formcaption;
		}
		set
		{
			formcaption = value;
			Text = value;
		}
	}

	/// <summary>
	/// Sets the data-type label at once and keeps the value, so SetForm does not replace it with
	/// the per-type default unless it is blank.
	/// </summary>
	public string fmtDataTypeCaption
	{
		get
		{
			return datatypecaption;
		}
		set
		{
			datatypecaption = value;
			lblDataType.Text = value;
		}
	}

	/// <summary>
	/// Sets the filter prompt at once and keeps the value, so SetForm keeps it over the per-type
	/// prompt when it is not blank.
	/// </summary>
	public string fmtFilterCaption
	{
		get
		{
			return filtercaption;
		}
		set
		{
			filtercaption = value;
			lblFilterText.Text = value;
		}
	}

	/// <summary>
	/// Column-oriented data for DataList mode. Each DataFields entry is one column, and row i of
	/// the list is built from DataItems[i] of every column. The constructor requires field 0 to be
	/// IEN.
	/// </summary>
	public struct DataList_Structure
	{
		public string FormTitle;

		public string LabelTitle;

		public string FilterText;

		/// <summary>
		/// Used by DefineFileAttributes and LoadLV as the number of DataFields entries to read. The
		/// constructor does not compare it with DataFields.Length, so it must not exceed that
		/// length.
		/// </summary>
		public int FieldCount;

		public DataFields_Structure[] DataFields;
	}

	/// <summary>
	/// One column of DataList data: its display settings plus ItemCount values.
	/// </summary>
	public struct DataFields_Structure
	{
		public string FieldName;

		public int FieldLength;

		public int ColumnWidth;

		public string ColumnTitle;

		/// <summary>
		/// Must be positive and equal DataItems.Length. LoadLV takes the row count from the first
		/// field, so every column needs at least that many values.
		/// </summary>
		public int ItemCount;

		public string[] DataItems;
	}

	/// <summary>
	/// Built-in mode. It records the data type and the multi-select flag after getting the session
	/// context. The server is not contacted until the form loads.
	/// </summary>
	public frmMChooser(MDAOFunctions.ChooserDataType pDataType, bool blAllowMultiSelect)
	{
		InitializeComponent();
		try
		{
			qt = Utility.ChrString(34);
            // SetContext reports its own failures and does not rethrow, so construction continues
            // even without a user context.
            SetContext();
            DataType = pDataType;
            MultiSelect = blAllowMultiSelect;
        }
        catch (Exception ex)
        {
            // Any failure is shown and Close is called. The constructor still completes, so the
            // caller receives the instance.
            Utility.ShowError("frmMChooser: frmMChooser: " + ex.Message);
            Close();
        }
        return;
    }

    /// <summary>
    /// Works like the built-in constructor, but also keeps values from an earlier choice for
    /// SetForm and DisplayData.
    /// </summary>
    public frmMChooser(MDAOFunctions.ChooserDataType pDataType, bool blAllowMultiSelect, string[] strExistingItems)
    {
        InitializeComponent();
        try
        {
            qt = Utility.ChrString(34);
            SetContext();
            DataType = pDataType;
            MultiSelect = blAllowMultiSelect;
            // GetUpperBound(0) >= 0 means at least one element. A null or empty array leaves
            // ExistingItems null.
            if (strExistingItems != null && strExistingItems.GetUpperBound(0) >= 0)
            {
                this.ExistingItems = strExistingItems;
            }
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: frmMChooser: " + ex.Message);
            Close();
        }
        finally
        {
        }
    }

    /// <summary>
    /// Generic mode validates a caller-built file layout before accepting it. Each required member
    /// must be present, and all five parallel arrays must have exactly FieldCount entries. The
    /// first failing check throws, is shown through Utility.ShowError, and Close is called. In that
    /// case DataType, GenericDataValues and the MRU settings are not set.
    /// </summary>
    public frmMChooser(frmMChooserGenericChooserProperties_Structure GenericProperties, bool blAllowMultiSelect)
    {
        int index = -1;
        InitializeComponent();
        try
        {
            qt = Utility.ChrString(34);
            SetContext();
            // FileName is compared without trimming, unlike the three captions below, so a name
            // made only of spaces passes this check.
            if (GenericProperties.FileInfo.FileName == null || GenericProperties.FileInfo.FileName == "")
            {
                throw new Exception("No file name passed!");
            }

            if (GenericProperties.FileInfo.ColumnTitle == null || GenericProperties.FileInfo.ColumnTitle.GetUpperBound(0) < 0)
            {
                throw new Exception("No column titles passed!");
            }

            if (GenericProperties.FileInfo.ColumnWidth == null || GenericProperties.FileInfo.ColumnWidth.GetUpperBound(0) < 0)
            {
                throw new Exception("No column widths passed!");
            }

            // A count of zero or less is rejected before index is computed, so index is at least 0
            // when the size checks run.
            if ((GenericProperties.FileInfo.FieldCount <= 0))
            {
                throw new Exception("Field count (" + GenericProperties.FileInfo.FieldCount.ToString().Trim() + ") is invalid!");
            }

            if (GenericProperties.FileInfo.FieldIndex == null || GenericProperties.FileInfo.FieldIndex.GetUpperBound(0) < 0)
            {
                throw new Exception("No field indexes passed");
            }


            if (GenericProperties.FileInfo.FieldLength == null || GenericProperties.FileInfo.FieldLength.GetUpperBound(0) < 0)
            {
                throw new Exception("No field lengths passed");
            }


            if (GenericProperties.FileInfo.FieldName == null || GenericProperties.FileInfo.FieldName.GetUpperBound(0) < 0)
            {
                throw new Exception("No field names passed");
            }


            // Any non-empty list is accepted. LoadLV tries the entries in order.
            if (GenericProperties.FileInfo.XRef == null || GenericProperties.FileInfo.XRef.GetUpperBound(0) < 0)
            {
                throw new Exception("No cross reference passed!");
            }

            if ((GenericProperties.FilterText == null) || (GenericProperties.FilterText.Trim() == ""))
            {
                throw new Exception("No filter text passed");
            }

            if ((GenericProperties.FormTitle == null) || (GenericProperties.FormTitle.Trim() == ""))
            {
                throw new Exception("No form title passed!");
            }

            if ((GenericProperties.LabelTitle == null) || (GenericProperties.LabelTitle.Trim() == ""))
            {
                throw new Exception("No label title passed!");
            }

            // Highest valid index for an array of FieldCount entries. For example, FieldCount 3
            // requires each array to have upper bound 2, which means three entries.
            index = (GenericProperties.FileInfo.FieldCount - 1);

            if (GenericProperties.FileInfo.ColumnTitle.GetUpperBound(0) != index)
            {
                throw new Exception("Column title count does not match the field count");
            }


            if (GenericProperties.FileInfo.ColumnWidth.GetUpperBound(0) != index)
            {
                throw new Exception("Column width count does not match the field count");
            }


            if (GenericProperties.FileInfo.FieldIndex.GetUpperBound(0) != index)
            {
                throw new Exception("Field Index count does not match the field count");
            }


            if (GenericProperties.FileInfo.FieldLength.GetUpperBound(0) != index)
            {
                throw new Exception("Field Length count does not match the field count");
            }


            if (GenericProperties.FileInfo.FieldName.GetUpperBound(0) != index)
            {
                throw new Exception("Field Name count does not match the field count");
            }


            // MRU settings are taken from the structure and replace any earlier values.
            this.MRULookupType = GenericProperties.MRULookupType;
            this.MRUIEN = GenericProperties.MRUPersonOrUserIEN;

            // The struct is stored as a copy, but its arrays are still the caller's objects,
            // because copying a struct copies array references.
            this.GenericDataValues = GenericProperties;
            // Generic makes SetForm use the structure's captions and makes DefineFileAttributes
            // copy its FileInfo.
            this.DataType = MDAOFunctions.ChooserDataType.Generic;
            this.MultiSelect = blAllowMultiSelect;
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: frmMChooser: " + ex.Message);
            Close();
        }
        finally
        {
        }
    }

    /// <summary>
    /// DataList mode checks the caller's columns and stores them. Rows are built locally later.
    /// SetContext is not called here, so the session, user and patient references stay null and
    /// ReleaseCOMObjects skips them.
    /// </summary>
    public frmMChooser(DataList_Structure InDataList, bool blAllowMultiSelect)
    {
        InitializeComponent();
        try
        {

            // Value equality with a default instance. It is true only when every member is null or
            // zero.
            if (InDataList.Equals(new DataList_Structure()))
            {
                throw new Exception("The passed DataList_Structure is emtpy");
            }

            if (InDataList.DataFields == null || InDataList.DataFields.GetUpperBound(0) < 0)
            {
                throw new Exception("Passed data list's Data Fields are missing");
            }

            if (InDataList.FilterText == null || InDataList.FilterText.Trim() == "")
            {
                throw new Exception("Filter Text was not passed");
            }

            if (InDataList.FormTitle == null || InDataList.FormTitle.Trim() == "")
            {
                throw new Exception("Form Title was not passed");
            }

            if (InDataList.LabelTitle == null || InDataList.LabelTitle.Trim() == "")
            {
                throw new Exception("Label Title was not passed");
            }


            // Each column is checked in turn, and the first failure throws.
            for (int i = 0; (i <= InDataList.DataFields.GetUpperBound(0)); i++)
            {
                DataFields_Structure df = InDataList.DataFields[i];

                // Field 0 must be named IEN, ignoring case and surrounding spaces, because its
                // values become each row's item text in the hidden first column.
                if (i == 0)
                {
                    if (df.FieldName.ToUpper().Trim() != "IEN")
                    {
                        throw new Exception("The first field passed must be IEN.");
                    }

                }

                if (df.FieldName == null || df.FieldName.Trim() == "")
                {
                    throw new Exception("The field name for field " + i.ToString().Trim() + " is not set");
                }

                if (df.ColumnTitle == null || df.ColumnTitle.Trim() == "")
                {
                    throw new Exception("The column title for field '" + df.FieldName + "' is not set");
                }

                // A negative width only raises a warning. Construction continues with the value as
                // given.
                if (df.ColumnWidth < 0)
                {
                    MessageBox.Show("The column width for field '" + df.FieldName + "' is less than zero and will be set to zero, which will not display this column on the control."
                    , "Column width less than zero", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }


                if (df.FieldLength <= 0)
                {
                    throw new Exception("The field length for field '" + df.FieldName + "' cannot be less than zero");
                }

                if (df.ItemCount <= 0)
                {
                    throw new Exception("There were no values passed for field '" + df.FieldName + "'");
                }

                // DataItems must hold exactly ItemCount values. For example, ItemCount 4 needs an
                // array whose upper bound is 3.
                if (df.DataItems == null || df.DataItems.GetUpperBound(0) != (df.ItemCount - 1))
                {
                    throw new Exception("The number of data items does not match the ItemCount property!");
                }

            }


            // Reached only when every check passes. DataType DataList routes SetForm and
            // DefineFileAttributes to this data.
            this.DataList = InDataList;
            this.DataListMode = true;
            this.DataType = MDAOFunctions.ChooserDataType.DataList;
            this.MultiSelect = blAllowMultiSelect;
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: frmMChooser: " + ex.Message);
            Close();
        }
        finally
        {
        }
    }

    /// <summary>
    /// Drops the managed helper references, then releases each COM reference that is still set and
    /// nulls it, so repeated calls do nothing more. Marshal.IsComObject guards each release, so a
    /// reference that is not a COM wrapper is only dropped. Failures are shown and not rethrown, so
    /// Dispose continues.
    /// </summary>
    private void ReleaseCOMObjects()
    {
        try
        {
            MDAOLib = null;
            MRULib = null;
            SPTLib = null;
            if (xSession != null)
            {
                if (Marshal.IsComObject(xSession)) Marshal.ReleaseComObject(xSession);
                xSession = null;
            }

            if (xUser != null)
            {
                if (Marshal.IsComObject(xUser)) Marshal.ReleaseComObject(xUser);
                xUser = null;
            }

            if (xPatient != null)
            {
                if (Marshal.IsComObject(xPatient)) Marshal.ReleaseComObject(xPatient);
                xPatient = null;
            }

            if (MCServer != null)
            {
                if (Marshal.IsComObject(MCServer)) Marshal.ReleaseComObject(MCServer);
                MCServer = null;
            }

            if (MCFile != null)
            {
                if (Marshal.IsComObject(MCFile)) Marshal.ReleaseComObject(MCFile);
                MCFile = null;
            }

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: ReleaseComObjects: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Gets the session and looks up its patient and user services, then records the user's handle.
    /// A user handle of 0 or less is treated as no user context and raised. Errors are shown but
    /// not rethrown, so callers go on with whatever references were set.
    /// </summary>
    private void SetContext()
    {
        try
        {
            //	Set session context
            xSession = (new SELNONEX.CSS_ServerClass()).Session;
            // The as casts give null when a service does not have the expected interface. A null
            // xUser then fails at Handle, and the catch reports it.
            xPatient = xSession.FindServiceByProgID("CSS_Patient.Patient") as CSS_Patient.ICSS_Patient;
            xUser = xSession.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User;
            if (xUser.Handle <= 0)
            {
                throw new Exception("User context not set!!!!");
            }

            //	Set local variable containing current user IEN
            strUserIEN = xUser.Handle.ToString().Trim();
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: SetContext: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Runs on Load and prepares the form in a fixed order: list options, a fresh server
    /// connection, captions, FileAttributes, columns, then the first load. DefineFileAttributes
    /// needs the connected server for CreateFileObject. FormatColumns and LoadLV need
    /// FileAttributes, and the MRU step depends on the blShortList value that LoadLV sets. Any
    /// exception is shown and closes the form.
    /// </summary>
    private void InitForm()
    {
        try
        {
            lvChooser.FullRowSelect = true;
            lvChooser.MultiSelect = false;
            if (MultiSelect)
            {
                // Multi-select is turned on only when the caller asked for it; otherwise the list
                // allows one row.
                lvChooser.MultiSelect = true;
            }

            //	Open a connection to the MiniCAPS server
            if (MCServer.IsOpen)
            {
                // An open connection is disconnected and the field is replaced by a new object, so
                // every load starts on a newly connected server.
                MCServer.Disconnect();
            }

            MCServer = new IHSCMDAOLib.ServerClass();
            MCServer.Connect();
            // Without an open server no file object can be created, so setup stops here.
            if (MCServer.IsOpen == false)
            {
                throw new Exception("Unable to open server object in the MChooser form - unable to continue");
            }

            //	Set the form
            SetForm();

            // Builds FileAttributes before FormatColumns reads it. LoadLV calls it again before
            // querying.
            DefineFileAttributes();
            //	Format columns
            FormatColumns();

            //	Load the listview (lvChooser)
            LoadLV(false);
            // Skipped when the whole file is already listed, and in DataList mode. For a larger
            // file LoadLV(false) returns after counting, so the MRU rows, if any, fill the list
            // until the user filters.
            if (!this.blShortList & !DataListMode)
            {
                DisplayMRUs();
            }

            // Applied here and again in LoadLV after the server query.
            if (this.ShowClearButton)
            {
                this.btnClear.Enabled = true;
                this.btnClear.Visible = true;
            }
            else
            {
                this.btnClear.Enabled = false;
                this.btnClear.Visible = false;
            }
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: InitForm: " + ex.Message);
            Close();
        }
        finally
        {
        }
    }

    /// <summary>
    /// Picks the window caption, data-type label and filter prompt for DataType. Caller-set
    /// captions that are not blank override each default. Generic and DataList take all three texts
    /// from their stored structures. A type with no case throws, and the error is reported without
    /// changing the controls.
    /// </summary>
    private void SetForm()
    {
        string strFilterText = null;
        string strDataName = null;
        string strChooserName = null;
        try
        {
            //	Set form caption
            switch (DataType)
            {
                case MDAOFunctions.ChooserDataType.Communities:
                    {
                        strChooserName = "Communities";
                        strDataName = "Community";
                        strFilterText = "Enter community:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.CPTProcedureCodes:
                    {
                        strChooserName = "CPTs";
                        strDataName = "CPT";
                        strFilterText = "Enter CPT:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.DRG:
                    {
                        strChooserName = "DRGs";
                        strDataName = "DRG";
                        strFilterText = "Enter DRG:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Facilities:
                    {
                        strChooserName = "Locations";
                        strDataName = "Location";
                        strFilterText = "Enter Location:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.ICDDiagnosticCategories:
                    {
                        strChooserName = "ICD Categories";
                        strDataName = "ICD Category";
                        strFilterText = "Enter ICD Category:";
                        break;
                    }

                // Providers and Supervisors share these captions. DefineFileAttributes gives them
                // different column titles.
                case MDAOFunctions.ChooserDataType.Providers:
                case MDAOFunctions.ChooserDataType.Supervisors:
                    {
                        strChooserName = "Providers";
                        strDataName = "Provider";
                        strFilterText = "Enter Provider:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.ReferralLetters:
                    {
                        strChooserName = "Referral Letter";
                        strDataName = "Referral Letters";
                        strFilterText = "Enter Referral Letter:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.ReferralTemplates:
                    {
                        strChooserName = "Referral Template";
                        strDataName = "Referral Templates";
                        strFilterText = "Enter Referral Template:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.SuicideDisposition:
                    {
                        strChooserName = "Dispositions";
                        strDataName = "Disposition";
                        strFilterText = "Enter Disposition:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.SuicideSubstancesUsed:
                    {
                        strChooserName = "Substances";
                        strDataName = "Substance";
                        strFilterText = "Enter Substance:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.SuicideMethodDrugs:
                    {
                        strChooserName = "Methods";
                        strDataName = "Method";
                        strFilterText = "Enter Method:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Beneficiaries:
                    {
                        strChooserName = "Beneficiaries";
                        strDataName = "Beneficiary";
                        strFilterText = "Enter Beneficiary:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Tribes:
                    {
                        strChooserName = "Tribes";
                        strDataName = "Tribe";
                        strFilterText = "Enter Tribe:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.States:
                    {
                        strChooserName = "States";
                        strDataName = "State";
                        strFilterText = "Enter State:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Religions:
                    {
                        strChooserName = "Religions";
                        strDataName = "Religion";
                        strFilterText = "Enter Religion:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Relationships:
                    {
                        strChooserName = "Relationships";
                        strDataName = "Relationship";
                        strFilterText = "Enter Relationship:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Employers:
                    {
                        strChooserName = "Employers";
                        strDataName = "Employer";
                        strFilterText = "Enter Employer:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Insurers:
                    {
                        strChooserName = "Insurers";
                        strDataName = "Insurer";
                        strFilterText = "Enter Insurer:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.GroupInsurance:
                    {
                        strChooserName = "Group Insurance";
                        strDataName = "Group Insurance";
                        strFilterText = "Enter Group Insurance:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Drugs:
                    {
                        strChooserName = "Drug Types";
                        strDataName = "Drug Type";
                        strFilterText = "Enter Drug Type:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Users:
                    {
                        strChooserName = "Users";
                        strDataName = "User";
                        strFilterText = "Enter User:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.HospitalLocations:
                    {
                        strChooserName = "Hospital Locations";
                        strDataName = "Hospital Location";
                        strFilterText = "Enter Hospital Location:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Priorities:
                    {
                        strChooserName = "Priorities";
                        strDataName = "Priorities";
                        strFilterText = "Enter Priority:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.PickLists:
                    {
                        strChooserName = "Pick Lists";
                        strDataName = "Pick List";
                        strFilterText = "Enter Pick List:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.ImmunizationReactions:
                    {
                        strChooserName = "Immunization Reactions";
                        strDataName = "Immunization Reaction";
                        strFilterText = "Enter Immunization Reaction:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.MHSSPersonalHistoryFactors:
                    {
                        strChooserName = "History Factors";
                        strDataName = "History Factor";
                        strFilterText = "Enter History Factor:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Clinics:
                    {
                        strChooserName = "Clinics";
                        strDataName = "Clinic";
                        strFilterText = "Enter Clinic:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Locations:
                    {
                        strChooserName = "Locations";
                        strDataName = "Location";
                        strFilterText = "Enter Location:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.MHSSActivities:
                    {
                        strChooserName = "Activities";
                        strDataName = "Activity";
                        strFilterText = "Enter Activity:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.MHSSTypesOfContact:
                    {
                        strChooserName = "Type of Contacts";
                        strDataName = "Type of Contact";
                        strFilterText = "Enter Type of Contact:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.MHSSProblemPOVs:
                    {
                        strChooserName = "POV (Axis I/II)s";
                        strDataName = "POV (Axis I/II)";
                        strFilterText = "Enter POV (Axis I/II):";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.Patients:
                    {
                        strChooserName = "Patients";
                        strDataName = "Patient";
                        strFilterText = "Enter Patient:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.MHSSDispositions:
                    {
                        strChooserName = "Dispositions";
                        strDataName = "Disposition";
                        strFilterText = "Enter Disposition:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.RCISLocalServiceCategories:
                    {
                        strChooserName = "Local Service Categories";
                        strDataName = "Local Service Category";
                        strFilterText = "Enter Local Service Category:";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.MHSSAxisIVs:
                    {

                        strChooserName = "Axis IVs";
                        strDataName = "Axis IV";
                        strFilterText = "Enter Axis IV:";
                        break;
                    }

                // The generic constructor has already checked these three texts as not blank.
                case MDAOFunctions.ChooserDataType.Generic:
                    {
                        strChooserName = this.GenericDataValues.FormTitle;
                        strDataName = this.GenericDataValues.LabelTitle;
                        strFilterText = this.GenericDataValues.FilterText;
                        break;
                    }

                // Captions come from the DataList, whose constructor checked them as not blank.
                case MDAOFunctions.ChooserDataType.DataList:
                    {
                        strChooserName = this.DataList.FormTitle;
                        strDataName = this.DataList.LabelTitle;
                        strFilterText = this.DataList.FilterText;
                        break;
                    }

                // A type not listed above ends here. The catch shows the message, and the controls
                // keep their designer or caller-set texts.
                default:
                    {
                        throw new Exception("Invalid Data Type");
                    }

            }


            // Overrides are tested for non-blank content, so a caption made only of spaces falls
            // back to the default.
            if (this.formcaption != null && this.formcaption.Trim() != "")
            {
                Text = this.formcaption;
            }
            else
            {
                Text = strChooserName;
            }

            if (this.datatypecaption != null && this.datatypecaption.Trim() != "")
            {
                lblDataType.Text = this.datatypecaption;
            }
            else
            {
                lblDataType.Text = strDataName;
            }

            if (this.filtercaption != null && this.filtercaption.Trim() != "")
            {
                lblFilterText.Text = this.filtercaption;
            }
            else
            {
                lblFilterText.Text = strFilterText;
            }

            // A single earlier value prefills the filter box; upper bound 0 means exactly one
            // element. Lists of two or more are used for preselection in DisplayData instead.
            if ((ExistingItems != null) && (ExistingItems.GetUpperBound(0) == 0))
            {
                txtFilter.Text = ExistingItems[0];
            }

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: SetForm: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Shows the most-recently-used list for the current file when it has one. It first resolves
    /// MRUIEN from the patient or user handle if the caller gave none, then maps
    /// FileAttributes.FileName to an MRU data type and fetches the list. It writes one row per
    /// entry in the layout's column order: IEN, then the code when present, then the description.
    /// MRUActive records whether the file has MRU support, so btnOK_Click can update the list.
    /// </summary>
    private void DisplayMRUs()
    {
        GalvoZa.BEH.MRUFunctions.MRUList_Structure[] mruList = new MRUFunctions.MRUList_Structure[0];
        try
        {
            // The list is cleared first, so any message row LoadLV added is removed even when the
            // MRU list comes back empty.
            lvChooser.Items.Clear();
            if (this.MRUIEN == null)
            {
                // A handle of 0 or less leaves MRUIEN null, and GetMRUList then receives null.
                switch (this.MRULookupType)
                {
                    case GalvoZa.BEH.MRUFunctions.MRULookupType.LookupByPatient:
                        {
                            if ((xPatient != null) && (xPatient.Handle > 0))
                            {
                                this.MRUIEN = xPatient.Handle.ToString().Trim();
                            }

                            break;
                        }

                    case GalvoZa.BEH.MRUFunctions.MRULookupType.LookupByPerson:
                        {
                            if ((xUser != null) && (xUser.Handle > 0))
                            {
                                this.MRUIEN = xUser.Handle.ToString().Trim();
                            }

                            break;
                        }

                    // Any other lookup type falls back to the patient handle.
                    default:
                        {
                            if ((xPatient != null) && (xPatient.Handle > 0))
                            {
                                this.MRUIEN = xPatient.Handle.ToString().Trim();
                            }

                            break;
                        }

                }
            }



            // Each MRU file is matched either by its name or by a numeric key string, so a generic
            // layout may use either form. Other files set MRUActive false and leave mruList as the
            // empty array created above.
            switch (FileAttributes.FileName)
            {
                case "CPT":
                case "81":
                    {
                        MRUActive = true;
                        MRUDataType = GalvoZa.BEH.MRUFunctions.MRUDataType.CPT;
                        mruList = MRULib.GetMRUList(MRUDataType, MRULookupType, this.MRUIEN);
                        break;
                    }

                case "MHSS PROBLEM/DSM IV POV CODES":
                case "9002012.2":
                    {
                        MRUActive = true;
                        MRUDataType = GalvoZa.BEH.MRUFunctions.MRUDataType.POV;
                        mruList = MRULib.GetMRUList(MRUDataType, MRULookupType, this.MRUIEN);
                        break;
                    }

                case "MHSS ACTIVITY CODES":
                case "9002012":
                    {
                        MRUActive = true;
                        MRUDataType = GalvoZa.BEH.MRUFunctions.MRUDataType.ActivityCode;
                        mruList = MRULib.GetMRUList(MRUDataType, MRULookupType, this.MRUIEN);
                        break;
                    }

                case "EDUCATION TOPICS":
                case "9999999.09":
                    {
                        MRUActive = true;
                        MRUDataType = GalvoZa.BEH.MRUFunctions.MRUDataType.EducationTopic;
                        mruList = MRULib.GetMRUList(MRUDataType, MRULookupType, this.MRUIEN);
                        break;
                    }

                default:
                    {
                        MRUActive = false;
                        break;
                    }

            }


            // An empty result returns here, so lblMRU stays hidden and btnMore keeps its state.
            if (mruList.GetUpperBound(0) < 0)
            {
                return;
            }

            // The label tells the user that the rows are MRU entries and not a file listing.
            lblMRU.Visible = true;
            System.Windows.Forms.ListViewItem lvItem;
            for (int i = 0; (i <= mruList.GetUpperBound(0)); i++)
            {
                lvItem = new System.Windows.Forms.ListViewItem(mruList[i].IEN);
                // A null code adds no sub-item, so the description moves into column 1 for that
                // row.
                if (mruList[i].CODE != null)
                {
                    lvItem.SubItems.Add(mruList[i].CODE);
                }

                lvItem.SubItems.Add(mruList[i].DESC);
                lvChooser.Items.Add(lvItem);
            }

            // btnMore pages the file cursor, not the MRU rows, so it is disabled while they are
            // shown.
            btnMore.Enabled = false;
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: DisplayMRUs: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Rebuilds FileAttributes for DataType and registers every field on a new file object. Each
    /// written-out layout puts IEN at position 0 with width 0, sizes the five arrays to FieldCount
    /// and lists the cross-references LoadLV will try. Generic copies the caller's FileInfo, and
    /// DataList derives the layout from the caller's columns. The final loop calls set_Field for
    /// each position. Errors are shown and not rethrown, so FileAttributes may be left partly
    /// filled.
    /// </summary>
    private void DefineFileAttributes()
    {
        // Reset first, so a type that sets nothing keeps the default value.
        // FirstVisibleNonCodeColumn reports that value as -1.
        FileAttributes = new ChooserFileInfo_Structure();
        try
        {
            // Each call creates a new file object. LoadLV relies on this when it rebuilds the
            // cursor for each cross-reference.
            MCFile = (IHSCMDAOLib.MFile)MCServer.CreateFileObject();
            int i;

            //	Define file attributes
            switch (DataType)
            {
                // Four fields: a hidden IEN plus name, county and state columns, searched only
                // through cross-reference B.
                case MDAOFunctions.ChooserDataType.Communities:
                    {
                        //	File name
                        FileAttributes.FileName = "COMMUNITY";

                        //	Cross-Reference name
                        FileAttributes.FieldCount = 4;
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter to the file
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        // FormatColumns adds its own zero-width IEN column and skips this field,
                        // so the width here only affects FirstVisibleNonCodeColumn.
                        FileAttributes.ColumnWidth[0] = 0; //	Do not show column
                        FileAttributes.ColumnTitle[0] = "IEN";

                        //	Column 1
                        FileAttributes.FieldName[1] = "Name";
                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldLength[1] = 30;
                        FileAttributes.ColumnWidth[1] = 160;
                        FileAttributes.ColumnTitle[1] = "Community";

                        //	Column 2
                        FileAttributes.FieldName[2] = "County";
                        FileAttributes.FieldIndex[2] = ".02";
                        FileAttributes.FieldLength[2] = 10;
                        FileAttributes.ColumnWidth[2] = 60;
                        FileAttributes.ColumnTitle[2] = "County";

                        //	Column 3
                        FileAttributes.FieldName[3] = "State";
                        FileAttributes.FieldIndex[3] = ".03";
                        FileAttributes.FieldLength[3] = 10;
                        FileAttributes.ColumnWidth[3] = 120;
                        FileAttributes.ColumnTitle[3] = "State";
                        break;
                    }

                // Two cross-references are tried, B first and then C. Field 1 is named CODE and
                // FieldCount is 3, so btnOK_Click fills SelectedCodes from column 1 and
                // SelectedItems from column 2. The file name CPT also enables the MRU list.
                case MDAOFunctions.ChooserDataType.CPTProcedureCodes:
                    {
                        //	File name 
                        FileAttributes.FileName = "CPT";

                        //	Cross-Reference name
                        FileAttributes.FieldCount = 3;
                        FileAttributes.XRef = new string[2];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.XRef[1] = "C";

                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter to the file
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 10;
                        FileAttributes.ColumnWidth[0] = 0; //	Do not show column
                        FileAttributes.ColumnTitle[0] = "IEN";

                        //	Column 1
                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldLength[1] = 30;
                        FileAttributes.ColumnWidth[1] = 80;
                        FileAttributes.ColumnTitle[1] = "CPT Code";

                        //	Column 2
                        FileAttributes.FieldName[2] = "Name";
                        FileAttributes.FieldIndex[2] = "2";
                        FileAttributes.FieldLength[2] = 30;
                        FileAttributes.ColumnWidth[2] = 320;
                        FileAttributes.ColumnTitle[2] = "Procedure Description";
                        break;
                    }

                // A single visible column, so OK puts the name in SelectedItems and returns no
                // codes.
                case MDAOFunctions.ChooserDataType.DRG:
                    {
                        //	File name 
                        FileAttributes.FileName = "DRG";

                        //	Cross-Reference name
                        FileAttributes.FieldCount = 2;
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";

                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter to the file
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 10;
                        FileAttributes.ColumnWidth[0] = 0; //	Do not show column
                        FileAttributes.ColumnTitle[0] = "IEN";

                        //	Column 1
                        FileAttributes.FieldName[1] = "Name";
                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldLength[1] = 30;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "DRG Name";
                        break;
                    }

                // Two cross-references are tried in order. CODE at position 1 with three fields
                // makes OK return codes as well as descriptions.
                case MDAOFunctions.ChooserDataType.ICDDiagnosticCategories:
                    {
                        //	File name 
                        FileAttributes.FileName = "ICD DIAGNOSIS";

                        //	Cross-Reference name
                        FileAttributes.FieldCount = 3;
                        FileAttributes.XRef = new string[2];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.XRef[1] = "AIHS-TOO";

                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 10;
                        FileAttributes.ColumnWidth[0] = 0; //	Do not show column
                        FileAttributes.ColumnTitle[0] = "IEN";

                        //	Column 1
                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldLength[1] = 30;
                        FileAttributes.ColumnWidth[1] = 80;
                        FileAttributes.ColumnTitle[1] = "ICD9 Code";

                        //	Column 2
                        FileAttributes.FieldName[2] = "Name";
                        FileAttributes.FieldIndex[2] = "3";
                        FileAttributes.FieldLength[2] = 30;
                        FileAttributes.ColumnWidth[2] = 320;
                        FileAttributes.ColumnTitle[2] = "Diagnosis Description";
                        break;
                    }

                // Lists through a single cross-reference other than B. LoadLV's count pass still
                // opens cross-reference B.
                case MDAOFunctions.ChooserDataType.Providers:
                    {
                        //	File name 
                        FileAttributes.FileName = "NEW PERSON";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "AK.PROVIDER";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Provider Name";
                        break;
                    }

                // Same file and cross-reference as Providers; only the column title differs.
                case MDAOFunctions.ChooserDataType.Supervisors:
                    {
                        //	File name 
                        FileAttributes.FileName = "NEW PERSON";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "AK.PROVIDER";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Supervisor Name";
                        break;
                    }

                case MDAOFunctions.ChooserDataType.ReferralLetters:
                    {
                        break;
                    }

                // Template titles listed through cross-reference B, with a single visible column.
                case MDAOFunctions.ChooserDataType.ReferralTemplates:
                    {
                        //	File name 
                        FileAttributes.FileName = "RCIS ROUTINE REFERRAL DEF";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "TITLE";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Template Name";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.SuicideDisposition:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS SUICIDE DISPOSITION TYPES";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter to the file
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "DISPOSITION";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Disposition";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.SuicideSubstancesUsed:
                    {
                        //	File name 
                        FileAttributes.FileName = "SUICIDE SUBSTANCE DRUG";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter to the file
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Substance";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.SuicideMethodDrugs:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS SUICIDE DRUG TYPES";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Drug";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.Beneficiaries:
                    {
                        //	File name 
                        FileAttributes.FileName = "BENEFICIARY";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Beneficiary";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.Tribes:
                    {
                        //	File name 
                        FileAttributes.FileName = "TRIBE";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Tribe Name";
                        break;
                    }

                // Three fields with NAME at position 1, so OK returns the state name and no codes,
                // even though an abbreviation column is shown.
                case MDAOFunctions.ChooserDataType.States:
                    {
                        //	File name 
                        FileAttributes.FileName = "STATE";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 3;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 200;
                        FileAttributes.ColumnTitle[1] = "State";

                        FileAttributes.FieldIndex[2] = "1";
                        FileAttributes.FieldName[2] = "ABBREV";
                        FileAttributes.FieldLength[2] = 80;
                        FileAttributes.ColumnWidth[2] = 60;
                        FileAttributes.ColumnTitle[2] = "ABBRV";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.Religions:
                    {
                        //	File name 
                        FileAttributes.FileName = "RELIGION";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Religion";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.Relationships:
                    {
                        //	File name 
                        FileAttributes.FileName = "RELATIONSHIP";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Relationship";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.Employers:
                    {
                        //	File name 
                        FileAttributes.FileName = "EMPLOYER";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Employer Name";
                        break;
                    }

                // Three fields with NAME at position 1, so OK returns the short name and no codes.
                // The column widths add up to 800, while the list view is 432 wide.
                case MDAOFunctions.ChooserDataType.Insurers:
                    {
                        //	File name 
                        FileAttributes.FileName = "INSURER";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 3;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 300;
                        FileAttributes.ColumnTitle[1] = "Insurer Group Name";

                        FileAttributes.FieldIndex[2] = ".41";
                        FileAttributes.FieldName[2] = "LONGNAME";
                        FileAttributes.FieldLength[2] = 80;
                        FileAttributes.ColumnWidth[2] = 500;
                        FileAttributes.ColumnTitle[2] = "Full Name";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.GroupInsurance:
                    {
                        //	File name 
                        FileAttributes.FileName = "EMPLOYER GROUP INSURANCE";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Group Name";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.Drugs:
                    {
                        //	File name 
                        FileAttributes.FileName = "DRUG";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Drug Name";
                        break;
                    }

                // Lists the NEW PERSON file through cross-reference B, unlike Providers and
                // Supervisors.
                case MDAOFunctions.ChooserDataType.Users:
                    {
                        //	File name 
                        FileAttributes.FileName = "NEW PERSON";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "User Name";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.HospitalLocations:
                    {
                        //	File name 
                        FileAttributes.FileName = "HOSPITAL LOCATION";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Hospital Location";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.Priorities:
                    {
                        //	File name 
                        FileAttributes.FileName = "URGENCY";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Priority";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.PickLists:
                    {
                        //	File name 
                        FileAttributes.FileName = "ACCESSION TEST GROUP";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Pick List";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.ImmunizationReactions:
                    {
                        //	File name 
                        FileAttributes.FileName = "BI TABLE REACTION";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Reaction";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.MHSSPersonalHistoryFactors:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS PERSONAL HX FACTORS";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "History Factor";
                        break;
                    }

                // CODE sits at position 1 and NAME at position 2, so the code column comes first
                // and OK returns codes. Cross-references B and then C are tried.
                case MDAOFunctions.ChooserDataType.Clinics:
                    {
                        //	File name 
                        FileAttributes.FileName = "CLINIC STOP";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[2];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.XRef[1] = "C";
                        FileAttributes.FieldCount = 3;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldIndex[1] = "1";
                        FileAttributes.FieldLength[1] = 10;
                        FileAttributes.ColumnWidth[1] = 70;
                        FileAttributes.ColumnTitle[1] = "Code";

                        FileAttributes.FieldIndex[2] = ".01";
                        FileAttributes.FieldName[2] = "NAME";
                        FileAttributes.FieldLength[2] = 80;
                        FileAttributes.ColumnWidth[2] = 400;
                        FileAttributes.ColumnTitle[2] = "Clinic";
                        break;
                    }

                // Facilities and Locations share the INSTITUTION layout.
                case MDAOFunctions.ChooserDataType.Facilities:
                case MDAOFunctions.ChooserDataType.Locations:
                    {
                        //	File name 
                        FileAttributes.FileName = "INSTITUTION";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Location";
                        break;
                    }

                // Five fields, with three cross-references tried in the order B, C, D. ASK and
                // INACTIVE have width 0, so they are loaded as sub-items 3 and 4 but not shown.
                // CODE at position 1 makes OK return codes, and this file name enables the MRU
                // list.
                case MDAOFunctions.ChooserDataType.MHSSActivities:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS ACTIVITY CODES";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[3];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.XRef[1] = "C";
                        FileAttributes.XRef[2] = "D";

                        FileAttributes.FieldCount = 5;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldLength[1] = 2;
                        FileAttributes.ColumnWidth[1] = 60;
                        FileAttributes.ColumnTitle[1] = "Code";

                        FileAttributes.FieldIndex[2] = ".02";
                        FileAttributes.FieldName[2] = "NAME";
                        FileAttributes.FieldLength[2] = 50;
                        FileAttributes.ColumnWidth[2] = 340;
                        FileAttributes.ColumnTitle[2] = "Activity";

                        FileAttributes.FieldIndex[3] = ".06";
                        FileAttributes.FieldName[3] = "ASK";
                        FileAttributes.FieldLength[3] = 1;
                        FileAttributes.ColumnWidth[3] = 0;
                        FileAttributes.ColumnTitle[3] = "Ask";

                        FileAttributes.FieldIndex[4] = ".09";
                        FileAttributes.FieldName[4] = "INACTIVE";
                        FileAttributes.FieldLength[4] = 1;
                        FileAttributes.ColumnWidth[4] = 0;
                        FileAttributes.ColumnTitle[4] = "Inactive";
                        break;
                    }

                // Single-column layout searched through cross-reference B.
                case MDAOFunctions.ChooserDataType.MHSSTypesOfContact:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS TYPE OF CONTACT";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Type of Contact";
                        break;
                    }

                // The only layout here with a Screen expression, which LoadLV applies to every
                // open. INACTIVE is loaded but hidden. CODE at position 1 makes OK return codes,
                // and the file name enables the MRU list.
                case MDAOFunctions.ChooserDataType.MHSSProblemPOVs:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS PROBLEM/DSM IV POV CODES";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[2];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.XRef[1] = "C";
                        FileAttributes.FieldCount = 4;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // 1 is first char of Inactive flag
                        FileAttributes.Screen = "BGUV(BGUFILE,.13)'=\"1\"";

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldLength[1] = 6;
                        FileAttributes.ColumnWidth[1] = 60;
                        FileAttributes.ColumnTitle[1] = "Code";

                        FileAttributes.FieldIndex[2] = ".02";
                        FileAttributes.FieldName[2] = "NAME";
                        FileAttributes.FieldLength[2] = 80;
                        FileAttributes.ColumnWidth[2] = 340;
                        FileAttributes.ColumnTitle[2] = "Problem Description";

                        FileAttributes.FieldIndex[3] = ".13";
                        FileAttributes.FieldName[3] = "INACTIVE";
                        FileAttributes.FieldLength[3] = 3;
                        FileAttributes.ColumnWidth[3] = 0;
                        FileAttributes.ColumnTitle[3] = "INACTIVE FLAG";
                        break;
                    }

                // btnOK_Click runs the sensitive-patient check for each IEN selected from this
                // layout.
                case MDAOFunctions.ChooserDataType.Patients:
                    {
                        FileAttributes.FileName = "VA PATIENT";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 2;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "NAME";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 400;
                        FileAttributes.ColumnTitle[1] = "Patient Name";
                        break;
                    }

                // Position 1 is CODE, so the code column comes first and OK returns codes
                // alongside names.
                case MDAOFunctions.ChooserDataType.MHSSDispositions:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS DISPOSITION TYPES";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 3;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".02";
                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 60;
                        FileAttributes.ColumnTitle[1] = "Code";

                        FileAttributes.FieldIndex[2] = ".01";
                        FileAttributes.FieldName[2] = "NAME";
                        FileAttributes.FieldLength[2] = 6;
                        FileAttributes.ColumnWidth[2] = 320;
                        FileAttributes.ColumnTitle[2] = "Disposition";
                        break;
                    }

                // Position 1 is CODE, so OK returns codes together with descriptions.
                // Cross-references B and then C are tried.
                case MDAOFunctions.ChooserDataType.MHSSAxisIVs:
                    {
                        //	File name 
                        FileAttributes.FileName = "MHSS AXIS IV CODES";

                        //	Cross-Reference name
                        FileAttributes.FieldCount = 3;
                        FileAttributes.XRef = new string[2];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.XRef[1] = "C";
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".01";
                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldLength[1] = 80;
                        FileAttributes.ColumnWidth[1] = 60;
                        FileAttributes.ColumnTitle[1] = "Code";

                        FileAttributes.FieldIndex[2] = ".02";
                        FileAttributes.FieldName[2] = "NAME";
                        FileAttributes.FieldLength[2] = 6;
                        FileAttributes.ColumnWidth[2] = 340;
                        FileAttributes.ColumnTitle[2] = "Description";
                        break;
                    }

                // Position 1 is named CODE and titled Mnemonic, so OK treats the mnemonic as the
                // code.
                case MDAOFunctions.ChooserDataType.RCISLocalServiceCategories:
                    {
                        //	File name 
                        FileAttributes.FileName = "RCIS LOCAL SERVICE CATEGORY";

                        //	Cross-Reference name
                        FileAttributes.XRef = new string[1];
                        FileAttributes.XRef[0] = "B";
                        FileAttributes.FieldCount = 3;
                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // No filter 
                        FileAttributes.Screen = null;

                        //	Field name
                        FileAttributes.FieldName[0] = "IEN";
                        FileAttributes.FieldIndex[0] = "IEN";
                        FileAttributes.FieldLength[0] = 6;
                        FileAttributes.ColumnWidth[0] = 0;
                        FileAttributes.ColumnTitle[0] = "IEN";

                        FileAttributes.FieldIndex[1] = ".02";
                        FileAttributes.FieldName[1] = "CODE";
                        FileAttributes.FieldLength[1] = 3;
                        FileAttributes.ColumnWidth[1] = 80;
                        FileAttributes.ColumnTitle[1] = "Mnemonic";

                        FileAttributes.FieldIndex[2] = ".01";
                        FileAttributes.FieldName[2] = "NAME";
                        FileAttributes.FieldLength[2] = 30;
                        FileAttributes.ColumnWidth[2] = 320;
                        FileAttributes.ColumnTitle[2] = "Category Name";
                        break;
                    }

                // Takes the caller's layout as given; the constructor already checked the array
                // sizes.
                case MDAOFunctions.ChooserDataType.Generic:
                    {
                        FileAttributes = this.GenericDataValues.FileInfo;
                        break;
                    }

                // There is no file or cross-reference here. Field names, widths and titles come
                // from the caller's columns, and FieldIndex stays null. The loop below still
                // registers the names on the file object.
                case MDAOFunctions.ChooserDataType.DataList:
                    {
                        FileAttributes = new ChooserFileInfo_Structure();
                        FileAttributes.FileName = null;
                        FileAttributes.XRef = null;
                        FileAttributes.Screen = null;

                        FileAttributes.FieldCount = this.DataList.FieldCount;

                        FileAttributes.FieldName = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
                        FileAttributes.FieldLength = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnWidth = new int[FileAttributes.FieldCount];
                        FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];

                        // Reads DataFields by FieldCount, so FieldCount must not exceed the number
                        // of columns supplied.
                        for (i = 0; i <= (this.DataList.FieldCount - 1); i++)
                        {
                            FileAttributes.FieldName[i] = this.DataList.DataFields[i].FieldName;
                            FileAttributes.FieldIndex[i] = null;
                            FileAttributes.FieldLength[i] = this.DataList.DataFields[i].FieldLength;
                            FileAttributes.ColumnWidth[i] = this.DataList.DataFields[i].ColumnWidth;
                            FileAttributes.ColumnTitle[i] = this.DataList.DataFields[i].ColumnTitle;
                        }

                        break;
                    }

                default:
                    {
                        throw new Exception("Invalid data type");
                    }

            }


            // Registers each field on the current file object, so DisplayData can read it with
            // get_Value under the same name.
            for (i = 0; i <= (FileAttributes.FieldCount - 1); i++)
            {
                MCFile.set_Field(FileAttributes.FieldName[i], FileAttributes.FieldIndex[i]);
            }

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: DefineFileAttributes: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Replaces all columns. ListView.Clear removes both items and columns. A zero-width IEN column
    /// is added first, and one column per non-IEN field follows in layout order. That makes list
    /// column n the n-th non-IEN field, which DisplayData, DisplayMRUs and btnOK_Click depend on.
    /// For example, CPT gives the columns IEN, CPT Code, Procedure Description.
    /// </summary>
    private void FormatColumns()
    {
        try
        {
            lvChooser.Clear();

            // Upper bound of FieldName. A null array throws here, and the catch reports it.
            int n = FileAttributes.FieldName.GetUpperBound(0);

            lvChooser.Columns.Add("IEN", 0, System.Windows.Forms.HorizontalAlignment.Left);
            for (int i = 0; (i <= n); i++)
            {
                // Exact-case comparison; the IEN field already has its column from the line above.
                if ((FileAttributes.FieldName[i] != "IEN"))
                {
                    lvChooser.Columns.Add(FileAttributes.ColumnTitle[i], FileAttributes.ColumnWidth[i], System.Windows.Forms.HorizontalAlignment.Left);
                }
            }

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: FormatColumns: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Fills lvChooser. In DataList mode it builds rows from the caller's columns and returns.
    /// Otherwise it connects if needed and counts the file through cross-reference B. For a large
    /// file with ShowRecords false it returns so the user must filter. Otherwise it opens each
    /// cross-reference in turn with the filter range until one returns records, then adjusts the
    /// filter controls and calls DisplayData. ShowRecords true, from btnApply_Click, forces the
    /// listing even for a large file.
    /// </summary>
    private void LoadLV(bool ShowRecords)
    {
        bool blUnpackMore = false;
        int intRecordCount = 0;
        string strMessage = null;
        string strErrorText = null;
        string strFilterText = null;
        int MessageColumn = -1;
        System.Windows.Forms.ListViewItem lvItem = new System.Windows.Forms.ListViewItem();

        try
        {
            // Hidden first. DisplayMRUs shows it again only when MRU rows are added.
            lblMRU.Visible = false;
            //************************************************************
            //	This procedure gets the data
            //			ShowRecords On: No Filter, just get the records
            //				ShowRecords Off: Save strReturnList in a local
            //					array such that fewer queries of the database have
            //					to be performed
            //
            if ((DataListMode))
            {
                // DataList mode hides filtering and paging and gives the list the space those
                // controls used.
                this.lvChooser.Items.Clear();
                this.btnMore.Visible = false;
                this.btnMore.Enabled = false;
                this.btnApply.Visible = false;
                this.btnApply.Enabled = false;
                this.txtFilter.Visible = false;

                // Same size and position that LoadLV uses when the short-list case hides the
                // filter.
                this.lvChooser.Height = 328;
                this.lvChooser.Top = 48;

                // The row count comes from field 0. For example, IEN and NAME columns of 3 values
                // each give three rows, each with IEN as item text and NAME as its one sub-item.
                for (int i = 0; (i <= (this.DataList.DataFields[0].ItemCount - 1)); i++)
                {
                    for (int j = 0; (j <= (this.DataList.FieldCount - 1)); j++)
                    {
                        // Field 0 is IEN, so each row starts with a new item, and every later
                        // field adds a trimmed sub-item to it in column order.
                        if (this.DataList.DataFields[j].FieldName == "IEN")
                        {
                            lvItem = new System.Windows.Forms.ListViewItem(this.DataList.DataFields[j].DataItems[i].Trim());
                        }
                        else
                        {
                            lvItem.SubItems.Add(this.DataList.DataFields[j].DataItems[i].Trim());
                        }
                    }

                    lvChooser.Items.Add(lvItem);

                }

                lvChooser.Refresh();
                return;
            }

            //	If the server object is not open, then try connecting
            if (MCServer.IsOpen == false)
            {
                // LoadLV can run again from btnApply_Click, so the connection is checked here and
                // not assumed.
                MCServer.Connect();
            }

            if (MCServer.IsOpen == false)
            {
                strErrorText = MCServer.LastError;
                throw new Exception("Unable to connect to server: " + strErrorText);
            }

            // DefineFileAttributes creates another file object and registers the fields on it. The
            // cursor used below is the one it leaves in MCFile.
            MCFile = null;
            MCFile = (IHSCMDAOLib.MFile)MCServer.CreateFileObject();
            DefineFileAttributes();

            //	Get location to insert message
            MessageColumn = FirstVisibleNonCodeColumn();
            // The message column is the first visible field not named CODE. A value of -1 means
            // the layout offers no such column, so there is nowhere to place a message and the
            // load stops.
            if (MessageColumn < 0)
            {
                throw new Exception("Error getting the message column");
            }


            //	This portion gets the record counts
            MCFile.File = FileAttributes.FileName;
            // The count pass always uses cross-reference B with a 100-record limit and an open
            // range. The Screen is applied only when it is not empty.
            MCFile.XRef = "B";
            MCFile.Max = 100;
            MCFile.Start = "";
            MCFile.Finish = "";
            if (FileAttributes.Screen != null && FileAttributes.Screen != "")
            {
                MCFile.Screen = FileAttributes.Screen;
            }

            // A file that cannot be opened shows the message in the list and leaves only Clear and
            // Cancel usable.
            if (MCFile.OpenFile() == false)
            {
                strMessage = "No records in file '" + FileAttributes.FileName + "'";
                DisplayLVMessage(strMessage, MessageColumn);
                DisableChooser();
                return;
            }

            // Compares the count with intMaxLVItems, which is 50. A count of 80 sets blShortList
            // false and, on the first load, returns so the user narrows the list with a filter. A
            // count of 30 lists every record at once.
            if (MCFile.RecordCount > intMaxLVItems)
            {
                blShortList = false;
                blUnpackMore = true;
                if (ShowRecords == false)
                {
                    //*****************************************************************
                    //	Return to calling procedure because now we want to have a filter
                    //	so that the list contains fewer records.
                    //
                    return;
                }

            }
            else
            {
                blShortList = true;
                blUnpackMore = false;
            }

            // ? and an empty box both mean no filter and clear the box. Other text is upper-cased,
            // trimmed and written back, so " asp " becomes ASP.
            strFilterText = txtFilter.Text;
            //	Get filter text
            if ((txtFilter.Text != "?") & (txtFilter.Text != ""))
            {
                strFilterText = txtFilter.Text.ToUpper().Trim();
                txtFilter.Text = strFilterText;
            }
            else
            {
                strFilterText = "";
                txtFilter.Text = "";
            }

            int x;
            // Tries the cross-references in order and rebuilds the cursor each time, so fields and
            // settings start clean. The first one that yields records is used. For CPT, if B finds
            // nothing for the filter, C is tried.
            for (x = 0; (x <= FileAttributes.XRef.GetUpperBound(0)); x++)
            {
                if (MCFile.IsFileOpen)
                {
                    // The previous cursor is closed before its object is replaced.
                    MCFile.CloseFile();
                }

                MCFile = null;
                MCFile = (IHSCMDAOLib.MFile)MCServer.CreateFileObject();
                // Needed on each pass, because the new file object has no fields registered yet.
                DefineFileAttributes();

                MCFile.XRef = FileAttributes.XRef[x];
                MCFile.File = FileAttributes.FileName;
                // The listing uses a page of intMaxLVItems records, and btnMore_Click fetches the
                // following pages.
                MCFile.Max = intMaxLVItems;
                MCFile.Start = "";
                MCFile.Finish = "";
                if (FileAttributes.Screen != null)
                {
                    MCFile.Screen = FileAttributes.Screen;
                }

                // With a filter, the range runs from the filter text to the same text followed by
                // ZZZ~, so ASP gives ASP to ASPZZZ~. The open is issued once for each non-IEN
                // field, each time with that same range.
                if ((strFilterText != "?") & (strFilterText != ""))
                {
                    for (int k = 0; (k <= (FileAttributes.FieldName.GetUpperBound(0))); k++)
                    {
                        if ((FileAttributes.FieldName[k].ToUpper().Trim() == "IEN"))
                        {
                            continue;
                        }

                        MCFile.Start = strFilterText;
                        MCFile.Finish = strFilterText + "ZZZ~";
                        if ((MCFile.OpenFile() == false))
                        {
                            strErrorText = MCFile.LastError;
                            // A failed open counts as no match only on the last cross-reference.
                            // On earlier ones the code falls through to the record count check.
                            if ((x == FileAttributes.XRef.GetUpperBound(0)))
                            {
                                strMessage = "No matching data found";
                                DisplayLVMessage(strMessage, MessageColumn);
                                return;
                            }

                        }
                    }
                }
                else
                {
                    // Without a filter the whole cross-reference is opened. A failure moves on to
                    // the next cross-reference unless it was the last.
                    if (MCFile.OpenFile() == false)
                    {
                        strErrorText = MCFile.LastError;
                        if ((x == FileAttributes.XRef.GetUpperBound(0)))
                        {
                            strMessage = "No matching data found";
                            DisplayLVMessage(strMessage, MessageColumn);
                            return;
                        }

                        continue;
                    }
                }

                // The first cross-reference with records ends the search. If the last one has
                // none, "No data found" is shown.
                intRecordCount = MCFile.RecordCount;
                if (intRecordCount > 0)
                {
                    break;
                }
                else if (intRecordCount <= 0 & (x == FileAttributes.XRef.GetUpperBound(0)))
                {
                    strMessage = "No data found";
                    DisplayLVMessage(strMessage, MessageColumn);
                    return;
                }

            }

            // Paging follows the cursor. DisplayData sets it again after listing.
            if (MCFile.IsMore)
            {
                btnMore.Enabled = true;
            }
            else
            {
                btnMore.Enabled = false;
            }

            // For a short file the filter and paging controls are hidden, and the list moves up to
            // 48 and grows to height 328. Otherwise they stay visible, and the list sits at 100
            // with height 272.
            if (blUnpackMore == false)
            {
                //*****************************************************
                //	Disable and hide the filter text box
                //
                txtFilter.Enabled = false;
                txtFilter.Visible = false;
                lblFilterText.Visible = false;
                btnApply.Enabled = false;
                btnApply.Visible = false;
                btnMore.Enabled = false;
                btnMore.Visible = false;
                lvChooser.Height = 328;
                lvChooser.Top = 48;
            }
            else
            {
                txtFilter.Enabled = true;
                txtFilter.Visible = true;
                lblFilterText.Visible = true;
                btnApply.Enabled = true;
                btnApply.Visible = true;
                btnMore.Enabled = true;
                btnMore.Visible = true;
                lvChooser.Height = 272;
                lvChooser.Top = 100;
            }

            // The Clear button follows ShowClearButton after every load.
            if (this.ShowClearButton)
            {
                this.btnClear.Enabled = true;
                this.btnClear.Visible = true;
            }
            else
            {
                this.btnClear.Enabled = false;
                this.btnClear.Visible = false;
            }

            // Reached only with a cursor holding at least one record, which DisplayData's do-while
            // loop requires.
            DisplayData();
            this.Refresh();
        }
        catch (Exception ex)
        {
            strMessage = "LoadLV";

            strErrorText = MCFile.LastError;
            if (strErrorText != null && strErrorText.Trim() != "")
            {
                strMessage = strMessage + " File Error: '" + strErrorText + "'";
            }

            strErrorText = MCServer.LastError;
            if (strErrorText != null && strErrorText.Trim() != "")
            {
                strMessage = strMessage + " Server Error: '" + strErrorText + "'";
            }

            Utility.ShowError("frmMChooser: LoadLV: " + ex.Message);
        }
        finally
        {
            // Scrolls back to the first row whatever the outcome, which undoes DisplayData's
            // scroll to the last row.
            if (this.lvChooser.Items.Count > 0)
            {
                this.lvChooser.TopItem = this.lvChooser.Items[0];
            }

        }

    }

    /// <summary>
    /// Leaves only Clear and Cancel usable. LoadLV calls it when the file cannot be opened at all.
    /// </summary>
    private void DisableChooser()
    {
        try
        {
            txtFilter.Enabled = false;
            btnApply.Enabled = false;
            lvChooser.Enabled = false;
            btnClear.Enabled = true;
            btnCancel.Enabled = true;
            btnMore.Enabled = false;
            btnOK.Enabled = false;
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: DisableChooser: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Writes a status message as a list row in the given list column, so it appears under the
    /// first visible text column. Column -1 adds nothing, and 0 puts the message in the item text.
    /// For n &gt; 0 it adds an item with text 0, then n-1 empty sub-items, then the message. For
    /// example, n = 2 gives 0, empty, message.
    /// </summary>
    private void DisplayLVMessage(string strMessage, int intMessageColumn)
    {

        try
        {
            switch (intMessageColumn)
            {
                case -1:
                    {
                        break;
                    }
                case 0:
                    {
                        System.Windows.Forms.ListViewItem lvItem = new System.Windows.Forms.ListViewItem(strMessage);
                        lvChooser.Items.Add(lvItem);
                        break;
                    }
                default:
                    {
                        System.Windows.Forms.ListViewItem lvItem = new System.Windows.Forms.ListViewItem("0");
                        for (int i = 1; (i <= intMessageColumn); i++)
                        {
                            if (i == intMessageColumn)
                            {
                                lvItem.SubItems.Add(strMessage);
                                lvChooser.Items.Add(lvItem);
                                break;
                            }
                            else
                            {
                                lvItem.SubItems.Add("");
                            }

                        }

                        break;
                    }

            }
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: DisplayLVMessage: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Returns the layout position of the first field that has a positive width and is not named
    /// CODE in any case, or -1. IEN is both field 0 and column 0, so the position equals the list
    /// column index. CPT gives 2: IEN has width 0, CODE is skipped, and Name has width 320.
    /// Communities gives 1. A default FileAttributes, or one with null arrays, yields -1.
    /// </summary>
    private int FirstVisibleNonCodeColumn()
    {
        try
        {
            if (FileAttributes.Equals(new ChooserFileInfo_Structure()))
            {
                return -1;
            }

            for (int i = 0; (i <= (FileAttributes.FieldCount - 1)); i++)
            {
                if ((FileAttributes.ColumnWidth[i] > 0) & (FileAttributes.FieldName[i].ToUpper() != "CODE"))
                {
                    return i;
                }

            }

            return -1;

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: FirstVisibleNonCodeColumn: " + ex.Message);
            return -1;
        }
        finally
        {
        }
    }

    /// <summary>
    /// Turns the open cursor into list rows, starting at the first record and reading until EOF.
    /// For each record the IEN becomes the item text and every non-IEN field a sub-item, in layout
    /// order, so they line up with FormatColumns. The do-while body runs before EOF is tested, so
    /// callers must supply a cursor with at least one record. Rows are appended, so callers clear
    /// the list when they want a fresh page.
    /// </summary>
    private void DisplayData()
    {
        string strIEN = null;
        string strData = null;
        string strNonData = null;
        string strExistingSelectedItem = null;

        try
        {
            System.Windows.Forms.ListViewItem lvItem;
            bool blMatch = false;

            MCFile.MoveFirst();
            int i = 0;
            do
            {
                strIEN = MCFile.get_Value("IEN", null);
                //	Note: This will get the first field of the screen
                strData = MCFile.get_Value(FileAttributes.FieldName[1], null);
                // Preselection applies only with two or more existing items. blMatch is reset for
                // each record inside this branch; otherwise it keeps its initial false.
                if (this.ExistingItems != null && this.ExistingItems.GetUpperBound(0) > 0)
                {
                    blMatch = false;
                    foreach (string strExistingSelectedItem_loopVariable in this.ExistingItems)
                    {
                        strExistingSelectedItem = strExistingSelectedItem_loopVariable;
                        // Exact, case-sensitive comparison with the value of field 1.
                        if (strExistingSelectedItem == strData)
                        {
                            blMatch = true;
                            break;
                        }

                    }

                }
                //	Add primary IEN and first title
                lvItem = lvChooser.Items.Add(strIEN);

                //	Add remaining column titles
                for (int j = 0; (j <= (FileAttributes.FieldCount - 1)); j++)
                {
                    if ((FileAttributes.FieldName[j] != "IEN"))
                    {
                        strNonData = MCFile.get_Value(FileAttributes.FieldName[j], null);
                        lvItem.SubItems.Add(strNonData);
                    }

                }

                // Selects the row just added for a record that matched an existing item.
                if ((blMatch))
                {
                    lvChooser.Items[lvChooser.Items.Count - 1].Selected = true;
                }

                MCFile.MoveNext();
                i += 1;
            } while (!(MCFile.EOF));

            // Scrolls to the last row. When LoadLV is the caller, its finally then returns the
            // view to the top.
            if (lvChooser.Items.Count > 0)
            {
                lvChooser.Items[lvChooser.Items.Count - 1].EnsureVisible();
            }

            // Paging stays enabled while the server reports more records beyond this page.
            if (MCFile.IsMore)
            {
                btnMore.Enabled = true;
            }
            else
            {
                btnMore.Enabled = false;
            }

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: DisplayData: " + ex.Message);
        }
        finally
        {
        }
    }

    private void frmMChooser_Load(object sender, System.EventArgs e)
    {
        try
        {
            // All setup happens on Load, after the caller has had a chance to set captions, MRU
            // settings and ShowClearButton.
            InitForm();
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: frmMChooser_Load: " + ex.Message);
            Close();
        }
        finally
        {
        }
    }

    /// <summary>
    /// Holds no closing logic; the COM references are released in Dispose.
    /// </summary>
    private void frmMChooser_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        try
        {
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: frmMChooser_FormClosing: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Collects the selection into SelectedIENs and SelectedItems, plus SelectedCodes for layouts
    /// whose field 1 is CODE. It updates the MRU list when the file has one, then closes. A
    /// separate server connection local to this method is opened for the sensitive-patient check
    /// and released in finally. With no selection it warns and leaves the dialog open.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
        // This local hides the MCServer field, so the form's own connection is not used in this
        // method.
        IHSCMDAOLib.IServer MCServer = new IHSCMDAOLib.ServerClass();
        bool blGotCode = false;

        try
        {
            if (lvChooser.SelectedItems.Count <= 0)
            {
                MessageBox.Show("Nothing Selected.  At least one item must be selected before clicking on the OK button.  Use the CANCEL button to leave without making a selection.",
            "No selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            //	get a connection to the server
            if (MCServer.Connect() == false)
            {
                throw new Exception("Unable to connect to server!");
            }

            // The arrays are sized to the selection, so three selected rows give three-slot arrays
            // filled in selection order.
            SelectedItems = new string[lvChooser.SelectedItems.Count];
            SelectedIENs = new string[lvChooser.SelectedItems.Count];
            // Codes are collected only when the layout has at least three fields and field 1 is
            // named CODE. Column 1 then holds the code and column 2 the text. For a CPT row,
            // SubItems[1] is the code and SubItems[2] the description.
            if (FileAttributes.FieldCount >= 3)
            {
                if ((FileAttributes.FieldName[1].ToUpper().Trim() == "CODE"))
                {
                    blGotCode = true;
                    SelectedCodes = new string[lvChooser.SelectedItems.Count];
                }

            }


            for (int i = 0; (i <= lvChooser.SelectedItems.Count - 1); i++)
            {
                // The item text is the hidden IEN column.
                SelectedIENs[i] = lvChooser.SelectedItems[i].Text.Trim();

                // For patients the sensitive-record message is shown, but the IEN stays in the
                // selection.
                if (this.DataType == MDAOFunctions.ChooserDataType.Patients)
                {
                    if (SPTLib.PatientIsSensitive(ref MCServer, SelectedIENs[i]))
                    {
                        SPTLib.DisplaySPTMessage(SPTFunctions.SPTMessageTypeEnum.AccessRestricted);
                    }

                }


                if (blGotCode)
                {
                    SelectedCodes[i] = lvChooser.SelectedItems[i].SubItems[1].Text;
                    SelectedItems[i] = lvChooser.SelectedItems[i].SubItems[2].Text;
                }
                else
                {
                    // Without codes, column 1 is the first non-IEN field, usually the name.
                    SelectedItems[i] = lvChooser.SelectedItems[i].SubItems[1].Text;
                }

            }

            // CPT entries are recorded by code; the other MRU types are recorded by the selected
            // text.
            if (MRUActive)
            {
                for (int i = 0; (i <= lvChooser.SelectedItems.Count - 1); i++)
                {
                    switch (MRUDataType)
                    {
                        case MRUFunctions.MRUDataType.CPT:
                            {
                                MRULib.UpdateMRUList(MRUDataType, MRULookupType, this.MRUIEN, SelectedCodes[i]);
                                break;
                            }
                        case MRUFunctions.MRUDataType.ActivityCode:
                        case MRUFunctions.MRUDataType.EducationTopic:
                        case MRUFunctions.MRUDataType.POV:
                            {
                                MRULib.UpdateMRUList(MRUDataType, MRULookupType, this.MRUIEN, SelectedItems[i]);
                                break;
                            }
                        default:
                            {
                                MessageBox.Show("Unknown MRU data type, unable to update the MRU list", "Unknown MRU data type", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                break;
                            }
                    }

                }

            }


            // blCancelled is set once Close returns; the caller reads it after the dialog is done.
            Close();
            blCancelled = false;
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: btnOK_Click: " + ex.Message);
        }
        finally
        {
            if (MCServer != null)
            {
                // Releases the method's own server connection even when an exception ended the try
                // block.
                if (Marshal.IsComObject(MCServer)) Marshal.ReleaseComObject(MCServer);
                MCServer = null;
            }

        }

    }

    /// <summary>
    /// Marks the dialog as cancelled and closes without touching the selection arrays.
    /// </summary>
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
        try
        {
            blCancelled = true;
            Close();
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: btnCancel_Click: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Pages forward. It bookmarks the cursor's current index, asks the server for the next block
    /// and lists it. The list is cleared first, so each page replaces the previous one instead of
    /// being appended.
    /// </summary>
    private void btnMore_Click(object sender, System.EventArgs e)
    {
        try
        {
            if (!(MCFile.IsMore))
            {

                MessageBox.Show(this, "No more data");
                btnMore.Enabled = false;
            }

            MCFile.BookMark = MCFile.CurrentIndex;
            MCFile.GetMore();

            //	Open the chooser list view to display more records
            lvChooser.Items.Clear();
            DisplayData();

            // Paging is turned off once the server reports no further records.
            if (!(MCFile.IsMore))
            {
                btnMore.Enabled = false;
            }

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: btnMore_Click: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Runs the filter. An empty box is ignored, while ? goes through and LoadLV turns it into an
    /// unfiltered listing. ShowRecords true makes LoadLV list records even when the file holds more
    /// than intMaxLVItems.
    /// </summary>
    private void btnApply_Click(object sender, System.EventArgs e)
    {
        try
        {
            //***************************************************
            //	Disallow a blank filter field
            if (txtFilter.Text == "")
            {
                return;
            }

            lvChooser.Items.Clear();
            LoadLV(true);
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: btnApply_Click: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// After the user confirms, signals a cleared choice: blClear true, blCancelled false, and
    /// SelectedItems and SelectedIENs null. SelectedCodes keeps its value.
    /// </summary>
    private void btnClear_Click(object sender, System.EventArgs e)
    {
        try
        {
            if (MessageBox.Show("Are you sure?", Text, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            blClear = true;
            blCancelled = false;
            SelectedItems = null;
            SelectedIENs = null;
            Close();
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: btnClear_Click: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Pressing Enter in the filter box acts like the Display button.
    /// </summary>
    private void txtFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        try
        {
            if (e.KeyChar == '\r')
            {
                btnApply_Click(this, new EventArgs());
            }

        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: txtFilter_KeyPress: " + ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Double-clicking a row acts like OK, so the same selection checks and MRU update apply.
    /// </summary>
    private void lvChooser_DoubleClick(object sender, System.EventArgs e)
    {
        try
        {
            btnOK_Click(this, new EventArgs());
        }
        catch (Exception ex)
        {
            Utility.ShowError("frmMChooser: lvChooser_DoubleClick: " + ex.Message);
        }
        finally
        {
        }
    }

}

}
