/*
 * Provides shared form helpers for picking items and showing a patient's face sheet. The two
 * MultiChoose overloads open frmMultiChooser as a modal dialog and return its SelectedItems as a
 * HybridDictionary. They differ in how they report a cancel or an error. PrintFaceSheet and
 * DisplayFaceSheet each fetch the patient's face data through the class's PATIENT instance with
 * GETFACEDATA, then walk it in the same section order. One builds a single text report for a
 * vcPrint preview; the other builds label~value rows for frmDisplayTextData. Errors in every
 * method are shown through Utility.ShowError and are not rethrown.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using SELNONEX;
using GalvoZa.BEH;
using vcPrint;
using FENLEVEL.VC.Common;
using GalvoZa.BEH.DATA;
using GalvoZa.BEH.MDAO.FORMS;

namespace GalvoZa.BEH.MDAO
	{
	/// <summary>
	/// Each instance creates its own PATIENT object when it is constructed. No method relies on
	/// another having run first, so any public method can be called on a fresh instance.
	/// </summary>
	public class CommonFormFunctions
		{
		/* PRIVATE VARIABLES */
		private const string ModuleName = "clsCommonForms";
		/// <summary>
		/// Used by both face sheet methods to call GETFACEDATA, and kept for the life of this
		/// instance.
		/// </summary>
		private PATIENT PatientFunctions = new PATIENT();


		/*----CONSTRUCTORS--------------------------------------------------------------*/

		/*******************************************************************************
		* CLASS NEW *
		*******************************************************************************/
		public CommonFormFunctions()
			{
			}
		
		/*----PUBLIC TYPES--------------------------------------------------------------*/

		public enum ChooserDataType
			{
			/// <summary>
			/// Every value is set explicitly and they run from 0 to 37 with no gaps. A new member
			/// therefore needs a number chosen by hand, and stored or compared numbers stay stable
			/// if members are reordered.
			/// </summary>
			Providers = 0,
			Facilities = 1,
			ICDDiagnosticCategories = 2,
			CPTProcedureCodes = 3,
			DRG = 4,
			ReferralTemplates = 5,
			ReferralLetters = 6,
			Communities = 7,
			SuicideDisposition = 8,
			SuicideSubstancesUsed = 9,
			SuicideMethodDrugs = 10,
			Beneficiaries = 11,
			Tribes = 12,
			States = 13,
			Religions = 14,
			Relationships = 15,
			Employers = 16,
			Insurers = 17,
			GroupInsurance = 18,
			Drugs = 19,
			Users = 20,
			HospitalLocations = 21,
			Priorities = 22,
			PickLists = 23,
			ImmunizationReactions = 24,
			MHSSPersonalHistoryFactors = 25,
			MHSSActivities = 26,
			MHSSTypesOfContact = 27,
			MHSSProblemPOVs = 28,
			MHSSDispositions = 29,
			MHSSAxisIVs = 30,
			Clinics = 31,
			Locations = 32,
			Patients = 33,
			RCISLocalServiceCategories = 34,
			Supervisors = 35,
			Generic = 36,
			DataList = 37
			}

		/// <summary>
		/// Has a single member, RCIS, with the value 0.
		/// </summary>
		public enum DocumentChooserType
			{
			RCIS = 0
			}

		/// <summary>
		/// Both MultiChoose overloads pass this value to the frmMultiChooser constructor to choose
		/// which kind of list the dialog shows.
		/// </summary>
		public enum MultiChooserType
			{
			ICD_Diagnosis = 0,
			CPT_Procedure = 1
			}

		/// <summary>
		/// Values are explicit from 0 to 11, one per document kind, so their order in source does
		/// not affect the numbers.
		/// </summary>
		public enum RCISDocuments
			{
			PCC_VISIT_FORM = 0,
			SPECIALTY_CLINIC_NOTES = 1,
			PRENATAL_RECORDS = 2,
			SIGNED_TUBAL_CONSENT = 3,
			FACE_SHEET = 4,
			HEALTH_SUMMARY = 5,
			MOST_RECENT_EKG = 6,
			HISTORY_AND_PHYSICAL = 7,
			XRAY_REPORT = 8,
			XRAY_FILM = 9,
			CONSULTATION_REPORT = 10,
			MOST_RECENT_LAB_REPORT = 11
			}

		/// <summary>
		/// Two modes, ADD as 0 and VIEW as 1.
		/// </summary>
		public enum TIUHeaderControlMode
			{
			ADD = 0,
			VIEW = 1
			}
		
		public enum TIUNoteTitleTypes
			{
			BehavioralHealth = 0
			}

		/// <summary>
		/// Four explicit values, 0 through 3.
		/// </summary>
		public enum VisitBrowserTypes
			{
			IBHGroupVisit = 0,
			IBHAdminEntry = 1,
			IBHVisitEncounter = 2,
			IBHVisitRecord = 3
			}
		
		/*----PUBLIC FUNCTIONS----------------------------------------------------------*/
	
			
		/*******************************************************************************
		* Function MultiChoose *
		*******************************************************************************/
		public HybridDictionary MultiChoose(ref ICSS_Session gSession, CommonFormFunctions.MultiChooserType DataType, bool blGetNotes, IWin32Window Owner)
			{
			// Returns the form's SelectedItems only when the dialog was not cancelled and at least
			// one item was chosen. Cancel, a null selection, an empty selection and any exception
			// all return null, so a caller cannot tell them apart. The finally block disposes the
			// form on every path, including the early returns.
			frmMultiChooser f = new frmMultiChooser(ref gSession, DataType, blGetNotes);

			try
				{
				// ShowDialog blocks until the user closes the form. blCancelled and SelectedItems
				// are read after that and before the finally block disposes the form.
				f.ShowDialog(Owner);
				if(f.blCancelled)
					{return null;}
				else
					{
					if(f.SelectedItems != null)
						{
						// An empty dictionary is treated the same as no selection and gives null.
						if(f.SelectedItems.Count > 0)
							{
							HybridDictionary hd = new HybridDictionary();
							hd = f.SelectedItems;
							return hd;
							}
						else
							{return null;}
						}
					else
						{return null;}
					}
				}
			catch(Exception e)
				{
				// The message is prefixed with the module label and method name. The caller then
				// gets null, just as it would after a cancel.
				Utility.ShowError("clsCommonForms: MultiChoose: " + e.Message);
				return null;
				}
			finally
				{
				((System.ComponentModel.Component) (f)).Dispose();
				f = null;
				}
			}
		
		/*******************************************************************************
		* Function MultiChoose *
		*******************************************************************************/
		public HybridDictionary MultiChoose(ref ICSS_Session gSession, CommonFormFunctions.MultiChooserType DataType, bool blGetNotes, HybridDictionary ExistingData, IWin32Window Owner)
			{
			// Unlike the first overload, this one passes ExistingData to the chooser and signals
			// outcomes with sentinel keys. A cancel returns a one-entry dictionary {"0":
			// "Cancelled"}. An exception returns {"-1": message}. Only a null or empty selection
			// gives null. A caller must check for these keys before treating the entries as chosen
			// items.
			HybridDictionary ret = new HybridDictionary();
			// ExistingData goes only to the form's constructor; this method does not read it.
			frmMultiChooser f = new frmMultiChooser(ref gSession, DataType, blGetNotes, ExistingData);
			try
				{
				f.ShowDialog(Owner);
				if(f.blCancelled)
					{
					// The key "0" tells a cancel apart from null, which here means the dialog
					// closed with nothing selected.
					ret.Add("0", "Cancelled");
					return ret;
					}
				else
					{
					if(f.SelectedItems != null)
						{
						if(f.SelectedItems.Count > 0)
							{
							// On success the result is the form's own SelectedItems object, not
							// ret's earlier contents.
							ret = f.SelectedItems;
							return ret;
							}
						else
							{return null;}
						}
					else
						{return null;}
					}
				}
			catch(Exception e)
				{
				Utility.ShowError("clsCommonForms: MultiChoose: " + e.Message);
				// The key "-1" carries the exception text, so a caller can tell a failure apart
				// from both a cancel and an empty result.
				ret.Add("-1", e.Message);
				return ret;
				}
			finally
				{
				((System.ComponentModel.Component) (f)).Dispose();
				f = null;
				}
			}

		/********************************************************************************
		* PrintFaceSheet *
		*
		* Print the patient's Face Sheet.
		*******************************************************************************/
		public void PrintFaceSheet(ref ICSS_Session gSession, string strPatientIEN)
			{
			// Builds the whole face sheet as one string and sends it to the vcPrint preview. The
			// finally block releases p as a COM object whether or not an exception occurred.
			vcPrintXClass p = new vcPrint.vcPrintXClass();
			string strPrintData = null;
			string strAssessTitle = "Patient Face Sheet";
			string strHeader = null;
			// strPrefix and strPostfix wrap each section title, giving lines like
			// "-------------------- Patient Data --------------------".
			string strPrefix = "-------------------- ";
			string strPostfix = " --------------------";
			// Reused by each repeating section to hold the upper bound of the array that drives
			// that section's loop.
			int intMaxSubscript = -1;
			string strReturn = "\r\n";
			// A space followed by CRLF. It is appended wherever the report needs a blank separator
			// line.
			string strReturn2 = " " + strReturn;

			try
				{
				GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields Patient = new GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields();
				GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Call_Parameters Send = new GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Call_Parameters();
				// The call parameters carry only the patient IEN.
				Send.GFD_00_PatientIEN = strPatientIEN;
				Patient = PatientFunctions.GETFACEDATA(ref gSession, Send);
				// If the result equals a newly constructed return object, the call is treated as
				// having returned nothing. The exception then goes to the catch below, which shows
				// an error, and no preview opens.
				if(Patient.Equals(new GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields()))
					throw new Exception("No data returned from GETFACEDATA");

				// Passed as the header argument to Preview2. The & sequences are left for Preview2
				// to handle.
				strHeader = "&l&d&cPATIENT FACE DATA SHEET&rPAGE&p" + strReturn;

				// The report opens with two blank separator lines before the first section.
				strPrintData = strReturn2;
				strPrintData += strReturn2;

				strPrintData += strPrefix + "Patient Record Information" + strPostfix + strReturn;
				// These two dates are printed without a blank check, unlike the later fields, so
				// whatever string the server returned goes straight to FMDateStrToDate.
				strPrintData += "Date Established: " + DateFunctions.FMDateStrToDate(Patient.GFD_02_strOrigEntryDate).ToShortDateString() + strReturn;
				strPrintData += "Last Updated: " + DateFunctions.FMDateStrToDate(Patient.GFD_03_strLastUpdate).ToShortDateString() + strReturn;
				
				strPrintData += strReturn2;
				strPrintData += strPrefix + "Patient Data" + strPostfix + strReturn;
				
				strPrintData += "Name: " + Patient.GFD_01_strPatientName + strReturn;

				// GetUpperBound(0) >= 0 means the array has at least one element. The names are
				// joined on one line; for example, {"A","B"} prints "Aliases: A, B".
				if(Patient.GFD_66_NAMES_Names != null && Patient.GFD_66_NAMES_Names.GetUpperBound(0) >= 0)
					{
					strPrintData += "Aliases: ";
					for(int a = 0; a <= Patient.GFD_66_NAMES_Names.GetUpperBound(0); a++)
						{
						if(a > 0)
							{strPrintData += ", ";}
						strPrintData += Patient.GFD_66_NAMES_Names[a];
						}
					strPrintData += strReturn;
					}

				// From here on, a scalar field is printed only if it is non-blank after Trim. Trim
				// on a null field throws NullReferenceException, which the catch turns into an
				// error message, and no sheet is printed.
				if(Patient.GFD_43_strEligibilityStatus.Trim() != "")
					{strPrintData += "Eligibility Status: " + Patient.GFD_43_strEligibilityStatus + strReturn;}
				if(Patient.GFD_04_strSSN.Trim() != "")
					{strPrintData += "SSN: " + Patient.GFD_04_strSSN + strReturn;}
				if(Patient.GFD_05_strSSNStatus.Trim() != "")
					{strPrintData += "Social Security Status: " + Patient.GFD_05_strSSNStatus + strReturn;}
				
				if(Patient.GFD_06_strSex.Trim() != "")
					{strPrintData += "Sex: " + Patient.GFD_06_strSex + strReturn;}
				if(Patient.GFD_07_strDOB.Trim() != "")
					{strPrintData += "Birthdate: " + DateFunctions.FMDateStrToDate(Patient.GFD_07_strDOB).ToShortDateString() + strReturn;}
				if(Patient.GFD_08_strAge.Trim() != "")
					{strPrintData += "Age: " + Patient.GFD_08_strAge + " " + Patient.GFD_09_strAgeUnit + strReturn;}
			
				if(Patient.GFD_10_strClass.Trim() != "")
					{strPrintData += "Class: " + Patient.GFD_10_strClass + strReturn;}
				if(Patient.GFD_11_strCommunity.Trim() != "")
					{strPrintData += "Community: " + Patient.GFD_11_strCommunity + strReturn;}
				if(Patient.GFD_12_strCounty.Trim() != "")
					{strPrintData += "County: " + Patient.GFD_12_strCounty + strReturn;}
			
				if(Patient.GFD_13_strAddress1.Trim() != "")
					{strPrintData += "Address: " + Patient.GFD_13_strAddress1 + strReturn;}
				// The second and third address lines have no label, so they read as continuation
				// lines under "Address:".
				if(Patient.GFD_14_strAddress2.Trim() != "")
					{strPrintData += Patient.GFD_14_strAddress2 + strReturn;}
				if(Patient.GFD_15_strAddress3.Trim() != "")
					{strPrintData += Patient.GFD_15_strAddress3 + strReturn;}
				if(Patient.GFD_16_strCity.Trim() != "")
					{strPrintData += "City: " + Patient.GFD_16_strCity + strReturn;}
				if(Patient.GFD_17_strState.Trim() != "")
					{strPrintData += "State: " + Patient.GFD_17_strState + strReturn;}
				if(Patient.GFD_18_strZipcode.Trim() != "")
					{strPrintData += "Zipcode: " + Patient.GFD_18_strZipcode + strReturn;}
			
				if(Patient.GFD_19_strPhone.Trim() != "")
					{strPrintData += "Phone: " + Patient.GFD_19_strPhone + strReturn;}
				if(Patient.GFD_42_strEmployer.Trim() != "")
					{strPrintData += "Employer: " + Patient.GFD_42_strEmployer + strReturn;}
				if(Patient.GFD_20_strWorkPhone.Trim() != "")
					{strPrintData += "Work Phone: " + Patient.GFD_20_strWorkPhone + strReturn;}
				
				if(Patient.GFD_21_strTribe.Trim() != "")
					{strPrintData += "Tribe: " + Patient.GFD_21_strTribe + strReturn;}
				if(Patient.GFD_22_strTribalQuantum.Trim() != "")
					{strPrintData += "Tribal Quantum: " + Patient.GFD_22_strTribalQuantum + strReturn;}
				if(Patient.GFD_23_strIndianQuantum.Trim() != "")
					{strPrintData += "Indian Quantum: " + Patient.GFD_23_strIndianQuantum + strReturn;}
				if(Patient.GFD_24_strTribalEnrollmentNumber.Trim() != "")
					{strPrintData += "Enrollment Number: " + Patient.GFD_24_strTribalEnrollmentNumber + strReturn;}
				if(Patient.GFD_25_strBirthplaceCity.Trim() != "")
					{strPrintData += "Birthplace: " + Patient.GFD_25_strBirthplaceCity + ", " + Patient.GFD_26_strBirthplaceState + strReturn;}
				if(Patient.GFD_27_strReligion.Trim() != "")
					{strPrintData += "Religion: " + Patient.GFD_27_strReligion + strReturn;}
				// Home locations and additional registration info use the same comma join as the
				// aliases.
				if(Patient.GFD_67_HOME_Homes != null && Patient.GFD_67_HOME_Homes.GetUpperBound(0) >= 0)
					{
					strPrintData += "Additional Home Locations: ";
					for(int a = 0; a <= Patient.GFD_67_HOME_Homes.GetUpperBound(0); a++)
						{
						if(a > 0)
							{strPrintData += ", ";}
						strPrintData += Patient.GFD_67_HOME_Homes[a];
						}
					strPrintData += strReturn;
					}
				if(Patient.GFD_68_ADD_AdditionalRegistrationInfos != null && Patient.GFD_68_ADD_AdditionalRegistrationInfos.GetUpperBound(0) >= 0)
					{
					strPrintData += "Additional Registration Info: ";
					for(int a = 0; a <= Patient.GFD_68_ADD_AdditionalRegistrationInfos.GetUpperBound(0); a++)
						{
						if(a > 0)
							{strPrintData += ", ";}
						strPrintData += Patient.GFD_68_ADD_AdditionalRegistrationInfos[a];
						}
					strPrintData += strReturn;
					}

				strPrintData += strReturn2;
				strPrintData += strPrefix + "Family Information" + strPostfix + strReturn;
				if(Patient.GFD_28_strFathersName .Trim() != "")
					{strPrintData += "Father's Name: " + Patient.GFD_28_strFathersName + strReturn;}
				if(Patient.GFD_29_strFathersBirthplaceCity.Trim() != "")
					{strPrintData += "Father's Birthplace: " + Patient.GFD_29_strFathersBirthplaceCity + ", " + Patient.GFD_30_strFathersBirtplaceState + strReturn;}
				if(Patient.GFD_31_strMothersName.Trim() != "")
					{strPrintData += "Mother's Name: " + Patient.GFD_31_strMothersName + strReturn;}
				if(Patient.GFD_32_strMothersBirthplaceCity.Trim() != "")
					{strPrintData += "Mother's Birthplace: " + Patient.GFD_32_strMothersBirthplaceCity + ", " + Patient.GFD_33_strMothersBirthplaceState + strReturn;}
				
				// The tribe section appears only when at least one tribe name exists. Quantums are
				// indexed with the same i, so the two arrays must be the same length; a shorter
				// quantum array throws and aborts the whole sheet.
				if(Patient.GFD_50_TRIBE_strTribeNames != null && Patient.GFD_50_TRIBE_strTribeNames.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_50_TRIBE_strTribeNames.GetUpperBound(0);
					strPrintData += strReturn2;
					strPrintData += strPrefix + "Additional Tribe Information" + strPostfix + strReturn;
					for(int i=0; i <= intMaxSubscript; i++)
						{
						strPrintData += "Tribe Name: " + Patient.GFD_50_TRIBE_strTribeNames[i] + strReturn;
						strPrintData += "Tribe Quantum: " + Patient.GFD_51_TRIBE_strTribeQuantums[i] + strReturn;
						// A blank line follows each tribe entry, which separates the entries.
						strPrintData += strReturn2;
						}
					}

				strPrintData += strReturn2;
				// The Emergency Contact header is always printed, even when every contact field
				// below is blank.
				strPrintData += strPrefix + "Emergency Contact Information" + strPostfix + strReturn;
				if(Patient.GFD_34_strEmergencyContactName.Trim() != "")
					{strPrintData += "Emergency Contact: " + Patient.GFD_34_strEmergencyContactName + strReturn;}
				if(Patient.GFD_35_strEmergencyContactAddress1.Trim() != "")
					{strPrintData += "Address: " + Patient.GFD_35_strEmergencyContactAddress1 + strReturn;}
				if(Patient.GFD_36_strEmergencyContactAddress2.Trim() != "")
					{strPrintData += "Address2: " + Patient.GFD_36_strEmergencyContactAddress2 + strReturn;}
				if(Patient.GFD_37_strEmergencyContactAddress3.Trim() != "")
					{strPrintData += "Address3: " + Patient.GFD_37_strEmergencyContactAddress3 + strReturn;}
				if(Patient.GFD_38_strEmergencyContactCity.Trim() != "")
					{strPrintData += "City: " + Patient.GFD_38_strEmergencyContactCity + strReturn;}
				if(Patient.GFD_39_strEmergencyContactState.Trim() != "")
					{strPrintData += "State: " + Patient.GFD_39_strEmergencyContactState + strReturn;}
				if(Patient.GFD_40_strEmergencyContactZipcode.Trim() != "")
					{strPrintData += "Zipcode: " + Patient.GFD_40_strEmergencyContactZipcode + strReturn;}
				if(Patient.GFD_41_strEmergencyContactPhone.Trim() != "")
					{strPrintData += "Phone: " + Patient.GFD_41_strEmergencyContactPhone + strReturn;}

				// Insurer names drive the loop. Policy numbers and policy dates are read at the
				// same index, so all three arrays must line up entry for entry.
				if(Patient.GFD_54_PI_strInsurerNames != null && Patient.GFD_54_PI_strInsurerNames.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_54_PI_strInsurerNames.GetUpperBound(0);
					strPrintData += strReturn2;
					strPrintData += strPrefix + "Insurance Information" + strPostfix + strReturn;
					for(int i=0; i <= intMaxSubscript; i++)
						{
						strPrintData += "Insurer Name: " + Patient.GFD_54_PI_strInsurerNames[i] + strReturn;
						strPrintData += "Policy Number: " + Patient.GFD_55_PI_strPolicyNumbers[i] + strReturn;
						strPrintData += "Effective Date: " + DateFunctions.FMDateStrToDate(Patient.GFD_56_PI_strPolicyDates[i]).ToShortDateString() + strReturn;
						strPrintData += strReturn2;
						}
					}

				// The Medicaid section needs a non-null ID and at least one eligibility date. The
				// eligibility dates set the number of coverages; term dates and coverage types are
				// read at the same index.
				if(Patient.GFD_57_MCD_strMedicaidID != null && Patient.GFD_58_MCD_strEligibilityDates != null && Patient.GFD_58_MCD_strEligibilityDates.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_58_MCD_strEligibilityDates.GetUpperBound(0); // total number of entries
					strPrintData += strReturn2;
					strPrintData += strPrefix + "Medicaid Information" + strPostfix + strReturn;
					strPrintData += "Medicaid ID: " + Patient.GFD_57_MCD_strMedicaidID + strReturn;
					strPrintData += strReturn2;
					for(int i=0; i <= intMaxSubscript; i++)
						{
						// i + 1 numbers the coverages from 1. With two eligibility dates, the
						// report shows "Coverage 1:" and "Coverage 2:".
						strPrintData += "Coverage " + Convert.ToString(i + 1) + ": " + strReturn;
						strPrintData += "------------------------" + strReturn;
						strPrintData += "Eligibility Date: " + DateFunctions.FMDateStrToDate(Patient.GFD_58_MCD_strEligibilityDates[i]).ToShortDateString() + strReturn;
						strPrintData += "End Of Coverage Date: " + DateFunctions.FMDateStrToDate(Patient.GFD_59_MCD_strTermDates[i]).ToShortDateString() + strReturn;
						strPrintData += "Coverage Type: " + Patient.GFD_60_MCD_strCoverageTypes[i] + strReturn;
						// The primary caregiver is a single value, not an array, so the same name
						// repeats under every Medicaid coverage.
						strPrintData += "Primary Caregiver: " + Patient.GFD_61_MCD_strPrimaryCareGiverName + strReturn;
						strPrintData += strReturn2;
						}
					}

				// Medicare follows the Medicaid layout with its own ID and parallel date and type
				// arrays, but it has no caregiver line.
				if(Patient.GFD_62_MCR_strMedicareID != null && Patient.GFD_63_MCR_strEligibilityDates != null && Patient.GFD_63_MCR_strEligibilityDates.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_63_MCR_strEligibilityDates.GetUpperBound(0);
					strPrintData += strReturn2;
					strPrintData += strPrefix + "Medicare Information" + strPostfix + strReturn;
					strPrintData += "Medicare ID: " + Patient.GFD_62_MCR_strMedicareID + strReturn;
					strPrintData += strReturn2;
					for(int i=0; i <= intMaxSubscript; i++)
						{
						strPrintData += "Coverage " + Convert.ToString(i + 1) + ": " + strReturn;
						strPrintData += "------------------------" + strReturn;
						strPrintData += "Eligibility Date: " + DateFunctions.FMDateStrToDate(Patient.GFD_63_MCR_strEligibilityDates[i]).ToShortDateString() + strReturn;
						strPrintData += "End Of Coverage Date: " + DateFunctions.FMDateStrToDate(Patient.GFD_64_MCR_strTermDates[i]).ToShortDateString() + strReturn;
						strPrintData += "Coverage Type: " + Patient.GFD_65_MCR_CoverageTypes[i] + strReturn;
						// Adds an extra CRLF, so Medicare coverages are spaced one line further
						// apart than Medicaid ones.
						strPrintData += strReturn2 + strReturn;
						}
					}
			
				// Facility IENs are read at the same index as the names that drive the loop.
				if(Patient.GFD_52_REGS_strFacilityNames != null && Patient.GFD_52_REGS_strFacilityNames.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_52_REGS_strFacilityNames.GetUpperBound(0);
					strPrintData += strReturn2;
					strPrintData += strPrefix + "Other Registrations" + strPostfix + strReturn;
					for(int i=0; i <= intMaxSubscript; i++)
						{
						strPrintData += "Facility Name: " + Patient.GFD_52_REGS_strFacilityNames[i] + strReturn;
						strPrintData += "Facility IEN: " + Patient.GFD_53_REGS_strFacilityIENs[i] + strReturn;
						strPrintData += strReturn2;
						}
					}

				strPrintData += strReturn2;
				// The Service Information header is always printed, and its fields follow the same
				// non-blank rule as earlier.
				strPrintData += strPrefix + "Service Information" + strPostfix + strReturn;
				if(Patient.GFD_44_strVeteran.Trim() != "")
					{strPrintData += "Veteran: " + Patient.GFD_44_strVeteran + strReturn;}
				if(Patient.GFD_45_strLastServiceBranch.Trim() != "")
					{strPrintData += "Service Branch: " + Patient.GFD_45_strLastServiceBranch + strReturn;}
				if(Patient.GFD_46_strLastEntryDate.Trim() != "")
					{strPrintData += "Last Entry Date: " + DateFunctions.FMDateStrToDate(Patient.GFD_46_strLastEntryDate).ToShortDateString() + strReturn;}
				if(Patient.GFD_47_strLastSeparationDate.Trim() != "")
					{strPrintData += "Last Separation Date: " + DateFunctions.FMDateStrToDate(Patient.GFD_47_strLastSeparationDate).ToShortDateString() + strReturn;}
				if(Patient.GFD_48_strServiceConnected.Trim() != "")
					{strPrintData += "Service Connected: " + Patient.GFD_48_strServiceConnected + strReturn;}
				if(Patient.GFD_49_strClaimNumber.Trim() != "")
					{strPrintData += "Claim Number: " + Patient.GFD_49_strClaimNumber + strReturn;}
				
				//Add a section indicating the end of the data that is to be displayed
				strPrintData += strReturn2;
				// Marks the end of the report, so a reader of the preview can see the data was not
				// cut short.
				strPrintData += strPrefix + "End Of Data" + strPostfix + strReturn;

				// The report text, title and header are handed to Preview2 together with the
				// remaining arguments, which are fixed values.
				p.Preview2(strPrintData, strAssessTitle, strHeader, null, null, 80, true, true);
				return;
				}
			catch(Exception e)
				{
				// The error is shown and the method returns normally. The caller gets no signal
				// that printing failed.
				Utility.ShowError("clsCommonForms: PrintFaceSheet: " + e.Message);
				return;
				}
			finally
				{
				// ReleaseComObject is called only when p is a COM wrapper. This also runs after an
				// exception, so the print object is released on every path.
				if (System.Runtime.InteropServices.Marshal.IsComObject(p)) System.Runtime.InteropServices.Marshal.ReleaseComObject(p);
				p = null;
				}
			}

		/********************************************************************************
		* DisplayFaceSheet *
		*
		* Display the patient's Face Sheet.
		*******************************************************************************/
		public void DisplayFaceSheet(ref ICSS_Session gSession, string strPatientIEN)
			{
			// Shows the same face data on screen instead of printing it. Each entry in Collection1
			// is one row built as label, "~", then value. Section titles sit on the value side
			// behind an empty label. The sections and their conditions mirror PrintFaceSheet,
			// except that the two record dates come before the first heading and the tribe section
			// is titled "Tribe Information".
			StringCollection Collection1 = new StringCollection();
			string strPrefix = "------------- ";
			string strPostfix = " -------------";
			int intMaxSubscript = -1;
			// A row with an empty label and a single space as its value, used as the blank
			// separator between sections.
			string strPrefix2 = "~ ";
			// Holds a list row while its values are joined with ", ", before the row is added as
			// one entry.
			string strTmp = null;
			
			try
				{
				GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields Patient = new GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields();
				GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Call_Parameters Send = new GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Call_Parameters();
				Send.GFD_00_PatientIEN = strPatientIEN;
				Patient = PatientFunctions.GETFACEDATA(ref gSession, Send);
				// The same empty-result check as PrintFaceSheet. Throwing here means no form is
				// shown and only the error message appears.
				if(Patient.Equals(new GalvoZa.BEH.DATA.DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields()))
					throw new Exception("No data returned from GETFACEDATA");

				// The record dates are listed first and converted without a blank check, before
				// any section heading.
				Collection1.Add("Date Established~" + DateFunctions.FMDateStrToDate(Patient.GFD_02_strOrigEntryDate).ToShortDateString());
				Collection1.Add("Last Updated~" + DateFunctions.FMDateStrToDate(Patient.GFD_03_strLastUpdate).ToShortDateString());
				Collection1.Add(strPrefix2);
				// The leading "~" leaves the label column empty so the heading shows in the value
				// column.
				Collection1.Add("~" + strPrefix + "Patient Information" + strPostfix);

				Collection1.Add("Name~" + Patient.GFD_01_strPatientName);
				
				if(Patient.GFD_66_NAMES_Names != null && Patient.GFD_66_NAMES_Names.GetUpperBound(0) >= 0)
					{
					// All aliases go into a single row rather than one row each. For example,
					// {"A","B"} becomes "Aliases~A, B".
					strTmp ="Aliases~";
					for(int a = 0; a <= Patient.GFD_66_NAMES_Names.GetUpperBound(0); a++)
						{
						if(a > 0)
							{strTmp += ", ";}
						strTmp += Patient.GFD_66_NAMES_Names[a];
						}
					Collection1.Add(strTmp);
					}

				// A row is added only when the field is non-blank after Trim. A null field throws
				// inside Trim, and the exception ends the whole display.
				if(Patient.GFD_43_strEligibilityStatus.Trim() != "")
					{Collection1.Add("Eligibility Status~" + Patient.GFD_43_strEligibilityStatus);}
				if(Patient.GFD_04_strSSN.Trim() != "")
					{Collection1.Add("SSN~" + Patient.GFD_04_strSSN);}
				if(Patient.GFD_05_strSSNStatus.Trim() != "")
					{Collection1.Add("Social Security Status~" + Patient.GFD_05_strSSNStatus);}
				if(Patient.GFD_06_strSex.Trim() != "")
					{Collection1.Add("Sex~" + Patient.GFD_06_strSex);}
				if(Patient.GFD_07_strDOB.Trim() != "")
					{Collection1.Add("Birthdate~" + DateFunctions.FMDateStrToDate(Patient.GFD_07_strDOB).ToShortDateString());}
				if(Patient.GFD_08_strAge.Trim() != "")
					{Collection1.Add("Age~" + Patient.GFD_08_strAge + " " + Patient.GFD_09_strAgeUnit);}
				
				if(Patient.GFD_10_strClass.Trim() != "")
					{Collection1.Add("Class~" + Patient.GFD_10_strClass);}
				if(Patient.GFD_11_strCommunity.Trim() != "")
					{Collection1.Add("Community~" + Patient.GFD_11_strCommunity);}
				if(Patient.GFD_12_strCounty.Trim() != "")
					{Collection1.Add("County~" + Patient.GFD_12_strCounty);}
				
				if(Patient.GFD_13_strAddress1.Trim() != "")
					{Collection1.Add("Address~" + Patient.GFD_13_strAddress1);}
				// Continuation address lines get an empty label, so they sit under the "Address"
				// row.
				if(Patient.GFD_14_strAddress2.Trim() != "")
					{Collection1.Add("~" + Patient.GFD_14_strAddress2);}
				if(Patient.GFD_15_strAddress3.Trim() != "")
					{Collection1.Add("~" + Patient.GFD_15_strAddress3);}
				if(Patient.GFD_16_strCity.Trim() != "")
					{Collection1.Add("City~" + Patient.GFD_16_strCity);}
				if(Patient.GFD_17_strState.Trim() != "")
					{Collection1.Add("State~" + Patient.GFD_17_strState);}
				if(Patient.GFD_18_strZipcode.Trim() != "")
					{Collection1.Add("Zipcode~" + Patient.GFD_18_strZipcode);}
				
				if(Patient.GFD_19_strPhone.Trim() != "")
					{Collection1.Add("Phone~" + Patient.GFD_19_strPhone);}
				if(Patient.GFD_42_strEmployer.Trim() != "")
					{Collection1.Add("Employer~" + Patient.GFD_42_strEmployer);}
				if(Patient.GFD_20_strWorkPhone.Trim() != "")
					{Collection1.Add("Work Phone~" + Patient.GFD_20_strWorkPhone);}
				
				if(Patient.GFD_21_strTribe.Trim() != "")
					{Collection1.Add("Tribe~" + Patient.GFD_21_strTribe);}
				if(Patient.GFD_22_strTribalQuantum.Trim() != "")
					{Collection1.Add("Tribal Quantum~" + Patient.GFD_22_strTribalQuantum);}
				if(Patient.GFD_23_strIndianQuantum.Trim() != "")
					{Collection1.Add("Indian Quantum~" + Patient.GFD_23_strIndianQuantum);}
				if(Patient.GFD_24_strTribalEnrollmentNumber.Trim() != "")
					{Collection1.Add("Enrollment Number~" + Patient.GFD_24_strTribalEnrollmentNumber);}
				// Only the birthplace city is checked. A blank state still leaves a trailing ", "
				// in the value.
				if(Patient.GFD_25_strBirthplaceCity.Trim() != "")
					{Collection1.Add("Birthplace~" + Patient.GFD_25_strBirthplaceCity + ", " + Patient.GFD_26_strBirthplaceState);}
				if(Patient.GFD_27_strReligion.Trim() != "")
					{Collection1.Add("Religion~" + Patient.GFD_27_strReligion);}
				if(Patient.GFD_67_HOME_Homes != null && Patient.GFD_67_HOME_Homes.GetUpperBound(0) >= 0)
					{
					strTmp = "Additional Home Locations~";
					for(int a = 0; a <= Patient.GFD_67_HOME_Homes.GetUpperBound(0); a++)
						{
						if(a > 0)
							{strTmp += ", ";}
						strTmp += Patient.GFD_67_HOME_Homes[a];
						}
					Collection1.Add(strTmp);
					}
				if(Patient.GFD_68_ADD_AdditionalRegistrationInfos != null && Patient.GFD_68_ADD_AdditionalRegistrationInfos.GetUpperBound(0) >= 0)
					{
					strTmp = "Additional Registration Info~";
					for(int a = 0; a <= Patient.GFD_68_ADD_AdditionalRegistrationInfos.GetUpperBound(0); a++)
						{
						if(a > 0)
							{strTmp += ", ";}
						strTmp += Patient.GFD_68_ADD_AdditionalRegistrationInfos[a];
						}
					Collection1.Add(strTmp);
					}

				Collection1.Add(strPrefix2);
				Collection1.Add("~" + strPrefix + "Family Information" + strPostfix);
				if(Patient.GFD_28_strFathersName.Trim() != "")
					{Collection1.Add("Father's Name~" + Patient.GFD_28_strFathersName);}
				if(Patient.GFD_29_strFathersBirthplaceCity.Trim() != "")
					{Collection1.Add("Father's Birthplace~" + Patient.GFD_29_strFathersBirthplaceCity + ", " + Patient.GFD_30_strFathersBirtplaceState);}
				if(Patient.GFD_31_strMothersName.Trim() != "")
					{Collection1.Add("Mother's Name~" + Patient.GFD_31_strMothersName);}
				if(Patient.GFD_32_strMothersBirthplaceCity.Trim() != "")
					{Collection1.Add("Mother's Birthplace~" + Patient.GFD_32_strMothersBirthplaceCity + ", " + Patient.GFD_33_strMothersBirthplaceState);}

				if(Patient.GFD_50_TRIBE_strTribeNames != null && Patient.GFD_50_TRIBE_strTribeNames.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_50_TRIBE_strTribeNames.GetUpperBound(0);
					// The literal "~ " here is the same blank row as strPrefix2.
					Collection1.Add("~ ");
					Collection1.Add("~" + strPrefix + "Tribe Information" + strPostfix);
					for(int i=0; i <= intMaxSubscript; i++)
						{
						// Tribe names and quantums are read at the same index, so the quantum
						// array must be at least as long as the name array.
						Collection1.Add("Tribe Name~" + Patient.GFD_50_TRIBE_strTribeNames[i]);
						Collection1.Add("Tribe Quantum~" + Patient.GFD_51_TRIBE_strTribeQuantums[i]);
						Collection1.Add(strPrefix2);
						}
					}

				Collection1.Add(strPrefix2);
				// The Emergency Contact heading is always added, even when none of its fields
				// produce a row.
				Collection1.Add("~" + strPrefix + "Emergency Contact Information" + strPostfix);
				if(Patient.GFD_34_strEmergencyContactName.Trim() != "")
					{Collection1.Add("Emergency Contact~" + Patient.GFD_34_strEmergencyContactName);}
				if(Patient.GFD_35_strEmergencyContactAddress1.Trim() != "")
					{Collection1.Add("Address~" + Patient.GFD_35_strEmergencyContactAddress1);}
				if(Patient.GFD_36_strEmergencyContactAddress2.Trim() != "")
					{Collection1.Add("Address2~" + Patient.GFD_36_strEmergencyContactAddress2);}
				if(Patient.GFD_37_strEmergencyContactAddress3.Trim() != "")
					{Collection1.Add("Address3~" + Patient.GFD_37_strEmergencyContactAddress3);}
				if(Patient.GFD_38_strEmergencyContactCity.Trim() != "")
					{Collection1.Add("City~" + Patient.GFD_38_strEmergencyContactCity);}
				if(Patient.GFD_39_strEmergencyContactState.Trim() != "")
					{Collection1.Add("State~" + Patient.GFD_39_strEmergencyContactState);}
				if(Patient.GFD_40_strEmergencyContactZipcode.Trim() != "")
					{Collection1.Add("Zipcode~" + Patient.GFD_40_strEmergencyContactZipcode);}
				if(Patient.GFD_41_strEmergencyContactPhone.Trim() != "")
					{Collection1.Add("Phone~" + Patient.GFD_41_strEmergencyContactPhone);}

				if(Patient.GFD_54_PI_strInsurerNames != null && Patient.GFD_54_PI_strInsurerNames.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_54_PI_strInsurerNames.GetUpperBound(0);
					Collection1.Add(strPrefix2);
					Collection1.Add("~" + strPrefix + "Insurance Information" + strPostfix);
					for(int i=0; i <= intMaxSubscript; i++)
						{
						// Three parallel arrays are read at index i; the insurer names set the
						// count.
						Collection1.Add("Insurer Name~" + Patient.GFD_54_PI_strInsurerNames[i]);
						Collection1.Add("Policy Number~" + Patient.GFD_55_PI_strPolicyNumbers[i]);
						Collection1.Add("Effective Date~" + DateFunctions.FMDateStrToDate(Patient.GFD_56_PI_strPolicyDates[i]).ToShortDateString());
						Collection1.Add(strPrefix2);
						}
					}

				if(Patient.GFD_57_MCD_strMedicaidID != null && Patient.GFD_58_MCD_strEligibilityDates != null && Patient.GFD_58_MCD_strEligibilityDates.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_58_MCD_strEligibilityDates.GetUpperBound(0);
					Collection1.Add(strPrefix2);
					Collection1.Add("~" + strPrefix + "Medicaid Information" + strPostfix);
					Collection1.Add("Medicaid ID~" + Patient.GFD_57_MCD_strMedicaidID);
					Collection1.Add(strPrefix2);
					for(int i=0; i <= intMaxSubscript; i++)
						{
						// The coverage number row and the dashed row each have a blank value, so
						// they act as sub-headings within the Medicaid section.
						Collection1.Add("Coverage " + Convert.ToString(i + 1) + "~ ");
						Collection1.Add("------------------------~ ");
						Collection1.Add("Eligibility Date~" + DateFunctions.FMDateStrToDate(Patient.GFD_58_MCD_strEligibilityDates[i]).ToShortDateString());
						Collection1.Add("End Of Coverage Date~" + DateFunctions.FMDateStrToDate(Patient.GFD_59_MCD_strTermDates[i]).ToShortDateString());
						Collection1.Add("Coverage Type~" + Patient.GFD_60_MCD_strCoverageTypes[i]);
						// The single caregiver name repeats in every coverage block, as it does in
						// the printed sheet.
						Collection1.Add("Primary Caregiver~" + Patient.GFD_61_MCD_strPrimaryCareGiverName);
						Collection1.Add(strPrefix2);
						}
					}

				if(Patient.GFD_62_MCR_strMedicareID != null && Patient.GFD_63_MCR_strEligibilityDates != null && Patient.GFD_63_MCR_strEligibilityDates.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_63_MCR_strEligibilityDates.GetUpperBound(0);
					Collection1.Add(strPrefix2);
					Collection1.Add("~" + strPrefix + "Medicare Information" + strPostfix);
					Collection1.Add("Medicare ID~" + Patient.GFD_62_MCR_strMedicareID);
					Collection1.Add(strPrefix2);
					for(int i=0; i <= intMaxSubscript; i++)
						{
						Collection1.Add("Coverage " + Convert.ToString(i + 1) + "~ ");
						Collection1.Add("------------------------~ ");
						// Medicare rows match the Medicaid layout but omit the caregiver.
						Collection1.Add("Eligibility Date~" + DateFunctions.FMDateStrToDate(Patient.GFD_63_MCR_strEligibilityDates[i]).ToShortDateString());
						Collection1.Add("End Of Coverage Date~" + DateFunctions.FMDateStrToDate(Patient.GFD_64_MCR_strTermDates[i]).ToShortDateString());
						Collection1.Add("Coverage Type~" + Patient.GFD_65_MCR_CoverageTypes[i]);
						Collection1.Add(strPrefix2);
						}
					}
			
				if(Patient.GFD_52_REGS_strFacilityNames != null && Patient.GFD_52_REGS_strFacilityNames.GetUpperBound(0) >= 0)
					{
					intMaxSubscript = Patient.GFD_52_REGS_strFacilityNames.GetUpperBound(0);
					Collection1.Add(strPrefix2);
					Collection1.Add("~" + strPrefix + "Other Registrations" + strPostfix);
					for(int i=0; i <= intMaxSubscript; i++)
						{
						// Facility names set the count, and IENs are read at the same index.
						Collection1.Add("Facility Name~" + Patient.GFD_52_REGS_strFacilityNames[i]);
						Collection1.Add("Facility IEN~" + Patient.GFD_53_REGS_strFacilityIENs[i]);
						Collection1.Add(strPrefix2);
						}
					}

				Collection1.Add(strPrefix2);
				// The Service Information heading is always added. Its fields are then filtered by
				// the same non-blank rule.
				Collection1.Add("~" + strPrefix + "Service Information" + strPostfix);
				if(Patient.GFD_44_strVeteran.Trim() != "")
					{Collection1.Add("Veteran~" + Patient.GFD_44_strVeteran);}
				if(Patient.GFD_45_strLastServiceBranch.Trim() != "")
					{Collection1.Add("Service Branch~" + Patient.GFD_45_strLastServiceBranch);}
				if(Patient.GFD_46_strLastEntryDate.Trim() != "")
					{Collection1.Add("Last Entry Date~" + DateFunctions.FMDateStrToDate(Patient.GFD_46_strLastEntryDate).ToShortDateString());}
				if(Patient.GFD_47_strLastSeparationDate.Trim() != "")
					{Collection1.Add("Last Separation Date~" + DateFunctions.FMDateStrToDate(Patient.GFD_47_strLastSeparationDate).ToShortDateString());}
				if(Patient.GFD_48_strServiceConnected.Trim() != "")
					{Collection1.Add("Service Connected~" + Patient.GFD_48_strServiceConnected);}
				if(Patient.GFD_49_strClaimNumber.Trim() != "")
					{Collection1.Add("Claim Number~" + Patient.GFD_49_strClaimNumber);}
				
				Collection1.Add(strPrefix2);
				Collection1.Add("~" + strPrefix + "End Of Data" + strPostfix);

				// The form receives the rows along with the window title, a heading and the two
				// column titles. It is shown modally without an owner and disposed after it
				// closes.
				frmDisplayTextData frm1 = new frmDisplayTextData(Collection1, "Patient Face Data", "FACE SHEET", "Data Element", "Value");
				frm1.ShowDialog();
				frm1.Dispose();
				}
			catch(Exception e)
				{
				// The method returns no value, so after an error the caller gets only the message
				// box and no indication in code.
				Utility.ShowError("clsCommonForms: DisplayFaceSheet: " + e.Message);
				}
			}
			
		}
	}
