/*
 * Runs a modal picker for procedure (CPT) or diagnosis (ICD) codes: the left list shows pages of
 * lookup results fetched through the session, and the right list holds the user's picks,
 * optionally with a free-text note on each. Load calls InitForm, which calls FormatLVs to build
 * the columns and captions and then LoadDataLV to fetch the first page. Apply, Enter in the filter
 * box and More call LoadDataLV again, using the shared strFilter and strMore fields. OK turns the
 * right-hand list into SelectedItems and closes; Cancel sets blCancelled and sets SelectedItems to
 * null.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

using GalvoZa.BEH.DATA;
using GalvoZa.BEH.MDAO;
using GalvoZa.BEH;

using FENLEVEL.VC.Common;

namespace GalvoZa.BEH.MDAO.FORMS
{
	/// <summary>
	/// Lets the user choose procedures or diagnoses, optionally with notes for each.
	/// </summary>
	public class frmMultiChooser : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.GroupBox grpDataList;
		private System.Windows.Forms.GroupBox grpSelectedList;
		private System.Windows.Forms.Button btnMore;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.ListView lvData;
		private System.Windows.Forms.ListView lvSelected;
		private System.Windows.Forms.Button btnClearAll;
		private System.Windows.Forms.Button btnRemoveSelected;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnEditNotes;
		private System.Windows.Forms.Label lblFilterText;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblInstructions;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Variables
		/// <summary>
		/// Prefix for every error message in this form, so a reported error names both the form and
		/// the method.
		/// </summary>
		private const string	strModuleName = "frmMultiChooser";
		/// <summary>
		/// Upper-cased filter text sent to the lookup; empty asks for all records, and both a blank
		/// box and "?" map to empty.
		/// </summary>
		private string	strFilter = "";
		/// <summary>
		/// Continuation value from the last page, taken from the description of its "..MORE" row;
		/// empty means no further page and disables btnMore.
		/// </summary>
		private string	strMore = "";
		/// <summary>
		/// Page size passed to each lookup call.
		/// </summary>
		private int		intMaxRecords = 16;
		/// <summary>
		/// Sent as the fourth lookup parameter; nothing in this form sets it, so it stays empty.
		/// </summary>
		private string	strParam = "";

		/// <summary>
		/// Caller's session, passed by reference into every lookup call.
		/// </summary>
		private SELNONEX.ICSS_Session xSession;
		private CommonFormFunctions.MultiChooserType DataType;
		/// <summary>
		/// When true, each pick gets a Notes column (SubItems[4]) and OK writes a third "|" piece.
		/// </summary>
		private bool blGetNotes;
		/// <summary>
		/// Picks to preload into the selected list; LoadDataLV reads it once and then sets it to
		/// null.
		/// </summary>
		private HybridDictionary InputData;
		private string strGroup1Caption;
		private string strGroup2Caption;
		private string strFormCaption;

		/// <summary>
		/// Result read by the caller after the dialog closes; the true argument makes key lookups
		/// case-insensitive. Each key is an item's IEN, and each value is "code|description" or
		/// "code|description|notes".
		/// </summary>
		public HybridDictionary SelectedItems = new HybridDictionary(true);
		public bool		blCancelled = false;

		private CPT_PROCEDURES CPTFunctions = new CPT_PROCEDURES();
		private ICD_DIAGNOSES ICDFunctions = new ICD_DIAGNOSES();

		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// Opens the dialog with an empty selected list; InputData stays null, so LoadDataLV
		/// preloads nothing.
		/// </summary>
		public frmMultiChooser(ref SELNONEX.ICSS_Session InSession, CommonFormFunctions.MultiChooserType FormDataType, bool GetNotesForEachSelection)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			try
			{
				DataType = FormDataType;
				blGetNotes = GetNotesForEachSelection;
				xSession = InSession;
				InputData = null;
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": " + "frmMultiChooser: " + error.Message);
				Close();
			}
		}


		/// <summary>
		/// Same as the other constructor, except that ExistingData is kept and loaded into the
		/// selected list on the first fetch that returns records; its values must split into code,
		/// description and notes pieces.
		/// </summary>
		public frmMultiChooser(ref SELNONEX.ICSS_Session InSession, CommonFormFunctions.MultiChooserType FormDataType, bool GetNotesForEachSelection, HybridDictionary ExistingData)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			try
			{
				DataType = FormDataType;
				blGetNotes = GetNotesForEachSelection;
				xSession = InSession;
				InputData = ExistingData;
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": " + "frmMultiChooser: " + error.Message);
				Close();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            // The session is the caller's, passed in by reference, so only this form's reference
            // is dropped here.
            if (xSession != null)
            {
                xSession = null;
            }

            // Only managed disposal releases the designer components; the session reference is
            // cleared on both paths.
            if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);

            // Memory clean-up
            GC.Collect();
        }
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for code generation.
		/// Do not change the contents of this method with the
		/// code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.grpDataList = new System.Windows.Forms.GroupBox();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lvData = new System.Windows.Forms.ListView();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblFilterText = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.btnMore = new System.Windows.Forms.Button();
            this.grpSelectedList = new System.Windows.Forms.GroupBox();
            this.btnEditNotes = new System.Windows.Forms.Button();
            this.btnRemoveSelected = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.lvSelected = new System.Windows.Forms.ListView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpDataList.SuspendLayout();
            this.grpSelectedList.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDataList
            // 
            this.grpDataList.Controls.Add(this.lblInstructions);
            this.grpDataList.Controls.Add(this.lvData);
            this.grpDataList.Controls.Add(this.btnApply);
            this.grpDataList.Controls.Add(this.lblFilterText);
            this.grpDataList.Controls.Add(this.txtFilter);
            this.grpDataList.Controls.Add(this.btnMore);
            this.grpDataList.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDataList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.grpDataList.Location = new System.Drawing.Point(8, 8);
            this.grpDataList.Name = "grpDataList";
            this.grpDataList.Size = new System.Drawing.Size(360, 448);
            this.grpDataList.TabIndex = 0;
            this.grpDataList.TabStop = false;
            this.grpDataList.Text = "Diagnoses:";
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.ForeColor = System.Drawing.Color.Firebrick;
            this.lblInstructions.Location = new System.Drawing.Point(8, 72);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(344, 32);
            this.lblInstructions.TabIndex = 4;
            this.lblInstructions.Text = "Double-Click a diagnosis to select it.";
            // 
            // lvData
            // 
            this.lvData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvData.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lvData.FullRowSelect = true;
            this.lvData.HideSelection = false;
            this.lvData.Location = new System.Drawing.Point(8, 104);
            this.lvData.MultiSelect = false;
            this.lvData.Name = "lvData";
            this.lvData.Scrollable = false;
            this.lvData.Size = new System.Drawing.Size(344, 304);
            this.lvData.TabIndex = 2;
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = System.Windows.Forms.View.Details;
            this.lvData.DoubleClick += new System.EventHandler(this.lvData_DoubleClick);
            // 
            // btnApply
            // 
            this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.ForeColor = System.Drawing.Color.Black;
            this.btnApply.Location = new System.Drawing.Point(288, 48);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(64, 23);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "&Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblFilterText
            // 
            this.lblFilterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilterText.ForeColor = System.Drawing.Color.Firebrick;
            this.lblFilterText.Location = new System.Drawing.Point(8, 32);
            this.lblFilterText.Name = "lblFilterText";
            this.lblFilterText.Size = new System.Drawing.Size(344, 16);
            this.lblFilterText.TabIndex = 2;
            this.lblFilterText.Text = "Enter a full or partial Diagnosis description or ? for all:";
            // 
            // txtFilter
            // 
            this.txtFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFilter.Location = new System.Drawing.Point(8, 48);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(280, 22);
            this.txtFilter.TabIndex = 0;
            this.txtFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFilter_KeyPress);
            // 
            // btnMore
            // 
            this.btnMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMore.ForeColor = System.Drawing.Color.Black;
            this.btnMore.Location = new System.Drawing.Point(280, 416);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(75, 23);
            this.btnMore.TabIndex = 3;
            this.btnMore.Text = "&More";
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // grpSelectedList
            // 
            this.grpSelectedList.Controls.Add(this.btnEditNotes);
            this.grpSelectedList.Controls.Add(this.btnRemoveSelected);
            this.grpSelectedList.Controls.Add(this.btnClearAll);
            this.grpSelectedList.Controls.Add(this.lvSelected);
            this.grpSelectedList.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSelectedList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.grpSelectedList.Location = new System.Drawing.Point(384, 8);
            this.grpSelectedList.Name = "grpSelectedList";
            this.grpSelectedList.Size = new System.Drawing.Size(360, 448);
            this.grpSelectedList.TabIndex = 1;
            this.grpSelectedList.TabStop = false;
            this.grpSelectedList.Text = "Selected Diagnoses:";
            // 
            // btnEditNotes
            // 
            this.btnEditNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditNotes.ForeColor = System.Drawing.Color.Black;
            this.btnEditNotes.Location = new System.Drawing.Point(8, 416);
            this.btnEditNotes.Name = "btnEditNotes";
            this.btnEditNotes.Size = new System.Drawing.Size(96, 23);
            this.btnEditNotes.TabIndex = 1;
            this.btnEditNotes.Text = "&Edit Notes";
            this.btnEditNotes.Click += new System.EventHandler(this.btnEditNotes_Click);
            // 
            // btnRemoveSelected
            // 
            this.btnRemoveSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemoveSelected.ForeColor = System.Drawing.Color.Black;
            this.btnRemoveSelected.Location = new System.Drawing.Point(112, 416);
            this.btnRemoveSelected.Name = "btnRemoveSelected";
            this.btnRemoveSelected.Size = new System.Drawing.Size(128, 23);
            this.btnRemoveSelected.TabIndex = 2;
            this.btnRemoveSelected.Text = "&Remove Selected";
            this.btnRemoveSelected.Click += new System.EventHandler(this.btnRemoveSelected_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearAll.ForeColor = System.Drawing.Color.Black;
            this.btnClearAll.Location = new System.Drawing.Point(248, 416);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(104, 23);
            this.btnClearAll.TabIndex = 3;
            this.btnClearAll.Text = "C&lear All";
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // lvSelected
            // 
            this.lvSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvSelected.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lvSelected.FullRowSelect = true;
            this.lvSelected.HideSelection = false;
            this.lvSelected.Location = new System.Drawing.Point(8, 32);
            this.lvSelected.Name = "lvSelected";
            this.lvSelected.Size = new System.Drawing.Size(344, 376);
            this.lvSelected.TabIndex = 0;
            this.lvSelected.UseCompatibleStateImageBehavior = false;
            this.lvSelected.View = System.Windows.Forms.View.Details;
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.Location = new System.Drawing.Point(512, 464);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 32);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(632, 464);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 32);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmMultiChooser
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(752, 502);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpSelectedList);
            this.Controls.Add(this.grpDataList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmMultiChooser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Choose Diagnosis/Procedures";
            this.Load += new System.EventHandler(this.frmMultiChooser_Load);
            this.grpDataList.ResumeLayout(false);
            this.grpDataList.PerformLayout();
            this.grpSelectedList.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


		#region Form Management
		/// <summary>
		/// Throws for an unknown DataType; the catch shows the error and closes the form before any
		/// lookup is made.
		/// </summary>
		private void InitForm()
		{
			// This sub gets called by frmMultiChooser_Load()
			// to set up the form.
			try
			{
				switch (DataType)
				{
					case CommonFormFunctions.MultiChooserType.CPT_Procedure:
						lblInstructions.Text = "Click on a procedure to select it, double-click to select and exit";
						break;
					case CommonFormFunctions.MultiChooserType.ICD_Diagnosis:
						lblInstructions.Text = "Click on a diagnosis to select it, double-click to select and exit";
						break;
					default:
						throw new Exception("Invalid data type");
				}

				// Columns must exist before LoadDataLV adds sub-items, so the order of these two
				// calls matters.
				FormatLVs();
				LoadDataLV();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": " + "InitForm: " + error.Message);
				Close();
			}
		}

		private void FormatLVs()
		{
			// This sub gets called by InitForm() to
			// fromat the listviews.

			try
			{
				// Clear drops both columns and items, so running this again does not add a second
				// set of columns.
				lvData.Clear();
				lvSelected.Clear();

				// A zero-width first column holds the IEN as each row's Text, so Text is the key,
				// and SubItems[1], [2] and [3] are code, description and IEN in both lists.
				lvData.Columns.Add("KeyValue", 0, HorizontalAlignment.Left);
				lvSelected.Columns.Add("KeyValue", 0, HorizontalAlignment.Left);

				switch (DataType)
				{
					case CommonFormFunctions.MultiChooserType.CPT_Procedure:
						lvData.Columns.Add("CPT Code", 60, HorizontalAlignment.Left);
						lvSelected.Columns.Add("CPT Code", 60, HorizontalAlignment.Left);

						lvData.Columns.Add("Procedure Description", 300, HorizontalAlignment.Left);
						// The selected list's description column is narrower (200 against 300) to
						// leave room for the Notes column.
						lvSelected.Columns.Add("Procedure Description", 200, HorizontalAlignment.Left);

						lvData.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						lvSelected.Columns.Add("IEN", 50, HorizontalAlignment.Left);

						lblFilterText.Text = "Enter a full or partial CPT code or ? for all:";
						strFormCaption = "Choose Procedures";
						strGroup1Caption = "Procedures (CPT)";
						strGroup2Caption = "Selected Procedures";
						break;

					case CommonFormFunctions.MultiChooserType.ICD_Diagnosis:
						lvData.Columns.Add("ICD Code", 60, HorizontalAlignment.Left);
						lvSelected.Columns.Add("ICD Code", 60, HorizontalAlignment.Left);

						lvData.Columns.Add("Diagnosis Description", 300, HorizontalAlignment.Left);
						lvSelected.Columns.Add("Diagnosis Description", 200, HorizontalAlignment.Left);

						lvData.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						lvSelected.Columns.Add("IEN", 50, HorizontalAlignment.Left);

						lblFilterText.Text = "Enter a full or partial ICD code or ? for all:";
						strFormCaption = "Choose Diagnoses";
						strGroup1Caption = "Diagnoses (ICD)";
						strGroup2Caption = "Selected Diagnoses";
						break;

					default:
						throw new Exception("Invalid data type");
				}

				this.Text =  strFormCaption;
				grpDataList.Text = strGroup1Caption;
				grpSelectedList.Text = strGroup2Caption;

				// Notes is added last, so it becomes SubItems[4]; OK, Edit Notes and preloaded
				// rows all index it there.
				if (blGetNotes)
				{
					lvSelected.Columns.Add("Notes", 1000, HorizontalAlignment.Left);
				}
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": " + "FormatLVs: " + error.Message);
			}
		}
			
		/// <summary>
		/// Replaces the left list with one page from the lookup for the current DataType. After an
		/// empty or null result it adds a disabled "-1" placeholder row and returns early, leaving
		/// btnMore as it was and InputData unread. Errors are reported rather than thrown, so
		/// callers never see an exception from here.
		/// </summary>
		private void LoadDataLV()
		{
			// This sub gets called by InitForm() to
			// load the data list, and by various buttons to 
			// reload it

			ListViewItem myNewItem = null;
            string strDataCode = null;
            string strKeyData = null;
            string strNotes = null;
            string strRecordKey = null;

			try
			{
				lvData.Items.Clear();

				switch (DataType)
				{
					case CommonFormFunctions.MultiChooserType.CPT_Procedure:
						GalvoZa.BEH.DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters CPT_GGLCP = new GalvoZa.BEH.DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters();

						CPT_GGLCP.GC_0_strFilter = strFilter;
						CPT_GGLCP.GC_1_intMaxRecordsToReturn = intMaxRecords;
						CPT_GGLCP.GC_2_strMore = strMore;
						CPT_GGLCP.GC_3_strParam = strParam;
						// The pending continuation is copied into the call parameters and then
						// cleared, so a page without a "..MORE" row leaves strMore empty and More
						// disabled.
						strMore = "";
						GalvoZa.BEH.DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[] CPT_GGLRF = CPTFunctions.GETCPTLIST(ref xSession, CPT_GGLCP);
						if ((CPT_GGLRF == null) || CPT_GGLRF.GetLength(0) <= 0)
						{
							myNewItem = lvData.Items.Add("-1");
							myNewItem.SubItems.Add("");
							myNewItem.SubItems.Add("No CPT records found");
							lvData.Enabled=false;
							return;
						}

						// A row whose code is "..MORE" in any letter case is not shown; its
						// description becomes the continuation for the next More click. Example:
						// 16 rows where the last is "..MORE" show 15 codes and enable More.
						for (int i=0; i<=CPT_GGLRF.Length-1; i++)
						{
							if (CPT_GGLRF[i].strCPTCode.ToUpper() != "..MORE")
							{
								myNewItem = lvData.Items.Add(CPT_GGLRF[i].strCPTIEN);
								myNewItem.SubItems.Add(CPT_GGLRF[i].strCPTCode);
								myNewItem.SubItems.Add(CPT_GGLRF[i].strCPTDescription);
                                myNewItem.SubItems.Add(CPT_GGLRF[i].strCPTIEN);
                            }
							else
								strMore = CPT_GGLRF[i].strCPTDescription;
						}

						// Same test as the ICD branch below: More is enabled only when a
						// continuation was found on this page.
						btnMore.Enabled = strMore != "";
						lvData.Enabled=true;
						lvData.Refresh();

						// Preload runs only on a fetch that returned records. It rebuilds the
						// selected list from each key and value: key as Text and IEN column, then
						// code, description and notes from the "|"-separated value.
						if (InputData != null && InputData.Count > 0)
						{
							lvSelected.Items.Clear();
							foreach (DictionaryEntry de in InputData)
							{
								strRecordKey = de.Key.ToString();
								myNewItem = lvSelected.Items.Add(strRecordKey);
								StringCollection myPieces = Utility.ParseData(de.Value.ToString(), "|", "^", true);
								strDataCode = myPieces[0];
								strKeyData = myPieces[1];
								strNotes = myPieces[2];

								myNewItem.SubItems.Add(strDataCode);
								myNewItem.SubItems.Add(strKeyData);
								myNewItem.SubItems.Add(strRecordKey);
								myNewItem.SubItems.Add(strNotes);
							}

							lvSelected.Refresh();
							// Filled once, when the dialog opens: More and Apply keep the user's picks.
							InputData = null;
						}
						break;

					case CommonFormFunctions.MultiChooserType.ICD_Diagnosis:
						GalvoZa.BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters ICD_GDLCP = new GalvoZa.BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters();

						// Same flow as the CPT branch, with the ICD call and its field names.
						ICD_GDLCP.GD_0_strFilter = strFilter;
						ICD_GDLCP.GD_1_intMaxRecordsToReturn = intMaxRecords;
						ICD_GDLCP.GD_2_strMore = strMore;
						ICD_GDLCP.GD_3_strParam = strParam;
						strMore = "";
						GalvoZa.BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[] ICD_GDLRF = ICDFunctions.GETDXLIST(ref xSession, ICD_GDLCP);
						if ((ICD_GDLRF == null) || ICD_GDLRF.GetLength(0) <= 0)
						{
							myNewItem = lvData.Items.Add("-1");
							myNewItem.SubItems.Add("");
							myNewItem.SubItems.Add("No ICD records found");
							lvData.Enabled=false;
							return;
						}

						// Same "..MORE" continuation handling as the CPT loop.
						for (int i=0; i<=ICD_GDLRF.Length-1; i++)
						{
							if (ICD_GDLRF[i].strDXCode.ToUpper() != "..MORE")
							{
								myNewItem = lvData.Items.Add(ICD_GDLRF[i].strDXIEN);
								myNewItem.SubItems.Add(ICD_GDLRF[i].strDXCode);
								myNewItem.SubItems.Add(ICD_GDLRF[i].strDXDescription);
                                myNewItem.SubItems.Add(ICD_GDLRF[i].strDXIEN);
                            }
							else
								strMore = ICD_GDLRF[i].strDXDescription;
						}

						if (strMore == "")
							btnMore.Enabled = false;
						else
							btnMore.Enabled = true;

						lvData.Enabled=true;
						lvData.Refresh();

						// Same one-time preload of the selected list as in the CPT branch.
						if (InputData != null && InputData.Count > 0)
						{
							lvSelected.Items.Clear();
							foreach (DictionaryEntry de in InputData)
							{
								strRecordKey = de.Key.ToString();
								myNewItem = lvSelected.Items.Add(strRecordKey);
								StringCollection myPieces = Utility.ParseData(de.Value.ToString(), "|", "^", true);
								strDataCode = myPieces[0];
								strKeyData = myPieces[1];
								strNotes = myPieces[2];

								myNewItem.SubItems.Add(strDataCode);
								myNewItem.SubItems.Add(strKeyData);
								myNewItem.SubItems.Add(strRecordKey);
								myNewItem.SubItems.Add(strNotes);
							}

							lvSelected.Refresh();
							// Filled once, when the dialog opens: More and Apply keep the user's picks.
							InputData = null;
						}

						break;

					default:
						throw new Exception("Invalid data type");
				}
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": LoadDataLV: " + error.Message);
			}
		}

		/// <summary>
		/// Removes every CR and LF so the notes stay on one line inside the "|"-joined value.
		/// Example: "line1\r\nline2" becomes "line1line2". Returns null if an error is caught.
		/// </summary>
		private string FormatString(string strStringToFormat)
		{
			const string strCRLF = "\r\n";
			string strCR = Utility.ChrString(13);
			string strLF = Utility.ChrString(10);
			string strReturnValue = strStringToFormat;

			try
			{
				// CRLF pairs go first, then any lone CR or LF that is left.
				strReturnValue = strReturnValue.Replace(strCRLF, "");
				strReturnValue = strReturnValue.Replace(strCR, "");
				strReturnValue = strReturnValue.Replace(strLF, "");
				return strReturnValue;
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": FormatString: " + error.Message);
				return null;
			}
		}
		#endregion

		#region Control Event Handlers

		private void frmMultiChooser_Load(object sender, System.EventArgs e)
		{
			// Setup form
			try
			{
				InitForm();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": frmMultiChooser_Load: " + error.Message);
				this.Hide();
			}
		}
		/// <summary>
		/// Refuses to close while nothing is picked. Otherwise it adds one SelectedItems entry per
		/// row, keyed by the row's IEN Text. A key already in the dictionary, compared
		/// case-insensitively, makes Add throw; the catch reports the error and the form stays open
		/// with the entries added so far.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Collect the selected items and close
			try
			{
				if (lvSelected.Items.Count <= 0)
				{
					MessageBox.Show("Nothing Selected.  Use the CANCEL button to exit wothout making selections",
						"No selections made", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				foreach (ListViewItem myItem in lvSelected.Items)
				{
					if (blGetNotes)
					{
						// Example with notes: code "A1", description "Desc" and notes "x\r\ny"
						// give "A1|Desc|xy".
						SelectedItems.Add(myItem.Text, myItem.SubItems[1].Text + "|" + myItem.SubItems[2].Text + "|" + FormatString(myItem.SubItems[4].Text));
					}
					else
					{
						SelectedItems.Add(myItem.Text, myItem.SubItems[1].Text + "|" + myItem.SubItems[2].Text);
					}
				}

				Close();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": btnOK_Click: " + error.Message);
			}
		}

		/// <summary>
		/// Fetches the next page using the strMore value saved by the previous load; the filter is
		/// unchanged.
		/// </summary>
		private void btnMore_Click(object sender, System.EventArgs e)
		{
			try
			{
				LoadDataLV();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": btnMore_Click: " + error.Message);
			}
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Clearing strMore restarts paging from the first page of the new filter.
				strMore = "";
				// The box is normalised in place, so the user sees the upper-cased, trimmed text
				// that was searched.
				txtFilter.Text = txtFilter.Text.ToUpper().Trim();
				if (txtFilter.Text == "" | txtFilter.Text == "?")
					strFilter = "";
				else
					strFilter = txtFilter.Text;
				LoadDataLV();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": btnApply_Click: " + error.Message);
			}
		}

		/// <summary>
		/// Moves the highlighted row of the left list into the selected list. A code already
		/// present on the right is refused with a message. When notes are on, the user is asked for
		/// them first.
		/// </summary>
		private void lvData_DoubleClick(object sender, System.EventArgs e)
		{
			string strPromptText = null;
			string strHeaderText = null;
			string strInputNotes = null;
			string strCompareItem = null;
			string strDataCode = null;
			bool blAddIt = true;
			string strKeyName = null;
			// Created up front so the finally block always has a form to dispose, even when the
			// method returns early.
			frmInputFreeText myNotesForm = new frmInputFreeText("", "", "", 0x8000); // Edit Box

			try
			{
				if (lvData.SelectedItems.Count <= 0)
				{
					return;
				}

				switch (DataType)
				{
					case CommonFormFunctions.MultiChooserType.CPT_Procedure:
						strKeyName = "CPT";
						break;

					case CommonFormFunctions.MultiChooserType.ICD_Diagnosis:
						strKeyName = "ICD9";
						break;

					default:
						throw new Exception("Invalid data type");
				}


				// A copy is used because a ListViewItem can belong to only one ListView at a time;
				// the copy can then be added to the selected list.
				ListViewItem ThisItem = (ListViewItem) lvData.SelectedItems[0].Clone();

				if (lvSelected.Items.Count > 0)
				{
					blAddIt = true;
					strDataCode = lvData.SelectedItems[0].SubItems[1].Text;

					// Duplicates are matched on the code column (SubItems[1]), not on the hidden
					// IEN key.
					for (int i = 0; i <= lvSelected.Items.Count - 1; i++)
					{
						strCompareItem = lvSelected.Items[i].SubItems[1].Text;
						if (strDataCode == strCompareItem)
						{
							MessageBox.Show(strKeyName + " code '" + strDataCode + " has already been selected and cannot be added twice.  If you wish to edit the existing item, please select it from the 'Selected Items' list on the right-hand window, then click on the EDIT button.",
								"Duplicate item", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							blAddIt = false;
							break;
						}
					}
				}


				if (!blAddIt)
				{
					return;
				}

				if (blGetNotes)
				{
					switch (DataType)
					{
						case CommonFormFunctions.MultiChooserType.CPT_Procedure:
							strPromptText = "Enter notes for procedure code " + ThisItem.SubItems[1].Text + " - " + ThisItem.SubItems[2].Text + ":";
							strHeaderText = "Procedure Notes";
							break;

						case CommonFormFunctions.MultiChooserType.ICD_Diagnosis:
							strPromptText = "Enter notes for diagnosis code " + ThisItem.SubItems[1].Text + " - " + ThisItem.SubItems[2].Text + ":";
							strHeaderText = "Diagnosis Notes";
							break;

						default:
							throw new Exception("Invalid data type");
					}

					myNotesForm = new frmInputFreeText("", strPromptText, strHeaderText, 0x8000);
					myNotesForm.ShowDialog(this);

					// A cancelled prompt, null input or input of only whitespace all store an
					// empty note; the item is still added.
					if (myNotesForm.Cancelled || myNotesForm.UserInput == null || myNotesForm.UserInput.Trim() == "")
					{
						strInputNotes = "";
					}
					else
					{
						strInputNotes = myNotesForm.UserInput;
					}

					// A new row is built so the Notes sub-item can be appended after the IEN
					// column at index 4.
					ListViewItem myNewItem = lvSelected.Items.Add(ThisItem.Text);
					myNewItem.SubItems.Add(ThisItem.SubItems[1].Text);
					myNewItem.SubItems.Add(ThisItem.SubItems[2].Text);
                    myNewItem.SubItems.Add(ThisItem.SubItems[3].Text);
                    myNewItem.SubItems.Add(strInputNotes);

					lvData.Items.Remove(ThisItem);
				}
				else
				{
					lvData.Items.Remove(ThisItem);
					lvSelected.Items.Add(ThisItem);
				}

				lvSelected.Refresh();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": lvData_DoubleClick: " + error.Message);
			}
			finally
			{
				myNotesForm.Dispose();
			}
		}

		private void btnRemoveSelected_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Does nothing when no row is highlighted, and asks for confirmation before
				// removing anything.
				if (lvSelected.SelectedItems.Count <= 0)
				{
					return;
				}

				if (MessageBox.Show("Really remove the selected items?", "Confirm Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				foreach (ListViewItem ThisItem in lvSelected.SelectedItems)
				{
					lvSelected.Items.Remove(ThisItem);
				}

				lvSelected.Refresh();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": btnRemoveSelected_Click: " + error.Message);
			}
		}

		private void btnClearAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// An empty list returns at once without asking for confirmation.
				if (lvSelected.Items.Count <= 0)
				{
					return;
				}

				if (MessageBox.Show("Really clear all selections?", "Confirm Clear", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				lvSelected.Items.Clear();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": btnClearAll_Click: " + error.Message);
			}
		}

		/// <summary>
		/// Edits the Notes column of exactly one highlighted pick; zero or several highlighted rows
		/// get a message instead.
		/// </summary>
		private void btnEditNotes_Click(object sender, System.EventArgs e)
		{
			frmInputFreeText myNotesForm = new frmInputFreeText("a", "a", "a", 0x8000);
			try
			{

				if (lvSelected.SelectedItems.Count <= 0)
				{
					MessageBox.Show("Select an item and try again.", "Nothing Selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (lvSelected.SelectedItems.Count > 1)
				{
					MessageBox.Show("Only one item's notes may be edited at a time.", "Multiple Selections", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				string strPromptText = "Edit notes for " + lvSelected.SelectedItems[0].SubItems[1].Text + " - " + lvSelected.SelectedItems[0].SubItems[2].Text + ":";
				// The current note is passed in as the starting text, so the user edits it rather
				// than retyping it.
				myNotesForm = new frmInputFreeText(lvSelected.SelectedItems[0].SubItems[4].Text, strPromptText, "Edit notes", 0x8000);
				myNotesForm.ShowDialog(this);

				// On cancel the old note is kept.
				if (myNotesForm.Cancelled)
				{
					return;
				}

				// Unlike adding a pick, the text is stored as entered, blanks included; OK later
				// strips its line breaks.
				lvSelected.SelectedItems[0].SubItems[4].Text = myNotesForm.UserInput;
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": btnEditNotes_Click: " + error.Message);
			}
			finally
			{
				myNotesForm.Dispose();
			}
		}

		private void txtFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				// Character 13 is the Enter key, which runs the same code as clicking Apply.
				if (e.KeyChar == 13)
				{
					btnApply_Click(this, new EventArgs());
				}
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": txtFilter_KeyPress: " + error.Message);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// After a Yes, the caller sees blCancelled true and SelectedItems null, and any
				// picks are discarded.
				if (MessageBox.Show("Really Cancel?  This will clear any selections you have made and close this window.", "Confirm Cancel", 
					MessageBoxButtons.YesNo,  MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				blCancelled = true;
				SelectedItems = null;
				this.Close();
			}
			catch (Exception error)
			{
				Utility.ShowError(strModuleName + ": btnCancel_Click: " + error.Message);
			}
		}
        #endregion
    }
}
