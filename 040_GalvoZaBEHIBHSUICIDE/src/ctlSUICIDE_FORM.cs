/*
 * Provides a Windows Forms user control that lists suicide form records in a read-only grid and
 * opens a frmSuicideInfo dialog to add or edit one. On Load it gets the session, patient and user
 * services and loads the coded-field definitions of MHSS SUICIDE FORMS into SuiLib. SetMode then
 * picks a layout. Patient-centric mode reads the current patient's entries through the AC
 * cross-reference and keeps the first five after sorting. Date-range mode reads entries between
 * two dates through AD and hides sensitive patients from users holding none of three keys. Records
 * pass from GetSuicideLVRecords as an array into the GRIDDATA table of _dsGridData, whose default
 * view _dvGridData feeds the grid, and InitGrid must run before each load because it replaces that
 * DataSet and rebuilds the column styles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SELNONEX;
using CSS_User;
using CSS_Patient;
using IHSCMDAOLib;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.ActiveForms;

namespace GalvoZa.BEH.IBH.SUICIDE
{
    /// <summary>
    /// Fixed COM identity of the control; changing it makes COM clients see a different class.
    /// </summary>
    [Guid("A47DFD65-4878-4635-A4F3-E9122CFCC453")]
    public class ctlSUICIDE_FORM : TvcBaseForm, ICSS_PatientEvents
    {
        private Button btnEdit;
        private Button btnAdd;
        private DataGrid grdSuicide;
        private Label lblTitle;

        private GroupBox grpDateRange;
        private Label label1;
        private DateTimePicker dtpStartDate;
        private DateTimePicker dtpEndDate;
        private Label label2;
        private Button btnDisplay;
        private Label lblMode;

        /// <summary>
        /// Passed to Utility.ShowError as the source of each error the control reports.
        /// </summary>
        private const string ModuleName = "IHS_BEH_SUICDE_CONTROLS_SUICIDE_FORM";
        /// <summary>
        /// COM service references set in SetContext and released in Dispose; each may be null if
        /// its lookup failed.
        /// </summary>
        private ICSS_Session gSession;
        private ICSS_Patient gPatient;
        private ICSS_User gUser;

        /// <summary>
        /// Backing fields for the range that GetSuicideLVRecords converts with DateToFMDateStr for
        /// the AD cross-reference; SetMode and both date pickers write them.
        /// </summary>
        private System.DateTime _dtStartDate;
        private System.DateTime _dtEndDate;

        /// <summary>
        /// Setting the mode rebuilds the layout and reloads at once through SetMode. If it is set
        /// before Load, SetContext has not run, gPatient is null and patient-centric mode shows
        /// "(No patient selected)" with an empty grid.
        /// </summary>
        public bool PatientCentric
        {
            get { return IsPatientCentric;}
            set 
            { 
                IsPatientCentric = value;
                SetMode();
            }
        }
        private DateTime StartDate
        {
            get { return _dtStartDate;}
            set { _dtStartDate = value;}
        }
        private DateTime EndDate
        {
            get { return _dtEndDate;}
            set { _dtEndDate = value;}
        }

        /// <summary>
        /// Releases the three COM service references before disposing components and the base
        /// control, then forces a garbage collection. Any exception is shown in a message box
        /// instead of being thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                this.SuiLib = null;
                this.SPTLib = null;

                if (gSession != null)
                {
                    // ReleaseComObject accepts only runtime callable wrappers, so each reference
                    // is checked with IsComObject first.
                    if (Marshal.IsComObject(gSession)) Marshal.ReleaseComObject(gSession);
                    gSession = null;
                }

                if (gPatient != null)
                {
                    if (Marshal.IsComObject(gPatient)) Marshal.ReleaseComObject(gPatient);
                    gPatient = null;
                }

                if (gUser != null)
                {
                    if (Marshal.IsComObject(gUser)) Marshal.ReleaseComObject(gUser);
                    gUser = null;
                }

                if (disposing)
                {
                    if (components != null)
                        components.Dispose();
                }

                base.Dispose(disposing);
                GC.Collect();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Builds the layout: title and mode labels at the top left, the Data View group holding
        /// both date pickers and Display, the stretching grid, and Edit/View and New Form anchored
        /// bottom-right. The grid, picker and button events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.grdSuicide = new System.Windows.Forms.DataGrid();
            this.grpDateRange = new System.Windows.Forms.GroupBox();
            this.btnDisplay = new System.Windows.Forms.Button();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grdSuicide)).BeginInit();
            this.grpDateRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.Black;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(144, 24);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Suicide Entry";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEdit.Location = new System.Drawing.Point(636, 288);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(90, 30);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "&Edit/View";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.Location = new System.Drawing.Point(738, 288);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 30);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "&New Form";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // grdSuicide
            // 
            this.grdSuicide.AllowNavigation = false;
            this.grdSuicide.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grdSuicide.BackgroundColor = System.Drawing.Color.White;
            this.grdSuicide.CaptionVisible = false;
            this.grdSuicide.DataMember = "";
            this.grdSuicide.HeaderBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.grdSuicide.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdSuicide.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.grdSuicide.Location = new System.Drawing.Point(4, 48);
            this.grdSuicide.Name = "grdSuicide";
            this.grdSuicide.ReadOnly = true;
            this.grdSuicide.Size = new System.Drawing.Size(835, 236);
            this.grdSuicide.TabIndex = 1;
            this.grdSuicide.CurrentCellChanged += new System.EventHandler(this.grdSuicide_CurrentCellChanged);
            this.grdSuicide.Click += new System.EventHandler(this.grdSuicide_Click);
            this.grdSuicide.DoubleClick += new System.EventHandler(this.grdSuicide_DoubleClick);
            // 
            // grpDateRange
            // 
            this.grpDateRange.Controls.Add(this.btnDisplay);
            this.grpDateRange.Controls.Add(this.dtpEndDate);
            this.grpDateRange.Controls.Add(this.label2);
            this.grpDateRange.Controls.Add(this.dtpStartDate);
            this.grpDateRange.Controls.Add(this.label1);
            this.grpDateRange.ForeColor = System.Drawing.Color.Firebrick;
            this.grpDateRange.Location = new System.Drawing.Point(144, 0);
            this.grpDateRange.Name = "grpDateRange";
            this.grpDateRange.Size = new System.Drawing.Size(424, 48);
            this.grpDateRange.TabIndex = 0;
            this.grpDateRange.TabStop = false;
            this.grpDateRange.Text = "Data View";
            // 
            // btnDisplay
            // 
            this.btnDisplay.ForeColor = System.Drawing.Color.Black;
            this.btnDisplay.Location = new System.Drawing.Point(360, 16);
            this.btnDisplay.Name = "btnDisplay";
            this.btnDisplay.Size = new System.Drawing.Size(56, 23);
            this.btnDisplay.TabIndex = 2;
            this.btnDisplay.Text = "Display";
            this.btnDisplay.Click += new System.EventHandler(this.btnDisplay_Click);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Location = new System.Drawing.Point(256, 16);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(96, 20);
            this.dtpEndDate.TabIndex = 1;
            this.dtpEndDate.ValueChanged += new System.EventHandler(this.dtpEndDate_ValueChanged);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(184, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Ending Date";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartDate.Location = new System.Drawing.Point(80, 16);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(96, 20);
            this.dtpStartDate.TabIndex = 0;
            this.dtpStartDate.ValueChanged += new System.EventHandler(this.dtpStartDate_ValueChanged);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Starting Date";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMode
            // 
            this.lblMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMode.ForeColor = System.Drawing.Color.Blue;
            this.lblMode.Location = new System.Drawing.Point(0, 24);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(144, 16);
            this.lblMode.TabIndex = 4;
            this.lblMode.Text = "Mode";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlSUICIDE_FORM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.grpDateRange);
            this.Controls.Add(this.grdSuicide);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblTitle);
            this.Name = "ctlSUICIDE_FORM";
            this.Size = new System.Drawing.Size(847, 322);
            this.Load += new System.EventHandler(this.ctlSUICIDE_FORM_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ctlSUICIDE_FORM_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.grdSuicide)).EndInit();
            this.grpDateRange.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Sort expression for the grid view: newest act first, with ties broken by IEN descending.
        /// InitGridDS switches it to DATEOFACT ASC in date-range mode, and OnSuicideListChanged
        /// overwrites it with the view's current sort, so the value carries over between reloads.
        /// </summary>
        private string GridSortColumn = "DATEOFACT DESC, IEN DESC";
        /// <summary>
        /// Defaults to true, so the control works in patient-centric mode until PatientCentric is
        /// set to false.
        /// </summary>
        private bool IsPatientCentric = true;
        /// <summary>
        /// Replaced by InitGrid on every reload; InitGridDS adds the GRIDDATA table and then makes
        /// _dvGridData that table's default view.
        /// </summary>
        private System.Data.DataSet _dsGridData = new System.Data.DataSet();
        private System.Data.DataView _dvGridData = new System.Data.DataView();
        /// <summary>
        /// Used only to test whether a record's patient is sensitive while records are read.
        /// </summary>
        private SPTFunctions SPTLib = new SPTFunctions();
        /// <summary>
        /// Holds the code sets filled by DefineCodeSets. It is passed by ref to each frmSuicideInfo
        /// dialog and used to translate act codes for the list.
        /// </summary>
        private SuicideLibrary SuiLib = new SuicideLibrary();

        #region "Initialization"
        /// <summary>
        /// HelpFile is set only when InitializeComponent succeeds; otherwise the error is shown and
        /// the constructor returns early. The HelpRequested handler opens that file.
        /// </summary>
        public ctlSUICIDE_FORM()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
            base.HelpFile = "Suicide_Form.chm";
        }
        /// <summary>
        /// Runs once from Load, and the order matters. SetContext supplies gPatient and gUser, and
        /// DefineCodeSets must fill ActCodes before SetMode's grid load translates act codes. The
        /// ListChanged handler is attached to the view that SetMode's load left in _dvGridData.
        /// </summary>
        private void InitControl()
        {
            try
            {
                SetContext();
                // A failure is turned into an exception so the remaining steps are skipped;
                // DefineCodeSets has already shown its own error by then.
                if (!DefineCodeSets())
                    throw new Exception("Unable to define codesets");
                SetMode();
                _dvGridData.ListChanged += new ListChangedEventHandler(OnSuicideListChanged);
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// Creates a CSS_ServerClass to reach the session and looks up the patient and user
        /// services by ProgID. The as casts leave a field null if the service does not have the
        /// expected interface, and the gPatient null checks in SetMode, ItemSelected and
        /// btnAdd_Click treat that as no patient.
        /// </summary>
        private void SetContext()
        {
            try
            {
                CSS_ServerClass css_server = new CSS_ServerClass();
                gSession = css_server.Session;
                gPatient = gSession.FindServiceByProgID("CSS_Patient.Patient") as CSS_Patient.ICSS_Patient;
                gUser = gSession.FindServiceByProgID("CSS_User.User") as CSS_User.ICSS_User;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        #endregion

        #region "Screen Specific Tasks"
        /// <summary>
        /// Sets the controls for the current mode and reloads. Patient-centric mode hides the date
        /// range and loads rows at once. Date-range mode defaults the range to one year before
        /// today through today and calls InitGrid(false), so the grid gets its columns but no rows
        /// until Display is clicked.
        /// </summary>
        private void SetMode()
        {
            try
            {
                if (IsPatientCentric)
                {
                    grpDateRange.Enabled = false;
                    grpDateRange.Visible = false;
                    lblMode.Text = ((gPatient != null) && (gPatient.Handle > 0)) ? "" : "(No patient selected)";
                }
                else
                {
                    // MaxDate stops either picker from going past today.
                    this.dtpStartDate.MaxDate = System.DateTime.Today;
                    this.dtpEndDate.MaxDate = System.DateTime.Today;

                    StartDate = System.DateTime.Today.AddYears(-1);
                    EndDate = System.DateTime.Today;
                    grpDateRange.Enabled = true;
                    grpDateRange.Visible = true;
                    // Assigning the pickers raises their ValueChanged handlers, which copy the
                    // same values back and enable Display.
                    dtpStartDate.Value = StartDate;
                    dtpEndDate.Value = EndDate;
                    btnDisplay.Enabled = true;
                    lblMode.Text = "(All entries by date)";
                }

                InitGrid(IsPatientCentric);

                // In patient-centric mode New Form is offered only when a patient is selected; in
                // date-range mode btnAdd_Click checks and confirms the patient itself.
                if (IsPatientCentric)
                {
                    if ((gPatient != null) && (gPatient.Handle > 0))
                    {
                        btnAdd.Enabled = true;
                        btnAdd.Visible = true;
                    }
                    else
                    {
                        btnAdd.Enabled = false;
                        btnAdd.Visible = false;
                    }
                }
                else
                {
                    btnAdd.Enabled = true;
                    btnAdd.Visible = true;
                }
                SetEditButton();

                this.Refresh();
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }

        }
        /// <summary>
        /// Fills GRIDDATA from GetSuicideLVRecords and binds its default view to the grid. It
        /// assumes InitGrid has just replaced _dsGridData, because adding a second GRIDDATA table
        /// to the same DataSet throws. Returns false only after showing an error.
        /// </summary>
        private bool InitGridDS()
        {
            SuicideLibrary.SuicideListView_Record_Definition[] rec;

            try
            {
                if (_dsGridData == null)
                    _dsGridData = new System.Data.DataSet();
                if (_dvGridData == null)
                    _dvGridData = new System.Data.DataView();

                _dsGridData.Tables.Add("GRIDDATA");
                _dsGridData.Tables["GRIDDATA"].Columns.Add("IEN", System.Type.GetType("System.String"));
                _dsGridData.Tables["GRIDDATA"].Columns.Add("PATIENT", System.Type.GetType("System.String"));
                _dsGridData.Tables["GRIDDATA"].Columns.Add("PATIENTIEN", System.Type.GetType("System.String"));
                // DATEOFACT and DATEENTERED are DateTime columns, so they sort by date rather than
                // as text. The record fields hold short date strings that are converted when
                // assigned.
                _dsGridData.Tables["GRIDDATA"].Columns.Add("DATEOFACT", System.Type.GetType("System.DateTime"));
                _dsGridData.Tables["GRIDDATA"].Columns.Add("PROVIDER", System.Type.GetType("System.String"));
                _dsGridData.Tables["GRIDDATA"].Columns.Add("DATEENTERED", System.Type.GetType("System.DateTime"));
                _dsGridData.Tables["GRIDDATA"].Columns.Add("ACT", System.Type.GetType("System.String"));

                if (IsPatientCentric)
                {
                    if ((gPatient == null) || (gPatient.Handle <= 0))
                    {
                        // Binding is skipped on this path, so the grid keeps the null DataSource
                        // set by InitGrid and ItemSelected reports no selection.
                        _dvGridData = _dsGridData.Tables["GRIDDATA"].DefaultView;
                        return true;
                    }
                }

                rec = GetSuicideLVRecords();
                // GetUpperBound(0) is -1 for an empty array, so no rows are added when nothing was
                // read or reading failed.
                if (rec.GetUpperBound(0) >= 0)
                {
                    for (int i = 0; i <= rec.GetUpperBound(0); i++)
                    {
                        System.Data.DataRow dr = _dsGridData.Tables["GRIDDATA"].NewRow();
                        dr["IEN"] = rec[i].IEN;
                        dr["PATIENT"] = rec[i].Patient;
                        dr["PATIENTIEN"] = rec[i].PatientIEN;
                        // DateOfAct was formatted with ToShortDateString and is parsed back with
                        // the current culture. DateCreated relies on the DataRow converting its
                        // string to the column's DateTime type.
                        dr["DATEOFACT"] = Convert.ToDateTime(rec[i].DateOfAct);
                        dr["PROVIDER"] = rec[i].Provider;
                        dr["DATEENTERED"] = rec[i].DateCreated;
                        dr["ACT"] = rec[i].Act;
                        _dsGridData.Tables["GRIDDATA"].Rows.Add(dr);
                    }
                }

                _dvGridData = _dsGridData.Tables["GRIDDATA"].DefaultView;
                // Date-range mode lists the oldest entries first. The change is stored in the
                // field, so the sort stays ascending until OnSuicideListChanged replaces it.
                if (!IsPatientCentric) GridSortColumn = "DATEOFACT ASC";
                _dvGridData.Sort = GridSortColumn;
                // Patient-centric mode keeps only the first five rows of the sorted view, which
                // are the five most recent acts under the default descending sort. Deleting from
                // the last index downward keeps the indexes still to visit valid. For example,
                // with 8 rows it deletes indexes 7, 6 and 5, and the deleted rows drop out of the
                // default view.
                if (IsPatientCentric)
                {
                    if (_dvGridData.Count > 5)
                    {
                        for (int i = _dvGridData.Count - 1; i > 4; i--)
                        {
                            _dvGridData[i].Row.Delete();
                        }
                    }
                }
                // The view, not the table, is bound, so the grid shows its sort and leaves out the
                // deleted rows.
                grdSuicide.DataSource = _dvGridData;
                grdSuicide.Refresh();
                SetEditButton();
                return true;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return false;
            }
        }
        /// <summary>
        /// Detaches the grid, replaces the DataSet and view with empty ones and rebuilds one table
        /// style mapped to GRIDDATA. Rows are loaded through InitGridDS only when displayGridData
        /// is true; otherwise the grid stays empty.
        /// </summary>
        private void InitGrid(bool displayGridData)
        {
            DataGridTableStyle MyGridTableStyle = new DataGridTableStyle();
            try
            {
                grdSuicide.DataSource = null;
                grdSuicide.DataMember = null;
                _dsGridData = new System.Data.DataSet();
                _dvGridData = new System.Data.DataView();
                Font HeaderFont = new Font("Microsoft Sans Serif", (float)10.0, FontStyle.Bold);
                grdSuicide.TableStyles.Clear();

                MyGridTableStyle.AllowSorting = true;
                MyGridTableStyle.ColumnHeadersVisible = true;
                MyGridTableStyle.DataGrid = this.grdSuicide;
                MyGridTableStyle.GridLineStyle = DataGridLineStyle.Solid;
                MyGridTableStyle.GridLineColor = System.Drawing.Color.Gray;
                MyGridTableStyle.ReadOnly = true;
                MyGridTableStyle.RowHeadersVisible = false;
                MyGridTableStyle.RowHeaderWidth = 10;
                MyGridTableStyle.MappingName = "GRIDDATA";
                MyGridTableStyle.HeaderFont = HeaderFont;
                MyGridTableStyle.ForeColor = Color.Blue;

                // Column order matters: btnEdit_Click, IENRowIndex and
                // grdSuicide_CurrentCellChanged read column 0 as IEN, and btnEdit_Click reads
                // column 1 as the patient IEN.
                DataGridTextBoxColumn MyGridColumn = new DataGridTextBoxColumn();

                MyGridColumn.Alignment = HorizontalAlignment.Left;
                MyGridColumn.HeaderText = "IEN";
                MyGridColumn.NullText = "";
                MyGridColumn.ReadOnly = true;
                // A width of 0 hides the column while its value stays readable through the grid
                // indexer.
                MyGridColumn.Width = 0;
                MyGridColumn.MappingName = "IEN";
                MyGridTableStyle.GridColumnStyles.Add(MyGridColumn);

                MyGridColumn = new DataGridTextBoxColumn();
                MyGridColumn.Alignment = HorizontalAlignment.Left;
                MyGridColumn.HeaderText = "PatientIEN";
                MyGridColumn.NullText = "";
                MyGridColumn.ReadOnly = true;
                MyGridColumn.Width = 0;
                MyGridColumn.MappingName = "PATIENTIEN";
                MyGridTableStyle.GridColumnStyles.Add(MyGridColumn);

                MyGridColumn = new DataGridTextBoxColumn();
                MyGridColumn.Alignment = HorizontalAlignment.Left;
                MyGridColumn.HeaderText = "Date of Act";
                MyGridColumn.NullText = "";
                MyGridColumn.ReadOnly = true;
                MyGridColumn.Width = 95;
                MyGridColumn.MappingName = "DATEOFACT";
                MyGridTableStyle.GridColumnStyles.Add(MyGridColumn);

                MyGridColumn = new DataGridTextBoxColumn();
                MyGridColumn.Alignment = HorizontalAlignment.Left;
                MyGridColumn.HeaderText = "Patient";
                MyGridColumn.NullText = "";
                MyGridColumn.ReadOnly = true;
                // The patient name is hidden in patient-centric mode, where the rows are read by
                // the current patient's handle.
                MyGridColumn.Width = IsPatientCentric ? 0 : 130;
                MyGridColumn.MappingName = "PATIENT";
                MyGridTableStyle.GridColumnStyles.Add(MyGridColumn);

                MyGridColumn = new DataGridTextBoxColumn();
                MyGridColumn.Alignment = HorizontalAlignment.Left;
                MyGridColumn.HeaderText = "Provider";
                MyGridColumn.NullText = "";
                MyGridColumn.ReadOnly = true;
                MyGridColumn.Width = 150;
                MyGridColumn.MappingName = "PROVIDER";
                MyGridTableStyle.GridColumnStyles.Add(MyGridColumn);

                MyGridColumn = new DataGridTextBoxColumn();
                MyGridColumn.Alignment = HorizontalAlignment.Left;
                MyGridColumn.HeaderText = "Date Entered";
                MyGridColumn.NullText = "";
                MyGridColumn.ReadOnly = true;
                MyGridColumn.Width = 95;
                MyGridColumn.MappingName = "DATEENTERED";
                MyGridTableStyle.GridColumnStyles.Add(MyGridColumn);

                MyGridColumn = new DataGridTextBoxColumn();
                MyGridColumn.Alignment = HorizontalAlignment.Left;
                MyGridColumn.HeaderText = "Self-Destructive Act";
                MyGridColumn.NullText = "";
                MyGridColumn.ReadOnly = true;
                MyGridColumn.Width = 500;
                MyGridColumn.MappingName = "ACT";
                MyGridTableStyle.GridColumnStyles.Add(MyGridColumn);

                grdSuicide.TableStyles.Add(MyGridTableStyle);

                grdSuicide.AllowSorting = true;

                if (displayGridData) InitGridDS();
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }

        }
        #endregion

        #region "Data Access"
        /// <summary>
        /// Reads entries of MHSS SUICIDE FORMS into an array in the reverse of the order the cursor
        /// returns them. Any failure is shown and an empty array is returned. The finally block
        /// releases both COM objects on every path.
        /// </summary>
        private SuicideLibrary.SuicideListView_Record_Definition[] GetSuicideLVRecords()
        {
            IHSCMDAOLib.IMFile mf = null;
            IHSCMDAOLib.IServer S = new IHSCMDAOLib.ServerClass();
            int Cnt = 0;
            int arrEndingIndex = 0;
            int arrIndex = -1;
            bool showEntry = true;

            try
            {
                // *** CONNECT TO CACHE ***
                if (!S.Connect())
                    throw new Exception("Unable to connect to server: " + S.LastError);

                // *** CREATE FILE OBJECT ***
                mf = (IHSCMDAOLib.MFile)S.CreateFileObject();
                mf.Max = 999;
                mf.File = "MHSS SUICIDE FORMS";
                mf.FieldAttributes = true;

                // Each set_Field maps a name used with get_Value to a field number. Patient-P is
                // read alongside Patient and feeds both the sensitivity check and the PatientIEN
                // column.
                mf.set_Field("IEN", "IEN");
                mf.set_Field("Provider", ".03");
                mf.set_Field("Patient", ".04");
                mf.set_Field("DateOfAct", ".06");
                mf.set_Field("Act", ".13");
                mf.set_Field("DateCreated", ".18");

                // Patient-centric mode reads the AC cross-reference from the patient's handle to
                // that same handle; date-range mode reads AD between the two converted dates.
                if (IsPatientCentric)
                {
                    mf.XRef = "AC";
                    mf.Start = gPatient.Handle.ToString();
                    mf.Finish = gPatient.Handle.ToString();
                }
                else
                {
                    mf.XRef = "AD";
                    mf.Start = FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(this.StartDate);
                    mf.Finish = FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(this.EndDate);
                }
                if (!mf.OpenFile())
                {
                    string err = mf.LastError;
                    // An open failure with no error text is treated as no matching entries rather
                    // than as an error.
                    if (err == "")
                    {
                        return new SuicideLibrary.SuicideListView_Record_Definition[0];
                    }
                    else
                    {
                        throw new Exception("Unable to open file MHSS SUICIDE FORMS: " + err);
                    }
                }
                // No records also yields an empty array.
                if (mf.RecordCount <= 0)
                    return new SuicideLibrary.SuicideListView_Record_Definition[0];
                //We don't get our records sorted the way we want them, so we'll need to get all the records first and then
                //    build our array backwards.

                if (!IsPatientCentric)
                {
                    //Check to see if the user has required security keys to view sensitive records
                    if ((gUser.HasKey("DG SECURITY OFFICER") || (gUser.HasKey("DG RECORD ACCESS") || (gUser.HasKey("DG SENSITIVITY")))))
                    {
                        // Holding any one of the three keys is enough to see entries for sensitive
                        // patients.
                        showEntry = true;
                    }
                    else
                    {
                        showEntry = false;
                    }
                    // First pass counts the entries that will be shown so the array can be sized
                    // exactly; a sensitive patient's entry counts only when showEntry is true. For
                    // example, with 4 records, one of them sensitive, and a user holding no key,
                    // Cnt is 3.
                    mf.MoveFirst();
                    for (int i = 1; i <= mf.RecordCount; i++)
                    {
                        //Check if current entry is sensitive and skip if user does not have correct keys
                        if (SPTLib.PatientIsSensitive(ref S, mf.get_Value("Patient-P", null)))
                        {
                            if (showEntry) Cnt += 1;
                        }
                        else
                        {
                            Cnt += 1;
                        }
                        mf.MoveNext();
                    }
                }
                else
                {
                    // Patient-centric mode does no sensitivity filtering: showEntry stays true and
                    // every record is counted.
                    Cnt = mf.RecordCount;
                }
                // arrEndingIndex is the last array slot; the fill loop stops once arrIndex reaches
                // it.
                arrEndingIndex = Cnt - 1;
                if (Cnt <= 0)
                    return new SuicideLibrary.SuicideListView_Record_Definition[0];

                // make sure that we are at the beginning of the dataset so 
                // mf.RecordCount gives the correct value. mf.RecordCount is 
                // only updated when we move through all records
                do { mf.MoveFirst(); } while (mf.GetMore());

                SuicideLibrary.SuicideListView_Record_Definition[] ary = new SuicideLibrary.SuicideListView_Record_Definition[Cnt];

                // Second pass walks from the last record back to the first, so ary[0] holds the
                // last record the cursor returns. In the example above, the three non-sensitive
                // records fill ary[0] to ary[2], and the loop ends because arrIndex has reached 2.
                mf.MoveLast();
                for (int i = mf.RecordCount; i >= 1 && arrIndex < arrEndingIndex; i--)
                {
                    //Skip sensitive entries if user does not have correct keys
                    if (!showEntry && SPTLib.PatientIsSensitive(ref S, mf.get_Value("Patient-P", null)))
                    {
                        mf.MovePrevious();
                        continue;
                    }
                    arrIndex += 1;
                    // The stored act code is translated to its display text through ActCodes,
                    // which DefineCodeSets filled.
                    ary[arrIndex].Act = (string)FENLEVEL.VC.Common.Utility.GetCodeValue(SuiLib.SuicideCodeSets.ActCodes, mf.get_Value("Act", null));

                    // Both dates are converted with FMDateStrToDate and kept as short date strings
                    // in the record.
                    ary[arrIndex].DateCreated = FENLEVEL.VC.Common.DateFunctions.FMDateStrToDate(mf.get_Value("DateCreated", null).Trim()).ToShortDateString();

                    ary[arrIndex].DateOfAct = FENLEVEL.VC.Common.DateFunctions.FMDateStrToDate(mf.get_Value("DateOfAct", null).Trim()).ToShortDateString();

                    ary[arrIndex].IEN = mf.get_Value("IEN", null);
                    ary[arrIndex].Patient = mf.get_Value("Patient", null);
                    ary[arrIndex].PatientIEN = mf.get_Value("Patient-P", null);
                    ary[arrIndex].Provider = mf.get_Value("Provider", null);
                    mf.MovePrevious();
                }
                mf.CloseFile();

                Cnt = 0;
                arrEndingIndex = 0;

                return ary;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return new SuicideLibrary.SuicideListView_Record_Definition[0];
            }
            finally
            {
                if (mf != null)
                    if (Marshal.IsComObject(mf)) Marshal.ReleaseComObject(mf);
                if (S != null)
                    if (Marshal.IsComObject(S)) Marshal.ReleaseComObject(S);
            }
        }
        #endregion

        #region "Grid Handling"
        /// <summary>
        /// Returns the view index of the first selected grid row, so with several selected rows the
        /// lowest index wins. It returns -1 when patient-centric mode has no patient, nothing is
        /// bound, the view is empty or no row is selected.
        /// </summary>
        private int ItemSelected()
        {
            try
            {
                if (IsPatientCentric)
                {
                    if (gPatient == null || gPatient.Handle <= 0)
                    {
                        return -1;
                    }
                }

                if (_dvGridData == null) return -1;
                if (grdSuicide.DataSource == null) return -1;

                if (_dvGridData.Count < 1) return -1;

                for (int i = 0; i <= _dvGridData.Count - 1; i++)
                {
                    if (grdSuicide.IsSelected(i))
                        return i;
                }
                return -1;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return -1;
            }
        }
        #endregion

        #region "CodeSets"
        /// <summary>
        /// Opens MHSS SUICIDE FORMS with field attributes on and reads the definitions of seven
        /// coded fields into SuiLib.SuicideCodeSets. If the connection or open fails, it shows the
        /// error and returns false, which makes InitControl stop. The finally block releases both
        /// COM objects.
        /// </summary>
        private bool DefineCodeSets()
        {
            IHSCMDAOLib.IServer S = new IHSCMDAOLib.ServerClass();
            IHSCMDAOLib.MFile mf = null;

            try
            {
                if (!S.Connect())
                {
                    throw new Exception("Unable to connect to server: " + S.LastError);
                }
                mf = (IHSCMDAOLib.MFile)S.CreateFileObject();
                mf.File = "MHSS SUICIDE FORMS";
                mf.Max = 1;

                mf.FieldAttributes = true;
                mf.set_Field("EMPLOYED", ".05");
                mf.set_Field("RELATIONSHIP STATUS", ".08");
                mf.set_Field("EDUCATION", ".11");
                mf.set_Field("ACT", ".13");
                mf.set_Field("PREVIOUS ATTEMPTS", ".14");
                mf.set_Field("LOCATION OF ACT", ".15");
                mf.set_Field("LETHALITY", ".24");

                bool ackSuccess = mf.OpenFile();
                if (!ackSuccess)
                {
                    throw new Exception("Unable to open MHSS SUICIDE FORMS file.");
                }
                // These definitions reach every frmSuicideInfo dialog through SuiLib, and
                // GetSuicideLVRecords needs ActCodes to build the list.
                SuiLib.SuicideCodeSets.ActCodes = mf.get_FieldDef("ACT");
                SuiLib.SuicideCodeSets.ActLocationCodes = mf.get_FieldDef("LOCATION OF ACT");
                SuiLib.SuicideCodeSets.EducationLevelCodes = mf.get_FieldDef("EDUCATION");
                SuiLib.SuicideCodeSets.EmploymentStatusCodes = mf.get_FieldDef("EMPLOYED");
                SuiLib.SuicideCodeSets.LethalityCodes = mf.get_FieldDef("LETHALITY");
                SuiLib.SuicideCodeSets.PreviousAttemptsCodes = mf.get_FieldDef("PREVIOUS ATTEMPTS");
                SuiLib.SuicideCodeSets.RelationshipStatusCodes = mf.get_FieldDef("RELATIONSHIP STATUS");
                mf.CloseFile();
                return true;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return false;
            }
            finally
            {
                if (mf != null)
                    if (Marshal.IsComObject(mf)) Marshal.ReleaseComObject(mf);
                if (Marshal.IsComObject(S)) Marshal.ReleaseComObject(S);
            }
        }
        #endregion

        #region "Form Specific Events"

        /// <summary>
        /// Makes intRow the only selected row and the current cell. RowSwitching stays true
        /// throughout because setting CurrentCell raises CurrentCellChanged, whose handler would
        /// otherwise call SelectRow again. The finally block clears the flag on every exit,
        /// including the early returns.
        /// </summary>
        private void SelectRow(int intRow)
        {
            try
            {
                RowSwitching = true;
                DeselectAllGridRows();
                if (_dvGridData == null) return;
                if (_dvGridData.Count < 1) return;

                // intRow is not range-checked here; callers pass the grid's current row or a row
                // found by IENRowIndex.
                grdSuicide.Select(intRow);
                grdSuicide.CurrentCell = (new DataGridCell(intRow, 0));
                SetEditButton();
                this.grdSuicide.Refresh();
                RowSwitching = false;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
            finally
            {
                RowSwitching = false;
            }
        }
        /// <summary>
        /// Edit/View is enabled only when a row is selected. With rows but no selection, or with no
        /// view, it is shown but disabled; with an empty view it is hidden.
        /// </summary>
        private void SetEditButton()
        {
            try
            {
                if (ItemSelected() >= 0)
                {
                    btnEdit.Visible = true;
                    btnEdit.Enabled = true;
                }
                else
                {
                    if (this._dvGridData == null)
                    {
                        btnEdit.Visible = true;
                        btnEdit.Enabled = false;
                    }
                    else if (_dvGridData.Count > 0)
                    {
                        btnEdit.Visible = true;
                        btnEdit.Enabled = false;
                    }
                    else
                    {
                        btnEdit.Visible = false;
                        btnEdit.Enabled = false;
                    }
                }
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// Unselects every row index of the view, then updates the Edit button to match.
        /// </summary>
        private void DeselectAllGridRows()
        {
            try
            {
                if (_dvGridData == null) return;
                if (_dvGridData.Count < 1) return;
                for (int i = 0; i <= _dvGridData.Count - 1; i++)
                {
                    grdSuicide.UnSelect(i);
                }
                SetEditButton();
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// Finds the row whose hidden column 0 equals strIEN, comparing as strings, so an entry can
        /// be selected again after a reload moves it. Returns -1 if there is no match.
        /// </summary>
        private int IENRowIndex(string strIEN)
        {
            try
            {
                if (_dvGridData == null) return -1;
                if (_dvGridData.Count < 1) return -1;
                for (int i = 0; i <= _dvGridData.Count - 1; i++)
                {
                    if (grdSuicide[i, 0].ToString() == strIEN) return i;
                }
                return -1;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return -1;
            }
        }
        #endregion

        #region "Control Events"

        /// <summary>
        /// Opens the entry dialog in ADD mode for the current patient. The dialog is created before
        /// the checks so the finally block can always dispose it.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            frmSuicideInfo frmSE = new frmSuicideInfo("ADD", null, ref SuiLib);
            try
            {
                if ((gPatient == null) || (gPatient.Handle <= 0))
                {
                    MessageBox.Show("A patient must be selected prior to entering a suicide form, unable to continue", "No patient selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // In date-range mode the patient context may be unrelated to the list, so the user
                // must confirm it. Answering No clears the handle and calls Select to pick another
                // patient, and the add stops if no patient results.
                if (!IsPatientCentric)
                {
                    if (MessageBox.Show("The current patient context is '" + gPatient.Name + "', is this the patient you wish to enter a suicide form for?", "Confirm Patient", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                    {
                        gPatient.Handle = 0;
                        gPatient.Select();
                        if ((gPatient == null) || (gPatient.Handle <= 0))
                        {
                            MessageBox.Show("A patient must be selected prior to entering a suicide form, unable to continue", "No patient selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

                frmSE.ShowDialog(this);
                // The list is reloaded after the dialog closes so a saved form appears.
                // Patient-centric mode reloads directly; date-range mode goes through Display,
                // which also checks the dates.
                if (IsPatientCentric)
                {
                    InitGrid(true);
                }
                else
                {
                    // Reloads with the current date range, as Edit does.
                    this.btnDisplay_Click(this, new EventArgs());
                }

            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
            finally
            {
                frmSE.Dispose();
            }
        }
        /// <summary>
        /// Opens the selected entry in EDIT mode by the IEN in hidden column 0. In date-range mode
        /// the entry may belong to another patient, so the dialog runs with the row's patient IEN
        /// from column 1 as context. Afterwards the saved handle is restored, which is 0 if no
        /// patient had been set.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            int CurrentPatient = 0;
            frmSuicideInfo frmSE = new frmSuicideInfo("ADD", null, ref SuiLib);
            try
            {
                //Ensure an item is selected
                if (ItemSelected() < 0)
                {
                    MessageBox.Show(this, "No item selected");
                    SetEditButton();
                    return;
                }

                //Store current patient handle
                if (gPatient.Handle > 0)
                {
                    CurrentPatient = gPatient.Handle;
                }

                string IEN = grdSuicide[grdSuicide.CurrentRowIndex, 0].ToString();
                string tmpIEN = grdSuicide[grdSuicide.CurrentRowIndex, 1].ToString();
                // The patient IEN must be numeric because it becomes the patient handle below.
                if (string.IsNullOrEmpty(tmpIEN) || !Utility.IsNumeric(tmpIEN))
                {
                    throw new Exception("Error getting the patient IEN!!");
                }

                if (!IsPatientCentric)
                {
                    if (gPatient.Handle > 0)
                    {
                        CurrentPatient = gPatient.Handle;
                    }
                    // The row's patient becomes the patient context while the dialog is open.
                    gPatient.Handle = Convert.ToInt32(tmpIEN);
                }
                frmSE = new frmSuicideInfo("EDIT", IEN, ref SuiLib);
                frmSE.ShowDialog(this);

                //Restore previous patient context
                gPatient.Handle = CurrentPatient;

                if (IsPatientCentric)
                {
                    InitGrid(true);
                }
                else
                {
                    this.btnDisplay_Click(this, new EventArgs());
                }

                // A reload can reorder rows, so the edited entry is found again by IEN and
                // selected.
                int itemIndex = IENRowIndex(IEN);
                if (itemIndex >= 0) SelectRow(itemIndex);
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
            finally
            {
                frmSE.Dispose();
            }
        }
        /// <summary>
        /// Runs on changes to the view it was attached to, including a sort from a column header.
        /// An empty sort is replaced with DATEOFACT DESC; otherwise the current sort is stored in
        /// GridSortColumn so the next patient-centric load reuses it.
        /// </summary>
        protected void OnSuicideListChanged(object sender, ListChangedEventArgs args)
        {
            try
            {
                if (_dvGridData == null) return;
                if (_dvGridData.Count < 1) return;

                if (string.IsNullOrEmpty(_dvGridData.Sort))
                {
                    GridSortColumn = "DATEOFACT DESC";
                    _dvGridData.Sort = GridSortColumn;
                    grdSuicide.Refresh();
                }
                else
                {
                    GridSortColumn = _dvGridData.Sort;
                }
                SetEditButton();
                return;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// A click may change the selection, so the Edit button is checked again.
        /// </summary>
        private void grdSuicide_Click(object sender, EventArgs e)
        {
            try
            {
                SetEditButton();
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// Double-clicking a selected row acts like Edit/View; with no selection nothing happens.
        /// </summary>
        private void grdSuicide_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (ItemSelected() >= 0)
                {
                    btnEdit_Click(this, new EventArgs());
                    return;
                }
                else
                {
                    return;
                }
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// True while SelectRow runs, so the CurrentCellChanged event caused by SelectRow's own
        /// CurrentCell assignment is ignored.
        /// </summary>
        private bool RowSwitching = false;
        /// <summary>
        /// Turns a move to any cell into selection of the whole row. If no row ends up selected, or
        /// the selected row's IEN cell is blank, the selection is cleared instead.
        /// </summary>
        private void grdSuicide_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                if (RowSwitching) return;
                if (grdSuicide.CurrentCell.ToString() != null && grdSuicide.CurrentCell.ToString() != "")
                {
                    SelectRow(grdSuicide.CurrentCell.RowNumber);
                }

                int currItem = ItemSelected();

                if (currItem < 0)
                {
                    DeselectAllGridRows();
                    SetEditButton();
                    return;
                }

                if (grdSuicide[currItem, 0].ToString().Trim() == "")
                {
                    DeselectAllGridRows();
                    SetEditButton();
                    return;
                }

                if (currItem >= 0) SelectRow(currItem);
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// Reloads the list for the chosen range, or warns when the start is later than the end.
        /// Display is disabled after a load or a rejected range, and either picker's ValueChanged
        /// enables it again, so it stays off until a date changes.
        /// </summary>
        private void btnDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                if (dtpStartDate.Value > dtpEndDate.Value)
                {
                    MessageBox.Show("Start date cannot be later than end date.  Correct the date range values and click the DISPLAY button.", "Invalid Date Range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnDisplay.Enabled = false;
                    return;
                }
                InitGrid(true);
                btnDisplay.Enabled = false;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// GetSuicideLVRecords reads StartDate, so a changed picker takes effect at the next
        /// Display.
        /// </summary>
        private void dtpStartDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                StartDate = dtpStartDate.Value;
                btnDisplay.Enabled = true;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// EndDate is read the same way, at the next Display.
        /// </summary>
        private void dtpEndDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                EndDate = dtpEndDate.Value;
                btnDisplay.Enabled = true;
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }
        /// <summary>
        /// Service lookup, code set loading and the first grid load all start here.
        /// </summary>
        private void ctlSUICIDE_FORM_Load(object sender, EventArgs e)
        {
            InitControl();
        }
        #endregion

        #region "ICSS_PatientEvents Members"

        /// <summary>
        /// Called through ICSS_PatientEvents. In patient-centric mode it reloads for the new
        /// patient; with no patient it hides New Form, clears any rows left in GRIDDATA and shows
        /// the no-patient text. Date-range mode keeps its list and only resets the mode text.
        /// </summary>
        public void Committed()
        {
            try
            {
                if (IsPatientCentric)
                {
                    InitGrid(true);
                    if ((gPatient == null) || (gPatient.Handle <= 0))
                    {
                        btnAdd.Enabled = false;
                        btnAdd.Visible = false;
                        if ((_dsGridData != null) && (_dsGridData.Tables.Count > 0) && (_dsGridData.Tables["GRIDDATA"].Rows.Count > 0))
                        {
                            _dsGridData.Tables["GRIDDATA"].Clear();
                        }
                        grdSuicide.Refresh();
                        lblMode.Text = "(No patient selected)";
                    }
                    else
                    {
                        btnAdd.Enabled = true;
                        btnAdd.Visible = true;
                        lblMode.Text = "";
                    }
                    SetEditButton();
                }
                else
                {
                    lblMode.Text = "(All entries by date)";
                }
            }
            catch (Exception exc)
            {
                Utility.ShowError(exc.Message, ModuleName);
                return;
            }
        }


        public string Pending(bool silent)
        {
            return null;
        }

        public void Canceled()
        {
        }

        /// <summary>
        /// Opens the help file set in the constructor for any help request on the control.
        /// </summary>
        private void ctlSUICIDE_FORM_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, base.HelpFile);
        }


        #endregion
    }
}
