/*
 * Code-behind for a quick pick manager dialog that mirrors the grid's multi-selection into
 * QuickPickManagerViewModel. It also has a button that drops items with zero frequency from the
 * selection.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using NORVOTRO.Base;
using NORVOTRO.Model;
using NORVOTRO.ViewModel.PickList;

namespace NORVOTRO.View.PickList
{
    /// <summary>
    /// Interaction logic for QuickPickManagerView.xaml
    /// </summary>
    public partial class QuickPickManagerView : BaseDialogView
    {
        public QuickPickManagerView()
        {
this.InitializeComponent();
        }

        private void btnZeroFreq_Click(object sender, RoutedEventArgs e)
        {
            // Iterates over a copy, because removing from SelectedItems while enumerating it
            // directly would invalidate the enumerator.
            foreach (object oItem in new ArrayList(ItemsGrid.SelectedItems))
            {
                var recItem = (ItemRecord) oItem;
                if (recItem.Freq == 0)
                    ItemsGrid.SelectedItems.Remove(oItem);
            }
        }

        private void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            RemoveXCloseButton();
        }

        private void ItemsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new collection is built on each change and assigned whole, so the view model
            // receives a separate list instead of the grid's live SelectedItems.
            var lstItemSelectedRecords = new ObservableCollection<ItemRecord>();
            foreach (ItemRecord item in ItemsGrid.SelectedItems)
            {
                lstItemSelectedRecords.Add(item);
            }
            QuickPickManagerViewModel.Get().SelectedItems = lstItemSelectedRecords;
            if (lstItemSelectedRecords.Count > 0)
            {
                QuickPickManagerViewModel.Get().SelectedItem.IsSelected = true;
            }
            ItemsGrid.Focus();
        }
    }
}
