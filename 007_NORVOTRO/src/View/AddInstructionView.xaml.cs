/*
 * Fills the InstContext context menu with instruction templates when the dialog loads and opens
 * that menu on a button click. The load handler reads the view model from DataContext and picks a
 * template group from ProblemRepos by the view model's CellName: "Goal", "CarePlan" or "Visit".
 * The menu gets a "Templates" item, then one item per template wired to the view model's
 * TemplateSelectionCommand, then a "Cancel" item. For any other CellName the menu stays empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using NORVOTRO.Base;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.ViewModel;

namespace NORVOTRO.View
{
    /// <summary>
    /// Interaction logic for AddInstructionView.xaml
    /// </summary>
    public partial class AddInstructionView : BaseDialogView
    {
        #region Private Fields

        private AddInstructionViewModel _vm;

        #endregion

        #region Constructors



        /// <summary>
        /// Initializes a new instance of the <see cref="AddInstructionView" /> class.
        /// </summary>
        /// <since>.2</since>
        public AddInstructionView()
        {
            InitializeComponent();
            TxtInstruction.Focus();
        }

        #endregion 

        #region WindowLoaded
        /// <summary>
        /// Windows the loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        /// <since>.2</since>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A hard cast, so DataContext must already hold an AddInstructionViewModel when Loaded
            // fires, or this throws.
            _vm = (AddInstructionViewModel)this.DataContext;

            if (_vm.CellName == "Goal")
            {
                var templates = ProblemRepos.GetTemplates("GOAL");
                LoadContextMenu(InstContext, templates);
            }
            else if (_vm.CellName == "CarePlan")
            {
                var templates = ProblemRepos.GetTemplates("CARE");
                LoadContextMenu(InstContext, templates);
            }
            else if (_vm.CellName == "Visit")
            {
                var templates = ProblemRepos.GetTemplates("VISIT");
                LoadContextMenu(InstContext, templates);
            }
        }

        /// <summary>
        /// Loads the context menu.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="templates">The templates.</param>
        /// <since>.2</since>
        private void LoadContextMenu(ContextMenu contextMenu, System.Collections.Generic.List<string> templates)
        {
            // The window's background is reused so the "Templates" and "Cancel" items match the
            // dialog.
            var backColor = Background;
            var tempList = new MenuItem()
                    {
                        Header = "Templates",
                        Background = backColor
                    };

            contextMenu.Items.Add(tempList);

            foreach (var template in templates)
            {
                // A failure on one template is shown in a message box and the loop moves on to the
                // next template.
                try
                {
                    var item = new MenuItem();
                    item.DataContext = _vm;


                    // The parameter is the template, a caret, then the first two characters of the
                    // menu's name; for a menu named "InstContext" a template T becomes "T^In". A
                    // name shorter than two characters makes Substring throw, which the catch
                    // below handles.
                    item.CommandParameter = template + "^" + contextMenu.Name.Substring(0, 2);
                    // The header is the caret-delimited piece that Piece returns for position 2,
                    // not the whole template string.
                    item.Header = template.Piece("^", 2);
                    item.Icon = new Image
                    {
                        Source = new BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/List.ico")),
                        Width = 15,
                        Height = 25,
                    };
                    item.Command = _vm.TemplateSelectionCommand;
                    contextMenu.Items.Add(item);



                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Load Context Menu error");
                }
            }

            // This item has no command, so choosing it runs nothing here.
            var cancelMenu = new MenuItem()
            {
                Header = "Cancel",
                Background = backColor
            };
       

            contextMenu.Items.Add(cancelMenu);
        }

        #endregion

        #region Events

        #region DisplayTemplate
        /// <summary>
        /// Handles the Click event of the Button_Click_2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        /// <since>.2</since>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Anchoring the menu to the window places it relative to the dialog rather than to the
            // clicked button.
            InstContext.PlacementTarget = this;
            InstContext.IsOpen = true;
        }

        #endregion

        #endregion
    }
}
