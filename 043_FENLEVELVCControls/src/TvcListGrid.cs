/*
 * A DataGridView that keeps its own list of per-row attribute objects beside the grid's rows,
 * resized through SetRowCount, and sizes rows and the column header by measuring their text. Value
 * changes, added rows, sorting and resizing only mark everything for measuring and invalidate. The
 * next Paint runs MeasureRowHeights, which calls DrawCell with FMeasuring set so cells record
 * heights. Mouse handlers turn hits into (column, row) pairs with the header as row 0: a press and
 * release on one header cell sets or flips the sort, and a release on a data row updates the
 * attribute objects' selection flags. Sort hands state to its comparer through static fields set
 * just before sorting.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace FENLEVEL.VC.Controls
{
    public class TvcListGrid : DataGridView
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // vcListGrid
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.vcListGrid_MouseDown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.vcListGrid_Paint);
            this.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.vcListGrid_ColumnHeaderMouseDoubleClick);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.vcListGrid_MouseUp);
            this.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.vcListGrid_ColumnWidthChanged);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wires the measuring handlers, creates the attribute list and the column collection with
        /// one text column, and loads both sort images. It also sets the -1 sentinels that mean no
        /// pressed cell, no auto-sized column, no sort column and no selection anchor.
        /// SetRowCount(0) on the new empty list only invalidates.
        /// </summary>
        public TvcListGrid()
        { 
            this.InitializeComponent();
            this.CellValueChanged += new DataGridViewCellEventHandler(this.Grid_CellValueChanged);
            this.RowsAdded += new DataGridViewRowsAddedEventHandler(this.Grid_RowsAdded);
            this.Sorted += new EventHandler(this.Grid_Sorted);
            this.SizeChanged += new EventHandler(this.Grid_SizeChanged);

            FRows = new System.Collections.ArrayList();
            FColumns = new GridColumns(this);
            FColumns.Add(new DataGridViewTextBoxColumn());
            CreateBMP(false, "SORTUP");
            CreateBMP(true, "SORTDOWN");
            RowTemplate.Height = 18;
            SetRowCount(0);
            FClickCoord.X = -1;
            FClickCoord.Y = -1;
            FAutoColumn = -1;
            FSortColumn = -1;
            FSelAnchor = -1;
        }

        /// <summary>
        /// Shared by every instance: index 0 holds the ascending image and index 1 the descending
        /// one, and each constructed grid reloads both.
        /// </summary>
        private static Bitmap[] FSortBMP = new Bitmap[2];

        /// <summary>
        /// Loads the named resource image into the slot picked by descending, and makes white
        /// pixels transparent so the header background shows through.
        /// </summary>
        private void CreateBMP(bool descending, String resName)
        {
            String name = FENLEVEL.VC.Controls.Properties.Resources.ResourceManager.BaseName;
            FSortBMP[descending ? 1 : 0] = (Bitmap)FENLEVEL.VC.Controls.Properties.Resources.ResourceManager.GetObject(resName);
            FSortBMP[descending ? 1 : 0].MakeTransparent(Color.White);
        }

        /// <summary>
        /// Index of the column that ResizeColumns stretches to fill the grid width; -1 means none.
        /// </summary>
        private int FAutoColumn;
        /// <summary>
        /// Cell under the last left-button press as (column, row), with the header as row 0; (-1,
        /// -1) when no press is pending.
        /// </summary>
        private Point FClickCoord;
        private GridColumns FColumns;
        private bool FDescending;
        /// <summary>
        /// Zero-based attribute-list index of the last row selected by a plain click, used as the
        /// fixed end of a Shift range; -1 when there is none.
        /// </summary>
        private int FSelAnchor;
        /// <summary>
        /// Set by AdjustRows so the next measuring pass covers every row and the header, not only
        /// rows flagged one by one.
        /// </summary>
        private bool FMeasureAll;
        /// <summary>
        /// True only inside MeasureRowHeights; DrawCell and GetFormatFlags check it to record sizes
        /// instead of painting.
        /// </summary>
        private bool FMeasuring;
        private bool FMultiSelect;
        /// <summary>
        /// Tells the Paint handler to run a measuring pass; the pass clears it as it starts.
        /// </summary>
        private bool FNeedsMeasuring;
        private ArrayList FRows;
        /// <summary>
        /// Read by SetMultiSelect; ClearSelected resets it to 0.
        /// </summary>
        private int FSelCount;
        private int FSortColumn;
        /// <summary>
        /// The comparer is created without arguments and reads these two fields, so Sort sets both
        /// just before sorting; they are shared by all instances.
        /// </summary>
        private static TvcListGrid _sortGrid;
        private static CustomSort _sortComp;

        /// <summary>
        /// Setting it invalidates the grid, so true triggers a measuring pass on the next paint.
        /// </summary>
        [Browsable(false)]
        public bool NeedsMeasuring
        {
            get { return FNeedsMeasuring; }
            set { SetNeedsMeasuring(value); }
        }

        [Browsable(false)]
        public int SelCount { get { return FSelCount; } set { FSelCount = value; } }

        /// <summary>
        /// Setting a different column re-sorts; -1 means unsorted.
        /// </summary>
        [Browsable(false)]
        public int SortColumn
        {
            get { return FSortColumn; }
            set { SetSortColumn(value); }
        }

        /// <summary>
        /// Setting a different direction re-sorts on the current column.
        /// </summary>
        [Browsable(false)]
        public bool SortDescending
        {
            get { return FDescending; }
            set { SetDescending(value); }
        }

        #region CONTROL PROPERTIES

        /// <summary>
        /// Stored as given and applied at once through ResizeColumns; an index outside the columns
        /// is kept but changes no width.
        /// </summary>
        [Category("Fenlevel")]
        [DefaultValue(-1)]
        public int AutoColumn
        {
            get { return FAutoColumn; }
            set { SetAutoColumn(value); }
        }

        /// <summary>
        /// Hides the base Columns property, so inside this class Columns means this collection;
        /// base.Columns reaches the grid's own one.
        /// </summary>
        [Category("Fenlevel")]
        public GridColumns Columns
        {
            get { return FColumns; }
            set { SetColumns(value); }
        }

        [Category("Fenlevel")]
        [DefaultValue(false)]
        public bool MultiSelect
        {
            get { return FMultiSelect; }
            set { SetMultiSelect(value); }
        }

        /// <summary>
        /// Hides the base RowCount: it counts attribute-list entries, and setting it adds or
        /// removes entries at the end.
        /// </summary>
        [Category("Fenlevel")]
        [DefaultValue(0)]
        public int RowCount
        {
            get { return GetRowCount(); }
            set { SetRowCount(value); }
        }
        
        [DefaultValue(0)]
        [Category("Fenlevel")]
        public int TopRow
        {
            get { return GetTopRow(); }
            set { SetTopRow(value); }
        }
        #endregion CONTROL PROPERTIES

        /// <summary>
        /// Throws InvalidExpressionException when value lies outside the inclusive range lo to hi.
        /// </summary>
        private void CheckValue(int value, int lo, int hi)
        {
            if ((value < lo) || (value > hi)) throw new System.Data.InvalidExpressionException("Bad property value.");
        }

        /// <summary>
        /// Appends a new attribute object; the following SetRowCount call sees a matching count, so
        /// it only invalidates.
        /// </summary>
        public int AddRow()
        { 
            int result = FRows.Add(new TRow(this));
            SetRowCount(FRows.Count);
            return result;
            // result is the index of the newly added row.
        }

        /// <summary>
        /// Builds the text format for a column's header (header true) or its cells from that
        /// column's style. MiddleLeft, MiddleRight and MiddleCenter map to LineAlignment Near, Far
        /// and Center, and other alignments keep the default. Text stays on one line unless
        /// WrapMode is True, and cut-off words end in an ellipsis. A column index at or beyond
        /// Columns.GetColumnCount(None) gets only the tab stops. During measuring, trailing spaces
        /// count too, so padded text measures at full width.
        /// </summary>
        private StringFormat GetFormatFlags(int column, bool header)
        {
            StringFormat result = new StringFormat();
            result.SetTabStops(8, new float[] { 8, 8, 8, 8, 8 });
            if (column < Columns.GetColumnCount(DataGridViewElementStates.None))
            {
                if (header) 
                {

                    switch (FColumns[column].HeaderCell.Style.Alignment)
                    {
                        case DataGridViewContentAlignment.MiddleLeft:
                            result.LineAlignment = StringAlignment.Near;
                            break;
                        case DataGridViewContentAlignment.MiddleRight:
                            result.LineAlignment = StringAlignment.Far;
                            break;

                        case DataGridViewContentAlignment.MiddleCenter:
                            result.LineAlignment = StringAlignment.Center;
                            break;
                    }
                    if (FColumns[column].InheritedStyle.WrapMode != DataGridViewTriState.True) 
                        result.FormatFlags = StringFormatFlags.NoWrap;
                    result.Trimming = StringTrimming.EllipsisWord;
                }
                else 
                {
                    switch (FColumns[column].InheritedStyle.Alignment)
                    {
                        case DataGridViewContentAlignment.MiddleLeft:
                            result.LineAlignment = StringAlignment.Near;
                            break;
                        case DataGridViewContentAlignment.MiddleRight:
                            result.LineAlignment = StringAlignment.Far;
                            break;

                        case DataGridViewContentAlignment.MiddleCenter:
                            result.LineAlignment = StringAlignment.Center;
                            break;
                    }
                    if (FColumns[column].InheritedStyle.WrapMode != DataGridViewTriState.True) 
                        result.FormatFlags = StringFormatFlags.NoWrap;
                    result.Trimming = StringTrimming.EllipsisWord;
                }
            }
            if (FMeasuring) result.FormatFlags = result.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
            return result;
        }

        public int GetRowCount()
        {
            return FRows.Count;
        }

        /// <summary>
        /// Index is zero-based with the header not counted; an index outside the list throws from
        /// the ArrayList.
        /// </summary>
        public TRow GetRowAttributes(int row)
        {
            return (TRow)FRows[row];
        }

        /// <summary>
        /// One is added because row numbers here count the header as row 0.
        /// </summary>
        private int GetTopRow()
        {
            return this.FirstDisplayedScrollingRowIndex + 1;
        }

        /// <summary>
        /// This handler and the three below only mark every row for remeasuring; the work waits for
        /// the next Paint.
        /// </summary>
        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            AdjustRows();
        }

        private void Grid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            AdjustRows();
        }

        private void Grid_Sorted(object sender, EventArgs e)
        {
            AdjustRows();
        }

        private void Grid_SizeChanged(object sender, EventArgs e)
        {
            AdjustRows();
        }

        /// <summary>
        /// Flags a full measuring pass and invalidates; the Paint handler then calls
        /// MeasureRowHeights.
        /// </summary>
        public void AdjustRows()
        {
            FNeedsMeasuring = true;
            FMeasureAll = true;
            Invalidate(); // remeasure all rows
        }

        /// <summary>
        /// Drops the sort column without re-sorting, then removes every attribute entry from the
        /// end.
        /// </summary>
        public void Clear()
        {
            FSortColumn = -1;
            SetRowCount(0);
        }

        /// <summary>
        /// Clears every row's selection flag and the selection count, then repaints.
        /// </summary>
        public void ClearSelected()
        {
            for (int i = 0; i < FRows.Count; i++)
                ((TRow)FRows[i]).Selected = false;
            FSelCount = 0;
            Invalidate();
        }

        /// <summary>
        /// Rows whose ParentFont flag is set take the grid's current font; other rows keep their
        /// own.
        /// </summary>
        private void CMFontChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < FRows.Count; i++)
                if (((TRow)FRows[i]).ParentFont) ((TRow)FRows[i]).Font = this.Font;
        }

        private void vcListGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        /// <summary>
        /// Drops any header press recorded by MouseDown, so a later MouseUp cannot treat it as a
        /// click to sort on.
        /// </summary>
        private void vcListGrid_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0) base.OnColumnHeaderMouseDoubleClick(e);
            if (FClickCoord.X != -1)
            {
                FClickCoord.X = -1; FClickCoord.Y = -1;
            }
        }

        /// <summary>
        /// Clears the row's selection flag before removing it, and later rows shift down one index;
        /// the SetRowCount call then only invalidates.
        /// </summary>
        private void DeleteRow(int row)
        {
            GetRowAttributes(row).Selected = false;
            FRows.RemoveAt(row);
            SetRowCount(GetRowCount());
        }

        /// <summary>
        /// Row 0 is the header, with text from the column Name drawn in firebrick. A row r above 0
        /// shows DataGridView row r - 1's value, coloured with SelForeColor when its attribute is
        /// selected. rect is a struct copy, so shifting or shrinking it here never reaches the
        /// caller.
        /// </summary>
        private void DrawCell(int col, int row, Rectangle rect)
        {
            String stringValue;
            SolidBrush brush = new SolidBrush(Color.Black);
            Graphics graphics = this.CreateGraphics();
            if (row == 0) // column header
            {
                stringValue = Columns[col].Name;
                brush.Color = Color.Firebrick;
                this.Font = this.Font;
            }
            else if (GetRowCount() == 0) 
            {
                stringValue = "";
                brush.Color = Color.Black;
                this.Font = this.Font;
                Rows[1].Height = RowsDefaultCellStyle.Font.Height;
            } 
            else 
            {
                stringValue = Convert.ToString(Rows[row -1].Cells[col].Value);
                if (GetRowAttributes(row - 1).Selected) 
                {
                    brush.Color = GetRowAttributes(row - 1).SelForeColor;
                }
                else brush.Color = Color.Black;
            }
            // The else belongs to if (row > 0). Outside measuring, data rows are filled and header
            // cells are drawn as buttons, pushed when they are the pressed cell. During measuring
            // nothing is drawn here.
            if (!FMeasuring) if (row > 0) graphics.FillRectangle(brush, rect);
            else if ((col == FClickCoord.X) && (row == FClickCoord.Y))
                    ControlPaint.DrawButton(graphics, rect, ButtonState.Pushed);
                else ControlPaint.DrawButton(graphics, rect, ButtonState.Normal);
            
            // draw sort BMP
            if ((row == 0) && (col == FSortColumn)) 
            {
                // The image is drawn only outside measuring, but the leading space and 10-pixel
                // text shift below apply in both modes.
                if (!FMeasuring) 
                {
                    Rectangle r = rect;
                    // The intersect clips the image area to the cell; for a cell at the origin the
                    // area is 10 by 16.
                    r.Width = r.Left + 10;
                    r.Height = r.Top + 16;
                    r.Intersect(rect);
                    graphics.DrawImage(FSortBMP[FDescending ? 1 : 0], r);
                }
                stringValue = " " + stringValue;
                rect.X = rect.X + 10;
            }
            // Text is drawn and measured during measuring, for the header, and for a row past the
            // attribute count; a data row painted normally skips this block.
            if (!FMeasuring && (row > 0) && (row <= this.GetRowCount())) {}
            else
            {
                rect.Inflate(-2, -2);
                using (StringFormat format = GetFormatFlags(col, (row == 0)))
                    graphics.DrawString(stringValue, Font, brush, rect, format);
                // MeasureString gets no width limit here, so the height follows the text's own
                // lines. The extra 4 matches the 2-pixel inset on each side.
                Size sizeMeasured = graphics.MeasureString(stringValue, Font).ToSize(); 
                sizeMeasured.Height += 4;

                if (FMeasuring)
                {
                    // Math.Max means stored heights only grow; for example, a header stored at 22
                    // stays 22 when its text measures 18.
                    if (row == 0) FColumns.FHeight = Math.Max(sizeMeasured.Height, FColumns.FHeight);
                    else if (row <= FRows.Count)
                        ((TRow)FRows[row - 1]).FHeight = Math.Max(sizeMeasured.Height, ((TRow)FRows[row - 1]).FHeight); 
                }
            }
            brush.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Inserts a new attribute object at row and shifts later entries up one; SetRowCount then
        /// only invalidates.
        /// </summary>
        private void InsertRow(int row)
        {
            FRows.Insert(row, new TRow(this));
            SetRowCount(GetRowCount());
        }

        private void MakeColVisible(int col)
        {
            int count = Columns.GetColumnCount(DataGridViewElementStates.Visible);
            int firstCol = Columns.GetFirstColumn(DataGridViewElementStates.None).Index;
            if ((count < ColumnCount) && (col < ColumnCount))
                if (col < firstCol) Columns[col].Visible = true;
                else if (col >= firstCol + count) Columns[col - count].Visible = true;
        }

        private void MakeRowVisible(int row)
        {
            int count = Rows.GetRowCount(DataGridViewElementStates.Visible);
            int firstRow = Rows.GetFirstRow(DataGridViewElementStates.Visible);
            if ((count < RowCount) && (row < RowCount))
                if (row < firstRow) firstRow = row;
                else if (row >= firstRow + count) firstRow = row - count;
        }

        /// <summary>
        /// Draws each cell in measuring mode at the given height, then applies the result to the
        /// column header for row 0 (which only grows, keeping the largest height seen), else to
        /// DataGridView row row - 1.
        /// </summary>
        private void MeasureRowHeight(int row, int rowHeight)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                DrawCell(i, row, new Rectangle(0, 0, Columns[i].Width, rowHeight)); 
                // After each cell the running height is reread from the stored value, which
                // DrawCell only raises. For example, a stored 18 and a cell whose text measures 30
                // high (34 with padding) leave 34, and the next cell's rectangle uses that.
                rowHeight = (row == 0) ? FColumns.FHeight : ((TRow)FRows[row - 1]).FHeight;
            }

            if (row == 0) ColumnHeadersHeight = Math.Max(ColumnHeadersHeight, rowHeight);
            else Rows[row - 1].Height = rowHeight;
        }


        /// <summary>
        /// Clears the request flag first and sets FMeasuring for the pass. Each row flagged on its
        /// own, or every row when FMeasureAll is set, is remeasured from its stored height, with
        /// attribute index j passed as DrawCell row j + 1. The header is remeasured only on a full
        /// pass with at least one row.
        /// </summary>
        private void MeasureRowHeights() 
        {
            FNeedsMeasuring = false;
            FMeasuring = true;
            for (int j = 0; j < FRows.Count; j++)
                if ((((TRow)FRows[j]).FNeedsMeasuring || FMeasureAll))
                {
                    ((TRow)FRows[j]).FNeedsMeasuring = false;
                    MeasureRowHeight(j + 1, ((TRow)FRows[j]).FHeight);
                }
            if (FMeasureAll && (FRows.Count > 0)) MeasureRowHeight(0, FColumns.FHeight);
            FMeasureAll = false;
            FMeasuring = false;
        }

        /// <summary>
        /// Records the pressed cell only for the left button when the cursor is not the horizontal
        /// splitter; any other press forgets a pending one.
        /// </summary>
        private void vcListGrid_MouseDown(Object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (Cursor != Cursors.HSplit))
            {
                FClickCoord = MouseCell(e);
                // A header press is repainted as pushed and the mouse is captured, so the release
                // is still reported if it happens outside the grid.
                if (FClickCoord.Y == 0)
                {
                    Invalidate();
                    ((Control)sender).Capture = true;
                }
            }
            else
            {
                FClickCoord.X = -1; FClickCoord.Y = -1;
            }
        }


        /// <summary>
        /// A click counts only when the release is on the same row as the press; header clicks must
        /// also match the column.
        /// </summary>
        private void vcListGrid_MouseUp(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point pt = MouseCell(e);
                ((Control)sender).Capture = false;
                if (pt.Y == FClickCoord.Y)
                    if ((pt.Y == 0) && (pt.X == FClickCoord.X)) //column header clicked, sort
                    {
                        // Clicking the current sort column flips the direction; any other column
                        // becomes the sort column in ascending order.
                        if (pt.X == FSortColumn) SortDescending = !SortDescending;
                        else 
                        {
                            // FDescending is set directly, not through SortDescending, so only the
                            // SortColumn setter sorts, and it does so only when the column
                            // changes.
                            FDescending = false;
                            SortColumn = pt.X;
                        }
                    }
                    else 
                        if ((pt.Y > 0) && (GetRowCount() > 0)) //  not if header clicked
                        {
                            int row = pt.Y - 1;
                            // The == test means Shift alone, not Shift with other modifiers. The
                            // range between the anchor and the clicked row is inclusive, and only
                            // one of the two loops does any work unless both ends are equal. For
                            // example, anchor 5 and a click on row 2 select rows 2 to 5, and the
                            // anchor stays put.
                            if (FMultiSelect && (Control.ModifierKeys == Keys.Shift) && (FSelAnchor >= 0))
                            {
                                ClearSelected();
                                for (int i = row; i <= FSelAnchor; i++) GetRowAttributes(i).Selected = true;
                                for (int i = FSelAnchor; i <= row; i++) GetRowAttributes(i).Selected = true;
                            }
                            else
                            {
                                bool newSelect = true;
                                // This branch is reached with Shift only when there is no anchor:
                                // the clicked row is toggled and other selections stay. A plain
                                // click clears everything first.
                                if (FMultiSelect && (Control.ModifierKeys == Keys.Shift)) newSelect = ! GetRowAttributes(row).Selected;
                                else ClearSelected();
                                GetRowAttributes(row).Selected = newSelect;
                                // A newly selected row becomes the anchor; deselecting a row
                                // leaves no anchor.
                                if (newSelect) FSelAnchor = row;
                                else FSelAnchor = -1;
                            }
                        }
            }
            // Repaints so a header cell shown as pushed returns to normal, then forgets the press.
            if ((FClickCoord.Y == 0) && (FClickCoord.X >= 0)) Invalidate();
            FClickCoord.X = -1; FClickCoord.Y = -1;
        }


        /// <summary>
        /// The cell under the mouse as (column, row), the header being row 0.
        /// </summary>
        private Point MouseCell(MouseEventArgs e)
        {
            // HitTest reports row -1 for the header and for points outside any cell, so both map
            // to row 0. For example, the header of column 2 gives (2, 0) and the first data row in
            // column c gives (c, 1).
            HitTestInfo hit = HitTest(e.X, e.Y);
            return new Point(hit.ColumnIndex, hit.RowIndex + 1);
        }

        private void vcListGrid_Paint(object sender, PaintEventArgs e)
        {
            // A paint raised while a measuring pass runs does not start another pass.
            if (FMeasuring) return;
            if (FNeedsMeasuring) MeasureRowHeights();
        }

        /// <summary>
        /// Gives the auto column whatever width the other columns leave. For example, a grid 300
        /// wide with other columns of 80 and 100 sets it to 120. A negative or out-of-range index
        /// changes nothing.
        /// </summary>
        public void ResizeColumns() 
        {
            if ((FAutoColumn >= 0)  && (FAutoColumn < Columns.Count))
            {
                int meWidth = 0; // width of all other columns
                for (int i = 0; i < Columns.Count; i++) 
                    if (i != FAutoColumn) // this auto-col's width is variable
                        meWidth += Columns[i].Width;
                Columns[FAutoColumn].Width = this.Width - meWidth;
            }
        }

        private void SetAutoColumn(int value)
        {
            FAutoColumn = value;
            ResizeColumns();
        }

        /// <summary>
        /// Replaces the collection outright and requests a full remeasure.
        /// </summary>
        private void SetColumns(GridColumns value)
        {
            FColumns = value;
            AdjustRows();
        }

        /// <summary>
        /// Re-sorts only when the direction really changes.
        /// </summary>
        private void SetDescending(bool value)
        {            
            if (FDescending != value)
            {
                FDescending = value;
                Sort();
            }
        }

        /// <summary>
        /// Switching multi-select off while more than one row is counted as selected clears all
        /// selections.
        /// </summary>
        public void SetMultiSelect(bool value)
        {
            FMultiSelect = value;
            if ((value == false) && (FSelCount > 1)) ClearSelected();
        }

        private void SetNeedsMeasuring(bool value) 
        {
            FNeedsMeasuring = value;
            Invalidate();
        }

        /// <summary>
        /// Rejects negative counts, then trims from the end or appends until the attribute list
        /// holds exactly value entries. DeleteRow and AddRow each call back into SetRowCount with
        /// an already matching count, so those nested calls only invalidate.
        /// </summary>
        public void SetRowCount(int value)
        {
            CheckValue(value, 0, Int32.MaxValue);
            // reduce the rows if needed.
            while (FRows.Count > value) DeleteRow(FRows.Count - 1);
            //add the rows if needed.
            while (value > FRows.Count) AddRow();
            Invalidate();
        }

        /// <summary>
        /// The range check runs only for a new value. -1 clears the sort, and Sort then does
        /// nothing, so the row order stays as it is.
        /// </summary>
        private void SetSortColumn(int value)
        {
            if (FSortColumn != value)
            {
                CheckValue(value, -1, ColumnCount - 1);
                FSortColumn = value;
                Sort();
            }
        }

        private void SetTopRow(int value)
        {
        }

        /// <summary>
        /// Sorts the rows the grid shows; sorting needs at least two rows. With a custom sort on
        /// the column it gets row indexes, otherwise cell text is compared as strings.
        /// </summary>
        private void Sort()
        {
            if (FSortColumn >= 0)
            {
                if (Rows.Count > 1)
                {
                    // RowComparer reads these statics, so they must be set before the base Sort
                    // runs; a sort on another grid overwrites them.
                    _sortGrid = this;
                    // base.Columns is the grid's own collection. A column that is not a
                    // GridColumn, or has no custom sort, falls back to text comparison.
                    GridColumn column = base.Columns[FSortColumn] as GridColumn;
                    _sortComp = column == null ? null : column.FCustomSort;
                    Sort(new RowComparer());
                }  
            }
        } 

        /// <summary>
        /// Compares two DataGridView rows for the base Sort. With a custom sort it uses that sort's
        /// ref result; otherwise it compares the sort column's values as strings, with null
        /// becoming empty, so "10" comes before "9". The sign is flipped for descending order.
        /// </summary>
        private class RowComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                int result = 0;
                if (_sortComp != null)
                    _sortComp(_sortGrid, ((DataGridViewRow)x).Index, ((DataGridViewRow)y).Index, ref result);
                else result = Convert.ToString(((DataGridViewRow)x).Cells[_sortGrid.FSortColumn].Value).CompareTo(Convert.ToString(((DataGridViewRow)y).Cells[_sortGrid.FSortColumn].Value));
                if (_sortGrid.FDescending) result *= -1;
                return result;
            }

        }

    }
}
