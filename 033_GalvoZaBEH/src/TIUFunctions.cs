/*
 * Wraps the server calls used to create, sign, look up and open clinical notes (TIU documents) for
 * the behavioral-health screens, along with the lookups of note titles and clinics. Note creation
 * goes through CreateTIUNote, which checks the cosigner rule with CosignatureRequired and fails
 * unless the session's EXTNOTE event has subscribers. Call_VIM_EXTNOTE fires that same event with
 * a caret-delimited message. Lookups go either through RPC strings parsed on "^" and CRLF, or
 * through COM file objects that must be connected, opened and then released. The methods catch
 * their own exceptions, show them through the shared error display, and return a sentinel (false,
 * -1, null or an empty array) instead of throwing.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using GalvoZa.BEH;

namespace GalvoZa.BEH
{
	/// <summary>
	/// Holds no instance state beyond constants, so one instance can serve any number of calls;
	/// everything a call needs comes in through its arguments or a session it creates.
	/// </summary>
	public class TIUFunctions
	{
	
		private const string ModuleName = "TIUFunctions";

		/// <summary>
		/// Highest index of the EXTNOTE message array, so the message has 19 slots (0 through 18)
		/// joined by 18 delimiters.
		/// </summary>
		private const int MaxMCMessageArray = 18;
		private const int MCMessage_EditFlag = 0;
		private const int MCMessage_NoteIEN = 1;
		private const int MCMessage_NoteTitle = 2;
		/// <summary>
		/// The popup flag uses the last slot, so if MaxMCMessageArray shrinks below 18 this index
		/// falls outside the array.
		/// </summary>
		private const int MCMessage_Popup = 18;
		/// <summary>
		/// All three delimiters are "^", but each has its own role: the EXTNOTE message separator,
		/// the piece separator for RPC return codes, and the field separator inside a returned
		/// record.
		/// </summary>
		private const string MessageDelimiter = "^";
		private const string MComDelim = "^";
		private const string MDataDelim = "^";
		private const string SubDelim = "~";
		/// <summary>
		/// Record separator for multi-row RPC results parsed in GetTIUDocumentInfo.
		/// </summary>
		private const string CRLF = "\r\n";
		/// <summary>
		/// Number of "^"-separated fields every row from "AMHBH TIU IEN" must have (IEN, title,
		/// date); any other count aborts the whole parse.
		/// </summary>
		private const int RPCFieldsReturned = 3;
		/// <summary>
		/// Count of name/value pairs that CreateTIUNote always sends; the optional clinic pair adds
		/// one, so adding another fixed pair there requires raising this value.
		/// </summary>
		private const int BaseTiuParameters = 5;

		/// <summary>
		/// Selects the file/field pair in TIUNoteExists and GetTIUDocumentInfo and the title
		/// parameter name in GetTIUTitles; a new member needs a case in all three switches, or
		/// those methods hit their default and throw.
		/// </summary>
		public enum TIU_Note_Titles_ParameterField_Enum : int
		{
			MHSSRecord1108,
			MHSSGroup17,
			MHSSIntake09,
			MHSSPatientTreatmentPlans21
		}

		public enum TIUHeaderControlMode : int
		{
			ADD,
			VIEW
		}

		public enum TIUNoteTitleTypes : int
		{
			BehavioralHealth
		}

		/// <summary>
		/// Input bundle for CreateTIUNote and Call_VIM_EXTNOTE; since it is a struct it is copied
		/// on each call, so changes a method makes to it (such as clearing CosignerIEN) never reach
		/// the caller.
		/// </summary>
		public struct TIU_Parms_Structure
		{
			public string AuthorIEN;
			public string CosignerIEN;
			public string ClinicIEN;
			public DateTime DischargeDate;
			public bool EditFlag;
			public string HospitalLocationIEN;
			public bool NoASF;
			public string NoteTitleIEN;
			public string NoteTitleText;
			public int NumberOfAssociatedImages;
			public string PatientIEN;
			public bool Popup;
			public string SignatureStatus;
			public bool SuppressCommitt;
			public string TemplateIEN;
			public string TemplateRPCName;
			/// <summary>
			/// Note body lines; null or empty means the note is created with no TEXT entries.
			/// </summary>
			public string[] TextLines;
			public string TIUIEN;
			public string VariablePointerToRequest;
			/// <summary>
			/// Left at its default of DateTime.MinValue, this counts as "not passed", and
			/// CreateTIUNote rejects it.
			/// </summary>
			public DateTime VisitDateTime;
			public string VisitIEN;
			public string VSTRLocation;
			public DateTime VSTRDateTime;
			public string VSTRServiceCategory;
		}	// TIU_Parms_Structure

		/// <summary>
		/// One row of the result from GetTIUDocumentInfo.
		/// </summary>
		public struct TIU_Document_Info_Structure
		{	
			public string TIUDocumentIEN;
			public string TIUDocumentTitle;
			public DateTime TIUDocumentDateTime;
		}	// TIU_Document_Info_Structure

		public TIUFunctions()
		{
			try
			{

			}
			catch (Exception Excep)
			{
				MessageBox.Show("Error in the TIUFunctions constructor: " + Excep.Message);
			}
			finally
			{

			}
		}	// TIUFunctions

		/// <summary>
		/// Builds a 19-slot caret-delimited message and fires it as the local EXTNOTE event on the
		/// current session. Only slots 0 (edit flag), 1 (note IEN), 2 (title text) and 18 (popup
		/// flag) get values and the rest stay empty. Returns true once the event has been fired
		/// without an exception; that does not show whether any subscriber acted on it.
		/// </summary>
		public bool Call_VIM_EXTNOTE(TIUFunctions.TIU_Parms_Structure InParms)
		{
			CIA_VIM.VIMClass VIMObj = null;
			FENLEVEL.VC.Common.MFunctions.MumpsParameterArray_Structure ParameterList;
			ParameterList = new FENLEVEL.VC.Common.MFunctions.MumpsParameterArray_Structure();
			SELNONEX.CSS_Session Session = null;
			string[] MessageFromMC = new string[MaxMCMessageArray + 1];
			string StringToMc = null;
			int i;

			try
			{
				// Uses the session from a freshly created server object; a missing session or a
				// non-positive SessionID is treated as not initialized.
				Session = new SELNONEX.CSS_ServerClass().Session;
				if (Session == null || Session.SessionID <= 0)
				{
					throw new Exception("The Session context object did not initialize correctly");
				}

				VIMObj = new CIA_VIM.VIMClass();

				//	First clear all array elements
				for (i = 0; i <= MaxMCMessageArray; i++)
				{
					MessageFromMC[i] = "";
				}	// for (i)

				//	Set Edit Flag (Edit Even in Final)
				if (InParms.EditFlag)
				{
					// Booleans travel as "1" and "0" text in the message.
					MessageFromMC[MCMessage_EditFlag] = "1";
				}
				else
				{
					MessageFromMC[MCMessage_EditFlag] = "0";
				}

				//	Set note IEN
				MessageFromMC[MCMessage_NoteIEN] = InParms.TIUIEN;
				//	Set note text
				MessageFromMC[MCMessage_NoteTitle] = InParms.NoteTitleText;
				if (InParms.Popup)
				{
					MessageFromMC[MCMessage_Popup] = "1";
				}
				else
				{
					MessageFromMC[MCMessage_Popup] = "0";
				}

				//	Build delimited string to send to VIM (MC)
				StringToMc = "";
				// Appends a delimiter after every slot except the last. Example: EditFlag true,
				// TIUIEN "123", title "X", Popup false gives "1^123^X", then sixteen carets, then
				// "0".
				for (i = 0; i <= MaxMCMessageArray; i++)
				{
					StringToMc = StringToMc + MessageFromMC[i];
					if (i < MaxMCMessageArray)
					{
						StringToMc = StringToMc + MessageDelimiter;
					}
				}	// for (i)

				//	Raise EXTNOTE
				Session.EventFireLocal("EXTNOTE", StringToMc);
				return true;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: Call_VIM_EXTNOTE: " + Excep.Message);
				return false;
			}
			finally
			{
				if (Session != null)
				{
					// Releases the COM references whether or not the event fired; the IsComObject
					// check skips the release for a non-COM instance.
					if (Marshal.IsComObject(Session)) Marshal.ReleaseComObject(Session);
					Session = null;
				}	// if (Session ...

				if (VIMObj != null)
				{
					if (Marshal.IsComObject(VIMObj)) Marshal.ReleaseComObject(VIMObj);
					VIMObj = null;
				}	// if (VIMObj ...
			}	// try
		}   // Call_VIM_EXTNOTE


		/// <summary>
		/// Calls "TIU SIGN RECORD" with the note IEN and the already encrypted signature code.
		/// Returns true only when piece 1 of the reply is "0". For a nonzero code, piece 2, if
		/// present, is shown in a warning box before returning false. The session is only read,
		/// despite being passed by ref.
		/// </summary>
		public bool SignTIUNote(ref SELNONEX.ICSS_Session xSession, string TIUIEN, string EncryptedSignatureCode)
		{
			string RawResults = null;
			string ReturnCode = null;
			string ReturnMessage = null;
			int PieceCount = -1;

			try
			{
				if (xSession == null || xSession.SessionID <= 0)
				{
					throw new Exception("Passed Session object is invalid");
				}

				//	Check the TIUIEN
				if (TIUIEN == null || TIUIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(TIUIEN))
				{
					throw new Exception("Passed TIU Note IEN is invalid");
				}
	
				//	Check the encrypted signature code
				if (EncryptedSignatureCode == null || EncryptedSignatureCode == "")
				{
					throw new Exception("Passed encrypted Electronic Signature Code is invalid");
				}

				//	Call TIU SIGN RECORD
				RawResults = FENLEVEL.VC.Common.Helper.CallRPCStr(xSession,"TIU SIGN RECORD",TIUIEN,EncryptedSignatureCode);
				// An empty reply means the RPC gave no result, which counts as a failure rather
				// than a refusal.
				if (RawResults == null || RawResults == "")
				{
					throw new Exception("Nothing returned from TIU SIGN RECORD");
				}

				//	Get piece count
				PieceCount = FENLEVEL.VC.Common.MFunctions.PieceCount(RawResults,MComDelim);
				// Counts "^" pieces so the code knows whether a message follows the return code.
				if (PieceCount <= 0)
				{
					throw new Exception("Piece count TIU SIGN RECORD return value is zero");
				}

				//	Get return message and message
				ReturnCode = FENLEVEL.VC.Common.MFunctions.Piece(RawResults,MComDelim,1);
				if (!FENLEVEL.VC.Common.Utility.IsNumeric(ReturnCode))
				{
					throw new Exception("Return code is not numeric!");
				}

				// The code is compared as text, so "00" is numeric but is still not treated as
				// success. Example: "0" returns true; "1^Bad code" shows "Bad code" and returns
				// false; "1" returns false without a box.
				if (ReturnCode == "0")
				{
					return true;
				}
				else
				{
					if (PieceCount < 2)
					{
						return false;
					}
					else
					{
						ReturnMessage = FENLEVEL.VC.Common.MFunctions.Piece(RawResults,MComDelim,2);
						MessageBox.Show(ReturnMessage,"Error signing TIU note",MessageBoxButtons.OK,MessageBoxIcon.Warning);
						return false;
					}
				}	// Else
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: SignTIUNote: " + Excep.Message);
				return false;
			}
			finally
			{

			}
		}	// SignTIUNote


		/// <summary>
		/// Reads one record of the file selected by TIUTitle, using a COM file object, and checks
		/// whether the pointer field for that title holds a numeric value. Returns false for an
		/// empty or non-numeric field, a failed open, no records, and also for any error after it
		/// is shown, so false alone does not tell a missing note from a failure.
		/// </summary>
		public bool TIUNoteExists(TIUFunctions.TIU_Note_Titles_ParameterField_Enum TIUTitle, string IEN)
		{
			string File = null;
			string Field = null;
			string ErrorString = null;
			IHSCMDAOLib.Server Server = null;
			IHSCMDAOLib.MFile MFile = null;

			try
			{
				if (IEN == null || IEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(IEN))
				{
					throw new Exception("Passed IEN is invalid");
				}

				// This title-to-file/field table is repeated in GetTIUDocumentInfo; the two must
				// stay identical or the existence check and the lookup will read different fields.
				switch (TIUTitle)
				{
					case TIU_Note_Titles_ParameterField_Enum.MHSSGroup17:
						File = "9002011.67";
						Field = ".17";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSIntake09:
						File = "9002011.07";
						Field = ".09";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSPatientTreatmentPlans21:
						File = "9002011.56";
						Field = ".21";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSRecord1108:
						File = "9002011";
						Field = "1108";
						break;

					default:
						throw new Exception("TIU Title Enum member not recognozed");
				}	// Switch
	
				// The server must be connected before it can create a file object; on failure its
				// LastError text goes into the exception.
				Server = new IHSCMDAOLib.Server();
				if (!Server.Connect())
				{
					ErrorString = Server.LastError;
					throw new Exception("Unable to connect to server: " + ErrorString);
				}	// if (!Server ...

				// The file object reads only the record given by IEN (Max 1) and exposes two
				// aliased fields: "IEN", and "TIUDocument", which is mapped to the chosen field
				// number.
				MFile = (IHSCMDAOLib.MFile)Server.CreateFileObject();
				MFile.File = File;
				MFile.IEN = IEN;
				MFile.Max = 1;
				MFile.set_Field("IEN","IEN");
				MFile.set_Field("TIUDocument", Field);
				// A file that fails to open is reported as "no note", not as an error.
				if (!MFile.OpenFile())
				{
					return false;
				}

				if (MFile.RecordCount <= 0)
				{
					return false;
				}

				//	There were records

				MFile.MoveFirst();
				// The field is read twice; the note counts as existing only when the value is
				// non-empty and numeric.
				if (MFile.get_Value("TIUDocument") != "" && FENLEVEL.VC.Common.Utility.IsNumeric(MFile.get_Value("TIUDocument")))
				{
					return true;
				}
				else
				{
					return false;
				}	// else
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: TIUNoteExists: " + Excep.Message);
				return false;
			}
			finally
			{
				// Both COM objects are released here, on every path, including early returns from
				// inside the try.
				if (Server != null)
				{
					if (Marshal.IsComObject(Server)) Marshal.ReleaseComObject(Server);
					Server = null;
				}	// if (Server ...

				if (MFile != null)
				{
					if (Marshal.IsComObject(MFile)) Marshal.ReleaseComObject(MFile);
					MFile = null;
				}	// if (MFile ...
			}	// try
		}	// TIUNoteExists


		/// <summary>
		/// Calls "AMHBH TIU IEN" with the file, record IEN and field for the chosen title, then
		/// turns each CRLF-separated row into an IEN, title and date. Returns an empty array, never
		/// null, when there is nothing to return and also when an error occurs.
		/// </summary>
		public TIUFunctions.TIU_Document_Info_Structure[] GetTIUDocumentInfo(TIUFunctions.TIU_Note_Titles_ParameterField_Enum TIUTitle,
			string IEN)
		{
			string File = null;
			string Field = null;
			string TmpString = null;

			SELNONEX.ICSS_Session Session = null;
			StringCollection Records = null;
			StringCollection Fields = null;
			TIUFunctions.TIU_Document_Info_Structure[] MyNotes = new TIUFunctions.TIU_Document_Info_Structure[0];
			string Quote = ASCIICodeToString(34);
			int At = -1;
			int Index;

			try
			{
				if (IEN == null || IEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(IEN))
				{
					throw new Exception("Passed IEN is invalid");
				}

				// Must match the switch in TIUNoteExists.
				switch (TIUTitle)
				{
					case TIU_Note_Titles_ParameterField_Enum.MHSSGroup17:
						File = "9002011.67";
						Field = ".17";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSIntake09:
						File = "9002011.07";
						Field = ".09";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSPatientTreatmentPlans21:
						File = "9002011.56";
						Field = ".21";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSRecord1108:
						File = "9002011";
						Field = "1108";
						break;

					default:
						throw new Exception("TIU Title Enum member not recognozed");
				}	// Switch

				//	Setup call to RPC
				Session = new SELNONEX.CSS_ServerClass().Session;
				// The session here is created internally rather than passed in, and it is released
				// in the finally block.
				TmpString = FENLEVEL.VC.Common.Helper.CallRPCStr(Session, "AMHBH TIU IEN", File, IEN, Field);
				// A reply of "0" is treated as "no documents", not as a row.
				if (TmpString == null || TmpString == "" || TmpString == "0")
				{
					return new TIU_Document_Info_Structure[0];
				}
				// Splits the reply into rows on CRLF; every row becomes one array element.
				Records = FENLEVEL.VC.Common.Utility.ParseData(TmpString,CRLF,SubDelim,true);

				//	Validate Records.Count
				if (Records.Count <= 0)
				{
					throw new Exception("No records returned from parser!");
				}

				//	There were records returned ...
				MyNotes = new TIU_Document_Info_Structure[Records.Count];
				// The result array is sized from the row count, so element Index always has a row
				// to fill it.
				for (Index = 0; Index <= Records.Count - 1; Index++)
				{
					//	Get the data for this row now
					Fields = FENLEVEL.VC.Common.Utility.ParseData(Records[Index],MDataDelim,SubDelim,true);	// Split into fields

					//	Validate field count
					if (Fields.Count != RPCFieldsReturned)
					{
						// A single malformed row aborts the whole parse; the catch then discards
						// the rows already built and returns an empty array.
						throw new Exception("Number of returned fields (" + Fields.Count.ToString() + ") does not match the number expected (" + RPCFieldsReturned.ToString() + "), unable to continue parsing");
					}

					//	There were the proper number of fields, continue ...
					MyNotes[Index].TIUDocumentIEN = FormatNumeric(Fields[0]);
					MyNotes[Index].TIUDocumentTitle = Fields[1].Trim();

					//	Split the date and time
					At = Fields[2].IndexOf("@");
					// Drops everything from "@" onward, so "DATE@TIME" keeps only DATE and the
					// stored DateTime falls at midnight. A field without "@" is converted as it
					// is.
					if (At >= 0)
					{
						Fields[2] = Fields[2].Substring(0,At);
					}
					// Convert.ToDateTime parses with the current culture, and an unparseable date
					// throws and empties the whole result.
					MyNotes[Index].TIUDocumentDateTime = Convert.ToDateTime(Fields[2]);
				}	// for (i)

				//	Return this result
				return MyNotes;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: GetTIUDocumentInfo: " + Excep.Message);
				// Partial results are never returned.
				return new TIU_Document_Info_Structure[0];
			}
			finally
			{
				if (Session != null)
				{
					if (Marshal.IsComObject(Session)) Marshal.ReleaseComObject(Session);
					Session = null;
				}
			}
		}	// GetTIUDocumentInfo


		/// <summary>
		/// Validates the required IENs and the visit date, then enforces the cosigner rule and
		/// checks that EXTNOTE has subscribers. It then builds the field/value list plus the TEXT
		/// lines and calls "TIU CREATE RECORD". The return value is the new note's IEN as an int,
		/// or -1 for any validation failure, missing subscriber, RPC error or exception.
		/// </summary>
		public int CreateTIUNote(ref SELNONEX.ICSS_Session xSession, TIUFunctions.TIU_Parms_Structure InParms)
		{
			FENLEVEL.VC.Common.MFunctions.MumpsParameterArray_Structure ParameterArray = new FENLEVEL.VC.Common.MFunctions.MumpsParameterArray_Structure();
			object[] GenericParameterList = new object[0];
			object[] GenericParameterListWithText = new object[0];

			string ErrorString = null;
			int PieceCount = 0;
			string CreateResults = null;
			string FinalTiuIEN = null;
			int NoASF = 0;
			int SuppressComm = 0;
			int ArrayCount = 0;
			int Count = 0;
			int i = 0;
			string Quote = ASCIICodeToString(34);

			try
			{
				// Each of these IENs must be non-empty and numeric; the first one that fails stops
				// the call with its own message.
				if (InParms.PatientIEN == null || InParms.PatientIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(InParms.PatientIEN))
				{
					throw new Exception("Patient IEN was not passed!");
				}

				if (InParms.NoteTitleIEN == null || InParms.NoteTitleIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(InParms.NoteTitleIEN))
				{
					throw new Exception("Note Title IEN was not passed!");
				}

				if (InParms.VisitIEN == null || InParms.VisitIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(InParms.VisitIEN))
				{
					throw new Exception("No Visit IEN was passed!");
				}

				if (InParms.AuthorIEN == null || InParms.AuthorIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(InParms.AuthorIEN))
				{
					throw new Exception("No Author IEN was passed!");
				}

				if (InParms.VisitDateTime == DateTime.MinValue)
				{
					throw new Exception("No Visit Date/Time was passed");
				}

				if (InParms.HospitalLocationIEN == null || InParms.HospitalLocationIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(InParms.HospitalLocationIEN))
				{
					throw new Exception("No Hospital Location IEN was passed!");
				}

				//	Cosigner rules
				if (CosignatureRequired(ref xSession,InParms.NoteTitleIEN,"",InParms.AuthorIEN))
				{
					// A cosigner is demanded only when CosignatureRequired says so for this title
					// and author; no TIUIEN is passed because the note does not exist yet.
					if (InParms.CosignerIEN == null || InParms.CosignerIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(InParms.CosignerIEN))
					{
						throw new Exception("Cosigner/Expected Cosigner IEN is required but was not passed!");
					}
				
				}
				else
				{
					// Blanks the cosigner on the local copy of InParms, so pair 1208 is sent empty
					// when no cosignature applies.
					InParms.CosignerIEN = "";
				}

				//	Check to see if the EXTNOTE event has any clients
				if (!xSession.EventHasSubscribers("EXTNOTE"))
				{
					MessageBox.Show("The TIU NOTES component MUST BE LOADED in the VueCentric environment to be able to create a TIU note.  Please load the notes component and try again.",
						"Notes component not loaded",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					// Returns -1 without going through the error display; the user sees only this
					// warning.
					return -1;
				}	// if (!Session ...

				//	Calculate array size
				ArrayCount = 0;
				// GetUpperBound(0) is -1 for an empty array, so an empty or null TextLines gives
				// ArrayCount 0 and no TEXT entries.
				if (InParms.TextLines != null && InParms.TextLines.GetUpperBound(0) >= 0)
				{
					ArrayCount = InParms.TextLines.GetUpperBound(0) + 1;	// Safe because lower bound is 0
				}

				//	Array size is now known
				Count = BaseTiuParameters;
				// Count is 5, or 6 with a clinic, and must equal the number of pairs filled below,
				// or the writes below overrun the array.
				if (InParms.ClinicIEN != null && InParms.ClinicIEN.Trim() != "")
				{
					Count = Count + 1;
				}
				ParameterArray.ParameterNames = new string[Count];
				ParameterArray.ParameterValues = new string[Count];

				//	Fill the array with the values
				i = 0;
				// Pairs go in a fixed order, with the clinic inserted third when present. Example:
				// with a clinic, i runs 0 to 5 and the names are .03, 1202, 1203, 1301, 1205,
				// 1208.
				ParameterArray.ParameterNames[i] = ".03";
				ParameterArray.ParameterValues[i] = InParms.VisitIEN;
				i = i + 1;
				ParameterArray.ParameterNames[i] = "1202";
				ParameterArray.ParameterValues[i] = InParms.AuthorIEN;
				i = i + 1;
				if (InParms.ClinicIEN != null && InParms.ClinicIEN.Trim() != "")
				{
					ParameterArray.ParameterNames[i] = "1203";;
					ParameterArray.ParameterValues[i] = InParms.ClinicIEN;
					i = i + 1;
				}
				ParameterArray.ParameterNames[i] = "1301";
				// The visit date is sent as a FileMan-format date string rather than as a
				// DateTime.
				ParameterArray.ParameterValues[i] = FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(InParms.VisitDateTime);
				i = i + 1;
				ParameterArray.ParameterNames[i] = "1205";
				ParameterArray.ParameterValues[i] = InParms.HospitalLocationIEN;
				i = i + 1;
				ParameterArray.ParameterNames[i] = "1208";
				ParameterArray.ParameterValues[i] = InParms.CosignerIEN;

				//	Now load into the IN array we must send to the RPC
				GenericParameterList = FENLEVEL.VC.Common.MFunctions.FormatParameterArray(ParameterArray);
				// Without text lines the formatted field list is sent as it is.
				GenericParameterListWithText = GenericParameterList;
				if (ArrayCount > 0)
				{
					string[] DataArray = new string[ArrayCount];
					// The helper's output replaces this array, so its initial size does not
					// matter.
					string[] DataArrayForLen = new string[ArrayCount];

					for (int j = 0; j <= ArrayCount - 1; j++)
					{
						DataArray[j] = InParms.TextLines[j];
					}	// for (j)/

					DataArrayForLen = FENLEVEL.VC.Common.MFunctions.FormatSubscriptedParameterArray("TEXT",DataArray);	// Builds unique keys

					// The text entries are appended after all the formatted field entries.
					GenericParameterListWithText = new object[GenericParameterList.Length + DataArrayForLen.Length];
					// The formatted field entries come first, then one formatted TEXT entry for
					// each text line.
					for (int j = 0; j <= GenericParameterList.Length - 1; j++)
					{
						GenericParameterListWithText[j] = GenericParameterList[j];
					}

					for (int j = 0; j <= ArrayCount - 1; j++)
					{
						GenericParameterListWithText[j + GenericParameterList.Length] = DataArrayForLen[j];
					}	// for (j)
				}	// if (ArrayCount

				// Both flags travel as 1 or 0 in the last two RPC arguments.
				if (InParms.NoASF)
				{
					NoASF = 1;
				}	
				else
				{
					NoASF = 0;
				}	// if (NoASF ...

				if (InParms.SuppressCommitt)
				{
					SuppressComm = 1;
				}
				else
				{
					SuppressComm = 0;
				}	// if (SuppressCommitt ...

				//	Make the RPC call now
				CreateResults = FENLEVEL.VC.Common.Helper.CallRPCStr(xSession,"TIU CREATE RECORD",InParms.PatientIEN,InParms.NoteTitleIEN,"",
					InParms.HospitalLocationIEN,"",GenericParameterListWithText,"",SuppressComm,NoASF);

				// A blank reply is an error; the reply must be either a lone IEN or a
				// "^"-separated error.
				if (CreateResults == null || CreateResults.Trim() == "")
				{
					throw new Exception("No value returned from TIU CREATE RECORD");
				}

				PieceCount = FENLEVEL.VC.Common.MFunctions.PieceCount(CreateResults,MComDelim);
				// Any "^" in the reply means failure, and piece 2 becomes the message. Example:
				// "0^Title inactive" raises "TIU CREATE RECORD FAILED: Title inactive".
				if (PieceCount > 1)
				{
					ErrorString = FENLEVEL.VC.Common.MFunctions.Piece(CreateResults,MComDelim,2,2);
					throw new Exception("TIU CREATE RECORD FAILED: " + ErrorString);
				}

				//	Result is either -1 or a valid IEN
				if (!FENLEVEL.VC.Common.Utility.IsNumeric(CreateResults))
				{
					throw new Exception("TIU CREATE RECORD call returned a non-numeric value");
				}

				FinalTiuIEN = CreateResults;
				// Example: "4567" returns 4567. A value beyond the int range throws in
				// Convert.ToInt32, and that also comes back as -1.
				return Convert.ToInt32(FinalTiuIEN);	// Here it is - The IEN in file 8925
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: CreateTIUNote: " + Excep.Message);
				return -1;
			}
			finally
			{

			}
		}	// CreateTIUNote


		/// <summary>
		/// Maps the title type to a server parameter name, reads its list with "CIAVMRPC GETPARLI",
		/// and returns a dictionary keyed by the first "^" field with the second as value. Returns
		/// null when nothing comes back, on a malformed entry, on a duplicate key, or on any error.
		/// </summary>
		public HybridDictionary GetTIUTitles(ref SELNONEX.ICSS_Session xSession, TIUFunctions.TIU_Note_Titles_ParameterField_Enum ParmType)
		{
			HybridDictionary Titles = null;
			StringCollection RawResults = null;
			StringCollection TitleAndIen = null;
			string TmpString = null;
			string TitleParmName = null;
			string Quote = ASCIICodeToString(34);
			string SingleQuote = Quote + "," + Quote;

			try
			{
				//	First make sure we have a valid VIM connection
				if (xSession.SessionID <= 0)
				{
					// A null session throws here, and that also ends up as a null return.
					throw new Exception("Error connecting to the VIM Server");
				}

				//	Identify the parm to call
				switch (ParmType)
				{
					// Each enum member has its own parameter name; must stay in step with the
					// enum.
					case TIU_Note_Titles_ParameterField_Enum.MHSSGroup17:
						TitleParmName = "AMHBH TIU TITLES GROUP-.17";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSIntake09:
						TitleParmName = "AMHBH TIU TITLES INTAKE-.09";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSPatientTreatmentPlans21:
						TitleParmName = "AMHBH TIU TITLES TP .21";
						break;

					case TIU_Note_Titles_ParameterField_Enum.MHSSRecord1108:
						TitleParmName = "AMHBH TIU TITLES 9002011-1108";
						break;

					default:
						throw new Exception("Unknown note title parameter field!");
				}	// Switch

				//	Call the RPC
				TmpString = FENLEVEL.VC.Common.Helper.CallRPCStr(xSession,"CIAVMRPC GETPARLI",TitleParmName,"","N");
				// An empty reply yields null, not an empty dictionary, so callers must check for
				// null.
				if (TmpString == null || TmpString == "")
				{
					return null;
				}

				//	Split out the results
				RawResults = FENLEVEL.VC.Common.Utility.SplitRecords(TmpString,SingleQuote);
				// Records are split on the three-character sequence quote, comma, quote, so only
				// the outer quotes of the first and last entries are left to strip.
				if (RawResults.Count <= 0)
				{
					return null;
				}

				//	There were raw results ...
				Titles = new HybridDictionary(RawResults.Count);
				// Example: the reply "Title A^12","Title B^34" (with its outer quotes) splits into
				// two records; after quote removal the keys are "Title A" and "Title B", with
				// values "12" and "34".
				for (int Index = 0; Index <= RawResults.Count - 1; Index++)
				{
					TitleAndIen = FENLEVEL.VC.Common.Utility.ParseData(RawResults[Index],MDataDelim,SubDelim,true);
					if (TitleAndIen.Count != 2)
					{
						throw new Exception("Number of fields returned (" + TitleAndIen.Count + ") is not what was expected (2)");
					}

					//	There were the proper number of fields - continue
					TitleAndIen[0] = TitleAndIen[0].Replace(Quote,"");
					// Quotes are removed from both fields, including any quote that is part of a
					// title.
					TitleAndIen[1] = TitleAndIen[1].Replace(Quote,"");
					// HybridDictionary.Add throws on a duplicate key, which the catch turns into a
					// null result.
					Titles.Add(TitleAndIen[0],TitleAndIen[1]);
				}	// for (Index)

				//	Return to caller
				return Titles;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: GetTIUTitles: " + Excep.Message);
				return null;
			}
			finally
			{
			
			}
		}	// GetTIUTitles


		/// <summary>
		/// Reads the hospital-location parameter list with the same GETPARLI call and builds a
		/// dictionary keyed by the first "^" field of each entry. Unlike GetTIUTitles, it removes
		/// backslash-escaped quotes and then splits on plain commas. The result is null for an
		/// empty reply, a malformed entry or any error.
		/// </summary>
		public HybridDictionary GetTIUClinicNames(ref SELNONEX.ICSS_Session xSession)
		{
			HybridDictionary Clinics = null;
			StringCollection RawResults = null;
			StringCollection TitleAndIen = null;
			string TmpString = null;
			string Quote = ASCIICodeToString(34);
			string EscapedQuote = "\\" + Quote;

			try
			{
				//	First make sure we have a valid VIM connection
				if (xSession.SessionID <= 0)
				{
					throw new Exception("Error connecting to the VIM Server");
				}

				//	Call the RPC
				TmpString = FENLEVEL.VC.Common.Helper.CallRPCStr(xSession,"CIAVMRPC GETPARLI","AMHBH HOSPITAL LOCATION (TIU)","","N");
				// Backslash-quote pairs are deleted outright rather than turned into quotes; a
				// null reply throws here, and the catch returns null.
				TmpString = TmpString.Replace(EscapedQuote,"");
				if (TmpString == null || TmpString == "")
				{
					return null;
				}

				//	Split out the results
				RawResults = FENLEVEL.VC.Common.Utility.SplitRecords(TmpString,",");
				// Splitting on a bare comma means a name containing a comma becomes two records,
				// neither with two fields, and the whole call returns null.
				if (RawResults.Count <= 0)
				{
					return null;
				}

				//	There were raw results ...
				Clinics = new HybridDictionary(RawResults.Count);
				for (int Index = 0; Index <= RawResults.Count - 1; Index++)
				{
					// Each entry must split into exactly two "^" fields, or the whole lookup
					// fails.
					TitleAndIen = FENLEVEL.VC.Common.Utility.ParseData(RawResults[Index],MDataDelim,SubDelim,true);
					if (TitleAndIen.Count != 2)
					{
						throw new Exception("Number of fields returned (" + TitleAndIen.Count + ") is not what was expected (2)");
					}

					//	There were the proper number of fields - continue
					TitleAndIen[0] = TitleAndIen[0].Replace(Quote,"");
					TitleAndIen[1] = TitleAndIen[1].Replace(Quote,"");
					// Duplicate names throw in Add and make the method return null.
					Clinics.Add(TitleAndIen[0],TitleAndIen[1]);
				}	// for (Index)

				//	Return to caller
				return Clinics;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: GetTIUClinicNames: " + Excep.Message);
				return null;
			}
			finally
			{
			
			}
		}	// GetTIUClinicNames


		/// <summary>
		/// Calls "AMHBH TIU FIELD" with the file and field numbers and an empty second argument,
		/// and returns true only for a numeric reply greater than zero. Any other reply, or any
		/// error, gives false.
		/// </summary>
		public bool TIUControlRequired(ref SELNONEX.ICSS_Session xSession, string FileNumber, string WPFieldNumber,
			string IEN)
		{
			//	Returns TRUE if the title passed REQUIRES the HEADER field (#24), or FALSE if not
			//	Pass a VuCentric SELNONEX.ICSS_Session session object (this will be passed to the RPC)
			//	Pass a file number to FileNumber
			//	Pass the WP field number to WPFieldNumber
			//	IEN is optional if WPFileNumber is not of type WP, then pass nothing ("" or null)

			string Result = null;
			decimal ID = -1;

			try
			{
				if (xSession.SessionID <= 0)
				{
					throw new Exception("Passed session object is not set");
				}

				if (FileNumber == null || FileNumber.Trim() == "")
				{
					throw new Exception("The file number passed is blank or null");
				}

				if (WPFieldNumber == null || WPFieldNumber == "")
				{
					throw new Exception("Passed WP field number is blank or null");
				}

				// A blank IEN becomes null; a non-blank one must be numeric or the call fails.
				if (IEN == null || IEN.Trim() == "")
				{
					IEN = null;
				}

				if (IEN != null)
				{
					if (!FENLEVEL.VC.Common.Utility.IsNumeric(IEN))
					{
						throw new Exception("The passed IEN is not numeric!!");
					}
				}	// if (IEN ...
			
				// The reply is parsed as a decimal, so "2.5" counts as true; "0", a negative value
				// or non-numeric text count as false.
				Result = FENLEVEL.VC.Common.Helper.CallRPCStr(xSession,"AMHBH TIU FIELD",FileNumber,"",WPFieldNumber);
				if (!FENLEVEL.VC.Common.Utility.IsNumeric(Result))
				{
					return false;
				}

				//	Result is numeric
				ID = Convert.ToDecimal(Result);
				if (ID < 0)
				{
					return false;
				}
				else
				{
					if (ID == 0)
					{
						return false;
					}
					else
					{
						return true;
					}
				}	// else
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: TIUControlRequired: " + Excep.Message);
				return false;
			}
			finally
			{

				
			}
		}	// TIUControlRequired


		/// <summary>
		/// Calls "AMHBH TIU FIELD" with the file, the IEN (null when blank) and the field, and
		/// returns the integer reply. Any reply of zero or less, and any error, comes back as -1.
		/// </summary>
		public int GetTIUFieldNumber(ref SELNONEX.ICSS_Session xSession, string FileNumber, string FieldNumber,
			string IEN)
		{
			//	Returns the field number pointed to (field #1 to field #24) of the .12 (variable pointer) multiple (field #24)
			//	of the File 8925 (TIU Document file) if it exists for the note pointed to by the passed IEN of the given
			//	title / File (Argument: FileNumber ) when it is called for IEN ^ #24 of (Argument: FileNumber)
			//	Pass a VueCentric SELNONEX.ICSS_Session session object (this will be passed to the RPC)
			//	Pass a file number to FileNumber
			//	Pass the field number to FieldNumber
			//	IEN is optional if FileNumber is not of type WP, then pass nothing ("" or null)

			//	For instance, for a note title (Type 9002011.07, IEN 19] that is a BH INTAKE (field #24 of file
			//	9002011.07 is field number 10169), this call will retrieve the field number of the .07 file that is
			//	pointed to by field number .05 (^ #24)

			int Result = -1;

			try
			{
				if (xSession.SessionID <= 0)
				{
					throw new Exception("Passed session object is not set");
				}

				if (FileNumber == null || FileNumber.Trim() == "")
				{
					throw new Exception("The file number passed is blank or null");
				}

				if (FieldNumber == null || FieldNumber == "")
				{
					throw new Exception("Passed field number is blank or null");
				}

				if (IEN == null || IEN.Trim() == "")
				{
					IEN = null;
				}

				if (IEN != null)
				{
					if (!FENLEVEL.VC.Common.Utility.IsNumeric(IEN))
					{
						throw new Exception("The passed IEN is not numeric!!");
					}
				}	// if (IEN ...
			
				Result = FENLEVEL.VC.Common.Helper.CallRPCInt(xSession,"AMHBH TIU FIELD",FileNumber,IEN,FieldNumber);
				// Zero and negative replies are folded into the same -1 used for errors.
				if (Result <= 0)
				{
					return -1;
				}

				//	Result is numeric
				return Result;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: TIUControlRequired: " + Excep.Message);
				return -1;
			}
			finally
			{

				
			}
		}	// GetTIUFieldNumber


		/// <summary>
		/// Asks "TIU REQUIRES COSIGNATURE" whether this title and author need a cosigner, passing
		/// an empty TIUIEN for a note not yet created. Any error, and any missing title or author,
		/// gives false.
		/// </summary>
		public bool CosignatureRequired(ref SELNONEX.ICSS_Session xSession, string NoteTitleIEN, string TIUIEN, 
			string AuthorIEN)
		{
			//	TIU determines whether a cosignature is required
			//	The background check uses definitions, Titles, Facilities, Services, etc. to determine if
			//	a cosigner is required

			bool Result = false;

			try
			{
				//	Check Title
				if (NoteTitleIEN == null || NoteTitleIEN.Trim() == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(NoteTitleIEN))
				{
					// An invalid title or author returns false before the session is checked and
					// without calling the server, so a caller cannot tell bad input from "no
					// cosigner needed".
					return false;
				}

				//	Check Author
				if (AuthorIEN == null || AuthorIEN.Trim() == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(AuthorIEN))
				{
					return false;
				}
	
				//	TIUIEN can be Null, but not an invalid String
				if (TIUIEN == null || TIUIEN.Trim() == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(TIUIEN))
				{
					// Anything that is not a numeric IEN is sent as "", the value used for a new
					// note.
					TIUIEN = "";	// Signifies a new note
				}	// if (IEN ...

				if (xSession.SessionID <= 0)
				{
					throw new Exception("Passed session object is not set!");
				}
			
				// The server's answer is returned as is.
				Result = FENLEVEL.VC.Common.Helper.CallRPCBool(xSession,"TIU REQUIRES COSIGNATURE",NoteTitleIEN,TIUIEN,AuthorIEN);
						
				return Result;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: CosignatureRequired: " + Excep.Message);
				return false;
			}
			finally
			{

				
			}
		}	// CosignatureRequired


		/// <summary>
		/// Opens the TIU document file record for the given IEN with a COM file object and reports
		/// whether its field 1502 (aliased "SignedBy") holds any value. The server object is
		/// created before the try, so a failure constructing it reaches the caller instead of the
		/// error display.
		/// </summary>
		public bool NoteIsSigned(string TIUIEN)
		{
			//	Determines if the note has been electronic signed

			IHSCMDAOLib.Server Server = new IHSCMDAOLib.Server();
			IHSCMDAOLib.MFile MFile = null;
			string Expression = null;

			try
			{
				//	Validate IEN
				if (TIUIEN == null || TIUIEN == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(TIUIEN))
				{
					throw new Exception("The passed TIU Note IEN is invalid");
				}

				if (!Server.Connect())
				{
					Expression = Server.LastError;
					throw new Exception("Unable to connect to server: " + Expression);
				}

				MFile = (IHSCMDAOLib.MFile)Server.CreateFileObject();
				// Reads one record only, exposing field 1502 under the alias "SignedBy".
				MFile.File = "8925";
				MFile.Max = 1;
				MFile.IEN = TIUIEN;
				MFile.set_Field("SignedBy","1502");
				if (!MFile.OpenFile())
				{
					return false;
				}

				// Any non-empty value counts as signed; the value itself is not examined.
				if (MFile.get_Value("SignedBy") == "")
				{
					return false;
				}
				
				//	Note is signed
				return true;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: NoteIsSigned: " + Excep.Message);
				return false;
			}
			finally
			{
				// Both COM objects are released on every path, including early returns.
				if (Server != null)
				{
					if (Marshal.IsComObject(Server)) Marshal.ReleaseComObject(Server);
					Server = null;
				}
				if (MFile != null)
				{
					if (Marshal.IsComObject(MFile)) Marshal.ReleaseComObject(MFile);
					MFile = null;
				}
			}	// try
		}	// NoteIsSigned


		#region "Internal Functions Area"

		/// <summary>
		/// Keeps only the characters that pass IsNumeric one at a time, in order. Example: "A12B3"
		/// becomes "123". Returns null for null, blank input, or input with no such characters.
		/// </summary>
		private string FormatNumeric(string Number)
		{
			string ThisChar = null;
			string Returns = null;

			try
			{
				if (Number == null || Number.Trim() == "")
				{
					return null;
				}

				Returns = "";
				// Each character is tested on its own, so a decimal point or sign is dropped
				// unless IsNumeric accepts it alone.
				for (int i = 0; i <= Number.Length - 1; i++)
				{
					ThisChar = Number.Substring(i,1);
					if (FENLEVEL.VC.Common.Utility.IsNumeric(ThisChar))
					{
						Returns = Returns + ThisChar;
					}
				}	// for (i)

				// Null rather than "" signals that nothing numeric was found.
				if (Returns == null || Returns == "")
				{
					return null;
				}

				return Returns;
			}
			catch (Exception Excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: FormatNumeric: " + Excep.Message);
				return null;
			}
			finally
			{
				
			}
		}	// FormatNumeric


		/// <summary>
		/// Turns a character code into a one-character string by decoding a single byte with
		/// ASCIIEncoding. Codes outside the checked range, and any conversion error, give null
		/// after the error is shown.
		/// </summary>
		public string ASCIICodeToString(int intASCIICode)
		{
			//	Converts an Ascii value to a string representation of that code

			ASCIIEncoding MyASCIIEncoding = new ASCIIEncoding();
			Byte[] byteArray = new Byte[1];
			char[] cCharArray = null;
			string Returns = null;
	
			try
			{
				if (intASCIICode < 0 || intASCIICode > 129)
				{
					throw new Exception("ASCII Code " + intASCIICode.ToString() + " is out of range (0-128)");
				}

				// Convert.ToByte throws for values above 255, but the range check above already
				// rejects those.
				byteArray[0] = Convert.ToByte(intASCIICode);
				cCharArray = MyASCIIEncoding.GetChars(byteArray);
				Returns = cCharArray[0].ToString();
				return Returns;
			}
			catch (Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError("TIUFunctions: ASCIICodeToString: " + excep.Message);
				return null;
			}
			finally
			{
				
			}
		}	// ASCIICodeToString 

		#endregion

	}	// TIUFunctions
}	// Namespace GalvoZa.BEH
