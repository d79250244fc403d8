/*
 * Hosts a list dialog whose ListView is handed to a paged data handler at construction, so the
 * handler fills the grid while this view forwards scroll events to it until the whole list is
 * cached. Double-clicking a selected row runs the OK button's command with that row, and selecting
 * a row scrolls it into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NORVOTRO.Base;

namespace NORVOTRO.View.PickList
{
    /// <summary>
    /// Interaction logic for GetInputView.xaml
    /// </summary>
    public partial class GetInputView : BaseDialogView
    {
        private readonly PagedDataHandler.PagedDataHandlerListView _pagedDataHandler;
        /// <summary>
        /// Kept in a field so that ItemsGrid_ScrollChanged can remove and re-add the same delegate
        /// instance that the constructor attached.
        /// </summary>
        private readonly ScrollChangedEventHandler _itemGridScrollChangedEventHandler;

        public GetInputView(Window owner, PagedDataHandler.PagedDataHandlerListView pagedDataHandler)
        {
            InitializeComponent();
            Owner = owner;

            _pagedDataHandler = pagedDataHandler;
            _pagedDataHandler.ListView = ItemsGrid;

            _itemGridScrollChangedEventHandler = ItemsGrid_ScrollChanged;
            ItemsGrid.AddHandler(ScrollViewer.ScrollChangedEvent, _itemGridScrollChangedEventHandler);
        }

        private void ItemsGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element toward the grid. Only a click inside a selected
            // ListViewItem reaches the OK command, so double-clicks on headers, scrollbars or
            // unselected rows do nothing.
            for (var d = (DependencyObject)e.OriginalSource; d != null && !ReferenceEquals(d, ItemsGrid); d = VisualTreeHelper.GetParent(d))
            {
                if (d.GetType() != typeof(ListViewItem))
                    continue;
                if (!((ListViewItem)d).IsSelected)
                    break;
                // ReSharper disable once PossibleNullReferenceException
                BtnOk.Command.Execute(ItemsGrid.SelectedItem);
                return;
            }
        }

        private void ItemsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ItemsGrid.SelectedItem != null)
                ItemsGrid.ScrollIntoView(ItemsGrid.SelectedItem);
        }

        private void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ItemsGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (!_pagedDataHandler.EntireListCached)
            {
                // The handler is detached while ListView_Scroll runs, so any scroll changes raised
                // during that call are not routed back here. The finally block re-attaches it even
                // if paging throws.
                ItemsGrid.RemoveHandler(ScrollViewer.ScrollChangedEvent, _itemGridScrollChangedEventHandler);
                try
                {
                    _pagedDataHandler.ListView_Scroll(e);
                }
                finally
                {
                    ItemsGrid.AddHandler(ScrollViewer.ScrollChangedEvent, _itemGridScrollChangedEventHandler);
                }
            }
        }
    }
}
