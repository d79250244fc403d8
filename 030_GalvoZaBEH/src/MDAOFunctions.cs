/*
 * Reads and writes records through a COM server library. Each public method creates its own server
 * object, connects, and sets up a file object with a file name, field labels, a cross-reference
 * range or a single IEN, and a record limit. It then opens the file and reads values back by the
 * labels it assigned. No state is shared between calls: each method releases its server and
 * current file object in a finally block, passes any exception to Utility.ShowError and returns
 * -1, null or a default struct instead of throwing. When a lookup returns several records,
 * GetFieldByIEN and GetIENByFieldValue block on a modal frmRecordSelect, while RPCGlobal runs a
 * named RPC and splits its text reply into records and fields.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using FENLEVEL.VC.Common;
using System.Runtime.InteropServices;
using GalvoZa.BEH.DATA;
using GalvoZa.BEH.RCIS.DATA;
using IHSCMDAOLib;
using GalvoZa.BEH;
using CSS_Patient;

namespace GalvoZa.BEH
{
    /// <summary>
    /// The only field is the constant below, so one instance can serve any number of calls; every
    /// lookup opens and releases its own connection.
    /// </summary>
    public class MDAOFunctions
    {
        private const string ModuleName = "MDAOFunctions";
        /// <summary>
        /// Names the kinds of list a chooser can load. The values are set explicitly from 0 to 37,
        /// so each member's number stays fixed whatever order the members are written in.
        /// </summary>
        public enum ChooserDataType
        {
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
            DataList = 37,
            // Names other callers use for the same lists.
            User_File_200 = Users,
            Provider = Providers,
            Community_File = Communities,
            MHOverdosedOnDrugs = SuicideMethodDrugs,
            MHSubstances = SuicideSubstancesUsed
        }
        /// <summary>
        /// Its values 0 and 1 overlap numerically with Providers and Facilities, so it must not be
        /// mixed with ChooserDataType through int casts.
        /// </summary>
        public enum MultiChooserType
        {
            ICD_Diagnosis = 0,
            CPT_Procedure = 1
        }

        /// <summary>
        /// GetPatientInfo fills this struct. A default instance (null strings, Age 0, DOB at
        /// DateTime's default, IsInpatient false) is what that method returns on any error.
        /// </summary>
        public struct PatientInfo_Structure
        {
            public string IEN;
            public string Name;
            public string Sex;
            public int Age;
            public DateTime DOB;
            public string SSN;

            /// <summary>
            /// Not read from the server: GetPatientInfo sets it to true exactly when WardLocation
            /// came back non-empty.
            /// </summary>
            public bool IsInpatient;
            public string WardLocation;
        }

        /// <summary>
        /// GetProviderInfoByName fills this struct from NEW PERSON fields. Sex holds the raw stored
        /// value, not the Male/Female text GetPatientInfo produces, and a default instance signals
        /// failure.
        /// </summary>
        public struct ProviderInfo_Structure
        {
            public string IEN;
            public string Name;
            public string Sex;
            public DateTime DOB;
            public string SSN;
            public string Address1;
            public string Address2;
            public string Address3;
            public string City;
            public string State;
            public string Zipcode;
            public string HomePhone;
            public string OfficePhone;
            public string EmailAddress;
        }

        //adds provider narrative to provider narrative file if it does not already exist
        //returns IEN of provider narrative added (if it already exists, just returns IEN)
        public int UpdateProviderNarrativeFile(string strNarrative)
        {
            IMFile objMFile = null;
            IServer objServer = null;
            string strServer = null;
            string strMsg = null;
            // Stays -1 unless a record is found or added; -1 is also the error result.
            int outValue = -1;

            try
            {
                // Blank input is rejected before any COM object exists, so the finally block has
                // nothing to release in that case.
                if ((strNarrative == null) || strNarrative == "")
                {
                    throw(new Exception("Passed narrative text is null or blank"));
                }

                objServer = new ServerClass();
                if(!objServer.Connect())
                {
                    strServer = objServer.LastError;
                    throw(new Exception("Error connecting to server: " + strServer));
                }

                objMFile = (IMFile) objServer.CreateFileObject();
                objMFile.File = "PROVIDER NARRATIVE";
                // Caps the candidate set at 999 entries from the cross-reference range.
                objMFile.Max = 999;
                objMFile.XRef = "B";
                // Bounds the B cross-reference range. A 45-character narrative gives Start = its
                // first 30 characters and Finish = its first 29 plus '~'; a 20-character one gives
                // Start = the text and Finish = the text plus '~'. The exact comparison in the
                // loop below, not the range, decides a match.
                if(strNarrative.Length > 30)
                {
                    objMFile.Start = strNarrative.Substring(0, 30);
                    objMFile.Finish = strNarrative.Substring(0, 29) + "~";
                }
                else
                {
                    objMFile.Start = strNarrative;
                    objMFile.Finish = strNarrative + "~";
                }
                // IEN and NARRATIVE are the labels that get_Value and set_Value use below; '.01'
                // is the field number read and written under NARRATIVE.
                objMFile.set_Field("IEN", "IEN");
                objMFile.set_Field("NARRATIVE", ".01");

                // A failed open of the range is treated as "no existing entry". A new file object
                // is built with no cross-reference, range or limit, opened, and the narrative is
                // added to it directly.
                if(!objMFile.OpenFile())
                {
                    objMFile = null;
                    objMFile = (IMFile) objServer.CreateFileObject();
                    objMFile.File = "PROVIDER NARRATIVE";
                    objMFile.set_Field("IEN", "IEN");
                    objMFile.set_Field("NARRATIVE", ".01");
                    if(!objMFile.OpenFile())
                    {
                        strMsg = objMFile.LastError;
                        throw(new Exception("Error opening the PROVIDER NARRATIVE file: " + strMsg));
                    }

                    // Both add paths use the same order: AddNew, then set_Value with '+1', then
                    // Update. Success is judged by an empty LastError afterwards, and then the new
                    // record's IEN is read back.
                    objMFile.AddNew();
                    objMFile.set_Value("NARRATIVE", "+1", (object) strNarrative);
                    objMFile.Update();
                    strServer = objMFile.LastError;
                    if((strServer != null) && (strServer != ""))
                    {
                        throw(new Exception("Error updating the PROVIDER NARRATIVE file: " + strServer));
                    }
                    // The read-back IEN must be numeric before conversion; anything else raises an
                    // error that the catch turns into -1.
                    strMsg = objMFile.get_Value("IEN", null);
                    if((strMsg == null) || (strMsg == "") || (!Utility.IsNumeric(strMsg)))
                    {
                        throw(new Exception("PROVIDER NARRATIVE IEN '" + strMsg.ToString().Trim() + "' is invalid!"));
                    }
                    outValue = Convert.ToInt32(strMsg);
                    return(outValue);
                }

                // Zero records falls straight through to adding a new entry.
                if(objMFile.RecordCount > 0)
                {
                    objMFile.MoveFirst();
                    // Walks the returned records from the first. RecordCount is read again on each
                    // pass, and MoveNext is called only after a non-match.
                    for(int iLoop = 0; iLoop <= objMFile.RecordCount - 1; iLoop++)
                    {
                        strMsg = objMFile.get_Value("NARRATIVE", null).ToString().Trim();
                        // Both sides are trimmed, but == is case-sensitive, so 'Pain' and 'PAIN'
                        // count as different narratives and the second would be added as a new
                        // entry.
                        if(strMsg == strNarrative.ToString().Trim())
                        {
                            outValue = Convert.ToInt32(objMFile.get_Value("IEN", null));
                            return(outValue);
                        }
                        objMFile.MoveNext();
                    }

                }
                // Reached when the range held no exact match, including when it held up to 999
                // near matches.
                objMFile.AddNew();
                objMFile.set_Value("NARRATIVE", "+1", (object) strNarrative);
                objMFile.Update();
                strServer = objMFile.LastError;
                if((strServer != null) && (strServer != ""))
                {
                    throw(new Exception("Error updating the PROVIDER NARRATIVE file: " + strServer));
                }
                strMsg = objMFile.get_Value("IEN", null);
                if((strMsg == null) || (strMsg == "") || (!Utility.IsNumeric(strMsg)))
                {
                    throw(new Exception("PROVIDER NARRATIVE IEN '" + strMsg.ToString().Trim() + "' is invalid!"));
                }
                outValue = Convert.ToInt32(strMsg);
                return(outValue);
            }
            catch(Exception err)
            {
                // Every failure, including the blank-input check, ends here: the message is shown
                // and -1 returned, so callers never see an exception.
                Utility.ShowError("MDAOFunctions: UpdateProviderNarrativeFile: " + err.Message);
                return(-1);
            }
            finally
            {
                // Runs whether the method returned or failed. Either variable may still be null if
                // the failure came before it was created.
                if(objServer != null)
                {
					if (Marshal.IsComObject(objServer)) Marshal.ReleaseComObject(objServer);
                    objServer = null;
                }
                if(objMFile != null)
                {
					if (Marshal.IsComObject(objMFile)) Marshal.ReleaseComObject(objMFile);
                    objMFile = null;
                }
            }
        }

        //checks to see if passed narrative text already exists in provider narrative file
        //returns IEN of narrative if found, otherwize, returns -1
        public int LookupProviderNarrative(string strNarrative)
        {
            IMFile objMFile = null;
            IServer objServer = null;
            string strServer = null;
            string strMsg = null;

            try
            {
                if((strNarrative == null) || (strNarrative == ""))
                {
                    throw(new Exception("Passed narrative text is null or blank"));
                }

                objServer = new ServerClass();
                if(!objServer.Connect())
                {
                    strServer = objServer.LastError;
                    throw(new Exception("Error connecting to server: " + strServer));
                }

                objMFile = (IMFile) objServer.CreateFileObject();
                objMFile.File = "PROVIDER NARRATIVE";
                // Limits the range to 99 entries. Unlike UpdateProviderNarrativeFile, the range
                // uses the whole narrative with no 30-character cut.
                objMFile.Max = 99;
                objMFile.set_Field("NARRATIVE", ".01");
                objMFile.XRef = "B";
                objMFile.Start = strNarrative;
                objMFile.Finish = strNarrative + "~";
                // A failed open with an empty LastError is read as "no match" and gives -1. One
                // with a message raises an error that also ends as -1 after the dialog, so -1
                // alone does not tell the two apart.
                if(!objMFile.OpenFile())
                {
                    strServer = objMFile.LastError;
                    if((strServer != null) && (strServer != ""))
                    {
                        throw(new Exception("Error opening the PROVIDER NARRATIVE file: " + strServer));
                    }
                    else
                    {
                        //if no match found in file, just return -1
                        return(-1);
                    }
                }

                if(objMFile.RecordCount == 0)
                {
                    //if no match found in file, just return -1
                    return(-1);
                }
                else
                {
                    // Takes the first record in the range without comparing its full text, so any
                    // entry between the narrative and the narrative plus '~' can be returned.
                    // UpdateProviderNarrativeFile instead checks each record for an exact trimmed
                    // match.
                    objMFile.MoveFirst();
                    strMsg = objMFile.get_Value("IEN", null).ToString().Trim();
                    if(!Utility.IsNumeric(strMsg))
                    {
                        throw(new Exception("The PROVIDER NARRATIVE IEN '" + strMsg + "' is invalid!"));
                    }
                    return(Convert.ToInt32(strMsg));
                }
            }
            catch(Exception err)
            {
                Utility.ShowError("MDAOFunctions: LookupProviderNarrative: " + err.Message);
                return(-1);
            }
            finally
            {
                if(objServer != null)
                {
					if (Marshal.IsComObject(objServer)) Marshal.ReleaseComObject(objServer);
                    objServer = null;
                }
                if(objMFile != null)
                {
					if (Marshal.IsComObject(objMFile)) Marshal.ReleaseComObject(objMFile);
                    objMFile = null;
                }
            }
        }


        /// <summary>
        /// Returns one field's value for the record with the given IEN: the NAME (.01) or VALUE
        /// text when one record comes back, and null when none does or on error. If several come
        /// back, it returns the IEN the user picks in frmRecordSelect rather than a field value.
        /// </summary>
        public string GetFieldByIEN(string strFileName, string strFieldNumber, string strIEN)
        {
            string strRetVal = null;
            string strMsg = null;
            int intRetVal = -1;

            // Both objects are created up front; the file object is replaced below by one obtained
            // from the connected server.
            IServer objServer = new ServerClass();
            IMFile objMFile = new MFileClass();

            try
            {
                if(!objServer.Connect())
                {
                    strMsg = objServer.LastError;
                    throw(new Exception("Unable to connect to server: " + strMsg));
                }

                if(objMFile.IsFileOpen)
                {
                    objMFile.CloseFile();
                    objMFile = null;
                }

                objMFile = (IMFile) objServer.CreateFileObject();
                objMFile.File = strFileName;
                objMFile.set_Field("IEN", "IEN");
                objMFile.set_Field("NAME", ".01");
                // The .01 field is already read under NAME, so VALUE is mapped only for other
                // field numbers. The read at the end picks the label to match this mapping.
                if(strFieldNumber != ".01")
                {
                    objMFile.set_Field("VALUE", strFieldNumber);
                }
                // Opening by IEN with Max 1 selects a single record instead of scanning a
                // cross-reference range.
                objMFile.IEN = strIEN;
                objMFile.Max = 1;
                // An empty LastError on a failed open is taken as "no such record" and returns
                // null without a dialog; a non-empty one is shown as an error.
                if(!objMFile.OpenFile())
                {
                    strMsg = objMFile.LastError;
                    if((strMsg == null) || strMsg == "")
                    {
                        //if no match found in file, just return NULL
                        return(null);
                    }
                    throw(new Exception("Error opening " + strFileName + " file: " + strMsg));
                }

                intRetVal = objMFile.RecordCount;
                if(intRetVal <= 0)
                {
                    return(null);
                }
                else if(intRetVal > 1)
                {
                    objMFile.MoveFirst();

                    // Each selector row is a two-entry StringCollection holding IEN then NAME. For
                    // example, three records give three collections such as ['12','A'],
                    // ['15','B'], ['20','C'].
                    StringCollection[] iens = new StringCollection[objMFile.RecordCount];
                    for(int i = 0; i <= objMFile.RecordCount-1; i++)
                    {
                        iens[i] = new StringCollection();
                    }
                    for(int j = 0; j <= objMFile.RecordCount - 1; j++)
                    {
                        iens[j].Add(objMFile.get_Value("IEN", null));
                        iens[j].Add(objMFile.get_Value("NAME", null));
                        objMFile.MoveNext();
                    }
                    // Blocks until the modal dialog closes. A cancel or a blank selection becomes
                    // an exception, so the caller gets null after the error message.
                    frmRecordSelect objRSelect = new FENLEVEL.VC.Common.frmRecordSelect(iens);
                    objRSelect.ShowDialog();
                    if(objRSelect.Cancelled)
                    {
                        objRSelect.Dispose();
                        throw(new Exception("User cancelled selection"));
                    }
                    else
                    {
                        if((objRSelect.SelectedIEN == null) || (objRSelect.SelectedIEN.Trim() == ""))
                        {
                            objRSelect.Dispose();
                            throw(new Exception("Nothing returned from the record selector"));
                        }
                        else
                        {
                            strRetVal = objRSelect.SelectedIEN;
                            objRSelect.Dispose();
                            return(strRetVal);
                        }
                    }
                }
                else
                {
                    // Single record: the label read must match the mapping made above, NAME for
                    // '.01' and VALUE otherwise.
                    if(strFieldNumber == ".01")
                    {
                        strRetVal = objMFile.get_Value("NAME", null);
                    }
                    else
                    {
                        strRetVal = objMFile.get_Value("VALUE", null);
                    }
                    return(strRetVal);
                }
            }
            catch(Exception err)
            {
                Utility.ShowError("MDAOFunctions: GetFieldByIEN: " + err.Message);
                return(null);
            }
            finally
            {
                if(objMFile != null)
                {
					if (Marshal.IsComObject(objMFile)) Marshal.ReleaseComObject(objMFile);
                    objMFile = null;
                }
                if(objServer != null)
                {
					if (Marshal.IsComObject(objServer)) Marshal.ReleaseComObject(objServer);
                    objServer = null;
                }
            }
        }
        /// <summary>
        /// Finds the IEN of a record whose indexed value, through the given cross-reference, falls
        /// between strFieldValue and strFieldValue plus '~'. The cross-reference defaults to 'B'
        /// when null or blank. One match returns its IEN, several open frmRecordSelect, and none
        /// shows a warning box and returns null.
        /// </summary>
        public string GetIENByFieldValue(string strFileName, string strFieldNumber, string strFieldValue, string strXRef)
        {
            Server objServer = new ServerClass();
            MFile objMFile = new MFileClass();

            string strRetVal = null;
            string strMsg = null;
            try
            {
                if(!objServer.Connect())
                {
                    strMsg = objServer.LastError;
                    throw(new Exception("Unable to connect to server: " + strMsg));
                }

                if(objMFile.IsFileOpen)
                {
                    objMFile.CloseFile();
                    objMFile = null;
                }

                objMFile = (MFile) objServer.CreateFileObject();
                objMFile.File = strFileName;
                // FieldAttributes is set on both range lookups but not on the IEN fallback below.
                objMFile.FieldAttributes = true;
                objMFile.set_Field("VALUE", strFieldNumber);
                objMFile.set_Field("IEN", "IEN");
                objMFile.Max = 1;
                if((strXRef == null) || (strXRef.Trim() == ""))
                {
                    objMFile.XRef = "B";
                }
                else
                {
                    objMFile.XRef = strXRef;
                }
                // Example: 'ABC' scans from 'ABC' to 'ABC~', so 'ABC' and 'ABCD' both fall in
                // range, and Max 1 keeps only the first.
                objMFile.Start = strFieldValue;
                objMFile.Finish = strFieldValue + "~";
                // The fallbacks below run only when the open fails with an empty LastError.
                if(!objMFile.OpenFile())
                {
                    strMsg = objMFile.LastError;
                    if((strMsg == null) || strMsg == "")
                    {
                        //maybe they specified a field that is ".01" (NAME), so give it one more try
                        //test to see if strFieldValue is numeric
                        if(Utility.IsNumeric(strFieldValue))
                        {
                            //treat the value as an IEN and just verify that the record exists
                            objMFile = (MFile) objServer.CreateFileObject();
                            // A numeric value is reopened as an IEN, with no cross-reference or
                            // Max, so '42' checks record 42 directly. A failed open here returns
                            // null silently, without the warning box.
                            objMFile.File = strFileName;
                            objMFile.set_Field("VALUE", strFieldNumber);
                            objMFile.set_Field("IEN", "IEN");
                            objMFile.IEN = strFieldValue;
                            if(!objMFile.OpenFile())
                            {
                                return(null);
                            }
                        }
                        else
                        {
                            //no, strFieldValue is not numeric, so try the lookup again
                            objMFile = (MFile) objServer.CreateFileObject();
                            objMFile.File = strFileName;
                            objMFile.FieldAttributes = true;
                            objMFile.set_Field("VALUE", strFieldNumber);
                            objMFile.set_Field("IEN", "IEN");
                            objMFile.Max = 1;
                            if((strXRef == null) || (strXRef.Trim() == ""))
                            {
                                objMFile.XRef = "B";
                            }
                            else
                            {
                                objMFile.XRef = strXRef;
                            }
                            // Retries with the value cut to 30 characters. A 35-character value
                            // gives Start = its first 30 characters and Finish = those 30 plus
                            // '~'; a value of exactly 30 characters takes this branch but is
                            // unchanged. Unlike UpdateProviderNarrativeFile, Finish keeps all 30
                            // characters.
                            if(strFieldValue.Length >= 30)
                            {
                                objMFile.Start = strFieldValue.Substring(0,30);
                                objMFile.Finish = strFieldValue.Substring(0,30) + "~";
                            }
                            else
                            {
                                objMFile.Start = strFieldValue;
                                objMFile.Finish = strFieldValue + "~";
                            }
                            if(!objMFile.OpenFile())
                            {
                                throw(new Exception("Error opening " + strFileName + " file: " + strMsg));
                            }
                        }
                    }
                }

                // Zero records shows a warning MessageBox directly, not through Utility.ShowError,
                // and then returns null.
                if(objMFile.RecordCount <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("No records returned", "GetIENByFieldValue", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return(null);
                }
                else if(objMFile.RecordCount > 1)
                {
                    objMFile.MoveFirst();
                    // Rows carry IEN then VALUE, so the selector shows the looked-up field rather
                    // than NAME as in GetFieldByIEN.
                    StringCollection[] iens = new StringCollection[objMFile.RecordCount];
                    for(int i = 0; i <= objMFile.RecordCount-1; i++)
                    {
                        iens[i] = new StringCollection();
                    }
                    for(int j = 0; j <= objMFile.RecordCount - 1; j++)
                    {
                        iens[j].Add(objMFile.get_Value("IEN", null));
                        iens[j].Add(objMFile.get_Value("VALUE", null));
                        objMFile.MoveNext();
                    }
                    frmRecordSelect objRSelect = new FENLEVEL.VC.Common.frmRecordSelect(iens);
                    objRSelect.ShowDialog();
                    if(objRSelect.Cancelled)
                    {
                        objRSelect.Dispose();
                        throw(new Exception("User cancelled selection"));
                    }
                    else
                    {
                        if((objRSelect.SelectedIEN == null) || (objRSelect.SelectedIEN.Trim() == ""))
                        {
                            objRSelect.Dispose();
                            throw(new Exception("Noting returned from the record selector"));
                        }
                        else
                        {
                            strRetVal = objRSelect.SelectedIEN;
                            objRSelect.Dispose();
                            return(strRetVal);
                        }
                    }
                }
                else
                {
                    // One record: its IEN is returned after the file is closed; a blank IEN raises
                    // an error and gives null.
                    objMFile.MoveFirst();
                    strRetVal = objMFile.get_Value("IEN", null);
                    if((strRetVal == null) || strRetVal.Trim() == "")
                    {
                        throw(new Exception("Lookup on file '" + strFileName + "' returned no data"));
                    }
                    objMFile.CloseFile();
                    return(strRetVal);
                }
            }
            catch(Exception err)
            {
                Utility.ShowError("MDAOFunctions: GetIENByFieldValue: " + err.Message);
                return(null);
            }
            finally
            {
                if(objMFile != null)
                {
					if (Marshal.IsComObject(objMFile)) Marshal.ReleaseComObject(objMFile);
                    objMFile = null;
                }
                if(objServer != null)
                {
					if (Marshal.IsComObject(objServer)) Marshal.ReleaseComObject(objServer);
                    objServer = null;
                }
            }
        }

        /// <summary>
        /// Runs a named RPC and returns its reply as one StringCollection per record, each holding
        /// that record's fields. It returns null on a blank reply or on any error.
        /// </summary>
        public StringCollection[] RPCGlobal(string RPCName, string Parms, string RecordDelimiter, string FieldDelimiter)
        {
            Server objServer = new ServerClass();
            string RetVal = null;
            string strMsg = null;
            StringCollection arrRetVal = new StringCollection();
            StringCollection fields = new StringCollection();

            try
            {
                // Identical delimiters would make record and field boundaries indistinguishable,
                // so the call is refused before connecting.
                if(RecordDelimiter == FieldDelimiter)
                {
                    throw(new Exception("Record and Field delimiters cannot be identical.  Unable to run RPC '" + RPCName + "'"));
                }
                // Connect's return value is ignored; IsOpen is checked instead.
                objServer.Connect();
                if(!objServer.IsOpen)
                {
                    throw(new Exception("Unable to connect to server"));
                }
                // The RPC name and parameter string are joined with '^'. For example, RPCName 'X'
                // and Parms 'a^b' send 'X^a^b', so Parms goes out as-is and its own '^' separators
                // become part of the request.
                RetVal = objServer.Execute(RPCName + "^" + Parms);
                strMsg = objServer.LastError;
                if(strMsg != "")
                {
                    throw(new Exception(strMsg));
                }
                // A blank reply is treated as no data and returns null, the same value a failure
                // returns.
                if((RetVal == null) || RetVal.Trim() == "")
                {
                    return(null);
                }
                else
                {
                    //add weird secondary "closure" delimiters if necessary
                    if(RetVal.LastIndexOf(FieldDelimiter,0) < 0)
                    {
                        RetVal = RetVal + FieldDelimiter;
                    }
                    if(RetVal.LastIndexOf(RecordDelimiter,0) < 0)
                    {
                        RetVal = RetVal + RecordDelimiter;
                    }

                    // First split: the reply is divided into records on RecordDelimiter, and zero
                    // records is an error.
                    arrRetVal = Utility.ParseData(RetVal, RecordDelimiter, FieldDelimiter, true);
                    if(arrRetVal.Count < 1)
                    {
                        throw(new Exception("No records returned from parser"));
                    }

                    StringCollection[] allRecords = new StringCollection[arrRetVal.Count];

                    for(int iRecordCtr = 0; iRecordCtr <= arrRetVal.Count-1; iRecordCtr++)
                    {
                        // Second split: each record is divided into fields on FieldDelimiter, with
                        // '~' passed as the further delimiter argument. A record with no fields
                        // aborts the whole call, so callers get either every record or null.
                        fields = Utility.ParseData(arrRetVal[iRecordCtr], FieldDelimiter, "~", true);
                        if(fields.Count < 1)
                        {
                            throw(new Exception("No fields returned from data record " + iRecordCtr.ToString()));
                        }
                        allRecords[iRecordCtr] = fields;
                    }
                    return(allRecords);
                }
            }
            catch(Exception err)
            {
                Utility.ShowError("MDAOFunctions: RPCGlobal: " + err.Message);
                return(null);
            }
            finally
            {
                if(objServer != null)
                {
					if (Marshal.IsComObject(objServer)) Marshal.ReleaseComObject(objServer);
                    objServer = null;
                }
            }
        }
        /// <summary>
        /// Reads one VA PATIENT record by IEN and maps it into PatientInfo_Structure. On any error
        /// it returns a default structure, whose null IEN lets callers detect the failure.
        /// </summary>
        public PatientInfo_Structure GetPatientInfo(string PatientIEN)
        {
            IServer objServer = new ServerClass();
            IMFile objMFile = null;

            string strServer = null;

            try
            {
                // The IEN must be non-blank and numeric; this is checked before connecting.
                if((PatientIEN == null) || (PatientIEN.Trim() == "") || !Utility.IsNumeric(PatientIEN))
                {
                    throw(new Exception("Patient IEN '" + PatientIEN + "' is invalid."));
                }
                if(!objServer.Connect())
                {
                    strServer = objServer.LastError;
                    throw(new Exception("Unable to connect to server: " + strServer));
                }

                objMFile = (IMFile) objServer.CreateFileObject();
                objMFile.File = "VA PATIENT";
                objMFile.IEN = PatientIEN;
                objMFile.set_Field("IEN","IEN");
                objMFile.set_Field("NAME",".01");
                objMFile.set_Field("SEX",".02");
                objMFile.set_Field("DOB",".03");
                objMFile.set_Field("AGE",".033");
                objMFile.set_Field("SSN",".09");
                objMFile.set_Field("WARDLOCATION",".1");
                strServer = objMFile.LastError;
                if(!objMFile.OpenFile())
                {
                    throw(new Exception("Unable to open VA PATIENT file: " + strServer));
                }

                // Exactly one record is required; zero or several are errors.
                if(objMFile.RecordCount <= 0)
                {
                    throw(new Exception("No VA PATIENT record found for IEN " + PatientIEN));
                }
                else if(objMFile.RecordCount > 1)
                {
                    throw(new Exception("More than one VA PATIENT record was returned for IEN " + PatientIEN));
                }

                PatientInfo_Structure outValue = new PatientInfo_Structure();

                // DOB is converted only when present. A blank DOB leaves DateTime's default value,
                // which the age fallback below tests with DateFunctions.IsNullDate.
                strServer = objMFile.get_Value("DOB", null);
                if((strServer != null) && (strServer.Trim() != ""))
                {
                    outValue.DOB = DateFunctions.FMDateStrToDate(strServer);
                }

                // The stored age is preferred; age is derived from DOB only when the stored value
                // is blank or non-numeric.
                strServer = objMFile.get_Value("AGE", null);
                if((strServer != null) && (strServer.Trim() != "") && Utility.IsNumeric(strServer))
                {
                    outValue.Age = Convert.ToInt32(strServer);
                }
                else
                {
                    if(!DateFunctions.IsNullDate(outValue.DOB))
                    {
                        // Whole days are divided by 365 with integer division, so 10,000 days
                        // gives 27. Leap days are not counted, so near a birthday the result can
                        // differ from the calendar age.
                        TimeSpan daysDiff = DateTime.Today - outValue.DOB;
                        int iYears = daysDiff.Days/365;
                        outValue.Age = iYears;
                    }
                }
                outValue.IEN = objMFile.get_Value("IEN", null);
                outValue.Name = objMFile.get_Value("NAME", null);
                strServer = objMFile.get_Value("SEX", null);
                // Codes M and F, in any case and trimmed, become 'Male' and 'Female'; any other
                // code becomes an empty string.
                switch(strServer.ToUpper().Trim())
                {
                    case "M":
                        outValue.Sex = "Male";
                        break;
                    case "F":
                        outValue.Sex = "Female";
                        break;
                    default:
                        outValue.Sex = "";
                        break;
                }
                outValue.SSN = objMFile.get_Value("SSN", null);
                outValue.WardLocation = objMFile.get_Value("WARDLOCATION", null);
                // Inpatient status is inferred: a non-empty ward location means inpatient.
                if((outValue.WardLocation == null) || (outValue.WardLocation == ""))
                {
                    outValue.IsInpatient = false;
                }
                else
                {
                    outValue.IsInpatient = true;
                }
                return(outValue);
            }
            catch(Exception err)
            {
                Utility.ShowError("MDAOFunctions: GetPatientInfo: " + err.Message);
                PatientInfo_Structure outValue = new PatientInfo_Structure();
                return(outValue);
            }
            finally
            {
                if(objMFile != null)
                {
					if (Marshal.IsComObject(objMFile)) Marshal.ReleaseComObject(objMFile);
                    objMFile = null;
                }
                if(objServer != null)
                {
					if (Marshal.IsComObject(objServer)) Marshal.ReleaseComObject(objServer);
                    objServer = null;
                }
            }
        }
        /// <summary>
        /// Looks up NEW PERSON through the B cross-reference range from ProviderName to
        /// ProviderName plus '~'. It returns the first entry in that range, which need not equal
        /// ProviderName exactly.
        /// </summary>
        public ProviderInfo_Structure GetProviderInfoByName(string ProviderName)
        {
            ProviderInfo_Structure outValue = new ProviderInfo_Structure();
            string strMsg = null;
            IServer objServer = new ServerClass();
            IMFile objMFile = null;

            try
            {
                if(!objServer.Connect())
                {
                    strMsg = objServer.LastError;
                    throw(new Exception("Unable to connect to server: " + strMsg));
                }

                objMFile = (IMFile) objServer.CreateFileObject();
                objMFile.File = "NEW PERSON";
                // Max 1 keeps only the first entry in the range.
                objMFile.Max = 1;
                objMFile.XRef = "B";
                objMFile.Start = ProviderName;
                objMFile.Finish = ProviderName + "~";
                objMFile.set_Field("IEN", "IEN");
                objMFile.set_Field("Name", ".01");
                objMFile.set_Field("Address1", ".111");
                objMFile.set_Field("Address2", ".112");
                objMFile.set_Field("Address3", ".113");
                objMFile.set_Field("City", ".114");
                objMFile.set_Field("State", ".115");
                objMFile.set_Field("Zipcode", ".116");
                objMFile.set_Field("HomePhone", ".131");
                objMFile.set_Field("OfficePhone", ".132");
                // Labels here are mixed-case, and each get_Value below must use the same spelling.
                objMFile.set_Field("Sex", "4");
                objMFile.set_Field("DOB", "5");
                objMFile.set_Field("SSN", "9");
                objMFile.set_Field("EmailAddress", ".151");
                if(!objMFile.OpenFile())
                {
                    strMsg = objMFile.LastError;
                    throw(new Exception("Unable to open NEW PERSON file for provider '" + ProviderName + "': " + strMsg));
                }
                // No matching entry is an error, so callers get a default structure with a null
                // IEN.
                if(objMFile.RecordCount <= 0)
                {
                    throw(new Exception("No NEW PERSON record found for provider '" + ProviderName + "'"));
                }
                objMFile.MoveFirst();
                outValue.Address1 = objMFile.get_Value("Address1", null);
                outValue.Address2 = objMFile.get_Value("Address2", null);
                outValue.Address3 = objMFile.get_Value("Address3", null);
                outValue.City = objMFile.get_Value("City", null);
                strMsg = objMFile.get_Value("DOB", null);
                // DOB is converted only when non-blank, as in GetPatientInfo.
                if((strMsg != null) && (strMsg.Trim() != ""))
                {
                    outValue.DOB = DateFunctions.FMDateStrToDate(strMsg);
                }
                outValue.EmailAddress = objMFile.get_Value("EmailAddress", null);
                outValue.HomePhone = objMFile.get_Value("HomePhone", null);
                outValue.IEN = objMFile.get_Value("IEN", null);
                outValue.Name = objMFile.get_Value("Name", null);
                outValue.OfficePhone = objMFile.get_Value("OfficePhone", null);
                // Sex is copied as stored, with no Male/Female mapping.
                outValue.Sex = objMFile.get_Value("Sex", null);
                outValue.SSN = objMFile.get_Value("SSN", null);
                outValue.State = objMFile.get_Value("State", null);
                outValue.Zipcode = objMFile.get_Value("Zipcode", null);

                return(outValue);
            }
            catch(Exception err)
            {
                Utility.ShowError("MDAOFunctions: GetProviderInfoByName: " + err.Message);
                ProviderInfo_Structure output = new ProviderInfo_Structure();
                return(output);
            }
            finally
            {
                // Releases the file object and then the connection on every path, including after
                // an error.
                if(objMFile != null)
                {
					if (Marshal.IsComObject(objMFile)) Marshal.ReleaseComObject(objMFile);
                    objMFile = null;
                }
                if(objServer != null)
                {
					if (Marshal.IsComObject(objServer)) Marshal.ReleaseComObject(objServer);
                    objServer = null;
                }
            }
        }
    }
}
