using System;
using System.Collections.Generic;
using System.Linq;
using galdaTix.Model;

namespace PagedDataHandler
{
    /// <summary>
    /// This class adds to the CacheBase a paging mechanism that requests the list from the front end in chunks
    /// </summary>
    /// <remarks>
    /// 
    /// This cache can be used to cache two paged tables: in front (Up) and backwards (Down).  
    /// 
    /// Initially, the list consists of 2 tables of data, _cachePages[0] and _cachePages[1]. The idea is that you
    ///  can scroll through both tables from the beginning of the first all the way to the end of the second
    ///  table, then both tables get moved (_cachePages[0] = _cachePages[1], _cachePages[1] = LoadData() + next 
    ///  pages of data).  In other words, it will appear like a "rolling" set of data if you scroll from the 
    ///  beginning of the list to the end.
    /// </remarks>
    public class Cache
    {
        /// <summary>
        /// This constructor queries the supplier right away, making up to two one-row requests. It
        /// also overwrites the static page size shared by every Cache.
        /// </summary>
        public Cache(IDataPageRetriever dataSupplier, int rowsPerPage = 44)
        {
            _dataSupply = dataSupplier;
            _rowsPerPage = rowsPerPage;

            GetFirstLastListItems();
        }

        /// <summary>
        /// Determines whether the entire list has already been cached
        /// </summary>
        public bool EntireListCached
        {
            get
            {
                // An empty list counts as fully cached. Otherwise both ends of the cached pages
                // must match the list's known first and last items.
                return ((RowCount == 0) || (_firstListItem == null) ||
                        ((_firstListItem.CompareTo(FirstItem) == 0) &&
                         (_lastListItem.CompareTo(LastItem) == 0)));
            }
        }

        /// <summary>
        /// The first item in the list
        /// </summary>
        public StringId FirstItem
        {
            get
            {
                if (_cachePages.Count() == 0) return new StringId("", "");
                return _cachePages[0].FirstItem;
            }
        }

        /// <summary>
        /// The first Value in the list
        /// </summary>
        public string FirstValue
        {
            get { return FirstItem.Str; }
        }

        /// <summary>
        /// Determines whether or no the given row is in the given page
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private bool IsRowCachedInPage(int pageNumber, int rowIndex)
        {
            return (rowIndex <= _cachePages[pageNumber].HighestIndex
                    && rowIndex >= _cachePages[pageNumber].LowestIndexValue);
        }

        /// <summary>
        /// The list of items in the list
        /// </summary>
        public IList<StringId> ItemList
        {
            get { return _itemList; }
            set { _itemList = value; }
        }

        /// <summary>
        /// The last item in the list
        /// </summary>
        public StringId LastItem
        {
            get
            {
                if (_cachePages.Count() == 0) return new StringId("", "");
                return _cachePages[_cachePages.Count() - 1].LastItem;
            }
        }

        /// <summary>
        /// The last value in the list
        /// </summary>
        public string LastValue { get { return LastItem.Str; } }

        /// <summary>
        /// The number of rows in the _itemList
        /// </summary>
        public int RowCount
        {
            get
            {
                // Example with 44 rows per page: 100 known IENs before EOF gives 144; once EOF is
                // found it gives 100.
                return IENList.Count() + (EOFFound ? 0 : _rowsPerPage); // we don't know; sure is more than one page worth but if last cached page is the EOF,
                                                                                // not sure how many are left to be cached; just saying its one or MORE pages here
                // FYI - the IEN list (which is a static variable list) contains all of the IEN's in the entire record set (list)
            }
        }

        /// <summary>
        /// Loads the first and last items into class variables
        /// </summary>
        private void GetFirstLastListItems()
        {
            _firstListItem = null;
            _lastListItem = null;

            // A one-row Up request from the empty start supplies the last item. If it returns
            // nothing, both ends stay null.
            var page = new DataPage(_dataSupply.SupplyPageOfData("", PagedDataConstants.Direction.Up, 1), -1);
            if (page.RowCount <= 0) return;

            _lastListItem = page.LastItem;

            // When only one row comes back, a separate one-row Down request supplies the first
            // item.
            if (page.RowCount == 1)
            {
                var pages = new DataPage(_dataSupply.SupplyPageOfData("", PagedDataConstants.Direction.Down, 1), -1);
                _firstListItem = pages.FirstItem;
            }
            else _firstListItem = page.FirstItem;
        }

        private bool IfPageCached_ThenSetElement(int rowIndex, int columnIndex, ref string element)
        {
            var processedReq = false;
            if (IsRowCachedInPage(0, rowIndex)) // see if element is in the constant page
            {
                // The position within the page is the row modulo the page size. Example: row 100
                // with 44 rows per page is page 2, position 12.
                element = _cachePages[0].Table[rowIndex % _rowsPerPage].Str;
                processedReq = true;
            }
            else if (IsRowCachedInPage(1, rowIndex)) // see if element is in the dynamic page
            {
                element = _cachePages[1].Table[rowIndex % _rowsPerPage].Str;
                processedReq = true;
            }
            return processedReq;
        }

        /// <summary>
        /// Loads the list of items from the static variable
        /// </summary>
        private void LoadItemList()
        {
            _itemList.Clear();

            // Create dup array to do HMS filter since it's too fast to do in one loop (you don't see updated list)
            var dupHMSList = new List<string>();

            // An empty entry heads the list when the cache starts at the beginning of the list.
            if (FirstItem.CompareTo(_firstListItem) == 0)
                _itemList.Add(new StringId("", ""));

            foreach (var cP in _cachePages)
            {
                // Rows are deduplicated by IEN across both pages, so an item present in both pages
                // is listed once.
                foreach (var listItem in cP.Table)
                    if (!dupHMSList.Contains(listItem.IEN))
                    {
                        dupHMSList.Add(listItem.IEN);
                        _itemList.Add(listItem);
                    }
            }
        }

        // This list with global scope will hold all IEN's from all records.  This allows the cache to know
        // how many records is in a record set so the start and end positions of the vertical scroll bar
        // will accurately reflect where the user is in the record set.
        private static readonly List<long> IENList = new List<long>();

        // This flag indicates that we have already read the end of the queried file at least once...
        // the repercussion of finding this may be that we set the max value = position of last cached item +- accuracy of control (page size)
        private static bool EOFFound;
        private static int _rowsPerPage;

        private static StringId _firstListItem;
        private static StringId _lastListItem;

        /// <summary>
        /// Loads only the first page of results
        /// </summary>
        /// <param name="fromText">The from text.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns></returns>
        private DataPage LoadPage(string fromText, PagedDataConstants.Direction direction, int pageIndex)
        {
            int findGutsRows = _rowsPerPage;
            // A continuation start text gets one extra row, so a page can still hold a full page
            // of new rows if the supplier returns the start row itself. The empty start and search
            // texts ending in '~' do not get it.
            if (!String.IsNullOrEmpty(fromText))
                if (!fromText.Contains('~'))
                    findGutsRows++;

            var dataPage = new DataPage(_dataSupply.SupplyPageOfData(fromText, direction, findGutsRows), pageIndex);

            // Once any page ends on the list's last item, this flag stays set.
            EOFFound = EOFFound || dataPage.LastItem.CompareTo(_lastListItem) == 0;

            foreach (var item in dataPage.Table)
                if (!IENList.Contains(item.Id))
                    IENList.Add(item.Id);

            return dataPage;
        }

        /// <summary>
        /// Loads double pages of results
        /// </summary>
        /// <param name="searchFrom">The search from.</param>
        /// <param name="direction">The direction.</param>
        /// <returns></returns>
        private bool LoadTwoPages(string searchFrom, PagedDataConstants.Direction direction)
        {
            var firstPage = LoadPage(searchFrom, direction, 0);
            // A first page shorter than a full page means the end was reached, so only one page is
            // cached. _cachePages then holds that one page in both slots.
            _cachePages = firstPage.RowCount < _rowsPerPage ? new[] {firstPage, firstPage} : new[] {firstPage, LoadPage(firstPage.LastValue, direction, 1)};

            LoadItemList();
            return ItemList.Count > 0;
        }

        /// <summary>
        /// Supplies the data item and caches it for later retrieval
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <returns></returns>
        private string RetrieveData_CacheIt_ThenReturnElement(int rowIndex, int columnIndex)
        {
            string element = null;
            var pageIndex = rowIndex / _rowsPerPage; // recalculate; wasn't cached or out if ndex error would never have gotten here

            // Direction comes from the requested page relative to the two cached pages. A row
            // between them gives Unknown, and the method returns null.
            var direction = pageIndex < _cachePages[0].PageIndex ? PagedDataConstants.Direction.Up :
                            pageIndex > _cachePages[1].PageIndex ? PagedDataConstants.Direction.Down :
                                                                   PagedDataConstants.Direction.Unknown;

            var searchFrom = "";
            int toTable = -1;
            int fromTable = -1;
            switch (direction)
            {
                case PagedDataConstants.Direction.Up:
                    searchFrom = _cachePages[0].FirstValue;
                    toTable = 0;
                    fromTable = 1;
                    break;
                case PagedDataConstants.Direction.Down:
                    searchFrom = _cachePages[1].LastValue;
                    fromTable = 0;
                    toTable = 1;
                    break;
            }

            if (direction != PagedDataConstants.Direction.Unknown)
            {
                var dataPage = LoadPage(searchFrom, direction, direction == PagedDataConstants.Direction.Up ? _cachePages[0].PageIndex - 1 : _cachePages[1].PageIndex + 1);

                // An empty fetch leaves the cache unchanged and returns null.
                if (dataPage.RowCount > 0) // returned empty list
                {
                    // Up moves page 0 into slot 1 and puts the new page first; Down moves page 1
                    // into slot 0 and puts the new page last.
                    _cachePages[fromTable] = _cachePages[toTable]; //cache from this page
                    _cachePages[toTable] = dataPage; // cache in this page
                    // This re-enters RetrieveElement so the lookup runs against the shifted pages.
                    element = RetrieveElement(rowIndex, columnIndex); // get the element requested now that we're properly aligned
                }
            }

            return element;
        }

        /// <summary>
        /// Supplies the data item and caches it.
        /// </summary>
        /// <param name="startFrom">The start from.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>True = a page of data was loaded from that direction of last [startFrom]</returns>
        private bool RetrieveData_CacheIt(string startFrom, PagedDataConstants.Direction direction)
        {
            bool pageLoaded = false;
            int toTable = -1;
            int fromTable = -1;

            switch (direction)
            {
                case PagedDataConstants.Direction.Up:
                    toTable = 0;
                    fromTable = 1;
                    break;
                case PagedDataConstants.Direction.Down:
                    fromTable = 0;
                    toTable = 1;
                    break;
            }

            if (direction != PagedDataConstants.Direction.Unknown)
            {
                // The page is stored with index -1, so it has no row position of its own.
                var dataPage = LoadPage(startFrom, direction, -1);
                pageLoaded = dataPage.RowCount > 0;

                if (pageLoaded)
                {
                    _cachePages[fromTable] = _cachePages[toTable]; //cache from this page
                    _cachePages[toTable] = dataPage; // cache in this page
                }
            }

            return pageLoaded;
        }

        public void LoadFirstTwoPages()
        {
            LoadTwoPages("", PagedDataConstants.Direction.Down);
        }

        /// <summary>
        /// Returns an element in the list of DataPages
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public string RetrieveElement(int rowIndex, int columnIndex)
        {
            string element = null;
            if (!IfPageCached_ThenSetElement(rowIndex, columnIndex, ref element))
                element = RetrieveData_CacheIt_ThenReturnElement(rowIndex, columnIndex);

            return element;
        }

        public void SearchForElement(string searchValue)
        {
            // searchValue must be non-empty. Example: "SMITH" becomes "SMITG~", which in ASCII
            // order sorts after every "SMITG" entry made of letters and just before "SMITH". The
            // whole value is upper-cased.
            var fromText = searchValue.Substring(0, searchValue.Length - 1).ToUpper();
            var lastLetter = Char.ToUpper(searchValue[searchValue.Length - 1]);
            --lastLetter;
            fromText += lastLetter.ToString() + "~";
            LoadTwoPages(fromText, PagedDataConstants.Direction.Down);
        }

        /// <summary>
        /// Updates the list once the next list is fetched
        /// </summary>
        /// <param name="startFrom">The start from.</param>
        /// <param name="direction">The direction.</param>
        /// <returns></returns>
        public bool UpdateList(string startFrom, PagedDataConstants.Direction direction)
        {
            // startFrom must be non-null. A blank value always triggers a load; otherwise the
            // value must equal the edge value on the side being scrolled.
            var actionNecessary = String.IsNullOrEmpty(startFrom.Trim());
            if (!actionNecessary)
            {
                switch (direction)
                {
                    case PagedDataConstants.Direction.Up:
                        actionNecessary = startFrom == FirstValue;
                        break;
                    case PagedDataConstants.Direction.Down:
                        actionNecessary = startFrom == LastValue;
                        break;
                }
            }
            // Unknown direction or an empty page returns false, and the item list is not rebuilt.
            if (actionNecessary) actionNecessary = RetrieveData_CacheIt(startFrom, direction);
            if (actionNecessary)
                LoadItemList();
            return actionNecessary;
        }

        // This struct exists to make it easy to pass around the page of data you are getting from YOUR SOURCE, the same
        // thing being kept in the incoming dataTable
        public struct DataPage
        {
            public int PageIndex;
            public IList<StringId> Table;

            public DataPage(IList<StringId> table, int pageIndex)
            {
                PageIndex = pageIndex;
                Table = table;
            }

            /// <summary>
            /// The count is capped at the page size because LoadPage may fetch one extra row.
            /// Example: PageIndex 2, 44 rows per page, 45 rows gives 88 to 131.
            /// </summary>
            public int HighestIndex { get { return (LowestIndexValue + Math.Min(Table.Count, _rowsPerPage) - 1); } }
            public StringId FirstItem { get { return RowCount > 0 ? Table[0] : new StringId(); } }
            public string FirstValue { get { return FirstItem.Str; } }
            public StringId LastItem { get { return RowCount > 0 ? Table[Table.Count - 1] : new StringId(); } }
            public string LastValue { get { return LastItem.Str; } }
            public int LowestIndexValue { get { return (PageIndex * _rowsPerPage); } }
            public int RowCount { get { return Table.Count; } }
        }

        /// <summary>
        /// People might want to add to the list after retrieval of cached ones
        /// </summary>
        private IList<StringId> _itemList = new List<StringId>();

        /// <summary>
        /// Here is your function to retrieve a set/page of data from YOUR SOURCE
        /// </summary>
        private readonly IDataPageRetriever _dataSupply;

        private DataPage[] _cachePages;
    }
}
