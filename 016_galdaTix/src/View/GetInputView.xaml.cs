/*
 * Shows a list dialog whose rows come through a paged data handler. The constructor gives the
 * handler the ItemsGrid and subscribes to the grid's scroll events. Each scroll is passed to the
 * handler until it reports the entire list cached. Double-clicking a selected row runs the OK
 * button's command with that item.
 */
namespace galdaTix.View {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using NORVOTRO.Base;
    
    
    public partial class GetInputView : BaseDialogView
    {
        private readonly PagedDataHandler.ListViewPagedDataHandlerClass pagedDataHandler;
        /// <summary>
        /// Kept in a field so the same delegate instance can be removed and re-added around each
        /// forwarded scroll.
        /// </summary>
        private readonly ScrollChangedEventHandler itemGridScrollChangedEventHandler;

        public GetInputView(Window owner,
            PagedDataHandler.ListViewPagedDataHandlerClass pagedDataHandler)
        {
            this.InitializeComponent();
            this.Owner = owner;
            this.pagedDataHandler = pagedDataHandler;
            this.pagedDataHandler.ListView = ItemsGrid;
            this.itemGridScrollChangedEventHandler = this.ItemsGrid_ScrollChanged;
            ItemsGrid.AddHandler(ScrollViewer.ScrollChangedEvent, this.itemGridScrollChangedEventHandler);
        }

        private void ItemsGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element and stops at the first
            // ListViewItem or at the grid itself, so clicks on headers or empty space do nothing.
            DependencyObject obj = (DependencyObject)e.OriginalSource;
            while (obj != null && obj != ItemsGrid)
            {
                if (obj.GetType() == typeof(ListViewItem))
                {

                    // A double-click on a row that is not selected is ignored.
                    if (((ListViewItem)obj).IsSelected)
                    {
                        this.btnOK.Command.Execute(this.ItemsGrid.SelectedItem);
                    }
                    break;
                }
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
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
            if (this.pagedDataHandler.EntireListCached)
                return;

            // Unsubscribes while the handler runs, so ScrollChanged events raised during
            // ListView_Scroll do not re-enter this method.
            ItemsGrid.RemoveHandler(ScrollViewer.ScrollChangedEvent, this.itemGridScrollChangedEventHandler);
            try
            {
                this.pagedDataHandler.ListView_Scroll(e);
            }
            finally
            {
                // Runs in finally, so scrolling stays wired even if ListView_Scroll throws.
                ItemsGrid.AddHandler(ScrollViewer.ScrollChangedEvent, this.itemGridScrollChangedEventHandler);
            }
        }
    }
}
