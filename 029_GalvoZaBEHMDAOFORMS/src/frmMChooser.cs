/*
 * Shows a modal picker that lists records and lets the user choose one or more of them. The
 * records come either from a server file read through IHSCMDAOLib server and MFile objects, or
 * from column data passed in by the caller. Each constructor checks its input and sets DataType.
 * On Load, InitForm connects the server and then runs SetForm (captions), DefineFileAttributes
 * (the column schema, registered on MCFile), FormatColumns and LoadLV (query and fill). For long
 * lists it calls DisplayMRUs instead of showing records. LoadLV, DisplayData and btnMore_Click
 * share the current MCFile and FileAttributes. OK, Cancel and Clear leave their results in public
 * fields that the caller reads after the form closes.
 */
namespace GalvoZa.BEH.MDAO.FORMS
{
	#region References

	// Windows 
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;
	// COM
	using CSS_User;
	using SELNONEX;
	using CSS_Patient;
	using IHSCMDAOLib;

	// BEH.FUNCTIONS
	using GalvoZa.BEH.MDAO;
	using GalvoZa.BEH.MRU;
	using GalvoZa.BEH.SPT;
	using vcCommon = FENLEVEL.VC.Common;
	#endregion


	/// <summary>
	/// Dialog whose results are read from public fields once it has closed: blCancelled, blClear,
	/// SelectedIENs, SelectedItems and, for lists whose second field is named CODE, SelectedCodes.
	/// ShowClearButton and the three caption properties must be set before the form loads, because
	/// InitForm and SetForm read them during Load.
	/// </summary>
	public class frmMChooser : System.Windows.Forms.Form
	{

		#region Constants
		/// <summary>
		/// Also used as the form's Name inside InitializeComponent.
		/// </summary>
		private const String ModuleName = "frmMChooser";
		#endregion
		#region Structures
		/// <summary>
		/// Schema for one server file, built from parallel arrays. FieldName, FieldIndex,
		/// FieldLength, ColumnWidth and ColumnTitle each hold FieldCount entries, and entry k of
		/// every array describes the same field. The generic constructor enforces this. Every
		/// built-in definition puts the hidden "IEN" field at index 0.
		/// </summary>
		public struct ChooserFileInfo_Structure
		{
			public string FileName;
			/// <summary>
			/// Cross references that LoadLV tries in array order; it stops at the first one that
			/// returns records.
			/// </summary>
			public string[] XRef;
			public int FieldCount;
			public string[] FieldName;
			/// <summary>
			/// Passed with FieldName to MCFile.set_Field when fields are registered; the data-list
			/// schema sets every entry to null.
			/// </summary>
			public string[] FieldIndex;
			public Int32[] FieldLength;
			/// <summary>
			/// A width of 0 hides the column, and FirstVisibleNonCodeColumn skips such fields when
			/// choosing where to print a message.
			/// </summary>
			public Int32[] ColumnWidth;
			public string[] ColumnTitle;
			/// <summary>
			/// When set, LoadLV copies this expression unchanged into MCFile.Screen.
			/// </summary>
			public string Screen;
		}

		/// <summary>
		/// Rows supplied by the caller, stored by column. Each DataFields entry is one column, and
		/// row N is DataItems[N] taken from every field in turn. The DataList constructor requires
		/// the first field to be named IEN and each field's ItemCount to equal its DataItems
		/// length.
		/// </summary>
		public struct DataList_Structure
		{
			public string FormTitle;
			public string LabelTitle;
			public string FilterText;
			/// <summary>
			/// DefineFileAttributes and LoadLV loop over FieldCount entries of DataFields, so it
			/// must not be larger than the DataFields array.
			/// </summary>
			public int FieldCount;
			public DataFields_Structure[] DataFields;
		}

		/// <summary>
		/// One column of a data list: its display settings plus all of its values in row order.
		/// </summary>
		public struct DataFields_Structure 
		{
			public string FieldName;
			public Int32 FieldLength;
			public Int32 ColumnWidth;
			public string ColumnTitle;
			/// <summary>
			/// LoadLV takes the row count from DataFields[0].ItemCount, so every other field must
			/// hold at least that many items.
			/// </summary>
			public Int32 ItemCount;
			public string[] DataItems;
		}

		/// <summary>
		/// Lets a caller describe a server file that has no built-in data type. The third
		/// constructor checks it, and SetForm and DefineFileAttributes read it back through
		/// GenericDataValues.
		/// </summary>
		public struct frmMChooserGenericChooserProperties_Structure 
		{
			public ChooserFileInfo_Structure FileInfo;
			public string FormTitle;
			public string LabelTitle;
			public string FilterText;
			/// <summary>
			/// Copied into MRULookupType by the generic constructor and used by DisplayMRUs and
			/// btnOK_Click.
			/// </summary>
			public MRUFunctions.MRULookupType MRULookupType;
			/// <summary>
			/// When non-null it is copied into MRUIEN, so DisplayMRUs does not derive the key from
			/// the patient or user context.
			/// </summary>
			public string MRUPersonOrUserIEN;
		}



		#endregion

		#region Properties
		/// <summary>
		/// Chooses whether DisplayMRUs keys the MRU list to the patient or to the user handle; it
		/// defaults to ToPatient.
		/// </summary>
		public MRUFunctions.MRULookupType MRULookupMode
		{
			get { return this.MRULookupType; }
			set { this.MRULookupType = value; }
		}

		/// <summary>
		/// Setting this before Load fixes the key used for MRU lookups and updates; left null,
		/// DisplayMRUs fills it from the session context.
		/// </summary>
		public string MRUPersonOrUserIEN
		{
			get { return this.MRUIEN; }
			set { this.MRUIEN = value; }
		}


		/// <summary>
		/// Setting this changes the window text at once, and SetForm later prefers a non-blank
		/// value here over the title tied to the data type.
		/// </summary>
		public string fmtFormCaption
		{
			get { return this.formcaption; }
			set { this.formcaption = value; this.Text = value; }
		}

		/// <summary>
		/// Overrides the heading label both now and in SetForm, which keeps a non-blank value
		/// instead of the data-type label.
		/// </summary>
		public string fmtDataTypeCaption
		{
			get {return this.datatypecaption;}
			set { this.datatypecaption = value; this.lblDataType.Text = value; }
		}

		/// <summary>
		/// Overrides the filter prompt both now and in SetForm, which keeps a non-blank value
		/// instead of the data-type prompt.
		/// </summary>
		public string fmtFilterCaption
		{
			get { return this.filtercaption; }
			set { this.filtercaption = value; this.lblFilterText.Text = value;}
		}

		/// <summary>
		/// Rebuilt from scratch by every DefineFileAttributes call, including the repeated calls
		/// inside LoadLV.
		/// </summary>
		private ChooserFileInfo_Structure FileAttributes = new ChooserFileInfo_Structure();
		/// <summary>
		/// Filled only by the DataList constructor; otherwise it stays at its default.
		/// </summary>
		private DataList_Structure DataList = new DataList_Structure();
		/// <summary>
		/// Read by InitForm and LoadLV to show or hide the Clear button, so set it before showing
		/// the form.
		/// </summary>
		public bool ShowClearButton = true;

		#endregion

		#region VariableDeclarations

		/// <summary>
		/// InitForm disconnects this first instance if it is open and replaces it with a newly
		/// connected one; ReleaseCOMObjects frees whichever instance is current.
		/// </summary>
		private IServer MCServer = new IHSCMDAOLib.ServerClass();
		private MRUFunctions MRULib = new MRUFunctions();
		private SPTFunctions SPTLib = new SPTFunctions();
		private MDAOFunctions MDAOLib = new MDAOFunctions();
		/// <summary>
		/// Threshold and page size. A file with more records than this counts as long, so the
		/// filter is shown and the first load lists nothing. The same value is used as Max for each
		/// cross-reference query.
		/// </summary>
		private int intMaxLVItems = 50;
		/// <summary>
		/// True only after the DataList constructor. It makes LoadLV fill rows from memory and
		/// stops InitForm from showing MRUs.
		/// </summary>
		private bool DataListMode;
		/// <summary>
		/// Set by LoadLV: true when RecordCount is at most intMaxLVItems. InitForm shows MRUs only
		/// when this is false.
		/// </summary>
		private bool blShortList;
		private CommonFormFunctions.ChooserDataType DataType;
		private bool MultiSelect;
		private MRUFunctions.MRULookupType MRULookupType = MRUFunctions.MRULookupType.ToPatient;
		/// <summary>
		/// Prior selections passed by the caller. A single entry is placed in the filter box by
		/// SetForm. With two or more entries, DisplayData preselects rows whose second field equals
		/// an entry.
		/// </summary>
		private string[] ExistingItems;
		/// <summary>
		/// Filled by btnOK_Click only when the schema has at least three fields and field 1 is
		/// named CODE; taken from list column 1.
		/// </summary>
		public string[] SelectedCodes;
		/// <summary>
		/// Display text of each chosen row, taken from the column after the code, or from column 1
		/// when there is no code.
		/// </summary>
		public string[] SelectedItems;
		/// <summary>
		/// Text of the hidden first column of each chosen row, in the order of
		/// lvChooser.SelectedItems.
		/// </summary>
		public string[] SelectedIENs;
		/// <summary>
		/// Set to true by Cancel and to false by OK and Clear.
		/// </summary>
		public bool blCancelled;
		/// <summary>
		/// Set only by btnClear_Click, which also nulls SelectedItems and SelectedIENs.
		/// </summary>
		public bool blClear;

		/// <summary>
		/// File object for the current query. DefineFileAttributes and LoadLV replace it, and
		/// DisplayData and btnMore_Click read records and paging state from whichever instance is
		/// current.
		/// </summary>
		private MFile MCFile;
		/// <summary>
		/// Session, patient and user service objects obtained by SetContext; ReleaseCOMObjects
		/// frees each one.
		/// </summary>
		private SELNONEX.ICSS_Session xSession;
		private CSS_User.ICSS_User xUser;
		private CSS_Patient.ICSS_Patient xPatient;
		private string qt;
		/// <summary>
		/// Set only by the generic constructor; read for the Generic data type.
		/// </summary>
		private frmMChooserGenericChooserProperties_Structure GenericDataValues;
		/// <summary>
		/// Text of the user handle, set by SetContext only when the handle is positive.
		/// </summary>
		private string strUserIEN;
		/// <summary>
		/// Set by DisplayMRUs from the file name. When true, btnOK_Click records the chosen rows in
		/// the MRU list of type MRUDataType.
		/// </summary>
		private bool MRUActive;
		private MRUFunctions.MRUDataType MRUDataType;
		/// <summary>
		/// Key for MRU reads and updates; null until the caller or DisplayMRUs sets it.
		/// </summary>
		private string MRUIEN;

		private string formcaption;
		private string datatypecaption;
		private string filtercaption;
		#endregion


		#region Clean-up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Runs before the disposing check, so COM references are released whether Dispose is
			// called directly or from finalization.
			this.ReleaseCOMObjects();

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			// Forces a garbage collection once the base disposal has finished.
			GC.Collect();
		}
		#endregion

		#region Designer generated code controls/variables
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
		private System.ComponentModel.IContainer components;
		#endregion

		#region Designer/Generated Code


		/// <summary>
		/// Designer layout. lblMRU starts hidden, and LoadLV later moves and resizes lvChooser (Top
		/// 48 and Height 328, or Top 100 and Height 272) depending on whether the filter row is
		/// shown. ControlBox is false, so the title bar has no close box and the buttons are the
		/// normal way out.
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
			this.btnMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnMore.Location = new System.Drawing.Point(120, 392);
			this.btnMore.Name = "btnMore";
			this.btnMore.Size = new System.Drawing.Size(104, 32);
			this.btnMore.TabIndex = 4;
			this.btnMore.Text = "&More";
			this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(344, 392);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 32);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(232, 392);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(104, 32);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblDataType
			// 
			this.lblDataType.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.lvChooser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnApply.Location = new System.Drawing.Point(367, 72);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(73, 24);
			this.btnApply.TabIndex = 1;
			this.btnApply.Text = "&Display";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblFilterText
			// 
			this.lblFilterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.txtFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtFilter.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.txtFilter.Location = new System.Drawing.Point(8, 72);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(362, 22);
			this.txtFilter.TabIndex = 0;
			this.txtFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFilter_KeyPress);
			// 
			// btnClear
			// 
			this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnClear.Location = new System.Drawing.Point(8, 392);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(104, 32);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "&Clear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// lblMRU
			// 
			this.lblMRU.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		#endregion

		#region Constructors
		/// <summary>
		/// Opens the chooser for a built-in data type. Nothing is checked here; SetForm and
		/// DefineFileAttributes later reject an unknown type. Any exception is shown and Close is
		/// called.
		/// </summary>
		public frmMChooser(CommonFormFunctions.ChooserDataType pDataType, bool blAllowMultiSelect)
		{

			InitializeComponent();

			try
			{
				qt = vcCommon.Utility.ChrString(34);
				// SetContext catches and shows its own errors, so construction continues even when
				// no user context is found.
				this.SetContext();
				DataType = pDataType;
				MultiSelect = blAllowMultiSelect;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: frmMChooser: " + exc.Message);
				this.Close();
			}
		}
		/// <summary>
		/// Same as the first constructor, but it also keeps prior selections for prefill and
		/// preselection.
		/// </summary>
		public frmMChooser(CommonFormFunctions.ChooserDataType pDataType, bool blAllowMultiSelect, string[] strExistingItems)
		{

			InitializeComponent();

			try
			{
				qt = vcCommon.Utility.ChrString(34);
				this.SetContext();
				DataType = pDataType;
				MultiSelect = blAllowMultiSelect;
				// GetUpperBound(0) >= 0 means at least one element; an empty array has upper bound
				// -1, so ExistingItems stays null.
				if (strExistingItems != null && strExistingItems.GetUpperBound(0) >=0)
				{
					ExistingItems = strExistingItems;
				}
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: frmMChooser: " + exc.Message);
				this.Close();
			}
		}
		/// <summary>
		/// Opens the chooser for a caller-described file. Every array, the titles and the filter
		/// text must be present and non-blank. The five per-field arrays must each hold exactly
		/// FieldCount entries; XRef only needs to be non-empty. The first failed check throws, the
		/// message is shown, and Close is called.
		/// </summary>
		public frmMChooser(frmMChooserGenericChooserProperties_Structure GenericProperties, bool blAllowMultiSelect)
		{
			int intColumnIndex = -1;

			InitializeComponent();

			try
			{
				qt = vcCommon.Utility.ChrString(34);
				this.SetContext();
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

				if (GenericProperties.FileInfo.FieldCount <= 0)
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

				if (GenericProperties.FileInfo.XRef == null || GenericProperties.FileInfo.XRef.GetUpperBound(0) < 0)
				{
					throw new Exception("No cross reference passed!");
				}

				if (GenericProperties.FilterText == null || GenericProperties.FilterText.Trim() == "")
				{
					throw new Exception("No filter text passed");
				}

				if (GenericProperties.FormTitle == null || GenericProperties.FormTitle.Trim() == "")
				{
					throw new Exception("No form title passed!");
				}

				if (GenericProperties.LabelTitle == null || GenericProperties.LabelTitle.Trim() == "")
				{
					throw new Exception("No label title passed!");
				}

				// Expected upper bound for every per-field array. For example, FieldCount 3
				// requires each array to have upper bound 2, that is, three entries.
				intColumnIndex = GenericProperties.FileInfo.FieldCount - 1;
				if (GenericProperties.FileInfo.ColumnTitle.GetUpperBound(0) != intColumnIndex)
				{
					throw new Exception("Column title count does not match the field count");
				}

				if (GenericProperties.FileInfo.ColumnWidth.GetUpperBound(0) != intColumnIndex)
				{
					throw new Exception("Column width count does not match the field count");
				}

				if (GenericProperties.FileInfo.FieldIndex.GetUpperBound(0) != intColumnIndex)
				{
					throw new Exception("Field Index count does not match the field count");
				}

				if (GenericProperties.FileInfo.FieldLength.GetUpperBound(0) != intColumnIndex)
				{
					throw new Exception("Field Length count does not match the field count");
				}

				if (GenericProperties.FileInfo.FieldName.GetUpperBound(0) != intColumnIndex)
				{
					throw new Exception("Field Name count does not match the field count");
				}

				MRULookupType = GenericProperties.MRULookupType;
				MRUIEN = GenericProperties.MRUPersonOrUserIEN;
				// The whole struct is kept so SetForm can read the captions and
				// DefineFileAttributes can copy FileInfo when the form loads.
				GenericDataValues = GenericProperties;
				DataType = CommonFormFunctions.ChooserDataType.Generic;
				MultiSelect = blAllowMultiSelect;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: frmMChooser: " + exc.Message);
				this.Close();
			}
		}

		/// <summary>
		/// Opens the chooser over data supplied in memory. No server query is made for the list
		/// itself; LoadLV builds rows directly from DataFields.
		/// </summary>
		public frmMChooser(DataList_Structure InDataList, bool blAllowMultiSelect)
		{
			int I;
			DataFields_Structure DF;

			InitializeComponent();

			try
			{

				// A struct compared with its default value is equal only when every field is null
				// or zero, which is how an entirely unset argument is detected.
				if (InDataList.Equals(new DataList_Structure()))
				{
					throw new Exception("The passed DataList_Structure is emtpy");
				}

				if (InDataList.DataFields == null || InDataList.DataFields.GetUpperBound(0)<0)
				{
					throw new Exception("Passed data list's Data Fields are missing");
				}

				if (InDataList.FilterText == null || InDataList.FilterText.Trim() =="")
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

				
				// Check across the datalist structure to ensure that null data isn't there
				for (I=0; I<=InDataList.DataFields.GetUpperBound(0); I++)
				{
					DF = (DataFields_Structure)InDataList.DataFields[I];
					// Check data fields
					if (I==0 && DF.FieldName.ToUpper().Trim() != "IEN")
					{
						throw new Exception("The first field passed must be IEN.");
					}
					if (DF.FieldName == null || DF.FieldName.Trim() == "")
					{
						throw new Exception("The field name for field " + I.ToString().Trim() + " is not set");
					}

					if (DF.ColumnTitle == null || DF.ColumnTitle.Trim() == "")
					{
						throw new Exception("The column title for field '" + DF.FieldName + "' is not set");
					}

					// A negative width only produces a warning; construction goes on and the
					// column keeps the width passed in.
					if (DF.ColumnWidth < 0)
					{
						MessageBox.Show("The column width for field '" + DF.FieldName + "' is less than zero and will be set to zero, which will not display this column on the control.", "Column width less than zero", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}

					// Zero or negative lengths are rejected here, even though the message mentions
					// only values below zero.
					if (DF.FieldLength <=0)
					{
						throw new Exception("The field length for field '" + DF.FieldName + "' cannot be less than zero");
					}

					if (DF.ItemCount <= 0)
					{
						throw new Exception("There were no values passed for field '" + DF.FieldName + "'");
					}

					// DataItems must hold exactly ItemCount values; for example, ItemCount 4
					// requires an upper bound of 3.
					if (DF.DataItems == null || DF.DataItems.GetUpperBound(0)!= DF.ItemCount -1)
					{
						throw new Exception("The number of data items does not match the ItemCount property!");
					}
				}

				DataList = InDataList;
				// Setting DataListMode makes LoadLV take its in-memory branch and InitForm skip
				// MRUs.
				DataListMode = true;
				DataType = CommonFormFunctions.ChooserDataType.DataList;
				MultiSelect = blAllowMultiSelect;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: frmMChooser: " + exc.Message);
				this.Close();
			}
		}
		#endregion



		#region ClassMethods
		/// <summary>
		/// Frees each COM reference once and nulls it, so a repeated call finds nothing left to
		/// release. MRULib and SPTLib are managed objects and are only dropped. Errors are shown
		/// rather than rethrown, so Dispose always continues.
		/// </summary>
		private void ReleaseCOMObjects()
		{
			try
			{
				this.MRULib = null;
				this.SPTLib = null;
				if (this.xSession != null) {
					Marshal.ReleaseComObject(this.xSession);
					this.xSession = null;
				}
				if (this.xUser != null) {
					Marshal.ReleaseComObject(this.xUser);
					this.xUser = null;
				}
				if (this.xPatient != null) {
					Marshal.ReleaseComObject(this.xPatient);
					this.xPatient = null;
				}
				if (this.MCServer != null) {
					Marshal.ReleaseComObject(this.MCServer);
					this.MCServer = null;
				}
				if (this.MCFile != null)
				{
					Marshal.ReleaseComObject(this.MCFile);
					this.MCFile = null;
				}
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: ReleaseComObjects: " + exc.Message);
			}
		}
		/// <summary>
		/// Reads the current session from CSS_Server and looks up the patient and user services by
		/// ProgID. The user handle must be positive. A missing user service also ends in the catch,
		/// because reading Handle on a null reference throws. Errors are shown, not rethrown.
		/// </summary>
		private void SetContext()
		{
			try
			{
				xSession = (ICSS_Session)new CSS_Server().Session;
				// The as-casts yield null when a service is not found; DisplayMRUs checks xPatient
				// and xUser for null before reading their handles.
				xPatient = xSession.FindServiceByProgID("CSS_Patient.Patient") as ICSS_Patient;
				xUser = xSession.FindServiceByProgID("CSS_User.User") as ICSS_User;
				if (xUser.Handle <= 0)
				{
					throw new Exception("User context not set!!!!");
				}
				strUserIEN = xUser.Handle.ToString().Trim();
			}
			catch (Exception exc) {
				vcCommon.Utility.ShowError("frmMChooser: SetContext: " + exc.Message);
			}
		}
		/// <summary>
		/// Load-time setup, in an order the steps depend on. The server must be connected before
		/// DefineFileAttributes calls CreateFileObject. FormatColumns needs the schema it builds.
		/// LoadLV(false) fills only short lists. Any failure is shown and the form is closed.
		/// </summary>
		private void InitForm()
		{
			try
			{
				this.lvChooser.FullRowSelect = true;
				// Multi-select starts off and is turned on only when the constructor allowed it.
				this.lvChooser.MultiSelect = false;
				if (MultiSelect) { this.lvChooser.MultiSelect = true; }
				// A new ServerClass is created and connected every time, after any open instance
				// has been disconnected, so each load works with a fresh connection.
				if (this.MCServer.IsOpen) { this.MCServer.Disconnect(); }
				this.MCServer = new IHSCMDAOLib.ServerClass();
				this.MCServer.Connect();
				if (!this.MCServer.IsOpen) {
					throw new Exception("Unable to open server object in the MChooser form - unable to continue");
				}
				// Captions come first; DefineFileAttributes then builds FileAttributes, which
				// FormatColumns and LoadLV both read.
				this.SetForm();
				DefineFileAttributes();
				this.FormatColumns();
				this.LoadLV(false);
				// MRUs are shown only for long server lists, where LoadLV(false) has left the list
				// empty. DisplayMRUs clears the list first, so calling it for a short list would
				// wipe the rows just loaded.
				if (!this.blShortList && !this.DataListMode)
				{
					DisplayMRUs();
				}

				// Clear is shown or hidden here as well as in LoadLV, because LoadLV returns early
				// for long lists and data lists before it reaches its own Clear-button step.
				if (this.ShowClearButton) {
					this.btnClear.Enabled = true;
					this.btnClear.Visible = true;
				} else {
					this.btnClear.Enabled = false;
					this.btnClear.Visible = false;
				}
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: InitForm: " + exc.Message);
				this.Close();
			}
		}

		/// <summary>
		/// Chooses the window title, heading label and filter prompt for DataType. Caption
		/// properties with non-blank values take priority over these defaults. An unknown type
		/// throws and is caught here, which leaves the designer text in place.
		/// </summary>
		private void SetForm()
		{
			string FormTitle;
			string LabelTitle;
			string FilterText;

			try
			{
				FormTitle = null;
				LabelTitle = null;
				FilterText = null;

				switch (this.DataType)
				{
					case CommonFormFunctions.ChooserDataType.Communities:
						FormTitle = "Communities";
						LabelTitle = "Community";
						FilterText = "Enter community:";
						break;
					case CommonFormFunctions.ChooserDataType.CPTProcedureCodes:
						FormTitle = "CPTs";
						LabelTitle = "CPT";
						FilterText = "Enter CPT:";
						break;
					case CommonFormFunctions.ChooserDataType.DRG:
						FormTitle = "DRGs";
						LabelTitle = "DRG";
						FilterText = "Enter DRG:";
						break;
					case CommonFormFunctions.ChooserDataType.Facilities:
						FormTitle = "Locations";
						LabelTitle = "Location";
						FilterText = "Enter Location:";
						break;
					case CommonFormFunctions.ChooserDataType.ICDDiagnosticCategories:
						FormTitle = "ICD Categories";
						LabelTitle = "ICD Category";
						FilterText = "Enter ICD Category:";
						break;
					case CommonFormFunctions.ChooserDataType.Providers:
					// Supervisors share the Providers captions; only the column title set in
					// DefineFileAttributes differs.
					case CommonFormFunctions.ChooserDataType.Supervisors:
						
						FormTitle = "Providers";
						LabelTitle = "Provider";
						FilterText = "Enter Provider:";
						break;
					case CommonFormFunctions.ChooserDataType.ReferralLetters:
						FormTitle = "Referral Letter";
						LabelTitle = "Referral Letters";
						FilterText = "Enter Referral Letter:";
						break;
					case CommonFormFunctions.ChooserDataType.ReferralTemplates:
						FormTitle = "Referral Template";
						LabelTitle = "Referral Templates";
						FilterText = "Enter Referral Template:";
						break;
					case CommonFormFunctions.ChooserDataType.SuicideDisposition:
						FormTitle = "Dispositions";
						LabelTitle = "Disposition";
						FilterText = "Enter Disposition:";
						break;
					case CommonFormFunctions.ChooserDataType.SuicideSubstancesUsed:
						FormTitle = "Substances";
						LabelTitle = "Substance";
						FilterText = "Enter Substance:";
						break;
					case CommonFormFunctions.ChooserDataType.SuicideMethodDrugs:
						FormTitle = "Methods";
						LabelTitle = "Method";
						FilterText = "Enter Method:";
						break;
					case CommonFormFunctions.ChooserDataType.Beneficiaries:
						FormTitle = "Beneficiaries";
						LabelTitle = "Beneficiary";
						FilterText = "Enter Beneficiary:";
						break;
					case CommonFormFunctions.ChooserDataType.Tribes:
						FormTitle = "Tribes";
						LabelTitle = "Tribe";
						FilterText = "Enter Tribe:";
						break;
					case CommonFormFunctions.ChooserDataType.States:
						FormTitle = "States";
						LabelTitle = "State";
						FilterText = "Enter State:";
						break;
					case CommonFormFunctions.ChooserDataType.Religions:
						FormTitle = "Religions";
						LabelTitle = "Religion";
						FilterText = "Enter Religion:";
						break;
					case CommonFormFunctions.ChooserDataType.Relationships:
						FormTitle = "Relationships";
						LabelTitle = "Relationship";
						FilterText = "Enter Relationship:";
						break;
					case CommonFormFunctions.ChooserDataType.Employers:
						FormTitle = "Employers";
						LabelTitle = "Employer";
						FilterText = "Enter Employer:";
						break;
					case CommonFormFunctions.ChooserDataType.Insurers:
						FormTitle = "Insurers";
						LabelTitle = "Insurer";
						FilterText = "Enter Insurer:";
						break;
					case CommonFormFunctions.ChooserDataType.GroupInsurance:
						FormTitle = "Group Insurance";
						LabelTitle = "Group Insurance";
						FilterText = "Enter Group Insurance:";
						break;
					case CommonFormFunctions.ChooserDataType.Drugs:
						FormTitle = "Drug Types";
						LabelTitle = "Drug Type";
						FilterText = "Enter Drug Type:";
						break;
					case CommonFormFunctions.ChooserDataType.Users:
						FormTitle = "Users";
						LabelTitle = "User";
						FilterText = "Enter User:";
						break;
					case CommonFormFunctions.ChooserDataType.HospitalLocations:
						FormTitle = "Hospital Locations";
						LabelTitle = "Hospital Location";
						FilterText = "Enter Hospital Location:";
						break;
					case CommonFormFunctions.ChooserDataType.Priorities:
						FormTitle = "Priorities";
						LabelTitle = "Priorities";
						FilterText = "Enter Priority:";
						break;
					case CommonFormFunctions.ChooserDataType.PickLists:
						FormTitle = "Pick Lists";
						LabelTitle = "Pick List";
						FilterText = "Enter Pick List:";
						break;
					case CommonFormFunctions.ChooserDataType.ImmunizationReactions:
						FormTitle = "Immunization Reactions";
						LabelTitle = "Immunization Reaction";
						FilterText = "Enter Immunization Reaction:";
						break;
					case CommonFormFunctions.ChooserDataType.MHSSPersonalHistoryFactors:
						FormTitle = "History Factors";
						LabelTitle = "History Factor";
						FilterText = "Enter History Factor:";
						break;
					case CommonFormFunctions.ChooserDataType.Clinics:
						FormTitle = "Clinics";
						LabelTitle = "Clinic";
						FilterText = "Enter Clinic:";
						break;
					case CommonFormFunctions.ChooserDataType.Locations:
						FormTitle = "Locations";
						LabelTitle = "Location";
						FilterText = "Enter Location:";
						break;
					case CommonFormFunctions.ChooserDataType.MHSSActivities:
						FormTitle = "Activities";
						LabelTitle = "Activity";
						FilterText = "Enter Activity:";
						break;
					case CommonFormFunctions.ChooserDataType.MHSSTypesOfContact:
						FormTitle = "Type of Contacts";
						LabelTitle = "Type of Contact";
						FilterText = "Enter Type of Contact:";
						break;
					case CommonFormFunctions.ChooserDataType.MHSSProblemPOVs:
						FormTitle = "POV (Axis I/II)s";
						LabelTitle = "POV (Axis I/II)";
						FilterText = "Enter POV (Axis I/II):";
						break;
					case CommonFormFunctions.ChooserDataType.Patients:
						FormTitle = "Patients";
						LabelTitle = "Patient";
						FilterText = "Enter Patient:";
						break;
					case CommonFormFunctions.ChooserDataType.MHSSDispositions:
						FormTitle = "Dispositions";
						LabelTitle = "Disposition";
						FilterText = "Enter Disposition:";
						break;
					case CommonFormFunctions.ChooserDataType.RCISLocalServiceCategories:
						FormTitle = "Local Service Categories";
						LabelTitle = "Local Service Category";
						FilterText = "Enter Local Service Category:";
						break;
					case CommonFormFunctions.ChooserDataType.MHSSAxisIVs:
						FormTitle = "Axis IVs";
						LabelTitle = "Axis IV";
						FilterText = "Enter Axis IV:";
						break;
					// Generic and DataList types take their captions from the structures checked
					// by their constructors.
					case CommonFormFunctions.ChooserDataType.Generic:
						FormTitle = this.GenericDataValues.FormTitle;
						LabelTitle = this.GenericDataValues.LabelTitle;
						FilterText = this.GenericDataValues.FilterText;
						break;
					case CommonFormFunctions.ChooserDataType.DataList:
						FormTitle = this.DataList.FormTitle;
						LabelTitle = this.DataList.LabelTitle;
						FilterText = this.DataList.FilterText;
						break;
					default:
						throw new Exception("Invalid Data Type");
				}
				// A non-blank caption set through fmtFormCaption wins over the data-type title;
				// the two labels below follow the same rule.
				if (formcaption !=null && formcaption.Trim() !="")
				{
					this.Text = formcaption;
				}
				else
				{
					this.Text = FormTitle;
				}
				if (datatypecaption!=null && datatypecaption.Trim() != "")
				{
					this.lblDataType.Text = datatypecaption;
				}
				else
				{
					this.lblDataType.Text = LabelTitle;
				}
				if (filtercaption!=null && filtercaption.Trim() != "")
				{
					this.lblFilterText.Text = filtercaption;
				}
				else
				{
					this.lblFilterText.Text = FilterText;
				}
				// Upper bound 0 means exactly one prior item; it is placed in the filter box so
				// that the next Display search uses it.
				if (ExistingItems != null && ExistingItems.GetUpperBound(0) == 0) {
					this.txtFilter.Text = ExistingItems[0];
				}

			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: SetForm: " + exc.Message);
			}

		}

		/// <summary>
		/// Fills the list with MRU entries for the current file. The key is taken from the patient
		/// or user handle when MRUIEN is unset. Each MRU-enabled file is matched either by its name
		/// or by the alternate key string listed with it. Any other file sets MRUActive false and
		/// leaves the list empty. Errors are shown, not rethrown.
		/// </summary>
		private void DisplayMRUs()
		{
			MRUFunctions.MRUList_Structure[] MRUList = new MRUFunctions.MRUList_Structure[0];
			try
			{
				// The list is cleared before anything else, so any earlier rows are lost even when
				// no MRU entries follow.
				this.lvChooser.Items.Clear();
				if (this.MRUIEN == null) {
					// Unknown lookup types fall back to the patient handle, the same as ToPatient.
					// When no positive handle exists, MRUIEN stays null and is passed on as null.
					switch(this.MRULookupType) {
						case MRUFunctions.MRULookupType.ToPatient:
							if (this.xPatient != null && this.xPatient.Handle > 0) {
								this.MRUIEN = this.xPatient.Handle.ToString().Trim();
							}
							break;
						case MRUFunctions.MRULookupType.ToUser:
							if (this.xUser != null && this.xUser.Handle > 0) {
								this.MRUIEN = this.xUser.Handle.ToString().Trim();
							}
							break;
						default:
							if (this.xPatient != null && this.xPatient.Handle > 0) {
								this.MRUIEN = this.xPatient.Handle.ToString().Trim();
							}
							break;
					}
				}
				

				// FileAttributes must already be built, because the MRU data type is chosen from
				// its FileName.
				switch (this.FileAttributes.FileName){
					case "CPT":
					case "81":
						this.MRUActive = true;
						this.MRUDataType = MRUFunctions.MRUDataType.CPT;
						MRUList = this.MRULib.GetMRUList(this.MRUDataType, this.MRULookupType, this.MRUIEN);
						break;

					case "MHSS PROBLEM/DSM IV POV CODES":
					case "9002012.2":
						this.MRUActive = true;
						this.MRUDataType = MRUFunctions.MRUDataType.POV;
						MRUList = this.MRULib.GetMRUList(this.MRUDataType, this.MRULookupType, this.MRUIEN);
						break;

					case "MHSS ACTIVITY CODES":
					case "9002012":
						this.MRUActive = true;
						this.MRUDataType = MRUFunctions.MRUDataType.ActivityCodes;
						MRUList = this.MRULib.GetMRUList(this.MRUDataType, this.MRULookupType, this.MRUIEN);
						break;
					case "EDUCATION TOPICS":
					case "9999999.09":
						this.MRUActive = true;
						this.MRUDataType = MRUFunctions.MRUDataType.PatientEducation;
						MRUList = this.MRULib.GetMRUList(this.MRUDataType, this.MRULookupType, this.MRUIEN);
						break;

					default:
						this.MRUActive = false;
						break;
				}

				// An empty list returns early, which keeps the MRU label hidden and leaves More as
				// it was.
				if (MRUList.GetUpperBound(0) < 0) { return;}

				this.lblMRU.Visible = true;
				ListViewItem LVItem;
				int I;
				for( I=0; I<=MRUList.GetUpperBound(0); I++)
				{
					LVItem = new ListViewItem(
						MRUList[I].IEN);									// IEN column
					// The CODE subitem is added only when present. Without it, DESC lands in
					// column 1, which is where btnOK_Click reads the item text when there is no
					// code column.
					if (MRUList[I].CODE != null) {
						LVItem.SubItems.Add(MRUList[I].CODE);
					}
					LVItem.SubItems.Add(MRUList[I].DESC);
					this.lvChooser.Items.Add(LVItem);
				}
				// MRU rows do not come from MCFile paging, so More is turned off while they are
				// shown.
				this.btnMore.Enabled = false;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: DisplayMRUs: " + exc.Message);
			}

		}
		/// <summary>
		/// Builds FileAttributes for DataType, creates a new MCFile from MCServer, and registers
		/// every field on it through set_Field. Each call replaces both MCFile and FileAttributes.
		/// The FieldName values here are also what DisplayData passes to get_Value. Errors,
		/// including an invalid type, are shown and not rethrown.
		/// </summary>
		private void DefineFileAttributes()
		{
			FileAttributes = new ChooserFileInfo_Structure();

			try
			{
				// Needs a connected MCServer; InitForm and LoadLV both connect before calling this
				// method.
				this.MCFile = (MFile)this.MCServer.CreateFileObject();
				switch (this.DataType)
				{
					// Four fields: the hidden IEN plus three visible columns, so the list shows
					// Community, County and State.
					case CommonFormFunctions.ChooserDataType.Communities:
						this.FileAttributes.FileName = "COMMUNITY";
						this.FileAttributes.FieldCount = 4;
						this.FileAttributes.XRef = new string[1];
						this.FileAttributes.XRef[0] = "B";
						FileAttributes.FieldName = new string[this.FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[this.FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[this.FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[this.FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[this.FileAttributes.FieldCount];
						this.FileAttributes.Screen = null;

						FileAttributes.FieldName[0] = "IEN";
						FileAttributes.FieldIndex[0] = "IEN";
						FileAttributes.FieldLength[0] = 6;
						FileAttributes.ColumnWidth[0] = 0;
						FileAttributes.ColumnTitle[0] = "IEN";

						FileAttributes.FieldName[1] = "Name";
						FileAttributes.FieldIndex[1] = ".01";
						FileAttributes.FieldLength[1] = 30;
						FileAttributes.ColumnWidth[1] = 160;
						FileAttributes.ColumnTitle[1] = "Community";

						FileAttributes.FieldName[2] = "County";
						FileAttributes.FieldIndex[2] = ".02";
						FileAttributes.FieldLength[2] = 10;
						FileAttributes.ColumnWidth[2] = 60;
						FileAttributes.ColumnTitle[2] = "County";

						FileAttributes.FieldName[3] = "State";
						FileAttributes.FieldIndex[3] = ".03";
						FileAttributes.FieldLength[3] = 10;
						FileAttributes.ColumnWidth[3] = 120;
						FileAttributes.ColumnTitle[3] = "State";

						break;

					// Two cross references, B and then C, which LoadLV tries in that order. Field
					// 1 is named CODE and there are three fields, so btnOK_Click fills
					// SelectedCodes. The file name also matches a DisplayMRUs case.
					case CommonFormFunctions.ChooserDataType.CPTProcedureCodes:
						this.FileAttributes.FileName = "CPT";
						this.FileAttributes.FieldCount = 3;
						this.FileAttributes.XRef = new string[2];
						FileAttributes.XRef[0] = "B";
						FileAttributes.XRef[1] = "C";
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

						FileAttributes.FieldName[0] = "IEN";
						FileAttributes.FieldIndex[0] = "IEN";
						FileAttributes.FieldLength[0] = 10;
						FileAttributes.ColumnWidth[0] = 0;
						FileAttributes.ColumnTitle[0] = "IEN";

						FileAttributes.FieldName[1] = "CODE";
						FileAttributes.FieldIndex[1] = ".01";
						FileAttributes.FieldLength[1] = 30;
						FileAttributes.ColumnWidth[1] = 80;
						FileAttributes.ColumnTitle[1] = "CPT Code";

						FileAttributes.FieldName[2] = "Name";
						FileAttributes.FieldIndex[2] = "2";
						FileAttributes.FieldLength[2] = 30;
						FileAttributes.ColumnWidth[2] = 320;
						FileAttributes.ColumnTitle[2] = "Procedure Description";

						break;

					case CommonFormFunctions.ChooserDataType.DRG:
						this.FileAttributes.FileName = "DRG";
						this.FileAttributes.FieldCount = 2;
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

						FileAttributes.FieldName[0] = "IEN";
						FileAttributes.FieldIndex[0] = "IEN";
						FileAttributes.FieldLength[0] = 10;
						FileAttributes.ColumnWidth[0] = 0;
						FileAttributes.ColumnTitle[0] = "IEN";

						FileAttributes.FieldName[1] = "Name";
						FileAttributes.FieldIndex[1] = ".01";
						FileAttributes.FieldLength[1] = 30;
						FileAttributes.ColumnWidth[1] = 400;
						FileAttributes.ColumnTitle[1] = "DRG Name";

						break;

					case CommonFormFunctions.ChooserDataType.ICDDiagnosticCategories:
						this.FileAttributes.FileName = "ICD DIAGNOSIS";
						this.FileAttributes.FieldCount = 3;
						this.FileAttributes.XRef = new string[2];
						FileAttributes.XRef[0] = "B";
						// The second cross reference is used only when B returns no records.
						FileAttributes.XRef[1] = "AIHS-TOO";
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

						FileAttributes.FieldName[0] = "IEN";
						FileAttributes.FieldIndex[0] = "IEN";
						FileAttributes.FieldLength[0] = 10;
						FileAttributes.ColumnWidth[0] = 0;
						FileAttributes.ColumnTitle[0] = "IEN";

						FileAttributes.FieldName[1] = "CODE";
						FileAttributes.FieldIndex[1] = ".01";
						FileAttributes.FieldLength[1] = 30;
						FileAttributes.ColumnWidth[1] = 80;
						FileAttributes.ColumnTitle[1] = "ICD9 Code";

						FileAttributes.FieldName[2] = "Name";
						FileAttributes.FieldIndex[2] = "3";
						FileAttributes.FieldLength[2] = 30;
						FileAttributes.ColumnWidth[2] = 320;
						FileAttributes.ColumnTitle[2] = "Diagnosis Description";

						break;
					// Same file as Users, but searched through the AK.PROVIDER cross reference
					// instead of B.
					case CommonFormFunctions.ChooserDataType.Providers:
						this.FileAttributes.FileName = "NEW PERSON";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "AK.PROVIDER";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// Identical to Providers apart from the column title.
					case CommonFormFunctions.ChooserDataType.Supervisors:
						this.FileAttributes.FileName = "NEW PERSON";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "AK.PROVIDER";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.ReferralTemplates:
						this.FileAttributes.FileName = "RCIS ROUTINE REFERRAL DEF";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.SuicideDisposition:
						this.FileAttributes.FileName = "MHSS SUICIDE DISPOSITION TYPES";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.SuicideSubstancesUsed:
						this.FileAttributes.FileName = "SUICIDE SUBSTANCE DRUG";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.SuicideMethodDrugs:
						this.FileAttributes.FileName = "MHSS SUICIDE DRUG TYPES";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.Beneficiaries:
						this.FileAttributes.FileName = "BENEFICIARY";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.Tribes:
						this.FileAttributes.FileName = "TRIBE";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// Three fields, but field 1 is NAME rather than CODE, so btnOK_Click takes the
					// state name from column 1 and fills no codes.
					case CommonFormFunctions.ChooserDataType.States:
						this.FileAttributes.FileName = "STATE";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 3;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.Religions:
						this.FileAttributes.FileName = "RELIGION";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.Relationships:
						this.FileAttributes.FileName = "RELATIONSHIP";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.Employers:
						this.FileAttributes.FileName = "EMPLOYER";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// Three fields where field 1 is NAME, so no codes are returned, and
					// FirstVisibleNonCodeColumn picks field 1 for messages.
					case CommonFormFunctions.ChooserDataType.Insurers:
						this.FileAttributes.FileName = "INSURER";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 3;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.GroupInsurance:
						this.FileAttributes.FileName = "EMPLOYER GROUP INSURANCE";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.Drugs:
						this.FileAttributes.FileName = "DRUG";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// Same file as Providers, but searched by the B cross reference with no
					// provider restriction.
					case CommonFormFunctions.ChooserDataType.Users:
						this.FileAttributes.FileName = "NEW PERSON";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.HospitalLocations:
						this.FileAttributes.FileName = "HOSPITAL LOCATION";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.Priorities:
						this.FileAttributes.FileName = "URGENCY";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.PickLists:
						this.FileAttributes.FileName = "ACCESSION TEST GROUP";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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
					case CommonFormFunctions.ChooserDataType.ImmunizationReactions:
						this.FileAttributes.FileName = "BI TABLE REACTION";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.MHSSPersonalHistoryFactors:
						this.FileAttributes.FileName = "MHSS PERSONAL HX FACTORS";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// CODE sits at index 1 of three fields, so selections return the code from
					// column 1 and the clinic name from column 2.
					case CommonFormFunctions.ChooserDataType.Clinics:
						this.FileAttributes.FileName = "CLINIC STOP";
						this.FileAttributes.XRef = new string[2];
						FileAttributes.XRef[0] = "B";
						FileAttributes.XRef[1] = "C";
						this.FileAttributes.FieldCount = 3;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// Facilities and Locations share this schema; both have CODE at index 1, so
					// both return codes.
					case CommonFormFunctions.ChooserDataType.Facilities:
					case CommonFormFunctions.ChooserDataType.Locations:
						this.FileAttributes.FileName = "INSTITUTION";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 3;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

						FileAttributes.FieldName[0] = "IEN";
						FileAttributes.FieldIndex[0] = "IEN";
						FileAttributes.FieldLength[0] = 6;
						FileAttributes.ColumnWidth[0] = 0;
						FileAttributes.ColumnTitle[0] = "IEN";

						FileAttributes.FieldName[1] = "CODE";
						FileAttributes.FieldIndex[1] = "CODE";
						FileAttributes.FieldLength[1] = 10;
						FileAttributes.ColumnWidth[1] = 25;
						FileAttributes.ColumnTitle[1] = "IEN";

						FileAttributes.FieldIndex[2] = ".01";
						FileAttributes.FieldName[2] = "NAME";
						FileAttributes.FieldLength[2] = 80;
						FileAttributes.ColumnWidth[2] = 400;
						FileAttributes.ColumnTitle[2] = "Location";

						break;
					// Five fields. ASK and INACTIVE have width 0, so their columns are hidden but
					// their values are still fetched for every row. The file name matches the
					// ActivityCodes case in DisplayMRUs.
					case CommonFormFunctions.ChooserDataType.MHSSActivities:
						this.FileAttributes.FileName = "MHSS ACTIVITY CODES";
						this.FileAttributes.XRef = new string[3];
						FileAttributes.XRef[0] = "B";
						FileAttributes.XRef[1] = "C";
						FileAttributes.XRef[2] = "D";
						this.FileAttributes.FieldCount = 5;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.MHSSTypesOfContact:
						this.FileAttributes.FileName = "MHSS TYPE OF CONTACT";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// The file name matches the POV case in DisplayMRUs, so selections from this
					// list are added to the MRU list.
					case CommonFormFunctions.ChooserDataType.MHSSProblemPOVs:
						this.FileAttributes.FileName = "MHSS PROBLEM/DSM IV POV CODES";
						this.FileAttributes.XRef = new string[2];
						FileAttributes.XRef[0] = "B";
						FileAttributes.XRef[1] = "C";
						this.FileAttributes.FieldCount = 4;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						// Passed unchanged to MCFile.Screen by LoadLV to filter which records the
						// server returns.
						FileAttributes.Screen = "BGUV(BGUFILE,.13)'=\"1\"";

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

					// btnOK_Click checks each patient chosen from this list with SPTLib and shows
					// the restricted-access message when it applies.
					case CommonFormFunctions.ChooserDataType.Patients:
						this.FileAttributes.FileName = "2";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 2;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// CODE is field 1 of three, so codes are returned, and messages go to field 2,
					// the first visible non-CODE field.
					case CommonFormFunctions.ChooserDataType.MHSSDispositions:
						this.FileAttributes.FileName = "MHSS DISPOSITION TYPES";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 3;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					case CommonFormFunctions.ChooserDataType.MHSSAxisIVs:
						this.FileAttributes.FileName = "MHSS AXIS IV CODES";
						this.FileAttributes.FieldCount = 3;
						this.FileAttributes.XRef = new string[2];
						FileAttributes.XRef[0] = "B";
						FileAttributes.XRef[1] = "C";
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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

					// CODE at index 1 makes btnOK_Click read the mnemonic as the code and the
					// category name as the item.
					case CommonFormFunctions.ChooserDataType.RCISLocalServiceCategories:
						this.FileAttributes.FileName = "RCIS LOCAL SERVICE CATEGORY";
						this.FileAttributes.XRef = new string[1];
						FileAttributes.XRef[0] = "B";
						this.FileAttributes.FieldCount = 3;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						FileAttributes.Screen = null;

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
						FileAttributes.FieldLength[2] =30;
						FileAttributes.ColumnWidth[2] = 320;
						FileAttributes.ColumnTitle[2] = "Category Name";

						break;


					case CommonFormFunctions.ChooserDataType.Generic:
						// Struct assignment copies the fields, but the arrays are references, so
						// they stay the same arrays the caller passed in.
						this.FileAttributes = GenericDataValues.FileInfo;
						break;
					case CommonFormFunctions.ChooserDataType.DataList:

						// Mirrors the caller's DataFields into the schema with null file name,
						// cross references and field indexes. No server query uses it, but
						// FormatColumns and FirstVisibleNonCodeColumn read it like any other
						// schema.
						this.FileAttributes = new ChooserFileInfo_Structure();
						FileAttributes.FileName = null;
						FileAttributes.XRef = null;
						FileAttributes.Screen = null;
						this.FileAttributes.FieldCount = this.DataList.FieldCount;
						FileAttributes.FieldName = new string[FileAttributes.FieldCount];
						FileAttributes.FieldIndex = new string[FileAttributes.FieldCount];
						FileAttributes.FieldLength = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnWidth = new Int32[FileAttributes.FieldCount];
						FileAttributes.ColumnTitle = new string[FileAttributes.FieldCount];
						for (int I=0; I<=DataList.FieldCount-1; I++)
						{
							FileAttributes.FieldName[I] = this.DataList.DataFields[I].FieldName;
							FileAttributes.FieldIndex[I] = null;
							FileAttributes.FieldLength[I] = this.DataList.DataFields[I].FieldLength;
							FileAttributes.ColumnWidth[I] = this.DataList.DataFields[I].ColumnWidth;
							FileAttributes.ColumnTitle[I] = this.DataList.DataFields[I].ColumnTitle;
						}

						break;
					// No schema is built for this type, so FileAttributes stays at its empty
					// default.
					case CommonFormFunctions.ChooserDataType.ReferralLetters:
						break;
					default:
						throw new Exception("Invalid data type");
				}

				// Registers each field on the new file object by name and index; a FieldCount of 0
				// registers nothing.
				for( int I=0; I<=FileAttributes.FieldCount-1; I++)
				{
					((IMFile)this.MCFile).set_Field(FileAttributes.FieldName[I], FileAttributes.FieldIndex[I]);
				}

			} 
			catch (Exception exc) {
				vcCommon.Utility.ShowError("frmMChooser: DefineFileAttributes: " + exc.Message);
			}
		}

		/// <summary>
		/// Clear removes both items and columns. The method then adds a zero-width IEN column
		/// followed by one column per non-IEN field, in schema order. For CPT this gives IEN (0),
		/// CPT Code (80) and Procedure Description (320). List column k therefore matches subitem k
		/// as added by DisplayData.
		/// </summary>
		private void FormatColumns()
		{

			try
			{
				this.lvChooser.Clear();
				int MaxCol = this.FileAttributes.FieldName.GetUpperBound(0);
				this.lvChooser.Columns.Add("IEN", 0, System.Windows.Forms.HorizontalAlignment.Left);
				for (int I=0; I<= MaxCol; I++)
				{
					// The match is exact and case-sensitive, so only a field named "IEN" is left
					// out of the visible columns.
					if (this.FileAttributes.FieldName[I] != "IEN")
					{
						this.lvChooser.Columns.Add(this.FileAttributes.ColumnTitle[I], 
							(int)this.FileAttributes.ColumnWidth[I], 
							System.Windows.Forms.HorizontalAlignment.Left);
					}
				}

			}
			catch( Exception exc) {
				vcCommon.Utility.ShowError("frmMChooser: FormatColumns: " + exc.Message);
			}
		}

		/// <summary>
		/// Fills the list from the data list or from the server. ShowRecords false (the first load)
		/// stops after counting when the file is long. ShowRecords true (from Display) always lists
		/// the matching records. The finally block scrolls to the first row whether the load
		/// succeeds or fails.
		/// </summary>
		private void LoadLV(bool ShowRecords)
		{

			bool ListTooLong;
			int RecordsFound;
			string strMsg;
			string strRoutine;
			string strFilter;
			int intMessageColumn;
			ListViewItem LVI;

			ListTooLong = false;
			RecordsFound = 0;
			intMessageColumn = -1;
			LVI = new ListViewItem();

			try
			{
				// The MRU label is hidden on every load because the rows shown afterwards are
				// query or data-list rows.
				this.lblMRU.Visible = false;
				if (DataListMode)
				{
					// Data lists have no filter or paging, so those controls are hidden and the
					// list grows upward into their space.
					this.lvChooser.Items.Clear();
					this.btnMore.Visible = false;
					this.btnMore.Enabled = false;
					this.btnApply.Visible = false;
					this.btnApply.Enabled = false;
					this.txtFilter.Visible = false;
					this.lvChooser.Height = 328;
					this.lvChooser.Top = 48;
					// Meeting the IEN field starts a new row and every other field becomes a
					// subitem. For example, IEN {"1","2"} and Name {"A","B"} give rows 1/A and
					// 2/B, with the IEN kept as hidden item text.
					for (int N=0; N<= this.DataList.DataFields[0].ItemCount-1; N++)
					{
						for (int I = 0; I <= this.DataList.FieldCount - 1; I++)
						{
							if (this.DataList.DataFields[I].FieldName == "IEN")
							{
								LVI = new ListViewItem(this.DataList.DataFields[I].DataItems[N].Trim());
							}
							else
							{
								LVI.SubItems.Add(this.DataList.DataFields[I].DataItems[N].Trim());
							}
						}
						this.lvChooser.Items.Add(LVI);
					}
					this.lvChooser.Refresh();

					return;
				}

				
				// Reconnects if the connection has dropped since InitForm, and reports the
				// server's LastError if it still cannot connect.
				if (!this.MCServer.IsOpen) { this.MCServer.Connect(); }
				if (!this.MCServer.IsOpen) 
				{
					strRoutine = this.MCServer.LastError;
					throw new Exception("Unable to connect to server: " + strRoutine);
				}

				// A new file object and schema are created for every load, so the count query does
				// not reuse state left by an earlier search.
				this.MCFile = null;
				this.MCFile = (IHSCMDAOLib.MFile)this.MCServer.CreateFileObject();
				DefineFileAttributes();

				// Determine the first column to receive a message in the display if there are errors or no display
				intMessageColumn = FirstVisibleNonCodeColumn();
				// No field that is both visible and not named CODE means there is no column to
				// show messages in, so the load is abandoned.
				if (intMessageColumn < 0)
				{
					throw new Exception("Error getting the message column");
				}

				((IHSCMDAOLib.IMFile)MCFile).File = this.FileAttributes.FileName;				// Get the file specified
				((IHSCMDAOLib.IMFile)MCFile).XRef = "B";
				((IHSCMDAOLib.IMFile)MCFile).Max = 100;
				((IHSCMDAOLib.IMFile)MCFile).Start = "";										// Don't do any offset
				((IHSCMDAOLib.IMFile)MCFile).Finish = "";										// Don't define a finishing point
				// The screen is applied only when it is non-empty, so files without one are not
				// filtered.
				if (this.FileAttributes.Screen != null && this.FileAttributes.Screen !="") {	// Set a screen if there is one defined
					((IHSCMDAOLib.IMFile)MCFile).Screen = this.FileAttributes.Screen;
				}
				// An open failure on this first query is treated as an empty file: a message row
				// is added and only Clear and Cancel remain usable.
				if (!((IHSCMDAOLib.IMFile)MCFile).OpenFile())
				{
					DisplayLVMessage("No records in file '" + this.FileAttributes.FileName + "'", intMessageColumn);
					this.DisableChooser();
					return;
				}

				// For example, 120 records against the limit of 50 is a long list, and the first
				// load returns here with the list empty so InitForm can show MRUs. With 30 records
				// the list is short and always displayed.
				if (((IHSCMDAOLib.IMFile)MCFile).RecordCount > this.intMaxLVItems)
				{
					this.blShortList = false;
					ListTooLong = true;
					if (!ShowRecords)
					{
						return;
					}
				}
				else
				{
					this.blShortList = true;
					ListTooLong = false;
				}

				// "?" or an empty box means no filter. Any other text is upper-cased, trimmed and
				// written back to the box so the user sees what was searched.
				if (this.txtFilter.Text != "?" & this.txtFilter.Text != "") {
					strFilter = this.txtFilter.Text.ToUpper().Trim();
					((TextBox)this.Controls["txtFilter"]).Text = strFilter;
				}
				else
				{
					strFilter = "";
					((TextBox)this.Controls["txtFilter"]).Text = "";
				}

				// Each cross reference gets a new file object, paged at intMaxLVItems and bounded
				// by the filter. The first cross reference that returns records is kept in MCFile
				// for DisplayData and the More button.
				for (int i=0; i <=this.FileAttributes.XRef.GetUpperBound(0); i++)
				{

					if (((IHSCMDAOLib.IMFile)MCFile).IsFileOpen)
					{
						((IHSCMDAOLib.IMFile)MCFile).CloseFile();
					}
					this.MCFile = null;
					this.MCFile = (IHSCMDAOLib.MFile)this.MCServer.CreateFileObject();
					DefineFileAttributes();
					((IHSCMDAOLib.IMFile)MCFile).XRef = this.FileAttributes.XRef[i];		// use this cross reference
					((IHSCMDAOLib.IMFile)MCFile).File = this.FileAttributes.FileName;		// Get the file specified
					((IHSCMDAOLib.IMFile)MCFile).Max = this.intMaxLVItems;					// Only bring back what we need to see
					((IHSCMDAOLib.IMFile)MCFile).Start = "";								// Don't do any offset
					((IHSCMDAOLib.IMFile)MCFile).Finish = "";								// Don't define a finishing point
					// The same schema screen is reapplied because the file object was recreated
					// just above.
					if (this.FileAttributes.Screen != null) {
						((IHSCMDAOLib.IMFile)MCFile).Screen = this.FileAttributes.Screen;		// Set a screen if there is one defined
					}
					// Start and Finish limit the cross-reference walk to entries beginning with
					// the filter. For example, "ASP" reads from "ASP" through "ASPZZZ~". An open
					// failure is reported only on the last cross reference; earlier failures fall
					// through to the record count check.
					if (strFilter != "?" & strFilter != "")
					{
						for (int j=0; j<=this.FileAttributes.FieldName.GetUpperBound(0); j++)
						{
							if (this.FileAttributes.FieldName[j].ToUpper().Trim() != "IEN")
							{
								((IHSCMDAOLib.IMFile)MCFile).Start = strFilter;
								((IHSCMDAOLib.IMFile)MCFile).Finish = strFilter + "ZZZ~";

								if (!((IHSCMDAOLib.IMFile)MCFile).OpenFile())
								{
									// see if there are records in the file
									strRoutine = ((IHSCMDAOLib.IMFile)MCFile).LastError;
									if (i==this.FileAttributes.XRef.GetUpperBound(0))
									{
										DisplayLVMessage("No matching data found", intMessageColumn);
										return;
									}
								}
							}
						}
					}
					else
					{
						// Without a filter, an open failure moves on to the next cross reference,
						// and a failure on the last one reports "No matching data found".
						if (!((IHSCMDAOLib.IMFile)MCFile).OpenFile())
						{
							// see if there are records in the file
							strRoutine = ((IHSCMDAOLib.IMFile)MCFile).LastError;
							if (i!=this.FileAttributes.XRef.GetUpperBound(0))
							{
								continue;
							}
							DisplayLVMessage("No matching data found", intMessageColumn);
							return;
						}
					}

					// The loop stops at the first cross reference with records; when even the last
					// one has none, "No data found" is shown.
					RecordsFound = ((IHSCMDAOLib.IMFile)MCFile).RecordCount;

					if (RecordsFound > 0) { break; }
					else
					{
						if (RecordsFound <= 0 & i==this.FileAttributes.XRef.GetUpperBound(0))
						{
							DisplayLVMessage("No data found", intMessageColumn);
							return;
						}
					}
				}
				// More follows the server's IsMore flag here, but the filter branch below and
				// DisplayData reset it again.
				if (((IHSCMDAOLib.IMFile)MCFile).IsMore)
				{
					this.btnMore.Enabled = true;
				}
				else
				{
					this.btnMore.Enabled = false;
				}
				
				// Show or hide the filter
				if (!ListTooLong)
				{
					// A short list needs no filter or paging, so those controls are hidden and the
					// list takes their space.
					this.txtFilter.Enabled = false;
					this.txtFilter.Visible = false;
					this.lblFilterText.Visible = false;
					this.btnApply.Enabled = false;
					this.btnApply.Visible = false;
					this.btnMore.Enabled = false;
					this.btnMore.Visible = false;
					this.lvChooser.Height = 328;
					this.lvChooser.Top = 48;
				}
				else
				{
					// A long list shows the filter row. More is turned on here, and DisplayData
					// then sets it from IsMore, which gives the final state.
					this.txtFilter.Enabled = true;
					this.txtFilter.Visible = true;
					this.lblFilterText.Visible = true;
					this.btnApply.Enabled = true;
					this.btnApply.Visible = true;
					this.btnMore.Enabled = true;
					this.btnMore.Visible = true;
					this.lvChooser.Height = 272;
					this.lvChooser.Top = 100;
				}

				
				// Show or hide the clear button
				if (this.ShowClearButton) {
					this.btnClear.Enabled = true;
					this.btnClear.Visible = true;
				} else {
					this.btnClear.Enabled = false;
					this.btnClear.Visible = false;
				}


				// Runs only after a cross reference returned records, which DisplayData's do-while
				// needs because it reads a record before it tests EOF.
				this.DisplayData();
				this.Refresh();
				return;
			}
			catch (Exception exc)
			{
				strMsg = "LoadLV";
				strRoutine = ((IHSCMDAOLib.IMFile)this.MCFile).LastError;
				if (strRoutine != null && strRoutine.Trim() != "")
				{
					strMsg = strMsg + " File Error: '" + strRoutine + "'";
				}
				strRoutine = this.MCServer.LastError;
				if (strRoutine != null && strRoutine.Trim() != "")
				{
					strMsg = strMsg + " Server Error: '" + strRoutine + "'";
				}
				vcCommon.Utility.ShowError("frmMChooser: LoadLV: " + exc.Message);

			}
			finally 
			{
				// Runs after DisplayData has scrolled to the last row, so the list always ends up
				// showing its first row.
				if (this.lvChooser.Items.Count > 0)
				{
					this.lvChooser.TopItem = this.lvChooser.Items[0];
				}
			}
		}

		/// <summary>
		/// Used when the file has no records: only Clear and Cancel stay enabled, so the user can
		/// leave without a selection.
		/// </summary>
		private void DisableChooser()
		{
			try
			{
				this.txtFilter.Enabled = false;
				this.btnApply.Enabled = false;
				this.lvChooser.Enabled = false;
				this.btnClear.Enabled = true;
				this.btnCancel.Enabled = true;
				this.btnMore.Enabled = false;
				this.btnOK.Enabled = false;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: DisableChooser: " + exc.Message);
			}
		}

		/// <summary>
		/// Adds one row whose message appears in the given field's column. 0 puts the text in the
		/// item itself, -1 adds nothing, and any other value fills the columns before it with empty
		/// subitems. For example, 2 gives item "0", subitem "" and then the message.
		/// </summary>
		private void DisplayLVMessage(string strMessage, int intMessageColumn)
		{
			try
			{
				ListViewItem LVItem;
				switch (intMessageColumn)
				{
					case 0:
						LVItem = new ListViewItem(strMessage);
						this.lvChooser.Items.Add(LVItem);
						break;
					case -1:
						break;
					default:
						// The hidden IEN column is given "0" so the message row is not left with
						// blank item text.
						LVItem = new ListViewItem("0");				// add the IEN with a value of zero

						// takeadvantage of the fact that subitems are index.  Let the count align to
						// the desired column
						for (int I=1; I<=intMessageColumn; I++)
						{
							if (I == intMessageColumn)
							{
								LVItem.SubItems.Add(strMessage);
								this.lvChooser.Items.Add(LVItem);
								break;

							}
							else
							{
								LVItem.SubItems.Add("");
							}
						}
						break;
				}
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: DisplayLVMessage: " + exc.Message);
			}
		}

		/// <summary>
		/// Returns the index of the first field whose width is above 0 and whose name is not CODE
		/// (ignoring case), or -1 when there is none. For CPT, field 0 has width 0 and field 1 is
		/// CODE, so the result is 2. An unset schema also returns -1.
		/// </summary>
		private int FirstVisibleNonCodeColumn()
		{
			int I;

			try
			{
				if (this.FileAttributes.Equals(new ChooserFileInfo_Structure()))
				{
					return -1;
				}

				for (I = 0; I<=FileAttributes.FieldCount-1; I++)
				{
					// The index is a schema index. It matches a list column only when IEN is field
					// 0, which every built-in schema and every data list has.
					if (this.FileAttributes.ColumnWidth[I] > 0 & this.FileAttributes.FieldName[I].ToUpper() != "CODE")
					{
						return I;
					}
				}
				return -1;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: FirstVisibleNonCodeColumn: " + exc.Message);
				return -1;
			}
		}

		/// <summary>
		/// Walks MCFile from its first record to EOF and adds one row per record: the IEN as item
		/// text, then each non-IEN field in schema order, matching the columns made by
		/// FormatColumns. It rows after any already in the list, so callers clear the list first
		/// when they want a fresh page.
		/// </summary>
		private void DisplayData () 
		{

			string IEN, Name, Value;

			try
			{

				ListViewItem LVItem;
				bool blExists = false;

				((IHSCMDAOLib.IMFile)MCFile).MoveFirst();
				int I = 0;
				do
				{

					IEN = ((IHSCMDAOLib.IMFile)MCFile).get_Value("IEN");
					// Field 1 is the value compared with ExistingItems for preselection.
					Name = ((IHSCMDAOLib.IMFile)MCFile).get_Value(FileAttributes.FieldName[1]);
					// Preselection happens only when two or more prior items were passed; a single
					// item was used as the filter text instead. Matching is exact and
					// case-sensitive.
					if (this.ExistingItems != null && this.ExistingItems.GetUpperBound(0) > 0) {
						blExists = false;
						foreach (string s in this.ExistingItems)
						{
							if (s == Name)
							{
								blExists = true;
								break;
							}
						}
					}
					LVItem = this.lvChooser.Items.Add(IEN);
					for (int J=0; J<= FileAttributes.FieldCount-1; J++)
					{

						if (FileAttributes.FieldName[J] != "IEN")
						{
							Value = ((IHSCMDAOLib.IMFile)MCFile).get_Value(FileAttributes.FieldName[J]);

							LVItem.SubItems.Add(Value);
						}

					}
					if (blExists)
					{
						this.lvChooser.Items[this.lvChooser.Items.Count-1].Selected = true; 
					}

					((IHSCMDAOLib.IMFile)MCFile).MoveNext();
					I +=1;
				} 
				while (!((IHSCMDAOLib.IMFile)MCFile).EOF);
				// Scrolls to the last row added; when called from LoadLV, its finally block then
				// scrolls back to the top.
				if (this.lvChooser.Items.Count > 0)
				{
					this.lvChooser.Items[this.lvChooser.Items.Count-1].EnsureVisible();
				}
				// More is enabled only when the server reports that another page follows the one
				// just read.
				if (((IHSCMDAOLib.IMFile)MCFile).IsMore)
				{
					this.btnMore.Enabled = true;
				}
				else
				{
					this.btnMore.Enabled = false;
				}
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: DisplayData: " + exc.Message);
			}
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// All setup happens on Load, so properties such as ShowClearButton and the caption
		/// overrides can be set between construction and Show.
		/// </summary>
		private void frmMChooser_Load(object sender, System.EventArgs e)
		{
			 
			try
			{

				this.InitForm();
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: frmMChooser_Load: " + exc.Message);
				this.Close();
			}

		}

		/// <summary>
		/// Does no work; the results a caller reads are left exactly as the button handlers set
		/// them.
		/// </summary>
		private void frmMChooser_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: frmMChooser_FormClosing: " + exc.Message);
			}

		}

		/// <summary>
		/// Copies the selection into the public result arrays, records MRU entries when MRUActive
		/// is set, and closes the form. The local MCServer hides the field of the same name; it is
		/// used only for the sensitivity check and is released in finally.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			IHSCMDAOLib.IServer MCServer = new IHSCMDAOLib.ServerClass();
			bool includesCodes = false;
			try
			{
				if (this.lvChooser.SelectedItems.Count <= 0)
				{
					MessageBox.Show("Nothing Selected.  At least one item must be selected before clicking on the OK button.  Use the CANCEL button to leave without making a selection.", "No selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// A separate connection is opened because SPTLib.PatientIsSensitive takes the
				// server by reference.
				if (!MCServer.Connect())
				{
					throw new Exception("Unable to connect to server!");
				}
				this.SelectedItems = new string[this.lvChooser.SelectedItems.Count];
				this.SelectedIENs = new string[this.lvChooser.SelectedItems.Count];

				// Codes are returned only when there are at least three fields and field 1 is
				// CODE. For CPT, a row gives the code from column 1 and the description from
				// column 2. For a two-field list such as DRG, the item comes from column 1.
				if (this.FileAttributes.FieldCount >= 3 && 
					this.FileAttributes.FieldName[1].ToUpper().Trim() == "CODE") 
				{
					includesCodes = true;
					this.SelectedCodes = new string[this.lvChooser.SelectedItems.Count];
				}

				for (int I=0; I<=this.lvChooser.SelectedItems.Count-1; I++)
				{
					this.SelectedIENs[I] = this.lvChooser.SelectedItems[I].Text.Trim();
					if (this.DataType == CommonFormFunctions.ChooserDataType.Patients &&
						SPTLib.PatientIsSensitive(ref MCServer, this.SelectedIENs[I]))
					{
						SPTLib.DisplaySPTMessage(SPTFunctions.SPTMessageTypeEnum.AccessRestricted);
					}

					if (includesCodes)
					{
						this.SelectedCodes[I] = this.lvChooser.SelectedItems[I].SubItems[1].Text;
						this.SelectedItems[I] = this.lvChooser.SelectedItems[I].SubItems[2].Text;
					}
					else
					{
						this.SelectedItems[I] = this.lvChooser.SelectedItems[I].SubItems[1].Text;
					}
				}
				// CPT updates are keyed by the code and the other MRU types by the display text.
				// These match what DisplayMRUs later shows in the code and description positions.
				if (this.MRUActive)
				{
					for (int I=0; I<=this.lvChooser.SelectedItems.Count-1; I++)
					{
						switch (this.MRUDataType) {
							case MRUFunctions.MRUDataType.CPT:
								this.MRULib.UpdateMRUList(MRUFunctions.MRUDataType.CPT, this.MRULookupType, this.MRUIEN, this.SelectedCodes[I]);
								break;
							case MRUFunctions.MRUDataType.ActivityCodes:
							case MRUFunctions.MRUDataType.POV:
							case MRUFunctions.MRUDataType.PatientEducation:
								this.MRULib.UpdateMRUList(this.MRUDataType, this.MRULookupType, this.MRUIEN, this.SelectedItems[I]);
								break;
							default:
								MessageBox.Show("Unknown MRU data type, unable to update the MRU list", "Unknown MRU data type", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								break;
						}
					}
				}

				// The result flag is set after Close returns, which is before control goes back to
				// the caller that showed the dialog.
				this.Close();
				this.blCancelled = false;

				return;
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: btnOK_Click: " + exc.Message);
			}
			finally
			{
				if (MCServer != null)
				{
					Marshal.ReleaseComObject(MCServer);
					MCServer = null;
				}
			}
		}

		/// <summary>
		/// Marks the dialog as cancelled and closes it without touching the selection arrays.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.blCancelled = true;
				this.Close();
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: btnCancel_Click: " + exc.Message);
			}
		}

		/// <summary>
		/// Bookmarks the current index, asks the server for the next page, and replaces the list
		/// with that page, so only one page is shown at a time. DisplayData and the check below
		/// turn More off once the server reports no further pages.
		/// </summary>
		private void btnMore_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!((IHSCMDAOLib.IMFile)MCFile).IsMore)
				{
					MessageBox.Show(this,"No more data");
					this.btnMore.Enabled = false;
				}
				((IHSCMDAOLib.IMFile)MCFile).BookMark = ((IHSCMDAOLib.IMFile)MCFile).CurrentIndex;
				((IHSCMDAOLib.IMFile)MCFile).GetMore();
				this.lvChooser.Items.Clear();

				this.DisplayData();

				if (!((IHSCMDAOLib.IMFile)MCFile).IsMore)
				{
					this.btnMore.Enabled = false;
				}
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: btnMore_Click: " + exc.Message);
			}
		}

		/// <summary>
		/// An empty filter is ignored. "?" still goes through, and LoadLV treats it as no filter.
		/// LoadLV(true) lists records even when the file is long.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.txtFilter.Text=="")
				{
					return;
				}

				this.lvChooser.Items.Clear();

				this.LoadLV(true);
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: btnApply_Click: " + exc.Message);
			}
		}

		/// <summary>
		/// After confirmation, returns blClear true with the item and IEN arrays nulled, so the
		/// caller can tell a clear from both OK and Cancel.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (MessageBox.Show("Are you sure?", "", MessageBoxButtons.YesNo) == DialogResult.No)
				{
					return;
				}
				this.blClear = true;
				this.blCancelled = false;
				this.SelectedItems = null;
				this.SelectedIENs = null;
				this.Close();
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: btnClear_Click: " + exc.Message);
			}
		}
		#endregion

		/// <summary>
		/// Pressing Enter in the filter box runs the same search as the Display button.
		/// </summary>
		private void txtFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
                if (e.KeyChar == (char)Keys.Return) {
					this.btnApply_Click(this, new EventArgs());
				}
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: txtFilter_KeyPress: " + exc.Message);
			}
		}

		/// <summary>
		/// Double-clicking a row acts as OK, including the check that something is selected and the
		/// MRU update.
		/// </summary>
		private void lvChooser_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				this.btnOK_Click(this, new EventArgs());
			}
			catch (Exception exc)
			{
				vcCommon.Utility.ShowError("frmMChooser: lvChooser_DoubleClick: " + exc.Message);
			}
		}


	}
}
