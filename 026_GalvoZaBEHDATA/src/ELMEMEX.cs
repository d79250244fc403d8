/*
 * Declares the data shapes for a set of lookup and referral calls and has no behaviour of its own.
 * Shared enums at the top give named codes for payor, referral type, patient type, letter type and
 * edit kind. Each nested class then groups a call's input struct with the struct that holds one
 * returned record. The list lookups mostly take the same four inputs: a filter string, a record
 * cap and two further strings. The referral, template, letter and patient classes carry wide
 * records. All members are public fields, so nothing here checks, converts or orders values, and
 * callers fill and read them directly.
 */
using System;

namespace GalvoZa.BEH.DATA
{
	/// <summary>
	/// The outer class works only as a container: the enums and nested classes are reached through
	/// the type name, as in DATA_DEFINITIONS.REFERRAL.EDITREFERRAL_Call_Parameters, so creating an
	/// instance gives access to nothing extra.
	/// </summary>
	public class DATA_DEFINITIONS
	{
		/// <summary>
		/// This constructor and the one in every nested class have empty bodies and set no state.
		/// </summary>
		public DATA_DEFINITIONS()
		{
		}
		#region Enumerations

		/// <summary>
		/// Numbering starts at 1, so default(Payors) or a cast from 0 gives a value with no named
		/// member, and Enum.IsDefined returns false for it. The referral structs hold the payor as
		/// a plain int, so nothing in this file rejects a value outside 1 to 8.
		/// </summary>
		public enum Payors
		{
			GARRALIN = 1,
			MEDICARE = 2,
			MEDICAID = 3,
			PRIVATE = 4,
			PATIENT = 5,
			VA = 6,
			OTHER = 7,
			WORKMANS_COMP = 8
		}

		/// <summary>
		/// ReferralTypes.GARRALIN and Payors.GARRALIN are both 1, but they belong to separate
		/// enums. Converting one to the other only works through the int value, so keep the two
		/// numbers in step if either changes.
		/// </summary>
		public enum ReferralTypes
		{
			CHS = 0,
			GARRALIN = 1,
			InHouse = 2,
			Other = 3
		}

		/// <summary>
		/// The referral, template and letter structs below keep patient type as a string rather
		/// than this enum, so a value of this type must be converted before it is stored there.
		/// </summary>
		public enum PatientTypes
		{
			InPatient = 0,
			OutPatient = 1
		}

		/// <summary>
		/// AHCCCS is the 0 member, so an unset value of this enum reads as AHCCCS.
		/// </summary>
		public enum ReferralLetterTypes
		{
			AHCCCS = 0,
			STANDARD = 1
		}

		/// <summary>
		/// InsertRecord is the 0 member, so an edit kind left unset reads as an insert rather than
		/// as an error.
		/// </summary>
		public enum RPCEditTypes
		{
			InsertRecord = 0,
			EditRecord = 1,
			DeleteRecord = 2
		}
		#endregion

		/// <summary>
		/// Pairs the input and the one-row output of the location lookup. The lookups in
		/// CPT_PROCEDURES, ICD_DIAGNOSES, VENDORS, DRG, PROVIDERS, REFERRAL_TEMPLATE, COMMUNITIES
		/// and SERVICECATS use the same four-field input layout, each with its own prefix.
		/// </summary>
		public class FACILITIES
		{
			public FACILITIES()
			{
			}
		
			/// <summary>
			/// The numbers in the field names follow declaration order. A new instance starts with
			/// null strings and a record cap of 0.
			/// </summary>
			public struct GETLOCATIONS_Call_Parameters
			{
				public string GL_0_strFilter;
				public int GL_1_intMaxRecordsToReturn;
				public string GL_2_strMore;
				public string GL_3_strParam;
			}

			/// <summary>
			/// Both fields come back as strings, while the referral edit struct takes facility IENs
			/// as long. A value taken from this record must be parsed before it goes into
			/// EDITREFERRAL_Call_Parameters.
			/// </summary>
			public struct GETLOCATIONS_Return_Fields
			{
				public string strFacilityName;
				public string strFacilityIEN;
			}
		}

		public class CPT_PROCEDURES
		{
			public CPT_PROCEDURES()
			{
			}
			
			/// <summary>
			/// The layout matches the location lookup with GC_ as the prefix. COMMUNITIES also uses
			/// GC_, with two-digit numbers, so the two are told apart by their enclosing class and
			/// not by field name.
			/// </summary>
			public struct GETCPTLIST_Call_Parameters
			{
				public string GC_0_strFilter;
				public int GC_1_intMaxRecordsToReturn;
				public string GC_2_strMore;
				public string GC_3_strParam;
			}

			/// <summary>
			/// All three fields are strings, but ER_30_intCPTIENs in the referral edit struct holds
			/// long values, so each strCPTIEN must be parsed before it is added there.
			/// </summary>
			public struct GETCPTLIST_Return_Fields
			{
				public string strCPTCode;
				public string strCPTDescription;
				public string strCPTIEN;
			}
		}

		public class ICD_DIAGNOSES
		{
			public ICD_DIAGNOSES()
			{
			}
			
			public struct GETDXLIST_Call_Parameters
			{
				public string GD_0_strFilter;
				public int GD_1_intMaxRecordsToReturn;
				public string GD_2_strMore;
				public string GD_3_strParam;
			}
			
			/// <summary>
			/// As with the CPT record, strDXIEN is text and ER_28_intICD9IENs takes long values.
			/// </summary>
			public struct GETDXLIST_Return_Fields
			{
				public string strDXCode;
				public string strDXDescription;
				public string strDXIEN;
			}
		}

		public class VENDORS
		{
			public VENDORS()
			{
			}
			
			public struct GETVENDORS_Call_Parameters
			{
				public string GV_0_strFilter;
				public int GV_1_intMaxRecordsToReturn;
				public string GV_2_strMore;
				public string GV_3_strParam;
			}
			
			/// <summary>
			/// strVendorIEN is a string, while ER_05_intVendorIEN in the edit struct is long.
			/// </summary>
			public struct GETVENDORS_Return_Fields
			{
				public string strVendorName;
				public string strVendorEIN;
				public string strVendorIEN;
			}
		}

		public class DRG
		{
			public DRG()
			{
			}
			
			/// <summary>
			/// Uses the four-letter prefix DRGL_ where the other lookups use two or three letters.
			/// </summary>
			public struct GETDRGLIST_Call_Parameters
			{
				public string DRGL_0_strFilter;
				public int DRGL_1_intMaxRecordsToReturn;
				public string DRGL_2_strMore;
				public string DRGL_3_strParam;
			}
			
			/// <summary>
			/// Only an IEN and a description come back here, with no separate code field, unlike
			/// the CPT and DX records.
			/// </summary>
			public struct GETDRGLIST_Return_Fields
			{
				public string strDRGIEN;
				public string strDRGDescription;
			}
		}

		/// <summary>
		/// Holds the shapes for writing one referral, listing a patient's referrals and reading one
		/// referral in full. The write and full-read structs describe much of the same data but use
		/// different types for some of it.
		/// </summary>
		public class REFERRAL
		{
			public REFERRAL()
			{
			}

            /// <summary>
            /// The prefixes 00 to 32 run in declaration order, so inserting a field means
            /// renumbering every later name. Unset DateTime fields hold DateTime.MinValue, unset
            /// bools hold false and unset arrays are null. An unset ER_02_ReferralType reads as
            /// ReferralTypes.CHS because that is its 0 member.
            /// </summary>
            public struct EDITREFERRAL_Call_Parameters
            {
                public DateTime ER_00_dtInitiatedDate;
                /// <summary>
                /// The patient IEN is an int while the other IENs in this struct are long, so it
                /// holds values only up to int.MaxValue (2,147,483,647). GETREFERRALS takes the
                /// same patient as a string.
                /// </summary>
                public int ER_01_intPatientIEN;
                public ReferralTypes ER_02_ReferralType;
                public long ER_03_intFacilityIEN;
                public long ER_04_intProviderIEN;
                public long ER_05_intVendorIEN;
                public long ER_06_intToFacilityIEN;
                public long ER_07_intRCISProviderIEN;
                /// <summary>
                /// Kept as an int rather than Payors: (int)Payors.MEDICAID gives 3, and nothing
                /// here stops a value such as 0 or 9 that has no Payors member.
                /// </summary>
                public int ER_08_intPayor;
                public long ER_09_intICD9CategoryIEN;
                public long ER_10_intCPTCategoryIEN;
                public string ER_11_strPatientType;
                public long ER_12_intClinicIEN;
                public long ER_13_intUserIEN;
                public DateTime ER_14_dtTodaysDate;
                public string ER_15_strPriority;
                public bool ER_16_blAdditionalInfo;
                public DateTime ER_17_dtExpectedBeginDate;
                public DateTime ER_18_dtExpectedEndDate;
                public int ER_19_intEstStayLengthDays;
                public int ER_20_intNumberOfVisits;
                public string ER_21_strPurpose;
                public string ER_22_strNotes;
                public int ER_23_intScheduleWithinDays;
                /// <summary>
                /// The array fields from here on are separate arrays, and nothing in the struct
                /// ties their lengths together. Any pairing by index must be kept by the code that
                /// fills them. Copying this struct copies only the array references, so both copies
                /// share the same arrays.
                /// </summary>
                public long[] ER_24_intServiceCategoryIENs;
                public string[] ER_25_strMedicalFindings;
                public string ER_26_strUnknown;
                public long ER_27_intDRGCategoryIEN;
                public long[] ER_28_intICD9IENs;
                public string[] ER_29_strICD9Notes;
                public long[] ER_30_intCPTIENs;
                public string[] ER_31_strCPTNotes;
                /// <summary>
                /// The referral IEN is a string, while every other IEN in this struct is numeric.
                /// </summary>
                public string ER_32_strReferralIEN;
            }

			/// <summary>
			/// Takes the patient IEN as a string, unlike the int ER_01_intPatientIEN. It also names
			/// its last two inputs MoreString and ParamString where the lookup structs use More and
			/// Param.
			/// </summary>
			public struct GETREFERRALS_Call_Parameters
			{
				public string GR_0_strPatientIEN;
				public int GR_1_intMaxRecordsToReturn;
				public string GR_2_strMoreString;
				public string GR_3_strParamString;
			}
			
			/// <summary>
			/// Every field, dates included, comes back as a string. Date text from here must be
			/// parsed before it can be compared with the DateTime fields of
			/// GETREFERRALDATA_Return_Fields.
			/// </summary>
			public struct GETREFERRALS_Return_Fields
			{
				public string GR_0_strReferralIEN;
				public string GR_1_strReferralNumber;
				public string GR_2_strReferralPurpose;
				public string GR_3_strProviderName;
				public string GR_4_strProviderIEN;
				public string GR_5_strDateInitiated;
				public string GR_6_strEstimatedServiceDate;
				public string GR_7_strActualServiceDate;
			}

            /// <summary>
            /// This is the only input struct in the file whose field names carry no number.
            /// </summary>
            public struct GETREFERRALDATA_Call_Parameters
            {
                public string GRD_strReferralIEN;
                public string GRD_strParams;
            }

            /// <summary>
            /// Numbered 00 to 51 in declaration order. Beyond what EDITREFERRAL_Call_Parameters
            /// writes, it adds names, actual dates, actual length of stay, status and modification
            /// date. GRD_04_strReferralType is a string here, whereas the edit struct uses the
            /// ReferralTypes enum, so moving a read referral back into an edit needs a conversion.
            /// </summary>
            public struct GETREFERRALDATA_Return_Fields
            {
                public string GRD_00_strDataType;
                public DateTime GRD_01_dtInitiatedDate;
                public long GRD_02_intProviderIEN;
                public string GRD_03_strProviderName;
                public string GRD_04_strReferralType;
                public long GRD_05_intFacilityIEN;
                public string GRD_06_strFacilityName;
                public long GRD_07_intVendorIEN;
                public string GRD_08_strVendorName;
                public long GRD_09_intToFacilityIEN;
                public string GRD_10_strToFacilityName;
                public long GRD_11_intRCISProviderIEN;
                public string GRD_12_strRCISProviderName;
                public int GRD_13_intPayor;
                public long GRD_14_intICDCategoryIEN;
                public string GRD_15_strICDCategoryName;
                public long GRD_16_intCPTCategoryIEN;
                public string GRD_17_strCPTCategoryName;
                public string GRD_18_strPatientType;
                public long GRD_19_intClinicIEN;
                public string GRD_20_strClinicName;
                public long GRD_21_intCreatedByUserIEN;
                public string GRD_22_strCreatedByUserName;
                public DateTime GRD_23_dtDateCreated;
                public string GRD_24_strPriority;
                public bool GRD_25_blAdditionalMedicalInfo;
                public DateTime GRD_26_dtExpectedBeginDate;
                public DateTime GRD_27_dtExpectedEndDate;
                public DateTime GRD_28_dtActualBeginDate;
                public DateTime GRD_29_dtActualEndDate;
                public int GRD_30_intEstimatedLengthOfStay;
                public int GRD_31_intActualLengthOfStay;
                public int GRD_32_intNumberOfVisits;
                public string GRD_33_strPurpose;
                public string GRD_34_strNotes;
                public int GRD_35_intScheduleWithinDays;
                public long GRD_36_intDRGIEN;
                public string GRD_37_strDRGName;
                public string GRD_38_strReferralID;
                public string GRD_39_strReferralStatus;
                public DateTime GRD_40_dtDateModified;
                /// <summary>
                /// The arrays below are independent of one another: the type does not tie their
                /// lengths together, and any array left unset is null.
                /// </summary>
                public long[] GRD_41_intICD9IENs;
                public string[] GRD_42_strICD9Codes;
                public string[] GRD_43_strICD9Descriptions;
                public string[] GRD_44_strICD9Notes;
                public string[] GRD_45_strMedFindings;
                public long[] GRD_46_intCPTIENs;
                public string[] GRD_47_strCPTCodes;
                public string[] GRD_48_strCPTDescriptions;
                public string[] GRD_49_strCPTNotes;
                public long[] GRD_50_intServiceCategoryIENs;
                public string[] GRD_51_strServiceCategoryNames;
            }
		}

		/// <summary>
		/// Every field in both structs is a string, including dates, counts and IENs, so none of
		/// them can be used as a date or number without parsing.
		/// </summary>
		public class REFERRAL_LETTERS
		{
			public REFERRAL_LETTERS()
			{
			}
			/// <summary>
			/// Takes a patient IEN, a referral IEN, a flag and a vendor IEN, all as strings.
			/// </summary>
			public struct GETREFLETTER_Call_Parameters
			{
				public string GRL_00_strPatientIEN;
				public string GRL_01_strReferralIEN;
				public string GRL_02_strFlag;
				public string GRL_03_strVendorIEN;
				public string GRL_04_strParam;
			}
			/// <summary>
			/// Numbered 00 to 46 in declaration order, so a new field inserted in the middle means
			/// renumbering the names after it.
			/// </summary>
			public struct GETREFLETTER_Return_Fields
			{
				public string GRL_00_strPatientName;
				public string GRL_01_strPatientID;
				public string GRL_02_strPatientSex;
				public string GRL_03_strPatientDOB;
				public string GRL_04_strPatientSSN;
				public string GRL_05_strPatientAddress;
				public string GRL_06_strPatientCity;
				public string GRL_07_strPatientState;
				public string GRL_08_strPatientZipcode;
				public string GRL_09_strPatientPhone;
				public string GRL_10_strAIDNumber;
				public string GRL_11_strALNumber;
				public string GRL_12_strAName;
				public string GRL_13_strAAddress;
				public string GRL_14_strAPhone;
				public string GRL_15_strAPNumber;
				public string GRL_16_strInitialDate;
				public string GRL_17_strReferralNumber;
				public string GRL_18_strReferringFacility;
				public string GRL_19_strReferringFacilityAddress1;
				public string GRL_20_strReferringFacilityAddress2;
				public string GRL_21_strReferringFacilityCity;
				public string GRL_22_strReferringFacilityState;
				public string GRL_23_strReferringFacilityZipcode;
				public string GRL_24_strReferringFacilityPhone;
				public string GRL_25_strMedicaidPlanName;
				public string GRL_26_strPatientType;
				public string GRL_27_strExpectedBeginDate;
				public string GRL_28_strExpectedEndDate;
				public string GRL_29_strNumberOfVisits;
				public string GRL_30_strLengthOfStay;
				public string GRL_31_strPurpose;
				public string GRL_32_strAdditionalMedicalInformation;
				public string GRL_33_strMedFindings;
				public string GRL_34_strMedicare;
				public string GRL_35_strMedicaid;
				public string GRL_36_strPrivateInsurance;
				public string GRL_37_strLocationAddress;
				public string GRL_38_strLocationCity;
				public string GRL_39_strLocationState;
				public string GRL_40_strLocationZipcode;
				public string GRL_41_strReferringProvider;
				public string GRL_42_strEStatus;
				public string GRL_43_strContactName;
				public string GRL_44_strContactPhone;
				public string GRL_45_strMCDN;
				public string GRL_46_strPID;
			}
		}

		/// <summary>
		/// Holds two lookups with identical shapes, one for providers and one for RCIS providers.
		/// GETRCISPROV_Call_Parameters uses the GR_ prefix, the same as
		/// GETREFERRALS_Call_Parameters, so only the enclosing class tells them apart.
		/// </summary>
		public class PROVIDERS
		{
			public PROVIDERS()
			{
			}
			
			public struct GETPROVIDERS_Call_Parameters
			{
				public string GP_0_strFilter;
				public int GP_1_intMaxRecordsToReturn;
				public string GP_2_strMore;
				public string GP_3_strParam;
			}
			/// <summary>
			/// strProvIEN is a string, while ER_04_intProviderIEN is long, so it must be parsed
			/// before it goes into a referral edit.
			/// </summary>
			public struct	GETPROVIDERS_Return_Fields
			{
				public string strProviderName;
				public string strProvIEN;
			}
			public struct GETRCISPROV_Call_Parameters
			{
				public string GR_0_strFilter;
				public int GR_1_intMaxRecordsToReturn;
				public string GR_2_strMore;
				public string GR_3_strParam;
			}
			public struct	GETRCISPROV_Return_Fields
			{
				public string strProviderName;
				public string strProvIEN;
			}
		}

		public class REFERRAL_TEMPLATE
		{
			public REFERRAL_TEMPLATE()
			{
			}
			public struct GETTEMPLATELIST_Call_Parameters
			{
				public string GTL_0_strFilter;
				public int GTL_1_intMaxRecordsToReturn;
				public string GTL_2_strMore;
				public string GTL_3_strParam;
			}
			public struct GETTEMPLATELIST_Return_Fields
			{
				public string strReferralTemplateIEN;
				public string strReferralTemplateDescription;
			}
			/// <summary>
			/// This input struct has a single field and no numbered prefix.
			/// </summary>
			public struct GETTEMPLATEDATA_Call_Parameters
			{
				public string strReferralTemplateIEN;
			}
			/// <summary>
			/// Numbered 00 to 28. Unlike GETREFERRALDATA_Return_Fields, every value here is a
			/// string, payor, patient type and IENs included, so copying a template into
			/// EDITREFERRAL_Call_Parameters means parsing each numeric field. Fields 20, 21, 23 and
			/// 24 are named Unknown and have no meaning assigned in this file.
			/// </summary>
			public struct GETTEMPLATEDATA_Return_Fields
			{
				public string GTD_00_strDataType;
				public string GTD_01_strReferralType;
				public string GTD_02_strFacilityIEN;
				public string GTD_03_strFacilityName;
				public string GTD_04_strProviderIEN;
				public string GTD_05_strProviderName;
				public string GTD_06_strVendorIEN;
				public string GTD_07_strVendorName;
				public string GTD_08_strToFacilityIEN;
				public string GTD_09_strToFacilityName;
				public string GTD_10_strRCISProviderIEN;
				public string GTD_11_strRCISProviderName;
				public string GTD_12_strPayor;
				public string GTD_13_strICDCategoryIEN;
				public string GTD_14_strICDCategoryDescription;
				public string GTD_15_strCPTCategoryIEN;
				public string GTD_16_strCPTCategoryDescription;
				public string GTD_17_strPatientType;
				public string GTD_18_strDRGCategoryIEN;
				public string GTD_19_strDRGCategoryDescription;
				public string GTD_20_strUnknown1;
				public string GTD_21_strUnknown2;
				public string GTD_22_strPriority;
				public string GTD_23_strUnknown3;
				public string GTD_24_strUnknown4;
				public string GTD_25_strLengthOfStay;
				public string GTD_26_strNumberOfVisits;
				public string GTD_27_strPurpose;
				public string GTD_28_strNotes;
			}
		}

		public class PATIENT
		{
			public PATIENT()
			{
			}
			public struct GETFACEDATA_Call_Parameters
			{
				public string GFD_00_PatientIEN;
			}
			/// <summary>
			/// Numbered 00 to 68. Fields up to 49 are single strings. From 50 on, the tag after the
			/// number (TRIBE, REGS, PI, MCD, MCR, NAMES, HOME, ADD) groups fields into sections,
			/// and within a section the arrays have independent lengths. GFD_57 and GFD_61 are
			/// single strings inside the MCD section, and GFD_62 is a single string inside MCR.
			/// </summary>
			public struct GETFACEDATA_Return_Fields
			{
				public string GFD_00_strDataType;
				public string GFD_01_strPatientName;
				public string GFD_02_strOrigEntryDate;
				public string GFD_03_strLastUpdate;
				public string GFD_04_strSSN;
				public string GFD_05_strSSNStatus;
				public string GFD_06_strSex;
				public string GFD_07_strDOB;
				public string GFD_08_strAge;
				public string GFD_09_strAgeUnit;
				public string GFD_10_strClass;
				public string GFD_11_strCommunity;
				public string GFD_12_strCounty;
				public string GFD_13_strAddress1;
				public string GFD_14_strAddress2;
				public string GFD_15_strAddress3;
				public string GFD_16_strCity;
				public string GFD_17_strState;
				public string GFD_18_strZipcode;
				public string GFD_19_strPhone;
				public string GFD_20_strWorkPhone;
				public string GFD_21_strTribe;
				public string GFD_22_strTribalQuantum;
				public string GFD_23_strIndianQuantum;
				public string GFD_24_strTribalEnrollmentNumber;
				public string GFD_25_strBirthplaceCity;
				public string GFD_26_strBirthplaceState;
				public string GFD_27_strReligion;
				public string GFD_28_strFathersName;
				public string GFD_29_strFathersBirthplaceCity;
				public string GFD_30_strFathersBirtplaceState;
				public string GFD_31_strMothersName;
				public string GFD_32_strMothersBirthplaceCity;
				public string GFD_33_strMothersBirthplaceState;
				public string GFD_34_strEmergencyContactName;
				public string GFD_35_strEmergencyContactAddress1;
				public string GFD_36_strEmergencyContactAddress2;
				public string GFD_37_strEmergencyContactAddress3;
				public string GFD_38_strEmergencyContactCity;
				public string GFD_39_strEmergencyContactState;
				public string GFD_40_strEmergencyContactZipcode;
				public string GFD_41_strEmergencyContactPhone;
				public string GFD_42_strEmployer;
				public string GFD_43_strEligibilityStatus;
				public string GFD_44_strVeteran;
				public string GFD_45_strLastServiceBranch;
				public string GFD_46_strLastEntryDate;
				public string GFD_47_strLastSeparationDate;
				public string GFD_48_strServiceConnected;
				public string GFD_49_strClaimNumber;
				public string[] GFD_50_TRIBE_strTribeNames;
				public string[] GFD_51_TRIBE_strTribeQuantums;
				public string[] GFD_52_REGS_strFacilityNames;
				public string[] GFD_53_REGS_strFacilityIENs;
				public string[] GFD_54_PI_strInsurerNames;
				public string[] GFD_55_PI_strPolicyNumbers;
				public string[] GFD_56_PI_strPolicyDates;
				public string GFD_57_MCD_strMedicaidID;
				public string[] GFD_58_MCD_strEligibilityDates;
				public string[] GFD_59_MCD_strTermDates;
				public string[] GFD_60_MCD_strCoverageTypes;
				public string GFD_61_MCD_strPrimaryCareGiverName;
				public string GFD_62_MCR_strMedicareID;
				public string[] GFD_63_MCR_strEligibilityDates;
				public string[] GFD_64_MCR_strTermDates;
				public string[] GFD_65_MCR_CoverageTypes;
				public string[] GFD_66_NAMES_Names;
				public string[] GFD_67_HOME_Homes;
				public string[] GFD_68_ADD_AdditionalRegistrationInfos;
			}
		}

		public class COMMUNITIES
		{
			public COMMUNITIES()
			{
			}
			/// <summary>
			/// Uses two-digit numbers where the other list-lookup inputs use one digit.
			/// </summary>
			public struct GETCOMMUNITIES_Call_Parameters
			{
				public string GC_00_strFilter;
				public int	  GC_01_intMaxRecordsToReturn;
				public string GC_02_strMore;
				public string GC_03_strParam;
			}

			public struct GETCOMMUNITIES_Return_Fields
			{
				public string GC_00_strCommunityIEN;
				public string GC_01_strCommunityName;
				public string GC_02_strCommunityState;
			}
		}
		
		public class SERVICECATS
		{
			public SERVICECATS()
			{
			}
			public struct GETSERVICECATS_Call_Parameters
			{
				public string GSC_0_strFilter;
				public int GSC_1_intMaxRecordsToReturn;
				public string GSC_2_strMore;
				public string GSC_3_strParam;

			}
			/// <summary>
			/// Both fields come back as strings, while ER_24_intServiceCategoryIENs holds long
			/// values, so each IEN must be parsed before it is added to a referral edit.
			/// </summary>
			public struct GETSERVICECATS_Return_Fields
			{
				public string strServiceCategoryName;
				public string strServiceCategoryIEN;
			}
		}
	}
}
