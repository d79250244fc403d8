/*
 * Gathers the shared constants for the active forms in one place: four option enums and a long set
 * of fixed English strings. The strings come in pairs: each TC_ constant is a short caption and
 * each TX_ constant is the matching sentence, such as TC_NO_ACTIVE_VISIT with TX_NO_ACTIVE_VISIT.
 * Some texts end in a space or colon so other text can be appended to them. Nothing here holds
 * state or needs calls in any order.
 */
using System;
using System.Windows;

namespace FENLEVEL.VC.ActiveForms
{
    /// <summary>
    /// Every member is a const field or a nested enum, so callers reach them through the type name
    /// and never need an instance.
    /// </summary>
    public class ModConst
	{
		private const string VB_Name = "ModConst";

		/// <summary>
		/// Unknown is set to -1 so it stays apart from the real kinds. Because an enum's default is
		/// 0, a new or uninitialised OptEventType field reads as Current, not Unknown.
		/// </summary>
		public enum OptEventType
		{
			Unknown = -1,
			Current = 0,
			Historical = 1,
			Refusal = 2
		}
		/// <summary>
		/// Only None is numbered, so the rest count up from it: Symptom is 1, Diagnosis 2,
		/// PatientRequest 3. Inserting a member before PatientRequest would shift its value.
		/// </summary>
		public enum OptCCCat
		{
			None = 0,
			Symptom,
			Diagnosis,
			PatientRequest
		}
		/// <summary>
		/// The numbers follow the order of the lines: AllProblems 0, ActiveOnly 1, InactiveOnly 2,
		/// PersonalHistory 3, FamilyHistory 4. Reordering the lines changes every cast or stored
		/// value.
		/// </summary>
		public enum OptProbCat
		{
			AllProblems = 0,
			ActiveOnly,
			InactiveOnly,
			PersonalHistory,
			FamilyHistory
		}
		/// <summary>
		/// All three values are written out, so moving the lines does not change TRNCODE from 2.
		/// </summary>
		public enum OptCodeType
		{
			CPTCODE = 0,
			ICDCODE = 1,
			TRNCODE = 2
		}

		//Title consts
		public const string TC_ADD_CAT = "Add Category?";
		/// <summary>
		/// C# copies public const strings into each assembly that uses them when it is compiled.
		/// After changing any wording here, rebuild the projects that use it, or they keep showing
		/// the old text.
		/// </summary>
		public const string TC_BAD_DATA = "Erroneous Data";
		public const string TC_BAD_DATE = "Invalid Date";
		public const string TC_BAD_DATE_DOB = "Invalid Before DOB";
		public const string TC_BAD_ENTRY = "Invalid Entry";
		public const string TC_BAD_HIST_DATE = "Invalid Historical Date";
		public const string TC_BAD_OBJ = "Objective Too Long";
		public const string TC_BAD_READING = "Invalid Reading";
		public const string TC_BAD_VALUE = "Invalid Value";
		public const string TC_CMNT_TOO_LONG = "Comment Too Long";
		public const string TC_CMNT_TOO_SHORT = "Comment Too Short";
		public const string TC_CNFM_CC_DEL = "Delete Chief Complaint?";
		public const string TC_CNFM_ENTS_DEL = "Delete Entries?";
		public const string TC_CNFM_ENT_DEL = "Delete Entry?";
		public const string TC_CNFM_HF_DEL = "Delete Health Factor?";
		/// <summary>
		/// Unlike its neighbours, this caption is a whole yes/no question rather than a short
		/// title.
		/// </summary>
		public const string TC_CNFM_RESET_FREQ = "Do you want to reset the frequency values to zero for all items in this pick list?";
		public const string TC_CPT_TOPIC_MISSING = "CPT or Topic Missing";
		public const string TC_ERR_PERMISSIONS = "Insufficient Permissions";
		public const string TC_ERR_SYSTEM = "System Error";
		public const string TC_NO_ACTIVE_VISIT = "Active Visit Not Selected";
		public const string TC_NO_DELETE = "Cannot Delete";
		public const string TC_NO_EXAM = "Exam not Selected";
		public const string TC_NO_FUTURE_DATE = "Invalid Future Date";
		public const string TC_NO_HF = "Health Factor not Selected";
		public const string TC_NO_ICD_TOPIC = "ICD or Topic Missing";
		public const string TC_NO_ITEM = "Item Not Selected";
		public const string TC_NO_LOC_DATE = "Location or Date Missing";
		public const string TC_NO_NARR = "Missing Narrative";
		public const string TC_NO_REC = "No Records";
		public const string TC_NO_REF_TYPE = "Refusal Type not Selected";
		public const string TC_NO_ROW = "Row Not Yet Selected";
		public const string TC_NO_SEARCH = "Nothing to Search";
		public const string TC_NO_SEARCH_TERM = "No Search Term";
		public const string TC_NO_SEL_TYPE = "Type Not Selected";
		public const string TC_NO_TOPIC = "No Topic Selected";
		public const string TC_NO_TYPE = "Type Missing";
		/// <summary>
		/// The trailing colon and space let a provider name be appended straight after it, giving
		/// "Primary Provider: " followed by the name.
		/// </summary>
		public const string TC_PRI_PRV = "Primary Provider: ";
		public const string TC_SEL_CAT = "Select Category";
		public const string TC_SEL_ENTRY = "Select Entry";
		public const string TC_SEL_ITEM = "Select Item";
		public const string TC_SEL_POV = "Select POV";
		public const string TC_SEL_PROC = "Select Procedure";
		public const string TC_SEL_PRV_CLN = "Select Provider or Clinic";
		public const string TC_SEL_TOPIC = "Select Topic";
		//Text consts
		public const string TX_BAD_DATE_DOB = "The date cannot be before the patient's birth date.";
		public const string TX_BAD_DATE_FUTURE = "The date cannot be in the future.";
		public const string TX_BAD_DATE_NOFUTURE = "The date must be in the past.";
		public const string TX_BAD_NARR_CHAR = "The first character of the narrative is invalid.";
		/// <summary>
		/// The 0–14 mm range and the "less than 15 mm" rule in TX_ERR_MAX_READING state the same
		/// limit, so if the limit changes, both strings need new text. These strings are text only
		/// and do no checking.
		/// </summary>
		public const string TX_BAD_READING = "The reading must be between 0 and 14 millimeters.";
		public const string TX_CMNT_TOO_SHORT = "Comment must be longer than 1 character.";
		/// <summary>
		/// TX_CNFM, TX_CNFM_DEL and TX_CNFM_LINK_DEL are sentence starts ending in a space, so the
		/// action or item name is appended to them. For example, TX_CNFM_DEL plus "visit?" gives
		/// "Are you sure you want to delete the visit?".
		/// </summary>
		public const string TX_CNFM = "Are you sure you want to ";
		public const string TX_CNFM_CC_DEL = "Are you sure you want to delete the chief complaint?";
		public const string TX_CNFM_DEL = "Are you sure you want to delete the ";
		public const string TX_CNFM_ENT_DEL = "Are you sure you want to delete the selected entry?";
		public const string TX_CNFM_HF_DEL = "Are you sure you wish to delete the health factor?";
		public const string TX_CNFM_LINK_DEL = "Are you sure you want to delete the link: ";
		public const string TX_CNFM_PROC_DEL = "Are you sure you want to delete the procedure entry?";
		public const string TX_CNFM_SELS_DEL = "Are you sure you want to delete the selected entries?";
		public const string TX_ERR_MAX_READING = "If the result is negative, the reading must be less than 15 mm.";
		public const string TX_ERR_PERMISSIONS = "Insufficient Permissions";
		public const string TX_NOTE_FREQ = "Note: the frequency values are either populated by a query or incremented when an item is added to a visit.";
		public const string TX_NO_ACTIVE_VISIT = "An active visit has not been selected.";
		public const string TX_NO_ADD_ITEM = "Cannot add the item because an active visit has not been selected.";
		public const string TX_NO_ADD_POV = "Cannot add the POV because an active visit has not been selected.";
		public const string TX_NO_ADD_PROC = "Cannot add the procedure because an active visit has not been selected.";
		public const string TX_NO_AST_KEY = "You do not have the necessary security permission to edit the asthma registry.";
		public const string TX_NO_CPT_TOPIC = "You must enter both an CPT procedure and topic.";
		public const string TX_NO_DATA_TYPE = "You must first select a data type from the above list.";
		public const string TX_NO_DEL_SEL = "You must first select an item to delete.";
		public const string TX_NO_EDU_LOC_DATE = "You must select a location and the date of the historical education event.";
		public const string TX_NO_EDU_SEL = "You must select an education topic.";
		public const string TX_NO_EXM_SEL = "You must select an exam.";
		public const string TX_NO_FUTURE_DATE = "Future dates are not allowed.";
		public const string TX_NO_HF_SEL = "You must first select the health factor that you wish to add for this patient.";
		public const string TX_NO_ICD_TOPIC = "You must enter both an ICD diagnosis and topic.";
		public const string TX_NO_MATCHES = "Search found no matches.";
		public const string TX_NO_NUMERIC = "Entry must be numeric.";
		public const string TX_NO_PL_EDIT = "You do not have edit access to any categories. Do you wish to add a new category?";
		public const string TX_NO_PL_KEY = "You do not have the 'BGOZ CAC' security key, thus you cannot edit the pick lists.";
		public const string TX_NO_PL_QRY_CAT = "You must first select the category that you wish to be updated with the query results.";
		public const string TX_NO_PL_SEL_DEL = "You must first select the pick list entry that you wish to delete.";
		public const string TX_NO_PL_SEL_EXPORT = "You must first select the pick list entry that you wish to export.";
		public const string TX_NO_PL_SEL_RENAME = "You must first select the pick list entry that you wish to rename.";
		public const string TX_NO_PROC_NARR = "You must first enter the procedure narrative to add.";
		public const string TX_NO_PROC_SEL_DEL = "You must first select the procedure that you wish to delete from the current visit.";
		public const string TX_NO_QRY_PRV_CLN = "To run a query, you must first select either a provider or clinic.";
		public const string TX_NO_REF_SEL = "You must first click the checkbox for the refusal type that you wish to add for this patient.";
		public const string TX_NO_REF_SEL2 = "You must first select a refusal type from the above list.";
		public const string TX_NO_REF_SEL_ADD = "You must first select the refusal type that you wish to add for this patient.";
		public const string TX_NO_ROW_SEL = "You must first click on the row that you wish to select.";
		public const string TX_NO_SEARCH_TERM = "You must first enter a search term.";
		public const string TX_NO_SEARCH_TEXT = "You must first enter some text to be searched.";
		/// <summary>
		/// Ends with a colon so the error text of the failed query can follow it.
		/// </summary>
		public const string TX_PL_QRY_ABORT = "The data query has aborted with the following error:";
		public const string TX_SEL_TOPIC = "Select the education topic that you wish to add.";
		public const string TX_SEL_TOPIC_DSP = "Select the education topic that you wish to display.";
	}
}
