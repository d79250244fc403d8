/*
 * Fetches a list of CPT procedures from the session's "BEHORC GETCPTLIST" remote call and turns
 * the text reply into an array of return-field structs. The reply is checked, its record count is
 * read and stripped, and it is then split into CR LF separated records whose caret separated
 * fields fill each struct. Error and no-data replies become exceptions, which the catch block
 * displays instead of passing to the caller. Callers therefore get null when the count is zero, an
 * empty or partly filled array after an error, and otherwise one entry per record.
 */
using System;
using FENLEVEL.VC.Common;
using System.Collections.Specialized;
using SELNONEX;

namespace GalvoZa.BEH.DATA
{
    public class CPT_PROCEDURES
    {
        #region Constants

        /// <summary>
        /// Prefixes every error message shown from the catch block.
        /// </summary>
        private const string ModuleName = "CIAI_DATA_CPT_PROCEDURES";
        /// <summary>
        /// Separates the fields inside one record: code, description, then an optional third value.
        /// </summary>
        private const string FieldDelimiter = "^";

        #endregion

        #region Public Methods

        #region ' GETCPTLIST Routine   05/05/2010'

        public DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[] GETCPTLIST(ref SELNONEX.ICSS_Session gSession,
            DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Call_Parameters InParms)
        {
            // Purpose:     This routine returns a list of CPT PROCEDURES
            const string RPC = "BEHORC GETCPTLIST";
            StringCollection scParts = new StringCollection();
            StringCollection scParts2 = new StringCollection();
            DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[] arrCPTLIST = new DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[0];
            // CR LF is used both to split records and as the line delimiter passed to ParseData.
            string strDelimiter = Utility.ChrString(13) + Utility.ChrString(10);
            string strRecordDelimiter = strDelimiter;
            int lngParts = -1;
            string strMsg = null;
            int iRecordCount = -1;
            string strChk = null;

            try
            {
                // The caller's limit is used only when positive: 250 gives 250, while 0 or -5
                // falls back to 10000.
                if (InParms.GC_1_intMaxRecordsToReturn > 0)
                {
                    lngParts = InParms.GC_1_intMaxRecordsToReturn;
                }
                else
                {
                    lngParts = 10000;
                }

                // The argument order here matches the GC_0 to GC_3 numbering of the call parameter
                // fields.
                strMsg = gSession.CallRPCText(RPC, new object[] { InParms.GC_0_strFilter, lngParts, InParms.GC_2_strMore, InParms.GC_3_strParam });


                //=============================
                // Check return result.  Error messages are preceded by (-1) marker.
                // ==============================
                if (strMsg.Trim() == "")
                {
                    throw new Exception("No data returned from " + RPC);
                }

                // The reply must start with "-" or a digit: "3" followed by CR LF passes, while
                // "Invalid filter" throws. The trimmed check above guarantees at least one
                // character.
                strChk = strMsg.Substring(0, 1);

                if (strChk != "-" && !Utility.IsNumeric(strChk))
                {
                    throw new Exception("Error in call to " + RPC + ": " + strMsg);
                }

                //=============================
                // Get the Record Count
                // ==============================
                iRecordCount = Utility.GetRecordCount(strMsg, strRecordDelimiter);

                if (iRecordCount == 0)   //  No records returned
                {
                    // Returns null here, not an empty array, so callers must check for both.
                    return null;
                }

                //=============================
                // Strip Record Count and delimiter off StrMsg
                // ==============================
                strMsg = Utility.StripRecordCount(strMsg, strRecordDelimiter);

                if (iRecordCount == -1)         // Error raised, throw exception with message
                {
                    string strLocalMessage = null;
                    // A leading "-1" count marks an error reply, and its text runs up to the first
                    // CR LF. For example, "Bad filter" followed by CR LF yields "Bad filter"; a
                    // missing or leading delimiter yields the generic text.
                    int iLoc = strMsg.IndexOf(strDelimiter);

                    if (iLoc <= 0)
                    {
                        strLocalMessage = "Call failed but no error text was returned";
                    }
                    else
                    {
                        strLocalMessage = strMsg.Substring(0, iLoc);
                    }

                    throw new Exception(strLocalMessage);
                }

                //=============================
                // Return Array will have 1 element for each record
                // ==============================
                arrCPTLIST = new DATA_DEFINITIONS.CPT_PROCEDURES.GETCPTLIST_Return_Fields[iRecordCount];

                // Split message into records
                scParts = Utility.SplitRecords(strMsg, strDelimiter);

                if (scParts == null || scParts.Count == 0)
                {
                    throw new Exception("No records returned from SplitRecords");
                }

                // Throwing on a mismatch keeps every index of scParts inside the array sized from
                // iRecordCount.
                if (iRecordCount != scParts.Count)
                {
                    throw new Exception("Reported record count does not match the number of records returned by SplitRecords");
                }

                // Parse each record into Return Fields
                for (int iRec = 0; iRec <= scParts.Count - 1; iRec++)
                {
                    scParts2 = Utility.ParseData(scParts[iRec], FieldDelimiter, strDelimiter, true);

                    // A record that parses to nothing keeps its default struct, with all three
                    // strings null.
                    if (scParts2 == null || scParts2.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // The array holds structs, so indexing assigns the element in place rather
                        // than a copy.
                        arrCPTLIST[iRec].strCPTCode = scParts2[0];
                        arrCPTLIST[iRec].strCPTDescription = scParts2[1];


                        // The third field is optional and becomes an empty string when absent.
                        if (scParts2.Count > 2)
                        {
                            arrCPTLIST[iRec].strCPTIEN = scParts2[2];
                        }
                        else
                        {
                            arrCPTLIST[iRec].strCPTIEN = "";
                        }
                    }
                }

                return arrCPTLIST;
            }
            catch (Exception excep)
            {
                // Errors are shown here and not rethrown, so callers get the array as it stood:
                // the empty initial array or a partly filled array.
                Utility.ShowError(ModuleName + ":GETCPTLIST : " + excep.Message);
                return arrCPTLIST;
            }
            finally
            {
            }
        }
        #endregion
        #endregion
    }
}
