/*
 * Shows a picker that lists the records of the RCIS REPORT LISTER ITEMS file and lets the user
 * mark any number of them. The constructor only stores the retrieval type. The Load event runs
 * InitForm, which builds the listview columns, connects through IHSCMDAOLib, copies each record
 * into an array of structs and adds one row per record. A row's mark lives in the listview itself:
 * its second column holds "*" when marked and an empty string otherwise. OK copies the hidden IENs
 * of marked rows into SelectedIENs and sets blCancelled false; a confirmed Cancel sets it true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SELNONEX;
using CSS_User;
using CSS_Patient;


namespace GalvoZa.BEH.MDAO.FORMS
{
	/// <summary>
	/// Callers construct it with a GRISTypes value, show it, then check blCancelled before reading
	/// SelectedIENs.
	/// </summary>
	public class frmGeneralRetrievalItemSelector : System.Windows.Forms.Form
	{
		private const string ModuleName = "frmGeneralRetrievalItemSelector";
		private System.Windows.Forms.ListView lvGRIS;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnClearAllSelections;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnDeselect;
		private System.Windows.Forms.Label lblLVCaption;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

		// These are the various values to be "looked up" by the various file search operations
		private RCIS_REPORT_LISTER_ITEMS_File_Fields []RCIS_REPORT_FILE_LISTER_ITEMS_Records = null;

		public enum GRISTypes {RCISReporting} // Used to determine the data to retrieve

		/// <summary>
		/// Set true by a confirmed Cancel or by a failure in the Load handler; OK sets it back to
		/// false.
		/// </summary>
		public bool blCancelled = false;
		/// <summary>
		/// Filled only by btnOK_Click, one IEN per marked row in list order, appended without
		/// clearing first.
		/// </summary>
		public System.Collections.Specialized.StringCollection SelectedIENs = new System.Collections.Specialized.StringCollection();
		private GRISTypes DataType;

		public frmGeneralRetrievalItemSelector(GRISTypes RetrievalType)
		{
			InitializeComponent();
			try
			{
				// Read only by LoadLV, which throws "Unknown data type" for any value other than
				// RCISReporting.
				DataType = RetrievalType;
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: frmGeneralRetrievalItemSelector: " + e.Message);
				Close();
			}
		} // frmGeneralRetrievalItemSelector

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
			GC.Collect();
		} // Dispose

		private void InitializeComponent()
		{
			this.lvGRIS = new System.Windows.Forms.ListView();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnClearAllSelections = new System.Windows.Forms.Button();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnDeselect = new System.Windows.Forms.Button();
			this.lblLVCaption = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lvGRIS
			// 
			this.lvGRIS.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lvGRIS.FullRowSelect = true;
			this.lvGRIS.HideSelection = false;
			this.lvGRIS.Location = new System.Drawing.Point(8, 32);
			this.lvGRIS.Name = "lvGRIS";
			this.lvGRIS.Size = new System.Drawing.Size(920, 496);
			this.lvGRIS.TabIndex = 0;
			this.lvGRIS.UseCompatibleStateImageBehavior = false;
			this.lvGRIS.View = System.Windows.Forms.View.Details;
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(840, 536);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 32);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(744, 536);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(88, 32);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnClearAllSelections
			// 
			this.btnClearAllSelections.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnClearAllSelections.Location = new System.Drawing.Point(560, 536);
			this.btnClearAllSelections.Name = "btnClearAllSelections";
			this.btnClearAllSelections.Size = new System.Drawing.Size(176, 32);
			this.btnClearAllSelections.TabIndex = 3;
			this.btnClearAllSelections.Text = "Clear &All Selections";
			this.btnClearAllSelections.Click += new System.EventHandler(this.btnClearAllSelections_Click);
			// 
			// btnSelect
			// 
			this.btnSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSelect.Location = new System.Drawing.Point(360, 536);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(80, 32);
			this.btnSelect.TabIndex = 1;
			this.btnSelect.Text = "&Select";
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnDeselect
			// 
			this.btnDeselect.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnDeselect.Location = new System.Drawing.Point(448, 536);
			this.btnDeselect.Name = "btnDeselect";
			this.btnDeselect.Size = new System.Drawing.Size(104, 32);
			this.btnDeselect.TabIndex = 2;
			this.btnDeselect.Text = "&De-Select";
			this.btnDeselect.Click += new System.EventHandler(this.btnDeselect_Click);
			// 
			// lblLVCaption
			// 
			this.lblLVCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLVCaption.ForeColor = System.Drawing.Color.Firebrick;
			this.lblLVCaption.Location = new System.Drawing.Point(8, 8);
			this.lblLVCaption.Name = "lblLVCaption";
			this.lblLVCaption.Size = new System.Drawing.Size(920, 23);
			this.lblLVCaption.TabIndex = 6;
			this.lblLVCaption.Text = "Listview Caption";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Firebrick;
			this.label1.Location = new System.Drawing.Point(8, 528);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 48);
			this.label1.TabIndex = 7;
			this.label1.Text = "Select items by highlighting the item(s) and clicking the SELECT button.  Deselect items using the DE-SELECT button.  When finished, clcik on the OK or CANCEL button.";
			// 
			// frmGeneralRetrievalItemSelector
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(936, 574);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblLVCaption);
			this.Controls.Add(this.btnDeselect);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.btnClearAllSelections);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lvGRIS);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = ModuleName;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "General Retrieval Item Selector";
			this.Load += new System.EventHandler(this.frmGeneralRetrievalItemSelector_Load);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Initializes key components of this form: formats and loads the listview.
		/// </summary>
		private void InitForm()
		{
			// Columns must come first, because FormatLV calls Clear, which would also remove any
			// rows LoadLV had already added.
			try
			{
				FormatLV();
				LoadLV();
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: InitForm: " + e.Message);
			}
		} // InitForm

		/// <summary>
		/// Formats the lvGRIS listview with the IEN, selection mark, order and data item columns
		/// </summary>
		private void FormatLV()
		{
			try
			{
				// Clear removes both columns and items, so calling this again resets the whole
				// list.
				lvGRIS.Clear();
				// Width 0 hides the IEN, but it is still each item's Text, which btnOK_Click
				// reads.
				lvGRIS.Columns.Add("IEN", 0, System.Windows.Forms.HorizontalAlignment.Left);
				// Column index 1 is the mark column that Select, De-Select, Clear and OK reach
				// through SubItems[1].
				lvGRIS.Columns.Add("*", 20, System.Windows.Forms.HorizontalAlignment.Center);
				lvGRIS.Columns.Add("#", 20, System.Windows.Forms.HorizontalAlignment.Left);
				lvGRIS.Columns.Add("Data Item", 1000, System.Windows.Forms.HorizontalAlignment.Left);
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: FormtLV: " + e.Message);
			}
		} // FormatLV

		/// <summary>
		/// Loads the appropriate file's data into the listview control.
		/// A different "data picking" routine is used depending upon the DataType enumeration.
		/// </summary>
		private void LoadLV()
		{
			// The COM objects created here are released in the finally block whether loading
			// succeeds or throws.
			IHSCMDAOLib.IServer xServer = new IHSCMDAOLib.ServerClass();
			IHSCMDAOLib.IMFile mFile = null;

			try
			{
				// This and every later throw land in the catch below, which only shows the error,
				// so the form still opens with an empty list.
				if(!xServer.Connect()) throw new Exception("Unable to connect to the server");
				mFile = (IHSCMDAOLib.IMFile)xServer.CreateFileObject();

				System.Windows.Forms.ListViewItem xLVI;
				if(DataType == GRISTypes.RCISReporting)
				{
					lblLVCaption.Text = "RCIS Referral Data Item Selector";
					// The field map is set before File, XRef and OpenFile so that the names passed
					// to get_Value below resolve to the IEN, .01 and .09 fields.
					if(!DefineRCISREPORTLISTERITEMSFields(ref mFile)) throw new Exception("Error defining the RCIS REPORT LISTER ITEMS fields");
					mFile.File = "RCIS REPORT LISTER ITEMS";
					mFile.XRef = "C";
					if(!mFile.OpenFile()) throw new Exception("Error opening RCIS REPORT LISTER ITEMS file");
					// An empty file is reported as an error rather than shown as an empty list.
					if(mFile.RecordCount <= 0) throw new Exception("No records found in the RCIS REPORT LISTER ITEMS file");
					// Elements of a struct array start with every field null, and only IEN,
					// RLIItem and OrderOnMenu are filled. Indexing the array yields the element
					// itself, so the loop below writes those fields in place.
					RCIS_REPORT_FILE_LISTER_ITEMS_Records = new RCIS_REPORT_LISTER_ITEMS_File_Fields[mFile.RecordCount];
					mFile.MoveFirst();
					// Reads sequentially from MoveFirst, advancing once per record, so array index
					// i holds the i-th record in the order the file returns them.
					for(int i=0;i<mFile.RecordCount;i++)
					{
						RCIS_REPORT_FILE_LISTER_ITEMS_Records[i].IEN = mFile.get_Value("IEN", null);
						RCIS_REPORT_FILE_LISTER_ITEMS_Records[i].RLIItem = mFile.get_Value("RLIItem", null);
						RCIS_REPORT_FILE_LISTER_ITEMS_Records[i].OrderOnMenu = mFile.get_Value("OrderOnMenu", null);
						mFile.MoveNext();
					}
					// GetUpperBound(0) is Length minus 1, so with 3 records i runs 0, 1, 2. Each
					// row gets Text as the IEN, then an empty mark, OrderOnMenu and RLIItem,
					// matching the column order set in FormatLV.
					for(int i=0;i<=RCIS_REPORT_FILE_LISTER_ITEMS_Records.GetUpperBound(0);i++)
					{
						xLVI = new ListViewItem(RCIS_REPORT_FILE_LISTER_ITEMS_Records[i].IEN);
						xLVI.SubItems.Add("");
						xLVI.SubItems.Add(RCIS_REPORT_FILE_LISTER_ITEMS_Records[i].OrderOnMenu);
						xLVI.SubItems.Add(RCIS_REPORT_FILE_LISTER_ITEMS_Records[i].RLIItem);
						lvGRIS.Items.Add(xLVI);
					}
				}
				else throw new Exception("Unknown data type");
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: LoadLV: " + e.Message);
			}
			finally
			{
				// The casts to object make these plain reference checks.
				if((object)mFile != null)
				{
					if (Marshal.IsComObject(mFile)) Marshal.ReleaseComObject(mFile);
					mFile = null;
				}
				if((object)xServer != null)
				{
					if (Marshal.IsComObject(xServer)) Marshal.ReleaseComObject(xServer);
					xServer = null;
				}
			}
		} // LoadLV

		/// <summary>
		/// Returns true only when FieldAttributes and all three set_Field calls succeed. Any
		/// exception is shown and yields false, which LoadLV turns into its own exception.
		/// </summary>
		private bool DefineRCISREPORTLISTERITEMSFields(ref IHSCMDAOLib.IMFile mFile)
		{
			try
			{
				mFile.FieldAttributes = true;
				mFile.set_Field("IEN", "IEN");
				mFile.set_Field("RLIItem", ".01");
				mFile.set_Field("OrderOnMenu", ".09");
				return true;
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: DefineRCISREPORTLISTERITEMSFields: " + e.Message);
				return false;
			}

		} // DefineRCISREPORTLISTERITEMSFields

		/// <summary>
		/// InitForm catches its own exceptions, so this catch and Hide run only if the error
		/// display itself throws.
		/// </summary>
		private void frmGeneralRetrievalItemSelector_Load(object sender, System.EventArgs e)
		{
			try
			{
				InitForm();
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: frmGeneralRetrievalItemSelector_Load: " + f.Message);
				blCancelled = true;
				Hide();
			}
		}

		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Highlighting alone changes nothing; a row counts only once Select writes the
				// mark.
				if(lvGRIS.SelectedItems.Count <= 0)
				{
					MessageBox.Show("No items are currently highlighted.  Highlight at least one item then try again",
						"No Items Selected",
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
					return;
				}
				for(int i=0;i<lvGRIS.SelectedItems.Count;i++)
				{
					// Marking an already marked row leaves it at "*", so repeated Select clicks
					// are harmless.
					lvGRIS.SelectedItems[i].SubItems[1].Text = "*";
				}
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: btnSelect_Click: " + f.Message);
			}
		}

		private void btnDeselect_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lvGRIS.SelectedItems.Count <= 0)
				{
					MessageBox.Show("No items are currently highlighted.  Highlight at least one item then try again",
						"No Items Selected",
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
					return;
				}
				for(int i=0;i<lvGRIS.SelectedItems.Count;i++)
				{
					lvGRIS.SelectedItems[i].SubItems[1].Text = "";
				}
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: btnDeSelect_Click: " + f.Message);
			}
		}

		private void btnClearAllSelections_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Resets every row, highlighted or not, and needs no highlighted rows.
				for(int i=0;i<lvGRIS.Items.Count;i++)
				{
					lvGRIS.Items[i].SubItems[1].Text = "";
				}
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: btnClearAllSelections_Click: " + f.Message);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The marked rows' IENs go to SelectedIENs for the caller.
				for(int i=0;i<lvGRIS.Items.Count;i++)
					if(lvGRIS.Items[i].SubItems[1].Text == "*") SelectedIENs.Add(lvGRIS.Items[i].Text);
				// The IEN copy comes before Close so that the caller sees SelectedIENs filled once
				// the form has closed.
				blCancelled = false;
				Close();
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: btnOK_Click: " + f.Message);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Answering No returns with the form open and all marks unchanged.
				if(MessageBox.Show("Really Cancel? This will cancel any selections you have made and exit this screen.", "Confirm Cancel",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question)== DialogResult.No) return;
				blCancelled = true;
				Close();
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmGeneralRetrievalItemSelector: btnCancel_Click: " + f.Message);
			}
		}

		/// <summary>
		/// Mirrors the file's fields, but LoadLV fills only IEN, RLIItem and OrderOnMenu; the rest
		/// stay null.
		/// </summary>
		public struct RCIS_REPORT_LISTER_ITEMS_File_Fields
		{
			public string IEN;
			public string RLINumber;
			public string RLIItem;
			public string RLIType;
			public string InputTXForFreeText;
			public string HelpPromptForFreeText;
			public string QManTerm;
			public string FileFieldForDirDiq;
			public string PrintSelectSort;
			public string ColumnHeader;
			public string SuggestedColumnWidth;
			public string MultLogic;
			public string OrderOnMenu;
			public string ReferralOrPatient;
			public string PrintMenuHeader;
			public string Dollar;
			public string RLIPage;
			public string ScreenLogic;
			public string TranslationLogic;
			public string PrintLogic;
			public string SortLogic;
		} // RCISLISTERFILE

	} // end of class


} // end of namespace
