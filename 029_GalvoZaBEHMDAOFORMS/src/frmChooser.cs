/*
 * Shows a picker dialog for one kind of record: providers, facilities, ICD codes, CPT codes, DRG
 * categories, referral templates, communities, or a single fixed referral letter. It returns the
 * user's picks in SelectedItems, keyed by each row's hidden first column. The constructor stores
 * the session, kind and multi-select flag, then InitForm sets the captions (ValidDataType), builds
 * the columns (InitLV) and fills the first page (LoadLV). strFilter and strMore are shared paging
 * state: Apply sets the filter and resets strMore, each load sends and then clears strMore, and a
 * "..MORE" marker row in the result sets it again so More fetches the next page. Each step reports
 * its own errors through Utility.ShowError instead of passing them up.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using SELNONEX;
using FENLEVEL.VC.Common;
using GalvoZa.BEH;
using GalvoZa.BEH.DATA;
using GalvoZa.BEH.RCIS.DATA;
namespace GalvoZa.BEH.MDAO.FORMS
{
	public class frmChooser : System.Windows.Forms.Form
	{
		/// <summary>
		/// Continuation value sent with each fetch. LoadLV clears it before calling the library and
		/// sets it again only when a returned row's label starts with "..MORE", so an empty value
		/// means the next load starts from the first page.
		/// </summary>
		private string strMore = "";
		/// <summary>
		/// Filter text sent with every fetch; it stays empty until Apply is used, and Apply sets it
		/// back to empty when the user enters "?".
		/// </summary>
		private string strFilter = "";
		/// <summary>
		/// One data-library object per kind of record; all are created with the form, but LoadLV
		/// calls only the one matching DataType.
		/// </summary>
		private DATA.PROVIDERS ProvLib = new DATA.PROVIDERS();
		private DATA.FACILITIES FacLib = new DATA.FACILITIES();
		private DATA.ICD_DIAGNOSES ICDLib = new DATA.ICD_DIAGNOSES();
		private DATA.CPT_PROCEDURES CPTLib = new DATA.CPT_PROCEDURES();
		private DATA.DRG DRGLib = new DATA.DRG();
		private RCIS.DATA.REFERRAL_TEMPLATES TemplateLib = new RCIS.DATA.REFERRAL_TEMPLATES();
		private DATA.COMMUNITIES CommLib = new DATA.COMMUNITIES();
		private const string ModuleName = "frmChooser";
		/// <summary>
		/// Result the caller reads after the form closes: the key is the row's first-column text
		/// and the value is the display cell btnOK_Click picks for the kind. HybridDictionary.Add
		/// throws on a duplicate key.
		/// </summary>
		public HybridDictionary SelectedItems = new HybridDictionary();
		public bool blCancelled;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.Label lblFilterText;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.ListView lvChooser;
		private System.Windows.Forms.Label lblDataType;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnMore;
		private System.ComponentModel.IContainer components = null;
		private bool blMultiSelect;
		private string strFormCaption;
		private string strFilterText;
		private CommonFormFunctions.ChooserDataType DataType;
		/// <summary>
		/// Page size requested from every library call; InitializeComponent also uses it as the
		/// AutoScaleBaseSize height.
		/// </summary>
		private const int intMaxRows = 13;
		private string strDataTypeDescription;
		private SELNONEX.ICSS_Session xSession;
		/// <summary>
		/// The caller's session is kept in a field; Dispose only drops this form's reference. Setup
		/// errors are reported, then the form is closed.
		/// </summary>
		public frmChooser(ref SELNONEX.ICSS_Session InSession,
			CommonFormFunctions.ChooserDataType DType,
			bool blAllowMultiSelect)
		{
			// Must run before InitForm, which writes into the labels, text box and list view
			// created here.
			InitializeComponent();
			try
			{
				this.xSession = InSession;
				this.DataType = DType;	
				this.blMultiSelect = blAllowMultiSelect;
				this.InitForm();
			}
			catch (Exception exception)
			{
				Utility.ShowError("frmChooser: frmChooser: " + exception.Message);
				Close();
			}
		}

		private void InitForm()
		{
			try
			{
				// When ValidDataType returns false, Close is requested but InitLV and LoadLV still
				// run; their default branches throw, and the unknown type is reported again.
				if(!ValidDataType()==true)
					Close();
				InitLV();
				LoadLV();
			}
			catch (Exception exception)
			{
				Utility.ShowError("frmChooser: InitForm: " + exception.Message);
				Close();
			}
		}

		private void InitLV()
		{
			try
			{
				// Follows the constructor flag; btnOK_Click adds every selected row, so with
				// single select it adds at most one entry.
				if(this.blMultiSelect == true)
					this.lvChooser.MultiSelect = true;
				else
					this.lvChooser.MultiSelect = false;
				// Clear removes both columns and items, so the layout is rebuilt from scratch each
				// time.
				this.lvChooser.Clear();
				// Zero-width key column: the record key sits in the item's Text, which btnOK_Click
				// uses as the SelectedItems key. The visible columns that follow are SubItems 1, 2
				// and so on.
				this.lvChooser.Columns.Add("KeyField",0,HorizontalAlignment.Left);
				// Each column layout must match the cell order LoadLV writes and the cell
				// btnOK_Click reads: SubItems[1] for name-style kinds, SubItems[2] (the
				// description) for ICD and CPT.
				switch(this.DataType)
				{
					case CommonFormFunctions.ChooserDataType.Providers:
						this.lvChooser.Columns.Add("Provider Name",400,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("IEN",50,HorizontalAlignment.Left);
						break;
					case CommonFormFunctions.ChooserDataType.CPTProcedureCodes:
						this.lvChooser.Columns.Add("CPT Code",80,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("Description",300,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("IEN",50,HorizontalAlignment.Left);
						break;
					case CommonFormFunctions.ChooserDataType.Facilities:
						this.lvChooser.Columns.Add("Facility Name",400,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("IEN",50,HorizontalAlignment.Left);
						break;
					case CommonFormFunctions.ChooserDataType.ICDDiagnosticCategories:
						this.lvChooser.Columns.Add("DX Code",80,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("Description",300,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("IEN",50,HorizontalAlignment.Left);
						break;
					case CommonFormFunctions.ChooserDataType.DRG:
						this.lvChooser.Columns.Add("DRG",200,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("IEN",50,HorizontalAlignment.Left);
						break;
					case CommonFormFunctions.ChooserDataType.ReferralTemplates:
						this.lvChooser.Columns.Add("Referral Template Name",200,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("IEN",50,HorizontalAlignment.Left);
						break;
					// Only a title column, because LoadLV adds one fixed row for this kind.
					case CommonFormFunctions.ChooserDataType.ReferralLetters:
						this.lvChooser.Columns.Add("Referral Letter Title",500,HorizontalAlignment.Left);
						break;
					// The last column shows the state rather than the key, matching the cells
					// LoadLV adds for communities.
					case CommonFormFunctions.ChooserDataType.Communities:
						this.lvChooser.Columns.Add("Community",150,HorizontalAlignment.Left);
						this.lvChooser.Columns.Add("State",50,HorizontalAlignment.Left);
						break;
					// Caught just below and only shown, so the list keeps just the hidden key
					// column.
					default:
						throw(new Exception("Data type is invalid"));
				}
			}
			catch(Exception exception)
			{
				Utility.ShowError ("frmChooser: InitLV: " + exception.Message);
			}
		}

		/// <summary>
		/// Sets the header label, form caption and filter prompt for DataType. Returns true for
		/// every listed kind, and false after showing an error for any other value.
		/// </summary>
		private bool ValidDataType()
		{
			try
			{
				// Blanked first, so an unknown kind leaves no designer placeholder text behind.
				lblDataType.Text = "";
				this.Text = "";
				this.lblFilterText.Text = "";
				switch(this.DataType)
				{
					case CommonFormFunctions.ChooserDataType.Providers:
						strDataTypeDescription = "Providers";
						strFormCaption = "Choose Providers";
						strFilterText = "Enter a full or partial provider last name or ? for all:";
						break;
					case CommonFormFunctions.ChooserDataType.CPTProcedureCodes:
						strDataTypeDescription = "CPT Procedure Categories";
						strFormCaption = "Choose CPT Categories";
						strFilterText = "Enter a full or partial CPT Code or ? for all:";
						break;
					case CommonFormFunctions.ChooserDataType.Facilities:
						strDataTypeDescription = "Facilities";
						strFormCaption = "Choose Facilities";
						strFilterText = "Enter a full or Facility Name or ? for all:";
						break;
					case CommonFormFunctions.ChooserDataType.ICDDiagnosticCategories:
						strDataTypeDescription = "ICD Diagnostic Categories";
						strFormCaption = "Choose ICD Categories";
						strFilterText = "Enter a full or partial ICD Code or ? for all:";
						break;
					case CommonFormFunctions.ChooserDataType.DRG:
						strDataTypeDescription = "DRG Categories";
						strFormCaption = "Choose a DRG Category";
						strFilterText = "Enter a full or partial DRG Category or ? for all:";
						break;
					case CommonFormFunctions.ChooserDataType.ReferralTemplates:
						strDataTypeDescription = "Referral Templates";
						strFormCaption = "Choose a Referral Template";
						strFilterText = "Enter a full or partial Referral Template Name or ? for all:";
						break;
					// The letter list is one fixed row, so filtering and paging are switched off;
					// txtFilter_KeyPress checks txtFilter.Enabled for the same reason.
					case CommonFormFunctions.ChooserDataType.ReferralLetters:
						strDataTypeDescription = "Referral Letters";
						strFormCaption = "Choose a Referral Letter";
						strFilterText = "";
						this.txtFilter.Enabled = false;
						this.btnApply.Enabled = false;
						this.btnMore.Enabled = false;
						break;
					case CommonFormFunctions.ChooserDataType.Communities:
						strDataTypeDescription = "Communities";
						strFormCaption = "Choose a Community";
						strFilterText = "Enter a full or partial Community name or ? for all";
						break;
					default:
						throw(new Exception("Data type is invalid"));
				}
				this.lblDataType.Text = strDataTypeDescription;
				this.Text = strFormCaption;
				this.lblFilterText.Text = strFilterText;
				return true;
			}
			catch(Exception exception)
			{
				Utility.ShowError("frmChooser: ValidateDataType: " + exception.Message);
				return false;
			}
		}

		/// <summary>
		/// Replaces the list with one page for DataType. Each library-backed branch builds its
		/// arguments from strFilter, intMaxRows and strMore, clears strMore, and calls the library
		/// with the session. An empty result shows one placeholder row keyed "-1" and disables the
		/// list; otherwise each record becomes a row, except a "..MORE" marker, which only supplies
		/// the next strMore.
		/// </summary>
		private void LoadLV()
		{
			ListViewItem x = null;
			try
			{
				// Clears only the items; the columns built by InitLV stay.
				this.lvChooser.Items.Clear();
				switch(this.DataType)
				{
					case CommonFormFunctions.ChooserDataType.Providers:
						DATA.DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Call_Parameters GTArgs = new DATA.DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Call_Parameters();
						GTArgs.GP_0_strFilter = strFilter;
						GTArgs.GP_1_intMaxRecordsToReturn = intMaxRows;
						GTArgs.GP_2_strMore = strMore;
						GTArgs.GP_3_strParam = "";
						// Cleared after being copied into the arguments, so a page with no marker
						// row ends paging.
						strMore = "";
						DATA.DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Return_Fields[] GT;
						GT = this.ProvLib.GETPROVIDERS(ref this.xSession,GTArgs);
						// An empty array has an upper bound of -1, so either test means nothing
						// came back.
						if(GT == null || GT.GetUpperBound(0) < 0)
						{
							x = this.lvChooser.Items.Add("-1");
							x.SubItems.Add("No Providers Found");
							// A disabled list lets nothing be selected, so the placeholder can't
							// reach SelectedItems; the next load that returns rows enables it
							// again.
							this.lvChooser.Enabled = false;
							return;
						}
						this.lvChooser.Enabled = true;
						for (int i=0; i<=GT.GetUpperBound(0) ; i++)
						{
							// Labels shorter than six characters can't hold the six-character
							// marker, so they are added at once and never reach Substring(0,6).
							// Example: "..More" upper-cases to "..MORE", so its key goes to
							// strMore and no row is added; "Lee" takes this first branch.
							if (GT[i].strProviderName.Length < 6)
							{
								x = this.lvChooser.Items.Add(GT[i].strProvIEN);
								x.SubItems.Add(GT[i].strProviderName);
								x.SubItems.Add(GT[i].strProvIEN);
							}
							else if((GT[i].strProviderName.Length >= 6) && (GT[i].strProviderName.ToUpper().Substring(0,6) == "..MORE"))
								strMore = GT[i].strProvIEN;
							else
							{							
								x = this.lvChooser.Items.Add(GT[i].strProvIEN);
								x.SubItems.Add(GT[i].strProviderName);
								x.SubItems.Add(GT[i].strProvIEN);
							}
						}
						break;
					case CommonFormFunctions.ChooserDataType.Facilities:
						DATA.DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Call_Parameters FGArgs = new DATA.DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Call_Parameters();
						FGArgs.GL_0_strFilter = strFilter;
						FGArgs.GL_1_intMaxRecordsToReturn = intMaxRows;
						FGArgs.GL_2_strMore = strMore;
						FGArgs.GL_3_strParam = "";
						DATA.DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Return_Fields[] FG = null;
						strMore = "";
						FG = this.FacLib.GETLOCATIONS(ref this.xSession,FGArgs);
						if(FG == null || FG.GetUpperBound(0) < 0)
						{
							x = this.lvChooser.Items.Add("-1");
							x.SubItems.Add("No Facilities Found");
							this.lvChooser.Enabled = false;
							return;
						}
						this.lvChooser.Enabled = true;
						for (int i=0; i<=FG.GetUpperBound(0) ; i++)
						{
							if (FG[i].strFacilityName.Length < 6)
							{
								x = this.lvChooser.Items.Add(FG[i].strFacilityIEN);
								x.SubItems.Add(FG[i].strFacilityName);
								x.SubItems.Add(FG[i].strFacilityIEN);
							}
							else if((FG[i].strFacilityName.Length >= 6) && (FG[i].strFacilityName.ToUpper().Substring(0,6) == "..MORE"))
								strMore = FG[i].strFacilityIEN;
							else
							{							
								x = this.lvChooser.Items.Add(FG[i].strFacilityIEN);
								x.SubItems.Add(FG[i].strFacilityName);
								x.SubItems.Add(FG[i].strFacilityIEN);
							}
						}
						break;
					case CommonFormFunctions.ChooserDataType.ICDDiagnosticCategories:
						DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters IGArgs = new DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters();
						IGArgs.GD_0_strFilter = strFilter;
						IGArgs.GD_1_intMaxRecordsToReturn = intMaxRows;
						IGArgs.GD_2_strMore = strMore;
						IGArgs.GD_3_strParam = "";
						DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[] IG = null;
						strMore = "";
						IG = this.ICDLib.GETDXLIST(ref this.xSession,IGArgs);
						if(IG == null || IG.GetUpperBound(0) < 0)
						{
							x = this.lvChooser.Items.Add("-1");
							x.SubItems.Add("No ICD Codes Found");
							this.lvChooser.Enabled = false;
							return;
						}
						this.lvChooser.Enabled = true;
						// ICD rows have four cells: key, code, description, key again. For the
						// marker row, the code text itself becomes strMore.
						for (int i=0; i<=IG.GetUpperBound(0) ; i++)
						{
							if (IG[i].strDXCode.Length < 6)
							{
								x = this.lvChooser.Items.Add(IG[i].strDXIEN);
								x.SubItems.Add(IG[i].strDXCode);
								x.SubItems.Add(IG[i].strDXDescription);
								x.SubItems.Add(IG[i].strDXIEN);
							}
							else if((IG[i].strDXCode.Length >= 6) && (IG[i].strDXCode.ToUpper().Substring(0,6) == "..MORE"))
								strMore = IG[i].strDXCode;
							else
							{							
								x = this.lvChooser.Items.Add(IG[i].strDXIEN);
								x.SubItems.Add(IG[i].strDXCode);
								x.SubItems.Add(IG[i].strDXDescription);
								x.SubItems.Add(IG[i].strDXIEN);
							}
						}
						break;
					case CommonFormFunctions.ChooserDataType.CPTProcedureCodes:
						DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters CGArgs = new DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters();
						CGArgs.GC_0_strFilter = strFilter;
						CGArgs.GC_1_intMaxRecordsToReturn = intMaxRows;
						CGArgs.GC_2_strMore = strMore;
						CGArgs.GC_3_strParam = "";
						DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[] CG = null;
						strMore = "";
						CG = this.CPTLib.GETCPTLIST(ref this.xSession,CGArgs);
						if(CG == null || CG.GetUpperBound(0) < 0)
						{
							x = this.lvChooser.Items.Add("-1");
							x.SubItems.Add("No Procedure Codes Found");
							this.lvChooser.Enabled = false;
							return;
						}
						this.lvChooser.Enabled = true;
						// The CPT marker is found in the code field, but the continuation value is
						// taken from the description field.
						for (int i=0; i<=CG.GetUpperBound(0) ; i++)
						{
							if (CG[i].strCPTCode.Length < 6)
							{
								x = this.lvChooser.Items.Add(CG[i].strCPTIEN);
								x.SubItems.Add(CG[i].strCPTCode);
								x.SubItems.Add(CG[i].strCPTDescription);
								x.SubItems.Add(CG[i].strCPTIEN);
							}
							else if((CG[i].strCPTCode.Length >= 6) && (CG[i].strCPTCode.ToUpper().Substring(0,6) == "..MORE"))
								strMore = CG[i].strCPTDescription;
							else
							{							
								x = this.lvChooser.Items.Add(CG[i].strCPTIEN);
								x.SubItems.Add(CG[i].strCPTCode);
								x.SubItems.Add(CG[i].strCPTDescription);
								x.SubItems.Add(CG[i].strCPTIEN);
							}
						}
						break;
					case CommonFormFunctions.ChooserDataType.DRG:
						DATA.DATA_DEFINITIONS.DRG.GETDRGLIST_Call_Parameters DRGArgs = new DATA.DATA_DEFINITIONS.DRG.GETDRGLIST_Call_Parameters();
						DRGArgs.DRGL_0_strFilter = strFilter;
						DRGArgs.DRGL_1_intMaxRecordsToReturn = intMaxRows;
						DRGArgs.DRGL_2_strMore = strMore;
						DRGArgs.DRGL_3_strParam = "";
						DATA.DATA_DEFINITIONS.DRG.GETDRGLIST_Return_Fields[] DRG = null;
						strMore = "";
						DRG = this.DRGLib.GETDRGLIST(ref this.xSession,DRGArgs);
						if(DRG == null || DRG.GetUpperBound(0) < 0)
						{
							x = this.lvChooser.Items.Add("-1");
							x.SubItems.Add("No DRG Categories Found");
							this.lvChooser.Enabled = false;
							return;
						}
						this.lvChooser.Enabled = true;
						// The DRG marker is found in the description, which is also the display
						// cell.
						for (int i=0; i<=DRG.GetUpperBound(0) ; i++)
						{
							if (DRG[i].strDRGDescription.Length < 6)
							{
								x = this.lvChooser.Items.Add(DRG[i].strDRGIEN);
								x.SubItems.Add(DRG[i].strDRGDescription);
								x.SubItems.Add(DRG[i].strDRGIEN);
							}
							else if((DRG[i].strDRGDescription.Length >= 6) && (DRG[i].strDRGDescription.ToUpper().Substring(0,6) == "..MORE"))
								strMore = DRG[i].strDRGIEN;
							else
							{							
								x = this.lvChooser.Items.Add(DRG[i].strDRGIEN);
								x.SubItems.Add(DRG[i].strDRGDescription);
								x.SubItems.Add(DRG[i].strDRGIEN);
							}
						}
						break;
					case CommonFormFunctions.ChooserDataType.ReferralTemplates:
						DATA.DATA_DEFINITIONS.REFERRAL_TEMPLATE.GETTEMPLATELIST_Call_Parameters RTArgs = new DATA.DATA_DEFINITIONS.REFERRAL_TEMPLATE.GETTEMPLATELIST_Call_Parameters();
						RTArgs.GTL_0_strFilter = strFilter;
						RTArgs.GTL_1_intMaxRecordsToReturn = intMaxRows;
						RTArgs.GTL_2_strMore = strMore;
						RTArgs.GTL_3_strParam = "";
						DATA.DATA_DEFINITIONS.REFERRAL_TEMPLATE.GETTEMPLATELIST_Return_Fields[] RT = null;
						strMore = "";
						RT = this.TemplateLib.GETTEMPLATELIST(ref this.xSession,RTArgs);
						if(RT == null || RT.GetUpperBound(0) < 0)
						{
							x = this.lvChooser.Items.Add("-1");
							x.SubItems.Add("No Referral Templates Found");
							this.lvChooser.Enabled = false;
							return;
						}
						this.lvChooser.Enabled = true;
						// The template marker is found in the description, and the template key
						// becomes strMore.
						for (int i=0; i<=RT.GetUpperBound(0) ; i++)
						{
							if (RT[i].strReferralTemplateDescription.Length < 6)
							{
								x = this.lvChooser.Items.Add(RT[i].strReferralTemplateIEN);
								x.SubItems.Add(RT[i].strReferralTemplateDescription);
								x.SubItems.Add(RT[i].strReferralTemplateIEN);
							}
							else if((RT[i].strReferralTemplateDescription.Length >= 6) && (RT[i].strReferralTemplateDescription.ToUpper().Substring(0,6) == "..MORE"))
								strMore = RT[i].strReferralTemplateIEN;
							else
							{							
								x = this.lvChooser.Items.Add(RT[i].strReferralTemplateIEN);
								x.SubItems.Add(RT[i].strReferralTemplateDescription);
								x.SubItems.Add(RT[i].strReferralTemplateIEN);
							}
						}
						break;
					case CommonFormFunctions.ChooserDataType.ReferralLetters:
						// Not fetched from a library: one fixed row with key "1". btnOK_Click
						// returns this title text as the value.
						x = this.lvChooser.Items.Add("1");
						x.SubItems.Add("STANDARD GARRALIN REFERRAL LETTER");
						break;
					case CommonFormFunctions.ChooserDataType.Communities:
						DATA.DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Call_Parameters DRCArgs = new DATA.DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Call_Parameters();
						DRCArgs.GC_00_strFilter = strFilter;
						DRCArgs.GC_01_intMaxRecordsToReturn = intMaxRows;
						DRCArgs.GC_02_strMore = strMore;
						DRCArgs.GC_03_strParam = "";
						strMore = "";
						DATA.DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Return_Fields[] DRC;
						DRC = this.CommLib.GETCOMMUNITIES(ref this.xSession,DRCArgs);
						if(DRC == null || DRC.GetUpperBound(0) < 0)
						{
							x = this.lvChooser.Items.Add("-1");
							x.SubItems.Add("No Communities Found");
							this.lvChooser.Enabled = false;
							return;
						}
						this.lvChooser.Enabled = true;
						// Community rows hold key, name and state, so btnOK_Click returns the name
						// from SubItems[1].
						for (int i=0; i<=DRC.GetUpperBound(0) ; i++)
						{
							if (DRC[i].GC_01_strCommunityName.Length < 6)
							{
								x = this.lvChooser.Items.Add(DRC[i].GC_00_strCommunityIEN);
								x.SubItems.Add(DRC[i].GC_01_strCommunityName);
								x.SubItems.Add(DRC[i].GC_02_strCommunityState);
							}
							else if((DRC[i].GC_01_strCommunityName.Length >= 6) && (DRC[i].GC_01_strCommunityName.ToUpper().Substring(0,6) == "..MORE"))
								strMore = DRC[i].GC_00_strCommunityIEN;
							else
							{							
								x = this.lvChooser.Items.Add(DRC[i].GC_00_strCommunityIEN);
								x.SubItems.Add(DRC[i].GC_01_strCommunityName);
								x.SubItems.Add(DRC[i].GC_02_strCommunityState);
							}
						}
						break;
					default:
						throw(new Exception("Invalid data type"));
				}
				// Repaints after the rows change; the placeholder branches return before this
				// point.
				this.lvChooser.Refresh();
			}
			catch(Exception exception)
			{
				// An exception, for example a null label in a returned record when .Length is
				// read, is shown here; rows added before it stay in the list.
				Utility.ShowError ("frmChooser: LoadLV: " + exception.Message);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Cleared so the caller finds an empty result after Cancel.
				this.SelectedItems.Clear();
				Close();
			}
			catch (Exception exception)
			{
				Utility.ShowError ("frmChooser: btnCancel_Click: " + exception.Message);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With nothing selected, a warning is shown and the form stays open.
				if(this.lvChooser.SelectedItems.Count <= 0)
				{
					MessageBox.Show("Nothing has been selected.",
						"No selections",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return;
				}
				// Compares the first selected row's second cell with "..MORE" in any case. On a
				// match btnMore_Click reloads the list first, so the loop below reads the
				// selection of the reloaded list.
				if(this.lvChooser.SelectedItems[0].SubItems[1].Text.ToUpper() == "..MORE")
					btnMore_Click(this,new System.EventArgs());
				// Adds each selected row: the key is the item's Text and the value is the display
				// cell chosen by DataType.
				for(int i = 0;i<=this.lvChooser.SelectedItems.Count-1;i++)
				{
					switch(this.DataType)
					{
						case CommonFormFunctions.ChooserDataType.Providers:
						case CommonFormFunctions.ChooserDataType.Facilities:
						case CommonFormFunctions.ChooserDataType.DRG:
						case CommonFormFunctions.ChooserDataType.ReferralTemplates:
						case CommonFormFunctions.ChooserDataType.ReferralLetters:
						case CommonFormFunctions.ChooserDataType.Communities:
							// Name-style kinds return the first visible cell, SubItems[1].
							SelectedItems.Add(this.lvChooser.SelectedItems[i].Text,
								this.lvChooser.SelectedItems[i].SubItems[1].Text);
							break;
						case CommonFormFunctions.ChooserDataType.ICDDiagnosticCategories:
						case CommonFormFunctions.ChooserDataType.CPTProcedureCodes:
							// ICD and CPT return the description at SubItems[2], not the code at
							// SubItems[1].
							SelectedItems.Add(this.lvChooser.SelectedItems[i].Text,
								this.lvChooser.SelectedItems[i].SubItems[2].Text);
							break;
						default:
							throw(new Exception("Invalid Data Type"));
					}
				}
				// Reached only if every Add succeeds. If one throws, the catch shows the error,
				// the form stays open, and entries already added remain.
				Close();
			}
			catch (Exception exception)
			{
				Utility.ShowError ("frmChooser: btnOK_Click: " + exception.Message);
			}
		}

		private void lvChooser_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				// A double-click on a row follows the same path as OK, including the
				// empty-selection warning.
				this.btnOK_Click(this,new System.EventArgs());
			}
			catch (Exception exception)
			{
				Utility.ShowError ("frmChooser: lvChooser_DoubleClick: " + exception.Message);
			}
		}

		private void btnMore_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Loads with the current strFilter and the strMore left by the last load. If that
				// page had no marker, strMore is empty and the first page is fetched again.
				this.LoadLV();
			}
			catch (Exception exception)
			{
				Utility.ShowError ("frmChooser: btnMore_Click: " + exception.Message);
			}
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Upper-cased before use, so the filter is always sent in capitals.
				txtFilter.Text = txtFilter.Text.ToUpper();
				this.txtFilter.Refresh();
				// "?" alone, after trimming, means no filter and is sent as an empty string.
				if(this.txtFilter.Text.Trim() == "?")
					this.strFilter = "";
				else
					this.strFilter = this.txtFilter.Text;
				// Reset so a new filter starts at its own first page and does not continue the
				// previous filter's paging.
				this.strMore = "";
				this.LoadLV();
			}
			catch (Exception exception)
			{
				Utility.ShowError ("frmChooser: btnApply_Click: " + exception.Message);
			}
		}

		private void txtFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				// Keys are ignored when filtering is switched off, as it is for referral letters.
				if(this.txtFilter.Enabled == false)
					return;
				// Character 13 is Enter, so pressing Enter in the box acts like Apply.
				if(e.KeyChar == 13)
					btnApply_Click(this,new System.EventArgs());

			}
			catch (Exception exception)
			{
				Utility.ShowError ("frmChooser: txtFilter_Keypress: " + exception.Message);
			}
		}

		/// <summary>
		/// The session is the caller's, so only this form's reference is dropped, whatever the
		/// value of disposing.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			if( this.xSession != null)
			{
				this.xSession = null;
			}
			// components is disposed only on an explicit dispose, the usual Windows Forms pattern.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates and places the controls, and wires the event handlers above; these hookups are
		/// the only link between the buttons and their handlers. HideSelection is false so selected
		/// rows stay highlighted when focus moves to OK. ControlBox is false, so OK and Cancel are
		/// the visible ways out of the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.lblFilterText = new System.Windows.Forms.Label();
			this.btnApply = new System.Windows.Forms.Button();
			this.lvChooser = new System.Windows.Forms.ListView();
			this.lblDataType = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnMore = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.txtFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtFilter.Location = new System.Drawing.Point(8, 72);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(368, 22);
			this.txtFilter.TabIndex = 0;
			this.txtFilter.KeyPress += new KeyPressEventHandler(txtFilter_KeyPress);
			this.lblFilterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFilterText.Location = new System.Drawing.Point(8, 56);
			this.lblFilterText.Name = "lblFilterText";
			this.lblFilterText.Size = new System.Drawing.Size(304, 16);
			this.lblFilterText.TabIndex = 1;
			this.lblFilterText.Text = "Filter Results or ? for all::";
			this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnApply.Location = new System.Drawing.Point(376, 72);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(64, 24);
			this.btnApply.TabIndex = 1;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			this.lvChooser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lvChooser.FullRowSelect = true;
			this.lvChooser.HideSelection = false;
			this.lvChooser.Location = new System.Drawing.Point(8, 104);
			this.lvChooser.Name = "lvChooser";
			this.lvChooser.Scrollable = false;
			this.lvChooser.Size = new System.Drawing.Size(432, 272);
			this.lvChooser.TabIndex = 2;
			this.lvChooser.UseCompatibleStateImageBehavior = false;
			this.lvChooser.View = System.Windows.Forms.View.Details;
			this.lvChooser.DoubleClick += new System.EventHandler(this.lvChooser_DoubleClick);

			this.lblDataType.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDataType.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblDataType.Location = new System.Drawing.Point(8, 8);
			this.lblDataType.Name = "lblDataType";
			this.lblDataType.Size = new System.Drawing.Size(432, 23);
			this.lblDataType.TabIndex = 4;
			this.lblDataType.Text = "DATA TYPE TEXT HERE";
			this.lblDataType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(208, 384);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(112, 32);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(328, 384);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(112, 32);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnMore.Location = new System.Drawing.Point(8, 384);
			this.btnMore.Name = "btnMore";
			this.btnMore.Size = new System.Drawing.Size(112, 32);
			this.btnMore.TabIndex = 3;
			this.btnMore.Text = "&More";
			this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, intMaxRows);
			this.ClientSize = new System.Drawing.Size(448, 422);
			this.ControlBox = false;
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
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chooser";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
