using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Resources;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls.Properties;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// Shared helpers for the control library: cached check and combo images, server-date helpers
	/// and relative date codes.
	/// </summary>
	public class ControlCom
	{
		public const int CBO_CYMARGIN 				= 10;
		public const int CBO_CXBTN 				 	= 15;
		public const int CBO_CXFRAME 				= 5;
		public const int CS_SAVEBITS				= 0x0800;
		public const int NOREDRAW                  	= 0;
		public const int DOREDRAW                  	= 1;
		public const int ES_MULTILINE              	= 0x0004;
		public const int LBS_USETABSTOPS           	= 0x0192;
		public const int WS_TABSTOP                	= 0x00010000;
		public const int WS_GROUP                 	= 0x00020000;
		public const int WS_CLIPCHILDREN           	= 0x02000000;
		public const int WS_CLIPSIBLINGS           	= 0x04000000;
		public const int BS_3STATE                 	= 0x00000005;
		public const int BS_OWNERDRAW              	= 0x0000000B;
		/// <summary>
		/// 0x80000002 is above int.MaxValue, so the unchecked cast keeps the bit pattern as a
		/// negative int instead of failing to compile.
		/// </summary>
		public const int SFI_TOP					= unchecked((int)0x80000002);
		public const int SFI_END					= unchecked((int)0x90000000);
		public const int CHECK_WIDTH				= 15;
		public const int CHECK_COMBO_BTN_HEIGHT		= 21;
		public const int MAX_NEED_DATA_LEN          = 64;
		public const string FONT_HEIGHT_TEXT 		= "BEFHILMSTVWXZfgjmpqtyk";
		/// <summary>
		/// Filled by ServerToday the first time it reads as a null date, then reused; being static,
		/// one value serves every control.
		/// </summary>
		protected static DateTime UServerToday;

		public static string[] ALPHA_DISTRIBUTION =
			{ "", " ", "ACE", "ADG", "ALA", "AMI", "ANA", "ANT", "ARE", "ASU", 
			  "AZO", "BCP", "BIC", "BOO", "BST", "CAF", "CAR", "CD6", "CHE", "CHO", 
			  "CMC", "CON", "CPD", "CVI", "DAA", "DEF", "DEP", "DIA", "DIH", "DIP",
			  "DP ", "EAR", "EM ", "EPI", "ETH", "F2G", "FIB", "FML", "FUM", "GEL",
			  "GLU", "GPQ", "HAL", "HEM", "HIS", "HUN", "HYL", "IDS", "IND", "INT",
			  "ISO", "KEX", "LAN", "LEV", "LOY", "MAG", "MAX", "MER", "MET", "MIC", 
			  "MON", "MUD", "NAI", "NEU", "NIT", "NUC", "OMP", "OTH", "P42", "PAR", 
			  "PEN", "PHA", "PHO", "PLA", "POL", "PRA", "PRO", "PSE", "PYR", "RAN", 
			  "REP", "RIB", "SAA", "SCL", "SFL", "SMO", "SPO", "STR", "SUL", "TAG",
			  "TET", "THI", "TOL", "TRI", "TRY", "UNC", "VAR", "VIT", "WRO", "ZYM",
			  255.ToString()
			};

		/// <summary>
		/// Each value is an index into both SharedImages and bitNames in GetSharedBitmap. Adding,
		/// removing or reordering a member needs the same change in bitNames and in the
		/// SharedImages length.
		/// </summary>
		public enum ImageIndexes { 
			iiUnchecked, 
			iiChecked, 
			iiGrayed, 
			iiQMark, 
			iiBlueQMark, 
			iiDisUnchecked, 
			iiDisChecked, 
			iiDisGrayed, 
			iiDisQMark, 
			iiFlatUnChecked, 
			iiFlatChecked, 
			iiFlatGrayed,
			iiRadioUnchecked,
			iiRadioChecked,
			iiRadioDisUnchecked,
			iiRadioDisChecked,
			iiComboBtn,
			iiComboBtnGrayed,
			iiCalendar,
			iiEllipsis };
		/// <summary>
		/// One slot per ImageIndexes member; the length must stay equal to the member count (20),
		/// or a new member indexes past the end.
		/// </summary>
		static Bitmap [] SharedImages = new Bitmap[20];
		public static Bitmap GetSharedBitmap(ImageIndexes idx) {
			
			// Kept in ImageIndexes order. For example, iiComboBtn is 16 and bitNames[16] is
			// "BMP_CBODOWN".
			string[] bitNames = 
				{ "ORCB_UNCHECKED", 
				  "ORCB_CHECKED", 
				  "ORCB_GRAYED", 
				  "ORCB_QUESTIONMARK", 
				  "ORCB_BLUEQUESTIONMARK", 
				  "ORCB_DISABLED_UNCHECKED", 
				  "ORCB_DISABLED_CHECKED", 
				  "ORCB_DISABLED_GRAYED", 
				  "ORCB_DISABLED_QUESTIONMARK", 
				  "ORLB_FLAT_UNCHECKED", 
				  "ORLB_FLAT_CHECKED", 
				  "ORLB_FLAT_GRAYED",
				  "ORCB_RADIO_UNCHECKED",
				  "ORCB_RADIO_CHECKED",
				  "ORCB_RADIO_DISABLED_UNCHECKED",
				  "ORCB_RADIO_DISABLED_CHECKED",
				  "BMP_CBODOWN",
				  "BMP_CBODOWN_DISABLED",
				  "BMP_CALENDAR",
				  "BMP_ELLIPSIS"};
			// Each image is loaded once, on first request, and the same instance is returned to
			// every caller afterwards.
			if (SharedImages[(int)idx] == null) {
				string name = global::FENLEVEL.VC.Controls.Properties.Resources.ResourceManager.BaseName;
				// GetObject without a culture uses the current UI culture, so the
				// Resources.Culture override does not apply here. A name missing from the
				// resources makes GetObject return null, and MakeTransparent below then throws.
				SharedImages[(int)idx] = (Bitmap)(Resources.ResourceManager.GetObject(bitNames[(int)idx]));
				// Olive pixels become transparent in the cached bitmap itself. This runs only on
				// first load, so later callers get the already-converted image.
				SharedImages[(int)idx].MakeTransparent(Color.Olive);
			}
			// The returned bitmap is shared, so callers must not dispose or draw into it, or every
			// other user of this index is affected.
			return SharedImages[(int)idx];
		}
 
/// <summary> Returns a string, FMDateTime (fmDate) converted to the correct format, or blank if FMDateTime is null. </summary>
		public static string FormatFMDateTime(string fmt, double fmDate) 
		{	DateTime theDate = DateFunctions.FMDateToDate(fmDate);
			// A date that FMDateToDate marks as null gives an empty string, not a formatted
			// placeholder.
			if (DateFunctions.IsNullDate(theDate)) return ""; 
			else return DateFunctions.DefaultDateFormat(theDate);
		}

/// <summary> Asks the server to parse a date string into a FileMan date.</summary> 
		public static double ServerParseFMDate(string aString) {
			// The server is asked only when a host port is set. With no port, or when the reply
			// does not parse as a number, the result is 0, which ServerFMNow treats as a failed
			// call.
			if (VCInit.VCSession().HostPort > 0) return Convert.ToDouble(Utility.StrToFloatDef(VCInit.CallRPCStr("CIAVMRPC STRTODAT", new object[] { aString, "PTSX" }), 0));
			else return 0;
		}

/// <summary> Queries the server for the current server datetime. </summary> 
		protected static double ServerFMNow() {
			double tmpNow = ServerParseFMDate("NOW");
			// Falls back to the local clock, so a missing server connection still yields a usable
			// time.
			if (tmpNow == 0) tmpNow = DateFunctions.DateToFMDate(DateTime.Now);
			return tmpNow; 
		}
		public static DateTime ServerNow() {
			// Because ServerFMNow falls back to the local clock, this returns a real date even
			// when the server call fails.
			return DateFunctions.FMDateToDate(ServerFMNow());
		}
		public static DateTime ServerToday() {
			// The server's date, asked once and then kept, so a session running past midnight
			// keeps returning the earlier day.
			if (DateFunctions.IsNullDate(UServerToday)) UServerToday = ServerNow().Date;
			return UServerToday;
		}

/// <summary> Given a date, calculates relative offset from Today's date. </summary>
/// <returns> a string in the format of T[sign][days]@hours:minutes, i.e. "T@14:32, T-2@05:20, T+3@21:00" </returns> 
		public static string RelativeDateTime(DateTime dateTime) {
			string rel;
			TimeSpan del;

			DateTime theDate = dateTime.Date;  //strip off time component
			// Both sides are whole dates, so del is always a whole number of days and del.Days is
			// exact.
			del = theDate.Subtract(ControlCom.ServerToday().Date);
			// A negative Days value already carries its own minus sign; only the positive branch
			// has to add "+".
			if (del < TimeSpan.Zero) rel = "T" + del.Days;
			else if (del == TimeSpan.Zero) rel = "T";
			else rel = "T+" + del.Days;
			// Two-digit, 24-hour fields, so 5:07 PM becomes "@17:07".
			string thetime = "@" + string.Format("{0:00}", dateTime.Hour) + ":" + string.Format("{0:00}", dateTime.Minute);
			// A time of exactly midnight, to the minute, is left off, giving just the day code
			// such as "T" or "T-1".
			if (thetime != "@00:00") rel += thetime;
			return rel;
		}
	}

	/// <summary>
	/// Hidden from the designer's toolbox and component tray; other controls create it in code.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class TvcComboPanelEdit : Panel
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Assigning this field does not repaint the panel. Callers must invalidate the panel for
		/// the highlight to appear or disappear.
		/// </summary>
		public bool FFocused = false;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
		/// <summary> Required method for Designer support - do not modify
		/// the contents of this method with the code editor. </summary>
		private void InitializeComponent()
		{
			//
			// vcComboPanelEdit
			//
			this.SuspendLayout();
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.vcComboPanelEdit_Paint);
			this.ResumeLayout(false);
		}
#endregion

		public TvcComboPanelEdit()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void vcComboPanelEdit_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The panel draws nothing extra unless it is focused.
			if (!FFocused) return; //only doing highlight when focused
			Pen pPen = null;
			try {
				Rectangle Rect = this.ClientRectangle;
				// DrawRectangle covers width+1 by height+1 pixels. Shrinking the rectangle keeps
				// the right and bottom edges inside the client area.
				Rect.Inflate(-1,-1);
				pPen = new Pen(Color.Firebrick);
				e.Graphics.DrawRectangle(pPen, Rect);
			}
			finally {
			}
		}
	}

    /// <summary>
    /// Grid row carrying its own font and selection colors. It keeps its owning grid's SelCount and
    /// NeedsMeasuring in step with the row's state.
    /// </summary>
    public class TRow : DataGridViewRow
    {
        private TvcListGrid FGrid;
        private Font FFont;
        private bool FParentFont;
        public ArrayList FRow;
        public int FHeight = 0;
        public bool FNeedsMeasuring;
        private bool FSelected;
        private Color FSelForeColor;
        private Color FSelBackColor;

        private bool NeedsMeasuring
        {
            get { return FNeedsMeasuring; }
            set { SetNeedsMeasuring(value); }
        }
        public bool ParentFont { get { return FParentFont; } set { SetParentFont(value); } }
        public Font Font { get { return FFont; } set { SetFont(value); } }
        public Color SelBackColor { get { return FSelBackColor; } set { SetSelBackColor(value); } }
        public Color SelForeColor { get { return FSelForeColor; } set { SetSelForeColor(value); } }
        public override bool Selected { get { return FSelected; } set { SetSelected(value); } }

        /// <summary>
        /// grid must not be null: the ParentFont and NeedsMeasuring setters below already use it
        /// during construction.
        /// </summary>
        public TRow(TvcListGrid grid)
        {
            FGrid       = grid;
            FRow        = new ArrayList();
            FFont       = new Font("MS Sans Serf", 10);
            // FParentFont starts false, so this assignment goes through SetParentFont and replaces
            // the font just created with the grid's Font.
            ParentFont  = true;
            FSelForeColor = Color.FromKnownColor(KnownColor.HighlightText);
            FSelBackColor = Color.FromKnownColor(KnownColor.Highlight);
            // A new row always marks the grid as needing measurement.
            NeedsMeasuring = true;
        }

        ~TRow()
        {
            if (FSelected)
                FGrid.SelCount-=1;
        }

        private void FontChanged(object sender, EventArgs e) { FParentFont = false; }

        private void SetFont(Font value)
        {
            FFont = value;
            // ParentFont stays true only while the row holds the grid's own Font object; any other
            // font clears it.
            FParentFont = (value == FGrid.Font);
        }

        private void SetNeedsMeasuring(bool value)
        {
            FNeedsMeasuring = value;
            // Only true is passed up to the grid. Clearing a row's flag never clears the grid's
            // flag.
            if (FNeedsMeasuring) FGrid.NeedsMeasuring = true;
        }

        private void SetParentFont(bool value)
        {
            if (FParentFont != value)
            {
                FParentFont = value;
                // Goes through the Font setter, which compares with the grid font again and leaves
                // FParentFont true.
                if (FParentFont) Font = FGrid.Font;
            }
        }

        private void SetSelBackColor(Color value)
        {
            if (FSelBackColor != value)
            {
                FSelBackColor = value;
                FGrid.Invalidate(); //ForceRepaint
            }
        }

        private void SetSelected(bool value)
        {
            // SelCount changes only on a real transition, so assigning the same value repeatedly
            // cannot drift the count.
            if (FSelected != value)
            {
                FSelected = value;
                // Repaints the whole grid, not just this row.
                FGrid.Invalidate();
                if (FSelected)
                    FGrid.SelCount += 1;
                else
                    FGrid.SelCount -= 1;
            }
        }

        private void SetSelForeColor(Color value)
        {
            if (FSelForeColor != value)
            {
                FSelForeColor = value;
                FGrid.Invalidate();
            }
        }
    }
	
	/// <summary>
	/// GridColumn is the implementation of Column for a TvcListGrid.
	/// </summary>
  public class GridColumn : DataGridViewColumn
	{
		HorizontalAlignment	FColumnAlign;
        private string FColumnName;
        CustomDraw FCustomDraw;
		public	CustomSort FCustomSort;
		HorizontalAlignment	FHeaderAlign;
		int FMaxWidth;
		int FMinWidth;
		bool FVisible;
		int FWidth;
		bool FWrapColumn;
		bool FWrapHeader;
		GridColumns FGridColumns;

		/// <summary>
		/// FGridColumns must be set before Width, because Width reaches the grid through it.
		/// FVisible is set first so that SetWidth writes the real width.
		/// </summary>
		public GridColumn(GridColumns columns) : base()
		{	 
			FVisible = true;
			FGridColumns = columns;
			Width = Grid.PreferredSize.Width;
		}

		public TvcListGrid	Grid			{ get { return GetGrid(); } }

        public HorizontalAlignment ColumnAlign  { get { return FColumnAlign; } set { SetColumnAlign(value); } }
        public string          ColumnName       { get { return FColumnName;  } set { SetColumnName(value); } } 
        public HorizontalAlignment HeaderAlign  { get { return FHeaderAlign; } set { SetHeaderAlign(value); } } 
        public CustomDraw   OnCustomDraw        { get { return FCustomDraw;  } set { FCustomDraw = value; } } 
        public CustomSort   OnCustomSort        { get { return FCustomSort;  } set { FCustomSort = value; } } 
        public int             MinWidth         { get { return FMinWidth;    } set { SetMinWidth(value); } }
        public int             MaxWidth         { get { return FMaxWidth;    } set { SetMaxWidth(value); } }
        /// <summary>
        /// Visible and Width hide the base column's members. Code holding a plain
        /// DataGridViewColumn reference reaches the base members and bypasses these range rules.
        /// </summary>
        public bool    Visible                  { get { return FVisible;     } set { SetVisible(value); } }
        public int             Width            { get { return FWidth;       } set { SetWidth(value); } }
        public bool    WrapColumn               { get { return FWrapColumn;  } set { FWrapColumn = value; } }
        public bool    WrapHeader               { get { return FWrapHeader;  } set { FWrapHeader = value; } }

		public string GetDisplayName() 
        {
			// A null or empty string falls back to the column's Name.
			if (string.IsNullOrEmpty(FColumnName)) return Name; 
            else return FColumnName;
		}

		public TvcListGrid GetGrid() 
        {
			return FGridColumns.FGrid;
		}

		/// <summary>
		/// A source that is not a GridColumn is ignored without error.
		/// </summary>
		public void Assign(Object source ) {
			if (source is GridColumn) {
				// Setters are used so that range checks and repaints run. Each check uses fields
				// already copied, so MaxWidth is checked against this column's old MinWidth before
				// MinWidth is copied.
				this.ColumnAlign   = (source as GridColumn).FColumnAlign;
                this.ColumnName    = (source as GridColumn).FColumnName;
				// The delegates are written straight to the fields, so copying them triggers no
				// repaint.
				this.FCustomDraw   = (source as GridColumn).FCustomDraw;			
				this.FCustomSort   = (source as GridColumn).FCustomSort;
				this.HeaderAlign   = (source as GridColumn).FHeaderAlign;
				this.MaxWidth      = (source as GridColumn).FMaxWidth;
				this.MinWidth      = (source as GridColumn).FMinWidth;
				this.Visible       = (source as GridColumn).FVisible;
				this.Width         = (source as GridColumn).FWidth;
				this.WrapColumn    = (source as GridColumn).FWrapColumn;
				this.WrapHeader    = (source as GridColumn).FWrapHeader;
			}
		}

		public void SetColumnAlign(HorizontalAlignment value) {
			FColumnAlign = value; 
			Grid.Invalidate();
		}

        public void SetColumnName(string value) 
        {
            FColumnName = value;
            // The whole grid is repainted for a name change.
            Grid.Invalidate();
        }

		public void SetHeaderAlign(HorizontalAlignment value) 
        {
			FHeaderAlign = value; 
            Grid.Invalidate();
		}

		public void SetMaxWidth(int value) 
        {
			// 0 means no maximum. Any other value is range-checked against the current minimum,
			// and the width shrinks to fit.
			FMaxWidth = (value == 0 ? value : VC.Common.Utility.EnforceRange(value, FMinWidth, Int32.MaxValue));
			if ((Width > FMaxWidth) && (FMaxWidth > 0)) Width = FMaxWidth;
		}

		public void SetMinWidth(int value) 
        {
			// The upper bound is the maximum, or unbounded while the maximum is 0. The width grows
			// if it falls below.
			FMinWidth = VC.Common.Utility.EnforceRange(value, 0, (FMaxWidth == 0 ? int.MaxValue : FMaxWidth));
			if (Width < FMinWidth) Width = FMinWidth;
		}

		public void SetVisible(bool value) 
        {
			if (FVisible != value) 
            {
				FVisible = value;
				// Reapplies the stored width so the grid column reflects the new visibility.
				SetWidth(FWidth);
			}
		}

		public void SetWidth(int value) 
        {
			// FWidth keeps the logical width even while the column is hidden, so showing it again
			// restores that width.
			if (FMaxWidth == 0) FWidth = VC.Common.Utility.EnforceRange(value, FMinWidth, int.MaxValue);
			else FWidth = VC.Common.Utility.EnforceRange(value, FMinWidth, FMaxWidth);
			if (FVisible) Grid.Columns[this.Index].Width = FWidth;
			else Grid.Columns[this.Index].Width = -1;
		}
    }
 

   public class GridColumns : DataGridViewColumnCollection
    {
        public TvcListGrid FGrid;
        public int FHeight;

        public GridColumns(TvcListGrid grid) : base(grid)
        {
            FGrid = grid;
            // Every later add or remove on this collection runs the handler below.
            CollectionChanged += new CollectionChangeEventHandler(TGridColumns_CollectionChange);
        }

        private void TGridColumns_CollectionChange(object sender, CollectionChangeEventArgs e)
        {
            DataGridViewColumn column = (DataGridViewColumn)e.Element;
            int index = column.Index;

            for (int i = 0; i < FGrid.RowCount; i++)
                if (index < FGrid.GetRowAttributes(i).FRow.Count )
                    if ( e.Action == CollectionChangeAction.Add )
                        FGrid.GetRowAttributes(i).FRow.Insert(index, "");
                    else
                        FGrid.GetRowAttributes(i).FRow.RemoveAt(index);

            if ( e.Action == CollectionChangeAction.Add )
                FGrid.ColumnCount = index;
            else
                FGrid.ColumnCount = index - 1;            
        }

    }
    
}
namespace FENLEVEL.VC.Controls.Properties {
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first use and reused for all later lookups.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FENLEVEL.VC.Controls.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Null means lookups use the current UI culture. GetSharedBitmap does not pass this
            // value, so it is unaffected.
            set {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap BMP_CALENDAR {
            get {
                object obj = ResourceManager.GetObject("BMP_CALENDAR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap BMP_CBODOWN {
            get {
                object obj = ResourceManager.GetObject("BMP_CBODOWN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap BMP_CBODOWN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("BMP_CBODOWN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap BMP_ELLIPSIS {
            get {
                object obj = ResourceManager.GetObject("BMP_ELLIPSIS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_BLUEQUESTIONMARK {
            get {
                object obj = ResourceManager.GetObject("ORCB_BLUEQUESTIONMARK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_CHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_CHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_DISABLED_CHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_DISABLED_CHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_DISABLED_GRAYED {
            get {
                object obj = ResourceManager.GetObject("ORCB_DISABLED_GRAYED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_DISABLED_QUESTIONMARK {
            get {
                object obj = ResourceManager.GetObject("ORCB_DISABLED_QUESTIONMARK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_DISABLED_UNCHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_DISABLED_UNCHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_GRAYED {
            get {
                object obj = ResourceManager.GetObject("ORCB_GRAYED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_QUESTIONMARK {
            get {
                object obj = ResourceManager.GetObject("ORCB_QUESTIONMARK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_RADIO_CHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_RADIO_CHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_RADIO_DISABLED_CHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_RADIO_DISABLED_CHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_RADIO_DISABLED_UNCHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_RADIO_DISABLED_UNCHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_RADIO_UNCHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_RADIO_UNCHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORCB_UNCHECKED {
            get {
                object obj = ResourceManager.GetObject("ORCB_UNCHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORLB_FLAT_CHECKED {
            get {
                object obj = ResourceManager.GetObject("ORLB_FLAT_CHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORLB_FLAT_GRAYED {
            get {
                object obj = ResourceManager.GetObject("ORLB_FLAT_GRAYED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ORLB_FLAT_UNCHECKED {
            get {
                object obj = ResourceManager.GetObject("ORLB_FLAT_UNCHECKED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SORTDOWN {
            get {
                object obj = ResourceManager.GetObject("SORTDOWN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SORTUP {
            get {
                object obj = ResourceManager.GetObject("SORTUP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcAlignButton {
            get {
                object obj = ResourceManager.GetObject("vcAlignButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcAlignEdit {
            get {
                object obj = ResourceManager.GetObject("vcAlignEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcAlignSpeedButton {
            get {
                object obj = ResourceManager.GetObject("vcAlignSpeedButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcAutoPanel {
            get {
                object obj = ResourceManager.GetObject("vcAutoPanel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcCalendar {
            get {
                object obj = ResourceManager.GetObject("vcCalendar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcCheckBox {
            get {
                object obj = ResourceManager.GetObject("vcCheckBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcComboBox {
            get {
                object obj = ResourceManager.GetObject("vcComboBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcDateBox {
            get {
                object obj = ResourceManager.GetObject("vcDateBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcDateCombo {
            get {
                object obj = ResourceManager.GetObject("vcDateCombo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcDateRangeDlg {
            get {
                object obj = ResourceManager.GetObject("vcDateRangeDlg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcDateTimeDlg {
            get {
                object obj = ResourceManager.GetObject("vcDateTimeDlg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcListBox {
            get {
                object obj = ResourceManager.GetObject("vcListBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcListGrid {
            get {
                object obj = ResourceManager.GetObject("vcListGrid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcListView {
            get {
                object obj = ResourceManager.GetObject("vcListView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcOffsetLabel {
            get {
                object obj = ResourceManager.GetObject("vcOffsetLabel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcTreeView {
            get {
                object obj = ResourceManager.GetObject("vcTreeView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vcWrapGrid {
            get {
                object obj = ResourceManager.GetObject("vcWrapGrid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
