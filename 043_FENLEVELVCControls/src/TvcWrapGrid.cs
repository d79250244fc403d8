/*
 * A DataGridView that hides the columns named in a comma-separated index list. The list is held as
 * a 256-entry flag array: the setter parses it and sets each column's Visible, and the getter
 * rebuilds the string from the flags. DrawCell draws a cell's text and sets the row to the tallest
 * content height it finds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace FENLEVEL.VC.Controls
{
    /// <summary>
    /// Grid whose hidden columns are given as a comma list of zero-based indexes; a grid column
    /// cannot be 0 wide, so they are kept hidden.
    /// </summary>
    public class TvcWrapGrid : DataGridView
    {
        /// <summary>
        /// One flag per column index from 0 to 255; indexes past that cannot be hidden.
        /// </summary>
        private bool[] FHiddenCols = new bool[256];
        private System.ComponentModel.IContainer components = null;
        
        public TvcWrapGrid()
        {
            this.InitializeComponent();
        }

        #region CONTROL PROPERTIES

        [System.ComponentModel.Category("Fenlevel")]
        public string HiddenCols
        {
            get { return GetHiddenCols(); }
            set { SetHiddenCols(value); }
        }

        /// <summary>
        /// Lists the set flags below ColumnCount in ascending order. For example, flags at 1 and 3
        /// give "1,3", and no flags give an empty string.
        /// </summary>
        private string GetHiddenCols()
        {
            string s = "";
            for (int i = 0; i < ColumnCount; i++)
                if (FHiddenCols[i]) s = s + (s == "" ? "" : ",") + i;
            return s;
        }

        /// <summary>
        /// Replaces the whole set: entries that are not numbers, negative, or beyond the current
        /// column count are ignored. Columns no longer hidden are shown again.
        /// </summary>
        private void SetHiddenCols(string value)
        {
            Array.Clear(FHiddenCols, 0, FHiddenCols.Length);
            // Pieces are numbered from 1. An unparsable piece becomes -1 and is skipped, so with
            // four columns "0,x,5" hides only column 0.
            for (int i = 1; i <= MFunctions.PieceCount(value, ","); i ++)
            {
                int ch = Utility.StrToIntDef(MFunctions.Piece(value, ",", i), -1);
                if ((ch >= 0) && (ch < ColumnCount) && (ch <= FHiddenCols.GetUpperBound(0)))
                    FHiddenCols[ch] = true;
            }
            for (int i = 0; i < ColumnCount; i++)
                Columns[i].Visible = !FHiddenCols[i];
            this.Invalidate();
        }
        #endregion CONTROL PROPERTIES

        /// <summary>
        /// Skips rows of zero height; a hidden column is squeezed to zero width instead of drawn.
        /// </summary>
        private void DrawCell(int col, int row, Rectangle rect)
        {
            if (Rows[row].Height == 0) return; //don't paint for a hidden row
            if (FHiddenCols[col])
            {
                if (Columns[col].Width > 0) Columns[col].Width = 0;
            }
            else
            {
                int maxrh;
                string s = this[col, row].Value.ToString();
                Graphics graphics = this.CreateGraphics();
                Brush brush = Brushes.Plum;
                Pen pen = new Pen(brush);
                // A visible column left at zero width is widened to the total width of the
                // displayed columns.
                if (Columns[col].Width == 0) Columns[col].Width = Columns.GetColumnsWidth(DataGridViewElementStates.Displayed);
                Font font = this.Font;
                pen.Color = this.ForeColor;
                if (this[col, row].Frozen) 
                {
                    pen.Color = Color.DimGray;
                }
                else if (this[col,row].Selected && !this[col, row].IsInEditMode ||
                    SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                {
                    pen.Color = Color.FromKnownColor(KnownColor.Highlight);
                }
                else
                {
                    pen.Color = DefaultCellStyle.ForeColor;
                }

                graphics.FillRectangle(brush, rect);
                graphics.DrawString(s, font, brush, rect);
                graphics.DrawString(s, font, brush, rect);
                // The new height is the larger of the row's preferred height and the
                // content-bounds height of each cell checked in the loop. The row is resized only
                // when that differs from its current height.
                maxrh = Rows[row].GetPreferredHeight(row, DataGridViewAutoSizeRowMode.AllCellsExceptHeader, false);
                int currh = Rows[row].Height;
                for (int c = ColumnCount - 1; c >= 0; c--)
                    if (!this[col, row].Frozen)
                    {
                        rect = this[c, row].ContentBounds;
                        graphics.DrawString(this[c, row].Value.ToString(), font, brush, rect);
                        int rh = rect.Height;
                        if (rh > maxrh) maxrh = rh;
                    }
                //Adjust row height at runtime here
                if (maxrh != currh) Rows[row].Height = maxrh;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Columns can be reordered but not resized, rows cannot be resized, and rows are 24 pixels
        /// high with 64-pixel row headers.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.AllowUserToOrderColumns = true;
            this.AllowUserToResizeColumns = false;
            this.AllowUserToResizeRows = false;
            this.RowHeadersWidth = 64;
            this.RowTemplate.Height = 24;
            this.Size = new System.Drawing.Size(240, 120);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion 
    }
}
