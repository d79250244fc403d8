using System.Windows;
using cyveLix.Model;
using cyveLix.ViewModel;

namespace cyveLix.View
{
    /// <summary>
    /// The pick lists of the visit (MainViewModel), created by EHRComponent. Checking an item adds
    /// it to the visit, unchecking removes it.
    /// </summary>
    public partial class MainView
    {
        public MainView()
        {
            InitializeComponent();
        }

        private MainViewModel ViewModel
        {
            get { return DataContext as MainViewModel; }
        }

        /// <summary>The view model starts following the patient and visit once it is shown.</summary>
        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null || ViewModel.Initialized) return;
            ViewModel.Initialized = true;
            ViewModel.UpdateSubscription();
        }

        private void ItemsList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ViewModel != null) ViewModel.LBWidth = ItemsList.ActualWidth;
        }

        private void Item_Click(object sender, RoutedEventArgs e)
        {
            var item = (ItemRecord)((FrameworkElement)sender).DataContext;
            ViewModel.SelectedItem = item;
            if (item.IsSelected)
                ViewModel.ItemChecked();
            else
                ViewModel.ItemUnchecked(true);
        }
    }
}
