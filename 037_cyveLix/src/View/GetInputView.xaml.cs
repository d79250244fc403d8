using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NORVOTRO.Base;
using PagedDataHandler;

namespace cyveLix.View
{
	/// <summary>
	/// Dialog for getting input from user.
	/// Typical input will be selecting from a list loaded from an xml query.
	/// </summary>
	public partial class GetInputView
	{
		/// <summary>
		/// PagedDataHandler parameter for the view.  E.g. the query and data loader, for the drop-down or the results.
		/// </summary>
		private readonly PagedDataHandlerListView _pagedDataHandler;

		/// <summary>
		/// Reusable event handler for grid scroll changed event.
		/// Must store handler unless you wish to generate memory leaks and be in a world of pain constantly removing event handlers when you do not expect to.
		/// </summary>
		private readonly ScrollChangedEventHandler _itemGridScrollChangedEventHandler;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">Parent window.</param>
		/// <param name="pagedDataHandler">PagedDataHandler parameter for the view.  E.g. the query and data loader, for the drop-down or the results.</param>
		public GetInputView(Window owner, PagedDataHandlerListView pagedDataHandler)
		{
			InitializeComponent();
			Owner = owner;
			
			_pagedDataHandler = pagedDataHandler;
			// The handler is given the list it fills before the scroll handler is attached, so
			// scroll events always find a list to load into.
			_pagedDataHandler.ListView = ItemsGrid;

			// Adding in separate line as have had trouble before adding a handler without a variable reference it becomes trickier to remove.
			// xaml version not always compatible either, for some reason.
			_itemGridScrollChangedEventHandler = ItemsGrid_ScrollChanged;
			// The same stored delegate instance is needed later so RemoveHandler can find and
			// detach it.
			ItemsGrid.AddHandler(ScrollViewer.ScrollChangedEvent, _itemGridScrollChangedEventHandler);
		}

		/// <summary>
		/// Event handler for list Double click.
		/// </summary>
		private void ItemsGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Recurse up visual tree looking for a ListViewItem that was clicked on.
			// Careful to continue if one like the scroll bar, not if one not like list view item.
			for (var parent = (DependencyObject)e.OriginalSource; parent != null && !Equals(parent, ItemsGrid); parent = VisualTreeHelper.GetParent(parent))
			{
				// Matches the exact type only, so a subclass of ListViewItem would not count as a
				// row here.
				if (parent.GetType() == typeof(ListViewItem))
				{
					// Found.
					if (((ListViewItem)parent).IsSelected == false)
					{
						// Whitespace clicked.
						break;
					}

					// Runs the OK button's command with the selected row, so a double-click
					// confirms the same way OK does.
					BtnOk.Command.Execute(ItemsGrid.SelectedItem);
					break;
				}
			}
		}

		/// <summary>
		/// Event handler for list selection change.
		/// </summary>
		private void ItemsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Null when the selection is cleared, for example while the list is reloaded; there is
			// then nothing to scroll to.
			if (ItemsGrid.SelectedItem != null)
			{
				// Scroll to the selection if it is off list, so we can always see it (otherwise selected item can move back to last selectable Item if new list is empty).
				ItemsGrid.ScrollIntoView(ItemsGrid.SelectedItem);
			}
		}

		/// <summary>
		/// Event handler for view load.
		/// </summary>
		private void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
		{
			// Put after other initializations to ensure it is run - might not always be run at construction.
			RemoveXCloseButton();
		}

		/// <summary>
		/// Event handler for list scroll.
		/// </summary>
		private void ItemsGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Once the whole list is cached there is nothing more to load, so scrolling no longer
			// reaches the paged handler and the handler is not removed and re-added.
			if (!_pagedDataHandler.EntireListCached)
			{
				// Override events to prevent cascaded events.
				// This is event for scrollviewer but seems to be bubbling up.
				// See the comments in the reused event handler for more information.
				ItemsGrid.RemoveHandler(ScrollViewer.ScrollChangedEvent, _itemGridScrollChangedEventHandler);
				// ScrollChanged raised while the handler loads and the view adjusts is not handled
				// again, since the handler is detached until loading ends.
				try
				{
					_pagedDataHandler.ListView_Scroll(e);
				}
				finally
				{
					// Re-adding in finally keeps paging alive even if loading a page throws;
					// without it the list would stop loading further pages for the rest of the
					// dialog's life.
					ItemsGrid.AddHandler(ScrollViewer.ScrollChangedEvent, _itemGridScrollChangedEventHandler);
				}
			}
		}
	}
}
