using System;
using System.Linq;
using SELNONEX;
using FENLEVEL.VC.Common;
using GalvoZa.BEH;
using System.Collections.Specialized;

namespace GalvoZa.BEH.DATA
{
    public class VENDORS
    {
        private MDAOFunctions MDAOLib = new MDAOFunctions();
        private const string ModuleName = "CIAI_DATA_VENDORS";
        private const string FieldDelimiter = "^";

        /// <summary>
        /// Gets a collection of Vendors associated with a given filter
        /// </summary>
        /// <param name="gSession">Current SELNONEX session</param>
        /// <param name="InParms">parameters that get passed to the RPC</param>
        /// <returns>A collection of Vendors that match the filter</returns>
        public DATA_DEFINITIONS.VENDORS.GETVENDORS_Return_Fields[] GETVENDORS(ref ICSS_Session gSession, DATA_DEFINITIONS.VENDORS.GETVENDORS_Call_Parameters InParms)
        {
            string UtilityName = "BEHORC GETVENDORS";             // This is the utility name
            StringCollection TheRecords = new StringCollection(); // This is the entire set of records returned from the server
            StringCollection TheFields = new StringCollection();  // This contains a single record from the server
            DATA_DEFINITIONS.VENDORS.GETVENDORS_Return_Fields[] Results = new DATA_DEFINITIONS.VENDORS.GETVENDORS_Return_Fields[0];
            string RecordDelim = "\r\n";		// The delimiter for each record	
            string DataDelim = "\r\n";			// The delimiter for the record count
            Int32 MaxRecords = -1;				// The value of Max Records for the RPC
            string UtilityResult = null;		// The full set of information returned by the RPC
            Int32 RecordCount = -1;				// The value of the record count
            string IsItANumber = null;

            try
            {
                // A limit of zero or less means no limit was given, so the default of 10,000 is
                // sent.
                if (InParms.GV_1_intMaxRecordsToReturn <= 0)
                {
                    MaxRecords = 10000;
                }
                else
                {
                    MaxRecords = InParms.GV_1_intMaxRecordsToReturn;
                }

                // Call the server
                UtilityResult = gSession.CallRPCText(UtilityName,
                                                        new object[] {
                                                        InParms.GV_0_strFilter,
                                                        MaxRecords,
                                                        InParms.GV_2_strMore,
                                                        InParms.GV_3_strParam });

                if (UtilityResult.Trim() == "")
                {
                    throw new Exception("No data returned from " + UtilityName);
                }

                // Get the record count.  A value of -1 indicates an error
                IsItANumber = UtilityResult.Substring(0, 1);
                // Only the first character is checked. A leading "-" is let through so that a
                // count of -1 reaches the error branch below and is not reported as garbage.
                if (IsItANumber != "-")
                {
                    if (!Utility.IsNumeric(IsItANumber))
                    { 
                        throw new Exception("Error in call to " + UtilityName + ": " + UtilityResult);
                    }
                } 

                RecordCount = Utility.GetRecordCount(UtilityResult, DataDelim);
                // A zero count returns null, not an empty array, so callers must check for null
                // before using the result.
                if (RecordCount == 0) { return null; }
                // Strip off the Record Count
                UtilityResult = Utility.StripRecordCount(UtilityResult, DataDelim);
           
                // On error the server's message is the text before the first record delimiter. If
                // the text starts with the delimiter or has none, a generic message is used.
                if (RecordCount == -1)
                {
                    string errormessage = null;
                    Int32 firstformfeed = UtilityResult.IndexOf(RecordDelim);
                    if (firstformfeed <= 0)
                    {
                        errormessage = "Call failed but no error text was returned";
                    }
                    else
                    {
                        errormessage = UtilityResult.Substring(0, firstformfeed);
                    }
                    throw new Exception(errormessage);
                }
           
                // Set the size of the Results array to the proper size
                Results = new DATA_DEFINITIONS.VENDORS.GETVENDORS_Return_Fields[RecordCount];

                //Split the set of returned records into the collection
                TheRecords = Utility.SplitRecords(UtilityResult, RecordDelim);

                // Check to see if anything came back at all
                if(TheRecords==null || TheRecords.Count==0)
                {
                    throw new Exception("No records returned from SplitRecords");
                }
                // A count that disagrees with the parsed rows is treated as a failed call and not
                // trimmed or padded.
                if (RecordCount != TheRecords.Count)
                {
                    throw new Exception("Reported record count does not match the number of records returned by SplitRecords");
                }
                // Set the values into the results.  The record count has already been
                // stripped off, so every record is a vendor
                for (Int32 x = 0; x <= TheRecords.Count-1; x++)
                {
                    TheFields = Utility.ParseData(TheRecords[x], "^", RecordDelim, true);
                    // An empty record still takes its slot as an all-null entry, so the array
                    // stays aligned with the reported count.
                    if (TheFields == null || TheFields.Count == 0)
                    {
                        Results[x].strVendorName = null;
                        Results[x].strVendorEIN = null;
                        Results[x].strVendorIEN = null;
                    }
                    else
                    {
                        Results[x].strVendorName = TheFields[0];
                        // A row named "..MORE" marks that more results follow. It keeps that name
                        // and only its IEN is set, with no tax ID lookup, so callers can spot it
                        // and pass its IEN back to fetch the next batch.
                        if (Results[x].strVendorName == "..MORE")
                        {
                            Results[x].strVendorIEN = TheFields[1];
                        }
                        else
                        {
                            Results[x].strVendorIEN = TheFields[1];
                            Results[x].strVendorName = TheFields[0];
                            // Each real vendor costs one more server lookup for its tax ID, so
                            // large result sets make many extra calls.
                            Results[x].strVendorEIN = MDAOLib.GetFieldByIEN("VENDOR", "1101", TheFields[1]);
                        }
                    }
                }

                return Results;


            }
            catch (Exception ex)
            {
                Utility.ShowError(ModuleName + ": GETVENDORS: " + ex.Message);
                // Errors are shown here and not rethrown. The caller gets a zero-length array if
                // the failure came before sizing, or an array of RecordCount entries, some perhaps
                // unfilled, if it came during parsing.
                return Results;
            }
        }
    }
}
