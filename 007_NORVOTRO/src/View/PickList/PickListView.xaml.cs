/*
 * Code-behind for a pick list dialog that highlights and focuses two lists while the mouse is over
 * them and pushes checkbox clicks into the shared PickListViewModel. Checking a row makes its item
 * the view model's selected item, and unchecking resets that row's combo box to its first entry.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NORVOTRO.Base;
using NORVOTRO.Model;
using NORVOTRO.ViewModel.PickList;

namespace NORVOTRO.View.PickList
{
    /// <summary>
    /// Interaction logic for PickListView.xaml
    /// </summary>
    public partial class PickListView : BaseDialogView
    {
        /// <summary>
        /// Holds the background saved on mouse enter so that mouse leave can restore it. Both lists
        /// share this single field.
        /// </summary>
        private Brush _oldColor;

        public PickListView()
        {
            InitializeComponent();
        }

        private PickListViewModel VM
        {
            // Fetched through PickListViewModel.Get() on each access rather than stored in the
            // view.
            get { return PickListViewModel.Get(); }
        }

        private void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            RemoveXCloseButton();
        }

        private void SNOMEDPickList_MouseEnter(object sender, MouseEventArgs e)
        {
            SNOMEDPickList.Focus();
            _oldColor = SNOMEDPickList.Background;
            SNOMEDPickList.Background = Brushes.Cornsilk;
        }

        private void SNOMEDPickList_MouseLeave(object sender, MouseEventArgs e)
        {
            SNOMEDPickList.Background = _oldColor;
        }

        private void PickListItemsGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            PickListItemsGrid.Focus();
            _oldColor = PickListItemsGrid.Background;
            PickListItemsGrid.Background = Brushes.Cornsilk;
        }

        private void PickListItemsGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            PickListItemsGrid.Background = _oldColor;
        }

        private void CBItem_Click(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb != null)
            {
                // The checkbox's DataContext is the row it sits in, which is then cast to
                // ItemRecord.
                var item = cb.DataContext;
                VM.SelectedItem = (ItemRecord)item;
            }
        }

        private void CBItem_Unchecked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb != null)
            {
                // The combo box to reset is carried in the checkbox's Tag.
                var cbo = (ComboBox) cb.Tag;
                // ReSharper disable once PossibleNullReferenceException
                cbo.SelectedIndex = 0;
            }
        }
    }
}
