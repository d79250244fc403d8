/*
 * Collects a date from the calendar and an optional time as hh:mm text, which the hour and minute
 * lists, Now and Midnight all write into txtTime. FNowPressed is set only by Now and cleared by
 * any later date or text change. btnOK_Click checks the time text, against FTimeIsRequired, before
 * closing with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// The window of TvcDateTimeDlg: a calendar for the date, hour and minute lists or a typed
	/// time (hh:mm), Now and Midnight buttons. OK refuses a badly formed time, and a missing one
	/// when FTimeIsRequired.
	/// </summary>
	public class TvcfrmDtTm : Form
	{
		public MonthCalendar calSelect;
		public TextBox txtTime;
		public ListBox lstHour;
		public ListBox lstMinute;
		public Button btnNow;
		public Button btnMidnight;
		public Button btnOK;
		public Button btnCancel;

		/// <summary>Set by the dialog when a time must be entered.</summary>
		public bool FTimeIsRequired;
		/// <summary>True when Now was the last choice made.</summary>
		public bool FNowPressed;

		public TvcfrmDtTm()
		{
			InitializeComponent();
			for (int i = 0; i < 24; i++)
				lstHour.Items.Add(i.ToString("00"));
			// Minutes are offered in steps of five, 00 to 55; any other minute must be typed.
			for (int i = 0; i < 60; i += 5)
				lstMinute.Items.Add(i.ToString("00"));
			calSelect.SetDate(ControlCom.ServerToday());
		}

		private void InitializeComponent()
		{
			calSelect = new MonthCalendar();
			txtTime = new TextBox();
			lstHour = new ListBox();
			lstMinute = new ListBox();
			btnNow = new Button();
			btnMidnight = new Button();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();
			calSelect.Location = new Point(8, 8);
			calSelect.MaxSelectionCount = 1;
			calSelect.Name = "calSelect";
			calSelect.DateChanged += new DateRangeEventHandler(calSelect_DateChanged);
			txtTime.Location = new Point(250, 8);
			txtTime.Name = "txtTime";
			txtTime.Size = new Size(90, 20);
			txtTime.TextChanged += new EventHandler(txtTime_TextChanged);
			lstHour.Location = new Point(250, 34);
			lstHour.Name = "lstHour";
			lstHour.Size = new Size(42, 134);
			lstHour.SelectedIndexChanged += new EventHandler(lstTime_SelectedIndexChanged);
			lstMinute.Location = new Point(298, 34);
			lstMinute.Name = "lstMinute";
			lstMinute.Size = new Size(42, 134);
			lstMinute.SelectedIndexChanged += new EventHandler(lstTime_SelectedIndexChanged);
			btnNow.Location = new Point(8, 176);
			btnNow.Name = "btnNow";
			btnNow.Text = "Now";
			btnNow.Click += new EventHandler(btnNow_Click);
			btnMidnight.Location = new Point(89, 176);
			btnMidnight.Name = "btnMidnight";
			btnMidnight.Text = "Midnight";
			btnMidnight.Click += new EventHandler(btnMidnight_Click);
			btnOK.Location = new Point(184, 176);
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(265, 176);
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(348, 208);
			Controls.Add(calSelect);
			Controls.Add(txtTime);
			Controls.Add(lstHour);
			Controls.Add(lstMinute);
			Controls.Add(btnNow);
			Controls.Add(btnMidnight);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "TvcfrmDtTm";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Select Date/Time";
			ResumeLayout(false);
			PerformLayout();
		}

		private void lstTime_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A list with no selection counts as 00, so picking only hour 14 writes 14:00.
			string hour = lstHour.SelectedIndex < 0 ? "00" : lstHour.SelectedItem.ToString();
			string minute = lstMinute.SelectedIndex < 0 ? "00" : lstMinute.SelectedItem.ToString();
			txtTime.Text = hour + ":" + minute;
		}

		private void calSelect_DateChanged(object sender, DateRangeEventArgs e)
		{
			FNowPressed = false;
		}

		private void txtTime_TextChanged(object sender, EventArgs e)
		{
			FNowPressed = false;
		}

		private void btnNow_Click(object sender, EventArgs e)
		{
			DateTime now = ControlCom.ServerNow();
			calSelect.SetDate(now.Date);
			txtTime.Text = now.ToString("HH:mm");
			// Set last, because SetDate and the text change can both raise events that clear
			// FNowPressed.
			FNowPressed = true;
		}

		/// <summary>Midnight ends the selected day: 23:59.</summary>
		private void btnMidnight_Click(object sender, EventArgs e)
		{
			// Writing the text raises TextChanged, which clears FNowPressed.
			txtTime.Text = "23:59";
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			TimeSpan time;
			// The trimmed text is written back, so the checks below and anything reading txtTime
			// afterwards see it without spaces.
			txtTime.Text = txtTime.Text.Trim();
			if (txtTime.Text == "" && FTimeIsRequired)
			{
				Utility.ShowError("A time is required.", "Time Required");
				return;
			}
			// TimeSpan.TryParse also accepts forms such as 7 (seven days) or -1:00, so spans of a
			// day or more and negative spans are refused here. 23:59 passes, and an empty time
			// passes when it is not required.
			if (txtTime.Text != "" && (!TimeSpan.TryParse(txtTime.Text, out time) || time.TotalDays >= 1 || time < TimeSpan.Zero))
			{
				Utility.ShowError("Enter the time as hh:mm.", "Invalid Time");
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
