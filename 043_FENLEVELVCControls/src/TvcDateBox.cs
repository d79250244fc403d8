/*
 * Edits a date and time as text while keeping a cached numeric value in FFMDateTime, whose whole
 * part carries the date and whose fraction carries the time. Text and the cached value are kept in
 * step both ways: getters, Validate and the button click reparse Text through
 * ControlCom.ServerParseFMDate, while setters store a value and call UpdateText to reformat Text.
 * The embedded button opens TvcDateTimeDlg with DateOnly, RequireTime and the current value, and
 * copies the chosen value back. FTimeIsNow remembers that the dialog's NOW was picked, until the
 * text is next changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using System.Security.Permissions;

namespace FENLEVEL.VC.Controls
{
	[DesignTimeVisible(true)]
	public class TvcDateBox : TvcDateEdit
	{
		#region Private Declarations

		private double FFMDateTime;
		private TvcSpeedButton FButton;
		private bool FDateOnly;
		private bool FRequireTime;
		private string FFormat;
		/// <summary>
		/// Added to the measured text height when template mode is switched off.
		/// </summary>
		private const int ADJ_VERT_SIZE = 8;
		private bool FTimeIsNow;
		private bool FTemplateField;

		#endregion

		#region Constructors

		public TvcDateBox() : base()
		{
			InitializeComponent();
			FFormat = "dd-MMM-yyyy hh:mm|dd-MMM-yyyy";
			// The button is square, sized to the box height minus 2 and placed at the right edge;
			// SetEditRect keeps it there on resize.
			FButton = new TvcSpeedButton();
			FButton.Parent = this;
			FButton.Tag = this.Height - 2;
			FButton.TabStop = false;
			FButton.Cursor = Cursors.Arrow;
			FButton.Left = this.Width - this.Height - 2;
			FButton.Width = this.Height - 2;
			FButton.Height = Height - 2;
			FButton.Top = -1;
			FButton.ImageAlign = ContentAlignment.MiddleCenter;
			FButton.Image = ControlCom.GetSharedBitmap(ControlCom.ImageIndexes.iiEllipsis);
			FButton.Click += new EventHandler(FButton_Click);
		}
		#endregion

		#region Public Properties
		[Description("Date Format")]
		[DefaultValue("dd-MMM-yyyy hh:mm|dd-MMM-yyyy")]
		[Browsable(false)]
		public string Format
		{
			get { return FFormat; }
			set { FFormat = value; }
		}

		[Browsable(false)]
		public string RelativeTime
		{
			get { return GetRelativeTime(); }
		}

		[Browsable(false)]
		public bool TemplateField
		{
			get { return FTemplateField; }
			set { SetTemplateField(value); }
		}

		[Description("Flag for Date Only")]
		[DefaultValue(false)]
		[Category("Fenlevel")]
		public bool DateOnly
		{
			get { return FDateOnly; }
			set { SetDateOnly(value); }
		}

		[Description("DateTIme value")]
		[Category("Fenlevel")]
		public DateTime DateTime
		{
			// Reads through FMDateTime, so Text is reparsed on every read.
			get { return GetDateTime(); }
			set { SetDateTime(value); }
		}

		[Browsable(true)]
		[Category("Fenlevel")]
		[Description("FMDateTime value")]
		public double FMDateTime
		{
			// Reading reparses Text and overwrites the cached value; empty text yields 0.
			get { return GetFMDate(); }
			set { SetFMDate(value); }
		}

		[Description("Flag to require that time be included")]
		[Category("Fenlevel")]
		[DefaultValue(false)]
		public bool RequireTime
		{
			get { return FRequireTime; }
			set { SetRequireTime(value); }
		}

		#endregion

		#region Private Event Handlers

		private void vcDateBox_Resize(object sender, EventArgs e)
		{
			SetEditRect((sender as Control).Location, (sender as Control).Size);
		}

		private void SetTemplateField(bool value) 
		{
			if (FTemplateField != value)
			{
				FTemplateField = value;
				// In template mode the border is dropped and the box fits the measured text
				// height; otherwise ADJ_VERT_SIZE is added to that height.
				int height = Utility.TextSizeByFont("BEFHILMSTVWXZfgjmpqtyk" ,Font).Height;
				if (value)
				{
					FButton.Width = height + 2;
					Height = height;
					BorderStyle = BorderStyle.None;
				}
				else
				{
					// Restores the width stored in Tag by the constructor, which is the button's
					// width at construction time.
					FButton.Width = (int)FButton.Tag;
					Height = height + ADJ_VERT_SIZE;
					BorderStyle = BorderStyle.FixedSingle;
				}
			}
		}

		private void FButton_Click(object sender, EventArgs e)
		{
			TvcDateTimeDlg _dlg;
			double	_fmDate;

			_dlg = new TvcDateTimeDlg();
			if (Text != "")
			{
				// Typed text is parsed first so the dialog opens on it; a parse result of -1 or
				// lower is replaced by 0.
				_fmDate = ControlCom.ServerParseFMDate(Text);
				FFMDateTime = (_fmDate > -1) ? _fmDate : 0;
			}
			_dlg.DateOnly = FDateOnly;
			_dlg.FMDateTime = FFMDateTime;
			_dlg.RequireTime = FRequireTime;
			if (_dlg.Execute())
			{
				FFMDateTime = _dlg.FMDateTime;
				UpdateText();
				// Set after UpdateText because writing Text raises TextChanged, which clears
				// FTimeIsNow; in the other order the flag would always be lost.
				FTimeIsNow = (_dlg.RelativeTime == "NOW");
			}
			Focus();
		}

		private void vcDateBox_TextChanged(object sender, EventArgs e)
		{
			FTimeIsNow = false;
		}

		private void vcDateBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter is replaced by the null character so it is not taken as input.
			if(e.KeyChar == '\r')
				e.KeyChar = (char)0;
		}
			
		private DateTime GetDateTime()
		{
			return DateFunctions.FMDateToDate(FMDateTime);
		}

		private double GetFMDate()
		{
			double _result = 0;

			if (Text != "")
				_result = ControlCom.ServerParseFMDate(Text);
			FFMDateTime = _result;
			return _result;
		}
		
		private string GetRelativeTime()
		{
			if (FTimeIsNow)
				return "NOW";

			// Literal NOW text counts as well, compared case-sensitively; other text is parsed,
			// and only a positive value gives a relative string, anything else yields an empty
			// string.
			if (String.Compare(Text, "NOW", StringComparison.Ordinal) == 0)
				return "NOW";

			if (Text != "")
			{
				FFMDateTime = ControlCom.ServerParseFMDate(Text);
				if (FFMDateTime > 0)
					return ControlCom.RelativeDateTime(DateFunctions.FMDateToDate(FFMDateTime));
			}
			return "";
		}

		private  void SetDateOnly(bool value)
		{
			FDateOnly = value;
			if (FDateOnly)
			{
				FRequireTime = false;
				// The int cast drops the fraction, e.g. 100.25 becomes 100, so UpdateText then
				// picks the date-only format.
				FFMDateTime = (int)FFMDateTime;
			}
			UpdateText();
		}

		private  void SetDateTime(DateTime value)
		{
			// Goes through the FMDateTime setter so Text is reformatted.
			FMDateTime = DateFunctions.DateToFMDate(value);
		}

		private  void SetFMDate(double value)
		{
			FFMDateTime = value;
			UpdateText();
		}

		private  void SetRequireTime(bool value)
		{
			FRequireTime = value;
			// Setting this true also clears DateOnly through SetDateOnly, which rewrites Text from
			// the cached value rather than from typed text.
			if (FRequireTime)
				SetDateOnly(false);
		}

		private  void SetEditRect(Point loc, Size size)
		{
			SetBounds(loc.X, loc.Y, size.Width, size.Height);
			// The button's height is used as its width because the button is square; it sits 3
			// pixels in from the right edge.
			FButton.Left = size.Width - FButton.Height - 3;
			FButton.Top = -1;
		}

		private void UpdateText()
		{
			string _format;
			// A format without a bar is used as is; with a bar, a whole value such as 100 takes
			// the second piece, while a value with a fraction such as 100.25 takes the piece Piece
			// returns without an index.
			if (FFormat.IndexOf("|") < 0) 
				_format = FFormat;
			else if (FFMDateTime - Math.Floor(FFMDateTime) == 0)
				_format = MFunctions.Piece(FFormat, "|", 2);
			else
				_format = MFunctions.Piece(FFormat, "|");
			Text = ControlCom.FormatFMDateTime(_format, FFMDateTime);
		}

		#endregion

		#region Public Methods

		public void Validate(ref string errMsg)
		{
			errMsg = "";
			if (Text != "")
			{
				FFMDateTime = ControlCom.ServerParseFMDate(Text);
				// Each later check overwrites errMsg, so only the last failing check is reported;
				// empty text skips all checks and leaves errMsg empty.
				if (FFMDateTime <= 0) 
					errMsg = "Invalid Date/Time";
				if (FRequireTime && ((FFMDateTime - Math.Floor( FFMDateTime)) == 0))
					errMsg = "Time Required";
				if (FDateOnly && ((FFMDateTime - Math.Floor( FFMDateTime)) > 0))
					errMsg = "Time not Allowed";
			}
		}

		public bool IsValid()
		{
			string _error;
			_error = "";
			Validate(ref _error);
			// Empty text fails here even though Validate reports no error for it.
			return (_error == "") && (Text != "");
		}

		#endregion

		#region Protected Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - 
		/// do not 
		/// modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// vcDateBox
			// 
			this.MinimumSize = new System.Drawing.Size(50, 21);
			this.Resize += new System.EventHandler(this.vcDateBox_Resize);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.vcDateBox_KeyPress);
			this.TextChanged += new System.EventHandler(this.vcDateBox_TextChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
