/*
 * Fetches a list of communities through the "BEH GETCOMMUNITIES" RPC on the supplied session and
 * turns the text reply into an array of return-field entries. The reply's first record carries a
 * status or record count; a count of 0 gives null, -1 raises the error text that follows, and a
 * positive count sizes the array. Each later CRLF-separated record is split on "^" into IEN, name
 * and state. Failures are shown through ShowError rather than thrown to the caller.
 */
using System;

namespace GalvoZa.BEH.DATA
{
 public class COMMUNITIES
 {
  private const string ModuleName = "NORLAVIO";

  //=================================================================
  // GET COMMUNITIES
  //=================================================================
  public DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Return_Fields[] GETCOMMUNITIES(
     ref SELNONEX.ICSS_Session gSession,
     DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Call_Parameters InParms)
  {
   string CARROT = "^";
   string RPCName = "BEH GETCOMMUNITIES";
   System.Collections.Specialized.StringCollection strRecords = new System.Collections.Specialized.StringCollection();
   System.Collections.Specialized.StringCollection arrFields = new System.Collections.Specialized.StringCollection();
   DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Return_Fields[] retParms = new DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Return_Fields[0];
   // CRLF is both the record delimiter and the marker for the end of error text.
   string CRLF = FENLEVEL.VC.Common.Utility.ChrString(13) + FENLEVEL.VC.Common.Utility.ChrString(10);
   string rpcDelimiter = CRLF;
   int lngMaxRecordsToDisplay = -1;
   string strRPCReturn = null;
   int intReturnStatus = -1;
   string ReturnStatus = null;
   try
   {
    // Default # of recs to display
    if (InParms.GC_01_intMaxRecordsToReturn > 0)
    {
     lngMaxRecordsToDisplay = InParms.GC_01_intMaxRecordsToReturn;
    }
    else
    {
     // A zero or negative limit falls back to 10000, so 0 sends 10000 to the RPC.
     lngMaxRecordsToDisplay = 10000;
    }
    // make the RPC call
    object[] rpcParams = new object[] {
     InParms.GC_00_strFilter,
     lngMaxRecordsToDisplay,
     InParms.GC_02_strMore,
     InParms.GC_03_strParam };
    strRPCReturn = gSession.CallRPCText(RPCName, rpcParams);
    // A blank reply is rejected here, so the Substring(0, 1) below always has a character to read.
    if (strRPCReturn.Trim() == "")
    {
     throw new Exception("No data returned from " + RPCName);
    }
    // look at the first character to see if it is an error code
    ReturnStatus = strRPCReturn.Substring(0, 1);
    // Only a leading "-" or digit counts as a status; any other first character means the whole
    // reply is error text.
    if ((ReturnStatus != "-") && (FENLEVEL.VC.Common.Utility.IsNumeric(ReturnStatus) == false))
    {
     throw new Exception("Error in call to " + RPCName + ": " + strRPCReturn);
    }
    // Get First Record which has the number of records
    intReturnStatus = FENLEVEL.VC.Common.Utility.GetRecordCount(strRPCReturn, rpcDelimiter);
    if (intReturnStatus == 0)
    {
     // Callers get null rather than an empty array when no communities match.
     return null;
    }
    // remove first record that has the count
    strRPCReturn = FENLEVEL.VC.Common.Utility.StripRecordCount(strRPCReturn, rpcDelimiter);
    if (intReturnStatus == -1)
    {
     string strReturn = null;
     int intReturn = strRPCReturn.IndexOf(CRLF);
     // Error text only up to the first CRLF is kept; text that starts with CRLF or has none gets
     // the generic message.
     if (intReturn > 0)
     {
      strReturn = strRPCReturn.Substring(0, intReturn);
     }
     else
     {
      strReturn = "Call failed but no error text was returned";
     }
     throw new Exception(strReturn);
    }
    // Create the array Of the data to be returned to the calling app
    retParms = new DATA_DEFINITIONS.COMMUNITIES.GETCOMMUNITIES_Return_Fields[intReturnStatus];
    strRecords = FENLEVEL.VC.Common.Utility.SplitRecords(strRPCReturn, rpcDelimiter);
    if ((strRecords == null) || strRecords.Count == 0)
    {
     throw new Exception("No records returned from SplitRecords");
    }
    // A reported count of 3 with 2 split records fails here, before any entry is filled.
    if (intReturnStatus != (strRecords.Count))
    {
     throw new Exception("Reported record count does not match the number of records returned by SplitRecords");
    }
    for (int i = 0; i <= (strRecords.Count - 1); i++)
    {
     arrFields = FENLEVEL.VC.Common.Utility.ParseData(strRecords[i], CARROT, rpcDelimiter, true);
     if ((arrFields == null) || arrFields.Count == 0)
     {
      // An empty record leaves its entry at index i at the default value.
      continue;
     }
     else
     {
      retParms[i].GC_00_strCommunityIEN = arrFields[0];
      retParms[i].GC_01_strCommunityName = arrFields[1];
      retParms[i].GC_02_strCommunityState = arrFields[2];
     }
    }
    return retParms;
   }
   catch (Exception exc)
   {
    FENLEVEL.VC.Common.Utility.ShowError("NORLAVIO: GETCOMMUNITIES: " + exc.Message);
    // Returns the empty array if the failure came before sizing, otherwise the sized array,
    // possibly only partly filled.
    return retParms;
   }
   finally
   {
   }
  }
 }
}
