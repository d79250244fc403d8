/*
 * Handles user input for a WPF data grid of ProblemViewModel rows whose DataContext is a
 * POVViewModel. A right-click on a tagged cell builds a context menu in code. Each menu command
 * comes from a POVChildMenuViewModel and gets an action that commits the grid's pending edit. Two
 * left-button preview handlers share _editingCell and _count to decide when a repeated click on
 * the same cell puts it into edit mode. Other handlers enable or disable the education controls
 * based on the selected problem's HasAnyEducation and the apply-to-all checkbox, hide
 * inpatient-irrelevant columns, and highlight rows under the mouse.
 */
using System;
using System.Linq;
using System.Windows.Media;
using NORVOTRO.ViewModel;

namespace NORVOTRO.View
{
    /// <summary>
    /// POVView.xaml の相互作用ロジック
    /// </summary>
    public partial class POVView
    {
        /// <summary>
        /// Last cell clicked by either left-button preview handler; the next click is compared with
        /// it by Equals.
        /// </summary>
        private System.Windows.Controls.DataGridCell _editingCell;
        /// <summary>
        /// A value of 1 lets a TextBlock click on _editingCell start editing;
        /// DockPanel_PreviewMouseLeftButtonDown sets it to 2 on entry, which blocks that until a
        /// different cell is clicked.
        /// </summary>
        private int _count;

        public POVView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text of the right-clicked TextBlock or TextBox, used to find the matching row entry. It
        /// is "" when neither is found, and it keeps its previous value when the TextBox Text is
        /// null.
        /// </summary>
        public string Ctext;

        /// <summary>
        /// Reads the clicked text into Ctext, finds the cell and its row, and for the six handled
        /// column tags builds and may open a context menu at the cell.
        /// </summary>
        private void POVDataGrid_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var dep = (System.Windows.DependencyObject)e.OriginalSource;

            // A TextBlock source is used as is; otherwise, when the sender is a DataGrid, the walk
            // below climbs until it reaches a TextBox or ends at null.
            if (dep is System.Windows.Controls.TextBlock)

            {
            }
            else
            {
                //自分のtypeが伝わって来るためy多分ＤａｔａＧｒｉｄ自体なので、親がＤａｔａＧｒｉｄならば
                if (sender is System.Windows.Controls.DataGrid)
                {
                    while ((dep != null) && !(dep is System.Windows.Controls.TextBox))
                    {
                        // GetParent is called only for Visual or Visual3D; any other element ends
                        // the walk with null instead of being passed on.
                        dep = (dep is Visual || dep is System.Windows.Media.Media3D.Visual3D) ? VisualTreeHelper.GetParent(dep) : null;
                    }
                }
            }

            if (dep is System.Windows.Controls.TextBlock)
            {
                Ctext = ((System.Windows.Controls.TextBlock)dep).Text; // TextBlock を問い合わせる。
            }
            else if (dep is System.Windows.Controls.TextBox)
            {
                if (((System.Windows.Controls.TextBox)dep).Text != null)
                {
                    Ctext = ((System.Windows.Controls.TextBox)dep).Text; // TextBox を問い合わせる。
                }
            }
            else
            {
                Ctext = "";
            }

            // dep was overwritten by the TextBox search, so the cell search starts again from the
            // clicked element.
            dep = (System.Windows.DependencyObject)e.OriginalSource;
            // A Run is not a Visual, so the GetParent walk below cannot start from it; such clicks
            // get no menu.
            if (dep.GetType() == typeof(System.Windows.Documents.Run))
            return;

            // Climbs to the nearest cell or column header; null means the click was outside both.
            while ((dep != null) && !(dep is System.Windows.Controls.DataGridCell) && !(dep is System.Windows.Controls.Primitives.DataGridColumnHeader))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            
            if (dep == null) return;


            //ヘッダーなら処理しない
            if (dep is System.Windows.Controls.Primitives.DataGridColumnHeader)
            {
                return;
            }

            //セルなどなら、ｗｈｉｌｅでたどり、そのたどった親が、セルなら処理するよ。
            if (dep is System.Windows.Controls.DataGridCell)
            {

                var cell = dep as System.Windows.Controls.DataGridCell;

                // Continues from the cell up to its DataGridRow, whose Item is the bound problem.
                while ((dep != null) && !(dep is System.Windows.Controls.DataGridRow))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }

                if (dep == null) return;

                var row = dep as System.Windows.Controls.DataGridRow;

                var headertextblock = cell.Column.Header as System.Windows.Controls.TextBlock;
                // Only columns whose header is a TextBlock carrying a Tag get a menu; the Tag
                // string names the column.
                if (headertextblock == null || headertextblock.Tag == null) return;

                var pOVViewModel = (POVViewModel)DataContext;
                
                var tag = ((System.Windows.Controls.TextBlock)(cell.Column.Header)).Tag.ToString();
                if (tag == "Goal" || tag == "CarePlan" || tag == "Treatment" || tag == "Visit" || tag == "ProviderText" || tag== "OBNote")
                {
                    // The row item is cast directly, so these rows must be ProblemViewModel
                    // instances.
                    var rowitem = (ProblemViewModel)row.Item;

                    // Passed as CommandParameter to every menu item, so each command can commit
                    // the grid's pending edit.
                    Action commitaction = () => POVDataGrid.CommitEdit(); ; //EndInedit(後に）UpdateSourseを呼び出す

                    switch (tag)
                    {
                        case "Goal":
                            // Picks the first entry whose Texts.Value equals the clicked text, or
                            // null when Ctext is empty or nothing matches. Treatment and
                            // ProviderText have no case here, so their selection is left as it
                            // was.
                            rowitem.SelectedGoalNote = (Ctext == "") ? null : rowitem.GoalNotes.FirstOrDefault(gn => gn.Texts.Value == Ctext);
                            break;
                        case "CarePlan":
                            rowitem.SelectedCarePlan = (Ctext == "") ? null : rowitem.CarePlans.FirstOrDefault(cp => cp.Texts.Value == Ctext);
                            break;
                        case "Visit":
                            rowitem.SelectedVisitInstruction = (Ctext == "") ? null : rowitem.VisitInstructions.FirstOrDefault(vi => vi.Texts.Value == Ctext);
                            break;
                        case "OBNote":
                            rowitem.SelectedOBNote = (Ctext == "") ? null : rowitem.OBNotes.FirstOrDefault(ob => ob.Texts.Value == Ctext);
                            break;
                    }
                    

                    // PointFromScreen(0,0) gives the screen origin in cell coordinates, so
                    // negating it gives the cell's screen position. Example: a cell at screen
                    // (200,150) yields (-200,-150), so Left is 230 and Top is 180.
                    var menu = new POVChildMenuViewModel(pOVViewModel, rowitem)
                    {
                        CellName = ((System.Windows.Controls.TextBlock)(cell.Column.Header)).Tag.ToString(),
                        Left = cell.PointFromScreen(new System.Windows.Point(0, 0)).X * -1 + 30,
                        Top = cell.PointFromScreen(new System.Windows.Point(0, 0)).Y * -1 + 30
                    };



                    var add = new System.Windows.Controls.MenuItem();
                    add.Header = "Add...";
                    add.Icon = new System.Windows.Controls.Image()
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/add.png")),
                        Width = 16,
                        Height = 16
                    };
                    add.Command = menu.ExecuteOpenAddWindowCommand;
                    add.CommandParameter = commitaction;

                    var replace = new System.Windows.Controls.MenuItem();
                    replace.Header = "Replace...";
                    replace.Icon = new System.Windows.Controls.Image
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/accept.png")),
                        Width = 16,
                        Height = 16
                    };
                    replace.Command = menu.ExecuteShowReplaceWindowCommand;
                    replace.CommandParameter = commitaction;

                    var inactivate = new System.Windows.Controls.MenuItem();
                    inactivate.Header = "Inactivate...";
                    inactivate.Icon = new System.Windows.Controls.Image
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/minus.png")),
                        Width = 16,
                        Height = 16
                    };
                    inactivate.Command = menu.ExecuteInactivateCommand;
                    inactivate.CommandParameter = commitaction;

                    var delete = new System.Windows.Controls.MenuItem();
                    delete.Header = "Delete...";
                    delete.Icon = new System.Windows.Controls.Image()
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/delete.png")),
                        Width = 16,
                        Height = 16
                    };
                    // ProviderText cells use a separate delete command; every other tag uses
                    // ExecuteDeleteCommand.
                    delete.Command = (tag == "ProviderText") ? menu.DeleteProviderTextCommand : menu.ExecuteDeleteCommand;
                    delete.CommandParameter = commitaction;

                    var sign = new System.Windows.Controls.MenuItem();
                    sign.Header = "Sign...";
                    sign.Icon = new System.Windows.Controls.Image()
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/check.png")),
                        Width = 16,
                        Height = 16
                    };
                    sign.Command = menu.ExecuteSignCommand;
                    sign.CommandParameter = commitaction;

                    var contextMenu = new System.Windows.Controls.ContextMenu();
                    contextMenu.DataContext = menu;

                    contextMenu.Items.Add(add);
                    contextMenu.Items.Add(replace);
                    contextMenu.Items.Add(sign);
                    // The item order is Add, Replace, Sign, Inactivate, a separator, then Delete;
                    // Visit and OBNote menus leave out Inactivate.
                    if (tag != "Visit" && tag != "OBNote")
                    {
                        contextMenu.Items.Add(inactivate);
                    }

                    contextMenu.Items.Add(new System.Windows.Controls.Separator());
                    contextMenu.Items.Add(delete);

                    // The menu opens only when a problem is selected and the column's current
                    // DisplayIndex is 6 to 11. A tagged column dragged to index 5 gets no menu.
                    if (pOVViewModel.SelectedProblemViewModel != null)
                    {
                        if (cell.Column.DisplayIndex == 6 ||
                             cell.Column.DisplayIndex == 7 ||
                             cell.Column.DisplayIndex == 8 ||
                             cell.Column.DisplayIndex == 9 ||
                             cell.Column.DisplayIndex == 10 ||
                             cell.Column.DisplayIndex == 11
                            )
                        {
                            contextMenu.IsOpen = true;
                        }

                    }
                    else
                    {
                        // With no selected problem, the menu is built but never shown.
                        contextMenu.IsOpen = false;
                    }

                }
            }

        }

        /// <summary>
        /// セットチェックがあり得る後処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void POVDataGrid_Selected(object sender, System.Windows.RoutedEventArgs e)
        {
            // Enables the three education controls when apply-to-all is checked or the selected
            // problem has education, and disables them when neither holds. An indeterminate
            // checkbox with no education leaves them unchanged.
            try
            {

                if (e.OriginalSource.GetType() == typeof(System.Windows.Controls.DataGridCell))
                {
                    var dg = (System.Windows.Controls.DataGrid)sender;
                }

                var povviewmodel = (POVViewModel)DataContext;

                // A null SelectedProblemViewModel throws here; the catch below logs the exception
                // and rethrows it.
                if (this.ChkApplyToAllEducations.IsChecked == false && !povviewmodel.SelectedProblemViewModel.HasAnyEducation)
                {
                    this.ComboComprehension.IsEnabled = false;
                    this.TextEducationDuration.IsEnabled = false;
                    this.ComboReadiness.IsEnabled = false;
                }

                else if (this.ChkApplyToAllEducations.IsChecked == true || povviewmodel.SelectedProblemViewModel.HasAnyEducation)
                {
                    this.ComboComprehension.IsEnabled = true;
                    this.TextEducationDuration.IsEnabled = true;
                    this.ComboReadiness.IsEnabled = true;
                }

                // A duration of "0" is cleared so the box shows empty instead.
                if (TextEducationDuration.Text == "0")
                {
                    TextEducationDuration.Text = null;
                }

            }
            catch (Exception exception)
            {
                // The exception is written to the console and then rethrown unchanged.
                Console.WriteLine(exception);
                throw;
            }
        }

        private void POVDataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            var povviewmodel = (POVViewModel)DataContext;
            // The action lets the command commit the grid's pending edit before it runs.
            Action commitaction = () => POVDataGrid.CommitEdit(); ; //EndInedit
            povviewmodel.UpdateInstructionsCommand.Execute(commitaction); //CarePlan等の選択中のコレクションの初期化のために存在している。
        }

        private void POVDataGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var povviewmodel = (POVViewModel)DataContext;

            // Inpatient views hide the Episodicity and ProviderText columns and the primary POV
            // control and its label; other views show them.
            if (povviewmodel.IsInpatient)
            {

                ColumnEpisodicity.Visibility = System.Windows.Visibility.Collapsed;
                ColumnProviderText.Visibility = System.Windows.Visibility.Collapsed;
                this.PrimaryPOV.Visibility = System.Windows.Visibility.Collapsed;
                this.PrimaryPOVLabel.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ColumnEpisodicity.Visibility = System.Windows.Visibility.Visible;
                ColumnProviderText.Visibility = System.Windows.Visibility.Visible;
                this.PrimaryPOV.Visibility = System.Windows.Visibility.Visible;
                this.PrimaryPOVLabel.Visibility = System.Windows.Visibility.Visible;
            }



            // Selects the first row, or clears the selection when the grid is empty.
            this.POVDataGrid.SelectedItem = this.POVDataGrid.Items.Count == 0 ? null : this.POVDataGrid.Items[0];

            // HasAnyEducation is false when no problem is selected; otherwise it copies the
            // selected problem's flag.
            povviewmodel.HasAnyEducation = povviewmodel.SelectedProblemViewModel != null && povviewmodel.SelectedProblemViewModel.HasAnyEducation;
        }

        /// <summary>
        /// Applies a checkbox's education to the selected problem, then makes the comprehension
        /// controls follow the problem's updated HasAnyEducation.
        /// </summary>
        private void EducationCheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var obj = (System.Windows.Controls.CheckBox)sender;

            if (obj == null)
            {
                return;
            }

            // The mnemonic is the checkbox Content converted to upper case.
            var mnemonic = obj.Content.ToString().ToUpper();
            var povviewmodel = (POVViewModel)DataContext;

            var isChecked = false;

            // An indeterminate (null) IsChecked is treated as unchecked.
            if (obj.IsChecked != null)
            {
                isChecked = (bool)obj.IsChecked;
            }

            // This update runs first, so HasAnyEducation read below already reflects the click.
            povviewmodel.SelectedProblemViewModel.UpdateEducationsByMnemonic(mnemonic, isChecked);

            this.ComboComprehension.IsEnabled = povviewmodel.SelectedProblemViewModel.HasAnyEducation;
            this.TextEducationDuration.IsEnabled = povviewmodel.SelectedProblemViewModel.HasAnyEducation;
            this.ComboReadiness.IsEnabled = povviewmodel.SelectedProblemViewModel.HasAnyEducation;

            // With no education left, the comprehension grid is collapsed as well as disabled.
            this.ComprehensionControlsGrid.Visibility = povviewmodel.SelectedProblemViewModel.HasAnyEducation ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

        }

        private void chkApplyToAllEducations_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var povviewmodel = (POVViewModel)DataContext;

            // Checking apply-to-all always enables the controls; unchecking disables them only
            // when the selected problem has no education.
            if (this.ChkApplyToAllEducations.IsChecked == true)
            {
                this.ComboComprehension.IsEnabled = true;
                this.ComboReadiness.IsEnabled = true;
                this.TextEducationDuration.IsEnabled = true;
            }
            else
            {
                if (this.ChkApplyToAllEducations.IsChecked == false && !povviewmodel.SelectedProblemViewModel.HasAnyEducation)
                {
                    this.ComboComprehension.IsEnabled = false;
                    this.ComboReadiness.IsEnabled = false;
                    this.TextEducationDuration.IsEnabled = false;
                }

            }

        }

        private void POVView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same first-row selection as POVDataGrid_Loaded, run when the whole view loads.
            this.POVDataGrid.SelectedItem = this.POVDataGrid.Items.Count == 0 ? null : this.POVDataGrid.Items[0];
        }

        /// <summary>
        /// Starts editing on a second click on the same cell. Example: click A stores A with _count
        /// 1, a second click on A sets IsEditing, and a click on B stores B and re-arms.
        /// </summary>
        private void TextBlock_PreviewMouseLeftButtonDown(object sender,
            System.Windows.Input.MouseButtonEventArgs e)
        {
     
            var dep = (System.Windows.DependencyObject)e.OriginalSource;
            // Runs are skipped because GetParent cannot climb from them.
            if (dep.GetType() == typeof(System.Windows.Documents.Run)) return;

            while ((dep != null) && !(dep is System.Windows.Controls.DataGridCell) && !(dep is System.Windows.Controls.Primitives.DataGridColumnHeader))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep == null) return;


            //ヘッダーなら処理しない
            if (dep is System.Windows.Controls.Primitives.DataGridColumnHeader)
            {
                return;
            }

            var cell = dep as System.Windows.Controls.DataGridCell;


            if (_editingCell == null)
            {
                _editingCell = cell;
                _count = 1;
            }
            else
            {
                // Equals here is reference equality, so only the same cell instance counts.
                if (Equals(cell, _editingCell))
                {
                    if (_count == 1)
                    {
                        cell.IsEditing = true;
                        _editingCell = cell;
                    }
                }
                else
                {
                    _editingCell = cell;
                    _count = 1;
                }
            }
        }

        /// <summary>
        /// Same cell logic as the TextBlock handler, but _count is first set to 2. So a click here
        /// on the remembered cell never starts editing, and it also blocks later TextBlock clicks
        /// on that cell until another cell is clicked.
        /// </summary>
        private void DockPanel_PreviewMouseLeftButtonDown(object sender,
            System.Windows.Input.MouseButtonEventArgs e)
        {

            _count = 2;

            var dep = (System.Windows.DependencyObject)e.OriginalSource;
            if (dep.GetType() == typeof(System.Windows.Documents.Run)) return;
            while ((dep != null) && !(dep is System.Windows.Controls.DataGridCell) && !(dep is System.Windows.Controls.Primitives.DataGridColumnHeader))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep == null) return;


            //ヘッダーなら処理しない
            if (dep is System.Windows.Controls.Primitives.DataGridColumnHeader)
            {
                return;
            }

            var cell = dep as System.Windows.Controls.DataGridCell;

            if (_editingCell == null)
            {
                _editingCell = cell;
                _count = 1;
            }
            else
            {
                if (Equals(cell, _editingCell))
                {
                    if (_count == 1)
                    {
                        cell.IsEditing = true;
                        _editingCell = cell;
                    }
                }
                else
                {
                    _editingCell = cell;
                    _count = 1;
                }
            }


        }

        private void POVCheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var povviewmodel = (POVViewModel)DataContext;
            // Recomputes the view model's abnormal-problem flag after each checkbox click.
            povviewmodel.UpdateHasAbNormPVMs();

        }

        /// <summary>
        /// Focuses the row under the mouse and tints it Cornsilk, saving its previous brush in
        /// _oldColor for Row_MouseLeave to restore.
        /// </summary>
        private void Row_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var row = e.Source as System.Windows.Controls.DataGridRow;
            if (row != null)
            {
                row.Focus();
                _oldColor = row.Background;
                row.Background = System.Windows.Media.Brushes.Cornsilk;
            }
        }

        private void Row_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var row = e.Source as System.Windows.Controls.DataGridRow;
            if (row != null) row.Background = _oldColor;
        }

        /// <summary>
        /// A single field shared by all rows, so entering another row before leaving overwrites the
        /// saved brush.
        /// </summary>
        private Brush _oldColor;

        private void BaseDialogView_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {

            var pOVViewModel = (POVViewModel)DataContext;
            // Recomputes the asthma-related flag each time this focus handler runs.
            pOVViewModel.UpdateHasAnyAsthmaRelated();

        }


    }
}
