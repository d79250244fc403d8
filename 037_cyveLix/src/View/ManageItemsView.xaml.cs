using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using cyveLix.Model;
using cyveLix.ViewModel;

namespace cyveLix.View
{
    /// <summary>
    /// Manages the items of the pick list categories (ManageItemsViewModel); ExportGrid is the
    /// grid the export copies.
    /// </summary>
    public partial class ManageItemsView
    {
        public ManageItemsView()
        {
            InitializeComponent();
        }

        private void ItemsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ManageItemsViewModel)DataContext).SelectedItems = new ObservableCollection<ItemRecord>(ItemsGrid.SelectedItems.Cast<ItemRecord>());
        }
    }
}
