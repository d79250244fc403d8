/*
 * Fetches a list of DRG entries through a session text RPC and turns the reply into an array of
 * description and identifier pairs. GETDRGLIST sends the request, checks the reply's first
 * character and record count, then splits records on CR-LF and fields on "^". On any failure it
 * shows the error and returns the array it holds at that point instead of throwing.
 */
using System;
using System.Collections.Specialized;
using SELNONEX;
using FENLEVEL.VC.Common;


namespace GalvoZa.BEH.DATA
{
	public class DRG
	{
		private const string ModuleName = "PRINELIN";
		private const string FieldDelimiter = "^";


		public DATA_DEFINITIONS.DRG.GETDRGLIST_Return_Fields[] GETDRGLIST(ref SELNONEX.ICSS_Session gSession, DATA_DEFINITIONS.DRG.GETDRGLIST_Call_Parameters InParms)
		{
			string	rpcName = "BEHORC1 GETDRGLIST";
			StringCollection	Records = new StringCollection();
			StringCollection	Fields = new StringCollection();
			DATA_DEFINITIONS.DRG.GETDRGLIST_Return_Fields[] Return_Values = new DATA_DEFINITIONS.DRG.GETDRGLIST_Return_Fields[] {}; 
			string	myRecordDelimiter = Utility.ChrString(13) + Utility.ChrString(10);
			string recordDelimiter = myRecordDelimiter;
			int	RPCReturn_RecordCount = -1;
			string	RPCReturn_MessageText = null;
			int fieldCount = -1;
			string rpcReturnCodeAsText = null;

			try
			{

				// A limit of zero or less becomes 10000: for example, 0 or -5 is sent as 10000,
				// while 25 is sent unchanged.
				if ( InParms.DRGL_1_intMaxRecordsToReturn <= 0 ) 
				{
					RPCReturn_RecordCount = 10000;
				}
		
				else
				{
					RPCReturn_RecordCount = InParms.DRGL_1_intMaxRecordsToReturn;
				}

				object[] rpcParms = new Object[] {
									InParms.DRGL_0_strFilter,
									RPCReturn_RecordCount,
									InParms.DRGL_2_strMore,
									InParms.DRGL_3_strParam
								}; 

				RPCReturn_MessageText = gSession.CallRPCText(rpcName, rpcParms);
				if ( RPCReturn_MessageText.Trim()== "")
				{
					throw new System.Exception ("No data returned from " + rpcName);
				}

				//	Check for error code...
				rpcReturnCodeAsText = RPCReturn_MessageText.Substring(0,1);
				// Only replies starting with "-" or a digit go on. A reply starting with a letter
				// is thrown whole as error text.
				if ((rpcReturnCodeAsText != "-") && (Utility.IsNumeric(rpcReturnCodeAsText) == false))
				{
					throw new System.Exception("Error in call to " + rpcName + ": " + RPCReturn_MessageText);
				}


				fieldCount = Utility.GetRecordCount(RPCReturn_MessageText, recordDelimiter);

				// A reported count of zero returns null, not an empty array, so callers must check
				// for null.
				if (fieldCount == 0)
				{
					// Valid, but no records or anything else returned
					return null;
				}
		
		
				RPCReturn_MessageText = Utility.StripRecordCount(RPCReturn_MessageText, recordDelimiter);

				// A count of -1 marks a failure. The message is the text before the first CR-LF,
				// or a fixed text when that delimiter is missing or at position zero.
				if ( fieldCount == -1 )
				{
					string tempString = null;
					int indexToError = RPCReturn_MessageText.IndexOf(myRecordDelimiter);
		
		
					if (indexToError <= 0)
					{
						tempString = "Call failed but no error text was returned";
					}


					else
					{
						tempString = RPCReturn_MessageText.Substring(0, indexToError);
					}



					throw new System.Exception(tempString);
				}


				Return_Values = new DATA_DEFINITIONS.DRG.GETDRGLIST_Return_Fields[fieldCount];
			
				Records = Utility.SplitRecords(RPCReturn_MessageText, myRecordDelimiter);

				if ( Records == null || Records.Count == 0 )
				{
					throw new System.Exception("No records returned from SplitRecords");
				}


				// The array was sized from the reported count, so a different number of split
				// records is rejected.
				if ( fieldCount != Records.Count )
				{
					throw new System.Exception("Reported record count does not match the number of records returned by SplitRecords");
				}

		
				for (int counter = 0; counter <= Records.Count - 1; counter++)
				{	
					Fields = Utility.ParseData(Records[counter], FieldDelimiter, myRecordDelimiter, true);

					// Empty records are skipped, which leaves that slot at its default values.
					if (Fields == null || Fields.Count == 0)
					{
						continue;

					}

					else
					{

						Return_Values[counter].strDRGDescription = Fields[0];
						Return_Values[counter].strDRGIEN = Fields[1];
					

					}
	
				}
				return Return_Values;
			}
			catch (System.Exception error)
			{
				// The error is shown, not rethrown. The result is an empty array if the failure
				// came before allocation; otherwise it is the sized array with the slots filled so
				// far.
				Utility.ShowError(ModuleName + ": GETDRGLIST: " + error.Message);
				return Return_Values;
			}
			finally
			{
		
			}
		}
	}
}
