/*
 * Holds a DateTime and shows TvcfrmDtTm modally so the user can pick a date and, unless DateOnly
 * is set, a time. Callers set FMDateTime, DateOnly and RequireTime, call Execute, then read
 * FMDateTime and RelativeTime. DateOnly and RequireTime exclude each other: setting one true
 * clears the other, and DateOnly also strips the time from the held value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// Summary description for TvcDateTimeDlg.
	/// </summary>
	public class TvcDateTimeDlg : System.ComponentModel.Component
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Constructors

		public TvcDateTimeDlg() : base()
		{
			InitializeComponent();
		}

		public TvcDateTimeDlg(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			// container.Add runs first so the component has a site before DesignMode is read; the
			// parameterless constructor sets no start value, so FDateTime keeps DateTime's default
			// there.
			if (!DesignMode)
				FDateTime = ControlCom.ServerToday();
			else
				FDateTime = DateTime.Today;
		}

		#endregion

		#region Public Properties

		public string RelativeTime
		{
			get { return FRelativeTime; }
		}

		public double FMDateTime
		{
			get { return GetFMDate(); }
			set { SetFMDate(value); }
		}

		public bool DateOnly
		{
			get { return FDateOnly; }
			set { SetDateOnly(value); }
		}
		
		public bool RequireTime
		{
			get { return FRequireTime; }
			set { SetRequireTime(value); }
		}

		#endregion

		#region Private Declarations

		private DateTime FDateTime;
		private bool FDateOnly;
		private bool FRequireTime;
		private string FRelativeTime;

		#endregion

		#region Public Methods

		public bool Execute()
		{
			bool _result;
			TvcfrmDtTm _frm;
			TimeSpan _ts;
			
			// A new form is built on every call.
			_frm = new TvcfrmDtTm();
			try
			{
				// Time text is filled only for a nonzero time of day, e.g. 14:30 shows as 14:30
				// while midnight leaves it blank.
				if (FDateTime.TimeOfDay != TimeSpan.Zero)
					_frm.txtTime.Text = FDateTime.ToString("HH:mm");
				// The calendar starts on the date set; with none it keeps the server's today.
				if (!DateFunctions.IsNullDate(FDateTime))
					_frm.calSelect.SetDate(FDateTime.Date);
				if (RequireTime)
					_frm.FTimeIsRequired = true;
				if (DateOnly)
				{
					_frm.txtTime.Visible = false;
					_frm.lstHour.Visible = false;
					_frm.lstMinute.Visible = false;
					_frm.btnNow.Visible = false;
					_frm.btnMidnight.Visible = false;
					// Hiding the time controls narrows the form by the minute list's width.
					_frm.Width = _frm.ClientSize.Width - _frm.lstMinute.Width;
				}
				_result = _frm.ShowDialog() == DialogResult.OK;
				if (_result)
				{
					// The date comes from the calendar's selection start; the time text goes
					// through TimeSpan.Parse, so 09:15 adds 9 hours 15 minutes, and text it cannot
					// parse throws.
					FDateTime = _frm.calSelect.SelectionStart.Date;
					if (!FDateOnly && (_frm.txtTime.Text != ""))
					{
						_ts = TimeSpan.Parse(_frm.txtTime.Text);
						FDateTime = FDateTime.Add(_ts);
					}
					// RelativeTime changes only when OK is pressed.
					FRelativeTime = _frm.FNowPressed ? "NOW" : ControlCom.RelativeDateTime(FDateTime);
				}
			}
			finally
			{
			}
			return _result;
		}

		public double GetFMDate()
		{
			return DateFunctions.DateToFMDate(FDateTime);
		}

		#endregion

		#region Private Methods
		private void SetDateOnly(bool value)
		{
			FDateOnly = value;
			if (FDateOnly)
			{
				FRequireTime = false;
				FDateTime = FDateTime.Date;
			}
		}

		public void SetFMDate(double value)
		{
			// Zero or negative values are ignored and the previous value stays.
			if (value > 0)
				FDateTime = DateFunctions.FMDateToDate(value);
		}

		public void SetRequireTime(bool value)
		{
			FRequireTime = value;
			// Clears DateOnly directly, leaving the held time unchanged.
			if (FRequireTime)
				FDateOnly = false;
		}

		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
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
	}
}
