/*
 * Reads and adds entries in a most-recently-used file on the server, kept for each person or user,
 * through the MDAO COM library. GetMRUList connects, opens the entry for the given IEN in file
 * 90067, reads its MRULookup lines through GetWP and resolves each line to a record and its
 * display fields in the matching table. UpdateMRUList first calls PersonHasMRURecord and, when a
 * record exists, MRUItemExists, which runs GetMRUList. It then writes a Location, DataType and
 * Items entry, and SetWPField puts the new item ahead of the earlier lines. The shared WPValues
 * field carries those lines from the read into the write, so this call order matters. Each method
 * reports failures through Utility.ShowError and returns an empty array, false or null rather than
 * throwing.
 */
using System;
using IHSCMDAOLib; // Use the COM type library directly
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH
{
    public class MRUFunctions
    {
        private const string ModuleName = "MRUFunctions";
        /// <summary>
        /// Selects which table a list holds. The alias members share the numeric values of the main
        /// members, so a switch case on CPT, EDUCATION_TOPICS and so on also matches POV,
        /// ActivityCode and EducationTopic.
        /// </summary>
        public enum MRUDataType
        {
            CPT = 1,
            EDUCATION_TOPICS = 2,
            MHSS_PROBLEM_DSM_IV_POV_CODES = 3,
            MHSS_ACTIVITY_CODES = 4,
            // Names the chooser uses for the same lists.
            POV = MHSS_PROBLEM_DSM_IV_POV_CODES,
            ActivityCode = MHSS_ACTIVITY_CODES,
            EducationTopic = EDUCATION_TOPICS
        }
        /// <summary>
        /// Selects whose list is read or written. Every alias here shares a value with PERSON (1)
        /// or USER (2), so LookupByPerson, ByUser and Provider all behave exactly like USER, and
        /// only LookupByPatient behaves like PERSON.
        /// </summary>
        public enum MRULookupType
        {
            PERSON = 1,
            USER = 2,
            EITHER = 3,
            // Names the choosers and data selectors use: the patient's list, the user's list.
            LookupByPatient = PERSON,
            LookupByPerson = USER,
            ByUser = USER,
            Provider = USER
        }

        /// <summary>
        /// One resolved list entry as built by GetMRUList. PERSON is the IEN that was passed in,
        /// DATATYPE is the table name, and IEN is the record found in that table. DATAVALUE is the
        /// value MRUItemExists compares against, and its source field depends on the data type, as
        /// traced in GetMRUList.
        /// </summary>
        public struct MRUList_Structure
        {
            public string PERSON;
            public string DATATYPE;
            public string IEN;
            public string CODE;
            public string DESC;
            public string DATAVALUE;
        }

        /// <summary>
        /// Used by GetMRUList to find a table record from a stored line and to read that record's
        /// fields.
        /// </summary>
        private MDAOFunctions MDAOLib = new MDAOFunctions();
        /// <summary>
        /// Shared between calls: GetMRUList stores the lines it reads here, and SetWPField later
        /// prepends the new item to whatever this holds. UpdateMRUList resets it to an empty string
        /// when the person has no record, so lines from an earlier person are not written back.
        /// </summary>
        private string WPValues = null;
        /// <summary>
        /// Filled by GetWP with the IENS of each word-processing value it reads, one entry per
        /// value and in the same order.
        /// </summary>
        private string[] WPIENs = null;

        /// <summary>
        /// Maps the logical field names used elsewhere onto field paths in mFile. Location,
        /// DataType and Items each add one more "1!" level, so they sit deeper than Person. When
        /// DefineLookupFields is true, it also defines the computed MRULookup field that GetMRUList
        /// reads. Returns false after showing the error.
        /// </summary>
        private bool DefineMRUFileFields(ref IMFile mFile, string Location,
            string DataFile,
            bool DefineLookupFields)
        {
            try
            {
                if (mFile == null) { throw new Exception("Passed file reference is null"); }

                // The lookup expressions below embed Location and DataFile, so a blank value would
                // produce an expression that matches nothing. They are rejected here instead.
                if (DefineLookupFields)
                {
                    if ((DataFile == null) || (DataFile.Trim() == ""))
                    {
                        throw new Exception("When the 'DefineLookupFields' switch is set to TRUE, the 'DataFile' parameter must be set");
                    }
                    if ((Location == null) || (Location.Trim() == ""))
                    {
                        throw new Exception("When the 'DefineLookupFields' switch is set to TRUE, the 'Location' parameter must be set");
                    }
                }

                mFile.set_Field("Person", ".01");
                mFile.set_Field("Location", "1!.01");
                mFile.set_Field("DataType", "1!1!.01");
                mFile.set_Field("Items", "1!1!1!.01");

                if (DefineLookupFields)
                {
                    // Location and DataFile are spliced into the quoted lookup strings. GetMRUList
                    // passes the access value, such as ALLUSER, and the table key, such as CPT.
                    mFile.set_Field("MRULocIEN", "F90067:.01~\"1\"~\"B\"~\"" + Location + "\"~?:666");
                    mFile.set_Field("MRUListIEN", "F90067:.01~\"1\"~666~\"1\"~\"B\"~\"" +
                        DataFile + "\"~?:777");
                    mFile.set_Field("MRULookup", "F90067:.01~\"1\"~666~\"1\"~777~\"1\":1!1!1!.01");
                }
                return true;
            }
            catch (Exception ex)
            {
                Utility.ShowError("MRUFunctions: DefineMRUFields: " + ex.Message);
                return false;
            }
            finally { }
        }

        /// <summary>
        /// Returns one entry per stored line of the person's or user's list for DataType. An empty
        /// array means bad input, no connection, no record or no lines, or some failure along the
        /// way. A single stored line that cannot be found in its table discards the whole list,
        /// because the throw below leads to an empty array.
        /// </summary>
        public MRUList_Structure[] GetMRUList(MRUDataType DataType,
            MRULookupType LookupType, string PersonOrUserIEN)
        {
            IServer GLOBALObj = new ServerClass();
            IMFile UserFile = new MFileClass();
            string Err = null;
            int cnt = -1;
            string TableName = null;
            string TableKey = null;
            string Access = null;
            MRUList_Structure[] StructArr = null;
            string[] TempWPIENs = null;
            int WPCnt = -1;
            string CODE_Field = null;
            string TEXT_Field = null;
            string CODE_Def = null;
            string TEXT_Def = null;
            string CRLF = "\r\n";

            try
            {
                if ((PersonOrUserIEN == null) || (PersonOrUserIEN.Trim() == "") ||
                    (!Utility.IsNumeric(PersonOrUserIEN)))
                {
                    throw new Exception("Passed Person or User IEN is blank or invalid");
                }

                if (!GLOBALObj.Connect())
                {
                    Err = GLOBALObj.LastError;
                    throw new Exception("Unable to connect to the server: " + Err);
                }

                // The same lookup-type-to-access mapping appears in UpdateMRUList, and the two
                // must agree, or the read will look under a different Location than the one the
                // write created.
                switch (LookupType)
                {
                    case MRULookupType.PERSON:
                        Access = "ALLPATIENT";
                        break;
                    case MRULookupType.USER:
                        Access = "ALLUSER";
                        break;
                    case MRULookupType.EITHER:
                        Access = "ALL";
                        break;
                    default:
                        throw new Exception("Lookup Type is not defined");
                }

                // Activity codes are always read from the ALL location, whatever LookupType was
                // passed.
                if (DataType == MRUDataType.MHSS_ACTIVITY_CODES)
                {
                    Access = "ALL";
                }

                // CODE_Field is the field searched to find a stored line's record, and TEXT_Def is
                // passed as the cross-reference for that search. TEXT_Field, when set, feeds CODE,
                // and CODE_Def feeds DESC. DATAVALUE comes from whichever of those fields equals
                // CODE_Field.
                switch (DataType)
                {
                    case MRUDataType.CPT:
                        TableName = "CPT";
                        TableKey = "CPT";
                        CODE_Field = ".01";
                        TEXT_Field = ".01";
                        CODE_Def = "2";
                        TEXT_Def = "B";
                        break;
                    case MRUDataType.EDUCATION_TOPICS:
                        TableName = "EDUCATION TOPICS";
                        TableKey = "EDUCATION TOPICS";
                        CODE_Field = ".01";
                        TEXT_Field = null;
                        TEXT_Def = "B";
                        CODE_Def = ".01";
                        break;
                    case MRUDataType.MHSS_ACTIVITY_CODES:
                        TableName = "MHSS ACTIVITY CODES";
                        TableKey = "MHSS ACTIVITY CODES";
                        CODE_Field = ".02";
                        TEXT_Field = ".01";
                        CODE_Def = ".02";
                        TEXT_Def = "C";
                        break;
                    case MRUDataType.MHSS_PROBLEM_DSM_IV_POV_CODES:
                        TableName = "MHSS PROBLEM/DSM IV POV CODES";
                        TableKey = "MHSS PROBLEM/DSM IV POV CODES";
                        CODE_Field = ".02";
                        TEXT_Field = ".01";
                        CODE_Def = ".02";
                        TEXT_Def = "C";
                        break;
                    default:
                        throw new Exception("Undefined data type");
                }

                UserFile = (IMFile)GLOBALObj.CreateFileObject();
                UserFile.File = "90067";

                // Passes the access string as the Location and the table key as the data file, so
                // MRULookup yields only the lines for this access and table.
                if (!DefineMRUFileFields(ref UserFile, Access, TableKey, true)) { return new MRUList_Structure[0]; }

                UserFile.IEN = PersonOrUserIEN;

                if (!UserFile.OpenFile()) { return new MRUList_Structure[0]; }
                cnt = UserFile.RecordCount;

                if (cnt <= 0) { return new MRUList_Structure[0]; }

                UserFile.MoveFirst();

                // Stores the lines in the shared field as well as returning them, so a later
                // UpdateMRUList call can prepend to the same text.
                WPValues = GetWP(ref UserFile, "MRULookup", PersonOrUserIEN);

                if ((WPValues == null) || (WPValues == ""))
                {
                    return new MRUList_Structure[0];
                }

                // Splits the CRLF-joined text from GetWP back into lines. For example, "A\r\nB"
                // gives the stored values A and B, in that order.
                WPCnt = MFunctions.PieceCount(WPValues, CRLF);
                TempWPIENs = new string[WPCnt];
                if (WPCnt > 0)
                {
                    for (int x = 1; x <= WPCnt; x++)
                    {
                        TempWPIENs[x - 1] = MFunctions.Piece(WPValues, CRLF, x, x);
                    }
                }

                UserFile.CloseFile();

                // The array is sized by the upper bound of the split lines, so it has one struct
                // per line.
                StructArr = new MRUList_Structure[TempWPIENs.GetUpperBound(0) + 1];

                for (int x = 0; x <= TempWPIENs.GetUpperBound(0); x++)
                {
                    StructArr[x].PERSON = PersonOrUserIEN;
                    StructArr[x].DATATYPE = TableName;

                    // Finds the record in the table whose CODE_Field matches the stored line. For
                    // activity codes, that means searching field .02 through cross-reference C.
                    StructArr[x].IEN = MDAOLib.GetIENByFieldValue(TableKey,
                        CODE_Field,
                        TempWPIENs[x], TEXT_Def);

                    if ((StructArr[x].IEN == null) || (StructArr[x].IEN == ""))
                    {
                        throw new Exception("Unable to get record details: PERSON=" +
                            PersonOrUserIEN + ", DATATYPE=" + TableName +
                            ", VALUE=" + TempWPIENs[x]);
                    }

                    // Traced by type: for CPT, CODE and DATAVALUE both come from field .01, and
                    // DESC comes from field 2. For education topics, CODE stays null, and DESC and
                    // DATAVALUE both come from field .01. For activity and POV codes, CODE is
                    // field .01, and DESC and DATAVALUE are field .02.
                    if ((TEXT_Field != null) && (TEXT_Field.Trim() != ""))
                    {
                        StructArr[x].CODE = MDAOLib.GetFieldByIEN(TableKey,
                            TEXT_Field, StructArr[x].IEN);
                        if (CODE_Field == TEXT_Field)
                        {
                            StructArr[x].DATAVALUE = StructArr[x].CODE;
                        }
                    }
                    else
                    {
                        StructArr[x].CODE = null;
                    }

                    StructArr[x].DESC = MDAOLib.GetFieldByIEN(TableKey,
                        CODE_Def,
                        StructArr[x].IEN);
                    if (CODE_Field == CODE_Def)
                    {
                        StructArr[x].DATAVALUE = StructArr[x].DESC;
                    }

                }

                return StructArr;
            }
            catch (Exception ex)
            {
                Utility.ShowError("MRUFunctions: GetMRUList: " + ex.Message);
                return new MRUList_Structure[0];
            }
            finally
            {
                // Runs on every exit path, including the early empty returns, so that both COM
                // objects are released.
                if (System.Runtime.InteropServices.Marshal.IsComObject(UserFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(UserFile);
                UserFile = null;
                if (System.Runtime.InteropServices.Marshal.IsComObject(GLOBALObj)) System.Runtime.InteropServices.Marshal.ReleaseComObject(GLOBALObj);
                GLOBALObj = null;
            }
        }


        /// <summary>
        /// Adds SelectedItem to the person's or user's list for DataType. Returns true without
        /// writing when the item is already present, true after a successful server update, and
        /// false on any failure.
        /// </summary>
        public bool UpdateMRUList(MRUDataType DataType,
            MRULookupType LookupType,
            string PersonOrUserIEN, string SelectedItem)
        {
            IServer GLOBALObj = new ServerClass();
            IMFile UserFile = new MFileClass();
            string IEN = null;
            string IENS = null;
            int intIEN = 0;
            string[] WPIENs = null;
            int x = 0;
            string FieldSet = null;
            string Access = null;
            string Err = null;
            string TableName = null;
            bool PatientHasMRU = false;

            try
            {
                if ((PersonOrUserIEN == null) || (PersonOrUserIEN.Trim() == "") ||
                    (!Utility.IsNumeric(PersonOrUserIEN)))
                {
                    throw new Exception("Passed Person or User IEN is blank or invalid");
                }

                // The existence check runs GetMRUList, which also loads WPValues with the current
                // lines. SetWPField below depends on that, so this step must come before the
                // write.
                if (PersonHasMRURecord(PersonOrUserIEN))
                {
                    PatientHasMRU = true;

                    //check to see if already selected, and if so return
                    if (MRUItemExists(DataType, LookupType, PersonOrUserIEN, SelectedItem))
                    {
                        return true;
                    }
                }
                else { PatientHasMRU = false; WPValues = ""; }


                if (!GLOBALObj.Connect())
                {
                    Err = GLOBALObj.LastError;
                    throw new Exception("Unable to connect to the server: " + Err);
                }

                switch (LookupType)
                {
                    case MRULookupType.PERSON:
                        Access = "ALLPATIENT";
                        break;
                    case MRULookupType.USER:
                        Access = "ALLUSER";
                        break;
                    case MRULookupType.EITHER:
                        Access = "ALL";
                        break;
                    default:
                        throw new Exception("Lookup Type is not defined");
                }

                // Must match the mapping in GetMRUList. Otherwise, activity codes written here
                // would not be found when read back.
                if (DataType == MRUDataType.MHSS_ACTIVITY_CODES)
                {
                    Access = "ALL";
                }

                switch (DataType)
                {
                    case MRUDataType.CPT:
                        TableName = "CPT";
                        break;
                    case MRUDataType.EDUCATION_TOPICS:
                        TableName = "EDUCATION TOPICS";
                        break;
                    case MRUDataType.MHSS_ACTIVITY_CODES:
                        TableName = "MHSS ACTIVITY CODES";
                        break;
                    case MRUDataType.MHSS_PROBLEM_DSM_IV_POV_CODES:
                        TableName = "MHSS PROBLEM/DSM IV POV CODES";
                        break;
                    default:
                        throw new Exception("Undefined data type");
                }

                UserFile = (IMFile)GLOBALObj.CreateFileObject();
                // Opened by file name, whereas the other methods use the number 90067. The fields
                // are mapped inline to the same paths that DefineMRUFileFields uses.
                UserFile.File = "BGU MOST RECENTLY USED ITEMS";
                UserFile.set_Field("Person", ".01");
                UserFile.set_Field("Location", "1!.01");
                UserFile.set_Field("DataType", "1!1!.01");
                UserFile.set_Field("Items", "1!1!1!.01");

                UserFile.IEN = PersonOrUserIEN;

                if (!UserFile.OpenFile())
                {
                    throw new Exception("Unable to open the MRU file");
                }

                // An empty Person value means no entry exists for this IEN. A new entry is
                // created, and its subentries get plain "+n" placeholders. An existing entry is
                // edited with "?+n" placeholders, which FileMan's updater reads as find-or-add.
                if (UserFile.get_Value("Person", null) == "")
                {
                    UserFile.CreateNew(PersonOrUserIEN);
                    UserFile.set_Value("Person", null, PersonOrUserIEN);
                    FieldSet = "";
                    intIEN = 1;
                }
                else
                {
                    // Retrieve the existing data
                    int FieldSetCnt = UserFile.CreateFieldSet("DataType");
                    // Walks the DataType subentries, and for the one that matches TableName,
                    // copies its Items values into the local WPIENs array.
                    for (int idx = 1; idx <= FieldSetCnt; idx++)
                    {
                        IEN = UserFile.get_FieldSetIENs(idx);
                        if (UserFile.get_Value("DataType", IEN).ToString().Trim() == TableName)
                        {
                            FieldSetCnt = UserFile.CreateFieldSet("Items");
                            if (FieldSetCnt > 0)
                            {
                                WPIENs = new string[FieldSetCnt];
                                for (x = 1; x <= FieldSetCnt; x++)
                                {
                                    IEN = UserFile.get_FieldSetIENs(x);
                                    WPIENs[x - 1] = UserFile.get_Value("Items", IEN);
                                }
                            }
                        }
                    }

                    // Update the data
                    UserFile.Edit();
                    FieldSet = "?";
                    intIEN = 0;
                }

                // Traced for IEN 123. A new entry gives "123,+2" for Location and then "123,+2,+3"
                // for DataType. An existing entry gives "123,?+1" and then "123,?+1,?+2".
                intIEN += 1;
                IENS = PersonOrUserIEN + "," +
                    FieldSet +
                    "+" + intIEN.ToString().Trim();
                
                UserFile.set_Value("Location", IENS, Access);
                
                intIEN += 1;
                IENS = IENS + "," +
                    FieldSet +
                    "+" + intIEN.ToString().Trim();
                UserFile.set_Value("DataType", IENS, TableName);

                // Writes all lines with the new item first, using the WPValues content left by the
                // earlier GetMRUList call, or the empty string set above.
                SetWPField(ref UserFile, "Items", IENS, SelectedItem);

                UserFile.Update();
                // Update is not treated as successful until LastError comes back empty. Any text
                // there turns into a thrown error and a false return.
                Err = UserFile.LastError;
                if (Err != "")
                {
                    throw new Exception("Error updating the MRU file: " + Err);
                }
                return true;
            }
            catch (Exception ex)
            {
                Utility.ShowError("MRUFunctions: UpdateMRUList: " + ex.Message);
                return false;
            }
            finally
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(GLOBALObj)) System.Runtime.InteropServices.Marshal.ReleaseComObject(GLOBALObj);
                GLOBALObj = null;
                if (System.Runtime.InteropServices.Marshal.IsComObject(UserFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(UserFile);
                UserFile = null;
            }
        }


        /// <summary>
        /// Returns true when DataValue matches, ignoring case and outer spaces, the DATAVALUE of
        /// any entry that GetMRUList returns. Any failure or empty list gives false, so
        /// UpdateMRUList will go on to add the item.
        /// </summary>
        private bool MRUItemExists(MRUDataType DataType,
            MRULookupType LookupType,
            string PersonOrUserIEN, string DataValue)
        {
            IServer GLOBALObj = new ServerClass();
            IMFile UserFile = new MFileClass();
            MRUList_Structure[] Arr;

            try
            {
                if ((PersonOrUserIEN == null) || (PersonOrUserIEN.Trim() == "") ||
                    (!Utility.IsNumeric(PersonOrUserIEN)))
                {
                    throw new Exception("Passed Person or User IEN is blank or invalid");
                }

                if ((DataValue == null) || (DataValue.Trim() == ""))
                {
                    throw new Exception("Passed data value is blank or invalid");
                }


                Arr = GetMRUList(DataType, LookupType, PersonOrUserIEN);
                if (Arr.Length <= 0) { return false; }

                for (int x = 0; x <= Arr.GetUpperBound(0); x++)
                {
                    // For example, " cpt1 " matches a stored DATAVALUE of "CPT1", because both
                    // sides are trimmed and upper-cased.
                    if (DataValue.ToUpper().Trim() == Arr[x].DATAVALUE.ToUpper().Trim())
                    {
                        return true;
                    }
                }

                return false;

            }
            catch (Exception ex)
            {
                Utility.ShowError("MRUFunctions: MRUItemExists: " + ex.Message);
                return false;
            }
            finally
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(GLOBALObj)) System.Runtime.InteropServices.Marshal.ReleaseComObject(GLOBALObj);
                GLOBALObj = null;
                if (System.Runtime.InteropServices.Marshal.IsComObject(UserFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(UserFile);
                UserFile = null;
            }
        }

        /// <summary>
        /// Returns true only when file 90067 has an entry whose Person value equals the given IEN
        /// exactly. Lookup fields are not defined, because only Person is read.
        /// </summary>
        private bool PersonHasMRURecord(string PersonOrUserIEN)
        {
            IServer GLOBALObj = new ServerClass();
            IMFile UserFile = new MFileClass();
            string Err = null;

            try
            {
                if ((PersonOrUserIEN == null) || (PersonOrUserIEN.Trim() == "") ||
                    (!Utility.IsNumeric(PersonOrUserIEN)))
                {
                    throw new Exception("The passed person or user IEN is blank or invalid");
                }

                if (!GLOBALObj.Connect())
                {
                    Err = GLOBALObj.LastError;
                    throw new Exception("Error connecting to the server: " + Err);
                }

                UserFile = (IMFile)GLOBALObj.CreateFileObject();
                UserFile.File = "90067";

                if (!DefineMRUFileFields(ref UserFile, null, null, false))
                {
                    throw new Exception("Error defining the structure of the BGU MOST RECENTLY USED ITEMS file");
                }

                // Scans the B cross-reference from the IEN up to the IEN followed by "~". With
                // Start "12", this range also covers "123", because "3" sorts before "~".
                UserFile.XRef = "B";
                UserFile.Start = PersonOrUserIEN;
                UserFile.Finish = PersonOrUserIEN + "~";

                if (!UserFile.OpenFile()) { return false; }

                if (UserFile.RecordCount <= 0) { return false; }

                UserFile.MoveFirst();

                // The exact comparison on the first record in range rejects a neighbouring value,
                // such as 123 when 12 was asked for.
                if (UserFile.get_Value("Person", null) == PersonOrUserIEN) { return true; }

                return false;

            }
            catch (Exception ex)
            {
                Utility.ShowError("MRUFunctions: PersonHasMRURecord: " + ex.Message);
                return false;
            }
            finally
            {
                if (GLOBALObj != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(GLOBALObj)) System.Runtime.InteropServices.Marshal.ReleaseComObject(GLOBALObj);
                    GLOBALObj = null;
                }
                if (UserFile != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(UserFile)) System.Runtime.InteropServices.Marshal.ReleaseComObject(UserFile);
                    UserFile = null;
                }
            }
        }

        /// <summary>
        /// Prepends NewTextLine to the shared WPValues and stores the whole text in Field at
        /// RecordIEN. The newest item therefore always comes first. An empty NewTextLine writes the
        /// existing lines unchanged.
        /// </summary>
        private void SetWPField(ref IMFile mFile, string Field, string RecordIEN, string NewTextLine)
        {
            string CRLF = "\r\n";
            string RETURN = Utility.ChrString(30);
            //-- always make the new entries first on the list:
            string NewWp = null;

            try
            {
                if ((NewTextLine != null) && (NewTextLine != ""))
                {
                    // For example, WPValues "A\r\nB" with the new line "C" becomes "C\r\nA\r\nB".
                    WPValues = NewTextLine + CRLF + WPValues;
                }

                // Replace out CRLFs with VISTA compatible RETURNs
                NewWp = WPValues.Replace(CRLF, RETURN);

                mFile.set_Value(Field, RecordIEN, NewWp);

                return;
            }
            catch (Exception ex)
            {
                Utility.ShowError("MRUFunctions: SetWPField: " + ex.Message);
                return;
            }
            finally { }
        }

        /// <summary>
        /// Joins the non-blank values of Field with CRLF and returns them. It records every value's
        /// IENS in the WPIENs field, including the blank ones. Returns an empty string when no
        /// value is non-blank, and null after an error.
        /// </summary>
        private string GetWP(ref IMFile mFile, string Field, string PersonIEN)
        {
            int cntNonNull = 0;
            int IENlimit = 0;
            string RETURN = "\r\n";
            string NewLn = null;
            string AllWpIENs = "";
            string WPIENs_Col = null;
            string PersonWP_IEN = null;

            try
            {
                IENlimit = mFile.get_ValueCount(Field);
                WPIENs = new string[IENlimit];
                for (int cnt = 1; cnt <= IENlimit; cnt++)
                {
                    // get_IENS returns all IENS for the field joined by "^", so each pass takes
                    // piece number cnt from it. The second pass, for example, reads the value at
                    // the second IENS.
                    WPIENs_Col = mFile.get_IENS(Field);

                    PersonWP_IEN = MFunctions.Piece(WPIENs_Col, "^", cnt, cnt);
                    WPIENs[cnt - 1] = PersonWP_IEN;

                    NewLn = mFile.get_Value(Field, PersonWP_IEN);
                    if ((String)NewLn.Trim() != "")
                    {
                        cntNonNull += 1;
                        // The separator goes before every non-blank value except the first, so
                        // there is no leading or trailing CRLF. Blank values add nothing.
                        if (cntNonNull > 1) { AllWpIENs += RETURN; }
                        AllWpIENs += mFile.get_Value(Field, PersonWP_IEN);
                    }
                }
                return AllWpIENs;
            }
            catch (Exception ex)
            {
                Utility.ShowError("MRUFunctions: GetWP: " + ex.Message);
                return null;
            }
            finally { }
        }
    }
}
