/*
 * Fetches one patient's record over a single text RPC and unpacks the reply into a
 * GETFACEDATA_Return_Fields object. The reply begins with a record count and then holds
 * CRLF-separated records, each starting with a type tag. A DATA record fills the fixed scalar
 * fields. Tagged sections (MCR, MCD, REGS, TRIBES, HOME, PI, NAMES, ADD) each carry a header and
 * detail rows, and these fill parallel arrays. A malformed section is reported in a warning box
 * and then skipped or nulled, so the other sections still load, while any thrown exception
 * replaces the whole result with an empty object.
 */
using System;
using System.Collections.Specialized;
using GalvoZa.BEH.DATA;
using FENLEVEL.VC.Common;
using SELNONEX;

namespace GalvoZa.BEH.DATA
{
    /// <summary>
    /// Has no fields beyond a name constant, so GETFACEDATA keeps all parsing state in locals and
    /// one instance can serve repeated calls.
    /// </summary>
    public class PATIENT
    {
        /// <summary>
        /// Prefixes the message shown by the catch block, so a parse failure can be traced to this
        /// module and method.
        /// </summary>
        private const String ModuleName = "BELVOTIA"; //Name of this module 

        /// <summary>
        /// The session is passed by ref and is used only for the one RPC call. The method always
        /// returns a non-null object. Sections that were missing, skipped or faulty are left as
        /// null arrays or strings, and after an exception every field is at its default.
        /// </summary>
        public DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields GETFACEDATA(ref ICSS_Session gSession, DATA_DEFINITIONS.PATIENT.GETFACEDATA_Call_Parameters InParms)
        {
            // Remote procedure name sent to the session. The reply text is the only input that
            // gets parsed.
            string strRPCName = "BEHORC5 GETFACEDATA";
            // c1 and c4 are both a backtick. c1 splits fields of a DATA record and of the MCD
            // header, and c4 splits a section header from its detail text.
            string c1 = "`";
            // c1r and c4r are both CRLF, the separator between top-level records in the reply.
            string c1r = "\r\n";
            // Caret, used as the field separator inside each detail row.
            string c2 = "^";
            // Tilde, used as the separator between detail rows of a section.
            string c3 = "~";
            string c4 = "`";
            string c4r = "\r\n";
            // These collections are reassigned for each record and each row, so their contents
            // only hold meaning within the current loop pass.
            StringCollection strcData = new StringCollection();
            StringCollection strcDataFields = new StringCollection();
            StringCollection strcFacilityData = new StringCollection();
            StringCollection strcDataDetails = new StringCollection();
            DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields Ret = new DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields();
            string strData = null;
            Object[] parms;
            // iCount is the shared index for every per-section row loop and is reset by each for
            // statement.
            int iCount = -1;
            string strTest = null;
            // Starts as the top-level record count and is later reused as the row count of the
            // current section. The arrays allocated in the second switch are sized from it.
            int iRecordCount = -1;

            try
            {
                parms = new object[1];
                // The RPC takes only the patient IEN from the call parameters.
                parms[0] = InParms.GFD_00_PatientIEN;
                strData = gSession.CallRPCText(strRPCName, parms);
                // An empty or whitespace-only reply is treated as a failure and reported through
                // the catch block.
                if (strData.Trim() == "")
                {
                    throw new Exception("No data returned from " + strRPCName);
                }
                // The first character must be a minus sign or a digit, which is where the leading
                // count sits. Otherwise the whole reply is treated as error text and reported
                // unchanged.
                strTest = strData.Substring(0, 1);
                if (strTest != "-" && !Utility.IsNumeric(strTest))
                {
                    throw new Exception("Error in call to " + strRPCName + ": " + strData);
                }
                // A count of 0 means the patient has no data, and the empty result is returned
                // without parsing anything.
                iRecordCount = Utility.GetRecordCount(strData, c4r);
                if (iRecordCount == 0)
                    return Ret;

                // The count is stripped before the -1 check, so the error text shown below is the
                // reply body without the count prefix.
                strData = Utility.StripRecordCount(strData, c4r);

                if (iRecordCount == -1)
                {
                    //There was an error on return from the GetRecordCount - probably an error message in the strData
                    if (strData.Trim() == "")
                        throw new Exception("(No error text returned from call)");
                    else
                        throw new Exception(strData);

                }

                string strRecord = "";
                string strData1 = null;
                string strData2 = null;
                string strDataTypeHead = null;
                int iDetailRecordCount = -1;
                string strDataType = null;
                Int32 iFuncOffset = -1;
                string strData4 = null;
                string strData5 = null;
                string strData5Head = null;

                // Each element is one tagged record. Several records can share a tag; a later DATA
                // record overwrites an earlier one, and a later section reallocates its arrays.
                strcData = Utility.SplitRecords(strData, c4r);
                if (strcData == null || strcData.Count <= 0)
                {
                    throw new Exception("No records returned from SplitRecords");
                }
                foreach (string strRec in strcData)
                {
                    strRecord = strRec;
                    // Only field 0 is needed here, for the tag. A DATA record is parsed again with
                    // a different flag in the second switch.
                    strcDataFields = Utility.ParseData(strRecord, c1, c1r, false);
                    // Tags are compared upper-cased and trimmed, so "mcr " matches MCR. DATA
                    // records bypass the header validation block and go straight to the second
                    // switch.
                    strDataType = strcDataFields[0].ToUpper().Trim();
                    if (strDataType != "DATA")
                    {
                        // The last backtick splits a section into header (before it) and detail
                        // text (after it). For "REGS`2`X^1~Y^2" the offset is 6, giving header
                        // "REGS`2" and detail "X^1~Y^2". An offset of 0 or -1 means the header is
                        // empty or absent, so the record is skipped.
                        iFuncOffset = strRec.LastIndexOf(c4);
                        if (iFuncOffset <= 0)
                        {
                            System.Windows.Forms.MessageBox.Show(strDataType + " data is incorrectly defined and will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            continue;
                        }
                        strData4 = strRec.Substring(0, iFuncOffset);
                        strData5Head = strData4.Substring(0, (strData4.Length - 1) + 1);
                        // Header field 0 must repeat the tag. The next field holds the row count,
                        // except for MCR, where field 1 holds the Medicare ID and field 2 holds
                        // the count.
                        strcFacilityData = Utility.ParseData(strData5Head, c4, c4r, false);
                        // Picks where the row count sits in the header and sets
                        // iDetailRecordCount. That value is the minimum number of caret fields
                        // each detail row must have: 3 for MCR and PI, 2 for REGS and TRIBES, and
                        // 1 for the rest.
                        switch (strDataType)
                        {
                            case "MCR":
                                strData1 = strcFacilityData[1];
                                strDataTypeHead = strcFacilityData[2];
                                iDetailRecordCount = 3;
                                break;
                            case "MCD":
                                // MCD keeps the whole raw record because its layout differs. It is
                                // split again in the MCD case of the second switch.
                                strData5 = strRec;
                                // The MCD header has no row count; the count is set from the
                                // parsed rows in the second switch.
                                strDataTypeHead = "0";
                                iDetailRecordCount = 1;
                                break;
                            case "REGS":
                                strData1 = null;
                                strDataTypeHead = strcFacilityData[1];
                                iDetailRecordCount = 2;
                                break;
                            case "TRIBES":
                                strData1 = null;
                                strDataTypeHead = strcFacilityData[1];
                                iDetailRecordCount = 2;
                                break;
                            case "HOME":
                                strData1 = null;
                                strDataTypeHead = strcFacilityData[1];
                                iDetailRecordCount = 1;
                                break;
                            case "PI":
                                strData1 = null;
                                strDataTypeHead = strcFacilityData[1];
                                iDetailRecordCount = 3;
                                break;
                            case "NAMES":
                                strData1 = null;
                                strDataTypeHead = strcFacilityData[1];
                                iDetailRecordCount = 1;
                                break;
                            case "ADD":
                                strData1 = null;
                                strDataTypeHead = strcFacilityData[1];
                                iDetailRecordCount = 1;
                                break;
                            // An unknown tag is reported and skipped, and parsing goes on with the
                            // next record rather than failing the call.
                            default:
                                System.Windows.Forms.MessageBox.Show("Invalid data type: " + strDataType + ", skipping record.", "GETFACEDATA Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                continue;
                        }
                        // Rejects a section whose header tag differs from the record tag or whose
                        // count is not numeric. For MCD the count is the literal "0", so only the
                        // tag check can fail.
                        if (strcFacilityData[0] != strDataType || !Utility.IsNumeric(strDataTypeHead))
                        {
                            System.Windows.Forms.MessageBox.Show(strDataType + " header data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            continue;
                        }
                        iRecordCount = System.Convert.ToInt32(strDataTypeHead);
                        // For every section except MCD, the number of tilde-separated rows must
                        // equal the header count. A header of "2" with three rows makes the
                        // section skipped, so each later array write stays in bounds.
                        if (strDataType != "MCD") // no detail on "MCD"
                        {
                            strData2 = strRec.Substring(iFuncOffset + 1);
                            strcDataDetails = Utility.SplitRecords(strData2, c3);
                            if (strcDataDetails == null || strcDataDetails.Count <= 0)
                            {
                                System.Windows.Forms.MessageBox.Show(strDataType + " detail records are not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                continue;
                            }
                            if (strcDataDetails.Count != iRecordCount)
                            {
                                System.Windows.Forms.MessageBox.Show(strDataType + " detail data record count (" + strcDataDetails.Count + ") does not match the count returned from the RPC call (" + iRecordCount + ").  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                continue;
                            }
                        }
                    }
                    // Fills the result for the current record. Each detail loop below allocates
                    // arrays of the validated count first. If one row has too few fields, it shows
                    // a warning, nulls that section's arrays and breaks out of the row loop only;
                    // later records are still processed.
                    switch (strDataType)
                    {
                        case "DATA":
                            // Re-parsed with the flag set to true. The fixed indexes 0 to 49 below
                            // assume at least 50 fields, and a shorter record throws, which sends
                            // the whole call to the catch block.
                            strcDataFields = Utility.ParseData(strRecord, c1, c1r, true);
                            if (strcDataFields == null || (strcDataFields.Count == 0))
                            {
                                throw new Exception("No fields returned from ParseData");
                            }
                            else
                            {
                                Ret.GFD_00_strDataType = strcDataFields[0];
                                Ret.GFD_01_strPatientName = strcDataFields[1];
                                Ret.GFD_02_strOrigEntryDate = strcDataFields[2];
                                Ret.GFD_03_strLastUpdate = strcDataFields[3];
                                Ret.GFD_04_strSSN = strcDataFields[4];
                                Ret.GFD_05_strSSNStatus = strcDataFields[5];
                                Ret.GFD_06_strSex = strcDataFields[6];
                                Ret.GFD_07_strDOB = strcDataFields[7];
                                Ret.GFD_08_strAge = strcDataFields[8];
                                Ret.GFD_09_strAgeUnit = strcDataFields[9];
                                Ret.GFD_10_strClass = strcDataFields[10];
                                Ret.GFD_11_strCommunity = strcDataFields[11];
                                Ret.GFD_12_strCounty = strcDataFields[12];
                                Ret.GFD_13_strAddress1 = strcDataFields[13];
                                Ret.GFD_14_strAddress2 = strcDataFields[14];
                                Ret.GFD_15_strAddress3 = strcDataFields[15];
                                Ret.GFD_16_strCity = strcDataFields[16];
                                Ret.GFD_17_strState = strcDataFields[17];
                                Ret.GFD_18_strZipcode = strcDataFields[18];
                                Ret.GFD_19_strPhone = strcDataFields[19];
                                Ret.GFD_20_strWorkPhone = strcDataFields[20];
                                Ret.GFD_21_strTribe = strcDataFields[21];
                                Ret.GFD_22_strTribalQuantum = strcDataFields[22];
                                Ret.GFD_23_strIndianQuantum = strcDataFields[23];
                                Ret.GFD_24_strTribalEnrollmentNumber = strcDataFields[24];
                                Ret.GFD_25_strBirthplaceCity = strcDataFields[25];
                                Ret.GFD_26_strBirthplaceState = strcDataFields[26];
                                Ret.GFD_27_strReligion = strcDataFields[27];
                                Ret.GFD_28_strFathersName = strcDataFields[28];
                                Ret.GFD_29_strFathersBirthplaceCity = strcDataFields[29];
                                Ret.GFD_30_strFathersBirtplaceState = strcDataFields[30];
                                Ret.GFD_31_strMothersName = strcDataFields[31];
                                Ret.GFD_32_strMothersBirthplaceCity = strcDataFields[32];
                                Ret.GFD_33_strMothersBirthplaceState = strcDataFields[33];
                                Ret.GFD_34_strEmergencyContactName = strcDataFields[34];
                                Ret.GFD_35_strEmergencyContactAddress1 = strcDataFields[35];
                                Ret.GFD_36_strEmergencyContactAddress2 = strcDataFields[36];
                                Ret.GFD_37_strEmergencyContactAddress3 = strcDataFields[37];
                                Ret.GFD_38_strEmergencyContactCity = strcDataFields[38];
                                Ret.GFD_39_strEmergencyContactState = strcDataFields[39];
                                Ret.GFD_40_strEmergencyContactZipcode = strcDataFields[40];
                                Ret.GFD_41_strEmergencyContactPhone = strcDataFields[41];
                                Ret.GFD_42_strEmployer = strcDataFields[42];
                                Ret.GFD_43_strEligibilityStatus = strcDataFields[43];
                                Ret.GFD_44_strVeteran = strcDataFields[44];
                                Ret.GFD_45_strLastServiceBranch = strcDataFields[45];
                                Ret.GFD_46_strLastEntryDate = strcDataFields[46];
                                Ret.GFD_47_strLastSeparationDate = strcDataFields[47];
                                Ret.GFD_48_strServiceConnected = strcDataFields[48];
                                Ret.GFD_49_strClaimNumber = strcDataFields[49];
                            }
                            break;
                        case "TRIBES":
                            Ret.GFD_50_TRIBE_strTribeNames = new string[(iRecordCount)];
                            Ret.GFD_51_TRIBE_strTribeQuantums = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    Ret.GFD_50_TRIBE_strTribeNames = null;
                                    Ret.GFD_51_TRIBE_strTribeQuantums = null;
                                    break;
                                }
                                // Row field 0 is the name and field 1 the quantum. The row check
                                // required at least 2 fields, so both indexes exist.
                                Ret.GFD_50_TRIBE_strTribeNames[iCount] = strcDataFields[0];
                                Ret.GFD_51_TRIBE_strTribeQuantums[iCount] = strcDataFields[1];
                            }
                            break;
                        case "MCR":
                            // The Medicare ID comes from header field 1 (stored as strData1 in the
                            // first switch) and not from the detail rows.
                            Ret.GFD_62_MCR_strMedicareID = strData1;
                            Ret.GFD_63_MCR_strEligibilityDates = new string[(iRecordCount)];
                            Ret.GFD_64_MCR_strTermDates = new string[(iRecordCount)];
                            Ret.GFD_65_MCR_CoverageTypes = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    // The ID is cleared along with the arrays, so a faulty MCR
                                    // section leaves no partial Medicare data behind.
                                    Ret.GFD_62_MCR_strMedicareID = null;
                                    Ret.GFD_63_MCR_strEligibilityDates = null;
                                    Ret.GFD_64_MCR_strTermDates = null;
                                    Ret.GFD_65_MCR_CoverageTypes = null;
                                    break;
                                }
                                Ret.GFD_63_MCR_strEligibilityDates[iCount] = strcDataFields[0];
                                Ret.GFD_64_MCR_strTermDates[iCount] = strcDataFields[1];
                                Ret.GFD_65_MCR_CoverageTypes[iCount] = strcDataFields[2];
                            }
                            break;
                        case "MCD":
                            // The raw MCD record is split from the right. For "H`R`N", the text
                            // after the last backtick ("N") is the caregiver name, and the part
                            // before it ("H`R") is split again.
                            iFuncOffset = strData5.LastIndexOf(c1);
                            if (iFuncOffset < 0)
                            {
                                System.Windows.Forms.MessageBox.Show("MCD (Medicaid) data is not formatted correctly and will not be displayed", "Bad MCD Data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                continue;
                            }
                            // strData1 is reused here for the MCD caregiver name, overwriting any
                            // value left from an earlier MCR record.
                            strData1 = strData5.Substring(iFuncOffset + 1);
                            strData4 = strData5.Substring(0, iFuncOffset);
                            iFuncOffset = strData4.LastIndexOf(c1);
                            if (iFuncOffset < 0)
                            {
                                System.Windows.Forms.MessageBox.Show("MCD (Medicaid) data is not formatted correctly and will not be displayed", "Bad MCD Data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                continue;
                            }
                            // strData2 is the header part, whose field 1 is the Medicaid ID. The
                            // text after the second-to-last backtick holds the tilde-separated
                            // rows.
                            strData2 = strData4.Substring(0, iFuncOffset);
                            strData4 = strData4.Substring(iFuncOffset + 1);
                            strcDataDetails = Utility.ParseData(strData4, c3, c4r, false);
                            // The MCD row count is taken from the rows actually parsed, not from
                            // the header. Unlike the other sections, there is no count check for
                            // MCD.
                            iRecordCount = strcDataDetails.Count;
                            strcFacilityData = Utility.ParseData(strData2, c1, c4r, false);
                            Ret.GFD_57_MCD_strMedicaidID = strcFacilityData[1];
                            Ret.GFD_61_MCD_strPrimaryCareGiverName = strData1;
                            Ret.GFD_58_MCD_strEligibilityDates = new string[(iRecordCount)];
                            Ret.GFD_59_MCD_strTermDates = new string[(iRecordCount)];
                            Ret.GFD_60_MCD_strCoverageTypes = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    Ret.GFD_57_MCD_strMedicaidID = null;
                                    Ret.GFD_58_MCD_strEligibilityDates = null;
                                    Ret.GFD_59_MCD_strTermDates = null;
                                    Ret.GFD_60_MCD_strCoverageTypes = null;
                                    break;
                                }
                                // Only 1 field per row is required (iDetailRecordCount is 1). Each
                                // position is therefore checked for existence and non-blank text,
                                // and missing or blank values stay null in the arrays.
                                if (strcDataFields.Count >= 1 && strcDataFields[0] != null && strcDataFields[0].Trim() != "")
                                {
                                    Ret.GFD_58_MCD_strEligibilityDates[iCount] = strcDataFields[0]; //Eligibility dates
                                }
                                if (strcDataFields.Count >= 2 && strcDataFields[1] != null && strcDataFields[1].Trim() != "")
                                {
                                    Ret.GFD_59_MCD_strTermDates[iCount] = strcDataFields[1]; //Term Dates
                                }
                                if (strcDataFields.Count >= 3 && strcDataFields[2] != null && strcDataFields[2].Trim() != "")
                                {
                                    Ret.GFD_60_MCD_strCoverageTypes[iCount] = strcDataFields[2]; //Coverage Type
                                }
                            }
                            break;
                        case "PI":
                            Ret.GFD_54_PI_strInsurerNames = new string[(iRecordCount)];
                            Ret.GFD_55_PI_strPolicyNumbers = new string[(iRecordCount)];
                            Ret.GFD_56_PI_strPolicyDates = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    Ret.GFD_54_PI_strInsurerNames = null;
                                    Ret.GFD_55_PI_strPolicyNumbers = null;
                                    Ret.GFD_56_PI_strPolicyDates = null;
                                    break;
                                }
                                // Field 0 is the insurer name, field 1 the policy number and field
                                // 2 the policy dates. At least 3 fields are guaranteed by the row
                                // check.
                                Ret.GFD_54_PI_strInsurerNames[iCount] = strcDataFields[0];
                                Ret.GFD_55_PI_strPolicyNumbers[iCount] = strcDataFields[1];
                                Ret.GFD_56_PI_strPolicyDates[iCount] = strcDataFields[2];
                            }
                            break;
                        case "REGS":
                            Ret.GFD_52_REGS_strFacilityNames = new string[(iRecordCount)];
                            Ret.GFD_53_REGS_strFacilityIENs = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    Ret.GFD_52_REGS_strFacilityNames = null;
                                    Ret.GFD_53_REGS_strFacilityIENs = null;
                                    break;
                                }
                                // The facility name and IEN arrays are parallel, so index i in one
                                // belongs with index i in the other.
                                Ret.GFD_52_REGS_strFacilityNames[iCount] = strcDataFields[0]; // Facility Name
                                Ret.GFD_53_REGS_strFacilityIENs[iCount] = strcDataFields[1]; // Facility IEN
                            }
                            break;
                        case "NAMES":
                            // One field per row. Extra caret fields in a NAMES row are ignored.
                            Ret.GFD_66_NAMES_Names = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    Ret.GFD_66_NAMES_Names = null;
                                    break;
                                }
                                Ret.GFD_66_NAMES_Names[iCount] = strcDataFields[0];
                            }
                            break;
                        case "HOME":
                            // Same one-field-per-row pattern as NAMES, storing only field 0 of
                            // each row.
                            Ret.GFD_67_HOME_Homes = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    Ret.GFD_67_HOME_Homes = null;
                                    break;
                                }
                                Ret.GFD_67_HOME_Homes[iCount] = strcDataFields[0];
                            }
                            break;
                        case "ADD":
                            // Only field 0 of each ADD row is kept, one entry per validated row.
                            Ret.GFD_68_ADD_AdditionalRegistrationInfos = new string[(iRecordCount)];
                            for (iCount = 0; iCount <= strcDataDetails.Count - 1; iCount++)
                            {
                                strRecord = strcDataDetails[iCount];
                                strcDataFields = Utility.ParseData(strRecord, c2, c3, true);
                                if (strcDataFields == null || strcDataFields.Count <= 0 || strcDataFields.Count < iDetailRecordCount)
                                {
                                    System.Windows.Forms.MessageBox.Show(strDataType + " detail data is not in the expected format.  " + strDataType + " data will not be displayed", "Unable to parse " + strDataType + " data", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    Ret.GFD_68_ADD_AdditionalRegistrationInfos = null;
                                    break;
                                }
                                Ret.GFD_68_ADD_AdditionalRegistrationInfos[iCount] = strcDataFields[0];
                            }
                            break;
                        default:
                            throw new Exception("Unknown data type: " + strDataType);
                    }
                }

                // On success the result can still hold nulls for sections that were absent or
                // rejected with a warning.
                return Ret;
            }
            catch (Exception ex)
            {
                // Any exception, including an index error from a short DATA record, is reported
                // through Utility.ShowError with the module and method name prefixed.
                Utility.ShowError(ModuleName + ": GETFACEDATA: " + ex.Message);
                // The partly filled result is discarded, so callers never see a mix of parsed and
                // unparsed fields after an exception.
                Ret = new DATA_DEFINITIONS.PATIENT.GETFACEDATA_Return_Fields();
                return Ret;
            }
            finally
            {
            }
        }

    }

}
