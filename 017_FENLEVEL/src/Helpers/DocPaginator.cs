/*
 * Lays a DataGrid's rows out as fixed pages for WPF printing or preview. The rows are taken once
 * in the constructor. RowsPerPage, derived from the page height, decides both PageCount and which
 * rows GetPage draws. GetPage places the title, the optional subtitle, the header and the rows as
 * TextBlocks on a Canvas, and CellText reads each cell through the grid column's binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace FENLEVEL.Helpers
{
    /// <summary>
    /// Pages a DataGrid's rows: each page has the title (and subtitle when given), the column headers
    /// and as many rows as fit; each column takes its share of the page width.
    /// </summary>
    public class DocPaginator : DocumentPaginator
    {
        private const double PageMargin = 48;
        private const double RowHeight = 18;
        private readonly DataGrid _grid;
        private readonly List<ColumnInfo> _columns;
        private readonly string _title;
        private readonly string _subTitle;
        /// <summary>
        /// A snapshot without the new-row placeholder; rows added to the grid later are not paged.
        /// </summary>
        private readonly object[] _rows;
        private Size _pageSize;

        public DocPaginator(DataGrid grid, Size pageSize, List<ColumnInfo> columns, string title, string subTitle)
        {
            _grid = grid;
            _pageSize = pageSize;
            _columns = columns;
            _title = title;
            _subTitle = subTitle;
            _rows = grid.Items.Cast<object>().Where(i => i != CollectionView.NewItemPlaceholder).ToArray();
        }

        private int RowsPerPage
        {
            // Usable height divided by row height, truncated, less the rows above the data: two
            // for the title, one for the header, plus one for a subtitle. A page 1056 high gives
            // (1056 - 96) / 18 = 53, so 50 rows, or 49 with a subtitle; never fewer than 1.
            get { return Math.Max(1, (int)((_pageSize.Height - 2 * PageMargin) / RowHeight) - (_subTitle == null ? 3 : 4)); }
        }

        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override int PageCount
        {
            // Ceiling division: 120 rows at 50 per page give (120 + 49) / 50 = 3 pages, and no
            // rows still give one page with the header.
            get { return Math.Max(1, (_rows.Length + RowsPerPage - 1) / RowsPerPage); }
        }

        public override Size PageSize
        {
            get { return _pageSize; }
            // Page count and rows per page are computed on every read, so a new size takes effect
            // at once.
            set { _pageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            var canvas = new Canvas { Width = _pageSize.Width, Height = _pageSize.Height };
            var y = PageMargin;
            AddText(canvas, _title, PageMargin, y, _pageSize.Width - 2 * PageMargin, true);
            y += 2 * RowHeight;
            if (_subTitle != null)
            {
                AddText(canvas, _subTitle, PageMargin, y, _pageSize.Width - 2 * PageMargin, false);
                y += RowHeight;
            }
            AddRow(canvas, _columns.Select(c => c.Name), y, true);
            // A page number past the last gives no rows, just the headings.
            foreach (var item in _rows.Skip(pageNumber * RowsPerPage).Take(RowsPerPage))
            {
                var row = item;
                y += RowHeight;
                AddRow(canvas, _columns.Select(c => CellText(row, c)), y, false);
            }
            // Measure and Arrange give the canvas its layout before it becomes the page's visual.
            canvas.Measure(_pageSize);
            canvas.Arrange(new Rect(_pageSize));
            return new DocumentPage(canvas);
        }

        private void AddRow(Canvas canvas, IEnumerable<string> texts, double y, bool bold)
        {
            var x = PageMargin;
            var width = _pageSize.Width - 2 * PageMargin;
            foreach (var pair in texts.Zip(_columns, (t, c) => new { t, c }))
            {
                // Column Width is used as a fraction of the usable width: 0.25 of 720 is 180, and
                // the next column starts 180 further right.
                AddText(canvas, pair.t, x, y, pair.c.Width * width, bold);
                x += pair.c.Width * width;
            }
        }

        private static void AddText(Canvas canvas, string text, double x, double y, double width, bool bold)
        {
            var block = new TextBlock { Text = text, Width = width, TextTrimming = TextTrimming.CharacterEllipsis,
                                        FontWeight = bold ? FontWeights.Bold : FontWeights.Normal };
            Canvas.SetLeft(block, x);
            Canvas.SetTop(block, y);
            canvas.Children.Add(block);
        }

        /// <summary>
        /// The value the grid column of that header shows for the row (its binding's property).
        /// </summary>
        private string CellText(object row, ColumnInfo column)
        {
            var gridColumn = _grid.Columns.OfType<DataGridBoundColumn>().FirstOrDefault(c => Equals(c.Header, column.Name));
            var binding = gridColumn == null ? null : gridColumn.Binding as Binding;
            // Only a single property name in the binding path resolves; a nested path, or no
            // matching column, gives an empty string.
            var property = binding == null ? null : row.GetType().GetProperty(binding.Path.Path);
            var value = property == null ? null : property.GetValue(row, null);
            return value == null ? "" : value.ToString();
        }
    }
}
