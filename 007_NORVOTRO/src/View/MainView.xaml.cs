#region Namespaces
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SELNONEX;
using CSS_Patient;
using NORVOTRO.ViewModel;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridSortingEventArgs = System.Windows.Controls.DataGridSortingEventArgs;
#endregion

namespace NORVOTRO.View
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        #region Class Level Variables
        /// <summary>
        /// Set once in IPL_Loaded; handlers that dereference it assume the control has loaded with
        /// a MainViewModel as DataContext.
        /// </summary>
        private MainViewModel _mvm;
        /// <summary>
        /// Kept between double-clicks so a second detail window is not opened while the current one
        /// is active.
        /// </summary>
        private ProblemDetailWindow _pw;
        #endregion
        #region Properties
        /// <summary>
        /// get Context SESSION object
        /// </summary>
        private ICSS_Session Session
        {
            get { return FENLEVEL.VC.Common.VCInit.VCSession(); }
        }

        /// <summary>
        /// get Context Patient object
        /// </summary>
        private ICSS_Patient Patient
        {
            get { return FENLEVEL.VC.Common.VCInit.VCPatient(); }
        }
        #endregion
         

        #region Events
        /// <summary>
        /// constructor
        /// </summary>
        public MainView()
        {
            InitializeComponent();
            DataContextChanged += MainView_DataContextChanged;
        }

        void MainView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The sender here is this MainView itself, not a DataGrid, so the cast yields null and
            // the context-menu assignment only runs if this handler is attached to a grid.
            DataGrid grid = sender as DataGrid;
            if (grid != null)
            {
                ///get contextmenu from datagrid contaner and assign the viewmodel context
                ((ContextMenu)grid.FindResource("ColumnHeaderContextMenu")).DataContext = DataContext;
            }
        }

        /// <summary>
        /// IPL Loaded event
        /// Assign class levelMainViewModel variable to the context
        /// get version and assign as tooltip to IPL icon
        /// </summary>
        private void IPL_Loaded(object sender, RoutedEventArgs e)
        {
            // Hard cast: a DataContext that is not a MainViewModel throws here, and a null
            // DataContext leaves _mvm null for every later handler.
            _mvm = (MainViewModel)DataContext;

            IPL.ToolTip = AppVersion();
        }

        /// <summary>
        /// Get Version of Running .exe
        /// </summary>
        /// <returns>string of Major.Minor.Build.Revision</returns>
        private static string AppVersion()
        {
            Version v = Assembly.GetExecutingAssembly().GetName().Version;
            return "NORVOTRO Ver: " + v;
        }

        /// <summary>
        /// MedLexicon button click event.
        /// If problem is SNOMED it will use SNOMED key  otherwise ICD is used
        /// Assign Problem object from SelectedProblemViewModel object
        /// </summary>
        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            string nothingSelectedInfoString = "";

            // Both info buttons send the selected problem's SNOMED concept when it is non-empty
            // and fall back to its ICD code otherwise; NAME always carries SNOMEDDesc.
            ProblemViewModel pvm = _mvm.SelectedProblemViewModel;
            if (pvm != null)
            {
                // Compared against "" only, so a null SNOMEDConceptID takes the SNOMED branch and
                // sends an empty CODE.
                if (pvm.Problem.SNOMEDConceptID != "")
                    Session.EventFireLocal("INFOBUTTON", "TYPE=SNOMED^CODE=" + pvm.Problem.SNOMEDConceptID + "^NAME=" + pvm.Problem.SNOMEDDesc + "^SYSTEM=INFO_BUTTON");
                else
                    Session.EventFireLocal("INFOBUTTON", "TYPE=ICD^CODE=" + pvm.Problem.ICD + "^NAME=" + pvm.Problem.SNOMEDDesc + "^SYSTEM=INFO_BUTTON");
            }
            else
                //send message to CPRS FENLEVEL session object to trigger integragtion engine first parameter
                //lets the engine to know what functionality has been requested with value tacked on
                Session.EventFireLocal("INFOBUTTON", nothingSelectedInfoString);
        }

        /// <summary>
        /// ED MedLexicon button click event  NOTIFYINFOCLOSE used to prevent triggering lexicon from
        /// CPRS and engine when patient context changes
        /// 
        /// If problem is SNOMED it will use SNOMED key  otherwise ICD is used
        /// Assign Problem object from SelectedProblemViewModel object
        /// </summary>
        private void btnEdInfo_Click(object sender, RoutedEventArgs e)
        {
            string nothingSelectedInfoString = "";

            // Same payload as btnInfo_Click, but prefixed with NOTIFYINFOCLOSE and tagged
            // SYSTEM=ED_BUTTON so the receiver can tell the two buttons apart.
            ProblemViewModel pvm = _mvm.SelectedProblemViewModel;
            if (pvm != null)
            {
                if (pvm.Problem.SNOMEDConceptID != "")
                    Session.EventFireLocal("INFOBUTTON", "NOTIFYINFOCLOSE^TYPE=SNOMED^CODE=" + pvm.Problem.SNOMEDConceptID + "^NAME=" + pvm.Problem.SNOMEDDesc + "^SYSTEM=ED_BUTTON");
                else
                    Session.EventFireLocal("INFOBUTTON", "NOTIFYINFOCLOSE^TYPE=ICD^CODE=" + pvm.Problem.ICD + "^NAME=" + pvm.Problem.SNOMEDDesc + "^SYSTEM=ED_BUTTON");
            }
            else
                //send message to CPRS FENLEVEL session object to trigger integragtion engine first parameter
                //lets the engine to know what functionality has been requested with value tacked on
                Session.EventFireLocal("INFOBUTTON", nothingSelectedInfoString);
        }


        /// <summary>
        /// event fired when the bindings are refreshed
        /// if the columns are bound it will sort
        /// the grid based on the container the setting was fired in (i.e. main grid, inactive tab grid)
        /// 
        /// column SortMemberPath used to determine which column to sort on. HasInstructions hard map.
        /// 
        /// </summary>
        private void APDataGrid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            // Skipped for an empty grid so a binding refresh with no rows does not set a sort;
            // otherwise every refresh re-applies the priority/status/narrative sort.
            if (grid != null && grid.Items.Count > 0)
            {
                // FirstOrDefault returns null when the grid has no HasInstructions column;
                // SortDataGrid then throws on column and reports it through its catch block.
                DataGridColumn column = grid.Columns.FirstOrDefault(x => x.SortMemberPath == "HasInstructions");
                SortDataGrid(grid, column);
            }

            // Marks the binding update handled so it does not bubble to parent handlers and
            // trigger another sort.
            e.Handled = true;
        }

        /// <summary>
        /// sort direction toggled on the column container
        /// </summary>
        private void DataGridColumn_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            SortDataGrid(grid, e.Column);
            // Handled stops the toolkit's own sort, which would otherwise replace the CustomSort
            // set here.
            e.Handled = true;
        }

        /// <summary>
        /// Sorting on the HasInstructions column sorts by priority, status and provider narrative;
        /// any other column is sorted on its own.
        /// The status arrow is set on the main grid only since this is the grid
        /// that initially load all the problems for a patients.
        /// </summary>
        /// <param name="datagrid">DataGrid container object</param>
        /// <param name="column">the DataGridColumn object associated with the sort direction</param>
        private void SortDataGrid(DataGrid datagrid, DataGridColumn column)
        {
            try
            {
                if (datagrid != null)
                {
                    var dataView = CollectionViewSource.GetDefaultView(datagrid.ItemsSource);
                    // Toggles the clicked column: Ascending becomes Descending, and Descending or
                    // unsorted becomes Ascending, so the first click on a column always sorts
                    // ascending.
                    ListSortDirection direction =
                        (column.SortDirection != null && column.SortDirection == ListSortDirection.Ascending)
                            ? ListSortDirection.Descending
                            : ListSortDirection.Ascending;

                    //create new object and assign
                    //some what reundant here because whatever was sorted only now maps to the item
                    //that was sorted, but still original direction needs to be maintained
                    column.SortDirection = direction;

                    // DeferRefresh batches the clear and the CustomSort assignment into a single
                    // re-sort when the block ends.
                    using (dataView.DeferRefresh())
                    {
                        // SortDescriptions and CustomSort are mutually exclusive on a
                        // ListCollectionView, so any leftover descriptions are removed first.
                        dataView.SortDescriptions.Clear();

                        // The HasInstructions column does not sort on its own value; it triggers
                        // the combined priority, status and narrative sort.
                        if (column.SortMemberPath == "HasInstructions")
                        {
                            ((ListCollectionView)dataView).CustomSort = new MultiColumnSort(direction);

                            // The arrow is moved off HasInstructions and onto the three columns
                            // the combined sort actually uses.
                            SetColumnDirectionArrow(datagrid, "HasInstructions", null);
                            SetColumnDirectionArrow(datagrid, "Priority", direction);
                            ///only set status direction if the grid container is the original grid
                            if (datagrid.Name == "ProblemsCore") SetColumnDirectionArrow(datagrid, "Status", direction);
                            SetColumnDirectionArrow(datagrid, "ProviderNarrative", direction);
                        }
                        else
                        {
                            ((ListCollectionView)dataView).CustomSort = new ColumnSort(direction, column);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Also reached when column is null, in which case building this message throws a
                // second exception out of the catch block.
                FENLEVEL.VC.Common.Utility.ShowError("Sort Error: " + column.SortMemberPath + "  " + e.Message + "\r\r" + e.StackTrace, "MainViewModel SortDataGrid");
            }
        }

        /// <summary>
        /// get the columns
        /// determine sort direction and assign the equalivalent column
        /// </summary>
        private void SetColumnDirectionArrow(DataGrid sender, string sortColumn, ListSortDirection? direction)
        {
            // Sets every column bound to the path, so duplicated columns all show the same arrow;
            // a null direction hides the arrow.
            foreach (var column in sender.Columns.Where(x => x.SortMemberPath == sortColumn))
            {
                column.SortDirection = direction;
            }
        }

        /// <summary>
        /// preview mouse prevents from opening on column header
        /// </summary>
        private void DataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string sourceType = e.OriginalSource.GetType().ToString();
            // Matches on the runtime type name of the clicked element so double-clicks on header
            // borders, sort arrows and gripper rectangles do not open the detail window.
            if (sourceType.Contains("ClassicBorderDecorator") || sourceType.Contains("Shapes.Path") || sourceType.Contains("Rectangle"))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// mouse double-click event.  open detail window and populate details from repository call
        /// </summary>
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_mvm.SelectedProblemViewModel == null) return;
            // IsActive only reports whether the window has focus; because ShowDialog below is
            // modal, the grid cannot receive this double-click while the dialog is open anyway.
            if (_pw != null && _pw.IsActive) return;

            // Details are fetched fresh from the repository on every open rather than taken from
            // the grid row.
            List<string> problemDetails =
                ProblemRepos.GetProblemDetails(_mvm.SelectedProblemViewModel.Problem.IEN, Patient.Handle);

            _pw = new ProblemDetailWindow
                {
                DataContext = problemDetails
            };
            if (!(_pw.IsActive))
            {
                _pw.ShowDialog();
            }
        }

       /// <summary>
        /// gather all selected items into a collection for later deletes
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so a tab switch inside the grid's ancestors arrives here
            // with a TabControl as source; those events are not marked handled.
            TabControl selectedTab = e.OriginalSource as TabControl;
            DataGrid senderDataGrid = sender as DataGrid;

            if (senderDataGrid != null)
            {
                if (selectedTab == null)
                {
                    if (senderDataGrid.SelectedItems.Count > 0)
                    {
                        //if you have an existing list of selected items and you select another item
                        //the next DataGrid_SelectionChanged event will fire for each item.  This is a bug
                        e.Handled = true;
                    }
                }

                // The view model always receives the full current selection, replacing the
                // previous list, not just the added or removed items.
                List<ProblemViewModel> problemList = senderDataGrid.SelectedItems.Cast<ProblemViewModel>().ToList();
                ((MainViewModel)DataContext).SelectedProblemViewModels = problemList;
            }
        }

        /// <summary>
        /// MouseLeftButtonUp Click event
        /// When inactive tab is clicked ... go fetch Inactive problems and populate grid
        /// </summary>
        private void InactiveTab_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _mvm.LoadInactiveProblems();
        }

        /// <summary>
        /// conteextmenu click event : toggle onsetdate visibility
        /// </summary>
        private void OnsetDateVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsOnsetDateVisible = !(_mvm.IsOnsetDateVisible);
        }

        /// <summary>
        /// conteextmenu click event : toggle comments visibility
        /// </summary>
        private void CommentsVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsCommentsVisible = !(_mvm.IsCommentsVisible);
        }

        /// <summary>
        /// conteextmenu click event : toggle freq visibility
        /// </summary>
        private void FreqVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsFreqVisible = !(_mvm.IsFreqVisible);
        }

        /// <summary>
        /// conteextmenu click event : toggle PHx visibility
        /// </summary>
        private void PHxVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsPHxVisible = !(_mvm.IsPHxVisible);
        }

        /// <summary>
        /// conteextmenu click event : toggle PIP visibility
        /// </summary>
        private void PIPVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsPIPVisible = !(_mvm.IsPIPVisible);
        }

        /// <summary>
        /// conteextmenu click event : toggle IP visibility
        /// </summary>
        private void IPVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsIPVisible = !(_mvm.IsIPVisible);
        }

        /// <summary>
        /// conteextmenu click event : toggle POV visibility
        /// </summary>
        private void POVVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsPOVVisible = !(_mvm.IsPOVVisible);
        }

        /// <summary>
        /// conteextmenu click event : toggle ICD visibility
        /// </summary>
        private void ICDVisible_Click(object sender, RoutedEventArgs e)
        {
            _mvm.IsICDVisible = !(_mvm.IsICDVisible);
        }

        /// <summary>
        /// refresh problems when the context menu closes
        /// </summary>
        private void TabItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            // Reloads the problem list every time the header context menu closes, even when no
            // visibility option was changed.
            _mvm.LoadProblems();
        }
        #endregion 

        #region Sorting
        /// <summary>
        /// sorts problems by priority, then status, then provider narrative
        /// </summary>
        public class MultiColumnSort : IComparer
        {
            public MultiColumnSort(ListSortDirection direction)
            {
                Direction = direction;
            }

            public ListSortDirection Direction { get; private set; }

            /// <summary>
            /// Ordinal comparison reversed for descending; a null string sorts before any non-null
            /// string.
            /// </summary>
            private int StringCompare(string s1, string s2)
            {
                if (Direction != ListSortDirection.Ascending)
                    return String.Compare(s2, s1, StringComparison.Ordinal);
                return String.Compare(s1, s2, StringComparison.Ordinal);
            }

            public int Compare(object x, object y)
            {
                int result;
                // Items are assumed to be ProblemViewModel; any other item gives null here and
                // throws on the member access below.
                ProblemViewModel first = x as ProblemViewModel;
                ProblemViewModel second = y as ProblemViewModel;
                if (Direction == ListSortDirection.Ascending)
                {
                    // A missing priority counts as 999, so unprioritised problems sort after
                    // prioritised ones when ascending. For example, priorities 2, null, 1 sort as
                    // 1, 2, null.
                    result = (first.Priority ?? 999).CompareTo(second.Priority ?? 999);
                    if (result == 0)
                        result = StringCompare(first.Problem.Status.Name, second.Problem.Status.Name);
                    if (result == 0)
                        result = String.Compare(first.ProviderNarrative, second.ProviderNarrative, StringComparison.Ordinal);
                }
                else
                {
                    result = (second.Priority ?? 999).CompareTo(first.Priority ?? 999);
                    if (result == 0)
                        result = StringCompare(first.Problem.Status.Name, second.Problem.Status.Name);
                    if (result == 0)
                        result = String.Compare(second.ProviderNarrative, first.ProviderNarrative, StringComparison.Ordinal);
                }
                return result;
            }
        }

        /// <summary>
        /// sorts problems on the column header that was clicked
        /// </summary>
        public class ColumnSort : IComparer
        {
            public ColumnSort(ListSortDirection direction, DataGridColumn column)
            {
                Direction = direction;
                Column = column;
            }

            public ListSortDirection Direction { get; private set; }

            public DataGridColumn Column { get; private set; }

            private int StringCompare(string s1, string s2)
            {
                if (Direction != ListSortDirection.Ascending)
                    return String.Compare(s2, s1, StringComparison.Ordinal);
                return String.Compare(s1, s2, StringComparison.Ordinal);
            }

            private int BoolCompare(bool b1, bool b2)
            {
                if (Direction == ListSortDirection.Ascending)
                    return b1.CompareTo(b2);
                return b2.CompareTo(b1);
            }

            int IComparer.Compare(object x, object y)
            {
                ProblemViewModel first = (ProblemViewModel)x;
                ProblemViewModel second = (ProblemViewModel)y;
                try
                {
                    int firstNumber, secondNumber;
                    switch ((string)Column.Header)
                    {
                        case "IEN":
                            // Casting IEN to int assumes the value fits in an int.
                            firstNumber = (int)first.Problem.IEN;
                            secondNumber = (int)second.Problem.IEN;
                            return Direction == ListSortDirection.Ascending ? firstNumber.CompareTo(secondNumber) : secondNumber.CompareTo(firstNumber);
                        case "Status":
                            return StringCompare(first.Problem.Status.Name, second.Problem.Status.Name);
                        case "Provider Narrative":
                            return StringCompare(first.ProviderNarrative, second.ProviderNarrative);
                        case "Priority":
                            // Missing priorities become 999, so they sort last ascending and first
                            // descending.
                            firstNumber = first.Priority ?? 999;
                            secondNumber = second.Priority ?? 999;
                            return Direction == ListSortDirection.Ascending ? firstNumber.CompareTo(secondNumber) : secondNumber.CompareTo(firstNumber);
                        case "Onset Date":
                            // Missing onset dates become IPDate.MinValue, so they sort first
                            // ascending.
                            IPDate firstDate = first.OnsetDate ?? IPDate.MinValue;
                            IPDate secondDate = second.OnsetDate ?? IPDate.MinValue;
                            return Direction == ListSortDirection.Ascending ? IPDate.Compare(firstDate, secondDate) : IPDate.Compare(secondDate, firstDate);
                        case "Comments":
                            return StringCompare(first.Comments, second.Comments);
                        case "PHx":
                            return BoolCompare(first.IsPersonalHistory, second.IsPersonalHistory);
                        case "PIP":
                            return BoolCompare(first.IsPrenatal, second.IsPrenatal);
                        case "IP":
                            return BoolCompare(first.IsDBInpatientDx, second.IsDBInpatientDx);
                        case "ICD":
                            return StringCompare(first.Problem.CombinedICD, second.Problem.CombinedICD);
                        case "POV":
                            return BoolCompare(first.IsPOV, second.IsPOV);
                        case "Freq":
                            firstNumber = first.Problem.Frequency;
                            secondNumber = second.Problem.Frequency;
                            return Direction == ListSortDirection.Ascending ? firstNumber.CompareTo(secondNumber) : secondNumber.CompareTo(firstNumber);
                        default:
                            // Unknown headers compare equal, leaving the rows in an order the sort
                            // does not control.
                            return 0;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are reported and the pair is treated as equal so the sort can
                    // continue; this may show one error per comparison.
                    FENLEVEL.VC.Common.Utility.ShowError("Comparer Error: " + (string)Column.Header + "\r\r" + ex.StackTrace, "MainViewModel Comparer");
                }
                return 0;
            }
        }
        #endregion
    }
}
