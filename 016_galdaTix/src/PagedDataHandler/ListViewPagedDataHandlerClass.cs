/*
 * Feeds a WPF ListView from a paging Cache of StringId rows. InitializeItems loads the cache's
 * first two pages into Items. After that, the host passes each scroll event to ListView_Scroll,
 * which reads the visible rows from the list's panel, finds the scroll direction, and asks the
 * cache for a new window starting at the name on the leading edge. SearchForItem moves the cache
 * to a search text instead. Both paths refill Items through LoadGrid, so Items and ListView must
 * be set first.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using galdaTix.Model;

namespace PagedDataHandler
{
    /// <summary>
    /// 007's PagedDataHandlerListView over this part's Cache and StringId: binds a Cache to a WPF
    /// ListView, reloading the two cached pages as the user scrolls past their edges or searches.
    /// </summary>
    public class ListViewPagedDataHandlerClass
    {
        private readonly int _itemsPerPage;
        private readonly Cache _memoryCache;
        private PagedDataConstants.Direction _direction;
        private string _startFrom;
        private int _scrollToRow;
        /// <summary>
        /// Set while a reload runs, so that scroll events arriving meanwhile are ignored instead of
        /// starting another reload.
        /// </summary>
        private bool _scrolling;
        private int _firstVisibleRowIndex;
        private int _visibleRowsCount;
        private PagedDataConstants.Direction _verticalScrollDirection = PagedDataConstants.Direction.Down;

        public ListViewPagedDataHandlerClass(Cache cache, int itemsPerPage = 44)
        {
            _memoryCache = cache;
            _itemsPerPage = itemsPerPage;
            ItemSelected = false;
        }

        public bool EntireListCached
        {
            get { return _memoryCache.EntireListCached; }
        }

        public bool ItemSelected { get; private set; }

        public ObservableCollection<StringId> Items { get; set; }

        public ListView ListView { get; set; }

        private void ListView_GetData()
        {
            if (_scrolling)
                return;

            _scrolling = true;
            try
            {
                // Inclusive index of the bottom visible row: with first row 10 and 20 rows
                // visible, it is 29.
                int lastVisibleRow = _firstVisibleRowIndex + _visibleRowsCount - 1;
                if (_verticalScrollDirection != PagedDataConstants.Direction.Same)
                {
                    string startFrom = "";

                    _scrollToRow = 0;
                    if (_verticalScrollDirection == PagedDataConstants.Direction.Up)
                    {
                        // An empty name gives the cache no start text, so the name in the row
                        // after it is used instead.
                        if (String.IsNullOrEmpty(Items[_firstVisibleRowIndex].Str))
                        {
                            startFrom = Items[_firstVisibleRowIndex + 1].Str;
                        }
                        else
                        {
                            startFrom = Items[_firstVisibleRowIndex].Str;
                        }

                        _scrollToRow = _firstVisibleRowIndex + _itemsPerPage - 1;
                    }

                    if (_verticalScrollDirection == PagedDataConstants.Direction.Down)
                    {
                        if (String.IsNullOrEmpty(Items[lastVisibleRow].Str))
                        {
                            //hack fix for moving to next page, empty top line
                            startFrom = Items[lastVisibleRow + 1].Str;
                        }
                        else
                        {
                            startFrom = Items[lastVisibleRow].Str;
                        }

                       _scrollToRow = _firstVisibleRowIndex + _itemsPerPage + 1;

                    }

                    // The grid is reloaded only when the cache reports that its list changed; the
                    // chosen start text is then also the row scrolled to.
                    if (_memoryCache.UpdateList(startFrom, _verticalScrollDirection))
                    {
                        _startFrom = startFrom;
                        _direction = _verticalScrollDirection;
                        LoadGrid(_startFrom);
                    }
                }
            }
            finally
            {
                // Cleared even if the cache or the reload throws; otherwise every later scroll
                // would return early and no more data would load.
                _scrolling = false;
            }
        }

        private void LoadGrid(string scrollToValue = "")
        {
            Items.Clear();
            bool firstRow = false;

            if (_memoryCache.ItemList.Count > 0)
            {
                for (int i = 0; i < _memoryCache.ItemList.Count; i++)
                {
                    Items.Add(_memoryCache.ItemList[i]);
                    // Only the first row whose trimmed name starts with the trimmed start text,
                    // ignoring case under en-US rules, is scrolled into view; with no start text,
                    // nothing scrolls.
                    if (!String.IsNullOrEmpty(scrollToValue) && !firstRow &&
                        !String.IsNullOrEmpty(_memoryCache.ItemList[i].Str))
                    {
                        firstRow = _memoryCache.ItemList[i].Str.Trim()
                            .StartsWith(scrollToValue.Trim(), true, new CultureInfo("en-US"));

                        if (firstRow)
                            ListView.ScrollIntoView(_memoryCache.ItemList[i]);
                    }
                }
            }
        }

        private int ListView_FirstVisibleItem(ListView lv)
        {
            if (lv.Items.Count == 0)
                return -1;

            // The panel's vertical offset and viewport height are truncated and taken as the first
            // visible row index and the visible row count.
            return (int) ListView_ItemsPanel(lv).VerticalOffset;
        }

        private VirtualizingStackPanel ListView_ItemsPanel(ListView lv)
        {
            // Returns the parent of the first realized item container, or null when no container
            // is realized.
            for (int i = 0; i < lv.Items.Count; i++)
            {
                var container = lv.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                if (container != null)
                    return VisualTreeHelper.GetParent(container) as VirtualizingStackPanel;
            }

            return null;
        }

        private bool ListView_IsItemVisible(ListView lv, int index)
        {
            if (lv.Items.Count == 0)
                return false;

            int first = ListView_FirstVisibleItem(lv);
            int last = ListView_VisibleItemCount(lv);

            // The range is inclusive at both ends, so it spans one row more than the visible
            // count.
            return (index >= first) && (index <= (first + last));
        }

        private int ListView_VisibleItemCount(ListView lv)
        {
            if (lv.Items.Count == 0)
                return 0;

            return (int) ListView_ItemsPanel(lv).ViewportHeight;
        }

        public void InitializeItems()
        {
            _memoryCache.LoadFirstTwoPages();
            LoadGrid();
        }

        public void ListView_Scroll(ScrollChangedEventArgs e)
        {
            if (_scrolling)
                return;

            _firstVisibleRowIndex = ListView_FirstVisibleItem(ListView);
            _visibleRowsCount = ListView_VisibleItemCount(ListView);

            // A zero change means Same, which ListView_GetData ignores; a positive change is Down
            // and a negative one is Up.
            _verticalScrollDirection = e.VerticalChange.Equals(0) ?
                PagedDataConstants.Direction.Same : e.VerticalChange > 0 ?
                    PagedDataConstants.Direction.Down : PagedDataConstants.Direction.Up;

            ListView_GetData();
            e.Handled = true;
        }

        public StringId SearchForItem(string searchValue)
        {
            var si = searchValue;
            if (!String.IsNullOrEmpty(si))
            {
                // A one-letter search is padded with A before the cache search, so "M" becomes
                // "MA"; the grid then scrolls using the text as typed.
                if (si.Length == 1)
                    si += "A";

                _memoryCache.SearchForElement(si);
                LoadGrid(searchValue);

                // Returns the first loaded row whose upper-cased name starts with the upper-cased
                // search text, or null when none matches.
                return Items.FirstOrDefault(item => item.Str.ToUpper().StartsWith(searchValue.ToUpper()));
            }
            
            return null;
        }

    }
}
