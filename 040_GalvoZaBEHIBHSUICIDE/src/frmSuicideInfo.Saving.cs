/*
 * Saves a suicide-form record to the MHSS SUICIDE FORMS file through the IHSCMDAOLib COM server,
 * and handles the form's save, close and picker events. btnSave_Click validates the input, calls
 * LoadOutputRecord, then calls UpdateRecord. UpdateRecord maps field names with
 * Define_MHSS_SUICIDE_FORM_FIELDS, adds or edits one record as strOp says, and writes values from
 * _newMhssSuicideFormsRecord, FormIENs and a few text boxes. On an edit, the Method,
 * ContributingFactors and DrugsAbused subentries are first removed by DeleteMethods, DeleteFactors
 * and DeleteSubstances, each on its own connection, and are then written again. The isProviderIEN,
 * isCommunityIEN and isDispositionIEN flags are shared with the picker handlers, and the SuiLib
 * codes that UpdateRecord compares against are set in InitStructs.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using FENLEVEL.VC.Common;

using CSS_Patient;

using GalvoZa.BEH;

namespace GalvoZa.BEH.IBH.SUICIDE
{
    public partial class frmSuicideInfo : System.Windows.Forms.Form
    {
        /// <summary>
        /// Writes the whole form through one file object and one final Update. It returns true only
        /// when no exception is raised and LastError is empty after Update. Errors are shown to the
        /// user here, so btnSave_Click only checks the Boolean result.
        /// </summary>
        private Boolean UpdateRecord()
        {
            //used later to replace '~', because relationship status action tag doesn't allow CR and LF
            String strTilde = Utility.ChrString(30);
            // iCounter numbers the '+n' placeholders in subentry IENS strings. It keeps counting
            // across methods, overdose entries, factors and drugs, so no placeholder repeats
            // within the one Update.
            Int32 iCounter = -1;
            // Index of the last used entry of the matching OtherText array. It starts at -1, so
            // the first OTHER text takes entry 0.
            Int32 iOtherCounter = -1;
            // Created before the try so that the finally block can release it on every path.
            IHSCMDAOLib.IServer objServer = new IHSCMDAOLib.ServerClass();
            IHSCMDAOLib.IMFile mFile = null;
            try
            {
                if (objServer.Connect() == false)
                {
                    throw new Exception("Unable to connect to the server: " + objServer.LastError);
                }

                mFile = (IHSCMDAOLib.MFile)objServer.CreateFileObject();

                mFile.File = "MHSS SUICIDE FORMS";
                mFile.Max = 1;

                // The names passed to get_Value and set_Value below are the ones mapped here, so
                // the map is built before the file is opened or written.
                if (Define_MHSS_SUICIDE_FORM_FIELDS(ref mFile) == false)
                {
                    throw new Exception("Error defining file structure, unable to continue");
                }

                // An edit selects the stored record by IEN before opening. An add sets no IEN.
                if (strOp == "EDIT")
                {
                    mFile.IEN = IEN;
                }

                // Open the file
                if (mFile.OpenFile() == false)
                {
                    String strErr = mFile.LastError;
                    throw new Exception("Error opening the MHSS SUICIDE FORMS file: " + strErr);
                }

                if (strOp == "EDIT")
                {
                    // An edit needs exactly one record for the IEN. Zero records or several
                    // records both stop the save with an error.
                    if (mFile.RecordCount > 1 || mFile.RecordCount <= 0)
                    {
                        throw new Exception("On opening MHSS SUICIDE FORMS file for edit, " + mFile.RecordCount + " records were returned for IEN " + IEN);
                    }

                    mFile.MoveFirst();
                }

                String strIENS;
                String strCaseNumber;

                //If we have a new object, add it
                switch (strOp)
                {
                    // A new record uses '+1' as its IENS placeholder, and that prefixes every
                    // subentry IENS below, e.g. '+1,+2'. The three flags are set to true so the
                    // IENs picked on the form are written as they are.
                    case "ADD":
                        mFile.AddNew();
                        strIENS = "+1";
                        strCaseNumber = GenerateCaseNumber();

                        isProviderIEN = true;
                        isCommunityIEN = true;
                        isDispositionIEN = true;
                        break;
                    // An edit reuses the stored IEN and keeps the stored case number. That number
                    // must equal the one loaded with the form, otherwise the save stops before
                    // anything is written.
                    case "EDIT":
                        mFile.Edit();
                        strIENS = IEN;
                        strCaseNumber = mFile.get_Value("CaseNumber");

                        if (strCaseNumber != _mhssSuicideFormsRecord.strCaseNumber)
                        {
                            throw new Exception("The case number returned does not match the case number from the original document");
                        }

                        break;
                    default:
                        throw new Exception("Operation '" + strOp + "' is invalid");
                }

                //Case Number is required
                if (string.IsNullOrEmpty(strCaseNumber))
                {
                    throw new Exception("Case number is missing");
                }


                // Patient and creation date are written only when the record is created. An edit
                // leaves them as stored.
                if (strOp == "ADD")
                {
                    mFile.set_Value("Patient", ePatient.Handle.ToString().Trim());
                    mFile.set_Value("DateCreated", DateFunctions.DateToFMDateStr(DateTime.Today));
                }

                if (strCaseNumber != null)
                {
                    mFile.set_Value("CaseNumber", strCaseNumber);
                }

                // Each field here is skipped when its source is null. A non-null but blank text
                // goes through GetFieldValue and is written as '@' rather than being skipped.
                if (_newMhssSuicideFormsRecord.strLocalCaseNumber != null)
                {
                    mFile.set_Value("LocalCaseNumber", GetFieldValue(_newMhssSuicideFormsRecord.strLocalCaseNumber));
                }


                // When isProviderIEN is false (an edit with no new pick), the value comes from
                // GetIEN with .03, Provider's field number in the map. When it is true, the IEN
                // from the picker is written. The flag is cleared afterwards, so a later save
                // without a new pick goes back to GetIEN.
                if (FormIENs.ProviderIEN != null)
                {
                    if (isProviderIEN == false)
                    {
                        mFile.set_Value("Provider", GetIEN(".03"));
                    }
                    else
                    {
                        mFile.set_Value("Provider", GetFieldValue(FormIENs.ProviderIEN));
                    }
                    isProviderIEN = false;

                }

                if (_newMhssSuicideFormsRecord.strEmployedCode != null)
                {
                    mFile.set_Value("Employed", _newMhssSuicideFormsRecord.strEmployedCode);
                }

                // DateOfAct has no null check and is written on every save.
                mFile.set_Value("DateOfAct", _newMhssSuicideFormsRecord.strDateOfAct);

                // Same flag rule as Provider, using field .07 and isCommunityIEN.
                if (FormIENs.CommunityIEN != null)
                {
                    if (isCommunityIEN == false)
                    {
                        mFile.set_Value("ActCommunity", GetIEN(".07"));
                    }
                    else
                    {
                        mFile.set_Value("ActCommunity", GetFieldValue(FormIENs.CommunityIEN));
                    }
                    isCommunityIEN = false;
                }

                if (_newMhssSuicideFormsRecord.strRelationshipStatusCode != null)
                {
                    mFile.set_Value("RelationshipStatus", _newMhssSuicideFormsRecord.strRelationshipStatusCode);
                }

                if (_newMhssSuicideFormsRecord.strRelationIfOther != null)
                {
                    mFile.set_Value("RelationIfOther", _newMhssSuicideFormsRecord.strRelationIfOther);
                }

                if (_newMhssSuicideFormsRecord.strEducationCode != null)
                {
                    mFile.set_Value("Education", _newMhssSuicideFormsRecord.strEducationCode);
                }

                if (_newMhssSuicideFormsRecord.strHighestGradeCompleted != null)
                {
                    mFile.set_Value("HighestGradeCompleted", GetFieldValue(_newMhssSuicideFormsRecord.strHighestGradeCompleted));
                }

                if (_newMhssSuicideFormsRecord.strActCode != null)
                {
                    mFile.set_Value("Act", _newMhssSuicideFormsRecord.strActCode);
                }

                if (_newMhssSuicideFormsRecord.strPreviousAttemptsCode != null)
                {
                    mFile.set_Value("PreviousAttempts", _newMhssSuicideFormsRecord.strPreviousAttemptsCode);
                }

                if (_newMhssSuicideFormsRecord.strLocationOfActCode != null)
                {
                    mFile.set_Value("LocationOfAct", _newMhssSuicideFormsRecord.strLocationOfActCode);
                }

                if (_newMhssSuicideFormsRecord.strLethalityCode != null)
                {
                    mFile.set_Value("Lethality", _newMhssSuicideFormsRecord.strLethalityCode);
                }

                // Same flag rule as Provider, using field .25 and isDispositionIEN.
                if (FormIENs.DispositionIEN != null)
                {
                    if (isDispositionIEN == false)
                    {
                        mFile.set_Value("Disposition", GetIEN(".25"));
                    }
                    else
                    {
                        mFile.set_Value("Disposition", GetFieldValue(FormIENs.DispositionIEN));
                    }

                    isDispositionIEN = false;

                }

                // The text boxes are compared with "" only. The change handlers below empty them
                // when Other is not chosen, so a hidden box writes nothing.
                if (txtDisposition2.Text != "")
                {
                    mFile.set_Value("DispositionIfOther", GetFieldValue(txtDisposition2.Text));
                }

                if (_newMhssSuicideFormsRecord.strSubstanceUse != null)
                {
                    mFile.set_Value("SubstanceUse", _newMhssSuicideFormsRecord.strSubstanceUse);
                }

                if (txtActLocation.Text != "")
                {
                    mFile.set_Value("ActLocationOther", GetFieldValue(txtActLocation.Text));
                }

                if (!string.IsNullOrEmpty(_newMhssSuicideFormsRecord.strNarrative))
                {
                    // Each CRLF in the narrative is replaced by the character held in strTilde.
                    // Description is then written with the record's own IENS ('+1' on an add, the
                    // IEN on an edit).
                    String strNarrative = _newMhssSuicideFormsRecord.strNarrative.Replace(CRLF, strTilde);

                    mFile.set_Value("Description", strIENS, strNarrative);
                }

                //Methods
                iCounter = 1;

                // Deleting the stored methods first makes the saved list replace the old one
                // instead of adding to it.
                if (strOp == "EDIT")
                {
                    this.DeleteMethods(strIENS);
                }

                // GetUpperBound(0) >= 0 holds only for a non-empty array, so a null or empty list
                // writes no methods.
                if (_newMhssSuicideFormsRecord.strMethodsCodes != null && _newMhssSuicideFormsRecord.strMethodsCodes.GetUpperBound(0) >= 0)
                {
                    for (int x = 0; x <= _newMhssSuicideFormsRecord.strMethodsCodes.GetUpperBound(0); x++)
                    {
                        iCounter = iCounter + 1;

                        // Trace on an add with methods {Overdose, Other} and two overdose codes:
                        // Overdose gets '+1,+2', its entries get '+1,+2,+3' and '+1,+2,+4',
                        // iCounter becomes 4, and Other gets '+1,+5'.
                        String strMultipleIENS = strIENS + ",+" + iCounter.ToString().Trim();

                        mFile.set_Value("Method", strMultipleIENS, _newMhssSuicideFormsRecord.strMethodsCodes[x]);

                        if (_newMhssSuicideFormsRecord.strMethodsCodes[x] == SuiLib.SuicideMethods.Overdose)
                        {
                            Int32 iCounterOverdose = iCounter;
                            // strMethodOverdosedCodes and strMethodOverdosedText are read with the
                            // same index i, so they are used as parallel arrays.
                            for (int i = 0; i <= _newMhssSuicideFormsRecord.strMethodOverdosedCodes.GetUpperBound(0); i++)
                            {
                                iCounterOverdose = iCounterOverdose + 1;
                                String strMultipleIENSOverdose = strMultipleIENS + ",+" + iCounterOverdose.ToString().Trim();

                                mFile.set_Value("MethodOverdosed", strMultipleIENSOverdose, _newMhssSuicideFormsRecord.strMethodOverdosedCodes[i]);

                                // A text whose first five characters read OTHER, in any case, is
                                // replaced by the next entry of strMethodOverdosedOtherText.
                                // Shorter or other texts are written as they are. For example,
                                // texts {'Other pill', 'Aspirin'} write OtherText[0] and then
                                // 'Aspirin'.
                                if (_newMhssSuicideFormsRecord.strMethodOverdosedText[i].Length >= 5)
                                {
                                    if (_newMhssSuicideFormsRecord.strMethodOverdosedText[i].Substring(0, 5).ToUpper() == "OTHER")
                                    {
                                        iOtherCounter = iOtherCounter + 1;
                                        mFile.set_Value("MethodOverdosedText", strMultipleIENSOverdose, _newMhssSuicideFormsRecord.strMethodOverdosedOtherText[iOtherCounter]);
                                    }
                                    else
                                    {
                                        mFile.set_Value("MethodOverdosedText", strMultipleIENSOverdose, _newMhssSuicideFormsRecord.strMethodOverdosedText[i]);
                                    }
                                }
                                else
                                {
                                    mFile.set_Value("MethodOverdosedText", strMultipleIENSOverdose, _newMhssSuicideFormsRecord.strMethodOverdosedText[i]);
                                }
                            }
                            // iCounter moves past the overdose placeholders, so the next method or
                            // factor does not reuse them.
                            iCounter = iCounterOverdose;
                        }

                        // Every method whose code equals Other gets the same single
                        // strMethodIfOther value on its own subentry.
                        if (_newMhssSuicideFormsRecord.strMethodsCodes[x] == SuiLib.SuicideMethods.Other)
                        {
                            mFile.set_Value("MethodIfOther", strMultipleIENS, _newMhssSuicideFormsRecord.strMethodIfOther);
                        }
                    }
                }

                //Contributing Factors
                if (strOp == "EDIT")
                {
                    // As with methods, the stored factors are removed first so the list is
                    // replaced.
                    this.DeleteFactors(strIENS);
                }

                if (_newMhssSuicideFormsRecord.strContributingFactorsCodes != null && _newMhssSuicideFormsRecord.strContributingFactorsCodes.GetUpperBound(0) >= 0)
                {
                    for (int x = 0; x <= _newMhssSuicideFormsRecord.strContributingFactorsCodes.GetUpperBound(0); x++)
                    {
                        // Factor placeholders continue from iCounter. After the trace above, the
                        // first factor is '+1,+6'.
                        iCounter = iCounter + 1;

                        String strMultipleIENS = strIENS + ",+" + iCounter.ToString().Trim();
                        mFile.set_Value("ContributingFactors", strMultipleIENS, _newMhssSuicideFormsRecord.strContributingFactorsCodes[x]);

                        if (_newMhssSuicideFormsRecord.strContributingFactorsCodes[x] == SuiLib.SuicideContributingFactors.Other)
                        {
                            mFile.set_Value("ContributingFactorOther", strMultipleIENS, _newMhssSuicideFormsRecord.strContribFactorIfOther);
                        }
                    }
                }

                // Reset so that drug OTHER texts start again at entry 0 of
                // strDrugsAbusedOtherText.
                iOtherCounter = -1;

                //Drugs Abused
                if (strOp == "EDIT")
                {
                    this.DeleteSubstances(strIENS);
                }

                // Drugs are written only when chkSAAlcoholAndDrugs is checked and lvSASubstances
                // has items. On an edit the stored drugs are already deleted, so unchecking the
                // box saves none.
                if (chkSAAlcoholAndDrugs.Checked == true && lvSASubstances.Items.Count > 0)
                {
                    if (_newMhssSuicideFormsRecord.strDrugsAbusedCodes != null && _newMhssSuicideFormsRecord.strDrugsAbusedCodes.GetUpperBound(0) >= 0)
                    {
                        for (int x = 0; x <= _newMhssSuicideFormsRecord.strDrugsAbusedCodes.GetUpperBound(0); x++)
                        {
                            iCounter = iCounter + 1;

                            String strMultipleIENS = strIENS + ",+" + iCounter.ToString().Trim();

                            mFile.set_Value("DrugsAbused", strMultipleIENS, _newMhssSuicideFormsRecord.strDrugsAbusedCodes[x]);

                            // Same OTHER rule as the overdose texts, here indexing
                            // strDrugsAbusedText by x and strDrugsAbusedOtherText by
                            // iOtherCounter.
                            if (_newMhssSuicideFormsRecord.strDrugsAbusedText[x].Length >= 5)
                            {
                                if (_newMhssSuicideFormsRecord.strDrugsAbusedText[x].Substring(0, 5).ToUpper() == "OTHER")
                                {
                                    iOtherCounter = iOtherCounter + 1;
                                    mFile.set_Value("DrugsAbusedText", strMultipleIENS, _newMhssSuicideFormsRecord.strDrugsAbusedOtherText[iOtherCounter]);
                                }
                                else
                                {
                                    mFile.set_Value("DrugsAbusedText", strMultipleIENS, _newMhssSuicideFormsRecord.strDrugsAbusedText[x]);
                                }
                            }
                            else
                            {
                                mFile.set_Value("DrugsAbusedText", strMultipleIENS, _newMhssSuicideFormsRecord.strDrugsAbusedText[x]);
                            }
                        }
                    }
                }

                // Files the main record and all subentries set above in one call.
                mFile.Update();

                String strError = mFile.LastError;

                // An error reported by Update is shown and the method returns false, so the form
                // is not marked as saved.
                if (strError != "")
                {
                    MessageBox.Show(this, "Error adding the Substance Used nodes: " + strError);
                    return false;
                }

                return true;
            }
            catch (Exception exErr)
            {
                // Any exception above, including the explicit checks, ends here with the message
                // shown and false returned.
                Utility.ShowError(exErr.Message);
                return false;
            }
            finally
            {
                // The COM objects are released on success and failure alike.
                if (mFile != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(mFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFile);
                }

                if (objServer != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(objServer)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objServer);
                }
            }
        }

        /// <summary>
        /// Removes every Method subentry of record strIEN, using its own server connection and file
        /// object separate from UpdateRecord's. Returns true when there is nothing to delete or
        /// when the loop completes. Errors are shown and false is returned.
        /// </summary>
        private Boolean DeleteMethods(String strIEN)
        {
            IHSCMDAOLib.IServer objServer = new IHSCMDAOLib.ServerClass();
            IHSCMDAOLib.IMFile mFile = null;
            try
            {
                if (objServer.Connect() == false)
                {
                    throw new Exception("Unable to connect to the server: " + objServer.LastError);
                }

                mFile = (IHSCMDAOLib.MFile)objServer.CreateFileObject();

                mFile.File = "MHSS SUICIDE FORMS";

                if (Define_MHSS_SUICIDE_FORM_FIELDS(ref mFile) == false)
                {
                    throw new Exception("Error defining file structure, unable to continue");
                }

                mFile.IEN = strIEN;

                //open the file to get the methods
                if (mFile.OpenFile() == false)
                {
                    String strErr = mFile.LastError;
                    throw new Exception("Unable to open MHSS SUICIDE FORMS file to delete the methods: " + strErr);
                }

                // Number of Method values on the opened record. Zero or less returns early with
                // nothing done.
                int iCount = mFile.get_ValueCount("Method");
                
                if (iCount <= 0)
                {
                    //nothing to delete
                    return true;
                }
                // get_IENS returns the subentry IENS values as one string, which Utility.ParseData
                // splits using '^' and CRLF. For a count of 2, two IENS strings are expected.
                String strIENS = mFile.get_IENS("Method");

                StringCollection IENCollection;
                IENCollection = Utility.ParseData(strIENS, "^", CRLF, false);

                //the IENs and the number of records should be the same
                if (iCount != IENCollection.Count)
                {
                    throw new Exception("File object's node (METHOD) count and the node collection count do not match");
                }

                mFile.Edit();

                // Each node is deleted and then filed by its own Update, one at a time.
                for (int x = 0; x <= IENCollection.Count - 1; x++)
                {
                    mFile.DeleteNode("Method", IENCollection[x]);
                    mFile.Update();
                }

                mFile.CloseFile();

                return true;
            }
            catch (Exception e)
            {
                Utility.ShowError(e.Message);
                return false;
            }
            finally
            {
                // Released in finally, so the server object is freed even after an error.
                if (System.Runtime.InteropServices.Marshal.IsComObject(objServer)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objServer);

                if (mFile != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(mFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFile);
                }
            }
        }

        /// <summary>
        /// Same steps as DeleteMethods, applied to the ContributingFactors subentries of record
        /// strIEN.
        /// </summary>
        private Boolean DeleteFactors(String strIEN)
        {
            IHSCMDAOLib.IServer objServer = new IHSCMDAOLib.ServerClass();
            IHSCMDAOLib.IMFile mFile = null;
            try
            {
                if (objServer.Connect() == false)
                {
                    throw new Exception("Unable to connect to the server: " + objServer.LastError);
                }

                mFile = (IHSCMDAOLib.MFile)objServer.CreateFileObject();

                mFile.File = "MHSS SUICIDE FORMS";

                if (Define_MHSS_SUICIDE_FORM_FIELDS(ref mFile) == false)
                {
                    throw new Exception("Error defining file structure, unable to continue");
                }

                mFile.IEN = strIEN;

                //open the file to get the contributing factors
                if (mFile.OpenFile() == false)
                {
                    String strErr = mFile.LastError;

                    throw new Exception("Unable to open MHSS SUICIDE FORMS file to delete the methods: " + strErr);
                }

                int iCount = mFile.get_ValueCount("ContributingFactors");
                if (iCount <= 0)
                {
                    //nothing to delete
                    return true;
                }


                String strIENS = mFile.get_IENS("ContributingFactors");

                StringCollection IENCollection;

                IENCollection = Utility.ParseData(strIENS, "^", CRLF, false);

                //the IENs and the number of records should be the same
                if (iCount != IENCollection.Count)
                {
                    throw new Exception("File object's node (CF) count and the node collection count do not match");
                }

                mFile.Edit();

                for (int x = 0; x <= IENCollection.Count - 1; x++)
                {
                    mFile.DeleteNode("ContributingFactors", IENCollection[x]);
                    mFile.Update();
                }

                mFile.CloseFile();

                return true;
            }
            catch (Exception e)
            {
                Utility.ShowError(e.Message);
                return false;
            }
            finally
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(objServer)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objServer);

                if (mFile != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(mFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFile);
                }
            }
        }

        /// <summary>
        /// Same steps as DeleteMethods for DrugsAbused, except that the DrugsAbusedText node at the
        /// same IENS is deleted too. Each delete has its own Edit and Update pair.
        /// </summary>
        private Boolean DeleteSubstances(String strIEN)
        {
            IHSCMDAOLib.IServer objServer = new IHSCMDAOLib.ServerClass();
            IHSCMDAOLib.IMFile mFile = null;
            try
            {
                if (objServer.Connect() == false)
                {
                    throw new Exception("Unable to connect to the server: " + objServer.LastError);
                }

                mFile = (IHSCMDAOLib.MFile)objServer.CreateFileObject();

                mFile.File = "MHSS SUICIDE FORMS";

                if (Define_MHSS_SUICIDE_FORM_FIELDS(ref mFile) == false)
                {
                    throw new Exception("Error defining file structure, unable to continue");
                }

                mFile.IEN = strIEN;

                //open the file to get the substances
                if (mFile.OpenFile() == false)
                {
                    String strErr = mFile.LastError;

                    throw new Exception("Unable to open MHSS SUICIDE FORMS file to delete the methods: " + strErr);
                }

                int iCount = mFile.get_ValueCount("DrugsAbused");
                if (iCount <= 0)
                {
                    //nothing to delete
                    return true;
                }


                String strIENS = mFile.get_IENS("DrugsAbused");

                StringCollection IENCollection;

                IENCollection = Utility.ParseData(strIENS, "^", CRLF, false);

                //the IENs and the number of records should be the same
                if (iCount != IENCollection.Count)
                {
                    throw new Exception("File object's node (SA) count and the node collection count do not match");
                }


                for (int x = 0; x <= IENCollection.Count - 1; x++)
                {
                    mFile.Edit();
                    mFile.DeleteNode("DrugsAbused", IENCollection[x]);
                    mFile.Update();

                    mFile.Edit();
                    mFile.DeleteNode("DrugsAbusedText", IENCollection[x]);
                    mFile.Update();
                }

                mFile.CloseFile();

                return true;
            }
            catch (Exception e)
            {
                Utility.ShowError(e.Message);
                return false;
            }
            finally
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(objServer)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objServer);
                if (mFile != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(mFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(mFile);
                }
            }
        }

        /// <summary>
        /// Maps null, empty or whitespace-only input to '@' and returns any other input unchanged
        /// and untrimmed. For example, '  ' gives '@' and ' 7' gives ' 7'. Returns null only if an
        /// exception is caught.
        /// </summary>
        private String GetFieldValue(String strValue)
        {
            try
            {
                String strReturn;

                if (strValue != null && strValue.Trim() != "")
                {
                    strReturn = strValue;
                }
                else
                {
                    strReturn = "@";
                }

                return strReturn;
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
                return null;
            }
        }

        /// <summary>
        /// Maps each name used by get_Value and set_Value to a field number. Entries containing '!'
        /// address subfile fields, and their part count matches the IENS depth used when writing:
        /// MethodOverdosed ('1101!1101!.01') is written with a three-part IENS. Returns false after
        /// showing the error if any call throws.
        /// </summary>
        private Boolean Define_MHSS_SUICIDE_FORM_FIELDS(ref IHSCMDAOLib.IMFile mFile)
        {
            try
            {
                mFile.FieldAttributes = true;

                mFile.set_Field("IEN", "IEN");

                // Enter the field names and node's piece nodes for each field we
                // want to access
                mFile.set_Field("CaseNumber", ".01");
                mFile.set_Field("LocalCaseNumber", ".02");
                mFile.set_Field("Provider", ".03");
                mFile.set_Field("ProviderInitials", ".031");
                mFile.set_Field("ProviderDiscipline", ".032");
                mFile.set_Field("ProviderDisciplinecode", ".033");
                mFile.set_Field("Patient", ".04");
                mFile.set_Field("PatientSex", ".041");
                mFile.set_Field("PatientDOB", ".042");
                mFile.set_Field("PatientAge", ".043");
                mFile.set_Field("Tribe", ".044");
                mFile.set_Field("CommunityOfResidence", ".045");
                mFile.set_Field("Employed", ".05");
                mFile.set_Field("DateOfAct", ".06");
                mFile.set_Field("ActCommunity", ".07");
                mFile.set_Field("RelationshipStatus", ".08");
                mFile.set_Field("RelationIfOther", ".09");
                mFile.set_Field("Education", ".11");
                mFile.set_Field("HighestGradeCompleted", ".12");
                mFile.set_Field("Act", ".13");
                mFile.set_Field("PreviousAttempts", ".14");
                mFile.set_Field("LocationOfAct", ".15");
                mFile.set_Field("DateCreated", ".18");
                mFile.set_Field("CreatedBy", ".19");
                mFile.set_Field("LastModified", ".21");
                mFile.set_Field("ModifiedBy", ".22");
                mFile.set_Field("DateExported", ".23");
                mFile.set_Field("Lethality", ".24");
                mFile.set_Field("Disposition", ".25");
                mFile.set_Field("SubstanceUse", ".26");

                mFile.set_Field("Method", "1101!.01");
                mFile.set_Field("MethodIfOther", "1101!.02");
                mFile.set_Field("MethodOverdosed", "1101!1101!.01");
                mFile.set_Field("MethodOverdosedText", "1101!1101!.02");
                mFile.set_Field("DrugsAbused", "1501!.01");
                mFile.set_Field("DrugsAbusedText", "1501!.02");
                mFile.set_Field("ContributingFactors", "1301!.01");
                mFile.set_Field("ContributingFactorOther", "1301!.02");

                mFile.set_Field("ActLocationOther", "1401");
                mFile.set_Field("DispositionIfOther", "1402");

                mFile.set_Field("Description", "4100!.01");

                return true;
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
                return false;
            }
        }

        private void InitStructs()
        {

            try
            {
                // UpdateRecord compares method codes with Overdose and Other, so these values must
                // be set before a save.
                SuiLib.SuicideMethods.Gunshot = "1";
                SuiLib.SuicideMethods.Hanging = "2";
                SuiLib.SuicideMethods.MotorVehicle = "3";
                SuiLib.SuicideMethods.Jumping = "4";
                SuiLib.SuicideMethods.StabbingLaceration = "5";
                SuiLib.SuicideMethods.CarbonMonoxide = "6";
                SuiLib.SuicideMethods.Overdose = "7";
                SuiLib.SuicideMethods.Unknown = "U";
                SuiLib.SuicideMethods.Other = "8";

                //2: Death of Friend/Relative 
                //7: Divorce/Separation/ Breakup of Relationship 
                //8: Financial Stress 
                //9: History of Mental Illness 
                //10: History of Physical Illness 
                //6: History of Substance Abuse/ Dependence 
                //11: Legal 
                //5: Occupational/Educational Problem 
                //13: Other
                //1: Suicide of Friend/Relative 
                //3: Victim of Abuse - Current 
                //4: Victim of Abuse - Past
                //12 Unknown
                SuiLib.SuicideContributingFactors.DeathOfFriendOrRelative = "2";
                // The contributing-factor codes follow the list above. UpdateRecord checks Other
                // ('13') to write ContributingFactorOther.
                SuiLib.SuicideContributingFactors.DivorceSeparationBreakupOfRelationship = "7";
                SuiLib.SuicideContributingFactors.FinancialStress = "8";
                SuiLib.SuicideContributingFactors.HistoryOfMentalIllness = "9";
                SuiLib.SuicideContributingFactors.HistoryOfPhysicalIllness = "10";
                SuiLib.SuicideContributingFactors.HistoryOfSubstanceAbuseDependence = "6";
                SuiLib.SuicideContributingFactors.Legal = "11";
                SuiLib.SuicideContributingFactors.OccupationalEducationalProblem = "5";
                SuiLib.SuicideContributingFactors.Other = "13";
                SuiLib.SuicideContributingFactors.SuicideOfFriendOrRelative = "1";
                SuiLib.SuicideContributingFactors.Unknown = "12";
                SuiLib.SuicideContributingFactors.VictimOfAbuseCurrent = "3";
                SuiLib.SuicideContributingFactors.VictimOfAbusePast = "4";
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Hides and disables the delete button. Any exception is shown rather than thrown.
        /// </summary>
        private void DisableDeleteButton()
        {
            try
            {
                this.btnDelete.Visible = false;
                this.btnDelete.Enabled = false;
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Shows and enables the delete button, the reverse of DisableDeleteButton.
        /// </summary>
        private void EnableDeleteButton()
        {
            try
            {
                this.btnDelete.Visible = true;
                this.btnDelete.Enabled = true;
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Clears chkMethodUnknown if it is checked, and leaves it alone otherwise.
        /// </summary>
        private void CheckMethods()
        {
            try
            {
                if (this.chkMethodUnknown.Checked == true)
                {
                    this.chkMethodUnknown.Checked = false;
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Clears chkCFUnknown if it is checked, and leaves it alone otherwise.
        /// </summary>
        private void CheckCF()
        {
            try
            {
                if (this.chkCFUnknown.Checked == true)
                {
                    this.chkCFUnknown.Checked = false;
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Builds a date string with a zero-padded month and day. Returns null if an exception is
        /// caught.
        /// </summary>
        public String FormatDateMMDDYYYY(DateTime inDate, Boolean blIncludeSlashes)
        {
            try
            {
                String strDay = Convert.ToString(inDate.Day).Trim();

                // Day 5 becomes '05', and month 3 becomes '03' below, giving '03/05/' plus the
                // year with slashes, or '0305' plus the year without.
                if (strDay.Length < 2)
                {
                    strDay = "0" + strDay;
                }

                String strMonth = Convert.ToString(inDate.Month).Trim();
                if (strMonth.Length < 2)
                {
                    strMonth = "0" + strMonth;
                }

                // The year is not padded, so a year below 1000 gives fewer than four digits.
                String strYear = Convert.ToString(inDate.Year).Trim();

                Boolean blInc = blIncludeSlashes;

                if (blInc == true)
                {
                    return strMonth + "/" + strDay + "/" + strYear;
                }
                else
                {
                    return strMonth + strDay + strYear;
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
                return null;
            }
        }

        #region "Events/Methods"
        /// <summary>
        /// Asks for confirmation only when data has changed and has not been saved. No cancels the
        /// close, and Yes sets blCancelled and lets the form close.
        /// </summary>
        private void frmSuicideInfo_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (blDataChanged == true && blSaved == false)
                {
                    DialogResult result;

                    result = MessageBox.Show("Are you sure you want to lose the data by closing the form?", "Close Dialog", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                    else if (result == DialogResult.Yes)
                    {
                        blCancelled = true;
                    }
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Runs whenever the selected tab changes.
        /// </summary>
        private void tabSuicide_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                for (Int32 x = 0; x <= this.tabSuicide.TabCount - 1; x++)
                {
                    FontStyle style;

                    style = (this.tabSuicide.SelectedIndex == x ? FontStyle.Bold : FontStyle.Regular);

                    Font fF = new Font(this.tabSuicide.TabPages[x].Font.FontFamily.Name, this.tabSuicide.TabPages[x].Font.Size, style);

                }

                // Only the newly selected page is refreshed.
                this.tabSuicide.TabPages[this.tabSuicide.SelectedIndex].Refresh();
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }

        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Order matters: validate, build the output record, write it, then mark the form saved and
        /// close. A failed validation or write returns early and leaves the form open with blSaved
        /// false.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                btnSave.Focus();

                if (!ValidData())
                    return;
                
                //Defined outside of function so we don't need to update the record to get them after
                LoadOutputRecord();
                
                //Update the current record
                if (!UpdateRecord())
                {
                    return;
                }

                // Clearing the change flag and setting blSaved keeps frmSuicideInfo_Closing from
                // prompting when the form closes below.
                SetDataChanged(false);
                
                blSaved = true;

                btnPrint.Enabled = true;

                // The delete button is shown only for users with the delete key.
                if (UserHasDeleteKey == true)
                {
                    EnableDeleteButton();
                }
                else
                {
                    DisableDeleteButton();
                }
                this.Close();
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// A cancelled pick changes nothing. A cleared pick sets ProviderIEN to null, so
        /// UpdateRecord then skips the Provider field. A new pick stores the first returned IEN.
        /// </summary>
        private void cdsProvider_SelectedItemChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (cdsProvider.retCancelled == true)
                {
                    return;
                }

                if (cdsProvider.retCleared == true)
                {
                    FormIENs.ProviderIEN = null;
                    SetDataChanged(true);
                    return;
                }

                FormIENs.ProviderIEN = cdsProvider.retIENs[0];
                // Setting the flag makes UpdateRecord write this IEN instead of the value from
                // GetIEN(".03").
                isProviderIEN = true;
                SetDataChanged(true);
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Same steps as cdsProvider_SelectedItemChanged, for CommunityIEN and isCommunityIEN.
        /// </summary>
        private void cdsCommunity_SelectedItemChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (cdsCommunity.retCancelled == true)
                {
                    return;
                }

                if (cdsCommunity.retCleared == true)
                {
                    FormIENs.CommunityIEN = null;
                    SetDataChanged(true);
                    return;
                }

                FormIENs.CommunityIEN = cdsCommunity.retIENs[0];
                isCommunityIEN = true;
                SetDataChanged(true);
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Same steps as cdsProvider_SelectedItemChanged, for DispositionIEN and isDispositionIEN,
        /// and it also shows or hides the free-text disposition box.
        /// </summary>
        private void cdsDisposition_SelectedItemChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (cdsDisposition.retCancelled == true)
                {
                    return;
                }

                if (cdsDisposition.retCleared == true)
                {
                    FormIENs.DispositionIEN = null;
                    SetDataChanged(true);
                    return;
                }

                // The first returned IEN is stored, and the flag makes UpdateRecord write it on
                // the next save.
                FormIENs.DispositionIEN = cdsDisposition.retIENs[0];

                isDispositionIEN = true;
                SetDataChanged(true);


                //if selected text equals Other, display otherDisposition_Label, Disposition2 textbox
                if (cdsDisposition.Text.ToUpper().Trim() == "OTHER")
                {
                    // The text is compared trimmed and upper-cased, so ' other ' also opens the
                    // box. UpdateRecord writes its text to DispositionIfOther.
                    lblOtherDisposition.Visible = true;
                    txtDisposition2.Enabled = true;
                    txtDisposition2.ReadOnly = false;
                    txtDisposition2.Visible = true;
                    txtDisposition2.Focus();
                }
                else
                {
                    // Hides the box but keeps its text, so UpdateRecord still writes any text
                    // already entered.
                    lblOtherDisposition.Visible = false;
                    txtDisposition2.Enabled = false;
                    txtDisposition2.ReadOnly = true;
                    txtDisposition2.Visible = false;
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }


        private void cboLocationOfAct_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The choice is compared upper-cased but not trimmed. Any other choice empties
                // txtActLocation, so UpdateRecord skips ActLocationOther.
                SetDataChanged(true);

                //if text selected is OTHER, display txtActLocation 
                if (this.cboLocationOfAct.Text.ToUpper() == "OTHER")
                {
                    lblOtherLocation.Visible = true;
                    txtActLocation.Enabled = true;
                    txtActLocation.ReadOnly = false;
                    txtActLocation.Focus();
                    txtActLocation.Visible = true;
                }
                else
                {
                    lblOtherLocation.Visible = false;
                    txtActLocation.Text = "";
                    txtActLocation.ReadOnly = true;
                    txtActLocation.Visible = false;
                    txtActLocation.Enabled = false;
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Runs on text changes of the disposition control and applies the same Other test as
        /// cdsDisposition_SelectedItemChanged.
        /// </summary>
        private void txtDisposition_TextChanged(object sender, EventArgs e)
        {
            try
            {
                SetDataChanged(true);

                // if selected text equals Other, make txtDisposition2 visible
                if (cdsDisposition.Text.ToUpper().Trim() == "OTHER")
                {
                    txtDisposition2.ReadOnly = false;
                    txtDisposition2.Enabled = true;
                    txtDisposition2.Visible = true;
                    txtDisposition2.Focus();
                }
                else
                {
                    // Emptying the box here makes UpdateRecord skip DispositionIfOther.
                    txtDisposition2.Text = "";
                    txtDisposition2.ReadOnly = true;
                    txtDisposition2.Visible = false;
                    txtDisposition2.Enabled = false;
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        /// <summary>
        /// Only 'LESS THAN 12 YEARS' (trimmed, any case) shows txtEduOther. Any other choice
        /// empties and hides it.
        /// </summary>
        private void cboEducation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SetDataChanged(true);

                //if the user selects Less than 12 Years
                if (this.cboEducation.Text.Trim().ToUpper() == "LESS THAN 12 YEARS")
                {
                    lblHighestGrade.Visible = true;

                    txtEduOther.ReadOnly = false;
                    txtEduOther.Enabled = true;
                    txtEduOther.Visible = true;
                    txtEduOther.Focus();
                }
                else
                {
                    lblHighestGrade.Visible = false;
                    txtEduOther.Text = "";
                    txtEduOther.Enabled = false;
                    txtEduOther.ReadOnly = true;
                    txtEduOther.Visible = false;
                }
            }
            catch (Exception exErr)
            {
                Utility.ShowError(exErr.Message);
            }
        }

        #endregion
    }
}
