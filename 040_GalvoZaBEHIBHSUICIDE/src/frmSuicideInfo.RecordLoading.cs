/*
 * Reads one suicide-form record from the server into _mhssSuicideFormsRecord, and builds a new
 * record, _newMhssSuicideFormsRecord, from the form's controls so it can be saved.
 * GetExistingRecord opens the "MHSS SUICIDE FORMS" file through the COM server object for the
 * current IEN. It copies the single-valued fields, then walks each multiple-valued field
 * (narrative lines, methods, contributing factors, drugs abused, overdose substances) and fills
 * FormIENs. LoadOutputRecord depends on strOp: for ADD it builds a case number through
 * GenerateCaseNumber and GetASUFACCode, and for EDIT it reuses the IEN and case number already
 * loaded, so GetExistingRecord must have run first. Every method reports failure through
 * Utility.ShowError and a sentinel return value (false, null, "" or -1) instead of letting the
 * exception escape.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using SELNONEX;
using CSS_User;
using CSS_Site;
using CSS_Patient;

namespace GalvoZa.BEH.IBH.SUICIDE {
	public partial class frmSuicideInfo : System.Windows.Forms.Form {
		#region Support Methods
		/// <summary>
		/// Counts the checked contributing-factor boxes, giving 0 to 13. LoadOutputRecord uses this
		/// count as the exact length of strContributingFactorsCodes, so both methods must test the
		/// same set of checkboxes. If one box is added to only one of them, the array will be too
		/// short or will end with unused null slots.
		/// </summary>
		private int GetCFCount() {
			int intRet = 0;

			try {
				//Contributing Factors
				if(chkCFSuicideFriendOrRelative.Checked) {
					intRet++;
					}

				if(chkCFDeathOfFriendOrRelative.Checked) {
					intRet++;
					}

				if(chkCFVictimCurrent.Checked) {
					intRet++;
					}

				if(chkCFVictimPast.Checked) {
					intRet++;
					}

				if(chkCFOccEduProblem.Checked) {
					intRet++;
					}

				if(chkCFSubstanceAbuse.Checked) {
					intRet++;
					}

				if(chkCFDivorce.Checked) {
					intRet++;
					}

				if(chkCFFinancial.Checked) {
					intRet++;
					}

				if(chkCFMental.Checked) {
					intRet++;
					}

				if(chkCFPhysical.Checked) {
					intRet++;
					}

				if(chkCFLegal.Checked) {
					intRet++;
					}

				if(chkCFUnknown.Checked) {
					intRet++;
					}

				if(chkCFOther.Checked) {
					intRet++;
					}
				return(intRet);
				} //try
			catch(Exception ex) {
				Utility.ShowError(ex.Message);
				// -1 marks failure. The caller only acts on counts above zero, so a failure here
				// means no contributing factors are written.
				return(-1);
				}
			}
		/// <summary>
		/// Fills _mhssSuicideFormsRecord and FormIENs from the server for the current IEN and
		/// returns true on success. Any failure along the way is shown to the user and returns
		/// false. The COM file and server objects are released in the finally block on both paths.
		/// </summary>
		private bool GetExistingRecord() {
			StringCollection sEx = new StringCollection();
			IHSCMDAOLib.IServer oServer = new IHSCMDAOLib.ServerClass();
			IHSCMDAOLib.IMFile oFile = null;

			try {
				if(String.IsNullOrEmpty(IEN)) {						
					throw new Exception("IEN is not set");
				}

				//Connect to server
				if(!oServer.Connect())
					throw new Exception("Unable to connect to server: " + oServer.LastError);

				#region Get the NARRATIVE X1 description separately
				//Create the file object
				oFile = oServer.CreateFileObject() as IHSCMDAOLib.IMFile;
				// Define_MHSS_SUICIDE_FORM_FIELDS is called on this file object before OpenFile,
				// so the field names used by get_Value below are defined before the read.
				oFile.File = "MHSS SUICIDE FORMS";

				if(!Define_MHSS_SUICIDE_FORM_FIELDS(ref oFile))
					throw new Exception("Error defining MHSS SUICIDE FORMS file structure");

				oFile.IEN = IEN;
				// Max is set to 999, while the record-count check below accepts exactly one
				// record.
				oFile.Max = 999;

				if(!oFile.OpenFile())
					throw new Exception("Unable to open the MHSS SUICIDE FORMS file: " + oFile.LastError);

				// A count of zero or of more than one both throw, so the code after this point
				// only ever reads a single record.
				int intRC = oFile.RecordCount;
				if(intRC == 0)
					throw new Exception("No records were returned for IEN " + IEN);
				else
					if(intRC > 1)
					throw new Exception("More than one record was returned for IEN " + IEN + ", unable to continue.");

					// Fields that hold several values are set to null here and filled by the
					// regions below. That way a field with no entries stays null instead of
					// holding an empty array.
					_mhssSuicideFormsRecord = new SuicideLibrary.MHSS_SUICIDE_FORMS_DataFields_Definition();
					_mhssSuicideFormsRecord.strActCode = oFile.get_Value("Act", null);
					_mhssSuicideFormsRecord.strActCommunity = oFile.get_Value("ActCommunity", null);
					_mhssSuicideFormsRecord.strCaseNumber = oFile.get_Value("CaseNumber", null);
					_mhssSuicideFormsRecord.strContribFactorIfOther = oFile.get_Value("ContributingFactorOther", null);
					_mhssSuicideFormsRecord.strContributingFactorsCodes = null;
					_mhssSuicideFormsRecord.strDateCreated = oFile.get_Value("DateCreated", null);
					_mhssSuicideFormsRecord.strDateOfAct = oFile.get_Value("DateOfAct", null);
					_mhssSuicideFormsRecord.strDisposition = oFile.get_Value("Disposition", null);
					_mhssSuicideFormsRecord.strDispositionIfOther = oFile.get_Value("DispositionIfOther", null);
					_mhssSuicideFormsRecord.strDrugsAbusedCodes = null;
					_mhssSuicideFormsRecord.strDrugsAbusedText = null;
					_mhssSuicideFormsRecord.strEducationCode = oFile.get_Value("Education", null);
					_mhssSuicideFormsRecord.strEmployedCode = oFile.get_Value("Employed", null);
					_mhssSuicideFormsRecord.strHighestGradeCompleted = oFile.get_Value("HighestGradeCompleted", null);
					_mhssSuicideFormsRecord.strLethalityCode = oFile.get_Value("Lethality", null);
					_mhssSuicideFormsRecord.strLocalCaseNumber = oFile.get_Value("LocalCaseNumber", null);
					_mhssSuicideFormsRecord.strLocationIfOther = oFile.get_Value("ActLocationOther", null);
					_mhssSuicideFormsRecord.strLocationOfActCode = oFile.get_Value("LocationOfAct", null);
					_mhssSuicideFormsRecord.strMethodsCodes = null;
					// This top-level MethodIfOther value can be replaced below by the one stored
					// on the method entry coded as Other.
					_mhssSuicideFormsRecord.strMethodIfOther = oFile.get_Value("MethodIfOther", null);
					_mhssSuicideFormsRecord.strMethodOverdosedCodes = null;
					_mhssSuicideFormsRecord.strMethodOverdosedText = null;
					_mhssSuicideFormsRecord.strNarrative = null;
					_mhssSuicideFormsRecord.strPatientName = oFile.get_Value("Patient", null);
					_mhssSuicideFormsRecord.strPreviousAttemptsCode = oFile.get_Value("PreviousAttempts", null);
					_mhssSuicideFormsRecord.strProvider = oFile.get_Value("Provider", null);
					_mhssSuicideFormsRecord.strRelationIfOther = oFile.get_Value("RelationIfOther", null);
					_mhssSuicideFormsRecord.strRelationshipStatusCode = oFile.get_Value("RelationshipStatus", null);
					_mhssSuicideFormsRecord.strSubstanceUse = oFile.get_Value("SubstanceUse", null);
					_mhssSuicideFormsRecord.strSuicideFormIEN = oFile.get_Value("IEN", null);

					// The description comes back as a field set of lines, numbered from 1. The
					// lines are joined with CRLF between them and none after the last, so the
					// lines "a", "b", "c" become "a" CRLF "b" CRLF "c". Concatenating onto the
					// null start value works because C# treats null as an empty string in +.
					int intCount = oFile.CreateFieldSet("Description");
					if(intCount > 0) {
						_mhssSuicideFormsRecord.strNarrative = null;
						for(int i = 1; i <= intCount; i++) {
							String fsVal = oFile.get_FieldSetVal(i);
							_mhssSuicideFormsRecord.strNarrative = _mhssSuicideFormsRecord.strNarrative + fsVal;
							if(i < intCount) {
								_mhssSuicideFormsRecord.strNarrative = _mhssSuicideFormsRecord.strNarrative + CRLF;
								}
							}
						}
				#endregion

				#region Get the METHOD field set
				_mhssSuicideFormsRecord.strMethodsCodes = null;
				// get_ValueCount sets the array length, and the IENS string supplies the sub-entry
				// keys. Each key is passed back to get_Value to read that entry's method code. If
				// the IENS string is blank, the array stays allocated with null entries.
				intCount = oFile.get_ValueCount("Method");

				if(intCount > 0) {
					_mhssSuicideFormsRecord.strMethodsCodes = new string[intCount];
					String strIENS = oFile.get_IENS("Method");
					if(strIENS != null && strIENS.Trim() != "") {
						StringCollection sColl = Utility.ParseData(strIENS, "^", CRLF, false);
						for(int i = 0; i <= sColl.Count - 1; i++) {
							_mhssSuicideFormsRecord.strMethodsCodes[i] = oFile.get_Value("Method", sColl[i]);
							// When an entry's code equals SuiLib.SuicideMethods.Other,
							// MethodIfOther is read from that same sub-entry and overwrites the
							// value read earlier.
							if(oFile.get_Value("Method", sColl[i]) == SuiLib.SuicideMethods.Other) {
								_mhssSuicideFormsRecord.strMethodIfOther = oFile.get_Value("MethodIfOther", sColl[i]);
								}
							}
						}
					}
				#endregion

				#region Get the CONTRIBUTING FACTORS field set
				// The "-P" field set returns one value per contributing factor. Field-set
				// positions start at 1 and the array starts at 0, which is why i - 1 is used
				// below.
				intCount = oFile.CreateFieldSet("ContributingFactors-P");

				if(intCount > 0) {
					_mhssSuicideFormsRecord.strContributingFactorsCodes = new string[intCount];

					for(int i = 1; i <= intCount; i++) {
						String fsIens = oFile.get_FieldSetIENs(i);
						String fsVal = oFile.get_FieldSetVal(i);
						_mhssSuicideFormsRecord.strContributingFactorsCodes[i - 1] = fsVal;
						// For an entry whose value is "13", the free-text ContributingFactorOther
						// is read using that entry's own IENs and replaces the top-level value.
						if(fsVal == "13") {
							_mhssSuicideFormsRecord.strContribFactorIfOther = oFile.get_Value("ContributingFactorOther", fsIens);
							}
						}
					}
				#endregion

				#region Process DRUGS ABUSED field set
				// sEx is shared by both substance regions, so it is cleared before each one to
				// keep the previous region's "other" texts out.
				_mhssSuicideFormsRecord.strDrugsAbusedCodes = null;
				_mhssSuicideFormsRecord.strDrugsAbusedText = null;
				sEx.Clear();
				intCount = oFile.get_ValueCount("DrugsAbused");
				
				if(intCount > 0) {
					_mhssSuicideFormsRecord.strDrugsAbusedCodes = new string[intCount];
					_mhssSuicideFormsRecord.strDrugsAbusedText = new string[intCount];
					String strIENS = oFile.get_IENS("DrugsAbused");
					if(strIENS != null && strIENS.Trim() != "") {
						StringCollection sColl = Utility.ParseData(strIENS, "^", CRLF, false);
						for(int i = 0; i <= sColl.Count - 1; i++) {
							// The "-P" field gives each entry's code and the plain field gives its
							// display text, so the two arrays line up index by index.
							_mhssSuicideFormsRecord.strDrugsAbusedCodes[i] = oFile.get_Value("DrugsAbused-P", sColl[i]);
							_mhssSuicideFormsRecord.strDrugsAbusedText[i] = oFile.get_Value("DrugsAbused", sColl[i]);
							// A display text whose first five characters are "OTHER" in any case,
							// such as "Other stimulant", adds that entry's DrugsAbusedText to sEx.
							// Texts shorter than five characters are skipped by the length test
							// before Substring is called. strDrugsAbusedOtherText therefore lists
							// only those entries and does not share indexes with the code array.
							if(_mhssSuicideFormsRecord.strDrugsAbusedText[i].Length >= 5 && _mhssSuicideFormsRecord.strDrugsAbusedText[i].Substring(0, 5).ToUpper() == "OTHER") {
								sEx.Add(oFile.get_Value("DrugsAbusedText", sColl[i]));
								}
							}
						}

					// strDrugsAbusedOtherText is only assigned when at least one "OTHER" entry
					// exists. Otherwise it keeps whatever the newly created definition held.
					if(sEx.Count > 0) {
						_mhssSuicideFormsRecord.strDrugsAbusedOtherText = new string[sEx.Count];
						for(int i = 0; i <= sEx.Count - 1; i++) {
							_mhssSuicideFormsRecord.strDrugsAbusedOtherText[i]= sEx[i];
							}
						}
					}
				#endregion

				#region Process METHOD/OVERDOSED field set
				// Uses the same pattern as the drugs-abused region: codes come from the "-P"
				// field, texts from the plain field, and extra text is collected only for entries
				// whose text starts with "OTHER".
				_mhssSuicideFormsRecord.strMethodOverdosedCodes = null;
				_mhssSuicideFormsRecord.strMethodOverdosedText = null;
				sEx.Clear();
				intCount = oFile.get_ValueCount("MethodOverdosed");
				
				if(intCount > 0) {
					_mhssSuicideFormsRecord.strMethodOverdosedCodes = new string[intCount];
					_mhssSuicideFormsRecord.strMethodOverdosedText = new string[intCount];
					String strIENS = oFile.get_IENS("MethodOverdosed");
					// When there is no IENS list, the arrays are left allocated but empty.
					if(strIENS != null && strIENS.Trim() != "") {
					StringCollection sColl = Utility.ParseData(strIENS, "^", CRLF, false);
					for(int i = 0; i <= sColl.Count - 1; i++) {
						_mhssSuicideFormsRecord.strMethodOverdosedCodes[i] = oFile.get_Value("MethodOverdosed-P", sColl[i]);
						_mhssSuicideFormsRecord.strMethodOverdosedText[i] = oFile.get_Value("MethodOverdosed", sColl[i]);
						if(_mhssSuicideFormsRecord.strMethodOverdosedText[i].Length >= 5 && _mhssSuicideFormsRecord.strMethodOverdosedText[i].Substring(0, 5).ToUpper() == "OTHER") {
							sEx.Add(oFile.get_Value("MethodOverdosedText", sColl[i]));
							}
						}
					}

					// As with drugs, the other-text array is built from sEx only when it is
					// non-empty, so its length can be smaller than the code array.
					if(sEx.Count > 0) {
						_mhssSuicideFormsRecord.strMethodOverdosedOtherText = new string[sEx.Count];
						for(int i = 0; i <= sEx.Count - 1; i++) {
							_mhssSuicideFormsRecord.strMethodOverdosedOtherText[i]= sEx[i];
							}
						}
					}
				#endregion

				#region Process miscellaneous IENs for Community, Disposition, and Provider
				// ActCommunity, Disposition and Provider are read again and stored in a new
				// FormIENsDefinition. FormIENs is replaced on every successful load.
				FormIENs = new FormIENsDefinition();
				FormIENs.CommunityIEN = oFile.get_Value("ActCommunity", null);
				FormIENs.DispositionIEN = oFile.get_Value("Disposition", null);
				FormIENs.ProviderIEN = oFile.get_Value("Provider", null);
				#endregion


				return(true);
				} //try
			catch(Exception ex) {
				Utility.ShowError(ex.Message);
				return(false);
				} //catch
			finally {
				// Both COM references are released here whether the load succeeded or threw. The
				// IsComObject check keeps ReleaseComObject from being called on an object that is
				// not a COM wrapper.
				if(oFile != null)
					if (System.Runtime.InteropServices.Marshal.IsComObject(oFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(oFile);

				if(oServer != null)
					if (System.Runtime.InteropServices.Marshal.IsComObject(oServer)) System.Runtime.InteropServices.Marshal.ReleaseComObject(oServer);
				} //finally
			} //GetExistingRecord()
		/// <summary>
		/// Builds _newMhssSuicideFormsRecord from the current control values and returns true, or
		/// shows an error and returns false. The record is always created fresh, so fields no
		/// branch assigns keep the definition's initial values. In EDIT mode it reads
		/// _mhssSuicideFormsRecord, which must already be loaded.
		/// </summary>
		private bool LoadOutputRecord() {
			StringCollection sEx = new StringCollection();

			try {
				_newMhssSuicideFormsRecord = new SuicideLibrary.MHSS_SUICIDE_FORMS_DataFields_Definition();
				
				switch(strOp) {
					case "ADD" :
						_newMhssSuicideFormsRecord.strSuicideFormIEN = null;
						// GenerateCaseNumber returns null after showing its own error, so the null
						// or blank check turns that into a stop here.
						_newMhssSuicideFormsRecord.strCaseNumber = GenerateCaseNumber();
						if(_newMhssSuicideFormsRecord.strCaseNumber == null || _newMhssSuicideFormsRecord.strCaseNumber.Trim() == "")
							throw new Exception("Cannot continue due to case number not being generated");
						break;
					case "EDIT" :
						// In EDIT mode the record keeps its server IEN and its existing case
						// number; only ADD creates a new case number.
						_newMhssSuicideFormsRecord.strSuicideFormIEN = _mhssSuicideFormsRecord.strSuicideFormIEN;
						_newMhssSuicideFormsRecord.strCaseNumber = _mhssSuicideFormsRecord.strCaseNumber;
						break;
					default :
						throw new Exception("strOp (" + strOp + ") is invalid");
					}
				
				//++++++++++++++++
				//ACT
				_newMhssSuicideFormsRecord.strActCode = Utility.GetCode(SuiLib.SuicideCodeSets.ActCodes, cboSelfDestructiveAct.Text);

				//++++++++++++++++
				//Community Code
				_newMhssSuicideFormsRecord.strActCommunity = cdsCommunity.Text;

				//++++++++++++++++
				//Contributing Factor If Other
				_newMhssSuicideFormsRecord.strContribFactorIfOther = txtCFOther.Text;

				//++++++++++++++++
				//New Date Created
				_newMhssSuicideFormsRecord.strDateCreated = strOp == "ADD" ? DateFunctions.DateToFMDateStr(DateTime.Today) : _mhssSuicideFormsRecord.strDateCreated;

				//++++++++++++++++
				//Date of Act
				_newMhssSuicideFormsRecord.strDateOfAct = DateFunctions.DateToFMDateStr(mdpDateOfAct.DateValue);

				//++++++++++++++++
				//Disposition
				_newMhssSuicideFormsRecord.strDisposition = cdsDisposition.Text;

				//++++++++++++++++
				//Disposition If Other
				_newMhssSuicideFormsRecord.strDispositionIfOther = txtDisposition2.Text;

				//++++++++++++++++
				//Education
				_newMhssSuicideFormsRecord.strEducationCode = Utility.GetCode(SuiLib.SuicideCodeSets.EducationLevelCodes, cboEducation.Text);

				//++++++++++++++++
				//Employed
				_newMhssSuicideFormsRecord.strEmployedCode = Utility.GetCode(SuiLib.SuicideCodeSets.EmploymentStatusCodes, cboEmploymentStatus.Text);

				//++++++++++++++++
				//Edu Other Text
				_newMhssSuicideFormsRecord.strHighestGradeCompleted = txtEduOther.Text;

				//++++++++++++++++
				//Lethality
				_newMhssSuicideFormsRecord.strLethalityCode = Utility.GetCode(SuiLib.SuicideCodeSets.LethalityCodes, cboLethality.Text);

				//++++++++++++++++
				//Local Case Number
				_newMhssSuicideFormsRecord.strLocalCaseNumber = txtCaseNumber.Text;

				//++++++++++++++++
				//Location of Act If Other
				_newMhssSuicideFormsRecord.strLocationIfOther = txtActLocation.Text;

				//++++++++++++++++
				//Location Of Act
				_newMhssSuicideFormsRecord.strLocationOfActCode = Utility.GetCode(SuiLib.SuicideCodeSets.ActLocationCodes, cboLocationOfAct.Text);

				//++++++++++++++++
				//Method If Other
				_newMhssSuicideFormsRecord.strMethodIfOther = txtMethodOther.Text;

				//++++++++++++++++
				//Narrative
				_newMhssSuicideFormsRecord.strNarrative = txtNarrative.Text;

				//++++++++++++++++
				//Patient
				_newMhssSuicideFormsRecord.strPatientName = ePatient.Name;

				//++++++++++++++++
				//Previous Attempts
				_newMhssSuicideFormsRecord.strPreviousAttemptsCode = Utility.GetCode(SuiLib.SuicideCodeSets.PreviousAttemptsCodes, cboPreviousAttempts.Text);

				//++++++++++++++++
				//Provider
				_newMhssSuicideFormsRecord.strProvider = cdsProvider.Text;

				//++++++++++++++++
				//Relation If Other
				_newMhssSuicideFormsRecord.strRelationIfOther = null;

				//++++++++++++++++
				//Relationship Status
				_newMhssSuicideFormsRecord.strRelationshipStatusCode = Utility.GetCode(SuiLib.SuicideCodeSets.RelationshipStatusCodes, cboRelationshipStatus.Text);

				//++++++++++++++++
				//Substance Use
				if(chkSANone.Checked)
					_newMhssSuicideFormsRecord.strSubstanceUse = "1";

				// The three substance-use checks run in sequence with no else, so when more than
				// one box is checked the last match wins, in the order None, then AlcoholAndDrugs,
				// then Unknown. When none is checked, strSubstanceUse is not assigned.
				if(chkSAAlcoholAndDrugs.Checked)
					_newMhssSuicideFormsRecord.strSubstanceUse = "2";

				if(chkSAUnknown.Checked)
					_newMhssSuicideFormsRecord.strSubstanceUse = "U";

				//++++++++++++++++
				//Methods
				int intMethodCount = GetMethodCount();
				// The methods array is sized by GetMethodCount. Each checked box below writes the
				// next slot, so that count must cover exactly these nine checkboxes. The stored
				// order follows the order of the if statements, not the order of the boxes on
				// screen.
				if(intMethodCount > 0) {
					int index = 0;
					_newMhssSuicideFormsRecord.strMethodsCodes = new string[intMethodCount];

					if(chkMethodCarbonMonoxide.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.CarbonMonoxide;
						index ++;
						}
					if(chkMethodGunshot.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.Gunshot;
						index++;
						}
					if(chkMethodHanging.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.Hanging;
						index++;
						}
					if(chkMethodJumping.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.Jumping;
						index++;
						}
					if(chkMethodMotorVehicle.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.MotorVehicle;
						index++;
						}
					if(chkMethodOther.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.Other;
						// strMethodIfOther is already set from txtMethodOther above; this
						// assignment uses the same text.
						_newMhssSuicideFormsRecord.strMethodIfOther = txtMethodOther.Text;
						index++;
						}
					if(chkMethodOverdose.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.Overdose;
						index++;
						}
					if(chkMethodStabbing.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.StabbingLaceration;
						index++;
						}
					if(chkMethodUnknown.Checked) {
						_newMhssSuicideFormsRecord.strMethodsCodes[index] = SuiLib.SuicideMethods.Unknown;
						index++;
						}
					}
                //++++++++++++++++
                //Contributing Factors
                int intCFCount = GetCFCount();
                // The slots are filled in this if order, which differs from the order of tests in
                // GetCFCount; only the total has to agree. For example, with Legal and Divorce
                // checked the count is 2 and the array becomes [Divorce, Legal].
                if (intCFCount > 0) {
                    #region
                    int index = 0;
                    _newMhssSuicideFormsRecord.strContributingFactorsCodes = new string[intCFCount];

                    if (chkCFDeathOfFriendOrRelative.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.DeathOfFriendOrRelative;
                        index++;
                    }
                    if (chkCFDivorce.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.DivorceSeparationBreakupOfRelationship;
                        index++;
                    }
                    if (chkCFFinancial.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.FinancialStress;
                        index++;
                    }
                    if (chkCFLegal.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.Legal;
                        index++;
                    }
                    if (chkCFMental.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.HistoryOfMentalIllness;
                        index++;
                    }
                    if (chkCFOccEduProblem.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.OccupationalEducationalProblem;
                        index++;
                    }
                    if (chkCFOther.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.Other;
                        _newMhssSuicideFormsRecord.strContribFactorIfOther = txtCFOther.Text;
                        index++;
                    }
                    if (chkCFPhysical.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.HistoryOfPhysicalIllness;
                        index++;
                    }
                    if (chkCFSubstanceAbuse.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.HistoryOfSubstanceAbuseDependence;
                        index++;
                    }
                    if (chkCFSuicideFriendOrRelative.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.SuicideOfFriendOrRelative;
                        index++;
                    }
                    if (chkCFUnknown.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.Unknown;
                        index++;
                    }
                    if (chkCFVictimCurrent.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.VictimOfAbuseCurrent;
                        index++;
                    }
                    if (chkCFVictimPast.Checked) {
                        _newMhssSuicideFormsRecord.strContributingFactorsCodes[index] = SuiLib.SuicideContributingFactors.VictimOfAbusePast;
                        index++;
                    }
                    #endregion
                }
				//++++++++++++++++
				//Substance Use - Alcohol and/or Drugs (Use ListView)
				sEx.Clear();
				// Drug entries are only written when AlcoholAndDrugs is checked and the list has
				// rows. List columns 1, 2 and 5 supply the code, the display text and the "other"
				// free text. Every row must therefore have at least six subitems.
				if(chkSAAlcoholAndDrugs.Checked && lvSASubstances.Items.Count > 0) {
					_newMhssSuicideFormsRecord.strDrugsAbusedCodes = new string[lvSASubstances.Items.Count];
					_newMhssSuicideFormsRecord.strDrugsAbusedText = new string[lvSASubstances.Items.Count];

					for(int i = 0; i <= lvSASubstances.Items.Count - 1; i++) {
						_newMhssSuicideFormsRecord.strDrugsAbusedCodes[i] = lvSASubstances.Items[i].SubItems[1].Text;
						_newMhssSuicideFormsRecord.strDrugsAbusedText[i] = lvSASubstances.Items[i].SubItems[2].Text;

						// Only rows whose text begins with "OTHER" add column 5 to sEx, so
						// strDrugsAbusedOtherText can be shorter than the code array, as in
						// GetExistingRecord.
						if(_newMhssSuicideFormsRecord.strDrugsAbusedText[i].Length >= 5 && _newMhssSuicideFormsRecord.strDrugsAbusedText[i].Substring(0, 5).ToUpper() == "OTHER") {							
							sEx.Add(lvSASubstances.Items[i].SubItems[5].Text);
							}
						}

					if(sEx.Count > 0) {
						_newMhssSuicideFormsRecord.strDrugsAbusedOtherText = new string[sEx.Count];
						for(int i = 0; i <= sEx.Count - 1; i++) {
							_newMhssSuicideFormsRecord.strDrugsAbusedOtherText[i]= sEx[i];
							}
						}
					}

				//++++++++++++++++
				//Substance Use - Overdose If Other (Use ListView)
				sEx.Clear();
				// Overdose substances are written only when the Overdose method box is checked.
				// This keeps list rows from being saved when overdose is not a selected method.
				if(chkMethodOverdose.Checked && lvODUsing.Items.Count > 0) {
					_newMhssSuicideFormsRecord.strMethodOverdosedCodes = new string[lvODUsing.Items.Count];
					_newMhssSuicideFormsRecord.strMethodOverdosedText = new string[lvODUsing.Items.Count];

					for(int i = 0; i <= lvODUsing.Items.Count - 1; i++) {
						_newMhssSuicideFormsRecord.strMethodOverdosedCodes[i] = lvODUsing.Items[i].SubItems[1].Text;
						_newMhssSuicideFormsRecord.strMethodOverdosedText[i] = lvODUsing.Items[i].SubItems[2].Text;

						if(_newMhssSuicideFormsRecord.strMethodOverdosedText[i].Length >= 5 && _newMhssSuicideFormsRecord.strMethodOverdosedText[i].Substring(0, 5).ToUpper() == "OTHER") {
							sEx.Add(lvODUsing.Items[i].SubItems[5].Text);
							}
						}

					if(sEx.Count > 0) {
						_newMhssSuicideFormsRecord.strMethodOverdosedOtherText = new string[sEx.Count];
						for(int i = 0; i <= sEx.Count - 1; i++) {
							_newMhssSuicideFormsRecord.strMethodOverdosedOtherText[i]= sEx[i];
							}
						}
					}
				return(true);
				} //try
			catch(Exception ex) {
				Utility.ShowError(ex.Message);
				return(false);
				} //catch
			} //LoadOutputRecord()
		/// <summary>
		/// Builds a case number as ASUFAC code + date of act in MMDDYYYY + patient handle padded on
		/// the left with zeros to 10 digits. For example, with ASUFAC "123456" and handle 4521, the
		/// result is "123456", then the eight date digits, then "0000004521". Returns null after
		/// showing an error if any part is blank.
		/// </summary>
		private String GenerateCaseNumber() {
			try {
				//First, find the facility code (ASUFAC)
				String sASUFAC = GetASUFACCode();
				// GetASUFACCode returns "" on its own failure after showing its own message, so
				// this check stops generation and a second message follows.
				if(sASUFAC == null || sASUFAC.Trim() == "")
					throw new Exception("Case number generation failed because the location ID in the site context was not set");
				
				//Second, the date of the suicide act in MMDDYYYY format
				String sDMY = FormatDateMMDDYYYY(mdpDateOfAct.DateValue, false);
				if(sDMY == null || sDMY.Trim() == "")
					throw new Exception("Case number generation failed because the MMDDYYYY date format function failed");
				
				//Third, the 10 digit patient ien in the 2 digit MH environment
				String sPatientIEN = Utility.PadStringLeft(ePatient.Handle.ToString().Trim(), 10, "0");
				if(sPatientIEN == null || sPatientIEN.Trim() == "")
					throw new Exception("Case number generation failed because the patient IEN is invalid");
				
				//Fourth, create the case number by concatenating the 3 portions we've just generated
				String sCaseNumber = sASUFAC + sDMY  + sPatientIEN;
				
				return(sCaseNumber);
				} //try
			catch(Exception ex) {
				Utility.ShowError(ex.Message);
				return(null);
				}
			}
		/// <summary>
		/// Reads the ASUFAC value, field .12, from the LOCATION file entry for eSite.Handle.
		/// Returns the value, or "" after showing an error. Unlike GetExistingRecord, it has no
		/// finally block, so its COM objects are not released explicitly.
		/// </summary>
		private String GetASUFACCode() {
			IHSCMDAOLib.IServer oServer = new IHSCMDAOLib.ServerClass();
			IHSCMDAOLib.IMFile oFile = null;

			try {
				//Connect to server
				if(!oServer.Connect())
					throw new Exception("Unable to connect to server: " + oServer.LastError);
				
				//Get LOCATION.ASUFAC field from LOCATION file
				oFile = oServer.CreateFileObject() as IHSCMDAOLib.IMFile;
				oFile.File = "LOCATION";
				oFile.IEN = eSite.Handle.ToString();
				// Max = 1 combined with the record-count check below means a result is returned
				// only when exactly one LOCATION entry comes back.
				oFile.Max = 1;
				oFile.FieldAttributes = true;
				// Maps the name "ASUFAC" to field number ".12", so get_Value("ASUFAC", null) below
				// reads that field.
				oFile.set_Field("ASUFAC", ".12");

				if(!oFile.OpenFile())
					throw new Exception("Unable to open the LOCATION file: " + oFile.LastError);

				int intRC = oFile.RecordCount;
				if(intRC == 0)
					throw new Exception("No records were returned for IEN " + eSite.Handle);
				else if(intRC > 1)
						throw new Exception("More than one record was returned for IEN " + eSite.Handle + ", unable to continue.");

				return(oFile.get_Value("ASUFAC", null));
				} //try
			catch(Exception ex) {
				Utility.ShowError(ex.Message);
				return("");
				} //catch
			} //GetASUFACCode()
		/// <summary>
		/// Calls the BEHOAMH FORMIENS RPC with the loaded form's IEN and splits the reply into
		/// lines. Each line is split on ':' and, if the part before the first colon equals strName,
		/// the part after it is taken. Because strIEN starts as the whole reply, it is returned
		/// unchanged when no line matches. When several lines match, the last one wins.
		/// </summary>
		private String GetIEN(String strName) {
			try {
				String strIEN = eSession.CallRPCStr("BEHOAMH FORMIENS", _mhssSuicideFormsRecord.strSuicideFormIEN);
				//Use our ParseData() function to break the data up into lines
				StringCollection sCol = Utility.ParseData(strIEN, "^", CRLF, false);
				for(int i = 0; i <= sCol.Count - 1; i++) {
					String[] ar = sCol[i].ToString().Split(':');
					// For a line with no colon, ar has one element. A match there makes ar[1]
					// throw, and the catch then returns "".
					if(ar[0] == strName)
						strIEN = ar[1];
					}
				return(strIEN);
				} //try
			catch(Exception ex) {
				Utility.ShowError(ex.Message);
				return("");
				}
			}
        #endregion
    }
}
