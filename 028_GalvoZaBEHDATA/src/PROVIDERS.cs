/*
 * Fetches provider lists through a text RPC on the session and turns each reply into an array of
 * return-field records. Both public methods follow the same steps. They clamp the record limit,
 * call the named RPC with four positional parameters and check the reply's leading character. They
 * then read and strip a record count, split the rest on CRLF, and copy the first two
 * caret-separated fields of each record into the result. A zero count gives null, and any
 * exception goes to Utility.ShowError before the array built so far is returned.
 */
using System;
using System.Collections.Specialized;
using FENLEVEL.VC.Common;
using SELNONEX;
using GalvoZa.BEH.DATA;

namespace GalvoZa.BEH.DATA
{
    public class PROVIDERS
    {
        /// <summary>
        /// Prefix for every message passed to Utility.ShowError, followed by the method name and
        /// the exception text.
        /// </summary>
        private const string ModuleName = "CIAI_DATA_PROVIDERS";
        private const string FieldDelimiter = "^";

        /// <summary>
        /// Retrieves providers.
        /// </summary>
        /// <param name="gSession">Session object.</param>
        /// <param name="InParms">Input parameters.</param>
        /// <returns>Array of Data-Defined return fields or null (if no matching records).</returns>
        public DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Return_Fields[] GETPROVIDERS(ref SELNONEX.ICSS_Session gSession, DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Call_Parameters InParms)
        {
             const string strRPC = "BEHORC GETPROVIDERS"; 
             StringCollection Records = new StringCollection();
             StringCollection Fields = new StringCollection();

             //  The array of the fields to return:
             DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Return_Fields[] f = new DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Return_Fields[0];

             const string RecordDelimiter =  "\r\n";
             string CRLF = RecordDelimiter;
             int intMaxToReturn = -1;
             string strData = null;
             int intRecordCount = -1;
             string strResult = null;

            try
            {
                // A requested limit of 25 is passed as 25, while 0 or any negative value falls
                // back to 10000.
                intMaxToReturn = InParms.GP_1_intMaxRecordsToReturn > 0 ? InParms.GP_1_intMaxRecordsToReturn : 10000;
                // The RPC receives its arguments by position, so this order of filter, limit, more
                // and param must stay fixed.
                object[] oParam = {InParms.GP_0_strFilter, intMaxToReturn, InParms.GP_2_strMore, InParms.GP_3_strParam };
                strData = gSession.CallRPCText(strRPC, oParam);
                // A blank or whitespace-only reply is treated as a failure and ends in the catch
                // block.
                if (strData.Trim() == "") throw new Exception("No data returned from " + strRPC);
                strResult = strData.Substring(0, 1);
                // The reply must open with a minus sign or a numeric character, which marks a
                // leading record count; anything else is reported with the whole reply as the
                // error text.
                if (strResult != "-" && Utility.IsNumeric(strResult) == false) throw new Exception("Error in call to " + strRPC + ": " + strData);
                intRecordCount = Utility.GetRecordCount(strData, CRLF);
                // No matching records gives null, not an empty array, so callers must check for
                // null.
                if (intRecordCount == 0) return null;
                // The count is stripped before the -1 test so that the error text read below is
                // the first line after the count.
                strData = Utility.StripRecordCount(strData, CRLF);
                // A count of -1 signals a failed call. If no CRLF is found or the first line is
                // empty (intPos is -1 or 0), a fixed message is used instead.
                if (intRecordCount == -1)
                {
                    string ErrorMessage = null;
                    int intPos = strData.IndexOf(CRLF);
                    if (intPos <= 0)
                        ErrorMessage = "Call failed but no error text was returned";
                    else
                        ErrorMessage = strData.Substring(0, intPos);
                    throw new Exception(ErrorMessage);
                }
                
                // Create the array of return fields:
                f = new DATA_DEFINITIONS.PROVIDERS.GETPROVIDERS_Return_Fields[intRecordCount];
                Records = Utility.SplitRecords(strData, CRLF);
                if (Records == null || Records.Count == 0) throw new Exception("No records returned from SplitRecords");
                // Requiring the split count to equal the reported count keeps every Record_Count
                // index within the bounds of f.
                if (intRecordCount != Records.Count) throw new Exception("Reported record count does not match the number of records returned by SplitRecords");
                
                for (int Record_Count = 0; Record_Count <= Records.Count - 1; Record_Count++)
                {
                    // Splits one record on the caret, the same value as FieldDelimiter. A record
                    // that yields no fields is skipped and its entry keeps its default value.
                    Fields = Utility.ParseData(Records[Record_Count], "^", CRLF, true);
                    
                    // Build the return fields:
                    if (Fields == null || Fields.Count == 0)
                    {
                        continue;
                    }//if no fields
                    else
                    {
                        // Field 0 is stored as the provider name and field 1 as strProvIEN, and
                        // any further fields are ignored.
                        f[Record_Count].strProviderName = Fields[0];
                        f[Record_Count].strProvIEN = Fields[1];
                    }
                }//for records
                return f;
            }//try
            catch (Exception ex)
            {
                // All failures inside the try, including RPC errors, count mismatches and the -1
                // error text, are shown here instead of being rethrown.
                Utility.ShowError(ModuleName + ": GETPROVIDERS: " + ex.Message);
                // Returns the empty array if the failure came before allocation, or the partly
                // filled array if it came after.
                return f;
            }
            finally
            {
            }
        }//getproviders

        /// <summary>
        /// Retrieves RCIS providers.
        /// </summary>
        /// <param name="gSession">Session object.</param>
        /// <param name="InParms">Input parameters.</param>
        /// <returns>Array of Data-Defined return fields or null (if no matching records).</returns>
        public DATA_DEFINITIONS.PROVIDERS.GETRCISPROV_Return_Fields[] GETRCISPROV(ref SELNONEX.ICSS_Session gSession, DATA_DEFINITIONS.PROVIDERS.GETRCISPROV_Call_Parameters InParms)
        {
             const string strRPC = "BEHORC GETRCISPROV"; 
             StringCollection Records = new StringCollection();
             StringCollection Fields = new StringCollection();

             //  The array of the fields to return:
             DATA_DEFINITIONS.PROVIDERS.GETRCISPROV_Return_Fields[] f = new DATA_DEFINITIONS.PROVIDERS.GETRCISPROV_Return_Fields[0];

             const string RecordDelimiter =  "\r\n";
             string CRLF = RecordDelimiter;
             int intMaxToReturn = -1;
             string strData = null;
             int intRecordCount = -1;
             string strResult = null;

            try
            {
                // Same flow as GETPROVIDERS, but it calls BEHORC GETRCISPROV with the GR_
                // parameters. The same limit rule applies, so 0 becomes 10000.
                intMaxToReturn = InParms.GR_1_intMaxRecordsToReturn > 0 ? InParms.GR_1_intMaxRecordsToReturn : 10000;
                object[] oParam = {InParms.GR_0_strFilter, intMaxToReturn, InParms.GR_2_strMore, InParms.GR_3_strParam };
                strData = gSession.CallRPCText(strRPC, oParam);
                if (strData.Trim() == "") throw new Exception("No data returned from " + strRPC);
                strResult = strData.Substring(0, 1);
                if (strResult != "-" && Utility.IsNumeric(strResult) == false) throw new Exception("Error in call to " + strRPC + ": " + strData);
                intRecordCount = Utility.GetRecordCount(strData, CRLF);
                // A zero count again gives null rather than an empty array.
                if (intRecordCount == 0) return null;
                strData = Utility.StripRecordCount(strData, CRLF);
                if (intRecordCount == -1)
                {
                    string ErrorMessage = null;
                    int intPos = strData.IndexOf(CRLF);
                    if (intPos <= 0)
                        ErrorMessage = "Call failed but no error text was returned";
                    else
                        ErrorMessage = strData.Substring(0, intPos);
                    throw new Exception(ErrorMessage);
                }
                
                // Create the array of return fields:
                f = new DATA_DEFINITIONS.PROVIDERS.GETRCISPROV_Return_Fields[intRecordCount];
                // The split count is checked against the reported count on the next lines before
                // any entry of f is written.
                Records = Utility.SplitRecords(strData, CRLF);
                if (Records == null || Records.Count == 0) throw new Exception("No records returned from SplitRecords");
                if (intRecordCount != Records.Count) throw new Exception("Reported record count does not match the number of records returned by SplitRecords");
                
                for (int Record_Count = 0; Record_Count <= Records.Count - 1; Record_Count++)
                {
                    Fields = Utility.ParseData(Records[Record_Count], "^", CRLF, true);
                    
                    // Build the return fields:
                    if (Fields == null || Fields.Count == 0)
                    {
                        continue;
                    }//if no fields
                    else
                    {
                        // The same two-field layout as GETPROVIDERS is used: field 0 is the name
                        // and field 1 is strProvIEN.
                        f[Record_Count].strProviderName = Fields[0];
                        f[Record_Count].strProvIEN = Fields[1];
                    }
                }//for records
                return f;
            }//try
            catch (Exception ex)
            {
                // The message is prefixed with GETRCISPROV so that it can be told apart from
                // GETPROVIDERS failures.
                Utility.ShowError(ModuleName + ": GETRCISPROV: " + ex.Message);
                return f;
            }
            finally
            {
            }
        }//getrcisprov
    }//class
}//namespace
