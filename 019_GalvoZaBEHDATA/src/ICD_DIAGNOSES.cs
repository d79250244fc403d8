/*
 * Looks up ICD diagnoses through the "BEHORC2 GETDXLST" remote call and turns its text reply into
 * an array of code, description and IEN entries. The reply is checked in order: it must not be
 * blank, its first character must be "-" or a digit, and a record count is read and then stripped.
 * The remaining text is split on CR LF into records and each record on "^" into fields. Any
 * exception is passed to Utility.ShowError, and whatever array exists at that moment is returned.
 */
using System;
using System.Collections.Specialized;

using FENLEVEL.VC.Common;
using SELNONEX;
using GalvoZa.BEH.DATA;
using DATA_DEFINITIONS = GalvoZa.BEH.DATA.DATA_DEFINITIONS;

namespace GalvoZa.BEH.DATA
{
    public class ICD_DIAGNOSES
    {
        private const string ModuleName = "CIAI_DATA_ICD_DIAGNOSES";
        private const String FieldDelimiter = "^";

        //******************************************************************************
        //GETDXLIST - Get a list of ICD Diagnoses
        //******************************************************************************
        public GalvoZa.BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[] GETDXLIST(ref ICSS_Session gSession, DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Call_Parameters InParms)
        {
            String gcGETDXLST = "BEHORC2 GETDXLST";
            StringCollection RecordArray = new StringCollection();
            StringCollection FieldArray = new StringCollection();

            GalvoZa.BEH.DATA.DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[] oRetStruc = new DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[0];
            // Records are separated by carriage return plus line feed, and this pair is passed to
            // every parsing helper below.
            string gcRECORDDELIM = Utility.ChrString(13) + Utility.ChrString(10);
            String RecordDelimiter = gcRECORDDELIM;
            int iRecordCount = -1;
            string strReturnMessage = null;
            int recCount = -1;
            string CallStatus = null;

            try
            {
                // A missing or non-positive limit becomes 10000: a request with 0 or -5 asks for
                // 10000 rows, while 25 asks for 25.
                if (InParms.GD_1_intMaxRecordsToReturn <= 0)
                {
                    iRecordCount = 10000; 
                }
                else
                {
                    iRecordCount = InParms.GD_1_intMaxRecordsToReturn;
                }

                //   Call the RPC

                strReturnMessage = gSession.CallRPCText(gcGETDXLST, new object[] { InParms.GD_0_strFilter, iRecordCount, InParms.GD_2_strMore, InParms.GD_3_strParam });

                // The message is at least one character long past this check, so taking its first
                // character below cannot fail.
                if (strReturnMessage.Trim() == "")
                {
                    throw new System.Exception("No data returned from " + gcGETDXLST);
                }

                CallStatus = strReturnMessage.Substring(0, 1);

                // A leading "-" or digit is accepted as a valid status; any other first character
                // means the reply is error text, which is included in the exception.
                if ((CallStatus != "-") && (!Utility.IsNumeric(CallStatus)))
                {
                    throw new System.Exception("Error in call to " + gcGETDXLST + ": " + strReturnMessage);
                }

                recCount = Utility.GetRecordCount(strReturnMessage, RecordDelimiter);

                // A count of 0 returns null rather than an empty array, so callers must handle
                // both results.
                if (recCount == 0)
                {
                    return null;
                }
                else
                {
                    // The count is removed before the -1 check, so any error text is read from the
                    // stripped message.
                    strReturnMessage = Utility.StripRecordCount(strReturnMessage, RecordDelimiter);
                }

                // Error occurs number so no record count
                if (recCount == -1)
                {
                    string strError = null;
                    int lPosn;

                    // Find message if exists
                    lPosn = strReturnMessage.IndexOf(gcRECORDDELIM);
                    // Error text runs up to the first record delimiter; if there is no delimiter,
                    // or the text begins with one, a generic message is used instead.
                    if (lPosn <= 0)
                    {
                        strError = "Call failed but no error text was returned";
                    }
                    else
                    {
                        strError = strReturnMessage.Substring(0, lPosn);
                    }

                    throw new System.Exception(strError);
                }

                oRetStruc = new DATA_DEFINITIONS.ICD_DIAGNOSES.GETDXLIST_Return_Fields[recCount];

                // Break records. If error or no record exist, throw
                RecordArray = Utility.SplitRecords(strReturnMessage, RecordDelimiter);
                if (RecordArray == null || RecordArray.Count == 0)
                {
                    throw new System.Exception("No records returned from SplitRecords");
                }

                // Verify number of records as expected
                if (recCount != RecordArray.Count)
                {
                    // The reported count sized the array, so a different record count from the
                    // split would leave entries unfilled or out of range.
                    throw new System.Exception("Reported record count does not match the number of records returned by SplitRecords");
                }

                // Fill in return structure
                for (int i = 0; i <= RecordArray.Count - 1; i++)
                {

                    // Parse data and verify number of fields
                    FieldArray = Utility.ParseData(RecordArray[i], "^", RecordDelimiter, true);
                    // A record that yields no fields still takes its slot, with all three values
                    // blank, so indexes stay aligned with the records.
                    if (FieldArray == null || FieldArray.Count == 0)
                    {
                        oRetStruc[i].strDXCode = "";
                        oRetStruc[i].strDXDescription = "";
                        oRetStruc[i].strDXIEN = "";
                    }
                    else
                    {
                        // Fill structure data
                        oRetStruc[i].strDXCode = FieldArray[0];
                        // Code and description are read without a length check; only the third
                        // field, the IEN, is optional.
                        oRetStruc[i].strDXDescription = FieldArray[1];

                        if (FieldArray.Count > 2)
                        {
                            oRetStruc[i].strDXIEN = FieldArray[2];
                        }
                        else
                        {
                            oRetStruc[i].strDXIEN = "";
                        }
                    }
                }

                return oRetStruc;

            }
            catch (System.Exception err)
            {
                Utility.ShowError(ModuleName + ": GETDXLIST: " + err.Message);
                // This is an empty array if the failure came before sizing, otherwise the
                // full-length array with only the entries filled before the error.
                return oRetStruc;

            }
            finally
            {

            }

        }
    }
}
