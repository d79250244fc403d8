using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using SELNONEX;
using CSS_Patient;
using CSS_User;

namespace GalvoZa.BEH
{    
    /// <summary>
    /// Summary description for frmTIUHeaderInfo.
    /// </summary>
    public class frmTIUHeaderInfo : System.Windows.Forms.Form
    {
        #region Structures
        
        /// <summary>
        /// Structure used to define and track the parameters used to call the DA RPC
        /// </summary>
        public struct Parms_Structure
        {
            /// <summary>
            /// Names and values are kept in two parallel arrays, where the entry at index i of one
            /// belongs with the entry at index i of the other.
            /// </summary>
            public object[] ParmNames;
            public object[] ParmValues;
        }
        #endregion

        #region Declarations

        //---the name of this module, used for error handling
        private const string ModuleName = "frmTIUHeaderInfo";

           /// <summary>
        /// Structure used to store the data selected in the form
        /// </summary>
        public struct FormData_Structure
        {
            /// <summary>
            /// EncounterDate carries the date part and ArrivalTime the time part. The visit
            /// date/time is combined from the two.
            /// </summary>
            public DateTime EncounterDate;
            public DateTime ArrivalTime;
            public string NoteTitle;
            public string NoteTitleIEN;
            public string AuthorName;
            public string AuthorIEN;
            public string PatientName;
            public string PatientIEN;
            public string ExpectedCosignerName;
            public string ExpectedCosignerIEN;
            public string ClinicName;
            public string ClinicNameIEN;
            public string UserName;
            public string UserIEN;
        }
        /// <summary>
        /// Structure used to return data to the caller of this form
        /// </summary>
        public struct NoteData_Structure
        {
            /// <summary>
            /// This is handed back to the caller. It is reset at the start of OK and on Cancel, so
            /// it holds values only after a successful OK.
            /// </summary>
            public string TIUNoteTitle;
            public string TIUNoteTitleIEN;
            public string TIUNoteIEN;
            public System.DateTime TIUNoteDate;
        }

        /// <summary>
        /// Structure used to read TIU note titles from TIUFN_TITLE_GET
        /// </summary>
        public struct NoteTitle_Structure
        {
            /// <summary>
            /// Titles[i] is the display text for IENs[i]. The two arrays are always filled
            /// together, with the same length.
            /// </summary>
            public string[] Titles;
            public string[] IENs;
        }
        
        /// <summary>
        /// Structure used to read clinic names from TIUFN_CLINIC_GET
        /// </summary>
        public struct Clinic_Names_Structure
        {
            /// <summary>
            /// IEN[i] belongs with Name[i]. Both arrays are sized from the same dictionary count.
            /// </summary>
            public string[] IEN;
            public string[] Name;
        }

        //---The SELNONEX.CSS_Server Session object
        private ICSS_Session xSession = null;
        //---The CSS_Patient.CSS_Patient object
        private CSS_Patient.ICSS_Patient xPatient = null;
        //---The CSS_User.CSS_User object
        private CSS_User.ICSS_User xUser = null;
        //---Flag indicating form was cancelled - set until OK hands a note back, so closing the
        //---window any other way counts as cancelled
        public bool Cancelled = true;
        //---Flag indicating that a note save was called and the note was changed since the last
        //---save - this should be used to determine refreshes
        public bool NoteChanged = false;

        //---The note data returned to the caller of this form
        public NoteData_Structure NoteData;
        //---The field that determines what note titles are available
        private TIUFunctions.TIU_Note_Titles_ParameterField_Enum UpdateField;
        //---The parent form
        private System.Windows.Forms.Form ContainerForm;

        //---This structure holds the data entered/selected in this form
        private FormData_Structure FormData = new FormData_Structure();
        //---This structure holds the currently available note titles user can select
        private NoteTitle_Structure NoteTitles = new NoteTitle_Structure();
        //---This structure holds the currently available clinic names the user can select
        private Clinic_Names_Structure ClinicNames = new Clinic_Names_Structure();
 
        //---The TIU functions library instance
        private TIUFunctions TIULib = new TIUFunctions();
        
        //---Control declarations
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboNoteTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOK;
        private ctlDataSelector cdsAuthor;
        private ctlDataSelector cdsClinicName;
        private ctlDataSelector cdsExpectedCosigner;
        private FENLEVEL.VC.Common.CtlMaskedDatePicker mdpDateTime;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

         /// <summary>
        /// Constructor used to PROVIDE parent form, encounter date/time and arrival time for 
        /// use when called from the BEH Fileman Header Edit Form.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="eUpdateField"></param>
        /// <param name="dtEncounterDate"></param>
        /// <param name="dtArrivalTime"></param>                        
        public frmTIUHeaderInfo(ref System.Windows.Forms.Form owner, TIUFunctions.TIU_Note_Titles_ParameterField_Enum eUpdateField, DateTime dtEncounterDate, DateTime dtArrivalTime, string strNoteTitle)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            try
            {
                // The owner is only stored. Nothing in this form reads it back.
                this.ContainerForm = owner;
                //---Set the session, patient and user contexts
                SetContext();
                //---Set the date format
                this.mdpDateTime.DateTimeFormat = FENLEVEL.VC.Common.CtlMaskedDatePicker.DateTimeFormatType.DateTimeMaskedDateCalendarAndButtons;
                //---Set the min date to constant
                this.mdpDateTime.MinDate = new DateTime(1980, 1, 1);
                //---Set the max date to current date/time
                this.mdpDateTime.MaxDate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, Convert.ToInt32("23"), Convert.ToInt32("59"), Convert.ToInt32("59"));
                //---Initialize the form structure
                FormData = new FormData_Structure();
                // These values are stored before InitForm runs, because InitForm reads them. A
                // DateTime left at its default value (DateTime.MinValue) means "not supplied", and
                // InitForm then replaces it with today or now.
                FormData.EncounterDate = dtEncounterDate;
                FormData.ArrivalTime = dtArrivalTime;
                FormData.NoteTitle = strNoteTitle;
                //---Set the field that determines what note titles are available
                this.UpdateField = eUpdateField;
                //---Initialize the form
                InitForm();
            }
            catch (Exception e)
            {
                // Any failure while building the dialog is shown to the user and the form is
                // closed, so the caller must not assume the form is usable once the constructor
                // returns.
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": frmTIUHeaderInfo: " + e.Message);
                this.Close();
            }
            finally { /*Empty*/}

        }  

        #region "Database/Context functions"

        /// <summary>
        /// Sets the session, patient and user context
        /// </summary>
        private void SetContext()
        {
            try
            {
                //---Set a local instance of the CSS_Session object
                this.xSession = new SELNONEX.CSS_ServerClass().Session;
                //---Check that the session object was intialized
                if ((this.xSession == null) || (this.xSession.SessionID <= 0))
                    throw new System.Exception("The Session context object did not initialize correctly");
                
                //---Get a local instance of the SS_User object from the CSS_Session object
                this.xUser = this.xSession.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User;
                //---Check that the user object was initialized
                if ((this.xUser == null) || (this.xUser.Handle <= 0))
                    throw new System.Exception("The User context object did not initialize correctly");

                //---Get a local instance of the SS_Patient object from the CSS_Session object
                this.xPatient = this.xSession.FindServiceByProgID("CSS_Patient.Patient") as CSS_Patient.ICSS_Patient;
                //---Check that the patient object was initialized
                if ((this.xPatient == null) || (this.xPatient.Handle <= 0))
                  throw new System.Exception("The Patient context object is not set!");
               
                
                return;
            }
            catch (Exception e)
            {
                // Errors are shown here and not rethrown, so the constructor carries on. A missing
                // context then surfaces as a second error in InitForm when it reads xPatient or
                // xUser.
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": SetContext: " + e.Message);
                return;
            }
            finally { /*Empty*/}
        }
        #endregion

        #region "Form Level Functions"


        /// <summary>
        /// Sets the controls on the form
        /// </summary>
        private void InitForm()
        {
            try
            {
                //---Set the patient context values
                FormData.PatientIEN = this.xPatient.Handle.ToString().Trim();
                FormData.PatientName = this.xPatient.Name;
                //---Set the user context values
                FormData.UserIEN = this.xUser.Handle.ToString().Trim();
                FormData.UserName = this.xUser.Name.Trim();
                DateTime dtVisitDate = new DateTime();

                //---Get available note titles
                if (!GetNoteTitles())
                    throw new System.Exception("Error getting the available note titles, unable to continue");
                //---Load the combobox
                this.LoadNoteTitleCBO();
                //---Set the note title
                SetNoteTitle();

                //---Get a list of OBY clinic names
                this.GetClinicNames();
                //---Set the data selectors
                this.SetDataSelectors();


                //---if the encounter date is blank then set it to today
                if (this.FormData.EncounterDate.Equals(new DateTime()))
                    this.FormData.EncounterDate = DateTime.Today.Date;                
                //---If the arrival time is not set, set it just now
                if (FormData.ArrivalTime.Equals(new DateTime()))
                    this.FormData.ArrivalTime = System.DateTime.Now;

                //---Set the visit date
                dtVisitDate = new DateTime(this.FormData.EncounterDate.Year, this.FormData.EncounterDate.Month, this.FormData.EncounterDate.Day, this.FormData.ArrivalTime.Hour, this.FormData.ArrivalTime.Minute, 0);

                //---Set the visit date
                this.mdpDateTime.DateValue = dtVisitDate;

                //---Set the default author - the user who is logged in 
                this.FormData.AuthorIEN = this.xUser.Handle.ToString().Trim();
                this.cdsAuthor.Text = xUser.Name;
                this.FormData.AuthorName = xUser.Name;

                //---Clear the expected cosigner
                this.cdsExpectedCosigner.Clear();
                this.FormData.ExpectedCosignerIEN = null;
                this.FormData.ExpectedCosignerName = null;


                return;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": InitForm: " + e.Message);
                return;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Sets the chooser data selectors
        /// </summary>
        private void SetDataSelectors()
        {
            //---define the frmChooser DataList structure for use in populating the clinic data selector
            frmMChooser.DataList_Structure DataList = new frmMChooser.DataList_Structure();


            try
            {
                //---set the data type of the author data selector to User
                this.cdsAuthor.dataDataType = MDAOFunctions.ChooserDataType.User_File_200;

                //--- now set up the TIU clinic names and create a DataList based on TIUFN_CLINIC_GET and define that as a 
                //---structure instead of using the hospital location datatype
                if (this.ClinicNames.Equals(new Clinic_Names_Structure()))
                    throw new System.Exception("No clinic names have been defined");
                
                //---Set the Fields Count - number of fields in the chooser
                DataList.FieldCount = 2;
                //---Set the Filter Text
                DataList.FilterText = "Enter a Clinic Name or ? for all:";
                //---Set the form title
                DataList.FormTitle = "Select a Clinic Name";
                //---Set the label title
                DataList.LabelTitle = "CLINIC NAMES";
                //---Create the correct size of the structure
                DataList.DataFields = new frmMChooser.DataFields_Structure[DataList.FieldCount];
                //---Populate the IEN field
                DataList.DataFields[0].ColumnTitle = "IEN";
                // A column width of zero hides the IEN column from the user. The IEN is still
                // carried in the list, so a selection returns it through retIENs.
                DataList.DataFields[0].ColumnWidth = 0;
                DataList.DataFields[0].FieldLength = 8;
                DataList.DataFields[0].FieldName = "IEN";
                // ItemCount is the array length, which is the upper bound plus one. Three clinics
                // give an upper bound of 2, so ItemCount is 3.
                DataList.DataFields[0].ItemCount = ClinicNames.IEN.GetUpperBound(0) + 1;
                DataList.DataFields[0].DataItems = new string[ClinicNames.IEN.GetUpperBound(0) + 1];
                for (int ctr = 0; ctr <= ClinicNames.IEN.GetUpperBound(0); ctr++)
                    DataList.DataFields[0].DataItems[ctr] = ClinicNames.IEN[ctr];

                //---Populate the Name field
                DataList.DataFields[1].ColumnTitle = "Clinic Name";
                DataList.DataFields[1].ColumnWidth = 200;
                DataList.DataFields[1].FieldLength = 200;
                DataList.DataFields[1].FieldName = "Name";
                DataList.DataFields[1].ItemCount = ClinicNames.Name.GetUpperBound(0) + 1;
                DataList.DataFields[1].DataItems = new string[ClinicNames.Name.GetUpperBound(0) + 1];
                // Both loops run over the IEN bound. This relies on Name and IEN having the same
                // length, which GetClinicNames guarantees.
                for (int ctr = 0; ctr <= ClinicNames.IEN.GetUpperBound(0); ctr++)
                    DataList.DataFields[1].DataItems[ctr] = ClinicNames.Name[ctr];


                //---Set the clinic name chooser datalist
                this.cdsClinicName.DataList = DataList;
                //---Set the cosigner to user because hospital location file is not working
                this.cdsExpectedCosigner.dataDataType = MDAOFunctions.ChooserDataType.User_File_200;

                return;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": SetDataSelectors: " + e.Message);
                return;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Sets the value of the note title control
        /// </summary>
        private void SetNoteTitle()
        {
            // The search is case-insensitive and ignores surrounding spaces, so a passed title of
            // " progress note " matches an item "PROGRESS NOTE".
            string strNoteTitleToFind = null;
            try
            {
                //---Make sure that the combobox is populated
                if (this.cboNoteTitle.Items.Count <= 0)
                    throw new System.Exception("There are no titles in the Note Title control!");

                //---Check for a valid title
                if ((FormData.NoteTitle == null) || (FormData.NoteTitle.Trim() == ""))
                {
                    // With no title passed, nothing is selected and the user must choose one;
                    // ValidData rejects an empty title on OK.
                    this.cboNoteTitle.SelectedIndex = -1;
                    return;
                }

                //---Set the title to upper case and trim
                strNoteTitleToFind = FormData.NoteTitle.ToUpper().Trim();

                //---loop thru and find the matching value
                for (int ctr = 0; ctr <= this.cboNoteTitle.Items.Count - 1; ctr++)
                {
                    //---if the match is found, set the selected index and return
                    if (this.cboNoteTitle.Items[ctr].ToString().ToUpper().Trim() == strNoteTitleToFind)
                    {
                        // Changing SelectedIndex raises cboNoteTitle_SelectedIndexChanged, which
                        // fills in the title IEN and the cosigner visibility. Setting the index is
                        // therefore enough here.
                        this.cboNoteTitle.SelectedIndex = ctr;
                        return;
                    }
                }

                //---alert the user that the note title was not found
                System.Windows.Forms.MessageBox.Show("The passed note title '" + FormData.NoteTitle + "' is not in the list of available titles.  Please select a valid note title from the dropdown list", "Invalid Note Title", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                //---and clear the selection
                this.cboNoteTitle.SelectedIndex = -1;

                return;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": SetNoteTitle: " + e.Message);
                return;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Loads the combobox
        /// </summary>
        private void LoadNoteTitleCBO()
        {
            try
            {
                //---Clear out the existing items
                this.cboNoteTitle.Items.Clear();

                //---Check that there is something in the structure
                if ((NoteTitles.IENs == null) || (NoteTitles.IENs.GetUpperBound(0) < 0))
                    return;

                for (int ctr = 0; ctr <= NoteTitles.IENs.GetUpperBound(0); ctr++)
                {
                    // The combobox is sorted, so its item order differs from the order of the
                    // arrays. A combobox index must never be used as an index into NoteTitles;
                    // titles are matched by text instead.
                    this.cboNoteTitle.Items.Add(NoteTitles.Titles[ctr]);
                }                    
                return;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": LoadNoteTitleCBO: " + e.Message);
                return;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Gets the available note titles
        /// </summary>
        /// <returns>False if error, otherwise true</returns>
        private bool GetNoteTitles()
        {
            HybridDictionary hdTitles = null;
            int i = -1;
            try
            {
                //---Get the titles from TIUFUNCTIONS
                hdTitles = this.TIULib.GetTIUTitles(ref this.xSession, this.UpdateField);

                //---If there are no titles then just return gracefully
                if ((hdTitles == null) || (hdTitles.Count <= 0))
                {
                    NoteTitles = new NoteTitle_Structure();
                    return true;
                }

                //---Create the structure
                NoteTitles = new NoteTitle_Structure();
                // Both arrays are sized from the dictionary count, and i advances once per entry.
                // The key goes to IENs and the value to Titles at the same index.
                NoteTitles.IENs = new string[hdTitles.Count];
                NoteTitles.Titles = new string[hdTitles.Count];
                //---loop thru and populate the structure
                foreach (System.Collections.DictionaryEntry aDictionaryEntry in hdTitles)
                {
                    i++;
                    // Values are trimmed here, and the index-changed handler compares Titles
                    // against the combobox text exactly. The combobox is loaded from these same
                    // trimmed strings, so the comparison matches.
                    NoteTitles.IENs[i] = aDictionaryEntry.Key.ToString().Trim();
                    NoteTitles.Titles[i] = aDictionaryEntry.Value.ToString().Trim();
                }
                return true;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": GetNoteTitles: " + e.Message);
                //---Clear out the note titles structure
                NoteTitles = new NoteTitle_Structure();
                //---Return failure
                return false;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Gets the available clinic names
        /// </summary>
        private void GetClinicNames()
        {
            HybridDictionary hdClinics = null;
            int i = -1;
            try
            {
                //---Get the clinic names from TIUFunctions
                hdClinics = this.TIULib.GetTIUClinicNames(ref this.xSession);
                //---If there are no clinic names defined, enable the chooser and clear the clinic
                if ((hdClinics == null) || (hdClinics.Count <= 0))
                {
                    //---make sure that the enabled property is set to true
                    this.cdsClinicName.Enabled = true;
                    //---Clear out the ien and name
                    this.FormData.ClinicNameIEN = null;
                    this.FormData.ClinicName = null;                        
                }

                //---Create the correct size for the structure
                ClinicNames = new Clinic_Names_Structure();
                ClinicNames.IEN = new string[hdClinics.Count];
                ClinicNames.Name = new string[hdClinics.Count];
                //---Loop and populate the structure
                foreach (System.Collections.DictionaryEntry aDictionaryEntry in hdClinics)
                {
                    i++;
                    // Backslashes are stripped from the clinic IEN before it is stored, so the
                    // stored IEN differs from the dictionary key whenever the key contains one.
                    ClinicNames.IEN[i] = aDictionaryEntry.Key.ToString().Trim().Replace("\\", "");
                    ClinicNames.Name[i] = aDictionaryEntry.Value.ToString().Trim();
                }

                //---a special check to see if the above returned only one dictionary object, in which case
                //---set the clinic name as a defined constant and return
                if (hdClinics.Count == 1)
                {
                    //---make sure that the enabled property is set to false
                    this.cdsClinicName.Enabled = false;

                    //---set the IEN and name properties to the appropriate vales
                    this.FormData.ClinicNameIEN = ClinicNames.IEN[0];
                    this.FormData.ClinicName = ClinicNames.Name[0];
                }
                //---otherwise just make sure that the clinic name is set to blank and enabled
                else
                {
                    this.cdsClinicName.Enabled = true;
                    this.FormData.ClinicNameIEN = null;
                    this.FormData.ClinicName = null;

                }
                return;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": GetClinicNames: " + e.Message);
                return;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Checks that all required data is entered 
        /// </summary>
        /// <returns></returns>
        private bool ValidData()
        {
            try
            {
                //---check for a note title
                if ((this.FormData.NoteTitle == null) || (this.FormData.NoteTitle.Trim() == ""))
                {
                    MessageBox.Show("You must select a note title!", "Title not selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.cboNoteTitle.Focus();
                    return false;
                }
                //---check for the note title IEN
                if ((this.FormData.NoteTitleIEN == null) || (this.FormData.NoteTitleIEN.Trim() == ""))
                {
                    MessageBox.Show("The note title IEN is not set, try selecting the note title again.", "Title IEN not set", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.cboNoteTitle.Focus();
                    return false;
                }
                //---check for a author
                if ((this.FormData.AuthorName == null) || (this.FormData.AuthorName.Trim() == ""))
                {
                    MessageBox.Show("You must select a note author!", "Author not selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.cdsAuthor.Focus();
                    return false;
                }
                //---check for the author IEN
                if ((this.FormData.AuthorIEN == null) || (this.FormData.AuthorIEN.Trim() == ""))
                {
                    MessageBox.Show("The author IEN is not set, try selecting the author again.", "Author IEN not set", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.cdsAuthor.Focus();
                    return false;
                }
                //---Check that a clinic name is entered and selected
                if ((this.FormData.ClinicName == null) || (this.FormData.ClinicName.Trim() == ""))
                {
                    MessageBox.Show("You must select a Clinic Name!", "Clinic Name not selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.cdsClinicName.Focus();
                    return false;
                }
                //---check for the hospital location
                if ((this.FormData.ClinicNameIEN == null) || (this.FormData.ClinicNameIEN.Trim() == ""))
                {
                    MessageBox.Show("The Clinic Name IEN is not set, try selecting the Clinic Name again.", "Clinic Name IEN not set", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.cdsClinicName.Focus();
                    return false;
                }
                //---if the note title requires the expected cosigner then make sure that there is something entered and selected
                if (this.TIULib.CosignatureRequired(ref this.xSession, this.FormData.NoteTitleIEN, null, this.FormData.AuthorIEN))
                {
                    //---check for an expected cosigner
                    if ((this.FormData.ExpectedCosignerName == null) || (this.FormData.ExpectedCosignerName.Trim() == ""))
                    {
                        //---alert the user
                        System.Windows.Forms.MessageBox.Show("An expected cosigner is required for this note.  ", "Expected Cosigner required", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.cdsExpectedCosigner.Focus();
                        return false;
                    }
                    //---check for the expected cosigner IEN
                    if ((this.FormData.ExpectedCosignerIEN == null) || (this.FormData.ExpectedCosignerIEN.Trim() == ""))
                    {
                        //---alert the user
                        System.Windows.Forms.MessageBox.Show("The cosigner name is set but the cosigner IEN is not set.  Try selecting the expected cosigner again.", "Expected Cosigner IEN not set", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.cdsExpectedCosigner.Focus();
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": ValidData: " + e.Message);
                return false;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Sets the visible property of the cosignature controls for events
        /// </summary>
        private void SetCosignatureControls()
        {
            try
            {
                //---check if cosignature required
                if (this.TIULib.CosignatureRequired(ref this.xSession, this.FormData.NoteTitleIEN, null, this.FormData.AuthorIEN))
                {
                    //---show the expected cosigner control
                    this.cdsExpectedCosigner.Visible = true;
                }
                else
                {
                    //---hide the expected cosigner control
                    this.cdsExpectedCosigner.Visible = false;
                }
                return;
            }
            catch (Exception e)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": SetCosignatureControls: " + e.Message);
                return;
            }
            finally { /*Empty*/}
        }
        #endregion

        #region "Control Events"

        /// <summary>
        /// OK button click event - validates that enough data is entered and then calls the create methods and 
        /// saves the data to the passed data structures
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            TIUFunctions.TIU_Parms_Structure TIUParms = new TIUFunctions.TIU_Parms_Structure();
            int iTIUIEN = -1;
            string strTIUIEN = null;

            try
            {
                //---re-initialize the return data structure
                this.NoteData = new NoteData_Structure();

                //---Validate that the data is entered [ - this routine will prompt for entry of missing data ]
                if (!ValidData())
                    return;


                //---Set the TIU Parms structure based on the data
                TIUParms.AuthorIEN = FormData.AuthorIEN;
                // The cosigner IEN is passed even when no cosignature is required; it is null in
                // that case.
                TIUParms.CosignerIEN = FormData.ExpectedCosignerIEN;
                TIUParms.EditFlag = true;
                TIUParms.HospitalLocationIEN = this.FormData.ClinicNameIEN;
                TIUParms.NoteTitleIEN = FormData.NoteTitleIEN;
                TIUParms.NoteTitleText = this.cboNoteTitle.Text;
                TIUParms.NoASF = false; 
                TIUParms.PatientIEN = FormData.PatientIEN;
                TIUParms.Popup = true;
                TIUParms.SuppressCommitt = false;
                // Only the date of EncounterDate and the hours and minutes of ArrivalTime go into
                // VisitDateTime. The text is parsed back using the current culture's short date
                // and time formats.
                TIUParms.VisitDateTime = Convert.ToDateTime(this.FormData.EncounterDate.ToShortDateString() + " " + this.FormData.ArrivalTime.ToShortTimeString());
                //---Set the visit ien to the current encounter's visit
                TIUParms.VisitIEN = ((CSS_Encounter.ICSS_Encounter)this.xSession.FindServiceByProgID("CSS_Encounter.Encounter")).VisitID;

                //---Call the CreateTIUNote function and save the TIU new IEN returned
                iTIUIEN = this.TIULib.CreateTIUNote(ref this.xSession, TIUParms);

                //---Check the returned note IEN and exit if failure
                if (iTIUIEN <= 0)
                    throw new System.Exception("Error creating the TIU note");

                //---Set a local variable to the new TIU note IEN as a string
                strTIUIEN = iTIUIEN.ToString();                

                //---Save the TIU IEN to the parms
                TIUParms.TIUIEN = strTIUIEN;
                                
                //---Save info to the notedata
                NoteData.TIUNoteDate = this.mdpDateTime.DateValue;
                NoteData.TIUNoteIEN = strTIUIEN;
                NoteData.TIUNoteTitle = FormData.NoteTitle;                             
                NoteData.TIUNoteTitleIEN = FormData.NoteTitleIEN;


                //---call the extnote call; the note exists now, so a failed call is shown and the
                //---created note is still handed back rather than left behind or created again
                if (!this.TIULib.Call_VIM_EXTNOTE(TIUParms))
                    FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": btnOK_Click: Error in the EXTNOTE call");
                
                //---Set the form cancelled property to false                
                this.Cancelled = false;
                
                               
                //---And close the form
                this.Close();
                return;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": btnOK_Click: " + ex.Message);
                return;
            }
            finally { /*Empty*/}
        }

        /// <summary>
        /// Cancel button event - sets properties and closes form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                //---ask the user if they REALLY want to cancel the note
                if (System.Windows.Forms.MessageBox.Show("Really cancel the creation of the TIU note?", "Confirm Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                //---reset the note data structure
                this.NoteData = new NoteData_Structure();

                //---Set the properties
                this.Cancelled = true;
                this.Close();
                return;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": btnCancel_Click: " + ex.Message);
                return;
            }
            finally { /*Empty*/}
        }
        /// <summary>
        /// Note Title comboBox index changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboNoteTitle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                //---clear the form data title and ien if no selection
                if (this.cboNoteTitle.SelectedIndex < 0)
                {
                    // Title and IEN are cleared together, so ValidData reports "no title" rather
                    // than "no IEN".
                    this.FormData.NoteTitle = null;
                    this.FormData.NoteTitleIEN = null;
                    return;
                }

                //---set the form data title from the combobox value
                this.FormData.NoteTitle = this.cboNoteTitle.Text;

                //---find the title and set the note title IEN
                for (int i = 0; i <= NoteTitles.IENs.GetUpperBound(0); i++)
                {
                    // The comparison is exact and case-sensitive. The combobox items come from
                    // Titles, so the selected text is always present in the list.
                    if (this.NoteTitles.Titles[i] == this.FormData.NoteTitle)
                    {
                        this.FormData.NoteTitleIEN = this.NoteTitles.IENs[i];
                        return;
                    }
                }

                //---if not found then raise an exception
                throw new System.Exception("Note title '" + this.cboNoteTitle.Text + "' was not found in the note title list");                                
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": cboNoteTitle_SelectedIndexChanged: " + ex.Message);
                return;
            }
            finally
            {
                //---Now make sure that the cosignature controls are set as needed on title change
                this.SetCosignatureControls();
            }
        }

        /// <summary>
        /// Date/time picker value changed event - sets form data values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mdpDateTime_DateValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                //---update the form data fields
                this.FormData.EncounterDate = new DateTime(this.mdpDateTime.DateValue.Year, this.mdpDateTime.DateValue.Month, this.mdpDateTime.DateValue.Day);
                this.FormData.ArrivalTime = new DateTime(this.mdpDateTime.DateValue.Year, this.mdpDateTime.DateValue.Month, this.mdpDateTime.DateValue.Day, this.mdpDateTime.DateValue.Hour, this.mdpDateTime.DateValue.Minute, 0);
                return;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": mdpDateTime_DateValueChanged: " + ex.Message);
                return;
            }
            finally { /*Empty*/}

        }


        /// <summary>
        /// Author selector event - sets form data values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cdsAuthor_SelectedItemChanged(object sender, System.EventArgs e)
        {
            try
            {
                //---check for cancelled
                if (this.cdsAuthor.retCancelled)
                    return;
                //---check for cleared (the text is then empty too)
                if (this.cdsAuthor.retCleared)
                {
                    this.FormData.AuthorIEN = null;
                    this.FormData.AuthorName = null;
                }

                //---check that a value is entered
                if ((this.cdsAuthor.Text == null) || (this.cdsAuthor.Text.Trim() == "") )
                {
                    //---disable the expected cosigner control
                    this.cdsExpectedCosigner.Enabled = false;
                    return;
                }

                //---set the form data author
                this.FormData.AuthorName = this.cdsAuthor.retDESCRIPTIONs[0];
                this.FormData.AuthorIEN = this.cdsAuthor.retIENs[0];

                //---set the cosignature controls for the new author as on title change
                this.SetCosignatureControls();
                this.cdsExpectedCosigner.Enabled = this.cdsExpectedCosigner.Visible;

                return;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": cdsAuthor_SelectedItemChanged: " + ex.Message);
                return;
            }
            finally { /*Empty*/}

        }
        /// <summary>
        /// Clinic Name Selector event - sets form data value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cdsClinicName_SelectedItemChanged(object sender, System.EventArgs e)
        {
            try
            {
                //---check for cancelled
                if (this.cdsClinicName.retCancelled)
                    return;
                //---check for cleared
                if (this.cdsClinicName.retCleared)
                {
                    // A cleared clinic leaves both fields null, and ValidData then stops OK at the
                    // clinic-name check.
                    this.FormData.ClinicNameIEN = null;
                    this.FormData.ClinicName = null;
                    return;
                }

                //---set the form data clinic name and ien
                this.FormData.ClinicName = this.cdsClinicName.retDESCRIPTIONs[0];
                this.FormData.ClinicNameIEN = this.cdsClinicName.retIENs[0];
                return;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": cdsClinicName_SelectedItemChanged: " + ex.Message);
                return;
            }
            finally { /*Empty*/}
        }
        
        /// <summary>
        /// Expected Cosigner selector event - sets form data value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cdsExpectedCosigner_SelectedItemChanged(object sender, System.EventArgs e)
        {
            try
            {
                //---check for cancelled
                if (this.cdsExpectedCosigner.retCancelled)
                    return;
                //---check for cleared
                if (this.cdsExpectedCosigner.retCleared)
                {
                    // Clearing the cosigner nulls both its name and its IEN, which blocks OK only
                    // when the current title requires a cosignature.
                    this.FormData.ExpectedCosignerIEN = null;
                    this.FormData.ExpectedCosignerName = null;
                    return;
                }

                //---set the form data expected cosigner name and ien
                this.FormData.ExpectedCosignerName = this.cdsExpectedCosigner.retDESCRIPTIONs[0];
                this.FormData.ExpectedCosignerIEN = this.cdsExpectedCosigner.retIENs[0];
                return;
            }
            catch (Exception ex)
            {
                FENLEVEL.VC.Common.Utility.ShowError(ModuleName + ": cdsExpectedCosigner_SelectedItemChanged: " + ex.Message);
                return;
            }
            finally { /*Empty*/}
        }


        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            //---Release the TIUFunctions instance
            this.TIULib = null;

            //---Release the COM objects
            if (xSession != null)
            {
                // The session, user and patient are COM objects obtained in SetContext. Each
                // reference is released once and then nulled, so a second Dispose call skips the
                // release.
                if (System.Runtime.InteropServices.Marshal.IsComObject(this.xSession)) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.xSession);
                this.xSession = null;
            }

            if (xUser != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(this.xUser)) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.xUser);
                this.xUser = null;
            }

            if (xPatient != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(this.xPatient)) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.xPatient);
                this.xPatient = null;
            }

            //---Call the parent dispose routine
            if( disposing )
            {
                if(components != null)
                {
                    //---Dispose the components in the container
                    components.Dispose();
                }
            }

            // The base Dispose runs after the COM references have been released.
            base.Dispose( disposing );

            System.GC.Collect();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cboNoteTitle = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mdpDateTime = new FENLEVEL.VC.Common.CtlMaskedDatePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.cdsAuthor = new ctlDataSelector();
            this.cdsClinicName = new ctlDataSelector();
            this.cdsExpectedCosigner = new ctlDataSelector();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(368, 192);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 32);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(464, 192);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 32);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(560, 23);
            this.label1.TabIndex = 7;
            this.label1.Text = "TIU Note Information";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboNoteTitle
            // 
            this.cboNoteTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNoteTitle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.cboNoteTitle.Location = new System.Drawing.Point(136, 64);
            this.cboNoteTitle.Name = "cboNoteTitle";
            this.cboNoteTitle.Size = new System.Drawing.Size(416, 24);
            this.cboNoteTitle.Sorted = true;
            this.cboNoteTitle.TabIndex = 1;
            this.cboNoteTitle.SelectedIndexChanged += new System.EventHandler(this.cboNoteTitle_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Firebrick;
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.TabIndex = 5;
            this.label2.Text = "Date / Time";
            // 
            // mdpDateTime
            // 
            this.mdpDateTime.AllowFutureDates = false;
            this.mdpDateTime.AllowPastDates = true;
            this.mdpDateTime.DateTimeFormat = FENLEVEL.VC.Common.CtlMaskedDatePicker.DateTimeFormatType.DateMaskedDateCalendarAndButtons;
            this.mdpDateTime.DateValue = new System.DateTime(2007, 1, 30, 0, 0, 0, 0);
            this.mdpDateTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mdpDateTime.Location = new System.Drawing.Point(136, 32);
            this.mdpDateTime.MaxDate = new System.DateTime(2007, 1, 30, 15, 15, 10, 361);
            this.mdpDateTime.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
            this.mdpDateTime.Name = "mdpDateTime";
            this.mdpDateTime.ShowClearButton = true;
            this.mdpDateTime.Size = new System.Drawing.Size(168, 24);
            this.mdpDateTime.TabIndex = 0;
            this.mdpDateTime.DateValueChanged += new FENLEVEL.VC.Common.CtlMaskedDatePicker.DateValueChangedEventHandler(this.mdpDateTime_DateValueChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Firebrick;
            this.label3.Location = new System.Drawing.Point(8, 64);
            this.label3.Name = "label3";
            this.label3.TabIndex = 3;
            this.label3.Text = "Note Title";
            // 
            // cdsAuthor
            // 
            this.cdsAuthor.dataDataType = MDAOFunctions.ChooserDataType.User_File_200;
            this.cdsAuthor.fmtButtonFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsAuthor.fmtButtonForeColor = System.Drawing.Color.Black;
            this.cdsAuthor.fmtLabelFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsAuthor.fmtLabelForeColor = System.Drawing.Color.Firebrick;
            this.cdsAuthor.fmtLabelText = "Author";
            this.cdsAuthor.fmtLabelWidth = 128;
            this.cdsAuthor.fmtTextBoxFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsAuthor.fmtTextBoxForeColor = System.Drawing.Color.Blue;
            this.cdsAuthor.fmtTextBoxWidth = 385;
            this.cdsAuthor.Location = new System.Drawing.Point(8, 96);
            this.cdsAuthor.MRULookupType = MRUFunctions.MRULookupType.Provider;
            this.cdsAuthor.MRUPersonOrUserIEN = null;
            this.cdsAuthor.Name = "cdsAuthor";
            this.cdsAuthor.optAllowMultiSelect = false;
            this.cdsAuthor.optAllowTextBoxEdit = false;
            this.cdsAuthor.optShowClearButton = true;
            this.cdsAuthor.Size = new System.Drawing.Size(545, 23);
            this.cdsAuthor.TabIndex = 2;
            this.cdsAuthor.SelectedItemChanged += new ctlDataSelector.SelectedItemChangedEventHandler(this.cdsAuthor_SelectedItemChanged);
            // 
            // cdsClinicName
            // 
            this.cdsClinicName.dataDataType = MDAOFunctions.ChooserDataType.User_File_200;
            this.cdsClinicName.fmtButtonFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsClinicName.fmtButtonForeColor = System.Drawing.Color.Black;
            this.cdsClinicName.fmtLabelFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsClinicName.fmtLabelForeColor = System.Drawing.Color.Firebrick;
            this.cdsClinicName.fmtLabelText = "Clinic Name";
            this.cdsClinicName.fmtLabelWidth = 128;
            this.cdsClinicName.fmtTextBoxFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsClinicName.fmtTextBoxForeColor = System.Drawing.Color.Blue;
            this.cdsClinicName.fmtTextBoxWidth = 385;
            this.cdsClinicName.Location = new System.Drawing.Point(8, 128);
            this.cdsClinicName.MRULookupType = MRUFunctions.MRULookupType.Provider;
            this.cdsClinicName.MRUPersonOrUserIEN = null;
            this.cdsClinicName.Name = "cdsClinicName";
            this.cdsClinicName.optAllowMultiSelect = false;
            this.cdsClinicName.optAllowTextBoxEdit = false;
            this.cdsClinicName.optShowClearButton = true;
            this.cdsClinicName.Size = new System.Drawing.Size(545, 23);
            this.cdsClinicName.TabIndex = 3;
            this.cdsClinicName.SelectedItemChanged += new ctlDataSelector.SelectedItemChangedEventHandler(this.cdsClinicName_SelectedItemChanged);
            // 
            // cdsExpectedCosigner
            // 
            this.cdsExpectedCosigner.dataDataType = MDAOFunctions.ChooserDataType.User_File_200;
            this.cdsExpectedCosigner.fmtButtonFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsExpectedCosigner.fmtButtonForeColor = System.Drawing.Color.Black;
            this.cdsExpectedCosigner.fmtLabelFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsExpectedCosigner.fmtLabelForeColor = System.Drawing.Color.Firebrick;
            this.cdsExpectedCosigner.fmtLabelText = "Expected Cosigner";
            this.cdsExpectedCosigner.fmtLabelWidth = 128;
            this.cdsExpectedCosigner.fmtTextBoxFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdsExpectedCosigner.fmtTextBoxForeColor = System.Drawing.Color.Blue;
            this.cdsExpectedCosigner.fmtTextBoxWidth = 385;
            this.cdsExpectedCosigner.Location = new System.Drawing.Point(8, 160);
            this.cdsExpectedCosigner.MRULookupType = MRUFunctions.MRULookupType.Provider;
            this.cdsExpectedCosigner.MRUPersonOrUserIEN = null;
            this.cdsExpectedCosigner.Name = "cdsExpectedCosigner";
            this.cdsExpectedCosigner.optAllowMultiSelect = false;
            this.cdsExpectedCosigner.optAllowTextBoxEdit = false;
            this.cdsExpectedCosigner.optShowClearButton = true;
            this.cdsExpectedCosigner.Size = new System.Drawing.Size(545, 23);
            this.cdsExpectedCosigner.TabIndex = 4;
            this.cdsExpectedCosigner.SelectedItemChanged += new ctlDataSelector.SelectedItemChangedEventHandler(this.cdsExpectedCosigner_SelectedItemChanged);
            // 
            // frmTIUHeaderInfo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(562, 232);
            this.Controls.Add(this.cdsExpectedCosigner);
            this.Controls.Add(this.cdsClinicName);
            this.Controls.Add(this.cdsAuthor);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.mdpDateTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboNoteTitle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ModuleName;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TIU Note Information";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
