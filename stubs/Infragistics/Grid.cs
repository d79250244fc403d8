// STAND-IN: Infragistics.Win.UltraWinGrid.UltraGrid on a DataGridView. It binds a DataSet (its first
// table is the top band, each child relation a child band), shows the rows of every expanded row
// indented under it, hides rows and columns, sorts bands, and keeps its own row selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowAddNew { Default, No, Yes }
    public enum CellClickAction { Default, RowSelect, CellSelect, Edit }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum RowSelectorHeaderStyle { Default, None, SeparateElement }
    public enum RowSizing { Default, Fixed, Free, AutoFixed, AutoFree }
    public enum SelectType { Default, None, Single, Extended }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Deferred, Immediate }
    public enum TabNavigation { NextCell, NextControl }
    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
    public enum SortIndicator { None, Ascending, Descending, Disabled }
    public enum GridRowType { DataRow, GroupByRow }

    public class UltraGridCell
    {
        public UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
    }

    public class CancelableCellEventArgs : System.ComponentModel.CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; private set; }
    }

    public class DoubleClickRowEventArgs : EventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; private set; }
    }

    public class AfterSelectChangeEventArgs : EventArgs
    {
    }

    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    public class ColumnHeader
    {
        public string Caption { get; set; }
        /// <summary>
        /// VisiblePosition is only stored in this stub and never reorders the shown columns, unlike
        /// Infragistics, where it sets the column's place in its band.
        /// </summary>
        public int VisiblePosition { get; set; }
    }

    public class UltraGridColumn
    {
        private bool hidden;
        private SortIndicator sortIndicator;

        public UltraGridColumn(string key) : this(key, 0) { }

        public UltraGridColumn(string key, int index)
        {
            Key = key;
            Header = new ColumnHeader { Caption = key };
        }

        public string Key { get; private set; }
        public ColumnHeader Header { get; private set; }
        public UltraGridBand Band { get; internal set; }
        /// <summary>
        /// Width is only stored here; shown widths come from DataGridView sizing and not from this
        /// value as in Infragistics.
        /// </summary>
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public int ColSpan { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; Redraw(); }
        }

        /// <summary>Ascending or descending adds the column to its band's sort, after those set before.</summary>
        public SortIndicator SortIndicator
        {
            get { return sortIndicator; }
            set
            {
                sortIndicator = value;
                if (Band != null)
                {
                    Band.SortedColumns.Remove(this);
                    if (value == SortIndicator.Ascending || value == SortIndicator.Descending) Band.SortedColumns.Add(this);
                }
                Redraw();
            }
        }

        private void Redraw()
        {
            if (Band != null && Band.Layout != null) Band.Layout.Grid.Redraw();
        }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> list = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band) { this.band = band; }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn c = list.FirstOrDefault(x => x.Key == key);
                if (c == null) throw new ArgumentException("Key not found: " + key);
                return c;
            }
        }

        public int Count { get { return list.Count; } }

        public bool Exists(string key)
        {
            return list.Any(x => x.Key == key);
        }

        public void Add(UltraGridColumn column)
        {
            column.Band = band;
            list.Add(column);
        }

        public void AddRange(object[] columns)
        {
            foreach (UltraGridColumn c in columns) Add(c);
        }

        internal void RemoveAll(Predicate<UltraGridColumn> match)
        {
            list.RemoveAll(match);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>
    /// Apart from the layout's CellMultiLine, these override settings are only stored in this stub
    /// and change nothing shown, while Infragistics applies them to the band or layout.
    /// </summary>
    public class UltraGridOverride
    {
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance RowAlternateAppearance { get; set; } = new Appearance();
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance SelectedRowAppearance { get; set; } = new Appearance();
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();
        public AllowAddNew AllowAddNew { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public int CellPadding { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public RowSizing RowSizing { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public DefaultableBoolean WrapHeaderText { get; set; }
    }

    public class UltraGridBand
    {
        /// <summary>
        /// parentIndex is ignored in this stub, where a band's parent comes from the bound
        /// DataSet's relations; Infragistics uses it to place the band under its parent band.
        /// </summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            Columns = new ColumnsCollection(this);
            Override = new UltraGridOverride();
            ColHeadersVisible = true;
        }

        public string Key { get; private set; }
        public ColumnsCollection Columns { get; private set; }
        public UltraGridOverride Override { get; private set; }
        public int ColHeaderLines { get; set; }
        public bool ColHeadersVisible { get; set; }
        public UltraGridLayout Layout { get; internal set; }

        internal readonly List<UltraGridColumn> SortedColumns = new List<UltraGridColumn>();
        internal readonly List<KeyValuePair<DataRelation, UltraGridBand>> Children = new List<KeyValuePair<DataRelation, UltraGridBand>>();

        internal IEnumerable<UltraGridColumn> VisibleColumns
        {
            get { return Columns.Where(c => !c.Hidden); }
        }

        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType, bool includeHeader)
        {
            if (Layout != null) Layout.PerformAutoResizeColumns(sizeHiddenColumns, autoSizeType, includeHeader);
        }

        /// <summary>The rows in the order of the band's sorted columns.</summary>
        internal IEnumerable<UltraGridRow> Sort(IEnumerable<UltraGridRow> rows)
        {
            IOrderedEnumerable<UltraGridRow> sorted = null;
            foreach (UltraGridColumn c in SortedColumns)
            {
                UltraGridColumn col = c;
                Func<UltraGridRow, object> key = r => { object v = r.GetCellValue(col); return v is DBNull ? null : v; };
                bool down = c.SortIndicator == SortIndicator.Descending;
                if (sorted == null) sorted = down ? rows.OrderByDescending(key, Comparer<object>.Default) : rows.OrderBy(key, Comparer<object>.Default);
                else sorted = down ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default);
            }
            return sorted ?? rows;
        }
    }

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        internal readonly List<UltraGridBand> List = new List<UltraGridBand>();

        public UltraGridBand this[string key]
        {
            get
            {
                UltraGridBand b = List.FirstOrDefault(x => x.Key == key);
                if (b == null) throw new ArgumentException("Key not found: " + key);
                return b;
            }
        }

        public UltraGridBand this[int index] { get { return List[index]; } }
        public int Count { get { return List.Count; } }

        public bool Exists(string key)
        {
            return List.Any(x => x.Key == key);
        }

        public void Add(UltraGridBand band)
        {
            List.Add(band);
        }

        public IEnumerator<UltraGridBand> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public Appearance PromptAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyle { get; set; }
        public bool Hidden { get; set; }
    }

    public class UltraGridLayout
    {
        private AutoFitStyle autoFitStyle;

        internal UltraGridLayout(UltraGrid grid)
        {
            Grid = grid;
            Bands = new BandsCollection();
            BandsSerializer = new BandsCollection();
            Override = new UltraGridOverride();
            GroupByBox = new GroupByBox();
            Appearance = new Appearance();
            CaptionAppearance = new Appearance();
        }

        internal UltraGrid Grid { get; private set; }
        public BandsCollection Bands { get; private set; }
        /// <summary>The bands the designer laid out; the bound data makes the bands that are shown.</summary>
        public BandsCollection BandsSerializer { get; private set; }
        public UltraGridOverride Override { get; private set; }
        public GroupByBox GroupByBox { get; private set; }
        public Appearance Appearance { get; set; }
        public Appearance CaptionAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        /// <summary>
        /// ViewStyleBand, the GroupByBox and the other layout settings here are only stored; no
        /// group-by rows are ever made, unlike Infragistics with OutlookGroupBy.
        /// </summary>
        public ViewStyleBand ViewStyleBand { get; set; }

        /// <summary>ResizeAllColumns fits the columns to the grid's width.</summary>
        public AutoFitStyle AutoFitStyle
        {
            get { return autoFitStyle; }
            set
            {
                autoFitStyle = value;
                // ExtendLastColumn gets no sizing here, the same as None, while Infragistics
                // widens the last column to fill the grid.
                Grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            }
        }

        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType, bool includeHeader)
        {
            // sizeHiddenColumns and autoSizeType are ignored here, and a band's call sizes every
            // shown column of the grid, not only that band's columns as in Infragistics.
            if (autoFitStyle != AutoFitStyle.ResizeAllColumns && Grid.ColumnCount > 0)
                Grid.AutoResizeColumns(includeHeader ? DataGridViewAutoSizeColumnsMode.AllCells : DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader);
        }
    }

    public class UltraGridRow
    {
        private bool hidden;
        private bool expanded;

        internal UltraGridRow(UltraGridBand band, DataRow row, UltraGridRow parent)
        {
            Band = band;
            DataRow = row;
            ParentRow = parent;
            ChildRows = new List<UltraGridRow>();
            foreach (var child in band.Children)
                foreach (DataRow r in row.GetChildRows(child.Key))
                    ChildRows.Add(new UltraGridRow(child.Value, r, this));
        }

        public UltraGridBand Band { get; private set; }
        public UltraGridRow ParentRow { get; private set; }
        internal DataRow DataRow { get; private set; }
        internal List<UltraGridRow> ChildRows { get; private set; }

        private UltraGrid Grid { get { return Band.Layout.Grid; } }

        public object GetCellValue(UltraGridColumn column)
        {
            return DataRow[column.Key];
        }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; Grid.Redraw(); }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; Grid.Redraw(); }
        }

        public bool Selected
        {
            get { return Grid.Selected.Rows.Contains(this); }
            set
            {
                if (value) Grid.Selected.Rows.Add(this);
                else Grid.Selected.Rows.Remove(this);
            }
        }

        internal void SetExpanded(bool value, bool recursive)
        {
            expanded = value;
            if (recursive) foreach (UltraGridRow r in ChildRows) r.SetExpanded(value, true);
        }

        internal IEnumerable<UltraGridRow> SelfAndDescendants()
        {
            yield return this;
            foreach (UltraGridRow r in ChildRows)
                foreach (UltraGridRow d in r.SelfAndDescendants()) yield return d;
        }
    }

    /// <summary>The top rows of the grid.</summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;
        internal readonly List<UltraGridRow> List = new List<UltraGridRow>();

        internal RowsCollection(UltraGrid grid) { this.grid = grid; }

        public UltraGridBand Band { get; internal set; }
        public int Count { get { return List.Count; } }
        public UltraGridRow this[int index] { get { return List[index]; } }

        public void ExpandAll(bool recursive)
        {
            foreach (UltraGridRow r in List) r.SetExpanded(true, recursive);
            grid.Redraw();
        }

        public void CollapseAll(bool recursive)
        {
            foreach (UltraGridRow r in List) r.SetExpanded(false, recursive);
            grid.Redraw();
        }

        /// <summary>Every row of the band, under every parent.</summary>
        public IEnumerable GetRowEnumerator(GridRowType rowType, UltraGridBand band, UltraGridBand lowestLevelBand)
        {
            // rowType and lowestLevelBand are ignored in this stub: a null band gives every row of
            // every band, while Infragistics stops at lowestLevelBand.
            return List.SelectMany(r => r.SelfAndDescendants()).Where(r => band == null || r.Band == band).ToList();
        }

        public IEnumerator<UltraGridRow> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;
        private readonly List<UltraGridRow> list = new List<UltraGridRow>();

        internal SelectedRowsCollection(UltraGrid grid) { this.grid = grid; }

        public int Count { get { return list.Count; } }
        public UltraGridRow this[int index] { get { return list[index]; } }

        public bool Contains(UltraGridRow row)
        {
            return list.Contains(row);
        }

        public void Clear()
        {
            if (list.Count == 0) return;
            list.Clear();
            grid.SelectionChangedByCode();
        }

        internal void Add(UltraGridRow row)
        {
            if (list.Contains(row)) return;
            list.Add(row);
            grid.SelectionChangedByCode();
        }

        internal void Remove(UltraGridRow row)
        {
            if (list.Remove(row)) grid.SelectionChangedByCode();
        }

        internal void Set(IEnumerable<UltraGridRow> rows)
        {
            list.Clear();
            list.AddRange(rows);
        }

        public IEnumerator<UltraGridRow> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class Selected
    {
        internal Selected(UltraGrid grid) { Rows = new SelectedRowsCollection(grid); }
        public SelectedRowsCollection Rows { get; private set; }
    }

    public class UltraGrid : DataGridView, ISelectionManager
    {
        private object dataSource;
        private bool drawing;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(this);
            Rows = new RowsCollection(this);
            Selected = new Selected(this);
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            // The grid stays read-only, with one user-selected row at a time, whatever AllowUpdate
            // or SelectTypeRow say; Infragistics honours those settings.
            ReadOnly = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }

        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event CancelableCellEventHandler BeforeCellActivate;
        public event DoubleClickRowEventHandler DoubleClickRow;

        public UltraGridLayout DisplayLayout { get; private set; }
        public new RowsCollection Rows { get; private set; }
        public Selected Selected { get; private set; }

        /// <summary>A DataSet (its first table is the top band) or a DataTable; each set rebuilds the rows.</summary>
        public new object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Bind(); }
        }

        private void Bind()
        {
            var old = DisplayLayout.Bands.ToDictionary(b => b.Key);
            DisplayLayout.Bands.List.Clear();
            Rows.List.Clear();
            Rows.Band = null;
            Selected.Rows.Set(new UltraGridRow[0]);
            var ds = dataSource as DataSet;
            // Only a DataSet or DataTable gives rows here, and they are read once, so rows later
            // added to or removed from the table show only after DataSource is set again;
            // Infragistics binds any list source and follows its changes.
            DataTable table = ds != null ? (ds.Tables.Count > 0 ? ds.Tables[0] : null) : dataSource as DataTable;
            if (table != null)
            {
                Rows.Band = MakeBand(table.TableName, table, old);
                foreach (DataRow r in table.Rows)
                    if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                        Rows.List.Add(new UltraGridRow(Rows.Band, r, null));
            }
            Redraw();
        }

        /// <summary>A band keeps its column settings when data of the same name is bound again.</summary>
        private UltraGridBand MakeBand(string key, DataTable table, Dictionary<string, UltraGridBand> old)
        {
            UltraGridBand band;
            if (!old.TryGetValue(key, out band)) band = new UltraGridBand(key, -1);
            band.Layout = DisplayLayout;
            band.Children.Clear();
            band.Columns.RemoveAll(c => !table.Columns.Contains(c.Key));
            foreach (DataColumn dc in table.Columns)
            {
                if (!band.Columns.Exists(dc.ColumnName)) band.Columns.Add(new UltraGridColumn(dc.ColumnName));
                band.Columns[dc.ColumnName].Header.Caption = dc.Caption;
            }
            DisplayLayout.Bands.Add(band);
            foreach (DataRelation rel in table.ChildRelations)
                band.Children.Add(new KeyValuePair<DataRelation, UltraGridBand>(rel, MakeBand(rel.RelationName, rel.ChildTable, old)));
            return band;
        }

        /// <summary>
        /// Shows the visible top rows, each expanded row followed by its visible child rows (indented).
        /// The cells of a row are the visible columns of its band, under the top band's headers.
        /// </summary>
        internal void Redraw()
        {
            if (drawing) return;
            drawing = true;
            try
            {
                base.Rows.Clear();
                base.Columns.Clear();
                if (Rows.Band != null)
                {
                    List<UltraGridColumn> top = Rows.Band.VisibleColumns.ToList();
                    int count = DisplayLayout.Bands.Max(b => b.VisibleColumns.Count());
                    for (int i = 0; i < count; i++)
                    {
                        // Every band shares one set of grid columns under the top band's captions,
                        // while Infragistics gives each child band its own headers.
                        var col = new DataGridViewTextBoxColumn { HeaderText = i < top.Count ? top[i].Header.Caption : "", SortMode = DataGridViewColumnSortMode.NotSortable };
                        if (i < top.Count) col.MinimumWidth = Math.Max(top[i].MinWidth, 5);
                        if (DisplayLayout.Override.CellMultiLine == DefaultableBoolean.True) col.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                        base.Columns.Add(col);
                    }
                    if (count > 0) AddRows(Rows.Band.Sort(Rows.List), 0);
                }
                ClearSelection();
                foreach (DataGridViewRow r in base.Rows)
                    if (Selected.Rows.Contains((UltraGridRow)r.Tag)) r.Selected = true;
            }
            finally
            {
                drawing = false;
            }
        }

        private void AddRows(IEnumerable<UltraGridRow> rows, int depth)
        {
            foreach (UltraGridRow row in rows)
            {
                if (row.Hidden) continue;
                object[] values = row.Band.VisibleColumns.Select(c => row.GetCellValue(c)).ToArray();
                // Child rows are indented by prefixing spaces to the first cell, which turns that
                // value into text; Infragistics indents the child band as a whole.
                if (depth > 0 && values.Length > 0) values[0] = new string(' ', 4 * depth) + values[0];
                DataGridViewRow r = base.Rows[base.Rows.Add(values)];
                r.Tag = row;
                if (row.ChildRows.Count > 0) r.HeaderCell.Value = row.Expanded ? "-" : "+";
                if (row.Expanded && row.ChildRows.Count > 0) AddRows(row.ChildRows[0].Band.Sort(row.ChildRows), depth + 1);
            }
        }

        internal void SelectionChangedByCode()
        {
            if (drawing) return;
            drawing = true;
            try
            {
                foreach (DataGridViewRow r in base.Rows)
                    r.Selected = Selected.Rows.Contains((UltraGridRow)r.Tag);
            }
            finally
            {
                drawing = false;
            }
            if (AfterSelectChange != null) AfterSelectChange(this, new AfterSelectChangeEventArgs());
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (drawing) return;
            Selected.Rows.Set(SelectedRows.Cast<DataGridViewRow>().Select(r => (UltraGridRow)r.Tag));
            if (AfterSelectChange != null) AfterSelectChange(this, new AfterSelectChangeEventArgs());
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // BeforeCellActivate is raised here only for a mouse press, not when the keyboard
            // moves the active cell as in Infragistics, and its Column is null where a child band
            // has fewer visible columns than the grid.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && BeforeCellActivate != null)
            {
                var row = (UltraGridRow)base.Rows[e.RowIndex].Tag;
                UltraGridColumn column = row.Band.VisibleColumns.ElementAtOrDefault(e.ColumnIndex);
                var args = new CancelableCellEventArgs(new UltraGridCell(row, column));
                BeforeCellActivate(this, args);
                if (args.Cancel) return;
            }
            base.OnCellMouseDown(e);
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && DoubleClickRow != null)
                DoubleClickRow(this, new DoubleClickRowEventArgs((UltraGridRow)base.Rows[e.RowIndex].Tag));
        }

        /// <summary>Clicking the row selector of a row that has child rows expands or collapses it.</summary>
        protected override void OnRowHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnRowHeaderMouseClick(e);
            var row = (UltraGridRow)base.Rows[e.RowIndex].Tag;
            if (row.ChildRows.Count > 0) row.Expanded = !row.Expanded;
        }

        /// <summary>Enter reaches the grid's KeyPress handlers before the grid moves to the next row.</summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                var e = new KeyPressEventArgs('\r');
                OnKeyPress(e);
                if (e.Handled) return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>The pivot row becomes the current row, where keyboard selection goes on from.</summary>
        void ISelectionManager.SetPivotItem(object item, bool shiftKeyDown)
        {
            DataGridViewRow r = base.Rows.Cast<DataGridViewRow>().FirstOrDefault(x => x.Tag == item);
            if (r == null || r.Cells.Count == 0) return;
            drawing = true;
            try
            {
                CurrentCell = r.Cells[0];
                r.Selected = true;
            }
            finally
            {
                drawing = false;
            }
        }
    }
}
