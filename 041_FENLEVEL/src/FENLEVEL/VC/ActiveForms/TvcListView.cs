using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using vcActiveForms;
using vc = FENLEVEL.VC.Common;

namespace FENLEVEL.VC.ActiveForms
{
    /// <summary>
    /// This ActiveX form displays a list of entries retrieved from the VistA database.
    /// </summary>
    [Guid("21575D57-3C1F-40C6-A6FE-94D5CCF9126D"), ComVisible(true)]
    [ProvideProperty("ListView vcActiveForms Component", "vcListView"), ProgId("FENLEVEL.VC.ActiveForms.vcListView")]
    [Description("Displays an ActiveX form that can be used to view or search VistA file entries."), Category("VistA Controls")]
    public class TvcListView : TvcCaptionedForm, IvcListView, IvcCaptionedForm, IvcBaseForm, SELNONEX.ICSS_SessionEvents
	{
		private const string MODULE_NAME = "TvcListView";
		private Color FAlternateColor;
		private TXOrientation FOrientation = TXOrientation.Horizontal;
		private int FColCount;
		private string FDataName;
		private bool FDeferUpdate;
		private bool FDataNeedsUpdate;
		private int AsyncHandle;
		private int HeaderSortColumn;

		public ArrayList ItemList;
        public System.Windows.Forms.SplitContainer Splitter;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label pnlStatus;
        public System.Windows.Forms.ListView lvItems;
        public System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ContextMenuStrip mnuRefresh;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.ComponentModel.IContainer components;

        public TvcListView()
		{
			InitializeComponent();
			FAlternateColor = Color.White;
			FDeferUpdate = true;
			// The ListView was just created and is empty, so this starts ItemList with zero
			// capacity.
			ItemList = new ArrayList(lvItems.Items.Count);
			lvItems.ListViewItemSorter = new ItemComparer(this);
			pnlStatus.Height = this.pnlCaptionBar.Height;
			pnlStatus.Left = 2;
			// This uses the form's own Left value, not the label's, for both the offset and the
			// width reduction.
			pnlStatus.Top = Left;
			pnlStatus.Width = lvItems.Width - Left * 2;
			AdjustView();
			// FDeferUpdate is already true at this point, so this only invalidates the form. The
			// first load then happens in the Paint handler.
			DataNeedsUpdate = true;
		}

		~TvcListView()
		{
			AsyncAbort();
		}

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Splitter = new System.Windows.Forms.SplitContainer();
            panel1 = new System.Windows.Forms.Panel();
            pnlStatus = new System.Windows.Forms.Label();
            lvItems = new System.Windows.Forms.ListView();
            mnuRefresh = new System.Windows.Forms.ContextMenuStrip(components);
            refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            panel3 = new System.Windows.Forms.Panel();
            gboxCaptionFrame.SuspendLayout();
            Splitter.Panel1.SuspendLayout();
            Splitter.Panel2.SuspendLayout();
            Splitter.SuspendLayout();
            panel1.SuspendLayout();
            mnuRefresh.SuspendLayout();
            SuspendLayout();
            // 
            // gboxCaptionFrame
            // 
            gboxCaptionFrame.BorderStyle = System.Windows.Forms.BorderStyle.None;
            gboxCaptionFrame.Controls.Add(Splitter);
            // 
            // pnlCaptionBar
            // 
            pnlCaptionBar.Text = "ListView Form";
            // 
            // Splitter
            // 
            Splitter.BackColor = System.Drawing.Color.RosyBrown;
            Splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            Splitter.Location = new System.Drawing.Point(0, 0);
            Splitter.Name = "Splitter";
            // 
            // Splitter.Panel1
            // 
            Splitter.Panel1.Controls.Add(panel1);
            // 
            // Splitter.Panel2
            // 
            Splitter.Panel2.Controls.Add(panel3);
            Splitter.Size = new System.Drawing.Size(592, 389);
            Splitter.SplitterDistance = 276;
            Splitter.TabIndex = 9;
            Splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(Splitter_SplitterMoved);
            // 
            // panel1
            // 
            panel1.AutoSize = true;
            panel1.Controls.Add(pnlStatus);
            panel1.Controls.Add(lvItems);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(276, 389);
            panel1.TabIndex = 7;
            // 
            // pnlStatus
            // 
            pnlStatus.BackColor = System.Drawing.SystemColors.Control;
            pnlStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pnlStatus.Dock = System.Windows.Forms.DockStyle.Top;
            pnlStatus.Location = new System.Drawing.Point(0, 0);
            pnlStatus.Name = "pnlStatus";
            pnlStatus.Size = new System.Drawing.Size(276, 21);
            pnlStatus.TabIndex = 7;
            pnlStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            pnlStatus.Visible = false;
            pnlStatus.Click += new System.EventHandler(pnlStatus_Click);
            // 
            // lvItems
            // 
            lvItems.Activation = System.Windows.Forms.ItemActivation.OneClick;
            lvItems.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lvItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lvItems.ContextMenuStrip = mnuRefresh;
            lvItems.GridLines = true;
            lvItems.HideSelection = false;
            lvItems.HotTracking = true;
            lvItems.HoverSelection = true;
            lvItems.Location = new System.Drawing.Point(0, 0);
            lvItems.MultiSelect = false;
            lvItems.Name = "lvItems";
            lvItems.Scrollable = true;
            lvItems.Size = new System.Drawing.Size(276, 389);
            lvItems.Sorting = System.Windows.Forms.SortOrder.Ascending;
            lvItems.TabIndex = 6;
            lvItems.UseCompatibleStateImageBehavior = false;
            lvItems.View = System.Windows.Forms.View.Details;
            lvItems.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(lvItems_DrawItem);
            lvItems.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(lvItems_ColumnClick);
            lvItems.KeyUp += new System.Windows.Forms.KeyEventHandler(lvItems_KeyUp);
            // 
            // mnuRefresh
            // 
            mnuRefresh.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            refreshToolStripMenuItem});
            mnuRefresh.Name = "contextMenuStrip1";
            mnuRefresh.ShowImageMargin = false;
            mnuRefresh.Size = new System.Drawing.Size(99, 26);
            // 
            // refreshToolStripMenuItem
            // 
            refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            refreshToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            refreshToolStripMenuItem.Text = "Refresh";
            refreshToolStripMenuItem.Click += new System.EventHandler(mnuRefresh_Click);
            // 
            // panel3
            // 
            panel3.BackColor = System.Drawing.SystemColors.Control;
            panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(312, 389);
            panel3.TabIndex = 9;
            // 
            // vcListView
            // 
            Caption = "ListView Form";
            Name = "vcListView";
            Paint += new System.Windows.Forms.PaintEventHandler(vcListView_Paint);
            Controls.SetChildIndex(pnlCaptionBar, 0);
            Controls.SetChildIndex(gboxCaptionFrame, 0);
            gboxCaptionFrame.ResumeLayout(false);
            Splitter.Panel1.ResumeLayout(false);
            Splitter.Panel1.PerformLayout();
            Splitter.Panel2.ResumeLayout(false);
            Splitter.ResumeLayout(false);
            panel1.ResumeLayout(false);
            mnuRefresh.ResumeLayout(false);
            ResumeLayout(false);
        }

        public void Setup(string mainTitle, string helpFileName, string[] headers, int sortBy)
		{
			Caption = mainTitle;
			FDataName = mainTitle;
			HelpFile = helpFileName;

			FColCount = headers.Length;
			lvItems.Clear();
			for(int x = 0; x < FColCount; x++)
			{
				string piece = headers[x];
				// Only the first caret-delimited piece of each header becomes the column caption.
				ColumnHeader h = lvItems.Columns.Add(MFunctions.Piece(piece, MFunctions.U));
				h.TextAlign = HorizontalAlignment.Left;
			}

			// A negative sortBy means descending, and its absolute value is the 1-based column.
			// For example, -2 sorts column index 1 descending. A sortBy of 0 gives -1, which means
			// no column is chosen.
			HeaderSortColumn = Math.Abs(sortBy) - 1;
			if(sortBy >= 0)
				lvItems.Sorting = SortOrder.Ascending;
			else
				lvItems.Sorting = SortOrder.Descending;
		}

		/// <summary>
		/// The property specifies the mode of operation.<p></p>
		/// If set to 'False' (Immediate Mode), the ListView object will attempt to contact the host computer and 
		/// retrieve the requested data as soon as possible.<p></p>
		/// If set to 'True' (Normal Mode), the ListView object will wait until the container displays the ListView 
		/// container before contacting the host computer and retrieving the data to be displayed. This will save 
		/// network time and minimize potential timeout problems.
		/// </summary>
		[Category("VC Component"), Description("Specifies the mode of operation.")]
		[Browsable(true), DefaultValue(false), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Oct 8, 2013.  Marked for removal.")]
        public virtual bool DeferUpdate
		{
			get
			{
				return FDeferUpdate;
			}
			set
			{
				FDeferUpdate = value;
				// Passing the current flag back through the property makes a pending update run
				// right away once deferral is switched off.
				DataNeedsUpdate = FDataNeedsUpdate;
			}
		}

		/// <summary>
		/// The property can be used to save and restore the user specified size and arrangement of the ListView control components (columns).<p></p>
		/// <code>FormLayout := string(SplitterPos:ListHeight:ListWidth:HeaderSortPos:HeaderSortDirection[;Ncol:NcolWidth])</code><p></p>
		/// where SplitterPos is the determined by the user, **ListHeight** and **ListWidth** are the size of the ListView component, and **HeaderSortPos** is the relative 
		/// position of the header, and **HeaderSortDirection** is the sorted direction of the column.
		/// The next set of parameter is for the relative size of each arguments being sent by the ListView container.
		/// <list type = "tag">
		///		<listheader><term>Parameter</term><description>Description</description></listheader> 
		///		<item><term>Splitter</term><description>Column separator or splitter</description></item>
		///		<item><term>ListHeight</term><description>Height of the list</description></item>
		///		<item><term>ListWidth</term><description>ListWidth of the list</description></item>
		///		<item><term>HeaderSortPos</term><description>Column position to sort against</description></item>
		///		<item><term>HeaderSortDirection</term><description>Column Sort Direction; Ascending(0), Descending(1)</description></item>
		/// </list>
		/// Starting with Ncol:NcolWidth is to allow for all future implementation for column size retention.
		/// </summary>
		[Category("VC Component"), Description("This property can be used to retain the screen layout.")]
		[Browsable(true), DefaultValue(""), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Oct 8, 2013.  Marked for removal.")]
        public virtual string FormLayout
		{
			get
			{
				// FColCount is refreshed here because columns may have changed since Setup.
				FColCount = lvItems.Columns.Count;
				string tmpstr = "{0}:{1}:{2};{3}:{4}";
				String buffer;
				int i;

				// The output looks like "276:389:276;0:0;0:92;1:92" for three 92-pixel columns
				// sorted ascending on column 0. The last column's width is not written.
				buffer = String.Format(tmpstr, Splitter.SplitterDistance, lvItems.ClientSize.Height, lvItems.ClientSize.Width, HeaderSortColumn,
					(lvItems.Sorting == SortOrder.None ? -1 : (lvItems.Sorting == SortOrder.Ascending ? 0 : 1)));

				for(i = 0; i < FColCount - 1; i++)
					buffer += String.Format(";{0}:{1}", i, lvItems.Columns[i].Width);
					
				return buffer;
			}
			set
			{
				int SavedHeight, SavedWidth, ActiveHeight, ActiveWidth;
				// This array is sized from the current column count, so Setup must run before a
				// layout is applied.
				int[] ColumnWidths = new int[FColCount];

				string Layout = MFunctions.Piece(value, ";");
				ActiveHeight = lvItems.ClientSize.Height;
				ActiveWidth = lvItems.ClientSize.Width;

				// Use pieces so older communication mechanism will work
				SavedHeight = StrToSize(Layout, 2, ActiveHeight, 0, 0);
				// Saved sizes let each stored position be rescaled. For example, a splitter at 200
				// saved at width 400 becomes 300 at width 600.
				SavedWidth = StrToSize(Layout, 3, ActiveWidth, 0, 0);

				if(FOrientation == TXOrientation.Horizontal)
					Splitter.SplitterDistance = StrToSize(Layout, 1, Splitter.SplitterDistance, SavedWidth, ActiveWidth);
				else
					Splitter.SplitterDistance = StrToSize(Layout, 1, Splitter.SplitterDistance, SavedHeight, ActiveHeight);

				// Any bad or missing column piece throws from StrToCol or the indexer. The catch
				// then leaves the rest of the layout unapplied.
				try
				{
					Layout = MFunctions.Piece(value, ";", 2);
					HeaderSortColumn = StrToCol(Layout, 1);
					for(int x = 0; x < FColCount; x++)
					{
						Layout = MFunctions.Piece(value, ";", x + 3);
						ColumnWidths[x] = StrToCol(Layout, 1);
						// The first field of each piece picks the column, so pieces may arrive in
						// any order.
						lvItems.Columns[ColumnWidths[x]].Width = StrToSize(Layout, 2, this.Width, SavedWidth, ActiveWidth);
					}
					PerformLayout();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The property specifies the initial orientation for the ListView control. Allowed values:<p></p>
		/// <list type = "tag">
		///		<listheader><term>Constant</term><description>Description</description></listheader> 
		///		<item><term>Horizontal</term><description>Columns on side by side (Default)</description></item>
		///		<item><term>Vertical</term><description>Rows arranged from Top to Bottom</description></item>
		/// </list> 
		/// </summary>
		[Category("VC Component"), Description("Specifies the initial orientation.")]
		[Browsable(true), DefaultValue(0), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TXOrientation Orientation
		{
			get
			{
				return this.FOrientation;
			}
			set
			{
				FOrientation = value;
			}
		}

		protected virtual void UpdateDisplay()
		{
			// The flag is cleared first, so the Paint handler and the DataNeedsUpdate setter do
			// not start a second load while this one runs.
			FDataNeedsUpdate = false;
			AsyncAbort();
			lvItems.Items.Clear();

			Status("Retrieving " + FDataName + "...");
			try
			{
				// A handle of 0 means no request is pending. With the base GetList the status text
				// stays at "Retrieving".
				AsyncHandle = GetList();
			}
			catch(Exception e)
			{
				// The caret splits the message. The first piece is shown and the rest goes to
				// AccessibleDescription.
				Status("Error Retrieving " + FDataName + "..." + MFunctions.U + e.Message);
			}
		}

		public void AsyncAbort()
		{
			if(AsyncHandle != 0)
			{
				AsyncHandle = 0;
			}
		}

		private void RefreshList()
		{
			lvItems.Items.Clear();
			lvItems.BeginUpdate();
			for(int x = 0; x < ItemList.Count; x++)
				AddRow(x);

			lvItems.Sort();
			for(int x = 0; x < lvItems.Columns.Count; x++)
				lvItems.Columns[x].Width = this.Width / FColCount;

			lvItems.EndUpdate();
			// The status is set once the update has ended: its DoEvents must not paint the list
			// while its rows are still being laid out.
			if(lvItems.Items.Count == 0)
				Status("No " + FDataName + " Found");
			else
				Status("");
			// Docking is released and the width is nudged by one pixel to force the list to
			// re-layout.
			lvItems.Dock = DockStyle.None; //if not, the bottom line showing cells is cut-off
			lvItems.Width += 1;
			Application.DoEvents();
		}

		protected virtual string FormatData(string data)
		{
			//returns with no formatting
			return data;
		}

		protected void AddRow(int listIndex)
		{
			string Cell;
			string tmpstr = ItemList[listIndex].ToString();
			if(!String.IsNullOrEmpty(tmpstr))
				tmpstr = FormatData(tmpstr);

			if(!String.IsNullOrEmpty(tmpstr))
			{
				ListViewItem LItem = lvItems.Items.Add(tmpstr);
				for(int col = 0; col < FColCount; col++)
				{
					// Each row is caret-delimited, with one piece per column.
					Cell = MFunctions.Piece(tmpstr, MFunctions.U, col + 1);
					if(col == 0)
						LItem.Text = Cell;
					else
						LItem.SubItems.Add(Cell);
				}
				// An extra hidden subitem holds the row's index in ItemList, so the row can be
				// traced back after sorting.
				LItem.SubItems.Add(listIndex.ToString());
			}
		}

		public override void AdjustView()
		{
			// Panel1 and Splitter2
			TXCaptionStyle captionStyle = CaptionStyle;
			switch(captionStyle)
			{
				case TXCaptionStyle.Frame:
					Splitter.BorderStyle = BorderStyle.None;
					break;
				default:
					Splitter.BorderStyle = BorderStyle.FixedSingle;
					break;
			}
		}

		/// <summary>
		/// Specifies the status to be displayed in the status bar.
		/// </summary>
		public void Status(string text)
		{
			pnlStatus.Text = MFunctions.Piece(text, MFunctions.U);
			// Everything after the first caret is kept as detail text for the status label.
			pnlStatus.AccessibleDescription = MFunctions.Piece(text, MFunctions.U, 2, int.MaxValue);
			pnlStatus.Visible = !String.IsNullOrEmpty(text);
			// DoEvents lets the status repaint while the UI thread stays busy loading.
			Application.DoEvents();
		}

		private int StrToCol(string value, int pos)
		{
			int tmp = Utility.StrToIntDef(MFunctions.Piece(value, ":", pos), -1);
			// A missing or non-numeric value becomes -1 and is rejected just like an out-of-range
			// index.
			if(tmp < 0 || tmp >= FColCount) throw new Exception("Invalid column index");
			return tmp;
		}

		private static int StrToSize(string value, int pos, int defaultSize, int OldRes, int NewRes)
		{
			// Negative or unparsable values fall back to defaultSize. When resolutions differ, the
			// value is scaled by NewRes over OldRes, and an OldRes of 0 with a different NewRes
			// throws.
			int tmp = Utility.StrToIntDef(MFunctions.Piece(value, ":", pos), -1);
			if(tmp < 0)
				tmp = defaultSize;
			else if(OldRes != NewRes)
				tmp = tmp * NewRes / OldRes;
			return tmp;
		}

		public virtual void RPCCallback(int Handle, string Data)
		{
			// Replies with an older or cancelled handle are ignored, so only the latest request
			// fills the list.
			if(AsyncHandle != Handle) return;
			// No reply at all keeps the handle pending; an empty one is an empty list.
			if(Data == null) return;
			AsyncHandle = 0;
			// The reply is comma text, with one record per element (quoted where it holds a
			// comma or space).
			Utility.CommaTextToList(Data, ItemList);
			RefreshList();
		}

		public virtual void EventCallback(string EventType, string EventStub)
		{
			if(EventType == null) return;
			// Any event type starting with "REFRESH" marks the data stale.
			if(EventType.StartsWith("REFRESH")) DataNeedsUpdate = true;
		}

		public virtual void RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
		{
			if(Handle == AsyncHandle)
			{
				AsyncHandle = 0;
				Status("Error Retrieving " + FDataName + "..." + MFunctions.U + ErrorText);
			}
		}

		public virtual int GetList()
		{
			//Should be overriden in descendent
			return 0;
		}

		#region Properties

		[Category("VC Component"), Description("Does the control contain dirty data that needs to be updated.")]
		[Browsable(true), DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DataNeedsUpdate
		{
			get
			{
				return FDataNeedsUpdate;
			}
			set
			{
				FDataNeedsUpdate = value;
				if(FDataNeedsUpdate == true)
				{
					// In deferred mode the reload waits for the next paint. Otherwise it runs
					// immediately.
					if(FDeferUpdate)
						this.Invalidate();
					else
						UpdateDisplay();
				}
			}
		}

        #endregion

        #region Events

        private void mnuRefresh_Click(object sender, System.EventArgs e)
		{
			UpdateDisplay();
		}

		private void lvItems_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp(e);

			// Only an unshifted F5 reloads the list.
			if(e.KeyCode == Keys.F5 && e.Shift == false)
				UpdateDisplay();
		}
        #endregion

        /// <summary>
        /// The property returns or specifies the background color for alternate records in the list. 
        /// </summary>
        [Category("VC Component"), Description("The property specifies the background color for alternate records of the List.")]
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int AlternateColor
        {
            get
            {
                try
                {
                    return ColorTranslator.ToOle(FAlternateColor);
                }
                catch (Exception e)
                {
                    MessageBox.Show("TvcListView AlternateColor get failed: " + e.Message);
                    return 0;
                }
            }
            set
            {
                try
                {
                    FAlternateColor = ColorTranslator.FromOle(value);
                }
                catch (Exception e)
                {
                    MessageBox.Show("TvcListView AlternateColor set failed: " + e.Message);
                }
            }
        }
        
        private void lvItems_DrawItem(object sender, System.Windows.Forms.DrawListViewItemEventArgs e)
		{
			// Only rows still at the list's default back color are tinted. Index -1 marks a draw
			// without a real row.
			if(e.Item.BackColor == lvItems.BackColor && e.Item.Index != -1)
				e.Item.BackColor = FAlternateColor;
		}

		private void Splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			if(FOrientation == TXOrientation.Vertical && lvItems.SelectedItems.Count > 0)
				lvItems.PerformLayout(); //Causes Scroll Bars to redraw
		}

		private void pnlStatus_Click(object sender, System.EventArgs e)
		{
			if(!String.IsNullOrEmpty(pnlStatus.Text))
				Utility.ShowError(pnlStatus.AccessibleDescription, pnlStatus.Text);
		}

		private void lvItems_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Another column sorts ascending; a second click on the sorted column turns the order round.
			if(HeaderSortColumn != e.Column)
				lvItems.Sorting = SortOrder.Ascending;
			else
				lvItems.Sorting = lvItems.Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			HeaderSortColumn = e.Column;
			lvItems.Sort();
		}

		/// <summary>
		/// Orders rows by the text of the header sort column (the first column when none is
		/// chosen), in the list's Sorting direction.
		/// </summary>
		private class ItemComparer : IComparer
		{
			private TvcListView FView;

			public ItemComparer(TvcListView view)
			{
				FView = view;
			}

			public int Compare(object x, object y)
			{
				int col = Math.Max(FView.HeaderSortColumn, 0);
				int result = String.Compare(Cell((ListViewItem)x, col), Cell((ListViewItem)y, col), StringComparison.CurrentCulture);
				return FView.lvItems.Sorting == SortOrder.Descending ? -result : result;
			}

			private static string Cell(ListViewItem item, int col)
			{
				return col < item.SubItems.Count ? item.SubItems[col].Text : "";
			}
		}

        private void vcListView_Paint(object sender, PaintEventArgs e)
        {
            if (FDataNeedsUpdate)
                UpdateDisplay();
        }
	}
}
