/*
 * Modal lookup dialog that searches one of several reference tables through an RPC and hands back
 * the chosen record's ID and display text in the public fields m_sRecId and m_sName. A caller
 * invokes RunQuery with a table kind and search text. Init resets all query state and picks the
 * RPC, file number, screen, field list and column layout for that table. RunQuery then packs these
 * into one delimited parameter, calls VCInit.CallRPCList and passes the rows to LoadGrid. With
 * autoReturn set, a single-row result returns at once without showing the form; otherwise
 * ShowDialog opens it, and the result is false after ShowDialog only when Cancel was pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

using FENLEVEL.VC.Common;
using FENLEVEL.VC.ActiveForms;
using System.Windows.Forms.VisualStyles;

namespace QuasaVan
{
    public class frmLookup : Form
    {
        private const string MODULE_NAME = "frmLookup";
        /// <summary>
        /// Form heights: collapsed on the first Load and after an RPC error; extended after every
        /// query that passes the error check, even one with no rows.
        /// </summary>
        private const int HEIGHT_COLLAPSED = 250;
        private const int HEIGHT_EXTENDED = 450;

        /// <summary>
        /// rtUnknown has no case in Init, so it keeps every default, giving the title "Lookup "
        /// with no table name and the default column layout with an empty header.
        /// </summary>
        public enum rtRefTable
        {
            rtUnknown = -1,
            rtImmunization = 0,
            rtSkinTest = 1,
            rtLabTest = 2,
            rtMeasurement = 3,
            rtRadExam = 4,
            rtExam = 5,
            rtDrug = 6,
            rtProcedure = 7,
            rtClinic = 8,
            rtDiscipline = 9,
            rtHospLoc = 10,
            rtProvider = 11,
            rtICD = 12,
            rtICDLex = 13,
            rtLocation = 14,
            rtCPT = 15,
            rtCPTLex = 16,
            rtCPTCategory = 17,
            rtCPTModifier = 18,
            rtTransCode = 19,
            rtHealthFactor = 20,
            rtVendor = 21,
            rtEduTopic = 22,
            rtICDProcedure = 23,
            rtPatient = 24
        }

        /// <summary>
        /// Results the caller reads after RunQuery returns true: m_sRecId is column 0 of the chosen
        /// row and m_sName its display text. Init clears both at the start of each query.
        /// </summary>
        public string m_sName;
        public string m_sRecId;
        /// <summary>
        /// Last hovered cell for the immunization tooltip. Being static, it is shared by every
        /// frmLookup instance, and the tooltip text is replaced only when the hovered cell differs
        /// from it.
        /// </summary>
        public static int m_ir;
        public static int m_ic;


        private string m_sTableName;
        private rtRefTable m_eRefTable;
        private string m_sFileNum;
        private string m_sRpcCall;
        private string m_sParam;
        private string m_sDate;
        private string m_sDir;
        private int m_iMax;
        private string m_sXref;
        private string m_sScreen;
        private string m_sAll;
        private string m_sFlds;
        /// <summary>
        /// Grid layout: entries separated by MFunctions.U, each giving a header, a hidden flag, a
        /// result piece and an optional mixed-case flag; LoadGrid reads it.
        /// </summary>
        private string m_sColControl;
        private bool m_bCancelled;
        /// <summary>
        /// When false, a blank search sends no RPC and the Search button warns instead.
        /// </summary>
        private bool m_bLookupNull;

        private TextBox txtName;
        private Label lblSearch;
        private Button btnOK;
        private Button btnCancel;
        private DataGridView dgvData;
        private Button btnSearch;
        private ToolTip toolTip1;
        private DataGridViewTextBoxColumn ColName;
        private IContainer components = null;
        
        public frmLookup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shorthand overloads with no auto-return and screen "*", which leaves the table's own
        /// screen from Init in place.
        /// </summary>
        public bool RunQuery(rtRefTable refTable, string param)
        {
            bool autoReturn = false;
            string screen = "*";

            return RunQuery(refTable, param, autoReturn, screen);
        }

        public bool RunQuery(rtRefTable refTable, string param, bool autoReturn)
        {
            string screen = "*";
            return RunQuery(refTable, param, autoReturn, screen);
        }

        /// <summary>
        /// Runs Init, queries, and then either returns a single match or shows the dialog. When the
        /// form is already visible, or when an exception is caught, it returns true without opening
        /// anything.
        /// </summary>
        public bool RunQuery(rtRefTable refTable, string param, bool autoReturn, string screen)
        {
            ArrayList vData = new ArrayList();
            try {
                m_bCancelled = false;
                Init(refTable);

                // Upper-cases the text and removes every MFunctions.U character, so the search
                // text cannot add extra fields to the parameter packed below. A null param throws
                // here and ends in the catch, which shows the error and returns true.
                m_sParam = Xlate(param.ToUpper(), MFunctions.U);
                
                // The text box keeps the caller's original case, not the cleaned value.
                txtName.Text = param;

                if (m_sRpcCall == "")
                    return false;
                
                // strip off all but the first portion before - eg: <search value> - <returned value>
                if (m_sParam.IndexOf(" - ") > 0)
                    m_sParam = MFunctions.Piece(m_sParam, " - ");

                // Only a screen other than "*" replaces the one Init chose. btnSearch passes the
                // screen in effect before Init reset it, so an override survives repeated
                // searches.
                if(screen != "*")
                    m_sScreen = screen;

                // With blank text and m_bLookupNull false (Provider, Patient), no RPC is made and
                // the grid keeps its earlier rows.
                if (m_sParam != "" || m_bLookupNull)
                {                   
                    // Nine fields joined by MFunctions.U in this fixed order. For rtDrug and text
                    // "ASP": 50, ASP, empty date, empty direction, 2500, empty xref, empty screen,
                    // empty all, .01. Tables served by their own RPC send an empty file number.
                    m_sParam = m_sFileNum + MFunctions.U + m_sParam + MFunctions.U + m_sDate + MFunctions.U + m_sDir + MFunctions.U + m_iMax.ToString() + MFunctions.U + m_sXref + MFunctions.U + m_sScreen + MFunctions.U + m_sAll + MFunctions.U + m_sFlds;
                    VCInit.CallRPCList(m_sRpcCall, vData, m_sParam);

                    // When ModShared.ErrorCheck flags the first row, the grid is not refilled and
                    // OK is disabled. The result is true only if that first row is an empty
                    // string.
                    if (vData.Count > 0 && ModShared.ErrorCheck(vData[0].ToString(), "RunQuery"))
                    {
                        btnOK.Enabled = false;
                        Collapse();
                        return vData[0].ToString() == "";
                    }
                    btnOK.Enabled = true;
                    Expand();

                    LoadGrid(vData);
                }
                
                // Auto-return fires only when the grid holds exactly one row, and it takes its
                // values from row 0. For ICD tables the name is built as "code - description" from
                // columns 1 and 2. Other tables use column 2 alone.
                if (dgvData.RowCount == 1 && m_sRecId == "" && autoReturn)
                {
                    if (m_eRefTable == rtRefTable.rtICD || m_eRefTable == rtRefTable.rtICDLex)
                        m_sName = dgvData[1, 0].Value + " - " + dgvData[2, 0].Value;
                    else
                        m_sName = dgvData[2, 0].Value.ToString();

                    m_sRecId = dgvData[0,0].Value.ToString();
                    
                    return true;
                }
                // Without an auto-return, any ID must come from OK in the dialog, so the test
                // below depends only on whether the form is visible.
                m_sRecId = "";

                if (dgvData.RowCount > 1)
                {
                    dgvData.SelectAll();
                }

                // When called from btnSearch the form is already visible, so this falls through
                // and returns true while the user stays in the open dialog. ShowDialog returns
                // once the form is hidden or closed.
                if (m_sRecId == "" && !this.Visible)
                {
                    ShowDialog();
                    return !m_bCancelled;
                }
               
            } catch (System.Exception ex) {
                Utility.ShowError("frmLookup RunQuery " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Removes every character of FromStr from Value. For example, Xlate("A|B#C", "|#") gives
        /// "ABC".
        /// </summary>
        public string Xlate(string Value, string FromStr)
        {
            // Each character is removed in turn; an empty FromStr returns Value unchanged.
            for (int ndx = 0; ndx < FromStr.Length; ndx++)
                Value = Value.Replace(FromStr.Substring(ndx, 1), "");
            return Value;
        }

        private void Collapse()
        {
            this.Height = HEIGHT_COLLAPSED;
        }

        /// <summary>
        /// Focus goes to the grid only when the form is on screen; before ShowDialog,
        /// frmLookup_Activated chooses the focus instead.
        /// </summary>
        private void Expand()
        {
            this.Height = HEIGHT_EXTENDED;
            dgvData.Visible = true;
            if (this.Visible)
                dgvData.Focus();
        }

        /// <summary>
        /// Sets every query field to its default and then overrides some per table. It must run
        /// first in each RunQuery, because it also clears m_sRecId, which the auto-return test
        /// requires to be empty. The RPC is BGOUTL DICLKUP with a file number unless a case names
        /// another RPC.
        /// </summary>
        private void Init(rtRefTable RefTable)
        {
            m_eRefTable = RefTable;

            m_sTableName = "";
            m_sFileNum = "";
	        m_sRpcCall = "BGOUTL DICLKUP";
	        m_sScreen = "";
            m_sFlds = ".01";
            m_sXref = "";
            m_sAll = "";
            m_sDate = "";
            // Maximum row count, sent as the fifth field of the RPC parameter.
            m_iMax = 2500;
            m_sDir = "";
            m_sColControl = "";
            m_sName = "";
            m_sRecId = "";
            // Blank searches run by default; only Provider and Patient turn this off below.
            m_bLookupNull = true;
            m_bCancelled = false;
            
            switch (RefTable)
            {
                case rtRefTable.rtImmunization:
		            m_sTableName = "Immunization";
		            m_sFileNum = "9999999.14";
                    m_sScreen = ".07'=1";
                    m_sFlds = ".01;1.14";
                    // Column 1 is headed "Imm #", not "Code", so OK returns column 2 alone as the
                    // name. Column 3 (piece 4) supplies the hover tooltip.
                    m_sColControl = "ID:1:1^Imm #:1:0^Immunization:0:3^Brand Name:0:4^Long Name:1:5";
                    break;
	            case rtRefTable.rtSkinTest:
		            m_sTableName = "Skin Test";
		            m_sFileNum = "9999999.28";
		            m_sScreen = ".03'=1";
                    break;
                case rtRefTable.rtEduTopic:
                    m_sTableName = "Education Topic";
                    m_sFileNum = "9999999.09";
                    m_sScreen = ".03'=1";
                    break;
	            case rtRefTable.rtLabTest:
		            m_sTableName = "Lab Test";
		            m_sFileNum = "60";
                    break;
                case rtRefTable.rtMeasurement:
		            m_sTableName = "Measurement";
		            m_sFileNum = "9999999.07";
                    m_sFlds = ".01;.02";
                    m_sColControl = "ID:1:1^Code:1:3^Measurement:0:4";
                    break;
	            case rtRefTable.rtRadExam:
		            m_sTableName = "Radiology Exam";
		            m_sFileNum = "71";
                    break;
                case rtRefTable.rtExam:
                    m_sTableName = "Exam";
                    m_sFileNum = "9999999.15";
                    m_sScreen = ".04'=1";
                    break;
                case rtRefTable.rtDrug:
		            m_sTableName = "Drug";
		            m_sFileNum = "50";
		            break;
	            case rtRefTable.rtProcedure:
		            m_sTableName = "Diagnostic Procedure";
		            m_sFileNum = "9999999.68";
                    break;
                case rtRefTable.rtClinic:
		            m_sTableName = "Clinic";
		            m_sFileNum = "40.7";
                    m_sColControl = "ID:1:1^Code:1:4^Clinic:0:3:1";
                    break;
                case rtRefTable.rtDiscipline:
		            m_sTableName = "Discipline";
		            m_sFileNum = "7";
                    break;
                case rtRefTable.rtHospLoc:
		            m_sTableName = "Hospital Location";
		            m_sFileNum = "44";
		            m_sScreen = "I $$ACTHLOC(Y)";
                    m_sColControl = "ID:1:1^Code:1:2^Location:0:2";
                    break;
	            case rtRefTable.rtProvider:
		            m_sTableName = "Provider";
		            m_sFileNum = "200";
		            m_sScreen = "I $$ACTPRV(Y)";
		            m_sColControl = "ID:1:1^Code:1:0^Provider:0:3";
                    m_bLookupNull = false;
                    break;
                case rtRefTable.rtICD:
                    m_sTableName = "Diagnosis";
                    // ICD lookups use their own RPC and no file number; column 2 takes piece 1 of
                    // each row and mixed-cases it.
                    m_sRpcCall = "BGOICDLK ICDLKUP";
                    m_sColControl = "ID:1:2^Code:1:4^Diagnosis:0:1:1";
                    break;
                case rtRefTable.rtICDLex:
                    m_sTableName = "Diagnosis";
                    m_sRpcCall = "BGOUTL ICDLEX"; 
                    m_sColControl = "ID:1:2^Code:1:4^Diagnosis:0:1:1";
                    break;
                case rtRefTable.rtLocation:
                    m_sTableName = "Location";
                    m_sFileNum = "4";
                    m_sColControl = "ID:1:1^Code:1:0^Location:0:3";
                    break;
                case rtRefTable.rtCPT:
                    m_sTableName = "CPT";
                    m_sRpcCall = "BGOVCPT CPTLKUP";
                    break;
                case rtRefTable.rtCPTLex:
                    m_sTableName = "CPT";
                    m_sRpcCall = "BGOUTL LEXLKUP";
                    break;
                case rtRefTable.rtCPTCategory:
		            m_sTableName = "CPT Category";
		            m_sRpcCall = "BGOCPTPR OTHCATS";
                    break;
                case rtRefTable.rtCPTModifier:
		            m_sTableName = "CPT Modifier";
		            m_sFileNum = "9999999.88";
                    m_sFlds = ".01;.02";
                    m_sXref = "B~C";
                    // Code is visible here, so OK returns "code - modifier"; LoadGrid makes column
                    // 1 current for this table.
                    m_sColControl = "ID:1:1^Code:0:2^CPT Modifier:0:4";
                    break;
                case rtRefTable.rtTransCode:
		            m_sTableName = "Transaction Code";
		            m_sRpcCall = "BGOVTC CMLKUP";
                    m_sFlds = ".01;.07;.05;.06";
                    m_sColControl = "ID:1:1^Code:0:2^Transaction Description:0:3^CAN:0:4^Class:0:5";
                    break;
                case rtRefTable.rtHealthFactor:
		            m_sTableName = "Health Factor";
		            m_sFileNum = "9999999.64";
                    m_sFlds = ".01";
                    m_sScreen = ".13'=1&.1=F";
                    break;
                case rtRefTable.rtVendor:
                    m_sTableName = "Vendor";
                    m_sFileNum = "9999999.11";
                    break;
                case rtRefTable.rtICDProcedure:
                    m_sTableName = "ICD Procedure";
                    m_sFileNum = "80.1";
                    m_sFlds = ".01;10";
                    m_sScreen = "100'=1";
                    m_sColControl = "ID:1:1^Code:0:2^Procedure:0:4";
                    break;
                case rtRefTable.rtPatient:
                    m_sTableName = "Patient";
                    m_sFileNum = "2";
                    m_sFlds = ".01;.02;.03;.09";
                    m_bLookupNull = false;
                    break;
            }
            // Default layout: hidden ID from piece 1, hidden Code from piece 4, and the table name
            // as the only visible column, from piece 3. For rtDrug this gives
            // "ID:1:1^Code:1:4^Drug:0:3".
            if (m_sColControl == "")
                m_sColControl = "ID:1:1^Code:1:4^" + m_sTableName + ":0:3";

            this.Text = "Lookup " + m_sTableName;
        }

        /// <summary>
        /// Esc also reaches here, since the form's CancelButton is btnCancel. The flag makes
        /// RunQuery return false after ShowDialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_bCancelled = true;
            this.Hide();
        }

        /// <summary>
        /// Copies the current row to the result fields. In every layout Init builds, column 0 is
        /// the ID and column 2 the name. Column 1 is prefixed as "code - name" only when it is
        /// headed "Code" and shown; under the default layout Code is hidden, so a Drug row gives
        /// just its name.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try {
                if (dgvData.RowCount == 0)
                    return;

                m_sRecId = dgvData[0,dgvData.CurrentRow.Index].Value.ToString();
                
                if (dgvData.Columns[1].HeaderText == "Code" && dgvData.Columns[1].Width != 0 && dgvData.Columns[1].Visible)
                    m_sName = dgvData[1, dgvData.CurrentRow.Index].Value.ToString() + " - " + dgvData[2, dgvData.CurrentRow.Index].Value.ToString();
                else
                    m_sName = dgvData[2, dgvData.CurrentRow.Index].Value.ToString();

                m_bCancelled = false;
                this.Hide();

            } catch (System.Exception ex) {
                Utility.ShowError("frmLookup cmdSelect_Click " + ex.Message);
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try {
                // Blank text is refused only for tables with m_bLookupNull false; for the others,
                // a blank search still runs.
                if (txtName.Text == "" && !m_bLookupNull)
                {
                    Utility.ShowWarning("You must first enter some text to be searched.", "Nothing to Search");
                    return;
                }

                // The form is visible here, so RunQuery refills the grid without opening a second
                // dialog, and autoReturn false keeps the dialog open even for one match.
                RunQuery(m_eRefTable, txtName.Text, false, m_sScreen);
                if (m_sRecId != "")
                    this.Hide();
                else
                    if(!dgvData.Visible )
                        Utility.ShowInfo("Search found no matches.", "Find Record");
            } catch (System.Exception ex) {
                Utility.ShowError("frmLookup cmdSearch_Click " + ex.Message);
            }

        }

        private void fgResults_DoubleClick(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }

        private void fgResults_SelectionChanged(object sender, EventArgs e)
        {
            // Selecting in the grid makes Enter press OK; entering the text box switches Enter
            // back to Search.
            AcceptButton = btnOK;
        }

        private void fgResults_MouseMove(object sender, MouseEventArgs e)
        {
            int ic, ir;            
            
            // Only immunization rows get a tooltip, taken from column 3 of the hovered row; hits
            // outside a cell return early.
            if (m_eRefTable == rtRefTable.rtImmunization)
            {
                ir = dgvData.HitTest(e.X, e.Y).RowIndex;
                ic = dgvData.HitTest(e.X, e.Y).ColumnIndex;
                if (ir < 0 || ic < 0)
                    return;

                if (m_ic != ic || m_ir != ir)
                {
                    m_ir = ir;
                    m_ic = ic;
                    toolTip1.SetToolTip(dgvData, dgvData[3, m_ir].Value.ToString());
                }
            }
        }

        private void frmLookup_Activated(object sender, EventArgs e)
        {
            // With several rows the grid takes focus; otherwise the search box is focused with its
            // text selected for retyping.
            if (dgvData.RowCount > 1)
                dgvData.Focus();
            else
            {
                txtName.Focus();
                txtName.Select(0, 999);
            }
        }

        private void frmLookup_Load(object sender, EventArgs e)
        {
            // Load runs on the first show only, so later shows keep whatever height the last query
            // set.
            Collapse();
        }

        /// <summary>
        /// Rebuilds the columns from m_sColControl and adds one row per RPC result. Each entry is
        /// Header:hidden:piece with an optional fourth field. A hidden value of "0" shows the
        /// column, piece is the 1-based MFunctions.U piece of the result row (0 gives an empty
        /// cell), and a fourth field of "1" mixed-cases the cell. For "Clinic:0:3:1", the visible
        /// Clinic column shows each row's third piece in mixed case.
        /// </summary>
        private void LoadGrid(ArrayList v)
        {
            try {
                int ixCol, ixRow;
                string txt, sCell, sColumn;
                int numCols = MFunctions.PieceCount(m_sColControl, MFunctions.U);

                dgvData.Rows.Clear();
                dgvData.RowCount = 0;
                dgvData.ColumnCount = numCols;

                for (int col = 0; col < numCols; col++)
                {
                    sColumn = MFunctions.Piece(m_sColControl, MFunctions.U, col + 1);
                    dgvData.Columns[col].Visible = MFunctions.Piece(sColumn, ":", 2) == "0";
                    // .NET raises a width below MinimumWidth to it; Mono throws, so it is raised here.
                    dgvData.Columns[col].Width = Math.Max(dgvData.Columns[col].MinimumWidth, (col == 2 ? 460 : (dgvData.Columns[col].Visible ? 150 : 0)));
                    dgvData.Columns[col].HeaderText = MFunctions.Piece(sColumn, ":");
                }
                // Column 1 always exists, since every layout has at least three entries.
                dgvData.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                for (int ixret = 0; ixret < v.Count; ixret++)
                {
                    txt = v[ixret].ToString();
                    ixRow = dgvData.Rows.Add();

                    for (int col = 0; col < numCols; col++)
                    {
                        sColumn = MFunctions.Piece(m_sColControl, MFunctions.U, col + 1);
                        // A non-numeric piece field throws here; the catch then shows the error
                        // with the grid partly filled.
                        ixCol = Convert.ToInt16(MFunctions.Piece(sColumn, ":", 3));
                        sCell = ixCol == 0 ? "" : MFunctions.Piece(txt, MFunctions.U, ixCol);
                        if (MFunctions.Piece(sColumn, ":", 4) == "1")
                            sCell = Utility.MixedCase(sCell);
                        dgvData[col, ixRow].Value = sCell;
                    }
                }

                // A full-row grid cannot select a column, so the column's cell in the first row becomes current.
                if (dgvData.RowCount == 0)
                    return;
                // Column 2 is visible in every layout from Init. CPT Modifier starts on its
                // visible Code column instead.
                if (m_eRefTable != rtRefTable.rtCPTModifier)
                    dgvData.CurrentCell = dgvData[2, 0];
                else
                    dgvData.CurrentCell = dgvData[1, 0];
            } catch (System.Exception ex) {
                Utility.ShowError("frmLookupLoadGrid" + ex.Message);
            }
        }

        private void txtName_Enter(object sender, EventArgs e)
        {
            AcceptButton = btnSearch;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. OK and Cancel carry DialogResult values, so under ShowDialog a click
        /// ends the modal loop as well as running its handler. ControlBox is off, leaving no
        /// title-bar close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtName = new TextBox();
            this.lblSearch = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.dgvData = new DataGridView();
            this.btnSearch = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.ColName = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new Point(137, 23);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(146, 20);
            this.txtName.TabIndex = 6;
            this.txtName.Enter += new EventHandler(this.txtName_Enter);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new Point(63, 26);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new Size(71, 13);
            this.lblSearch.TabIndex = 1;
            this.lblSearch.Text = "Search Value";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(392, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(60, 27);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(392, 38);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(60, 27);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.AllowUserToResizeRows = false;
            this.dgvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new DataGridViewColumn[] {
                this.ColName});
            this.dgvData.Location = new Point(0, 71);
            this.dgvData.MultiSelect = false;
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersVisible = false;
            this.dgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.Size = new Size(464, 213);
            this.dgvData.TabIndex = 4;
            this.dgvData.MouseMove += new MouseEventHandler(this.fgResults_MouseMove);
            this.dgvData.DoubleClick += new EventHandler(this.fgResults_DoubleClick);
            this.dgvData.SelectionChanged += new EventHandler(this.fgResults_SelectionChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(287, 22);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(66, 24);
            this.btnSearch.TabIndex = 5;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // ColName
            // 
            this.ColName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColName.HeaderText = "Name";
            this.ColName.Name = "ColName";
            // 
            // frmLookup
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(464, 284);
            this.ControlBox = false;
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.txtName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = MODULE_NAME;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Lookup";
            this.Load += new EventHandler(this.frmLookup_Load);
            this.Activated += new EventHandler(this.frmLookup_Activated);
            ((ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
