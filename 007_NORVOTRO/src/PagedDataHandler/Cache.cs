/*
 * Keeps a window of at most two pages of StringId rows fetched from an IDataPageRetriever, and
 * flattens that window into ItemList for display. The constructor first reads one row from each
 * end of the whole list to record its first and last items. LoadFirstTwoPages or SearchForElement
 * then fill the window by reading downward from a start text. UpdateList slides the window one
 * page up or down and replaces the page at that edge. Row size, the end items, the seen IENs and
 * the end-of-data flag are static, so every Cache instance shares them, and LoadItemList must run
 * after each change to the pages to rebuild ItemList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORVOTRO.Model;

namespace PagedDataHandler
{
    public class Cache
    {
        /// <summary>
        /// IENs of every row loaded so far, each kept once; entries are only ever added, and
        /// RowCount counts them.
        /// </summary>
        private static readonly List<long> IENList = new List<long>();
        /// <summary>
        /// Static and overwritten by each constructor; the index math in DataPage reads it
        /// directly.
        /// </summary>
        private static int _rowsPerPage;
        private readonly IList<StringId> _itemList = new List<StringId>();
        private readonly IDataPageRetriever _dataSupply;
        /// <summary>
        /// One or two pages, with index 0 above index 1 in list order; it stays null until
        /// LoadTwoPages runs, so a window must be loaded before EntireListCached is read on a
        /// non-empty source.
        /// </summary>
        private DataPage[] _cachePages;
        private static StringId _firstListItem;
        private static StringId _lastListItem;
        /// <summary>
        /// Set once any loaded page ends on the list's last item; it is only ever or-ed, so it
        /// stays true afterwards.
        /// </summary>
        private static bool _eofFound;

        /// <summary>
        /// One fetched block of rows plus its page number; PageIndex times the rows per page gives
        /// the global index of its first row.
        /// </summary>
        private struct DataPage
        {
            public readonly IList<StringId> Table;
            public readonly int PageIndex;

            public DataPage(IList<StringId> table, int pageIndex)
            {
                PageIndex = pageIndex;
                Table = table;
            }

            public int HighestIndex
            {
                // The Min drops a fetched extra row from the range: with 44 rows per page, page 2
                // holding 45 rows covers rows 88 through 131.
                get { return LowestIndexValue + Math.Min(Table.Count, _rowsPerPage) - 1; }
            }

            public StringId FirstItem
            {
                // A page with no rows yields an empty StringId rather than throwing.
                get { return RowCount > 0 ? Table[0]: new StringId(); }
            }

            public string FirstValue
            {
                get { return FirstItem.Str; }
            }

            public StringId LastItem
            {
                get { return RowCount > 0 ? Table[Table.Count - 1] : new StringId(); }
            }

            public string LastValue
            {
                get { return LastItem.Str; }
            }

            public int LowestIndexValue
            {
                // Probe pages and pages loaded through RetrieveData_CacheIt use index -1, which
                // gives -44 at 44 rows per page.
                get { return PageIndex * _rowsPerPage; }
            }

            public int RowCount
            {
                get { return Table.Count; }
            }
        }

        /// <summary>
        /// The constructor already makes one or two calls to the supplier to find the ends of the
        /// list.
        /// </summary>
        public Cache(IDataPageRetriever dataSupplier, int rowsPerPage = 44)
        {
            _dataSupply = dataSupplier;
            _rowsPerPage = rowsPerPage;
            GetFirstLastListItems();
        }

        /// <summary>
        /// True when the window's first and last rows equal the list's ends, or when the source is
        /// empty.
        /// </summary>
        public bool EntireListCached
        {
            get
            {
                //Data source is empty, so return true. Meaning nothing more to be loaded
                if (RowCount == 0 || _firstListItem == null)
                    return true;

                //Check what is fetched contains the properties "FirstItem" and "LastItem"
                return _firstListItem.CompareTo(FirstItem) == 0 && _lastListItem.CompareTo(LastItem) == 0;
            }
        }

        private StringId FirstItem
        {
            get { return _cachePages.Length > 0 ? _cachePages[0].FirstItem : new StringId(); }
        }

        private string FirstValue
        {
            get { return FirstItem.Str; }
        }

        private bool IsRowCachedInPage(int pageNumber, int rowIndex)
        {
            return rowIndex <= _cachePages[pageNumber].HighestIndex &&
                   rowIndex >= _cachePages[pageNumber].LowestIndexValue;
        }

        public IList<StringId> ItemList
        {
            get { return _itemList; }
        }

        private StringId LastItem
        {
            get { return _cachePages.Length > 0 ? _cachePages[_cachePages.Length - 1].LastItem : new StringId(); }
        }

        private string LastValue
        {
            get { return LastItem.Str; }
        }

        private int RowCount
        {
            // This is an estimate: until the end of the data has been loaded, one extra page is
            // added, so the count runs ahead of the rows actually seen.
            get { return IENList.Count + (_eofFound ? 0 : _rowsPerPage); }
        }

        /// <summary>
        /// Reads one row upward from an empty text to find the last item. If exactly one row comes
        /// back, it reads one row downward to get the first item; otherwise the first row of that
        /// same table is used. On an empty source both stay null.
        /// </summary>
        private void GetFirstLastListItems()
        {
            _firstListItem = null;
            _lastListItem = null;

            var lastItemTable = _dataSupply.SupplyPageOfData("", PagedDataConstants.Direction.Up, 1);
            var lastItemPage = new DataPage(lastItemTable, -1);

            if (lastItemPage.RowCount <= 0)
                return;

            _lastListItem = lastItemPage.LastItem;

            if (lastItemPage.RowCount == 1)
            {
                var firstItemTable = _dataSupply.SupplyPageOfData("", PagedDataConstants.Direction.Down, 1);
                var firstItemPage = new DataPage(firstItemTable, -1);

                _firstListItem = firstItemPage.FirstItem;
            }
            else
                _firstListItem = lastItemPage.FirstItem;
        }

        /// <summary>
        /// Tries page 0 first and then page 1. rowIndex % _rowsPerPage gives the offset inside the
        /// page: at 44 rows per page, row 93 is offset 5.
        /// </summary>
        private bool IfPageCached_ThenSetElement(int rowIndex, ref string element)
        {
            if (IsRowCachedInPage(0, rowIndex))
            {
                element = _cachePages[0].Table[rowIndex % _rowsPerPage].Str;
                return true;
            }

            if (IsRowCachedInPage(1, rowIndex))
            {
                element = _cachePages[1].Table[rowIndex % _rowsPerPage].Str;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds ItemList from every cached page, top page first.
        /// </summary>
        private void LoadItemList()
        {
            _itemList.Clear();

            //used for testing duplicates
            var testList = new List<string>();

            //force a blank line if on the first list item as the nested data model doesn't return one
            if (FirstItem.CompareTo(_firstListItem) == 0)
               _itemList.Add(new StringId());

            // A row whose SIEN is already listed is skipped, so a row present in both pages
            // appears only once and keeps its first position.
            foreach (DataPage page in _cachePages)
            {
                // ReSharper disable once ForeachCanBeConvertedToQueryUsingAnotherGetEnumerator - more readable this way, leave alone
                foreach (StringId item in page.Table)
                {
                    if (testList.Contains(item.SIEN))
                        continue;

                    testList.Add(item.SIEN);
                    _itemList.Add(item);
                }
            }
        }

        /// <summary>
        /// Fetches one page and records its rows' IENs and whether it reached the list end.
        /// </summary>
        private DataPage LoadPage(string fromText, PagedDataConstants.Direction direction, int pageIndex)
        {
            var rowsToGet = _rowsPerPage;
            // A plain start text gets one extra row (44 becomes 45); an empty text or a search key
            // containing '~' gets exactly a page.
            if (!String.IsNullOrEmpty(fromText) && !fromText.Contains('~'))
                rowsToGet += 1;

            var page = new DataPage(_dataSupply.SupplyPageOfData(fromText, direction, rowsToGet), pageIndex);

            _eofFound = _eofFound || page.LastItem.CompareTo(_lastListItem) == 0;

           
            foreach (StringId item in page.Table.Where(item => !IENList.Contains(item.IEN)))
                IENList.Add(item.IEN);

            return page;
        }

        /// <summary>
        /// Loads page 0 downward from searchFrom and, when it is full, loads page 1 from page 0's
        /// last value. Returns whether ItemList has anything.
        /// </summary>
        private bool LoadTwoPages(string searchFrom, PagedDataConstants.Direction direction)
        {
            var newPage = LoadPage(searchFrom, direction, 0);
            // There are not enough rows to fill two pages, load only one page
            if (newPage.RowCount < _rowsPerPage)
            {
                _cachePages = new[] {newPage};
            }
            else
            {
                _cachePages = new[] { newPage, LoadPage(newPage.LastValue, direction, 1) };
            }

            LoadItemList();
            return ItemList.Count > 0;
        }

        /// <summary>
        /// Maps a row to its page (row 100 at 44 per page is page 2). It fetches only when that
        /// page lies above page 0 or below page 1, and returns null for rows inside the window.
        /// </summary>
        private string RetrieveData_CacheIt_ThenReturnElement(int rowIndex)
        {
            string element = null;

            int pageIndex = rowIndex / _rowsPerPage;
            var direction = pageIndex < _cachePages[0].PageIndex
                ? PagedDataConstants.Direction.Up
                : pageIndex > _cachePages[1].PageIndex
                    ? PagedDataConstants.Direction.Down
                    : PagedDataConstants.Direction.Same;
            string startFrom = "";
            int goner = -1;
            int stayer = -1;

            switch (direction)
            {
                case PagedDataConstants.Direction.Up:
                    startFrom = _cachePages[0].FirstValue;
                    goner = 0;
                    stayer = 1;
                    break;

                case PagedDataConstants.Direction.Down:
                    startFrom = _cachePages[1].LastValue;
                    goner = 1;
                    stayer = 0;
                    break;
            }

            if (direction != PagedDataConstants.Direction.Same)
            {
                DataPage loadedPage = LoadPage(startFrom, direction, pageIndex);
                if (loadedPage.RowCount > 0)
                {
                    // The page on the far side is dropped and the old near page moves over: going
                    // down, page 1 becomes page 0 and the new page becomes page 1.
                    _cachePages[stayer] = _cachePages[goner];
                    _cachePages[goner] = loadedPage;
                    // Calls back into RetrieveElement, which now finds the row cached or repeats
                    // the fetch.
                    element = RetrieveElement(rowIndex);
                }
            }

            return element;
        }

        /// <summary>
        /// Slides the window one page from startFrom. A single cached page gains the new page on
        /// the requested side; with two pages, the far page is dropped as in
        /// RetrieveData_CacheIt_ThenReturnElement. Returns false for Same or when the fetch is
        /// empty.
        /// </summary>
        private bool RetrieveData_CacheIt(string startFrom, PagedDataConstants.Direction direction)
        {
            bool success = false;

            int goner = -1;
            int stayer = -1;

            switch (direction)
            {
                case PagedDataConstants.Direction.Up:
                    goner = 0;
                    stayer = 1;
                    break;

                case PagedDataConstants.Direction.Down:
                    goner = 1;
                    stayer = 0;
                    break;
            }

            if (direction != PagedDataConstants.Direction.Same)
            {
                DataPage newPage = LoadPage(startFrom, direction, -1);
                success = newPage.RowCount > 0;
                if (success && _cachePages.Length < 2)
                    _cachePages = direction == PagedDataConstants.Direction.Up
                        ? new[] { newPage, _cachePages[0] }
                        : new[] { _cachePages[0], newPage };
                else if (success)
                {
                    _cachePages[stayer] = _cachePages[goner];
                    _cachePages[goner] = newPage;
                }
            }

            return success;
        }

        public void LoadFirstTwoPages()
        {
            LoadTwoPages("", PagedDataConstants.Direction.Down);
        }

        /// <summary>
        /// Serves a row from the cached pages, fetching and shifting the window only on a miss.
        /// </summary>
        private string RetrieveElement(int rowIndex)
        {
            string element = null;

            if (!IfPageCached_ThenSetElement(rowIndex, ref element))
                element = RetrieveData_CacheIt_ThenReturnElement(rowIndex);

            return element;
        }

        public void SearchForElement(string searchValue)
        {
            // Lowers the last character by one and appends '~' so the downward read starts just
            // before every value with the typed prefix; "AB" becomes "AA~". The whole value is
            // upper-cased, and an empty value throws.
            string truncated = searchValue.Substring(0, searchValue.Length - 1).ToUpper();
            char lastChar = char.ToUpper(searchValue[searchValue.Length - 1]);
            lastChar--;

            truncated += lastChar + "~";

            // The key is read as-is, without the extra row, because it contains '~'.
            LoadTwoPages(truncated, PagedDataConstants.Direction.Down);
        }

        /// <summary>
        /// Proceeds only when startFrom is blank or equals the window's edge value in that
        /// direction. For example, Down with startFrom equal to LastValue loads the next page from
        /// it, then rebuilds ItemList.
        /// </summary>
        public bool UpdateList(string startFrom, PagedDataConstants.Direction direction)
        {
            //Patch to prevent empty line from getting removed from ListView
            bool success = String.IsNullOrEmpty(startFrom.Trim());

            if (!success)
            {
                switch (direction)
                {
                    case PagedDataConstants.Direction.Down:
                        success = startFrom == LastValue;
                        break;

                    case PagedDataConstants.Direction.Up:
                        success = startFrom == FirstValue;
                        break;
                }
            }

            if (success)
                success = RetrieveData_CacheIt(startFrom, direction);

            if (success)
                LoadItemList();

            return success;
        }
    }
}
