using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// True date Input edit control.
	/// Return FM Date - Dates input as yyyymmdd not as text
	/// </summary>
	public class TvcDateCombo : System.Windows.Forms.Panel
	{
		private const Int32 COMBO_BOX_ADJ_SIZE = 24;
		private const Int32  DATE_COMBO_CTRL_GAP = 2;
		private const Int32 FIRST_YEAR = 1800;
		private const Int32 LAST_YEAR = 2200;
		private const Int32 ADJ_VERT_SIZE = 8;

		//
		// Private Declarations
		//
		private TvcSpeedButton FCalBtn;
		private Boolean FCtrlsCreated;
		private Int32 FDay;
		private TvcComboBox FDayCombo;
		private Boolean FIncludeBtn;
		private Boolean FIncludeDay;
		private Boolean FIncludeMonth;
		private Boolean FLongMonths;
		private Int32 FMonth;
		private TvcComboBox FMonthCombo;
		private System.EventHandler  FOnChange;
		private Boolean FRebuilding;
		private Boolean FTemplateField;
		private Int32 FYear;
		private Boolean FYearChanging;
		private System.Globalization.DateTimeFormatInfo FDateTimeFormatInfo;
		private NumericUpDown FYearEdit;
		private System.ComponentModel.IContainer components = null;
		//
		// Constructors
		//

		public TvcDateCombo()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UseTextForAccessibility, false);
			SetStyle(ControlStyles.ContainerControl, false );
			BorderStyle = System.Windows.Forms.BorderStyle.None;
			FIncludeMonth = true;
			FIncludeDay = true;
			FIncludeBtn = true;
			FDateTimeFormatInfo = new System.Globalization.DateTimeFormatInfo();
			Resize += new EventHandler(vcDateCombo_Resize);
			Rebuild();
		}
		
		public TvcDateCombo(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			SetStyle(ControlStyles.ContainerControl, false );
			BorderStyle = System.Windows.Forms.BorderStyle.None;
			FIncludeMonth = true;
			FIncludeDay = true;
			FIncludeBtn = true;
			FDateTimeFormatInfo = new System.Globalization.DateTimeFormatInfo();
			Resize += new EventHandler(vcDateCombo_Resize);
			Rebuild();
		}

		/// <summary>
		/// Template Field (True) or Last Edit Mode
		/// </summary>
		[Browsable(false)]
		public Boolean TemplateField
		{
			get{ return FTemplateField;}
			set{ SetTemplateField(value); }
		}

		/// <summary>
		/// Include Calendar Button (>...<)
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(true)]
		public Boolean IncludeBtn
		{
			get{ return FIncludeBtn;}
			set{ SetIncludeBtn(value); }
		}

		/// <summary>
		/// Include Day Number
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(true)]
		[Description("Include the Day button with the control")]
		public Boolean IncludeDay
		{
			get{ return FIncludeDay;}
			set{ SetIncludeDay(value); }
		}

		/// <summary>
		/// Include Month
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(true)]
		[Description("Include the Month button with the control")]
		public Boolean IncludeMonth
		{
			get{ return FIncludeMonth;}
			set{ SetIncludeMonth(value); }
		}

		/// <summary>
		/// Long or Abbreviated Month
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(false)]
		public Boolean LongMonths
		{
			get{ return FLongMonths;}
			set{ SetLongMonths(value); }
		}

		/// <summary>
		/// FileMan Date
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(0)]
		public Double FMDate
		{
			get{ return GetFMDate();}
			set{ SetFMDate(value); }
		}

		/// <summary>
		/// Selected Month
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(0)]
		public Int32 Month
		{
			get{ return FMonth;}
			set{ SetMonth(value); }
		}

		/// <summary>
		/// Selected Day
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(0)]
		public Int32 Day
		{
			get{ return FDay;}
			set{ SetDay(value); }
		}

		/// <summary>
		/// Selected Year
		/// </summary>
		[Category("Fenlevel")]
		[DefaultValue(0)]
		public Int32 Year
		{
			get{ return FYear;}
			set{ SetYear(value); }
		}

		/// <summary>
		/// Event when any of the Month, Day or Year are changed
		/// </summary>
		[Browsable(false)]
		public System.EventHandler OnChange
		{
			get{ return FOnChange;}
			set{ FOnChange = value;}
		}

		//
		// Public Methods
		//

		/// <summary>
		/// How wide the Year edit box should be.
		/// It should be 4 digits for a valid year.
		/// </summary>
		/// <returns></returns>
		private Int32 GetYearSize()
		{
			return Utility.TextSizeByFont("8888", this.Font).Width;
		}

		/// <summary>
		/// Set the Day box to the correct number of days for the month and year.
		/// When getSize is true returns the max size for a 2 digit day + the adjust for a combo box.
		/// </summary>
		/// <param name="getSize"></param>
		/// <returns></returns>
		private Int32 InitDays( Boolean getSize)
		{
			Int32 result = 0;
			if(FDayCombo != null)
			{
				// Item 0 is a blank entry meaning "no day", so a month of 31 days needs 32 items
				// and item index equals day number. With no month or year the count is 1, leaving
				// only the blank.
				Int32 daysInMonth = DaysPerMonth(Year, Month) + 1;
				while(FDayCombo.Items.Count < daysInMonth)
					FDayCombo.Items.Add( FDayCombo.Items.Count == 0 ? " " : FDayCombo.Items.Count.ToString() );
				while(FDayCombo.Items.Count > daysInMonth)
					FDayCombo.Items.RemoveAt(FDayCombo.Items.Count-1);
				if( getSize)
					result = Utility.TextSizeByFont("88", this.Font).Width + COMBO_BOX_ADJ_SIZE;
				// Clamps the stored day when the list shrinks, e.g. day 31 becomes 30 on switching
				// to April.
				if (Day > (daysInMonth - 1))
					SetDay( daysInMonth - 1);
			}
			return result;
		}

		/// <summary>
		/// Set the Month box to the current font size with or without a width.
		/// </summary>
		/// <param name="returnWidth"></param>
		/// <returns></returns>		
		protected Int32 InitMonths(Boolean returnWidth)
		{
			Int32 result = 0;
			if(FMonthCombo == null)
				return result;
			FMonthCombo.Items.Clear();
			// Item 0 is the blank "no month" entry, so item index equals month number 1 to 12.
			FMonthCombo.Items.Add(" ");
			for(Int32 i = 0; i < 12; i++)
			{
				if(FLongMonths)
					FMonthCombo.Items.Add(FDateTimeFormatInfo.MonthNames[i]);
				else
					FMonthCombo.Items.Add(FDateTimeFormatInfo.AbbreviatedMonthNames[i]);
				if(returnWidth)
				{
					// This measures Items[i], which is one entry behind the name just added.
					// Items[0] is the blank, so the last month name is never measured.
					Int32 width = Utility.TextSizeByFont(FMonthCombo.Items[i].ToString(), this.Font).Width;
					if( result < width)
						result = width;
				}
			}
			if( returnWidth)
				result += COMBO_BOX_ADJ_SIZE;
			return result;
		}

		//
		// Protected Methods
		//

		/// <summary>
		/// Main method that rebuilds the control when needed.
		/// </summary>
		protected void Rebuild()
		{
			// FRebuilding stops re-entry. SetBounds and Width/Height below raise Resize, which
			// calls Rebuild again.
			if(!FRebuilding)
			{
				FRebuilding  = true;
				try
				{
					SetStyle(ControlStyles.ContainerControl, false );
					// Now try to create controls
					try
					{
						// Height comes from a sample string with tall capitals and descenders,
						// plus 3 pixels. Non-template fields get ADJ_VERT_SIZE (8) more.
						Int32 height = Utility.TextSizeByFont("BEFHILMSTVWXZfgjmpqtyk", Font).Height + 3;
						if (!FTemplateField)
							height += ADJ_VERT_SIZE;
						Int32 left = 0;
						Int32 ctrlWidth;
						//
						// Add the components to the control
						//
						if(IncludeMonth)
						{
							//
							// Add the Month Combo
							//
							if(FMonthCombo== null)
							{
								FMonthCombo = new TvcComboBox();
								FMonthCombo.Parent = this;
								FMonthCombo.Style = ComboBoxStyle.DropDown;
								FMonthCombo.DropDownCount = 13;
								FMonthCombo.OnChange = new System.EventHandler(MonthChanged);
								FMonthCombo.Font = Font;
								FMonthCombo.TemplateField = FTemplateField;
							}
							// The month list is reloaded on every rebuild so that font and
							// LongMonths changes are picked up before the width is measured.
							ctrlWidth = InitMonths(true);
							FMonthCombo.SetBounds(DATE_COMBO_CTRL_GAP, 4, ctrlWidth, height);
							FMonthCombo.ItemIndex = Month;
							// The gap is added twice after the month box. It is placed at
							// DATE_COMBO_CTRL_GAP, not at left, so left must also cover that
							// leading gap.
							left = left + FMonthCombo.Width + DATE_COMBO_CTRL_GAP + DATE_COMBO_CTRL_GAP;

							//
							// Add the Day Combo
							//
							if(IncludeDay)
							{
								if(FDayCombo == null)
								{
									FDayCombo = new TvcComboBox();
									FDayCombo.Parent = this;
									FDayCombo.Style = ComboBoxStyle.DropDown;
									FDayCombo.OnChange = new System.EventHandler(DayChanged);
									FDayCombo.DropDownCount = 11;
								}
								FDayCombo.Font = Font;
								FDayCombo.TemplateField = FTemplateField;
								ctrlWidth = InitDays(true);
								FDayCombo.SetBounds(left, 4, ctrlWidth, height);
								FDayCombo.ItemIndex = Day;
								left = left + FDayCombo.Width + DATE_COMBO_CTRL_GAP;
							}
						}
						//
						// Add the Year Edit Box
						// 
						if(FYearEdit == null)
						{
							FYearEdit = new NumericUpDown();
							FYearEdit.AutoSize = false;
							FYearEdit.Parent = this;
							FYearEdit.ThousandsSeparator = false;
							FYearEdit.Minimum = 1799;
							FYearEdit.Maximum = LAST_YEAR;
							FYearEdit.TextAlign = HorizontalAlignment.Center;
							FYearEdit.BorderStyle = BorderStyle.FixedSingle;
							FYearEdit.ValueChanged += new EventHandler(YearUDChange);
							FYearEdit.KeyPress += new KeyPressEventHandler(Year_KeyPress);
						}
						FYearEdit.Font = Font;
						FYearEdit.TabIndex = 0;
						ctrlWidth = GetYearSize();
						// The year box is four measured digits plus 15 pixels for the spin buttons
						// plus the gap.
						FYearEdit.SetBounds(left, 4, ctrlWidth + 15 + DATE_COMBO_CTRL_GAP, height);
						left = left + FYearEdit.Width + DATE_COMBO_CTRL_GAP;
						try
						{
							// Year 0 is below Minimum (1799), so assigning it throws. The catch
							// then shows a blank year box, while FYear stays 0.
							FYearEdit.Value = Year;
						}
						catch
						{
							FYearEdit.Text = "    ";
							FMonthCombo.Enabled = true;
						}

						//
						// Add the Speed button
						//
						if( FIncludeBtn )
						{
							if( FCalBtn == null )
							{
								FCalBtn = new TvcSpeedButton();
								FCalBtn.Parent = this;
								FCalBtn.Image = ControlCom.GetSharedBitmap( ControlCom.ImageIndexes.iiEllipsis );
								FCalBtn.Click += new EventHandler( BtnClicked );
							}
							// The button is square, sized to the smaller of the year box height
							// and the computed row height.
							ctrlWidth = FYearEdit.Height;
							if( ctrlWidth > height )
								ctrlWidth = height;
							FCalBtn.SetBounds( left, 4, ctrlWidth, ctrlWidth );
							left = left + ctrlWidth + DATE_COMBO_CTRL_GAP +  DATE_COMBO_CTRL_GAP;
						} // if FIncludeBtn
						//
						// Set the control size
						//
						Width = left - DATE_COMBO_CTRL_GAP;
						Height = height + 4;
						CheckDays();
						FCtrlsCreated = true;
						DoChange();
					} // try ctrl setup
					finally
					{
						SetStyle(ControlStyles.ContainerControl, false );
					}
				}  // try ctrl rebuild
				finally
				{
					FRebuilding = false;
				}

			}  // if
		}  // Rebuild

		/// <summary>
		/// Save the selected day.
		/// Zero is returned if its above the max number of days in the month.
		/// </summary>
		/// <param name="value"></param>
		private void SetDay(Int32 value)
		{
			if(FDayCombo == null)
				value = 0;
			// A day beyond the month's length, or any day while year or month is 0, is stored as 0
			// ("no day").
			if (value > DaysPerMonth(Year, Month))
				value = 0;
			if(FDay != value && FDay >= 0)
			{
				FDay = value;
				if(FDayCombo != null)
				{
					// The list may be shorter than the new index when the month or year has just
					// changed, so the list is regrown before the index is selected.
					if(FDayCombo.Items.Count <= FDay)
						InitDays(false);
					FDayCombo.ItemIndex = FDay;
				}
				DoChange();
			}  // if
		}  // SetDay

		/// <summary>
		/// Save the include button flag, ReBuild if it changed.
		/// </summary>
		/// <param name="value"></param>
		private void SetIncludeBtn(Boolean value)
		{
			if(FIncludeBtn != value)
			{
				FIncludeBtn = value;
				Rebuild();
			}
		}

		/// <summary>
		/// Save the include day flag, clear if false, or force month on if true
		/// </summary>
		/// <param name="value"></param>
		private void SetIncludeDay(Boolean value)
		{
			// A day cannot be shown without a month, so a true value is forced to false while
			// IncludeMonth is off.
			if(value && !IncludeMonth)
				value = false;
			if(FIncludeDay != value)
			{
				FIncludeDay = value;
				FDayCombo.Visible = value;
				if(!value)
					Day = 0;
				Rebuild();
			}
		}
		/// <summary>
		/// Save the include Month flag, clear day and month if false
		/// </summary>
		/// <param name="value"></param>
		private void SetIncludeMonth(Boolean value)
		{
			if(FIncludeMonth != value)
			{
				FIncludeMonth = value;
				FMonthCombo.Visible = value;
				if(!value)
				{
					IncludeDay = false;
					Month = 0;
					Day = 0;
				}
				Rebuild();
			}
		}

		/// <summary>
		/// Save the selected Month
		/// </summary>
		/// <param name="value"></param>
		private void SetMonth(Int32 value)
		{
			if(FMonthCombo == null)
				value = 0;
			// Anything outside 0 to 12 is stored as 0, the blank entry.
			if(value < 0 || value > 12)
				value = 0;
			if(FMonth != value)
			{
				FMonth = value;
				if(FMonthCombo != null)
					FMonthCombo.ItemIndex = FMonth;
				CheckDays();
				DoChange();
			} // if
		} // SetMonth

		/// <summary>
		/// Save the Long month flag
		/// </summary>
		/// <param name="value"></param>
		private void SetLongMonths(Boolean value)
		{
			if(FLongMonths != value)
			{
				FLongMonths = value;
				Rebuild();
			}
		}

		/// <summary>
		/// Set the year
		/// </summary>
		/// <param name="value"></param>
		private void SetYear(Int32 value)
		{
			if (FYear != value)
			{
				// Negative years are ignored; SetYear(0) clears the year and blanks the year box.
				if (value >= 0)
				{
					FYear = value;
					// FYearChanging keeps the text write from re-entering through YearUDChange,
					// which would set FYear and raise the change again.
					if (!FYearChanging && FYearEdit != null)
					{
						FYearChanging = true;
						try
						{
							if (FYear == 0)
							{
								// The box's value goes back to "no year", so a year typed next is taken.
								FYearEdit.Value = FYearEdit.Minimum;
								FYearEdit.Text = "    ";
							}
							else
								FYearEdit.Text = FYear.ToString();
						}
						finally
						{
							FYearChanging = false;
						}
					}   // if
					// Only February's length depends on the year, so only then is the day list
					// resized.
					if (Month == 2)
						InitDays(false);
					CheckDays();
					DoChange();
				} // if (value > 0) 
			} // if (FYear != value)
		} // SetYear

		/// <summary>
		/// Set a new day when the day combo box index changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void DayChanged(Object sender, EventArgs e)
		{
			FDay = FDayCombo.ItemIndex;
			if(FDay < 0)
				FDay = 0;
			CheckDays();
			DoChange();
		}

		/// <summary>
		/// Set a new month when the month combo box index changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void MonthChanged(Object sender, EventArgs e)
		{
			FMonth = FMonthCombo.ItemIndex;
			if(FMonth < 0)
				FMonth = 0;
			InitDays(false);
			CheckDays();
			DoChange();
		}

		/// <summary>
		/// Set a new year when the year edit box value changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void YearUDChange(object sender, EventArgs e)
		{ 
			// Guards against feedback from SetYear writing the year box text.
			if(FYearChanging)
				return;
			FYearChanging = true;
			try
			{
				FYear = (int)((NumericUpDown)sender).Value;
				if (Month == 2)
					InitDays(false);
				CheckDays();
				DoChange();
			}
			finally
			{
				FYearChanging = false;
			}
		}


		/// <summary>
		/// Change the Day boxvisible and Day if no year is selected
		/// </summary>
		protected void CheckDays()
		{
			//
			// Enable the boxes that can be picked
			//
			if(IncludeMonth && FMonthCombo != null)
			{
				// Month and day stay disabled until a year exists, and the day also needs a month.
				// A year of 0 clears the month.
				FMonthCombo.Enabled = Year > 0;
				if(Year == 0)
					SetMonth(0);
				if(IncludeMonth && IncludeDay && FDayCombo != null)
				{
					FDayCombo.Enabled = ( Year > 0 && Month > 0);
					Int32 daymax = DaysPerMonth(Year, Month);
					if(Day > daymax)
							SetDay(daymax );
				}  // if
			} // if
		}  // CheckDays


		/// <summary>
		/// Rebuild when needed after the control is displayed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void vcDateCombo_Layout(object sender, LayoutEventArgs e)
		{
			if(!FCtrlsCreated)
				Rebuild();
		}

		/// <summary>
		/// Display the Calendar button date selection dialog when the "..." button is pressed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void BtnClicked(Object sender, EventArgs e)
		{
			TvcDateTimeDlg calendar = new TvcDateTimeDlg();
			try
			{
				Int32 saveMonth = Month;
				Int32 saveDay = Day;
				Int32 saveYear = Year;
				// The year, month and day are read separately, so they can come from different
				// days if the read straddles midnight.
				Int32 currentYear = System.DateTime.Now.Year;
				Int32 currentMonth = System.DateTime.Now.Month;
				Int32 currentDay = System.DateTime.Now.Day;
				//
				// Set the current Year if nothing is set
				//
				if(Year == 0)
					Year = currentYear;
				//
				// Set the current month and day if year = this year
				// and no month or day selected
				//
				if(Year == currentYear)
					if((Month == 0 || Month == currentMonth) && Day == 0)
					{
						Month = currentMonth;
						Day = currentDay;
					}

				//
				// set reasonable defaults for the dialog
				//
				if (Month == 0) Month = 1;
				if (Day == 0) Day = 1;

				calendar.FMDateTime = GetFMDate();
				calendar.DateOnly = true;
				calendar.RequireTime = false;
				if ( calendar.Execute() )
				{
					// The fields are cleared first so SetFMDate's setters see changes and raise
					// events even if the dialog returns the same date.
					Year = 0;
					Month = 0;
					Day = 0;
					SetFMDate(calendar.FMDateTime);
				}
				else
				{
					// On cancel the values from before the defaults are restored, a year of 0
					// included.
					SetYear(saveYear);
					SetMonth(saveMonth);
					SetDay(saveDay);
				}
			}
			finally
			{
			}
		}  // BtnClicked

		protected void Year_KeyPress(Object sender, KeyPressEventArgs e)
		{
			// IndexOf(...) > 0 excludes the digit '0', so a year cannot begin with 0 when the box
			// is blank.
			if ((("0123456789").IndexOf(e.KeyChar) > 0) && (FYearEdit.Text == "    "))
			{
				FYearEdit.Text = e.KeyChar + "   ";
				e.Handled = true;
				FYearEdit.Select();
			}
		}



		/// <summary>
		/// Get the FM date 7 character value.
		/// If year is zero return zero.
		/// </summary>
		/// <returns></returns>
		private double GetFMDate()
		{
			// The date is packed as (year - 1700) * 10000 + month * 100 + day. For example,
			// 2024-03-05 gives 3240305. Years before 1800 give 0.
			if (Year < FIRST_YEAR)
				return 0;
			else
				return ((Year - 1700) * 10000) + (Month * 100) + Day;
		}

		/// <summary>
		/// Set the control values when you pass in the 7 digit date
		/// </summary>
		/// <param name="value"></param>
		private void SetFMDate(double value)
		{
			if (value == 0)
			{
				SetYear( 0 );
				SetMonth( 0 );
			}
			else
			{
				// Only 7-digit integer parts are accepted, and any fraction is dropped. 3240305
				// splits into day 05, month 03 and year 324 + 1700 = 2024.
				Int32 ivalue = (Int32)(Math.Truncate(value));
				if (ivalue.ToString().Length != 7 )
					return;
				// The date value is valid
				Int32 remainder;
				ivalue = Math.DivRem( ivalue, 100, out remainder);
				Int32 day = remainder;
				Int32 month;
				ivalue = Math.DivRem( ivalue, 100, out month);
				Int32 year = ivalue;
				SetYear( year + 1700 );
				SetMonth( month );
				// The day list is rebuilt for the new month and year before the day is set, so the
				// index exists.
				InitDays(false);
				SetDay(day);
			}
		}

		/// <summary>
		/// Return the date in human readable text
		/// </summary>
		/// <returns></returns>
		public String DateText()
		{
			String date = "";
			if (Year > 0)
			{
				if (Month > 0)
				{
					// Month is 1 based, while the name arrays are 0 based.
					date = FLongMonths ?
						FDateTimeFormatInfo.MonthNames[Month - 1] :
						FDateTimeFormatInfo.AbbreviatedMonthNames[Month - 1];
					if (Day > 0)
					    date = date + " " + Day.ToString();
					date += ", ";
				}
				date += Year.ToString();
			}
			return date;
		}

		/// <summary>
		/// Raise the OnChange event.
		/// </summary>
		public void DoChange()
		{
			if( FOnChange != null)
				FOnChange(this,null);
		}

		/// <summary>
		/// Rebuild the control when the control is resized
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vcDateCombo_Resize(object sender, System.EventArgs e)
		{
			Rebuild();
		}

		/// <summary>
		/// Rebuild the control when the font is changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vcDateCombo_FontChanged(object sender, System.EventArgs e)
		{
			Rebuild();
		}
		/// <summary>
		/// Create MS Formatted text from the FM Date 
		/// </summary>
		/// <returns></returns>
		public String Text()
		{
			String result = FMDate.ToString();
			if( result != "" && result != "0" && result.Length >= 7)
			{
				String longMonth = FLongMonths ? "mmmm" : "mmm";
				String format;
				// Digits 3 to 6 are month and day, so "0000" means year only. Digits 5 and 6 are
				// the day, so "00" means month and year.
				if( result.Substring(3, 4) == "0000")
					format = "yyyy";
				else if( result.Substring(5, 2) == "00")
					format = longMonth + ", YYYY";
				else
					format = longMonth + " D, YYYY";
				return ControlCom.FormatFMDateTime (format, FMDate);
			}
			else
				return "";
		}  // Text

		/// <summary>
		/// Save the template field flag, rebuild if needed.
		/// </summary>
		/// <param name="value"></param>
		private void SetTemplateField(Boolean value)
		{
			if(FTemplateField != value)
			{
				FTemplateField = value;
				Rebuild();
			}
		}

		/// <summary>
		/// Return the number of days per month.
		/// If the year is 0 or month is 0 we will return 0.
		/// Note: This function handles leap years.
		/// </summary>
		/// <param name="year"></param>
		/// <param name="month"></param>
		/// <returns></returns>
		public Int32 DaysPerMonth(Int32 year, Int32 month)
		{
			// February is 28 here, and the leap day is added below using the proleptic Gregorian
			// rule from DateTime.IsLeapYear.
			Int32[] DAY_PER_MONTH = {31,28,31,30,31,30,31,31,30,31,30,31};
			if(year < 1 || month < 1 || month > 12)
				return 0;
			Int32 result = DAY_PER_MONTH[month - 1];
			if(month == 2 && System.DateTime.IsLeapYear(year))
				result++;
			return result;
		} // DaysPerMonth
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Layout += new LayoutEventHandler(this.vcDateCombo_Layout);
			this.Click += new EventHandler(this.BtnClicked);
			this.FontChanged += new System.EventHandler(this.vcDateCombo_FontChanged);
			this.Resize += new System.EventHandler(this.vcDateCombo_Resize);
			this.SizeChanged += new System.EventHandler(this.vcDateCombo_Resize);
			this.ResumeLayout(false);
		}
	}
}
