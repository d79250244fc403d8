/*
 * Code-behind for a pick list manager dialog that removes the window's close button on load and
 * treats a double-click on the grid as pressing the Edit button.
 */
using System.Windows;
using System.Windows.Input;
using NORVOTRO.Base;

namespace NORVOTRO.View.PickList
{
    /// <summary>
    /// Interaction logic for PickListManagerView.xaml
    /// </summary>
    public partial class PickListManagerView : BaseDialogView
    {
        public PickListManagerView()
        {
            InitializeComponent();

        }

        private void PickListGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEdit.Command.Execute(null);
        }

        private void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            RemoveXCloseButton();
        }
    }
}
