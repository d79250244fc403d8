/*
 * Checks whether a patient record is marked sensitive and, if it is, warns the user, writes an
 * access entry and sends a bulletin before the record is opened. SensitivePatientTrack is the
 * entry point. It gathers patient and user details, applies the own-record restriction, reads
 * sensitivity from the DG SECURITY LOG file and then calls the warning, tracking and bulletin
 * steps in that order. Almost every helper opens its own server connection or CSS session and
 * releases its COM objects in a finally block. No state is shared between calls. Failures are
 * reported through ShowError and turned into false, null or an empty structure, so nothing is
 * thrown to the caller.
 */
using IHSCMDAOLib;
using System.Windows.Forms;
using System;

namespace GalvoZa.BEH
{
	/// <summary>
	/// Holds no instance fields, so one instance can serve any number of calls; every method
	/// reconnects to the server or CSS session each time it is called.
	/// </summary>
	public class SPTFunctions
	{
		
		/// <summary>
		/// Prefixed to every ShowError text so the message shows which module and method failed.
		/// </summary>
		private const string ModuleName = "SPTFunctions";
		
		/// <summary>
		/// Picks which text block DisplaySPTMessage appends below the fixed warning header.
		/// </summary>
		public enum SPTMessageTypeEnum
		{
			Short,
			Long,
			Denial,
			// The restricted-record warning the chooser shows: the long text (access is tracked).
			AccessRestricted = Long
		}
		
		/// <summary>
		/// Filled only by GetPatientInfo; a default value with a null IEN is how callers learn that
		/// the lookup failed.
		/// </summary>
		public struct PatientInfo_Structure
		{
			public string IEN;
			public string Name;
			public string Sex;
			/// <summary>
			/// Taken from the AGE field when it is numeric, otherwise worked out from DOB; stays 0
			/// when neither is usable.
			/// </summary>
			public int Age;
			public System.DateTime DOB;
			public string SSN;
			/// <summary>
			/// Derived, not read: true exactly when WardLocation is non-empty.
			/// </summary>
			public bool IsInpatient;
			public string WardLocation;
		}
		
		/// <summary>
		/// Binds the logical names used by get_Value and set_Value to DG SECURITY LOG field
		/// numbers. It returns false after showing an error if the file object is null or points at
		/// another file. Callers must call it after setting File and before OpenFile.
		/// </summary>
		private bool DefineDGSECURITYLOGFields(ref IMFile mFile)
		{
			try
			{
				if ((mFile == null)) {
					throw new System.Exception("Passed file reference is null!");
				}
				// The file may be named either by its name or by its number, compared without
				// regard to case or padding.
				if ((mFile.File.ToUpper().Trim() != "DG SECURITY LOG") & (mFile.File.ToUpper().Trim() != "38.1")) {
					throw new System.Exception("Passed file reference is not to the DG SECURITY LOG file");
				}
				mFile.set_Field("Patient", ".01");
				mFile.set_Field("SecurityLevel", "2");
				mFile.set_Field("SecurityAssignedBy", "3");
				mFile.set_Field("DateTimeSecurityAssigned", "4");
				mFile.set_Field("SecuritySource", "5");
				// The four access fields use the "50!" form; set_Value calls for them pass an
				// entry subscript, while the first five fields pass null.
				mFile.set_Field("DateTimeRecordAccessed", "50!.01");
				mFile.set_Field("AccessedBy", "50!2");
				mFile.set_Field("OptionUsed", "50!3");
				mFile.set_Field("InpatientWhenAccessed", "50!4");
				return true;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": DefineDGSECURITYLOGFields: " + excep.Message)));
				return false;
			}
		}
		
		/// <summary>
		/// Public wrapper that reports any exception from ReadPatientSensitivity and returns false,
		/// so a failed lookup counts as not sensitive.
		/// </summary>
		public bool PatientIsSensitive(ref IServer mServer, string strPatientIEN)
		{
			try
			{
				return ReadPatientSensitivity(ref mServer, strPatientIEN);
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": PatientIsSensitive: " + excep.Message)));
				return false;
			}
		}
		
		/// <summary>
		/// Returns true only when a DG SECURITY LOG entry exists for the patient and its
		/// SecurityLevel converts to true. A missing entry gives false without an exception. An
		/// open failure that carries an error text throws, so the caller decides how to report it.
		/// </summary>
		private bool ReadPatientSensitivity(ref IServer mServer, string strPatientIEN)
		{
			IMFile mFileDSL = new MFile();
			string strError = null;
			
			try
			{
				// The IEN must be present and numeric before any server work is done.
				if (string.IsNullOrEmpty(strPatientIEN) || !FENLEVEL.VC.Common.Utility.IsNumeric(strPatientIEN))
					throw (new System.Exception("Blank or invalid patient IEN passed"));
				
				// Connects only if the passed server is closed, so a caller's open connection is
				// reused.
				if ((mServer.IsOpen == false)) {
					if ((mServer.Connect() == false)) {
						strError = mServer.LastError;
						throw new System.Exception(("Unable to connect to ther server: " + strError));
					}
				}
				mFileDSL = ((IMFile)(mServer.CreateFileObject()));
				mFileDSL.File = "DG SECURITY LOG";
				if ((DefineDGSECURITYLOGFields(ref mFileDSL) == false)) {
					throw new System.Exception("Error defining the DG SECURITY LOG file structure");
				}
				// The log is keyed by the patient IEN, so the entry for this patient is opened
				// directly.
				mFileDSL.IEN = strPatientIEN;
				// An open failure with an empty LastError is treated as "no entry" and returns
				// false; only a failure that carries an error text is thrown.
				if ((mFileDSL.OpenFile() == false)) {
					strError = mFileDSL.LastError;
					if ((strError != "")) {
						throw new System.Exception(("Error opening the DG SECURITY LOG file: " + strError));
					}
					return false;
				}
				// Either field being blank means the patient has no usable sensitivity entry.
				if ((mFileDSL.get_Value("Patient") == "")) {
					return false;
				}
				if ((mFileDSL.get_Value("SecurityLevel") == "")) {
					return false;
				}
				// Falls back to false when StrToBoolDef cannot convert the value.
				return FENLEVEL.VC.Common.Utility.StrToBoolDef(mFileDSL.get_Value("SecurityLevel"), false);
			}
			finally
			{
				// Runs on every exit path, including early returns, so the file COM object is
				// released once.
				if (System.Runtime.InteropServices.Marshal.IsComObject(mFileDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFileDSL);
				mFileDSL = null;
			}
		}
		
		/// <summary>
		/// Shows a restricted-record message box. Short shows only the two header lines, Long or
		/// AccessRestricted adds the tracking notice, and Denial adds the no-access notice.
		/// </summary>
		public void DisplaySPTMessage(SPTFunctions.SPTMessageTypeEnum MsgType)
		{
			string strCR;
			string strMessage;
			
			// Lines are joined with carriage return plus line feed so the message box breaks them.
			strCR = "\r\n";
			strMessage = ((strCR + "***WARNING***")
						+ (strCR + "***RESTRICTED RECORD***")
						+ strCR);

			try
			{
				// AccessRestricted has the same value as Long, so it lands in the Long case.
				switch (MsgType)
				{
					case SPTFunctions.SPTMessageTypeEnum.Short:
						// leave the message text alone
						break;
					case SPTFunctions.SPTMessageTypeEnum.Long:
						strMessage = strMessage + "* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * *" + strCR;
						strMessage = strMessage + "* This record is protected by the Privacy Act of 1974 & Health Insurance    *" + strCR;
						strMessage = strMessage + "* Portability and Accountability Act of 1996. If you elect to proceed, you  *" + strCR;
						strMessage = strMessage + "* must prove that you have a need to know. Access to this patient is tracked*" + strCR;
						strMessage = strMessage + "* and your security office will contact you for your justification.         *" + strCR;
						strMessage = strMessage + "* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * *" + strCR;
						break;
					case SPTFunctions.SPTMessageTypeEnum.Denial:
						strMessage = strMessage + "* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * *" + strCR;
						strMessage = strMessage + "** You do not possess the required security level to access this patient's records    *" + strCR;
						strMessage = strMessage + "* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * *" + strCR;
						break;
					// Any value outside the enum replaces the whole text, header included.
					default:
						strMessage = "Unknown message type!";
						break;
				}
				MessageBox.Show(strMessage, "Sensitive Patient Warning");
				return;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": DisplaySPTMessage: " + excep.Message)));
				return;
			}
			
		}
		
		/// <summary>
		/// Adds one access entry for the patient to DG SECURITY LOG, first creating the patient's
		/// log record if it does not exist. It records the current time, the user handle, the
		/// operation text and whether the patient is an inpatient. Returns true on a saved write
		/// and false after showing an error.
		/// </summary>
		private bool TrackPatient(string strPatientIEN, string strOperationText)
		{
			IServer mServerDSL = new Server();
			IMFile mFileDSL = new MFile();

			string strError = null;
			double fmtime = -1;
			string strIENToAdd = null;
			string strNow = null;
			string strUserHandle = null;
			int nTryTimes = 0;
			SPTFunctions.PatientInfo_Structure pi;
			pi = new SPTFunctions.PatientInfo_Structure();
			
			try
			{
				if (string.IsNullOrEmpty(strPatientIEN)) {
					throw new Exception("Passed Patient IEN is null or blank");
				}
				if (string.IsNullOrEmpty(strOperationText)) {
					throw new System.Exception("Passed Operation Text is null or blank");
				}
				
				// The patient lookup supplies the name used for a new log record and the inpatient
				// flag written with each access.
				pi = this.GetPatientInfo(strPatientIEN);

				if (pi.IEN == null || pi.IEN.Trim() == "")
					throw new Exception("Error getting patient info");

				// One timestamp string is used for both the assignment date and the access date,
				// so they match on a new record.
				strNow = FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(DateTime.Now);
				// Subtracts the numeric date from a fixed constant, so a later access gives a
				// smaller value. This value becomes part of the access entry subscript.
				fmtime = (9.9999999999E+06 - Convert.ToDouble(strNow));

				if (mServerDSL.Connect() == false)
				{
					strError = mServerDSL.LastError;
					throw (new Exception("Unable to connect to the server: " + strError));
				}
				
				// The user handle is stored as both assigner and accessor, so without one no entry
				// can be written.
				strUserHandle = GetUserHandle();
				
				if (strUserHandle == null || strUserHandle == "")
					throw (new System.Exception("No user handle returned.  Unable to continue patient tracking file update."));
				
				// Tries the write up to 10 times. Each pass makes a new file object and opens the
				// patient's record again.
				for (nTryTimes = 1; nTryTimes <= 10; nTryTimes++)
				{
					mFileDSL = ((IMFile)(mServerDSL.CreateFileObject()));
					mFileDSL.File = "DG SECURITY LOG";
					
					if ((DefineDGSECURITYLOGFields(ref mFileDSL) == false)) {
						throw (new System.Exception("Error defining the DG SECURITY LOG file structure"));
					}
					
					// set up for when we need to add an entry
					strIENToAdd = "0";
					
					mFileDSL.IEN = strPatientIEN;
					
					if ((mFileDSL.OpenFile() == false)) {
						strError = mFileDSL.LastError;
						throw (new System.Exception("Error opening the DG SECURITY LOG file: " + strError));
					}
					
					// Edit mode is entered before checking for the record, so the AddNew path and
					// the access entry are saved together by one Update.
					mFileDSL.Edit();
					
					// Add the record if it isn't found
					if ((mFileDSL.get_Value("Patient") == "")) {
						// A missing record is created with SecurityLevel "0", so the patient is
						// logged but not marked sensitive.
						mFileDSL.AddNew();
						mFileDSL.set_Value("Patient", null, pi.Name);
						mFileDSL.set_Value("SecurityLevel", null, "0");
						mFileDSL.set_Value("SecurityAssignedBy", null, strUserHandle);
						mFileDSL.set_Value("DateTimeSecurityAssigned", null, strNow);
						strIENToAdd = "1";
					}
					
					// Set up the tracking array element
					strIENToAdd = (GetNewIEN(Convert.ToInt32(strIENToAdd), strPatientIEN) + ":" + fmtime.ToString().Trim());
					
					// strIENToAdd is the subscript shared by all four access fields. For patient
					// 42 on an existing record it is "42,+1:" followed by fmtime; on a new record
					// it is "42,+2:" followed by fmtime.
					mFileDSL.set_Value("DateTimeRecordAccessed", strIENToAdd, strNow);
					
					mFileDSL.set_Value("AccessedBy", strIENToAdd, strUserHandle);

					mFileDSL.set_Value("OptionUsed", strIENToAdd, strOperationText);

					// Stored as "y" or "n", based on whether GetPatientInfo found a ward location.
					if ((pi.IsInpatient)) {
						mFileDSL.set_Value("InpatientWhenAccessed", strIENToAdd, "y");
					} else {
						mFileDSL.set_Value("InpatientWhenAccessed", strIENToAdd, "n");
					}
					
					// Success is judged by LastError after Update and not by a return value.
					mFileDSL.Update();
					
					// Make sure the save worked!
					strError = mFileDSL.LastError;
					
					// An error before the tenth pass falls through to the retry. On the tenth pass
					// it is thrown and reported.
					if ((strError != "")) {
						if ((nTryTimes == 10)) {
							throw (new System.Exception("Patient tracking write operation failed: " + strError));
						}
					}

					// An empty LastError means the write was saved.
					if ((strError == "")) {
						return true;
					}

					// Leave the record alone and increase fmtime by a little bit
					fmtime = (fmtime + 1e-006);
				}
				
				// if we get this far, it always succeeded
				return true;
				
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": TrackPatient: " + excep.Message)));
				return false;
			}
			finally
			{
				// Only the file object left from the last pass is released here, followed by the
				// server.
				if (System.Runtime.InteropServices.Marshal.IsComObject(mFileDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFileDSL);
				mFileDSL = null;
				if (System.Runtime.InteropServices.Marshal.IsComObject(mServerDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mServerDSL);
				mServerDSL = null;
			}
			
		}
		
		/// <summary>
		/// Gate to call before a patient record is opened; true means the caller may go on. Users
		/// barred from their own record, and users who cancel the warning, get false. Non-sensitive
		/// patients pass with no prompt. Sensitive patients are warned, tracked and, for users
		/// without an oversight key, reported by bulletin.
		/// </summary>
		public bool SensitivePatientTrack(string strPatientIEN, string strOperationText)
		{
			string strUserSSN = null;
			bool isPatientSensitive = false;
			string strUserName = null;
			SPTFunctions.PatientInfo_Structure pi;
			pi = new SPTFunctions.PatientInfo_Structure();
			
			IServer mServerDSL = new Server();
			
			try
			{
				
				// Blank or whitespace IENs are rejected before any lookup.
				if ((strPatientIEN == null || strPatientIEN.Trim() == "")) {
					throw new System.Exception("No patient IEN passed!");
				}

				pi = GetPatientInfo(strPatientIEN);
				
				if ((pi.IEN == null || pi.IEN.Trim() == "")) {
					throw new System.Exception("Error getting patient information");
				}
				
				// SSN and name are read first so the own-record check and the missing-SSN bulletin
				// can use them.
				strUserSSN = GetUserSSN();

				strUserName = GetUserName();
				
				if ((mServerDSL.Connect() == false)) {
					throw new System.Exception("Unable to connect to the server!");
				}
				
				// The own-record check runs only when the site parameter is "1" and the user lacks
				// DG RECORD ACCESS.
				if ((RestrictUserAccessToOwnRec() == true)) {
					// Security KEY DG RECORD ACCESS deletes restriction on all users with it
					if ((this.UserHasKey("DG RECORD ACCESS") == false)) {
						// A null SSN blocks access and sends the missing-SSN bulletin, which names
						// the user.
						if ((strUserSSN == null)) {
							MessageBox.Show("Your SSN is missing from the NEW PERSON (#200) file.  Contact your ADP coordinator.", "Missing SSN", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							Bulletin(strPatientIEN, ("EHR-IBH: User (" + (strUserName + ") SSN missing from NEW PERSON file.  Sensitive Patient Access requires SSN.")));
							return false;
						}
						
						// Plain string equality: if the user's NEW PERSON SSN matches the
						// patient's SSN, access is refused with no tracking.
						if ((strUserSSN == pi.SSN)) {
							MessageBox.Show("Security regulations prohibit computer access to your own medical record", @"Restricted Access", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return false;
						}
					}
				}
				
				// Called directly and not through PatientIsSensitive, so its exceptions reach this
				// method's catch and return false.
				isPatientSensitive = ReadPatientSensitivity(ref mServerDSL, strPatientIEN);
				
				if ((isPatientSensitive == false)) {
					return true;
				} else {
					// The warning comes before tracking, so a user who cancels leaves no access
					// entry.
					if ((this.SensitivePatientWarning(pi) == false)) {
						return false;
					}
					// Its boolean result is not checked; the method goes on to the bulletin step
					// and returns true either way.
					TrackPatient(strPatientIEN, strOperationText);
					// The non-short-circuit | checks both keys; a bulletin is sent only when the
					// user holds neither.
					if (((this.UserHasKey("DG SECURITY OFFICER") | this.UserHasKey("DG SENSITIVITY")) == false)) {
						Bulletin(strPatientIEN, strOperationText);
					}
				}
				return true;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": SensitivePatientTrack: " + excep.Message)));
				return false;
			}
			finally
			{
				// Releases the connection used only for the sensitivity read.
				if ((mServerDSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(mServerDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mServerDSL);
					mServerDSL = null;
				}
			}
			
		}
		
		/// <summary>
		/// Reads one site parameter from MAS PARAMETERS entry 1 and returns true when it is set.
		/// </summary>
		public bool TrackAllPatientAccess()
		{
			string strParam;
			
			try
			{
				// GetFieldByIEN returns null when the entry or value is missing, and the range
				// test below turns that into false.
				strParam = GetFieldByIEN("MAS PARAMETERS", "9999999.01", "1");
				// block error condition
			if (string.IsNullOrEmpty(strParam) || !FENLEVEL.VC.Common.Utility.IsNumeric(strParam) || Convert.ToInt32(strParam) < 0 || Convert.ToInt32(strParam) > 1) {
					// The numeric test comes before Convert.ToInt32 in the || chain, so values
					// like "" or "Y" return false without throwing; "2" or "-1" also give false.
					return false;
				}
				
				return FENLEVEL.VC.Common.Utility.StrToBoolDef(strParam, false);
				// true iff strParam = "1"
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": TrackAllPatientAccess: " + excep.Message)));
				return false;
			}
			
		}
		
		/// <summary>
		/// Same pattern as TrackAllPatientAccess for the parameter that bars users from their own
		/// record; SensitivePatientTrack applies that rule only when this returns true.
		/// </summary>
		public bool RestrictUserAccessToOwnRec()
		{
			string strParam;
			
			try
			{
				// Only "0" and "1" pass the range test below; anything else, including a failed
				// read, means no restriction.
				strParam = GetFieldByIEN("MAS PARAMETERS", "1201", "1");
				// block error condition
			if (string.IsNullOrEmpty(strParam) || !FENLEVEL.VC.Common.Utility.IsNumeric(strParam) || Convert.ToInt32(strParam) < 0 || Convert.ToInt32(strParam) >  1) {
					return false;
				}
				
				return FENLEVEL.VC.Common.Utility.StrToBoolDef(strParam, false);
				// true if strParam = "1"
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": RestrictUserAccessToOwnRec: " + excep.Message)));
				return false;
			}
			
		}
		
		/// <summary>
		/// Sends one of two messages through the CSS session. If the patient is sensitive, it calls
		/// the sensitive-record bulletin RPC with the operation text. Otherwise it mails the
		/// missing-SSN message to its mail group. Any failure is shown and not rethrown.
		/// </summary>
		private void Bulletin(string strPatientIEN, string strOperationText)
		{
			SELNONEX.ICSS_Session csserv_DSL = null;
			IServer mServerDSL = new Server();
			int nResults = 0;
			// Character code 26, joined to the operation text with "^", forms the second RPC
			// argument.
			string strP = FENLEVEL.VC.Common.Utility.ChrString(26);
			string strCR = FENLEVEL.VC.Common.Utility.ChrString(13);
			string strMSG = null;
			string strINAME = null;
			string strDUZ = null;

			try
			{
				csserv_DSL = new SELNONEX.CSS_Server().Session;
				
				if ((mServerDSL.Connect() == false)) {
					throw new System.Exception("Unable to connect to server!");
				}
				
				// The branch depends on the patient's sensitivity and not on the caller's text, so
				// the missing-SSN call from SensitivePatientTrack mails the SSN notice only when
				// the patient reads as not sensitive.
				if ((PatientIsSensitive(ref mServerDSL, strPatientIEN) == true)) {
					// The RPC must return 1; any other integer is treated as failure and shown as
					// an error.
					nResults = Convert.ToInt32(FENLEVEL.VC.Common.Helper.CallRPCInt(csserv_DSL, "DG SENSITIVE RECORD BULLETIN", new object[] {strPatientIEN, (strP + ("^" + strOperationText)), "2"}));
					
					if ((nResults != 1)) {
						throw new System.Exception("The RPC call to DG SENSITIVE RECORD BULLETIN failed");
					}
				} else {
					
					// User name and handle identify the NEW PERSON entry in the mailed text.
					strINAME = GetUserName();
					strDUZ = GetUserHandle();
					strMSG = ("The following NEW PERSON record does not contain a Social Security Number. " + strCR);
					strMSG = (strMSG + ("This is required to access PATIENT file entries." + (strCR + (strCR + (strINAME + (strCR + ("NEW PERSON (#200) File Internal Entry Number (DUZ): " + (strDUZ + (strCR + strCR)))))))));
					strMSG = (strMSG + ("This message has been sent to DG MISSING NEW PERSON SSN mail group." + (strCR + "Please take appropriate action.")));
					// Arguments are the message body, the subject and the receiving mail group;
					// success is again a result of 1.
					nResults = (int)FENLEVEL.VC.Common.Helper.CallRPCInt(csserv_DSL, "BGU MAILMAN MESSAGE", new object[] {strMSG, "MISSING SSN IN NEW PERSON FILE", "DG MISSING NEW PERSON SSN"});
					
					if ((nResults != 1)) {
						throw (new System.Exception("The RPC call to BGU MAILMAN MESSAGE failed"));
					}
				}
				return;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": Bulletin: " + excep.Message)));
				return;
			}
			finally
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(csserv_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(csserv_DSL);
				csserv_DSL = null;
				if ((mServerDSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(mServerDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mServerDSL);
					mServerDSL = null;
				}
			}
			
		}
		
		/// <summary>
		/// Reads one field of one entry from a named file, using a fresh connection. Returns the
		/// value, or null when the entry is missing, when the open fails with no error text, or
		/// after any error is shown. The .01 field is read through the NAME binding and any other
		/// field through VALUE.
		/// </summary>
		private string GetFieldByIEN(string strFileName, string strFieldNumber, string strIEN)
		{
			string strReturnValue = null;
			string strError = null;
			int iRecordCount = -1;
			IServer mServerDSL = new Server();
			IMFile mFileDSL = new MFile();
			
			try
			{

				if (mServerDSL.Connect() == false)
				{
					strError = mServerDSL.LastError;
					throw (new System.Exception("Unable to connect to server: " + strError));
				}

				if (mFileDSL.IsFileOpen == true)
				{
					mFileDSL.CloseFile();
					mFileDSL = null;
				}

				// The file object comes from the connected server, and the field bindings below go
				// on this object.
				mFileDSL = ((IMFile)(mServerDSL.CreateFileObject()));
				
				// Set the file and field names
				mFileDSL.File = strFileName;
				mFileDSL.set_Field("IEN", "IEN");
				mFileDSL.set_Field("NAME", ".01");

				// Binding VALUE is skipped for .01 so the same field is not bound twice.
				if (strFieldNumber != ".01")
				{
					mFileDSL.set_Field("VALUE", strFieldNumber);
				}

				mFileDSL.IEN = strIEN;
				// Max = 1 limits the read to the one requested entry.
				mFileDSL.Max = 1;
				
				// As in ReadPatientSensitivity, an empty LastError on a failed open means no data,
				// not an error.
				if ((mFileDSL.OpenFile() == false)) {
					strError = mFileDSL.LastError;
					if (string.IsNullOrEmpty(strError)) {
						return null;
					} else {
						throw (new System.Exception((("Error opening " + (strFileName + " file: ")) + strError)));
					}
				}
				
				// Zero or negative record counts return null before MoveFirst is called.
				iRecordCount = mFileDSL.RecordCount;
				
				if ((iRecordCount <= 0)) {
					return null;
				}
				
				mFileDSL.MoveFirst();
				
				// Reads back the binding that matches the field requested.
				if ((strFieldNumber == ".01")) {
					strReturnValue = mFileDSL.get_Value("NAME");
				} else {
					strReturnValue = mFileDSL.get_Value("VALUE");
				}
				
				return strReturnValue;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": GetFieldByIEN: " + excep.Message)));
				return null;
			}
			finally
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(mFileDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFileDSL);
				mFileDSL = null;
				if (System.Runtime.InteropServices.Marshal.IsComObject(mServerDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mServerDSL);
				mServerDSL = null;
			}
			
		}
		
		/// <summary>
		/// Returns the current CSS user's handle as a trimmed string, or null when the handle is
		/// not positive or the lookup fails.
		/// </summary>
		private string GetUserHandle()
		{
			SELNONEX.ICSS_Session csserv_DSL = null;
			CSS_User.ICSS_User cssusr_DSL = null;
			
			try
			{
				csserv_DSL = new SELNONEX.CSS_Server().Session;
				cssusr_DSL = csserv_DSL.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User;
				// A handle of 0 or less means no signed-on user and gives null, which callers
				// treat as a hard failure.
				if ((cssusr_DSL.Handle > 0)) {
					return cssusr_DSL.Handle.ToString().Trim();
				}
				
				return null;

			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": GetUserHandle: " + excep.Message)));
				return null;
			}
			finally
			{
				if ((csserv_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(csserv_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(csserv_DSL);
					csserv_DSL = null;
				}
				if ((cssusr_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(cssusr_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cssusr_DSL);
					cssusr_DSL = null;
				}
			}
			
		}
		
		/// <summary>
		/// Builds the entry part of a DG SECURITY LOG access subscript by adding one to nCount and
		/// prefixing "+". With nCount 0 and IEN "42" the result is "42,+1"; with nCount 1 it is
		/// "42,+2". TrackPatient then appends the time part.
		/// </summary>
		private string GetNewIEN(int nCount, string strIEN)
		{
			string strReturnValue = null;
			
			try
			{
				nCount = (nCount + 1);
				strReturnValue = ("+" + nCount.ToString().Trim());
				if (!(strIEN == null && strIEN == "")) {
					strReturnValue = (strIEN + ("," + strReturnValue));
				}
				return strReturnValue;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": GetNewIEN: " + excep.Message)));
				return null;
			}
			
		}
		
		/// <summary>
		/// Looks up the signed-on user's SSN in NEW PERSON field 9, keyed by the CSS user handle.
		/// Returns null for a missing user, a blank SSN or any error.
		/// </summary>
		private string GetUserSSN()
		{
			SELNONEX.ICSS_Session csserv_DSL = null;
			CSS_User.ICSS_User cssusr_DSL = null;
			string strSSN = null;

			try
			{
				csserv_DSL = new SELNONEX.CSS_Server().Session;
				cssusr_DSL = csserv_DSL.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User;
				// Without a positive handle there is no NEW PERSON entry to read.
				if ((cssusr_DSL.Handle <= 0)) {
					return null;
				}
				// GetFieldByIEN opens its own connection, so this needs no open server.
				strSSN = GetFieldByIEN("NEW PERSON", "9", cssusr_DSL.Handle.ToString().Trim());
				if (string.IsNullOrEmpty(strSSN)) {
					return null;
				}
				
				return strSSN;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": GetUserSSN: " + excep.Message)));
				return null;
			}
			finally
			{
				if ((csserv_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(csserv_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(csserv_DSL);

					csserv_DSL = null;
				}
				if ((cssusr_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(cssusr_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cssusr_DSL);

					cssusr_DSL = null;
				}
			}
		}
		
		/// <summary>
		/// Returns the CSS user's name trimmed, or null when there is no valid user or the lookup
		/// fails.
		/// </summary>
		private string GetUserName()
		{
			SELNONEX.ICSS_Session csserv_DSL = null;
			CSS_User.ICSS_User cssusr_DSL = null;
			
			try
			{
				csserv_DSL = new SELNONEX.CSS_Server().Session;
				cssusr_DSL = (csserv_DSL.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User);
				if ((cssusr_DSL.Handle <= 0)) {
					return null;
				}
				
				return cssusr_DSL.Name.Trim();
				
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": GetUserName: " + excep.Message)));
				return null;
			}
			finally
			{
				if ((csserv_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(csserv_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(csserv_DSL);
					csserv_DSL = null;
				}
				if ((cssusr_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(cssusr_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cssusr_DSL);
					cssusr_DSL = null;
				}
			}
			
		}
		
		/// <summary>
		/// Tests whether the signed-on user holds a named security key. An empty key name, a
		/// missing user, a non-positive handle and any error all give false, so callers treat an
		/// unknown key state as no key.
		/// </summary>
		private bool UserHasKey(string strKey)
		{
			SELNONEX.ICSS_Session csserv_DSL = null;
			CSS_User.ICSS_User cssusr_DSL = null;
			
			try
			{
				if (string.IsNullOrEmpty(strKey)) {
					return false;
				}
				
				csserv_DSL = new SELNONEX.CSS_Server().Session;
				cssusr_DSL = (csserv_DSL.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User);
				// The null check comes first in the short-circuit test, so Handle is never read on
				// a null user.
				if ((cssusr_DSL == null  || cssusr_DSL.Handle <= 0)) {
					return false;
				}
				
				if ((cssusr_DSL.HasKey(strKey) == true)) {
					return true;
				}
				
				return false;
				
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": UserHasKey: " + excep.Message)));
				return false;
			}
			finally
			{
				if ((csserv_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(csserv_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(csserv_DSL);
					csserv_DSL = null;
				}
				if ((cssusr_DSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(cssusr_DSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cssusr_DSL);
					cssusr_DSL = null;
				}
			}
			
		}
		
		/// <summary>
		/// Reads the fields of one VA PATIENT entry into a PatientInfo_Structure. The IEN must be
		/// numeric and the read must return exactly one record. Any failure is shown and returns a
		/// default structure whose IEN is null, which every caller checks.
		/// </summary>
		private SPTFunctions.PatientInfo_Structure GetPatientInfo(string PatientIEN)
		{
			IServer mServerDSL = new Server();
			IMFile mFileDSL = null;
			
			string strError = null;
			SPTFunctions.PatientInfo_Structure result;
			
			try
			{
				// Non-numeric IENs are rejected before a connection is made.
				if (PatientIEN == null || PatientIEN.Trim() == "" || !FENLEVEL.VC.Common.Utility.IsNumeric(PatientIEN)) {
					throw (new System.Exception(("Patient IEN '" + (PatientIEN + "' is invalid."))));
				}
				
				if (mServerDSL.Connect() == false) {
					strError = mServerDSL.LastError;
					throw (new System.Exception(("Unable to connect to server: " + strError)));
				}
				
				mFileDSL = ((IMFile)(mServerDSL.CreateFileObject()));
				// File and IEN are set before the field bindings, and all bindings are in place
				// before OpenFile.
				mFileDSL.File = "VA PATIENT";
				mFileDSL.IEN = PatientIEN;
				mFileDSL.set_Field("IEN", "IEN");
				mFileDSL.set_Field("NAME", ".01");
				mFileDSL.set_Field("SEX", ".02");
				mFileDSL.set_Field("DOB", ".03");
				mFileDSL.set_Field("AGE", ".033");
				mFileDSL.set_Field("SSN", ".09");
				mFileDSL.set_Field("WARDLOCATION", ".1");
				
				strError = mFileDSL.LastError;

				if ((mFileDSL.OpenFile() == false)) {
					throw new System.Exception(("Unable to open VA PATIENT file: " + strError));
				}

				// Zero records and more than one record are both errors, so the result always
				// comes from a single entry.
				if ((mFileDSL.RecordCount <= 0)) {
					throw (new System.Exception("No VA PATIENT record found for IEN " + PatientIEN));
				}
				
				if ((mFileDSL.RecordCount > 1)) {
					throw new System.Exception(("More than one VA PATIENT record was returned for IEN " + PatientIEN));
				}

				result = default(SPTFunctions.PatientInfo_Structure);
				
				// DOB is filled first because the age fallback below depends on it.
				strError = mFileDSL.get_Value("DOB");
				if (!(strError == null || strError.Trim() == "")) {
					result.DOB = Convert.ToDateTime(FENLEVEL.VC.Common.DateFunctions.FMDateStrToDate(strError));
				}
				
				// A numeric AGE value is used as given and the DOB calculation is skipped.
				strError = mFileDSL.get_Value("AGE");
				if ((!(strError == null || strError.Trim() == "") && FENLEVEL.VC.Common.Utility.IsNumeric(strError))) {
					result.Age = Convert.ToInt32(strError);
				} else {
					if ((FENLEVEL.VC.Common.DateFunctions.IsNullDate(result.DOB) == false)) {
						var ageSpan = DateTime.Today - result.DOB ;
						// Whole days divided by 365 with integer division: 3652 days gives 10.
						int age = ageSpan.Days / 365;
						result.Age = age;
					}
				}
				
				result.IEN = mFileDSL.get_Value("IEN");
				
				result.Name = mFileDSL.get_Value("NAME");
				
				strError = mFileDSL.get_Value("SEX");
				// Only "M" and "F", in either case, are expanded; any other code leaves Sex empty.
				switch (strError.ToUpper().Trim())
				{
					case "M":
						result.Sex = "Male";
						break;
					case "F":
						result.Sex = "Female";
						break;
					default:
						result.Sex = "";
						break;
				}
				
				result.SSN = mFileDSL.get_Value("SSN");
				
				result.WardLocation = mFileDSL.get_Value("WARDLOCATION");
				// A non-empty ward location is the only sign of inpatient status used here and in
				// TrackPatient.
				if ((result.WardLocation == null || result.WardLocation == "")) {
					result.IsInpatient = false;
				} else {
					result.IsInpatient = true;
				}
				
				return result;
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": GetPatientInfo: " + excep.Message)));
				// Resets the result so callers see a null IEN and not partly filled fields.
				result = default(SPTFunctions.PatientInfo_Structure);
				return result;
			}
			finally
			{
				if ((mFileDSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(mFileDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFileDSL);
					mFileDSL = null;
				}
				if ((mServerDSL != null)) {
					if (System.Runtime.InteropServices.Marshal.IsComObject(mServerDSL)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mServerDSL);
					mServerDSL = null;
				}
			}
			
		}
		
		/// <summary>
		/// Shows the restricted-record prompt and returns true only when the user presses OK.
		/// Inpatients, for a user holding neither DG SENSITIVITY nor DG SECURITY OFFICER, get the
		/// long tracking notice with OK and Cancel. Everyone else gets the short header with only
		/// OK.
		/// </summary>
		private bool SensitivePatientWarning(SPTFunctions.PatientInfo_Structure PatientInfo)
		{
			bool boolSensitivePatientAccess = true;
			string strMessageText = null;
			string strMsgBoxType = null;
			var result2 = new DialogResult();
			string strCR = "\r\n";
			
			try
			{
				if ((PatientInfo.IEN == null || PatientInfo.IEN == "")) {
					throw new System.Exception("No patient information was passed!");
				}
				
				// An outpatient never gets the long prompt, whatever keys the user holds.
				if ((PatientInfo.WardLocation == null || PatientInfo.WardLocation == "")) {
					boolSensitivePatientAccess = false;
				} else {
					if ((this.UserHasKey("DG SENSITIVITY") == true)) {
						boolSensitivePatientAccess = false;
					} else {
						if ((this.UserHasKey("DG SECURITY OFFICER") == true)) {
							boolSensitivePatientAccess = false;
						}
					}
				}
				
				// Header shared by both prompts; the else branch below rebuilds the same text.
				strMessageText = ((strCR + "***WARNING***")
							+ (strCR + "***RESTRICTED RECORD***")
							+ strCR);

				// The long notice is paired with OKCANCEL, so only this path lets the user
				// decline.
				if ((boolSensitivePatientAccess)) {
					strMessageText = strMessageText + "* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * *" + strCR;
					strMessageText = strMessageText + "* This record is protected by the Privacy Act of 1974 & Health Insurance    *" + strCR;
					strMessageText = strMessageText + "* Portability and Accountability Act of 1996. If you elect to proceed, you  *" + strCR;
					strMessageText = strMessageText + "* must prove that you have a need to know. Access to this patient is tracked*" + strCR;
					strMessageText = strMessageText + "* and your security office will contact you for your justification.         *" + strCR;
					strMessageText = strMessageText + "* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * *" + strCR;
					strMsgBoxType = "OKCANCEL";
				} else {

					strMessageText = strCR
							+ "***WARNING***"
							+ strCR
							+ "***RESTRICTED RECORD***"
							+ strCR;

					strMsgBoxType = "OK";
				}
				
				// Any type text other than "OK" or "OKCANCEL" throws, and the method returns
				// false.
				switch (strMsgBoxType)
				{
					case "OK":
						result2 = MessageBox.Show(strMessageText, "Sensitive Patient Warning", MessageBoxButtons.OK);
						break;
					case "OKCANCEL":
						result2 = MessageBox.Show(strMessageText, "Sensitive Patient Warning", MessageBoxButtons.OKCancel);
						break;
					default:
						throw (new System.Exception(("Unknown MsgBoxType: " + strMsgBoxType)));
				}
				
				// Cancel, or any result other than OK, refuses access.
				if ((result2 == DialogResult.OK)) {
					return true;
				}
				
				return false;
				
			}
			catch (System.Exception excep)
			{
				FENLEVEL.VC.Common.Utility.ShowError((ModuleName + (": SensitivePatientWarning: " + excep.Message)));
				return false;
			}
		}
	}
}
