using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.Layout;
using Infragistics.Win.Misc;

using GalvoZa.BMXNet;

namespace GalvoZa.SNOMEDCTSearch
{
    /// <summary>
    /// Dialog that looks up SNOMED CT concepts for an ICD 9 code on a given date. The caller sets
    /// SNOMEDCTRemoteSession and optionally SearchValue and the subset lists, shows the form, then
    /// reads ConceptID, DescriptionID and Description.
    /// </summary>
    public class ICD9ToSNOMEDCTLookup : Form
    {
        public BMXNet.RemoteSession _remoteSession = null;

        private string _strSearchValue;
        private string _strConceptID;
        private string _strDescriptionID;
        private string _strDescription;
        private ArrayList _strDefaultSubset;
        private ArrayList _strSelectedSubset;
        private System.Drawing.Size _sizeForm;

        private ArrayList alLocked;

        private UltraButton ubtnSelect;
        private UltraButton ubtnCancel;
        private UltraButton ubtnFindItem;
        private Label lblSearch;
        private TextBox txtSearch;
        private System.Windows.Forms.ToolTip ttTableSearch;
        private DataSet m_dsSNOMEDCTLookup = new DataSet();
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlSNOMEDResults;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugdSNOMEDResults;
        private Infragistics.Win.Misc.UltraExpandableGroupBox uegbSNOMEDFilters;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel uegbpSNOMEDFilters;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udteSearchDate;
        private System.Windows.Forms.ListBox lstSubset;
        private System.Windows.Forms.Label lblSubset;
        private System.Windows.Forms.Label label1;

        // Found grid background colors throughout the tables code much too busy,
        // consolidated them into 2 routines.
        #region Grid Background Color Common code

        #region ugd_Enter_Common
        /// <summary>
        /// Common code that deals with setting the color of the UltraGrid background colors to DkGray.
        /// Used to make it easier to see the current active grid when there are multiple grids used on the same form.
        /// </summary>
        /// <param name="sender">UltraGrid parameter used to switch background colors from active grid's header and caption.</param>
        public static void ugd_Enter_Common(UltraGrid ugd)
        {
            // Grids being disposed are skipped, because Enter and Leave can still fire while the
            // form is torn down.
            if (ugd != null && ugd.Disposing != true)
            {
                ugd.DisplayLayout.CaptionAppearance.BackColor = System.Drawing.SystemColors.ControlDark;
                ugd.DisplayLayout.Override.HeaderAppearance.BackColor = System.Drawing.SystemColors.ControlDark;
            }
        }
        #endregion  // Grid Background Color Common code ugd_Enter_Common

        #region ugd_Leave_Common
        /// <summary>
        /// Common code that deals with leaving the grid focus and then resetting the UltraGrid background
        /// colors back to their appropriate defaults.
        /// </summary>
        /// <param name="sender">The UltraGrid parameter that we lost focus on and where we are going to reset the background colors for the header and caption.</param>
        public static void ugd_Leave_Common(UltraGrid ugd)
        {
            if (ugd != null && ugd.Disposing != true)
            {
                ugd.DisplayLayout.CaptionAppearance.ResetBackColor();
                ugd.DisplayLayout.Override.HeaderAppearance.ResetBackColor();
            }
        }
        #endregion

        #endregion  // Grid Background Color Common code

        public ICD9ToSNOMEDCTLookup()
        {
            InitializeComponent();
        }

        #region Public Properties

        public System.Drawing.Size FormSize
        {
            get { return _sizeForm; }
            set { _sizeForm = value; }
        }

        /// <summary>
        /// This is input, used as the initial search text, and output: on selection it is
        /// overwritten with the text in the search box.
        /// </summary>
        public string SearchValue
        {
            get { return _strSearchValue; }
            set { _strSearchValue = value; }
        }

        public string DescriptionID
        {
            get { return _strDescriptionID; }
            set { _strDescriptionID = value; }
        }

        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        /// <summary>
        /// Set only when a row is returned. A cancelled dialog leaves whatever value the caller
        /// supplied.
        /// </summary>
        public string ConceptID
        {
            get { return _strConceptID; }
            set { _strConceptID = value; }
        }

        /// <summary>
        /// When not null, the server is asked for all subsets and the list shows only these codes.
        /// GetSubset empties this list.
        /// </summary>
        public ArrayList DefaultSubset
        {
            get { return _strDefaultSubset; }
            set { _strDefaultSubset = value; }
        }

        /// <summary>
        /// Entries are subset codes, optionally suffixed ":1" to lock them. GetSubset empties this
        /// list.
        /// </summary>
        public ArrayList SelectedSubset
        {
            get { return _strSelectedSubset; }
            set { _strSelectedSubset = value; }
        }

        public BMXNet.RemoteSession SNOMEDCTRemoteSession
        {
            get { return _remoteSession; }
            set { _remoteSession = value; }
        }

        #endregion

        #region Startup, executed after any initialization, procedures, variables and properites we want to execute


        #region Startup
        /// <summary>
        /// Startup, executed after any initialization, procedures, variables and properites we want to execute
        /// upon form startup.
        /// </summary>
        public void Startup()
        {
            // alLocked must exist before GetSubset fills it, and before any selection change
            // reaches lstSubset_SelectedIndexChanged, which reads alLocked.Count.
            alLocked = new ArrayList();
            // Set up dates so we have a default value.
            udteSearchDate.DateTime = DateTime.Today;

            if (SNOMEDCTRemoteSession != null)
            {
                GetSubset();
            }

            // Search with the data passed into the Search Text
            txtSearch.Text = this.SearchValue;
            Cursor.Current = Cursors.WaitCursor;
            // User did pass a search value
            if (this.SearchValue != string.Empty && this.SearchValue != null)
            {
                // The search runs synchronously on the UI thread while the wait cursor shows.
                Cursor.Current = Cursors.WaitCursor;
                //ugdSearchResults.Focus() will cause a 
                //system.componentmodel.inavlidasynchronousstateexception
                //because the grid is not complete loaded yet
                ubtnFindItem.Focus();
                ExecuteSearch(this.SearchValue);
                ubtnFindItem.Focus();
                Cursor.Current = Cursors.Default;
            }
            else
            {
                txtSearch.Select();
            }
            Cursor.Current = Cursors.Default;
        }

        #endregion


        #region GetSubset
        /// <summary>
        /// Creates a Table list of all RPC Subsets that are available for use in the filtering list.
        /// </summary>
        public void GetSubset()
        {
            // The list stays disabled if the subset call fails and returns early below. It is only
            // enabled once it has been filled.
            lstSubset.Enabled = false;
            if (this.SNOMEDCTRemoteSession != null)
            {
                String strPiece = string.Empty;

                // Piece Information
                //      1: Date Limiter (Past)
                //      2: Date Limiter (Future)
                //      3: User's Duz (Use the First value found in #200.01,20 for User's Default Duz)
                //      4: Do not use (At this point only want SubSets that are not used by CPRS package, v1.0)
                //      5: Do not use (At this point only want Subsets that are Upper Case, v1.0)
                //      6: Show Super and Master Subsets
                //      7: Limited Subset List by Domain (999.5 = VA domain) (2.0)
                //      8: Limited Subset List by is List or Mapping Subset (List) (2.0)
                if (DefaultSubset != null)
                {
                    // With no trailing piece the server returns every subset. DefaultSubset then
                    // narrows the list locally. The "1" below fills the fourth '|' piece, leaving
                    // the first three empty.
                    strPiece = @"BSTS GET SUBSET LIST^|||"; // to get all subsets
                }
                else
                {
                    strPiece = @"BSTS GET SUBSET LIST^|||1"; // shows only visible subsets
                }

                // Get all of the subsets back from the calling program
                DataTable dtSubsets;
                try
                {
                    dtSubsets = RPMSDataTable(strPiece, "Subset");
                }
                catch (Exception ex)
                {
                    // Only server-side RPC failures, whose message, or inner message, starts with
                    // "RPC Call Failed:", are shown to the user. Anything else propagates.
                    if (ex.Message != null && ex.Message.StartsWith("RPC Call Failed:"))
                    {
                        MessageBox.Show("A problem was encountered while trying to locate subsets." +
                                (char)10 + (char)10 + ex.Message, "ICD 9 To SNOMED Lookup - Error during lookup");
                        return;
                    }
                    else if (ex.InnerException != null && ex.InnerException.Message != null &&
                                ex.InnerException.Message.StartsWith("RPC Call Failed:"))
                    {
                        MessageBox.Show("A problem was encountered while trying to locate subsets." +
                                (char)10 + (char)10 + ex.InnerException.Message, "ICD 9 To SNOMED Lookup - Error during lookup");
                        return;
                    }
                    else
                        throw;
                }

                // dtSubsets.CaseSensitive, dpes not work at some point during thefilling of the datatable
                // so setting the datable to not be case sensitive, in order for the primary key can be set
                dtSubsets.CaseSensitive = false;
                // Setting SUBSET as the primary key lets Rows.Contains look up defaults without
                // regard to case. Duplicate SUBSET values in the server reply make this assignment
                // throw.
                DataColumn[] keys = new DataColumn[1];
                DataColumn _column;
                _column = dtSubsets.Columns["SUBSET"];
                keys[0] = _column;
                dtSubsets.PrimaryKey = keys;

                if (lstSubset.DataSource != null)
                    lstSubset.DataSource = null;

                // If there are any locked items, they need to be processed first.
                string strRowFilter = string.Empty;

                // DefaultSubset is drained: every entry is removed whether or not it matched. For
                // entries "A" and "B's", both found, the filter is "SUBSET = 'A' OR SUBSET =
                // 'B''s'". Doubling the quote keeps it a valid DataView literal.
                if (DefaultSubset != null && DefaultSubset.Count > 0)
                {
                    string strNewEntry = string.Empty;
                    do
                    {
                        strNewEntry = DefaultSubset[0] as String;
                        if (dtSubsets.Rows.Contains(strNewEntry))
                        {
                            // Format a string to be used only to filter the defaults.
                            if (strRowFilter != "")
                                strRowFilter = strRowFilter + @" OR SUBSET = '" + strNewEntry.Replace("'", "''") + @"'";
                            else
                                strRowFilter = "SUBSET = '" + strNewEntry.Replace("'", "''") + @"'";
                        }
                        DefaultSubset.RemoveAt(0);
                    } while (DefaultSubset.Count > 0);
                }

                lstSubset.DisplayMember = "DISPLAY_SUBSETS";
                lstSubset.ValueMember = "SUBSET";

                if (strRowFilter != "")
                {
                    dtSubsets.DefaultView.RowFilter = strRowFilter;
                }
                else
                {
                    // Don't show any if no Named Format is provided.
                    if (DefaultSubset != null)
                        dtSubsets.DefaultView.RowFilter = "SUBSET = ''";
                }

                // The handler is detached while the list is rebound and preselected, so the grid
                // filter is not rerun for every change. It is reattached at the end.
                lstSubset.SelectedIndexChanged -= new EventHandler(this.lstSubset_SelectedIndexChanged);
                lstSubset.DataSource = dtSubsets.DefaultView;
                // Binding a data source can leave the first item selected. Clearing here makes
                // sure only the preselections below end up selected.
                lstSubset.ClearSelected();

                if (SelectedSubset != null && SelectedSubset.Count > 0)
                {
                    do
                    {
                        String strSubsetCode;
                        strSubsetCode = SelectedSubset[0] as String;
                        // An entry of the form "CODE:1" is preselected and also locked. "CODE" or
                        // "CODE:0" is only preselected. Matching against the list ignores case,
                        // and SelectedSubset is drained like DefaultSubset.
                        if (strSubsetCode.Contains(":"))
                        {
                            String[] pieces = strSubsetCode.Split(':');
                            strSubsetCode = pieces[0];
                            if (pieces[1].ToString() == "1")
                                alLocked.Add(strSubsetCode);
                        }

                        String strDescription = string.Empty;

                        for (int i = 0; i < lstSubset.Items.Count; i++)
                        {
                            DataRowView drvMyRow = (DataRowView)lstSubset.Items[i];
                            strDescription = drvMyRow["SUBSET"].ToString();
                            if (strDescription.Length > 0)
                            {
                                if (strSubsetCode.ToUpper() == strDescription.ToUpper())
                                {
                                    lstSubset.SetSelected(i, true);
                                }
                            }
                        }
                        SelectedSubset.RemoveAt(0);
                    } while (SelectedSubset.Count > 0);
                }
                lstSubset.SelectedIndexChanged += new EventHandler(this.lstSubset_SelectedIndexChanged);
                lstSubset.Enabled = true;
            }
        }
        #endregion


        #region ExecuteSearch
        /// <summary>
        /// Executes the Search based on the value passed in
        /// </summary>
        /// <param name="strSearchText">Value to Search for</param>
        private void ExecuteSearch(string strSearchText)
        {
            // '^' separates the command name from its arguments in the string sent to the server.
            // Text containing one would shift the arguments.
            if (strSearchText.Contains("^"))
            {
                MessageBox.Show("The \"^\" character is not allowed in the search criteria, " +
                                "please remove this character and try again.",
                                "ICD 9 To SNOMED Lookup");
                txtSearch.Select();
                return;
            }

            // Select stays disabled until a search finishes with at least one top-level row. A
            // failed search leaves it disabled.
            ubtnSelect.Enabled = false;

            // Commonn to any SNOMED search for simple purposes
            // Piece 1 is the type of search intended, in this case an full content search.
            string strPiece = @"BSTS ICD9 TO SNOMED^" + txtSearch.Text + @"|";
            // Piece 2 is the date to use with query, in this case a date to check against.
            strPiece = strPiece + @"|" + this.udteSearchDate.DateTime.Date.ToShortDateString();

            // Grab the data and set the caption names to what the users will see.
            DataTable dt;
            // For search text 250.00 the command is "BSTS ICD9 TO SNOMED^250.00||" followed by the
            // short date. The date lands in the third '|' piece and the second is empty. The text
            // comes from txtSearch, not from strSearchText; Startup fills the box first, so both
            // agree.
            try
            {
                dt = RPMSDataTable(strPiece, "AllData");
                dt.Columns["PREF_TRM"].Caption = "SNOMED Concept";
                dt.Columns["RELATIONS"].Caption = "Relations";
                dt.Columns["ICD9"].Caption = "ICD 9";
                dt.AcceptChanges();
                // On a repeat search the old data is torn down in order. The relation goes first,
                // then constraints, then child rows, then parent rows, so no foreign-key rule
                // blocks clearing the parent table.
                if (ugdSNOMEDResults.DataSource != null)
                {
                    // Remove any relations that might already exist.
                    if (m_dsSNOMEDCTLookup.Relations.IndexOf("SNOMED") != -1)
                        m_dsSNOMEDCTLookup.Relations.Remove("SNOMED");
                    // Remove any datatables that might already exist.
                    if (m_dsSNOMEDCTLookup.Tables.IndexOf("AllData") != -1)
                    {
                        // Remove any constraints that might already exist.
                        m_dsSNOMEDCTLookup.Tables["AllData"].Constraints.Clear();
                        if (m_dsSNOMEDCTLookup.Tables.IndexOf("SNOMED") != -1)
                        {
                            // Remove any constraints on the child table.
                            m_dsSNOMEDCTLookup.Tables["SNOMED"].Constraints.Clear();
                            // Clear any child records before the parent records.
                            m_dsSNOMEDCTLookup.Tables["SNOMED"].Clear();
                        }
                        // Rebinding the emptied dataset makes the grid drop rows that point at the
                        // cleared tables before new rows are imported.
                        m_dsSNOMEDCTLookup.Tables["AllData"].Clear();

                        ugdSNOMEDResults.DataSource = m_dsSNOMEDCTLookup;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message != null && ex.Message.StartsWith("RPC Call Failed:"))
                {
                    MessageBox.Show("A problem was encountered while trying to locate a record for the given search text." +
                                    (char)10 + (char)10 + ex.Message, "ICD 9 To SNOMED Lookup - Error during lookup");
                    txtSearch.Select();
                    return;
                }
                else if (ex.InnerException != null && ex.InnerException.Message != null &&
                            ex.InnerException.Message.StartsWith("RPC Call Failed:"))
                {
                    MessageBox.Show("A problem was encountered while trying to locate a record for the given search text." +
                                    (char)10 + (char)10 + ex.InnerException.Message, "ICD 9 To SNOMED Lookup - Error during lookup");
                    txtSearch.Select();
                    return;
                }
                else
                    throw;
            }

            // We need to change the field delimiter to a another character that can be displayed.
            foreach (DataRow row in dt.Rows)
            {
                string strFixedValue = row["ICD9"].ToString();
                // In the top-level ICD9 column, codes are separated by 0x1C. Each becomes a line
                // feed, so "A<1C>B" displays as two lines in the multiline cell.
                row["ICD9"] = strFixedValue.Replace(((char)0x1C).ToString(), ((char)10).ToString());
            }

            // Rows are made Unchanged before import, because ImportRow keeps each row's state.
            dt.AcceptChanges();

            if (m_dsSNOMEDCTLookup.Tables.IndexOf("AllData") != -1)
            {
                // copy to dataset table
                foreach (DataRow row in dt.Rows)
                {
                    // Later searches import into the AllData table created by the first search.
                    // Only columns that exist in that first schema are carried across.
                    m_dsSNOMEDCTLookup.Tables["AllData"].ImportRow(row);
                }
            }
            else
            {
                m_dsSNOMEDCTLookup.Tables.Add(dt);
            }

            // Build the SNOMED Table and relationship.
            DataTable dtSNOMED = new DataTable();
            // The child table, the relation added below and the grid's child band all use the name
            // "SNOMED". The grid keys the child band by relation name, so every Bands["SNOMED"]
            // lookup depends on the relation keeping this name.
            dtSNOMED.TableName = "SNOMED";
            // Data Column definitions.
            dtSNOMED.Columns.Add("CONCID", typeof(string));
            dtSNOMED.Columns.Add("RETURNCONCID", typeof(string));
            dtSNOMED.Columns.Add("DESC_ID", typeof(string));
            dtSNOMED.Columns.Add("TERM", typeof(string));
            dtSNOMED.Columns.Add("RELATION", typeof(string));
            dtSNOMED.Columns.Add("ICD9", typeof(string));
            dtSNOMED.AcceptChanges();

            // Populate this in a seperate table, so we can create the relationship later.
            foreach (DataRow row in dt.Rows)
            {
                string strRelations = row["RELATIONS"].ToString();
                if (strRelations != "")
                {
                    // seperate the response values into an array
                    string[] strRelationsInfo = strRelations.Split(new char[] { (char)0x1C });

                    // Loop for the amount of parameters we have to produce.
                    foreach (string str1 in strRelationsInfo)
                    {
                        string[] strRelationInfo = str1.Split(new char[] { (char)0x1D });

                        DataRow newRow = dtSNOMED.NewRow();
                        newRow["CONCID"] = row["CONCID"].ToString();
                        newRow["RETURNCONCID"] = strRelationInfo[1].ToString();
                        newRow["DESC_ID"] = strRelationInfo[2].ToString();
                        newRow["TERM"] = strRelationInfo[3].ToString();
                        newRow["ICD9"] = strRelationInfo[4].ToString();

                        string strRowValue = newRow["ICD9"].ToString();
                        // Inside a relation entry the ICD 9 list is separated by char 26 rather
                        // than 0x1C, because 0x1C already separates the entries. It becomes a line
                        // feed so the multiline cell shows one code per line.
                        newRow["ICD9"] = strRowValue.Replace(((char)26).ToString(), ((char)10).ToString());

                        if (strRelationInfo[0].ToUpper().ToString() == "P")
                        {
                            newRow["RELATION"] = "Parent (IsA)";
                        }
                        else if (strRelationInfo[0].ToUpper().ToString() == "C")
                        {
                            newRow["RELATION"] = "Child";
                        }
                        else
                        {
                            newRow["RELATION"] = strRelationInfo[0].ToString();
                        }

                        dtSNOMED.Rows.Add(newRow);
                        dtSNOMED.AcceptChanges();
                    }
                }
            }

            dtSNOMED.Columns["TERM"].Caption = "Description";
            dtSNOMED.Columns["RELATION"].Caption = "Relationship";
            dtSNOMED.Columns["ICD9"].Caption = "ICD 9";
            dtSNOMED.AcceptChanges();

            // If dtSNOMED already exists, remove the entries and repopulate it.
            if (m_dsSNOMEDCTLookup.Tables.IndexOf("SNOMED") != -1)
            {
                m_dsSNOMEDCTLookup.Tables["SNOMED"].Constraints.Clear();
                m_dsSNOMEDCTLookup.Tables["SNOMED"].Clear();
                // copy to dataset table
                foreach (DataRow row in dtSNOMED.Rows)
                {
                    m_dsSNOMEDCTLookup.Tables["SNOMED"].ImportRow(row);
                }
            }
            else
            {
                // The relation below is created with createConstraints false. A child row whose
                // CONCID matches no AllData row does not throw; it is simply bound to no parent.
                m_dsSNOMEDCTLookup.Tables.Add(dtSNOMED);
            }

            // Create the relation so we can make it apparent that there are multi-levels in the grid.
            m_dsSNOMEDCTLookup.Relations.Add("SNOMED", m_dsSNOMEDCTLookup.Tables["AllData"].Columns["CONCID"],
                                                        m_dsSNOMEDCTLookup.Tables["SNOMED"].Columns["CONCID"], false);

            // Lastly update the grid with the information
            ugdSNOMEDResults.DataSource = m_dsSNOMEDCTLookup;

            // Make the headers visible now that we have data.
            ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].ColHeadersVisible = true;
            // Sort the SNOMED set to sort by default on Relationship at start up
            ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns["RELATION"].SortIndicator = SortIndicator.Descending;
            // RELATION descending puts "Parent (IsA)" before "Child" (P sorts after C), and rows
            // with the same relationship are ordered by term.
            ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns["TERM"].SortIndicator = SortIndicator.Ascending;

            ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["PREF_TRM"].ColSpan = 2;

            // Set the grid to expand and fit and resize the rows
            ugdSNOMEDResults.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            ugdSNOMEDResults.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, true);

            // Hide all columns that have no need to be visible
            foreach (UltraGridColumn c in ugdSNOMEDResults.Rows.Band.Columns)
            {
                // Rows.Band is the root AllData band, so only its columns are hidden. PREF_TRM and
                // ICD9 are then shown again. In the SNOMED band, TERM, RELATION and ICD9 stay
                // visible.
                c.Hidden = true;
            }

            if (ugdSNOMEDResults.DisplayLayout.Bands.Exists("AllData"))
            {
                if (ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns.Exists("PREF_TRM"))
                {
                    ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["PREF_TRM"].Hidden = false;
                }
                // Display ICD 9 column for use and set the minimum width to allow the data to be read
                if (ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns.Exists("ICD9"))
                {
                    ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["ICD9"].Hidden = false;
                    ugdSNOMEDResults.DisplayLayout.Bands["AllData"].Columns["ICD9"].MinWidth = 75;
                }
            }

            if (ugdSNOMEDResults.DisplayLayout.Bands.Exists("SNOMED"))
            {
                // Hide the CONCPID RETURNCONCID and DESC_ID column which shouldn't be visible by default
                if (ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns.Exists("CONCID"))
                {
                    ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns["CONCID"].Hidden = true;
                }
                if (ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns.Exists("RETURNCONCID"))
                {
                    ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns["RETURNCONCID"].Hidden = true;
                }
                if (ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns.Exists("DESC_ID"))
                {
                    ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns["DESC_ID"].Hidden = true;
                }
                // Display ICD 9 column for use and set the minimum width to allow the data to be read
                ugdSNOMEDResults.DisplayLayout.Bands["SNOMED"].Columns["ICD9"].MinWidth = 75;
            }

            // The subset filter is applied again after every search, because rebinding shows all
            // rows.
            if (ugdSNOMEDResults.Rows.Count > 0)
            {
                ExecuteSubsetFilter();
                ubtnSelect.Enabled = true;
            }
        }
        #endregion


        #region ExecuteSubsetFilter
        /// <summary>
        /// Executes the subset filtering.
        /// </summary>
        private void ExecuteSubsetFilter()
        {
            // If a subset has been filtered, make sure to hide any rows that
            // do not contain that Subset
            if (lstSubset.SelectedItems.Count > 0 && ugdSNOMEDResults.Rows.Count > 0)
            {
                // First hide all rows
                foreach (UltraGridRow row in ugdSNOMEDResults.Rows)
                {
                    row.Hidden = true;
                }
                // Next go through the first set of rows
                foreach (UltraGridRow rw in ugdSNOMEDResults.Rows)
                {
                    // SUBSETS holds 0x1C-separated subset codes. A row is shown if any of its
                    // codes exactly matches any selected subset (case-sensitive). For example,
                    // codes "X<1C>Y" with "Y" selected is shown. Only top-level rows are tested;
                    // child rows follow their parent.
                    string[] values = UGCToStr(rw, "SUBSETS").Split(new char[] { (char)0x1C });

                    // We compare each available subset for a matched row with
                    // the subsets value and continue until all subsets are matched.
                    foreach (String strSubset in values)
                    {
                        if (strSubset != "")
                        {
                            foreach (DataRowView row in lstSubset.SelectedItems)
                            {
                                if (strSubset == row["SUBSET"].ToString())
                                {
                                    rw.Hidden = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no subset selected, or no rows, every row is shown again.
                foreach (UltraGridRow row in ugdSNOMEDResults.Rows)
                {
                    row.Hidden = false;
                }
            }
            ugdSNOMEDResults.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            // Widths are recomputed from visible rows only, so they have to be refreshed whenever
            // the filter hides or shows rows.
            ugdSNOMEDResults.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, true);
        }
        #endregion


        #region ReturnSelectedSNOMED
        /// <summary>
        /// Depending on what is selected (in the Master or Detail records), set the return values appropriately
        /// and close the form.
        /// </summary>
        private void ReturnSelectedSNOMED()
        {
            // Only do something if there is a selected row.
            if (ugdSNOMEDResults.Selected.Rows.Count == 1)
            {
                UltraGridRow row = ugdSNOMEDResults.Selected.Rows[0];

                // Only child-band rows have RETURNCONCID. Its presence is how a relation row is
                // told apart from a top-level concept, and it decides which ID and term columns
                // are returned.
                if (row.Band.Columns.Exists("RETURNCONCID"))
                {
                    this.ConceptID = UGCToStr(row, "RETURNCONCID");
                    this.DescriptionID = UGCToStr(row, "DESC_ID");
                    this.Description = UGCToStr(row, "TERM");
                    this.SearchValue = txtSearch.Text;
                }
                else
                {
                    // A top-level row returns CONCID and PREF_TRM. DESC_ID is read from the
                    // AllData band too; if that band has no such column, UGCToStr shows a message
                    // and DescriptionID becomes empty.
                    this.ConceptID = UGCToStr(row, "CONCID");
                    this.DescriptionID = UGCToStr(row, "DESC_ID");
                    this.Description = UGCToStr(row, "PREF_TRM");
                    this.SearchValue = txtSearch.Text;
                }

                ubtnSelect.Focus();
                // Output properties are set before Close. If Tag is "Locked", the close is
                // cancelled but the values stay set.
                Close();
            }
        }
        #endregion


        #region UGCToStr
        /// <summary>
        /// This function takes an UltraGridRow (specified) and returns the object value of the specified cell
        /// (the cell name).
        /// </summary>
        /// <param name="row">Row that the cell information is wanted from</param>
        /// <param name="strColumnName">Name of desired column</param>
        /// <returns>Object Value of Cell</returns>
        public static string UGCToStr(UltraGridRow row, string strColumnName)
        {
            try
            {
                Object value;

                // We want to verify that the column exists and that it allows for parent rows
                // (so we do not use Rows.Band.Columns) but specific rows bands
                if (row.Band.Columns.Exists(strColumnName))
                {
                    value = row.GetCellValue(row.Band.Columns[strColumnName]);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Invalid Column Name Referenced: " + strColumnName);
                    return string.Empty;
                }
                // A null cell value makes GetType throw. The catch below turns that, and any other
                // failure, into an empty string. DBNull also gives an empty string.
                if (value.GetType().Equals(typeof(DBNull)))
                {
                    return string.Empty;
                }
                string strValue = value.ToString();
                if (strValue == null)
                {
                    return string.Empty;
                }
                else
                {
                    return strValue;
                }

            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion


        #region RPMSDataTable
        /// <summary>
        /// Creates a Table containing what ever results were retrieved in the Build method
        /// </summary>
        public System.Data.DataTable RPMSDataTable(String strSQL, String strTableName)
        {
            System.Data.DataTable dtTemp = null;
            // Loops until the server returns a table. A broken connection
            // (InvalidOperationException, IOException, or a message naming
            // BMXNetLib.ReceiveString) shows an error box, and OK ends the process with exit code
            // 1. Any other exception reaches the caller.
            do
            {
                try
                {
                    DateTime dtStartTime = DateTime.Now;
                    dtTemp = SNOMEDCTRemoteSession.TableFromCommand(strSQL);
                    dtTemp.TableName = strTableName;
                }
                catch (System.InvalidOperationException e)
                {
                    System.Type ExceptionType;
                    ExceptionType = e.GetType();
                    if (MessageBox.Show("It appears that the network connection to the server has been broken.", "ICD 9 To SNOMED Lookup network connection to server broken",
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.OK)
                    {
                        // Environment.Exit ends the whole host process, not just this dialog, and
                        // skips the caller's normal shutdown code.
                        System.Environment.Exit(1);
                    }
                    dtTemp = this.RPMSDataTable(strSQL, strTableName);
                }
                catch (System.IO.IOException e)
                {
                    System.Type ExceptionType;
                    ExceptionType = e.GetType();
                    if (MessageBox.Show("It appears that the network connection to the server has been broken.", "ICD 9 To SNOMED Lookup network connection to server broken",
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.OK)
                    {
                        System.Environment.Exit(1);
                    }
                    dtTemp = this.RPMSDataTable(strSQL, strTableName);
                }
                catch (Exception ex)
                {
                    // Treated as a broken connection only when the outer message is null or names
                    // BMXNetLib.ReceiveString, and the inner message, if there is one, also names
                    // it. Otherwise the exception is rethrown unchanged, so callers can still
                    // match on "RPC Call Failed:".
                    if (ex.Message != null && !ex.Message.Contains("BMXNetLib.ReceiveString"))
                    {
                        throw;
                    }
                    if (ex.InnerException != null && ex.InnerException.Message != null && !ex.InnerException.Message.Contains("BMXNetLib.ReceiveString"))
                    {
                        throw;
                    }
                    if (MessageBox.Show("It appears that the network connection to the server has been broken.", "ICD 9 To SNOMED Lookup network connection to server broken",
                                             System.Windows.Forms.MessageBoxButtons.OK,
                                             System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.OK)
                    {
                        System.Environment.Exit(1);
                    }
                    dtTemp = null;
                }
            } while (dtTemp == null);
            return dtTemp;
        }
        #endregion


        #region ubtnSelect_Click
        /// <summary>
        /// Event Handler that selects a row and closes the form by calling ReturnSelectedSNOMED
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ubtnSelect_Click(object sender, EventArgs e)
        {
            if (ugdSNOMEDResults.Selected.Rows.Count == 1)
            {
                ReturnSelectedSNOMED();
            }
            else if (ugdSNOMEDResults.Selected.Rows.Count == 0)
            {
                MessageBox.Show(this, "Please select a SNOMED to return.", "ICD 9 To SNOMED Lookup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(this, "Please select only 1 SNOMED to return.", "ICD 9 To SNOMED Lookup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion


        #region ugdSNOMEDResults_Enter
        /// <summary>
        /// Event Handler that calls code to do a common task which sets the grid active color for the header.
        /// Done only when we click on the results grid, so we can see where we are at on the display.
        /// </summary>
        /// <param name="sender">The UltraGrid Search Results.</param>
        /// <param name="e"></param>
        private void ugd_Enter(object sender, EventArgs e)
        {
            if (sender != null)
            {
                ugd_Enter_Common((UltraGrid)sender);
            }
        }
        #endregion


        #region ugdSNOMEDResults_Leave
        /// <summary>
        ///  Event Handler that calls code to do a common task which resets the grid header color back to the
        ///  default color. Done only when we leave the focus on the results grid to help on seeing what
        ///  grid is active.
        /// </summary>
        /// <param name="sender">The UltraGrid Search Results.</param>
        /// <param name="e"></param>
        private void ugd_Leave(object sender, EventArgs e)
        {
            // Common code executed when we loose focus on grid.
            if (sender != null && !this.Disposing)
            {
                ugd_Leave_Common((UltraGrid)sender);
            }
        }
        #endregion

        #region ugdSNOMEDResults_KeyPress
        /// <summary>
        /// Event Handler that returns the selected SNOMED when Enter is pressed in the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ugdSNOMEDResults_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter returns the selection only while the grid itself has focus and exactly one row
            // is selected. Otherwise the key is left unhandled.
            if ((e.KeyChar == '\r') && (!txtSearch.Focused))
            {
                e.Handled = false;
                if (ugdSNOMEDResults.Focused)
                {
                    // Only do something if there is a selected row.
                    if (ugdSNOMEDResults.Selected.Rows.Count == 1)
                    {
                        ReturnSelectedSNOMED();
                        e.Handled = true;
                        return;
                    }
                    else if (ugdSNOMEDResults.Selected.Rows.Count == 0)
                    {
                        MessageBox.Show(this, "Please select a SNOMED to return.", "ICD 9 To SNOMED Lookup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(this, "Please select only 1 SNOMED to return.", "ICD 9 To SNOMED Lookup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        #endregion

        #region ugdSNOMEDResults_BeforeCellActivate
        /// <summary>
        /// Event Handler that cancels the cell activation and simply allows for the row to be selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ugdSNOMEDResults_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            // Set Cancel to true to stop activating the cell.
            e.Cancel = true;
            // Cell activation is cancelled and the row is selected instead. Clearing first keeps
            // the selection to one row, which is what Select and Enter require.
            ugdSNOMEDResults.Selected.Rows.Clear();
            // Mark the row as selected. Use the Row rather than the cell, because selecting
            // the Row provides more highlighted area.
            e.Cell.Row.Selected = true;
            // Set the pivot item (to prevent unwanted behaviour during extended selection).
            (ugdSNOMEDResults as ISelectionManager).SetPivotItem(e.Cell.Row, false);

        }
        #endregion

        #region txtSearch_KeyPress
        /// <summary>
        /// Event Handler that only allows for an ICD 9 search term to be entered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Does not allow to enter "^" as it is a search delimiter
            if (e.KeyChar == '^')
                e.Handled = true;
            if (e.KeyChar == '\r')
                ubtnFindItem.PerformClick();
        }
        #endregion

        #region ubtnFindItem_Click
        /// <summary>
        /// Event Handler that start the search when the Find button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ubtnFindItem_Click(object sender, EventArgs e)
        {
            if (txtSearch.Text != "")
            {
                Cursor.Current = Cursors.WaitCursor;
                ExecuteSearch(txtSearch.Text);
                Cursor.Current = Cursors.Default;
            }
            else
            {
                MessageBox.Show(this, "Please enter search text, before clicking the Find button.");
            }
        }
        #endregion


        #region ubtnCancel_Click
        /// <summary>
        /// Event Handler to close the form when Cancel is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ubtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion


        #region ugdSNOMEDResults_DoubleClickRow
        /// <summary>
        /// Event Handler that calls the Select when a row is double clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ugdSNOMEDResults_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            this.ReturnSelectedSNOMED();
        }
        #endregion


        #region txtSearch_Enter
        /// <summary>
        /// Event Handler that selects the text in txtSearch box when entering the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_Enter(object sender, EventArgs e)
        {
            txtSearch.Select();
        }
        #endregion


        #region DTableLookup_Load
        /// <summary>
        /// Event Handler to call the Start up method upon loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ICD9ToSNOMEDCTLookup_Load(object sender, EventArgs e)
        {
            // If a form size was passed in override defaults
            if (this.FormSize.Width == 0 && this.FormSize.Height == 0)
            {
                // No action needed since size already defaulted in designer
            }
            else
            {
                // Only a size of exactly (0, 0) keeps the designer size. A size with just one zero
                // side is still applied.
                this.Size = this.FormSize;
            }
            this.Startup();
        }
        #endregion


        #region DTableLookup_FormClosing
        /// <summary>
        /// Event Handler to prevent the form from closing via the "X" on title bars if the Tag is "locked"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DTableLookup_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If we are locked for closing, reset value to empty and cancel the close event
            if (this.Tag != null && this.Tag.ToString() == "Locked")
            {
                // A "Locked" Tag blocks exactly one close attempt. The Tag is cleared, so the next
                // close succeeds.
                this.Tag = "";
                e.Cancel = true;
            }
        }
        #endregion

        #region Expanding/Collapse Expandable Groupbox events

        private void uegbSNOMEDFilters_ExpandedStateChanged(object sender, EventArgs e)
        {
            UltraExpandableGroupBox gb = (UltraExpandableGroupBox)sender;

            if (gb.Expanded)
            {
                gb.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.Default;
                gb.VerticalTextOrientation = Infragistics.Win.Misc.GroupBoxVerticalTextOrientation.Default;
                gb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            }
            else
            {
                gb.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.RightOnBorder;
                gb.VerticalTextOrientation = Infragistics.Win.Misc.GroupBoxVerticalTextOrientation.VerticalFacingInwards;
                gb.Font = new Font("Microsoft Sans Serif", 10.25F, FontStyle.Bold);
            }
        }

        #endregion

        #region lstSubset events

        private void lstSubset_SelectedIndexChanged(object sender, EventArgs e)
        {
            lstSubset.SuspendLayout();

            // Keeps the top selected items that are locked in the list box.
            if (alLocked.Count > 0)
            {
                for (int a = 0; a < alLocked.Count; a++)
                {
                    String strDescription = string.Empty;

                    for (int i = 0; i < lstSubset.Items.Count; i++)
                    {
                        DataRowView drvMyRow = (DataRowView)lstSubset.Items[i];
                        strDescription = drvMyRow["SUBSET"].ToString();
                        if (strDescription.Length > 0)
                        {
                            if (alLocked[a].ToString().ToUpper() == strDescription.ToUpper())
                            {
                                lstSubset.SelectedIndexChanged -= new EventHandler(this.lstSubset_SelectedIndexChanged);
                                lstSubset.SetSelected(i, true);
                                lstSubset.SelectedIndexChanged += new EventHandler(this.lstSubset_SelectedIndexChanged);
                            }
                        }
                    }

                }
            }
            lstSubset.ResumeLayout();
            // The filter runs after the locked items are restored, so it always includes them.
            this.ExecuteSubsetFilter();
        }
        #endregion

        #region Results panel do resize event
        private void pnlSNOMEDResults_Resize(object sender, EventArgs e)
        {
            // Set the grid to expand and fit and resize the rows
            ugdSNOMEDResults.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            // Widths are refit whenever the panel changes size, for example when the subset group
            // box collapses.
            ugdSNOMEDResults.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, true);
        }
        #endregion

        #endregion

        #region Windows Generated Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LOINC CODE", 0);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            this.ubtnSelect = new Infragistics.Win.Misc.UltraButton();
            this.ubtnCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubtnFindItem = new Infragistics.Win.Misc.UltraButton();
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.ttTableSearch = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSNOMEDResults = new System.Windows.Forms.Panel();
            this.ugdSNOMEDResults = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.uegbSNOMEDFilters = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.uegbpSNOMEDFilters = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.lstSubset = new System.Windows.Forms.ListBox();
            this.lblSubset = new System.Windows.Forms.Label();
            this.udteSearchDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlSNOMEDResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugdSNOMEDResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uegbSNOMEDFilters)).BeginInit();
            this.uegbSNOMEDFilters.SuspendLayout();
            this.uegbpSNOMEDFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udteSearchDate)).BeginInit();
            this.SuspendLayout();
            // 
            // ubtnSelect
            // 
            this.ubtnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubtnSelect.Enabled = false;
            this.ubtnSelect.Location = new System.Drawing.Point(614, 535);
            this.ubtnSelect.Name = "ubtnSelect";
            this.ubtnSelect.Size = new System.Drawing.Size(75, 23);
            this.ubtnSelect.TabIndex = 59;
            this.ubtnSelect.Text = "Select";
            this.ubtnSelect.Click += new System.EventHandler(this.ubtnSelect_Click);
            // 
            // ubtnCancel
            // 
            this.ubtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubtnCancel.Location = new System.Drawing.Point(695, 535);
            this.ubtnCancel.Name = "ubtnCancel";
            this.ubtnCancel.Size = new System.Drawing.Size(75, 23);
            this.ubtnCancel.TabIndex = 60;
            this.ubtnCancel.Text = "Cancel";
            this.ubtnCancel.Click += new System.EventHandler(this.ubtnCancel_Click);
            // 
            // ubtnFindItem
            // 
            this.ubtnFindItem.Location = new System.Drawing.Point(711, 27);
            this.ubtnFindItem.Name = "ubtnFindItem";
            this.ubtnFindItem.Size = new System.Drawing.Size(64, 24);
            this.ubtnFindItem.TabIndex = 1;
            this.ubtnFindItem.Text = "Find...";
            this.ubtnFindItem.Click += new System.EventHandler(this.ubtnFindItem_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.Location = new System.Drawing.Point(19, 32);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(68, 16);
            this.lblSearch.TabIndex = 47;
            this.lblSearch.Text = "ICD 9 value:";
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(103, 29);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(602, 20);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.Enter += new System.EventHandler(this.txtSearch_Enter);
            this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearch_KeyPress);
            // 
            // pnlSNOMEDResults
            // 
            this.pnlSNOMEDResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSNOMEDResults.Controls.Add(this.ugdSNOMEDResults);
            this.pnlSNOMEDResults.Controls.Add(this.uegbSNOMEDFilters);
            this.pnlSNOMEDResults.Location = new System.Drawing.Point(13, 57);
            this.pnlSNOMEDResults.Name = "pnlSNOMEDResults";
            this.pnlSNOMEDResults.Size = new System.Drawing.Size(762, 459);
            this.pnlSNOMEDResults.TabIndex = 64;
            this.pnlSNOMEDResults.Resize += new System.EventHandler(this.pnlSNOMEDResults_Resize);
            // 
            // ugdSNOMEDResults
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugdSNOMEDResults.DisplayLayout.Appearance = appearance1;
            ultraGridColumn4.Header.Caption = "LOINC Code";
            ultraGridColumn4.Header.VisiblePosition = 0;
            ultraGridColumn4.Hidden = true;
            ultraGridColumn4.Width = 100;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn4});
            this.ugdSNOMEDResults.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugdSNOMEDResults.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugdSNOMEDResults.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugdSNOMEDResults.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugdSNOMEDResults.DisplayLayout.MaxColScrollRegions = 1;
            this.ugdSNOMEDResults.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugdSNOMEDResults.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            this.ugdSNOMEDResults.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugdSNOMEDResults.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugdSNOMEDResults.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ugdSNOMEDResults.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugdSNOMEDResults.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            this.ugdSNOMEDResults.DisplayLayout.Override.CardAreaAppearance = appearance6;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            appearance7.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellAppearance = appearance7;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            this.ugdSNOMEDResults.DisplayLayout.Override.CellPadding = 0;
            appearance8.BackColor = System.Drawing.SystemColors.Control;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this.ugdSNOMEDResults.DisplayLayout.Override.GroupByRowAppearance = appearance8;
            appearance9.TextHAlignAsString = "Left";
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugdSNOMEDResults.DisplayLayout.Override.HeaderAppearance = appearance9;
            this.ugdSNOMEDResults.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugdSNOMEDResults.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowAlternateAppearance = appearance10;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ugdSNOMEDResults.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            appearance12.BackColor = System.Drawing.SystemColors.Highlight;
            appearance12.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugdSNOMEDResults.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugdSNOMEDResults.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
            this.ugdSNOMEDResults.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugdSNOMEDResults.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugdSNOMEDResults.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.ugdSNOMEDResults.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugdSNOMEDResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugdSNOMEDResults.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ugdSNOMEDResults.Location = new System.Drawing.Point(237, 0);
            this.ugdSNOMEDResults.Name = "ugdSNOMEDResults";
            this.ugdSNOMEDResults.Size = new System.Drawing.Size(525, 459);
            this.ugdSNOMEDResults.TabIndex = 93;
            this.ugdSNOMEDResults.Text = "ultraGrid1";
            this.ugdSNOMEDResults.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ugdSNOMEDResults_BeforeCellActivate);
            this.ugdSNOMEDResults.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.ugdSNOMEDResults_DoubleClickRow);
            this.ugdSNOMEDResults.Enter += new System.EventHandler(this.ugd_Enter);
            this.ugdSNOMEDResults.Leave += new System.EventHandler(this.ugd_Leave);
            this.ugdSNOMEDResults.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ugdSNOMEDResults_KeyPress);
            // 
            // uegbSNOMEDFilters
            // 
            this.uegbSNOMEDFilters.Controls.Add(this.uegbpSNOMEDFilters);
            this.uegbSNOMEDFilters.Dock = System.Windows.Forms.DockStyle.Left;
            this.uegbSNOMEDFilters.ExpandedSize = new System.Drawing.Size(237, 459);
            this.uegbSNOMEDFilters.Location = new System.Drawing.Point(0, 0);
            this.uegbSNOMEDFilters.Name = "uegbSNOMEDFilters";
            this.uegbSNOMEDFilters.Size = new System.Drawing.Size(237, 459);
            this.uegbSNOMEDFilters.TabIndex = 92;
            this.uegbSNOMEDFilters.Text = "Subset";
            this.uegbSNOMEDFilters.ExpandedStateChanged += new System.EventHandler(this.uegbSNOMEDFilters_ExpandedStateChanged);
            // 
            // uegbpSNOMEDFilters
            // 
            this.uegbpSNOMEDFilters.AutoScroll = true;
            this.uegbpSNOMEDFilters.Controls.Add(this.lstSubset);
            this.uegbpSNOMEDFilters.Controls.Add(this.lblSubset);
            this.uegbpSNOMEDFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uegbpSNOMEDFilters.Location = new System.Drawing.Point(3, 19);
            this.uegbpSNOMEDFilters.Name = "uegbpSNOMEDFilters";
            this.uegbpSNOMEDFilters.Size = new System.Drawing.Size(231, 437);
            this.uegbpSNOMEDFilters.TabIndex = 0;
            // 
            // lstSubset
            // 
            this.lstSubset.Enabled = false;
            this.lstSubset.FormattingEnabled = true;
            this.lstSubset.Location = new System.Drawing.Point(6, 28);
            this.lstSubset.Name = "lstSubset";
            this.lstSubset.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstSubset.Size = new System.Drawing.Size(219, 121);
            this.lstSubset.TabIndex = 131;
            this.lstSubset.SelectedIndexChanged += new System.EventHandler(this.lstSubset_SelectedIndexChanged);
            // 
            // lblSubset
            // 
            this.lblSubset.AutoSize = true;
            this.lblSubset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubset.Location = new System.Drawing.Point(3, 9);
            this.lblSubset.Name = "lblSubset";
            this.lblSubset.Size = new System.Drawing.Size(50, 13);
            this.lblSubset.TabIndex = 55;
            this.lblSubset.Text = "Subset:";
            // 
            // udteSearchDate
            // 
            this.udteSearchDate.DateTime = new System.DateTime(2013, 1, 17, 13, 40, 27, 0);
            this.udteSearchDate.Location = new System.Drawing.Point(103, 5);
            this.udteSearchDate.Name = "udteSearchDate";
            this.udteSearchDate.Size = new System.Drawing.Size(144, 21);
            this.udteSearchDate.TabIndex = 70;
            this.udteSearchDate.Value = new System.DateTime(2013, 1, 17, 13, 40, 27, 0);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 16);
            this.label1.TabIndex = 70;
            this.label1.Text = "Search Date:";
            // 
            // ICD9ToSNOMEDCTLookup
            // 
            this.AcceptButton = this.ubtnFindItem;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.udteSearchDate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ubtnFindItem);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.pnlSNOMEDResults);
            this.Controls.Add(this.ubtnSelect);
            this.Controls.Add(this.ubtnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ICD9ToSNOMEDCTLookup";
            this.Text = "ICD 9 To SNOMED CT Lookup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DTableLookup_FormClosing);
            this.Load += new System.EventHandler(this.ICD9ToSNOMEDCTLookup_Load);
            this.pnlSNOMEDResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugdSNOMEDResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uegbSNOMEDFilters)).EndInit();
            this.uegbSNOMEDFilters.ResumeLayout(false);
            this.uegbpSNOMEDFilters.ResumeLayout(false);
            this.uegbpSNOMEDFilters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udteSearchDate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
