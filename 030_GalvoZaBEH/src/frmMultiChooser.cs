/*
 * Lets the user pick procedure or diagnosis entries, chosen by the MultiChooserType passed in,
 * from a filterable list fetched through a shared session, optionally attach a free-text note to
 * each pick, and hand the picks back to the caller. Loading the form runs InitForm, which runs
 * FormatLVs and then LoadDataLV. Apply, or Enter in the filter box, sets strFilter and reloads.
 * More reloads using the continuation token kept in strMore. Double-clicking moves a row from
 * lvData to lvSelected. OK copies lvSelected into SelectedItems, and Cancel sets blCancelled and
 * nulls SelectedItems; each of the two then closes the form.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using SELNONEX;
using GalvoZa.BEH;
using GalvoZa.BEH.DATA;
using GalvoZa.BEH.DATA.DATA_DEFINITIONS;

namespace GalvoZa.BEH
{
	/// <summary>
	/// Summary for Class frmMultiChooser.
	/// </summary>
	public class frmMultiChooser : System.Windows.Forms.Form
	{
        /// <summary>
        /// Used as the form's Name in InitializeComponent.
        /// </summary>
        private const string ModuleName = "frmMultiChooser";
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
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Held only to pass by ref to GETCPTLIST and GETDXLIST in LoadDataLV.
        /// </summary>
        private SELNONEX.ICSS_Session xSession = null;
        /// <summary>
        /// When true, lvSelected gets a fifth "Notes" column (index 4), each double-click prompts
        /// for a note, and OK appends the note as a third pipe-separated part.
        /// </summary>
        private bool blGetNotes = false;
        /// <summary>
        /// Chooses every type-specific branch in InitForm, FormatLVs, LoadDataLV and
        /// lvData_DoubleClick; any value other than CPT_Procedure or ICD_Diagnosis makes those
        /// switches throw.
        /// </summary>
        private MDAOFunctions.MultiChooserType DataType;
        /// <summary>
        /// Keys are IENs and each value is "code|description|notes". When set, it is copied into
        /// the selected list on the first load of the data list that returns rows.
        /// </summary>
        private System.Collections.Specialized.HybridDictionary InputData = null;
        /// <summary>
        /// The three caption fields are set together in FormatLVs and copied straight into the form
        /// and group box titles, replacing the designer text.
        /// </summary>
        private string strGroup1Caption = null;
        private string strGroup2Caption = null;
        private string strFormCaption = null;
        /// <summary>
        /// Empty means no filter; btnApply_Click sets it from the upper-cased, trimmed text box,
        /// turning "?" into "" as well.
        /// </summary>
        private string strFilter = "";
        /// <summary>
        /// Continuation token for paging: LoadDataLV sends it with each request and then clears it,
        /// so it holds a value only when the latest batch ended with a "..MORE" row.
        /// </summary>
        private string strMore = "";
        /// <summary>
        /// Passed as the record limit on every list request; nothing in this form changes it.
        /// </summary>
        private int intMaxRecords = 16;
        /// <summary>
        /// Sent unchanged as the fourth request parameter on every load.
        /// </summary>
        private string strParam = "";
        /// <summary>
        /// Set only by btnCancel_Click, so the caller can tell a cancel apart from OK, which leaves
        /// it false.
        /// </summary>
        public bool blCancelled = false;
        /// <summary>
        /// Filled by btnOK_Click with key = item Text (the IEN) and value "code|description" or
        /// "code|description|notes". The true argument makes key lookups case-insensitive.
        /// btnCancel_Click sets it to null, so read blCancelled before using it.
        /// </summary>
        public System.Collections.Specialized.HybridDictionary SelectedItems = new System.Collections.Specialized.HybridDictionary(true);
        //call CPT and ICD Dll's to that the MultiChooser order is preserved
        private BEH.DATA.CPT_PROCEDURES CPTFunctions = new BEH.DATA.CPT_PROCEDURES();
        private BEH.DATA.ICD_DIAGNOSES ICDFunctions = new BEH.DATA.ICD_DIAGNOSES();
        /// <summary>
        /// Builds the form with no prior selections; InputData stays null, so LoadDataLV leaves
        /// lvSelected empty. Any failure here is reported and the form is closed.
        /// </summary>
        public frmMultiChooser(ref SELNONEX.ICSS_Session InSession, MDAOFunctions.MultiChooserType FormDataType, bool GetNotesForEachSelection)
        {
            InitializeComponent();
            try
            {
                DataType = FormDataType;
                this.blGetNotes = GetNotesForEachSelection;
                this.xSession = InSession;
                this.InputData = null;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: frmMultiChooser: " + ex.Message);
                this.Close();
            }
        }
        /// <summary>
        /// Same as the first constructor, but ExistingData is kept in InputData and shown in
        /// lvSelected after the first load that returns rows.
        /// </summary>
        public frmMultiChooser(ref SELNONEX.ICSS_Session InSession, MDAOFunctions.MultiChooserType FormDataType, bool GetNotesForEachSelection, HybridDictionary ExistingData)
        {
            InitializeComponent();
            try
            {
                DataType = FormDataType;
                this.blGetNotes = GetNotesForEachSelection;
                this.xSession = InSession;
                this.InputData = ExistingData;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: frmMultiChooser: " + ex.Message);
                this.Close();
            }
        }
        /// <summary>
        /// Cleanup any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The session is a COM object shared with the caller through the ref parameter.
            // The caller owns that wrapper, so only this form's reference is dropped here.
            if (xSession != null)
            {
                xSession = null;
            }
            // The designer container is disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
            System.GC.Collect();
        }
        /// <summary>
        /// Designer layout. The group and label texts set here are placeholders that FormatLVs
        /// overwrites. lvData has MultiSelect false, so a double-click always handles exactly one
        /// row. lvSelected keeps multi-select, which is why btnEditNotes_Click checks how many rows
        /// are selected.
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
            this.Name = ModuleName;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Choose Diagnosis/Procedures";
            this.Load += new System.EventHandler(this.frmMultiChooser_Load);
            this.grpDataList.ResumeLayout(false);
            this.grpDataList.PerformLayout();
            this.grpSelectedList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        //<method returntype="Function" name="InitForm" arguments="None">
        //    <returns>Void</returns>
        private void InitForm()
        {
            //	<desc>
            //	Main method of this class
            //	</desc>
            //	<fRec name="Imphasis">
            //	This class needs to read a data source to display on the form, as specifid by
            //	DATA_TYPE.
            //	</fRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //	<pC name="Arguments">
            //		DATA_TYPE= either CPT_PROCEDURE or ICD_DIAGNOSIS

            //	</pC>
            //</method>

            try
            {
                // Only sets the instruction text; the lists are built by the two calls after this
                // switch.
                switch (DataType)
                {
                    case MDAOFunctions.MultiChooserType.CPT_Procedure:
                        lblInstructions.Text = "Click on a procedure to select it, double-click to select and exit";
                        break;
                    case MDAOFunctions.MultiChooserType.ICD_Diagnosis:
                        lblInstructions.Text = "Click on a diagnosis to select it, double-click to select and exit";
                        break;
                    default:
                        throw new Exception("Invalid data type");
                }
                //format the list views
                this.FormatLVs();
                //Load the data
                this.LoadDataLV();
            }
            catch (Exception ex)
            {
                // An unknown DataType or any failure while formatting or loading lands here, and
                // the form closes before the user can act.
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: InitForm: " + ex.Message);
                this.Close();
            }
            finally
            {
            }
        }
        //</method>
        //<method returntype="Sub" name="FormatLVs" arguments="None">
        //    <returns>Void</returns>
        private void FormatLVs()
        {
            //	<desc>
            //	Adds proper columns to and sets options for the list views.
            //	</desc>
            //	<fRec name="Imphasis">
            //	This class needs to read a data source to display on the form, as specifid by
            //	DATA_TYPE.
            //	</fRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //	<pC name="Arguments">
            //		DATA_TYPE= either CPT_PROCEDURE or ICD_DIAGNOSIS

            //	</pC>
            //</method>

            try
            {
                //clear and format the list views
                lvData.Clear();
                // ListView.Clear removes columns as well as items, so calling this again would not
                // stack duplicate columns.
                lvSelected.Clear();
                //set ivisible index 0 with the file number
                lvData.Columns.Add("KeyValue", 0, HorizontalAlignment.Left);
                // Column 0 has zero width and holds the key (the IEN) as the item Text. Code and
                // description are at index 1 and 2, a visible IEN copy at 3, and notes at 4. Other
                // methods read SubItems by these indexes.
                lvSelected.Columns.Add("KeyValue", 0, HorizontalAlignment.Left);
                // lvSelected's description column is narrower (200 vs 300) so that room is left
                // for the optional Notes column.
                switch (DataType)
                {
                    case MDAOFunctions.MultiChooserType.CPT_Procedure:
                        lvData.Columns.Add("CPT Code", 60, HorizontalAlignment.Left);
                        lvSelected.Columns.Add("CPT Code", 60, HorizontalAlignment.Left);
                        lvData.Columns.Add("Procedure Description", 300, HorizontalAlignment.Left);
                        lvSelected.Columns.Add("Procedure Description", 200, HorizontalAlignment.Left);
                        lvData.Columns.Add("IEN", 50, HorizontalAlignment.Left);
                        lvSelected.Columns.Add("IEN", 50, HorizontalAlignment.Left);

                        lblFilterText.Text = "Enter a full or partial CPT code or ? for all:";
                        this.strFormCaption = "Choose Procedures";
                        this.strGroup1Caption = "Procedures (CPT)";
                        this.strGroup2Caption = "Selected Procedures";
                        break;
                    case MDAOFunctions.MultiChooserType.ICD_Diagnosis:
                        lvData.Columns.Add("ICD Code", 60, HorizontalAlignment.Left);
                        lvSelected.Columns.Add("ICD Code", 60, HorizontalAlignment.Left);
                        lvData.Columns.Add("Diagnosis Description", 300, HorizontalAlignment.Left);
                        lvSelected.Columns.Add("Diagnosis Description", 200, HorizontalAlignment.Left);
                        lvData.Columns.Add("IEN", 50, HorizontalAlignment.Left);
                        lvSelected.Columns.Add("IEN", 50, HorizontalAlignment.Left);

                        lblFilterText.Text = "Enter a full or partial ICD code or ? for all:";
                        this.strFormCaption = "Choose Diagnoses";
                        this.strGroup1Caption = "Diagnoses (ICD)";
                        this.strGroup2Caption = "Selected Diagnoses";
                        break;
                    default:
                        throw new Exception("Invalid data type");
                }
                this.Text = strFormCaption;
                grpDataList.Text = strGroup1Caption;
                grpSelectedList.Text = strGroup2Caption;
                // Added last so that Notes lands at SubItems index 4, which btnOK_Click and
                // btnEditNotes_Click read.
                if (blGetNotes)
                {
                    lvSelected.Columns.Add("Notes", 1000, HorizontalAlignment.Left);
                }
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: FormatLVs: " + ex.Message);
            }
            finally
            {
            }
        }
        //</method>
        //<method returntype="Sub" name="LoadDataLV" arguments="None">
        //    <returns>Void</returns>
        private void LoadDataLV()
        {
            //	<desc>
            //	Loads the ListView with the proper Data
            //	</desc>
            //	<fRec name="Imphasis">
            //	This class needs to read a data source to display on the form, as specifid by
            //	DATA_TYPE.
            //	</fRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //	<pC name="Arguments">
            //		DATA_TYPE= either CPT_PROCEDURE or ICD_DIAGNOSIS

            //	</pC>
            //</method>

            ListViewItem lvItem = null;
            string strCode;
            string strDescription;
            string strIEN;
            string strNotes;

            try
            {
                // Each load replaces the visible batch, so More shows the next page instead of
                // adding to the current one.
                lvData.Items.Clear();
                switch (DataType)
                {
                    case MDAOFunctions.MultiChooserType.CPT_Procedure:
                        BEH.DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters getCPT_Params = new BEH.DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters();
                        // The filter, limit, continuation token and extra parameter all come from
                        // form fields, so Apply and More only need to set fields and call this
                        // method.
                        getCPT_Params.GC_0_strFilter = strFilter;
                        getCPT_Params.GC_1_intMaxRecordsToReturn = intMaxRecords;
                        getCPT_Params.GC_2_strMore = strMore;
                        getCPT_Params.GC_3_strParam = strParam;
                        //Clear "more", since the newly obtained results are the "more"
                        strMore = "";
                        //	Call the fuction to get a recordset of the specified results
                        BEH.DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[] arrCPTLIST = CPTFunctions.GETCPTLIST(ref xSession, getCPT_Params);

                        // On an empty or null result, a placeholder row with key "-1" is shown,
                        // the list is disabled so it can't be double-clicked, and the method
                        // returns early. InputData is therefore kept for a later load that does
                        // return rows.
                        if (arrCPTLIST == null || arrCPTLIST.GetLength(0) <= 0)
                        {
                            lvItem = lvData.Items.Add("-1");
                            lvItem.SubItems.Add("");
                            lvItem.SubItems.Add("No CPT records found");
                            lvData.Enabled = false;
                            return;
                        }
                        else
                        {
                            // Each normal row becomes one lvData item. A row whose code is
                            // "..MORE" (any case) is not shown; its description is kept as the
                            // token for the next More click.
                            for (int i = 0; i <= arrCPTLIST.Length - (1); i++)
                            {
                                // If several marker rows arrived, the last one's description would
                                // win, since strMore is simply overwritten.
                                if (arrCPTLIST[i].strCPTCode.ToUpper() != "..MORE")
                                {
                                    lvItem = lvData.Items.Add(arrCPTLIST[i].strCPTIEN);
                                    lvItem.SubItems.Add(arrCPTLIST[i].strCPTCode);
                                    lvItem.SubItems.Add(arrCPTLIST[i].strCPTDescription);
                                    lvItem.SubItems.Add(arrCPTLIST[i].strCPTIEN); //hidden third column has IEN for code
                                }
                                else
                                {
                                    //set global more variable
                                    strMore = (string)arrCPTLIST[i].strCPTDescription;
                                }
                            }
                            // Re-enables the list in case an earlier empty result disabled it.
                            lvData.Enabled = true;
                            lvData.Refresh();
                            //refresh the selected list if input data was passed
                            if (this.InputData != null && this.InputData.Count > 0)
                            {
                                // Existing selections replace whatever lvSelected held. Each value
                                // is split on "|" into code, description and notes, e.g. key
                                // "123", value "A1|Sample|note" gives the row 123 / A1 / Sample /
                                // 123 / note.
                                lvSelected.Items.Clear();
                                foreach (DictionaryEntry de in InputData)
                                {
                                    strIEN = de.Key.ToString();
                                    lvItem = lvSelected.Items.Add(strIEN);
                                    // strCol must yield at least three parts, because index 2 is
                                    // read even when notes are not collected.
                                    StringCollection strCol = FENLEVEL.VC.Common.Utility.ParseData(de.Value.ToString(), "|", "^", true);
                                    strCode = strCol[0];
                                    strDescription = strCol[1];
                                    strNotes = strCol[2];
                                    lvItem.SubItems.Add(strCode);
                                    lvItem.SubItems.Add(strDescription);
                                    lvItem.SubItems.Add(strIEN); //hidden column
                                    lvItem.SubItems.Add(strNotes);
                                }
                                lvSelected.Refresh();
                                // Cleared so that later Apply or More loads do not overwrite the
                                // user's edits to lvSelected.
                                this.InputData = null;
                            }
                        }
                        break;
                    case MDAOFunctions.MultiChooserType.ICD_Diagnosis:
                        BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters getICD_Params = new BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters();
                        getICD_Params.GD_0_strFilter = strFilter;
                        getICD_Params.GD_1_intMaxRecordsToReturn = intMaxRecords;
                        getICD_Params.GD_2_strMore = strMore;
                        getICD_Params.GD_3_strParam = strParam;
                        //Clear "more", since the newly obtained results are the "more"
                        strMore = "";
                        //	Call the fuction to get a recordset of the specified results
                        BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[] arrDXLIST = ICDFunctions.GETDXLIST(ref xSession, getICD_Params);

                        // Same flow as the procedure branch, using the diagnosis call and fields.
                        if (arrDXLIST == null || arrDXLIST.GetLength(0) <= 0)
                        {
                            lvItem = lvData.Items.Add("-1");
                            lvItem.SubItems.Add("");
                            lvItem.SubItems.Add("No ICD records found");
                            lvData.Enabled = false;
                            return;
                        }
                        else
                        {
                            for (int i = 0; i <= arrDXLIST.Length - (1); i++)
                            {
                                if (arrDXLIST[i].strDXCode.ToUpper() != "..MORE")
                                {
                                    lvItem = lvData.Items.Add(arrDXLIST[i].strDXIEN);
                                    lvItem.SubItems.Add(arrDXLIST[i].strDXCode);
                                    lvItem.SubItems.Add(arrDXLIST[i].strDXDescription);
                                    lvItem.SubItems.Add(arrDXLIST[i].strDXIEN); //hidden column
                                }
                                else
                                {
                                    //set global more variable
                                    strMore = (string)arrDXLIST[i].strDXDescription;
                                }
                            }
                            // More is enabled only when this batch ended with a marker row. For
                            // example, a batch that ends with "..more" / token sets strMore to the
                            // token and enables the button; a batch with no marker leaves strMore
                            // "" and disables it.
                            if (strMore == "")
                            {
                                btnMore.Enabled = false;
                            }
                            else
                            {
                                btnMore.Enabled = true;
                            }
                            lvData.Enabled = true;
                            lvData.Refresh();
                            //refresh the selected list if input data was passed
                            if (this.InputData != null && this.InputData.Count > 0)
                            {
                                lvSelected.Items.Clear();
                                foreach (DictionaryEntry de in InputData)
                                {
                                    strIEN = de.Key.ToString();
                                    lvItem = lvSelected.Items.Add(strIEN);
                                    StringCollection strCol = FENLEVEL.VC.Common.Utility.ParseData(de.Value.ToString(), "|", "^", true);
                                    strCode = strCol[0];
                                    strDescription = strCol[1];
                                    strNotes = strCol[2];
                                    lvItem.SubItems.Add(strCode);
                                    lvItem.SubItems.Add(strDescription);
                                    lvItem.SubItems.Add(strIEN); //hidden column
                                    lvItem.SubItems.Add(strNotes);
                                }
                                lvSelected.Refresh();
                                this.InputData = null;
                            }
                        }

                        break;
                    default:
                        throw new Exception("Invalid data type");
                }
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: LoadDataLV: " + ex.Message);
            }
            finally
            {
            }
        }
        //</method>

        public string FormatString(string strStringToFormat)
        {
            // Returns the input with all CR and LF characters removed, so that a multi-line note
            // becomes a single line inside the pipe-joined value built in btnOK_Click. For
            // example, "a\r\nb\nc" becomes "abc". On any exception the error is shown and null is
            // returned.
            string OriginalChar13 = FENLEVEL.VC.Common.Utility.ChrString(13);
            string OriginalChar10 = FENLEVEL.VC.Common.Utility.ChrString(10);
            string returnString = strStringToFormat;
            string NewStar = "\r\n";
            try
            {
                // "\r\n" pairs go first, then any lone characters 13 and 10; the result is the
                // same as removing each separately.
                returnString = returnString.Replace(NewStar, "");
                returnString = returnString.Replace(OriginalChar13, "");
                returnString = returnString.Replace(OriginalChar10, "");
                return returnString;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: FormatString: " + ex.Message);
                return null;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Form Load entry point: starts the format-then-load sequence in InitForm. An exception
        /// that gets past InitForm's own handler hides the form instead of closing it.
        /// </summary>
        private void frmMultiChooser_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.InitForm();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: frmMultiChooser_Load: " + ex.Message);
                this.Hide();
            }
            finally
            {
            }
        }
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            //	<desc>
            //	Multi-purpose event handler for:  Selection will be added to selected list,
            //  then the multichooser window closed, which will return control to the calling
            //	intrapartum or prenatal form.
            //	</desc>
            //	<fRec name="Imphasis">
            //	This class is a form used to chose items from a list, populate a selection list,
            //	and return those to the calling window
            //	</fRec>
            //	<pRec name="Access Level">
            //	Called via the various Add buttons on the Prenatal, Intrapartum or Post Partum windows
            //	</pRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //

            try
            {
                // With no selections, OK does not close; the user must use Cancel to leave.
                if (lvSelected.Items.Count <= 0)
                {
                    MessageBox.Show("Nothing Selected.  Use the CANCEL button to exit wothout making selections", "No selections made", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Each selected row's SubItems[1] (code) and SubItems[2] (description) are joined
                // with "|". For example, code "A1" and description "Sample" give "A1|Sample", or
                // "A1|Sample|note" when notes are collected.
                foreach (ListViewItem item in lvSelected.Items)
                {
                    if (blGetNotes)
                    {
                        // HybridDictionary.Add throws on a key already present (compared without
                        // regard to case here). Such an exception is caught below and the form
                        // stays open.
                        SelectedItems.Add(item.Text, item.SubItems[1].Text + "|" + item.SubItems[2].Text + "|" + FormatString(item.SubItems[4].Text));
                    }
                    else
                    {
                        SelectedItems.Add(item.Text, item.SubItems[1].Text + "|" + item.SubItems[2].Text);
                    }
                }
                // Close is reached only after every row is copied, so the caller never sees a
                // partly filled SelectedItems from a successful OK.
                Close();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: btnOK_Click: " + ex.Message);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Sends the current strFilter together with the token saved in strMore, so the server
        /// continues the same search.
        /// </summary>
        private void btnMore_Click(object sender, System.EventArgs e)
        {
            //	<desc>
            //	Loads another batch of data based on intMaxRecordsToReturn if more data exists
            //	</desc>
            //	<fRec name="Imphasis">
            //	This method calls the LoadDataLV to display the next set of data
            //	</fRec>
            //	<pRec name="Access Level">
            //	Private to this class
            //	</pRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //

            try
            {
                this.LoadDataLV();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: btnMore_Click: " + ex.Message);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Starts a fresh search: the token is dropped so paging restarts from the first batch for
        /// the new filter.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            //	<desc>
            //	Loads data into ListView based on filter entered, or all data on no filter.
            //	</desc>
            //	<fRec name="Imphasis">
            //	Called by clicking Apply or pressing Enter in the Filter TextBox
            //	</fRec>
            //	<pRec name="Access Level">
            //	Private to this class
            //	</pRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //

            try
            {
                strMore = "";
                // The normalized text is written back, so the box shows exactly what was searched
                // for; e.g. " abc " becomes "ABC".
                txtFilter.Text = txtFilter.Text.ToUpper().Trim();
                // Both an empty box and "?" mean "all", sent as an empty filter.
                if (txtFilter.Text == "" || txtFilter.Text == "?")
                {
                    strFilter = "";
                }
                else
                {
                    strFilter = txtFilter.Text;
                }
                this.LoadDataLV();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: btnApply_Click: " + ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Moves one row from lvData to lvSelected, refusing a code already chosen. When notes are
        /// collected, it first asks for a note and builds a new five-column row.
        /// </summary>
        private void lvData_DoubleClick(object sender, System.EventArgs e)
        {
            //	<desc>
            //	Moves the double-clicked item to the selected items list, asking for notes if required.
            //	</desc>
            //	<pRec name="Access Level">
            //	Private to this class
            //	</pRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //

            string strNote = null;
            string strNewItem = null;
            string strNewCode = null;
            string strExisting = null;
            string strExistingCode = null;
            bool blAddAble = true;
            string strType = null;
            // Created up front so the finally block always has a dialog to dispose; the notes
            // branch replaces it with one that carries the real prompt.
            frmInputFreeText frmNotes = new frmInputFreeText("", "", "", 32768);
            try
            {
                // A double-click on empty space leaves nothing selected, so nothing happens.
                if (lvData.SelectedItems.Count <= 0)
                    return;
                switch (DataType)
                {
                    case MDAOFunctions.MultiChooserType.CPT_Procedure:
                        strType = "CPT";
                        break;
                    case MDAOFunctions.MultiChooserType.ICD_Diagnosis:
                        strType = "ICD9";
                        break;
                    default:
                        throw new Exception("Invalid data type");
                }
                // lvSource is removed from lvData. A clone is used for the new row because a
                // ListViewItem can belong to only one ListView at a time.
                ListViewItem lvSource = lvData.SelectedItems[0];
                ListViewItem lvItem = (ListViewItem)lvData.SelectedItems[0].Clone();

                //due to diags coming from 2 sources, check for escape duplicate IEN here by looking in
                //selected items list
                if (lvSelected.Items.Count > 0)
                {
                    blAddAble = true;
                    // Duplicates are found by comparing the code column (index 1), not the key. A
                    // matching code anywhere in lvSelected shows a warning and stops the move.
                    strNewCode = lvData.SelectedItems[0].SubItems[1].Text;
                    for (int i = 0; i <= lvSelected.Items.Count - (1); i++)
                    {
                        strExistingCode = lvSelected.Items[i].SubItems[1].Text;
                        if (strNewCode == strExistingCode)
                        {
                            MessageBox.Show(strType + " code '" + strNewCode + " has already been selected and cannot be added twice.  If you wish to edit the existing item, please select it from the 'Selected Items' list on the right-hand window, then click on the EDIT button.", "Duplicate item", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            blAddAble = false;
                            break;
                        }
                    }
                }
                if (!blAddAble)
                {
                    return;
                }

                //if notes to be entered, must add from data to selected items (can't inout directly into selected items)
                //if not getting notes, can move selected data directly to selected list box
                if (blGetNotes)
                {
                    switch (DataType)
                    {
                        case MDAOFunctions.MultiChooserType.CPT_Procedure:
                            strNote = "Enter notes for procedure code " + lvItem.SubItems[1].Text + " - " + lvItem.SubItems[2].Text + ":";
                            strNewItem = "Procedure Notes";
                            break;
                        case MDAOFunctions.MultiChooserType.ICD_Diagnosis:
                            strNote = "Enter notes for diagnosis code " + lvItem.SubItems[1].Text + " - " + lvItem.SubItems[2].Text + ":";
                            strNewItem = "Diagnosis Notes";
                            break;
                        default:
                            throw new Exception("Invalid data type");
                    }

                    // strNote is the prompt text and strNewItem the dialog title. The last
                    // argument is passed the same way in every frmInputFreeText call in this form.
                    frmNotes = new frmInputFreeText("", strNote, strNewItem, 32768);
                    frmNotes.ShowDialog(this);
                    // A cancelled, null or blank entry is stored as an empty note, so the row is
                    // still added. strNewCode is reused here to hold the note text.
                    if (frmNotes.Cancelled || (frmNotes.UserInput == null) || frmNotes.UserInput.Trim() == "")
                    {
                        strNewCode = "";
                    }
                    else
                    {
                        strNewCode = frmNotes.UserInput;
                    }
                    // Copies the key, code, description and IEN columns, then adds the note as
                    // index 4 to match the Notes column.
                    ListViewItem lvItem2 = lvSelected.Items.Add(lvItem.Text);
                    lvItem2.SubItems.Add(lvItem.SubItems[1].Text);
                    lvItem2.SubItems.Add(lvItem.SubItems[2].Text);
                    lvItem2.SubItems.Add(lvItem.SubItems[3].Text);
                    lvItem2.SubItems.Add(strNewCode);

                    // Removed from the available list only after the new row exists, so a failure
                    // before this point leaves the source row in place.
                    lvData.Items.Remove(lvSource);

                }
                else
                {
                    // Without notes the clone is moved as is, keeping the four columns it had in
                    // lvData.
                    lvData.Items.Remove(lvSource);
                    lvSelected.Items.Add(lvItem);
                }
                lvSelected.Refresh();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: lvData_DoubleClick: " + ex.Message);
            }
            finally
            {
                // Disposes whichever dialog frmNotes refers to when the method ends, including on
                // early return.
                frmNotes.Dispose();
            }
        }

        /// <summary>
        /// Removes the highlighted rows from lvSelected after a Yes/No confirmation. Removed rows
        /// do not go back into lvData; they reappear only when a later load fetches them again.
        /// </summary>
        private void btnRemoveSelected_Click(object sender, System.EventArgs e)
        {
            //	<desc>
            //	Provides ability to remove items from the selected items list
            //	</desc>
            //	<fRec name="Imphasis">
            //	Called when btnRemoveSelected is clicked.
            //	</fRec>
            //	<pRec name="Access Level">
            //	Private to this class
            //	</pRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //

            try
            {
                if (lvSelected.SelectedItems.Count <= 0)
                    return;
                // Answering No leaves the selection list untouched.
                if (MessageBox.Show("Really remove the selected items?", "Confirm Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                foreach (ListViewItem item in lvSelected.SelectedItems)
                {
                    lvSelected.Items.Remove(item);
                }
                lvSelected.Refresh();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: btnRemoveSelected_Click: " + ex.Message);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Empties lvSelected after confirmation; an already empty list returns without asking.
        /// </summary>
        private void btnClearAll_Click(object sender, System.EventArgs e)
        {
            //	<desc>
            //	Provides ability to delete all items from selected items list.
            //	</desc>
            //	<fRec name="Imphasis">
            //	Called when btnClearAll is clicked.
            //	</fRec>
            //	<pRec name="Access Level">
            //	Private to this class
            //	</pRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //


            try
            {
                if (lvSelected.Items.Count <= 0)
                    return;
                if (MessageBox.Show("Really clear all selections?", "Confirm Clear", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                lvSelected.Items.Clear();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: btnClearAll_Click: " + ex.Message);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Lets the user rewrite the note of exactly one selected row by reading and writing
        /// SubItems[4]. A cancelled dialog leaves the old note.
        /// </summary>
        private void btnEditNotes_Click(object sender, System.EventArgs e)
        {
            frmInputFreeText frmNotes = new frmInputFreeText("a", "a", "a", 32768);

            string strNote = null;
            try
            {
                // Zero or more than one selected row each get their own warning; only exactly one
                // continues to the dialog.
                if (lvSelected.SelectedItems.Count <= 0)
                {
                    MessageBox.Show("Select an item and try again.", "Nothing Selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else if (lvSelected.SelectedItems.Count > 1)
                {
                    MessageBox.Show("Only one item's notes may be edited at a time.", "Multiple Selections", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else
                {
                    // The prompt shows item Text, which is the key/IEN and not the code, followed
                    // by the description.
                    strNote = "Edit notes for " + lvSelected.SelectedItems[0].Text + " - " + lvSelected.SelectedItems[0].SubItems[2].Text + ":";
                    // The current note is passed as the starting text, so the user edits it
                    // instead of retyping.
                    frmNotes = new frmInputFreeText(lvSelected.SelectedItems[0].SubItems[4].Text, strNote, "Edit notes", 32768);
                    frmNotes.ShowDialog(this);
                    if (frmNotes.Cancelled)
                    {
                        return;
                    }
                    // Not cancelled means the input replaces the note as typed. Line breaks are
                    // kept in the list and are only removed by FormatString when OK is pressed.
                    lvSelected.SelectedItems[0].SubItems[4].Text = frmNotes.UserInput;
                }
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: btnEditNotes_Click: " + ex.Message);
            }
            finally
            {

                // Disposes the dialog frmNotes refers to at this point, on every path out of the
                // method.
                frmNotes.Dispose();
            }
        }

        /// <summary>
        /// Character 13 is the Enter key, so pressing Enter in the filter box runs the same path as
        /// clicking Apply.
        /// </summary>
        private void txtFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                //treat enter as apply
                if (e.KeyChar == Convert.ToChar(13))
                {
                    // Called directly rather than through the button, so it runs the same
                    // normalization and reload.
                    btnApply_Click(this, new System.EventArgs());
                }
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: txtFilter_KeyPress: " + ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Closes without returning selections, after confirmation.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            //	<desc>
            //	Provides an avenue to exit this window without making any selections
            //	</desc>
            //	<fRec name="Imphasis">
            //	Called when btnCancel is clicked.
            //	</fRec>
            //	<pRec name="Access Level">
            //	Private to this class
            //	</pRec>
            //	<piRec name="Notes:" date="" initial=""></piRec>
            //

            try
            {
                // Answering No keeps the form open with all selections intact.
                if (MessageBox.Show("Really Cancel?  This will clear any selections you have made and close this window.", "Confirm Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // Set before Close so that the caller, which regains control after the form
                // closes, sees the cancel state.
                blCancelled = true;
                // Nulled so that a caller reading SelectedItems after a cancel gets no stale
                // entries.
                SelectedItems = null;
                this.Close();
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError("frmMultiChooser: btnCancel_Click: " + ex.Message);
            }
            finally
            {
            }
        }
    }
}
