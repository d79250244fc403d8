/*
 * Calls the BEHORC GETLOCATIONS RPC through the session and turns its text reply into facility
 * name and IEN pairs. The reply must open with a record count, which starts with a digit or "-".
 * The count is read and stripped; -1 means the call failed and the first line holds the error
 * text. Otherwise the rest is split into CRLF records and "^" fields. Every failure is shown
 * through Utility.ShowError instead of being thrown.
 */
using System;
using System.Collections.Specialized;
using FENLEVEL.VC.Common;
using SELNONEX;

namespace GalvoZa.BEH.DATA
{
    /// <summary>
    /// Wraps the BEHORC facility lookup, in the same filter/max/more/param pattern as the other
    /// list calls: a count-prefixed reply of "name^IEN" records, null when the count is zero.
    /// </summary>
    public class FACILITIES
    {
        /// <summary>
        /// Prefix of every message this class passes to Utility.ShowError.
        /// </summary>
        private const string ModuleName = "CIAI_DATA_FACILITIES";
        private const string FieldDelimiter = "^";

        public DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Return_Fields[] GETLOCATIONS(ref ICSS_Session gSession, DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Call_Parameters InParms)
        {
            const string strRPC = "BEHORC GETLOCATIONS";
            const string CRLF = "\r\n";
            DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Return_Fields[] f = new DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Return_Fields[0];
            StringCollection Records = null;
            StringCollection Fields = null;

            try
            {
                // A max of zero or less sends 10000: 0 becomes 10000, while 25 stays 25.
                int intMaxToReturn = InParms.GL_1_intMaxRecordsToReturn > 0 ? InParms.GL_1_intMaxRecordsToReturn : 10000;
                string strData = gSession.CallRPCText(strRPC, InParms.GL_0_strFilter, intMaxToReturn, InParms.GL_2_strMore, InParms.GL_3_strParam);
                if (strData.Trim() == "") throw new Exception("No data returned from " + strRPC);
                string strResult = strData.Substring(0, 1);
                if (strResult != "-" && Utility.IsNumeric(strResult) == false) throw new Exception("Error in call to " + strRPC + ": " + strData);
                int intRecordCount = Utility.GetRecordCount(strData, CRLF);
                // Zero records returns null, not an empty array, so callers must test for null.
                if (intRecordCount == 0) return null;
                strData = Utility.StripRecordCount(strData, CRLF);
                // -1 marks a failed call: the message is the text before the first CRLF, or a
                // fixed text when that line is empty or missing.
                if (intRecordCount == -1)
                {
                    int intPos = strData.IndexOf(CRLF);
                    throw new Exception(intPos <= 0 ? "Call failed but no error text was returned" : strData.Substring(0, intPos));
                }

                f = new DATA_DEFINITIONS.FACILITIES.GETLOCATIONS_Return_Fields[intRecordCount];
                Records = Utility.SplitRecords(strData, CRLF);
                if (Records == null || Records.Count == 0) throw new Exception("No records returned from SplitRecords");
                if (intRecordCount != Records.Count) throw new Exception("Reported record count does not match the number of records returned by SplitRecords");

                for (int i = 0; i <= Records.Count - 1; i++)
                {
                    Fields = Utility.ParseData(Records[i], FieldDelimiter, CRLF, true);
                    f[i].strFacilityName = Fields[0];
                    f[i].strFacilityIEN = Fields[1];
                }
                return f;
            }
            catch (Exception ex)
            {
                // Returns f as it stands: the empty array if the failure came before the count was
                // known, or the full-size array with default entries in the slots not yet filled.
                Utility.ShowError(ModuleName + ": GETLOCATIONS: " + ex.Message);
                return f;
            }
        }
    }
}
