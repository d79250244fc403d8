/*
 * Shows a picker that lists records of one kind and returns the rows the user selects through
 * SelectedItems. The kinds are providers, facilities, ICD or CPT codes, DRG categories, referral
 * templates, referral letters or communities. The constructor stores the session, kind and
 * selection mode, then InitForm runs ValidDataType for the captions, InitLV for the columns and
 * LoadLV for the first page with an empty filter. LoadLV runs again when Apply sends a new filter,
 * and when More sends the paging cursor in strMore; a reply can set that cursor from a "..MORE"
 * marker row, which is never listed. Each row keeps its record key as hidden item text. OK or a
 * double click copies the key and display text of every selected row into SelectedItems and closes
 * the form, while Cancel empties it first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SELNONEX;
using GalvoZa.BEH;
using GalvoZa.BEH.DATA;
using GalvoZa.BEH.RCIS.DATA;
using IHSCMDAOLib;
using System.Collections.Specialized;
using Common = FENLEVEL.VC.Common;

namespace GalvoZa.BEH
{
	public class frmChooser : Form
	{
		/// <summary>
		/// Also used as the form's Name in InitializeComponent.
		/// </summary>
		private const string ModuleName = "frmChooser";

		#region Members

		public bool blCancelled = false;
		/// <summary>
		/// Filled only by btnOK_Click. The key is a row's hidden item text (the record IEN, or "1"
		/// for the referral letter). The value is the first visible column, or for ICD and CPT rows
		/// the description. btnCancel_Click clears it before closing.
		/// </summary>
		public HybridDictionary SelectedItems = new HybridDictionary();
		/// <summary>
		/// Copied into lvChooser.MultiSelect by InitLV; when false, at most one row reaches
		/// SelectedItems.
		/// </summary>
		private bool blMultiSelect = false;
		private string strFormCaption = null;
		/// <summary>
		/// Page size sent as the max-records parameter of every data call in LoadLV.
		/// InitializeComponent also uses it as the height of AutoScaleBaseSize, so changing it
		/// changes the form's scaling too.
		/// </summary>
		private const int intMaxRows = 13;
		private string strFilterText = null;
		private string strDataTypeDescription = null;
		/// <summary>
		/// Held for the form's life and passed by ref to every data call; Dispose drops the
		/// reference.
		/// </summary>
		private SELNONEX.ICSS_Session xSession = null;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.Label lblFilterText;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.ListView lvChooser;
		private System.Windows.Forms.Label lblDataType;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btnMore;
		/// <summary>
		/// Paging cursor. LoadLV sends it, clears it at once, and sets it again only when the reply
		/// holds a "..MORE" marker row. Empty means the call goes out without a cursor.
		/// </summary>
		private string strMore = "";
		/// <summary>
		/// Filter sent with every data call. btnApply_Click sets it to the upper-cased box text, or
		/// to empty when the box holds only "?".
		/// </summary>
		private string strFilter = "";
		/// <summary>
		/// Selects the branch in ValidDataType, InitLV, LoadLV and btnOK_Click; each of them throws
		/// on a kind they do not list.
		/// </summary>
		private MDAOFunctions.ChooserDataType DataType;
		/// <summary>
		/// One data object per kind. LoadLV calls only the one matching DataType, passing xSession
		/// by ref.
		/// </summary>
		private GalvoZa.BEH.DATA.PROVIDERS ProvLib = new GalvoZa.BEH.DATA.PROVIDERS();
		private GalvoZa.BEH.DATA.FACILITIES FacLib = new GalvoZa.BEH.DATA.FACILITIES();
		private GalvoZa.BEH.DATA.ICD_DIAGNOSES ICDLib =
			new GalvoZa.BEH.DATA.ICD_DIAGNOSES();
		private GalvoZa.BEH.DATA.CPT_PROCEDURES CPTLib =
			new GalvoZa.BEH.DATA.CPT_PROCEDURES();
		private GalvoZa.BEH.DATA.DRG DRGLib = new GalvoZa.BEH.DATA.DRG();
		private GalvoZa.BEH.RCIS.DATA.REFERRAL_TEMPLATES TemplateLib =
			new GalvoZa.BEH.RCIS.DATA.REFERRAL_TEMPLATES();
		private GalvoZa.BEH.DATA.COMMUNITIES CommLib =
			new GalvoZa.BEH.DATA.COMMUNITIES();

		#endregion

		#region Constructor

		/// <summary>
		/// The session is kept and passed by ref to each data call; it stays the caller's. The
		/// list is filled at once, so the first page shows with an empty filter.
		/// </summary>
		public frmChooser(ref SELNONEX.ICSS_Session InSession,
			MDAOFunctions.ChooserDataType DType, bool blAllowMultiSelect)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			try
			{
				// Only the reference is copied. Later data calls take the field by ref, so any
				// reassignment they make lands in xSession, not in the caller's variable.
				xSession = InSession;
				DataType = DType;
				blMultiSelect = blAllowMultiSelect;
				InitForm();
			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: frmChooser: " + exc.Message);
				Close();
			}
			finally {}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Order matters here. ValidDataType sets the captions and disables the filter controls for
		/// referral letters. InitLV must build the columns before LoadLV adds sub-items that line
		/// up with them.
		/// </summary>
		private void InitForm()
		{
			try
			{

				if (!ValidDataType())
				{
					this.Close();
				}

				InitLV();

				LoadLV();

			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: InitForm: " + exc.Message);
				this.Close();
			}
			finally {}
		}

		/// <summary>
		/// Rebuilds the columns for DataType. The first column, KeyField, has width 0, which hides
		/// the record key stored as item text. The visible columns follow in the order LoadLV adds
		/// sub-items, so SubItems[1] always fills the first visible column.
		/// </summary>
		private void InitLV()
		{
			try
			{
				if (blMultiSelect)
				{
					lvChooser.MultiSelect = true;
				}
				else
				{
					lvChooser.MultiSelect = false;
				}
				// Clear drops both columns and rows, so a second call does not stack columns.
				lvChooser.Clear();
				lvChooser.Columns.Add("KeyField", 0, HorizontalAlignment.Left);
				switch (DataType)
				{
					case MDAOFunctions.ChooserDataType.Providers:
						#region Providers
						lvChooser.Columns.Add("Provider Name", 400, HorizontalAlignment.Left);
						lvChooser.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.CPTProcedureCodes:
						#region Procedures
						lvChooser.Columns.Add("CPT Code", 80, HorizontalAlignment.Left);
						lvChooser.Columns.Add("Description", 300, HorizontalAlignment.Left);
						lvChooser.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.Facilities:
						#region Facilities
						lvChooser.Columns.Add("Facility Name", 400, HorizontalAlignment.Left);
						lvChooser.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ICDDiagnosticCategories:
						#region Diagnoses
						lvChooser.Columns.Add("DX Code", 80, HorizontalAlignment.Left);
						lvChooser.Columns.Add("Description", 300, HorizontalAlignment.Left);
						lvChooser.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.DRG:
						#region DRG
						lvChooser.Columns.Add("DRG", 200, HorizontalAlignment.Left);
						lvChooser.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ReferralTemplates:
						#region RefTemplates
						lvChooser.Columns.Add("Referral Template Name", 200, HorizontalAlignment.Left);
						lvChooser.Columns.Add("IEN", 50, HorizontalAlignment.Left);
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ReferralLetters:
						#region RefLetters
						// Referral letters get a title column but no IEN column; LoadLV adds only
						// one sub-item for them.
						lvChooser.Columns.Add("Referral Letter Title", 500, HorizontalAlignment.Left);
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.Communities:
						#region Communities
						// Communities show the state, not an IEN, in the last column.
						lvChooser.Columns.Add("Community", 150, HorizontalAlignment.Left);
						lvChooser.Columns.Add("State", 50, HorizontalAlignment.Left);
						#endregion
						break;
					default:
						throw new System.Exception("Data type is invalid");
				}
			}
			catch (System.Exception exc)
			{
				// Unlike ValidDataType, this reports the error and returns nothing, so InitForm
				// still goes on to LoadLV.
				Common.Utility.ShowError("frmChooser: InitLV: " + exc.Message);
			}
			finally {}
		}

		/// <summary>
		/// Sets the heading label, window caption and filter prompt for DataType. It returns true
		/// on a listed kind, and shows the error and returns false on any other.
		/// </summary>
		private bool ValidDataType()
		{
			try
			{
				// Cleared first, so an unknown kind leaves blank captions in place of the
				// designer's placeholder text.
				lblDataType.Text = "";
				this.Text = "";
				lblFilterText.Text = "";
				switch (DataType)
				{
					case MDAOFunctions.ChooserDataType.Providers:
						#region PROVIDERS
						strDataTypeDescription = "Providers";
						strFormCaption = "Choose Providers";
						strFilterText = "Enter a full or partial provider last name or ? for all:";
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.CPTProcedureCodes:
						#region PROCEDURES
						strDataTypeDescription = "CPT Procedure Categories";
						strFormCaption = "Choose CPT Categories";
						strFilterText = "Enter a full or partial CPT Code or ? for all:";
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.Facilities:
						#region FACILITIES
						strDataTypeDescription = "Facilities";
						strFormCaption = "Choose Facilities";
						strFilterText = "Enter a full or Facility Name or ? for all:";
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ICDDiagnosticCategories:
						#region DIAGNOSES
						strDataTypeDescription = "ICD Diagnostic Categories";
						strFormCaption = "Choose ICD Categories";
						strFilterText = "Enter a full or partial ICD Code or ? for all:";
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.DRG:
						#region DRG
						strDataTypeDescription = "DRG Categories";
						strFormCaption = "Choose a DRG Category";
						strFilterText = "Enter a full or partial DRG Category or ? for all:";
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ReferralTemplates:
						#region REFERRAL TEMPLATES
						strDataTypeDescription = "Referral Templates";
						strFormCaption = "Choose a Referral Template";
						strFilterText = "Enter a full or partial Referral Template Name or ? for all:";
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ReferralLetters:
						#region REFERRAL LETTERS
						strDataTypeDescription = "Referral Letters";
						strFormCaption = "Choose a Referral Letter";
						strFilterText = "";
						//Not used for this data type
						txtFilter.Enabled = false;
						// LoadLV lists referral letters as one fixed row with no data call, so
						// filtering and paging have nothing to act on. txtFilter_KeyPress also
						// checks Enabled before handling Enter.
						btnApply.Enabled = false;
						btnMore.Enabled = false;
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.Communities:
						#region COMMUNITIES
						strDataTypeDescription = "Communities";
						strFormCaption = "Choose a Community";
						strFilterText = "Enter a full or partial Community name or ? for all";
						#endregion
						break;
					default:
						throw new System.Exception("Data type is invalid");
				}
				// Applied only after the switch finds the kind; on the throw these stay blank.
				lblDataType.Text = strDataTypeDescription;
				this.Text = strFormCaption;
				lblFilterText.Text = strFilterText;
				return true;
			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: ValidDataType: " + exc.Message);
				return false;
			}
			finally {}
		}

		/// <summary>
		/// Fetches one page for DataType and replaces the list with it. Each branch sends
		/// strFilter, intMaxRows and the cursor, then lists every returned row except a "..MORE"
		/// marker, whose key becomes the next cursor. Example: a reply of rows A and B plus a row
		/// named "..More" with key 57 lists A and B and sets strMore to "57". The next More click
		/// sends "57" and clears it again.
		/// </summary>
		private void LoadLV()
		{
			ListViewItem lvi = null;
			try
			{
				// Each call replaces the rows, so a selection made on an earlier page is lost when
				// Apply or More reloads.
				lvChooser.Items.Clear();
				switch (DataType)
				{
					case MDAOFunctions.ChooserDataType.Providers:
						#region PROVIDERS
					{
						DATA.DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Call_Parameters cParm =
							new DATA.DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Call_Parameters();
						// Every kind sends the same four inputs: the current filter, the page size
						// of 13, the cursor and an empty extra parameter.
						cParm.GP_0_strFilter = strFilter;
						cParm.GP_1_intMaxRecordsToReturn = intMaxRows;
						cParm.GP_2_strMore = strMore;
						cParm.GP_3_strParam = "";
						// Cleared before the call, so a reply without a marker, or a call that
						// throws, leaves no cursor for More.
						strMore = "";
						DATA.DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Return_Fields[] rParms =
							ProvLib.GETPROVIDERS(ref xSession, cParm);
						// An empty array has an upper bound of -1. A null or empty reply shows one
						// placeholder row keyed "-1" and disables the list, so the placeholder
						// cannot be selected or double-clicked into SelectedItems.
						if (rParms == null || rParms.GetUpperBound(0) < 0)
						{
							lvi = lvChooser.Items.Add("-1");
							lvi.SubItems.Add("No Providers Found");
							lvChooser.Enabled = false;
						}
						else
						{
							// Re-enabled because a previous empty reply may have disabled the
							// list.
							lvChooser.Enabled = true;
							for (int lngCount = 0; lngCount <= rParms.GetUpperBound(0); lngCount++)
							{
								// A name shorter than 6 characters cannot hold the 6-character
								// marker, and Substring(0, 6) would throw on it, so such rows are
								// listed directly. Example: "LEE" has length 3 and is added
								// without the marker test.
								if (rParms[lngCount].strProviderName.Length < 6)
								{
									lvi = lvChooser.Items.Add(rParms[lngCount].strProvIEN);
									lvi.SubItems.Add(rParms[lngCount].strProviderName);
									lvi.SubItems.Add(rParms[lngCount].strProvIEN);
								}
								else
								{
									// Upper-casing makes the test case-insensitive, so "..more"
									// and "..More Results" both match.
									if (rParms[lngCount].strProviderName.Length >= 6
										& rParms[lngCount].strProviderName.ToUpper().Substring(0, 6)
										== "..MORE")
									{
										// For providers the cursor is the marker row's IEN field,
										// and the marker itself is not listed.
										strMore = rParms[lngCount].strProvIEN;
									}
									else
									{
										lvi = lvChooser.Items.Add(rParms[lngCount].strProvIEN);
										lvi.SubItems.Add(rParms[lngCount].strProviderName);
										lvi.SubItems.Add(rParms[lngCount].strProvIEN);
									}
								}
							}
						}
					}
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.Facilities:
						#region FACILITIES
					{
						// Same flow as the provider branch, using the location call and facility
						// fields.
						DATA.DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Call_Parameters cParm =
							new DATA.DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Call_Parameters();
						cParm.GL_0_strFilter = strFilter;
						cParm.GL_1_intMaxRecordsToReturn = intMaxRows;
						cParm.GL_2_strMore = strMore;
						cParm.GL_3_strParam = "";
						strMore = "";
						DATA.DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Return_Fields[] rParms =
							FacLib.GETLOCATIONS(ref xSession, cParm);
						if (rParms == null || rParms.GetUpperBound(0) < 0)
						{
							lvi = lvChooser.Items.Add("-1");
							lvi.SubItems.Add("No Facilities Found");
							lvChooser.Enabled = false;
						}
						else
						{
							lvChooser.Enabled = true;
							for (int lngCount = 0; lngCount <= rParms.GetUpperBound(0); lngCount++)
							{
								if (rParms[lngCount].strFacilityName.Length < 6)
								{
									lvi = lvChooser.Items.Add(rParms[lngCount].strFacilityIEN);
									lvi.SubItems.Add(rParms[lngCount].strFacilityName);
									lvi.SubItems.Add(rParms[lngCount].strFacilityIEN);
								}
								else
								{
									if (rParms[lngCount].strFacilityName.Length >= 6
										& rParms[lngCount].strFacilityName.ToUpper().Substring(0, 6)
										== "..MORE")
									{
										strMore = rParms[lngCount].strFacilityIEN;
									}
									else
									{
										lvi = lvChooser.Items.Add(rParms[lngCount].strFacilityIEN);
										lvi.SubItems.Add(rParms[lngCount].strFacilityName);
										lvi.SubItems.Add(rParms[lngCount].strFacilityIEN);
									}
								}
							}
						}
					}
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ICDDiagnosticCategories:
						#region DIAGNOSES
					{
						DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters cParm =
							new DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters();
						cParm.GD_0_strFilter = strFilter;
						cParm.GD_1_intMaxRecordsToReturn = intMaxRows;
						cParm.GD_2_strMore = strMore;
						cParm.GD_3_strParam = "";
						strMore = "";
						DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[] rParms =
							ICDLib.GETDXLIST(ref xSession, cParm);
						if (rParms == null || rParms.GetUpperBound(0) < 0)
						{
							lvi = lvChooser.Items.Add("-1");
							lvi.SubItems.Add("No ICD Codes Found");
							lvChooser.Enabled = false;
						}
						else
						{
							lvChooser.Enabled = true;
							for (int lngCount = 0; lngCount <= rParms.GetUpperBound(0); lngCount++)
							{
								if (rParms[lngCount].strDXCode.Length < 6)
								{
									// Sub-items go code, description, IEN, matching the three
									// visible ICD columns built by InitLV.
									lvi = lvChooser.Items.Add(rParms[lngCount].strDXIEN);
									lvi.SubItems.Add(rParms[lngCount].strDXCode);
									lvi.SubItems.Add(rParms[lngCount].strDXDescription);
									lvi.SubItems.Add(rParms[lngCount].strDXIEN);
								}
								else
								{
									// Unlike the provider and facility branches, the marker is
									// looked for in the code field, not in a name.
									if (rParms[lngCount].strDXCode.Length >= 6
										& rParms[lngCount].strDXCode.ToUpper().Substring(0, 6) == "..MORE")
									{
										// For ICD rows the cursor is taken from the description
										// field of the marker row.
										strMore = rParms[lngCount].strDXDescription;
									}
									else
									{
										lvi = lvChooser.Items.Add(rParms[lngCount].strDXIEN);
										lvi.SubItems.Add(rParms[lngCount].strDXCode);
										lvi.SubItems.Add(rParms[lngCount].strDXDescription);
										lvi.SubItems.Add(rParms[lngCount].strDXIEN);
									}
								}
							}
						}
					}
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.CPTProcedureCodes:
						#region PROCEDURES
					{
						DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters cParm =
							new DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters();
						cParm.GC_0_strFilter = strFilter;
						cParm.GC_1_intMaxRecordsToReturn = intMaxRows;
						cParm.GC_2_strMore = strMore;
						cParm.GC_3_strParam = "";
						strMore = "";
						DATA.DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[] rParms =
							CPTLib.GETCPTLIST(ref xSession, cParm);
						if (rParms == null || rParms.GetUpperBound(0) < 0)
						{
							lvi = lvChooser.Items.Add("-1");
							lvi.SubItems.Add("No Procedure Codes Found");
							lvChooser.Enabled = false;
						}
						else
						{
							lvChooser.Enabled = true;
							for (int lngCount = 0; lngCount <= rParms.GetUpperBound(0); lngCount++)
							{
								if (rParms[lngCount].strCPTCode.Length < 6)
								{
									lvi = lvChooser.Items.Add(rParms[lngCount].strCPTIEN);
									lvi.SubItems.Add(rParms[lngCount].strCPTCode);
									lvi.SubItems.Add(rParms[lngCount].strCPTDescription);
									lvi.SubItems.Add(rParms[lngCount].strCPTIEN);
								}
								else
								{
									if (rParms[lngCount].strCPTCode.Length >= 6
										& rParms[lngCount].strCPTCode.ToUpper().Substring(0, 6) == "..MORE")
									{
										// CPT rows mirror ICD rows: the marker sits in the code
										// field and the cursor is read from the description.
										strMore = rParms[lngCount].strCPTDescription;
									}
									else
									{
										lvi = lvChooser.Items.Add(rParms[lngCount].strCPTIEN);
										lvi.SubItems.Add(rParms[lngCount].strCPTCode);
										lvi.SubItems.Add(rParms[lngCount].strCPTDescription);
										lvi.SubItems.Add(rParms[lngCount].strCPTIEN);
									}
								}
							}
						}
					}
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.DRG:
						#region DRG
					{
						DATA.DATA_DEFINITIONS.DRG.GETDRGLIST_Call_Parameters cParm =
							new DATA.DATA_DEFINITIONS.DRG.GETDRGLIST_Call_Parameters();
						cParm.DRGL_0_strFilter = strFilter;
						cParm.DRGL_1_intMaxRecordsToReturn = intMaxRows;
						cParm.DRGL_2_strMore = strMore;
						cParm.DRGL_3_strParam = "";
						strMore = "";
						DATA.DATA_DEFINITIONS.DRG.GETDRGLIST_Return_Fields[] rParms =
							DRGLib.GETDRGLIST(ref xSession, cParm);
						if (rParms == null || rParms.GetUpperBound(0) < 0)
						{
							lvi = lvChooser.Items.Add("-1");
							lvi.SubItems.Add("No DRG Categories Found");
							lvChooser.Enabled = false;
						}
						else
						{
							lvChooser.Enabled = true;
							for (int lngCount = 0; lngCount <= rParms.GetUpperBound(0); lngCount++)
							{
								// DRG rows test the description field for the marker and take the
								// cursor from the IEN field.
								if (rParms[lngCount].strDRGDescription.Length < 6)
								{
									lvi = lvChooser.Items.Add(rParms[lngCount].strDRGIEN);
									lvi.SubItems.Add(rParms[lngCount].strDRGDescription);
									lvi.SubItems.Add(rParms[lngCount].strDRGIEN);
								}
								else
								{
									if (rParms[lngCount].strDRGDescription.Length >= 6
										& rParms[lngCount].strDRGDescription.ToUpper().Substring(0, 6)
										== "..MORE")
									{
										strMore = rParms[lngCount].strDRGIEN;
									}
									else
									{
										lvi = lvChooser.Items.Add(rParms[lngCount].strDRGIEN);
										lvi.SubItems.Add(rParms[lngCount].strDRGDescription);
										lvi.SubItems.Add(rParms[lngCount].strDRGIEN);
									}
								}
							}
						}
					}
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ReferralTemplates:
						#region REFERRAL_TEMPLATES
					{
						DATA.DATA_DEFINITIONS.REFERRAL_TEMPLATE.GETTEMPLATELIST_Call_Parameters cParm =
							new DATA.DATA_DEFINITIONS.REFERRAL_TEMPLATE.GETTEMPLATELIST_Call_Parameters();
						cParm.GTL_0_strFilter = strFilter;
						cParm.GTL_1_intMaxRecordsToReturn = intMaxRows;
						cParm.GTL_2_strMore = strMore;
						cParm.GTL_3_strParam = "";
						strMore = "";
						DATA.DATA_DEFINITIONS.REFERRAL_TEMPLATE.GETTEMPLATELIST_Return_Fields[] rParms =
							TemplateLib.GETTEMPLATELIST(ref xSession, cParm);
						if (rParms == null || rParms.GetUpperBound(0) < 0)
						{
							lvi = lvChooser.Items.Add("-1");
							lvi.SubItems.Add("No Referral Templates Found");
							lvChooser.Enabled = false;
						}
						else
						{
							lvChooser.Enabled = true;
							for (int lngCount = 0; lngCount <= rParms.GetUpperBound(0); lngCount++)
							{
								// Referral templates follow the DRG pattern: the marker is tested
								// on the description and the cursor comes from the IEN.
								if (rParms[lngCount].strReferralTemplateDescription.Length < 6)
								{
									lvi = lvChooser.Items.Add(rParms[lngCount].strReferralTemplateIEN);
									lvi.SubItems.Add(rParms[lngCount].strReferralTemplateDescription);
									lvi.SubItems.Add(rParms[lngCount].strReferralTemplateIEN);
								}
								else
								{
									if (rParms[lngCount].strReferralTemplateDescription.Length >= 6
										& rParms[lngCount].strReferralTemplateDescription.ToUpper().Substring(0,
										6) == "..MORE")
									{
										strMore = rParms[lngCount].strReferralTemplateIEN;
									}
									else
									{
										lvi = lvChooser.Items.Add(rParms[lngCount].strReferralTemplateIEN);
										lvi.SubItems.Add(rParms[lngCount].strReferralTemplateDescription);
										lvi.SubItems.Add(rParms[lngCount].strReferralTemplateIEN);
									}
								}
							}
						}
					}
						#endregion
						break;
					case MDAOFunctions.ChooserDataType.ReferralLetters:
						#region REFERRAL LETTERS
						// Referral letters make no data call and list one fixed row keyed "1";
						// ValidDataType disables the filter and More controls for them.
						lvi = lvChooser.Items.Add("1");
						lvi.SubItems.Add("STANDARD GARRALIN REFERRAL LETTER");
						break;
						#endregion
					case MDAOFunctions.ChooserDataType.Communities:
						#region COMMUNITIES
					{
						DATA.DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Call_Parameters cParm =
							new DATA.DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Call_Parameters();
						cParm.GC_00_strFilter = strFilter;
						cParm.GC_01_intMaxRecordsToReturn = intMaxRows;
						cParm.GC_02_strMore = strMore;
						cParm.GC_03_strParam = "";
						strMore = "";
						DATA.DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Return_Fields[] rParms =
							CommLib.GETCOMMUNITIES(ref xSession, cParm);
						if (rParms == null || rParms.GetUpperBound(0) < 0)
						{
							lvi = lvChooser.Items.Add("-1");
							lvi.SubItems.Add("No Communities Found");
							lvChooser.Enabled = false;
						}
						else
						{
							lvChooser.Enabled = true;
							for (int lngCount = 0; lngCount <= rParms.GetUpperBound(0); lngCount++)
							{
								// The marker is tested on the community name, the cursor comes
								// from the IEN field, and the third sub-item is the state.
								if (rParms[lngCount].GC_01_strCommunityName.Length < 6)
								{
									lvi = lvChooser.Items.Add(rParms[lngCount].GC_00_strCommunityIEN);
									lvi.SubItems.Add(rParms[lngCount].GC_01_strCommunityName);
									lvi.SubItems.Add(rParms[lngCount].GC_02_strCommunityState);
								}
								else
								{
									if (rParms[lngCount].GC_01_strCommunityName.Length >= 6
										& rParms[lngCount].GC_01_strCommunityName.ToUpper().Substring(0, 6) ==
										"..MORE")
									{
										strMore = rParms[lngCount].GC_00_strCommunityIEN;
									}
									else
									{
										lvi = lvChooser.Items.Add(rParms[lngCount].GC_00_strCommunityIEN);
										lvi.SubItems.Add(rParms[lngCount].GC_01_strCommunityName);
										lvi.SubItems.Add(rParms[lngCount].GC_02_strCommunityState);
									}
								}
							}
						}
					}
						#endregion
						break;
					default:
						throw new System.Exception("Invalid data type");
				}
				// Runs only when a branch completes; after an exception the catch below reports it
				// instead.
				lvChooser.Refresh();
			}
			catch (System.Exception exc)
			{
				// Rows added before the failure stay listed, and the list keeps whatever Enabled
				// state was last set.
				Common.Utility.ShowError("frmChooser: LoadLV: " + exc.Message);
			}
			finally {}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Clearing before Close leaves SelectedItems empty on Cancel, even after an earlier OK
		/// attempt that failed part-way.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{

				SelectedItems.Clear();
				this.Close();

			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: btnCancel_Click: " + exc.Message);
			}
			finally {}
		}

		/// <summary>
		/// Copies every selected row into SelectedItems, then closes the form. With nothing
		/// selected it warns the user and the form stays open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!lvChooser.SelectedItems.Count.Equals(0))
				{
					if (lvChooser.SelectedItems[0].SubItems[1].Text.ToUpper() == "..MORE")
					{
						btnMore_Click(this, new EventArgs());
					}
					for (int lngCount = 0; lngCount <= lvChooser.SelectedItems.Count - 1; lngCount++)
					{
						switch (DataType)
						{
							case MDAOFunctions.ChooserDataType.ICDDiagnosticCategories:
							case MDAOFunctions.ChooserDataType.CPTProcedureCodes:
								// For ICD and CPT rows SubItems[1] is the code, so the description
								// at SubItems[2] is stored as the value.
								SelectedItems.Add(lvChooser.SelectedItems[lngCount].Text,
									lvChooser.SelectedItems[lngCount].SubItems[2].Text);
								break;
							case MDAOFunctions.ChooserDataType.Providers:
							case MDAOFunctions.ChooserDataType.Facilities:
							case MDAOFunctions.ChooserDataType.DRG:
							case MDAOFunctions.ChooserDataType.ReferralTemplates:
							case MDAOFunctions.ChooserDataType.ReferralLetters:
							case MDAOFunctions.ChooserDataType.Communities:
								// For these kinds SubItems[1] is the name, template, letter title
								// or community name shown in the first visible column.
								SelectedItems.Add(lvChooser.SelectedItems[lngCount].Text,
									lvChooser.SelectedItems[lngCount].SubItems[1].Text);
								break;
							// Data types that have no case above throw
							// here. The exception is caught below and the form stays open.
							default:
								throw new System.Exception("Invalid Data Type");
						}
					}
					// Reached only after every selected row was added. A repeated key makes
					// HybridDictionary.Add throw, and the catch then keeps the form open with the
					// keys added so far.
					Close();
				}
				else
				{
					MessageBox.Show("Nothing has been selected.", "No selections", MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}

			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: btnOK_Click: " + exc.Message);
			}
			finally {}
		}

		/// <summary>
		/// A double click goes through the same path as OK, including the warning when nothing is
		/// selected.
		/// </summary>
		private void lvChooser_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{

				this.btnOK_Click(this, new EventArgs());

			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: lvChooser_DoubleClick: " + exc.Message);
			}
			finally {}
		}

		/// <summary>
		/// Loads the next page with the current strFilter and cursor. With the cursor empty, the
		/// call gets the same inputs as the first page of that filter.
		/// </summary>
		private void btnMore_Click(object sender, System.EventArgs e)
		{
			try
			{

				this.LoadLV();

			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: btnMore_Click: " + exc.Message);
			}
			finally {}
		}

		/// <summary>
		/// Starts a fresh query from the filter box: the cursor is reset so the reply begins at the
		/// first page of the new filter.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			try
			{

				// The box itself is upper-cased, so the user sees the text that is sent. Example:
				// "smi" becomes "SMI".
				txtFilter.Text = txtFilter.Text.ToUpper();
				txtFilter.Refresh();
				// Only the trim is used for the "?" test. " ? " maps to an empty filter, but other
				// text is sent untrimmed.
				if (txtFilter.Text.Trim() == "?")
				{
					strFilter = "";
				}
				else
				{
					strFilter = txtFilter.Text;
				}
				strMore = "";
				LoadLV();

			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: btnApply_Click: " + exc.Message);
			}
			finally {}
		}

		private void txtFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{

				if (!txtFilter.Enabled)
				{
					return;
				}
				// Character 13 is Enter, so pressing it in the box acts like the Apply button.
				if (e.KeyChar == Convert.ToChar( 13 ))
				{
					btnApply_Click(this, new EventArgs());
				}

			}
			catch (System.Exception exc)
			{
				Common.Utility.ShowError("frmChooser: txtFilter_KeyPress: " + exc.Message);
			}
			finally {}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// The layout puts the heading at the top, then the filter prompt, box and Apply, then the
		/// list, with More, OK and Cancel along the bottom. The list has Scrollable set to false
		/// and no scroll bars, so rows beyond its 272-pixel height cannot be scrolled into view.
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
			// 
			// txtFilter
			// 
			this.txtFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F,
				System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.txtFilter.Location = new System.Drawing.Point(8, 72);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(368, 22);
			this.txtFilter.TabIndex = 0;
			this.txtFilter.KeyPress +=
				new System.Windows.Forms.KeyPressEventHandler(this.txtFilter_KeyPress);
			// 
			// lblFilterText
			// 
			this.lblFilterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F,
				System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.lblFilterText.Location = new System.Drawing.Point(8, 56);
			this.lblFilterText.Name = "lblFilterText";
			this.lblFilterText.Size = new System.Drawing.Size(304, 16);
			this.lblFilterText.TabIndex = 1;
			this.lblFilterText.Text = "Filter Results or ? for all::";
			// 
			// btnApply
			// 
			this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F,
				System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnApply.Location = new System.Drawing.Point(376, 72);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(64, 24);
			this.btnApply.TabIndex = 1;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lvChooser
			// 
			this.lvChooser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F,
				System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			// 
			// lblDataType
			// 
			this.lblDataType.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F,
				System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.lblDataType.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblDataType.Location = new System.Drawing.Point(8, 8);
			this.lblDataType.Name = "lblDataType";
			this.lblDataType.Size = new System.Drawing.Size(432, 23);
			this.lblDataType.TabIndex = 4;
			this.lblDataType.Text = "DATA TYPE TEXT HERE";
			this.lblDataType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F,
				System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnOK.Location = new System.Drawing.Point(208, 384);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(112, 32);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F,
				System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnCancel.Location = new System.Drawing.Point(328, 384);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(112, 32);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnMore
			// 
			this.btnMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F,
				System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnMore.Location = new System.Drawing.Point(8, 384);
			this.btnMore.Name = "btnMore";
			this.btnMore.Size = new System.Drawing.Size(112, 32);
			this.btnMore.TabIndex = 3;
			this.btnMore.Text = "&More";
			this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
			// 
			// frmChooser
			// 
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

		#endregion

		/// <summary>
		/// Drops this form's reference to the session before the base disposal. The session is
		/// the caller's, so it is not released here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (xSession != null)
			{
				xSession = null;
			}

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
	}
}
