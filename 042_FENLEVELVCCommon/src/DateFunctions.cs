/*
 * Converts between .NET DateTime values and a numeric host date whose integer part is (year −
 * 1700) × 10000 + month × 100 + day and whose fraction holds HHMMSS digits. It also reads HL7
 * stamps, comma-separated day and seconds values, and "dd-Mon-yyyy" text. Parsers mostly go from a
 * string to a double and then through FMDateToDate; formatters funnel into
 * DefaultDateFormat(DateTime). Most failures are swallowed and returned as NullDateTime, which
 * starts out equal to DateTime.MinValue, so IsNullDate is the usual check after any conversion.
 * FormatAge measures age against the session's HostDateTime.
 */
using System;
using System.Windows.Forms;

namespace FENLEVEL.VC.Common {
	public static class DateFunctions {
		/// <summary>
		/// Passed to Utility.HandleError so that errors from MonthText and MonthNumber carry this
		/// module's name.
		/// </summary>
		private const string MODULE_NAME = "DateFunctions";

		// Date-fomat values
		public const int FM_DATE_ONLY = 7;
		public const string FM_TIME1 = "@hh:mm";
		public const string FM_TIME2 = " hh:mm";
		public const string FM_DATE_LY2 = "mmm dd,yy";
		public const string FM_DATE_LY4 = "mmm dd,yyyy";
		public const string FM_DATE_SY2 = "mm/dd/yy";
		public const string FM_DATE_SY4 = "mm/dd/yyyy";
		public const string FM_DATE_LY2T1 = "mmm dd,yy@hh:mm";
		public const string FM_DATE_LY4T1 = "mmm dd,yyyy@hh:mm";
		public const string FM_DATE_LY2T2 = "mmm dd,yy hh:mm";
		public const string FM_DATE_LY4T2 = "mmm dd,yyyy hh:mm";
		/// <summary>
		/// HH is the 24-hour clock, so 15 Jan 2024 14:30 prints as "15-Jan-2024 14:30"; the month
		/// abbreviation follows the current culture.
		/// </summary>
		public const string FMTDATETIME = "dd-MMM-yyyy HH:mm";
		public const string FMTDATEONLY = "dd-MMM-yyyy";
		public const string FMTTIMEONLY = "hh:mm";
		/// <summary>
		/// Every converter here returns this on failure; because it equals DateTime.MinValue,
		/// IsNullDate recognises it.
		/// </summary>
		public static DateTime NullDateTime = default(DateTime);

		/// <summary>
		/// The first three characters are the year offset from 1700, the next two the month and the
		/// next two the day. Digit pairs after the dot give hour, minute and second, so
		/// "3240115.1430" becomes 2024-01-15 14:30. A null or short string, or bad digits, throw
		/// inside the try and yield NullDateTime.
		/// </summary>
		public static DateTime FMStringToDate(this string s) {
			try {
				// A ".24" time is midnight at the start of the next day, so 3240115.24 becomes
				// 3240116.
				if(s.EndsWith(".24"))
					return new DateTime(Convert.ToInt32(s.Substring(0, 3)) + 1700, Convert.ToInt32(s.Substring(3, 2)),
																Convert.ToInt32(s.Substring(5, 2))).AddDays(1);
				DateTime dateTime;
				dateTime = new DateTime(Convert.ToInt32(s.Substring(0, 3)) + 1700, Convert.ToInt32(s.Substring(3, 2)),
																Convert.ToInt32(s.Substring(5, 2)));
				// Time digits come after the dot at index 7, so 9, 11 or 13 characters means a
				// trailing zero was dropped; padding restores it, so ".1" reads as hour 10, not
				// hour 1.
				if(s.Length == 9 || s.Length == 11 || s.Length == 13)
					s += 0;
				// Each time part is added only when its digits are present, so "3240115" stays at
				// midnight.
				if(s.Length >= 10)
					dateTime = dateTime.AddHours(Convert.ToDouble(s.Substring(8, 2)));
				if(s.Length >= 12)
					dateTime = dateTime.AddMinutes(Convert.ToDouble(s.Substring(10, 2)));
				if(s.Length >= 14)
					dateTime = dateTime.AddSeconds(Convert.ToDouble(s.Substring(12, 2)));
				return dateTime;
			}
			catch {
				return NullDateTime;
			}
		}

		/// <summary>
		/// DateTime.MinValue is the only value treated as "no date".
		/// </summary>
		public static bool IsNullDate(DateTime dateTime) {
			try {
				return dateTime == DateTime.MinValue;
			}
			finally {
			}
		}

        /// <summary>
        /// True only when MakeFMDateTime did not return its -1 sentinel.
        /// </summary>
        public static bool IsFMDateTime(string fmDate) {
            return !(MakeFMDateTime(fmDate) == -1) ;
        }
        public static double MakeFMDateTime(string fmDate) {
            // -1 is the fallback value passed to StrToFloatDef for text that does not read as a
            // number.
            double fmvalue = Utility.StrToFloatDef(fmDate, -1) ;
            // The integer part must have exactly seven digits: "3240115.143" passes, but
            // "20240115" and "0" become -1.
            if(fmvalue < 1000000 || fmvalue >= 10000000) fmvalue = -1 ;
            return fmvalue ;
        }

		/// <summary>
		/// A null date gives 0 and an exact midnight gives only the integer part. Otherwise
		/// hour/100 + minute/10000 + second/1000000 is added, so 2024-01-15 14:30:05 gives about
		/// 3240115.143005.
		/// </summary>
		public static double DateToFMDate(DateTime dateTime) {
			if (IsNullDate(dateTime))
				return 0;
			if (dateTime.CompareTo(dateTime.Date) == 0)
				return (dateTime.Year - 1700) * 10000 + dateTime.Month * 100 + dateTime.Day;
			return (dateTime.Year - 1700) * 10000 + dateTime.Month * 100 + dateTime.Day +
						 dateTime.Hour / 100.0 + dateTime.Minute / 10000.0 + dateTime.Second / 1000000.0;
		}

		/// <summary>
		/// Splits on "/" as m/d/yyyy, m/yyyy or yyyy; missing parts stay 0 and time is kept only
		/// for the full form. "1/15/2024 14:30" gives y 324 and returns "3240115.143000", or
		/// "3240115" without time. Errors are shown in a message box and "0.0" is returned.
		/// </summary>
		public static string DateToFMDateStr(string date, bool includeTime) {
			if (date == null || date.Length == 0)
				return "0.0";
			try {
				var m = 0;
				var d = 0;
				var y = 0;

				date = date.Trim();
				int pc = MFunctions.PieceCount(date, "/");
				if (pc == 3) {
					m = Convert.ToInt16(MFunctions.Piece(date, "/", 1));
					d = Convert.ToInt16(MFunctions.Piece(date, "/", 2));
					// Substring(0, 4) keeps the year and drops any trailing time text; a two-digit
					// year throws and lands in the catch.
					y = Convert.ToInt16(MFunctions.Piece(date, "/", 3).Substring(0, 4)) - 1700;
				}
				else if (pc == 2) {
					includeTime = false;
					m = Convert.ToInt16(MFunctions.Piece(date, "/", 1));
					y = Convert.ToInt16(MFunctions.Piece(date, "/", 2).Substring(0, 4)) - 1700;
				}
				else if (pc == 1) {
					includeTime = false;
					y = Convert.ToInt16(date.Substring(0, 4)) - 1700;
				}

				// The check is loose: day 31 passes for any month, zeros pass for partial dates,
				// and years up to 1700 fail.
				if (d >= 0 && d < 32 && m >= 0 && m < 13 && y > 0) {
					var returnValue = (y * 10000) + (m * 100) + d;
					if (includeTime) {
						// The time comes from parsing the whole trimmed input again with the
						// current culture.
						DateTime fmDate = DateTime.Parse(date);
						// Always six time digits, unlike DateToFMDate, whose numeric fraction
						// carries no padding.
						string time = fmDate.ToString("HHmmss");
						string fmdatetime = returnValue + "." + time;
						return fmdatetime;
					}
					return returnValue.ToString();
				}
			}
			catch (Exception e) {
				MessageBox.Show("DateFunctions DateToFMDateStr: " + e.Message);
			}

			return "0.0";
		}

		/// <summary>
		/// Same arithmetic as DateToFMDate. The number is written by double's ToString, using the
		/// current culture's decimal separator, rather than padded to six time digits.
		/// </summary>
		public static string DateToFMDateStr(DateTime dateTime) {
			if (IsNullDate(dateTime))
				return "0.0";
			if (dateTime.CompareTo(dateTime.Date) == 0)
				return ((dateTime.Year - 1700) * 10000 + dateTime.Month * 100 + dateTime.Day).ToString();
			return ((dateTime.Year - 1700) * 10000 + dateTime.Month * 100 + dateTime.Day +
						  dateTime.Hour / 100.0 + dateTime.Minute / 10000.0 + dateTime.Second / 1000000.0).ToString();
		}

		public static string DefaultDateFormat(string value) {
			return DefaultDateFormat(FMDateStrToDate(value));
		}

		/// <summary>
		/// Values at exactly midnight print without a time, so a real 00:00 time is not shown.
		/// </summary>
		public static string DefaultDateFormat(DateTime dateTime) {
			if (IsNullDate(dateTime))
				return "";
			if (dateTime.CompareTo(dateTime.Date) == 0)
				return dateTime.ToString(FMTDATEONLY);
			return dateTime.ToString(FMTDATETIME);
		}

		public static string DefaultDateFormat(double fmDate) {
			return DefaultDateFormat(FMDateToDate(fmDate));
		}
		public static string DefaultFMDateFormat(string fmDate) {
			return DefaultDateFormat(FMDateStrToDate(fmDate));
		}

		/// <summary>
		/// Reads the double's text the same way FMStringToDate reads its string, except that there
		/// is no ".24" case. A value without a seven-digit integer part, such as 0, fails on
		/// Substring and yields NullDateTime.
		/// </summary>
		public static DateTime FMDateToDate(double fmDate) {
			try {
				// The double's default ToString drops trailing zeros of the time; as in
				// FMStringToDate, padding restores them, so 3240115.1 reads as hour 10.
				string s = fmDate.ToString();
				DateTime dateTime = new DateTime(Convert.ToInt32(s.Substring(0, 3)) + 1700, Convert.ToInt32(s.Substring(3, 2)),
					Convert.ToInt32(s.Substring(5, 2)));
				if (s.Length == 9 || s.Length == 11 || s.Length == 13)
					s += 0;
				if (s.Length >= 10)
					dateTime = dateTime.AddHours(Convert.ToDouble(s.Substring(8, 2)));
				if (s.Length >= 12)
					dateTime = dateTime.AddMinutes(Convert.ToDouble(s.Substring(10, 2)));
				if (s.Length >= 14)
					dateTime = dateTime.AddSeconds(Convert.ToDouble(s.Substring(12, 2)));
				return dateTime;
			}
			catch {
				return NullDateTime;
			}
		}

		/// <summary>
		/// Zero means "no date" and prints as an empty string.
		/// </summary>
		public static string FMDateToFMDateStr(double fmDate) {
			if (fmDate == 0)
				return "";
			return fmDate.ToString();
		}

		public static string DateToStr(DateTime dateTime) {
			return DateToStr(dateTime, false);
		}

		public static string DateToStr(DateTime dateTime, bool fmFormat) {
			if (fmFormat)
				return DateToFMDateStr(dateTime);
			return DefaultDateFormat(dateTime);
		}

		public static DateTime FMDateStrToDate(string fmDate) {
			try {
				if (fmDate == null)
					return NullDateTime;
				if (fmDate.Length == 0)
					return NullDateTime;
				// Unreadable text falls back to 0, which FMDateToDate cannot read, so it also ends
				// as NullDateTime.
				return FMDateToDate(Convert.ToDouble(Utility.StrToFloatDef(fmDate, 0)));
			}
			catch {
				return NullDateTime;
			}
		}

		public static double FMDateStrToFMDate(string fmDate) {
			return Convert.ToDouble(Utility.StrToFloatDef(fmDate, 0));
		}

		public static string FormatFMDate(string fmDate) {
			return DefaultFMDateFormat(fmDate);
		}

		/// <summary>
		/// format is a .NET DateTime format string. Unlike DefaultDateFormat, an unreadable date
		/// gives "0.0", not an empty string.
		/// </summary>
		public static string FormatFMDateTime(string format, double fmDateTime) {
			DateTime dateTime = FMDateToDate(fmDateTime);
			if (IsNullDate(dateTime))
				return "0.0";
			return dateTime.ToString(format);
		}

		public static string FormatFMDateTimeStr(string format, string fmDateTime) {
			var result = fmDateTime;
			// Input that fails the seven-digit range check is returned unchanged.
			if(IsFMDateTime(fmDateTime)) {
				double f = MakeFMDateTime(fmDateTime) ;
				result = FormatFMDateTime(format, f);
			}
			return result;
		}

		/// <summary>
		/// Under 7 days the age is in days, under 28 in weeks, under a year in 30-day months, and
		/// beyond that in 365.25-day years. The value is then rounded and pluralised. A future
		/// birth date gives a negative day count, such as "-3 days".
		/// </summary>
		public static string FormatAge(DateTime dob) {
			if (IsNullDate(dob))
				return "";
			double age;
			string label;
			TimeSpan ts;
			DateTime hostDate = VCInit.VCSession().HostDateTime;
			
                ts = hostDate.Subtract(dob);
                if (ts.Days < 7) {
                    age = ts.Days;
                    label = " day";
                }
                else if (ts.Days < 28) {
                    age = ts.Days / 7d;
                    label = " week";
                }
                else if (ts.Days < 365.25) {
                    age = ts.Days / 30d;
                    label = " month";
                }
                else {
                    age = ts.Days / 365.25;
                    label = " year";
                }
            

			// Math.Round rounds halves to even, so 45 days gives 1.5, which rounds to 2 and prints
			// "2 months".
			var ageDisplay = Convert.ToInt16(Math.Round(age));
			// Every branch sets a label, so only the count decides whether "s" is added.
			if (ageDisplay != 1 && label.Length > 0)
				label += "s";
			
			return ageDisplay + label;
		}

		public static string FormatAge(double birthFMDate) {
			return FormatAge(FMDateToDate(birthFMDate));
		}

		public static string FormatAge(string birthFMDate) {
			return FormatAge(FMDateStrToDate(birthFMDate));
		}

		public static DateTime HL7DateToDate(string hL7Date) {
			DateTime dateTime;
			try {
				// HL7 time stamps are YYYYMMDD[HH[MM[SS]]]; other text is parsed as a date.
				if (!DateTime.TryParseExact(hL7Date, new[] { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMddHH", "yyyyMMdd" },
						System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateTime))
					dateTime = DateTime.Parse(hL7Date);
			}
			catch {
				return NullDateTime;
			}
			return dateTime;
		}

		public static DateTime HODateToDate(string hODate) {
			DateTime dateTime;
			try {
				// The first comma piece is a day count; subtracting 21548 shifts it to the OLE
				// automation date epoch that DateTime.FromOADate expects. The second piece is
				// seconds since midnight.
				dateTime = DateTime.FromOADate(Convert.ToDouble(MFunctions.Piece(hODate, ",")) - 21548);
				string seconds = MFunctions.Piece(hODate, ",", 2);
				// Without a second piece the time stays as FromOADate left it. With one, .Date
				// first drops any fraction, so seconds "3600" give 01:00.
				if (seconds.Length != 0)
					dateTime = dateTime.Date.AddSeconds(Convert.ToDouble(seconds));
			}
			catch {
				return NullDateTime;
			}
			return dateTime;
		}

		public static string NormalizeDate(string date, bool includeTime = false) {
			if (date == null) return "";
			if (date.Length == 0) return "";

			DateTime dt;
			// Seven characters, or a dot at index 7, is treated as a host date; adding 17000000
			// and scaling by a million gives the digits yyyyMMddHHmmss. The time is added to the
			// day, so a ".24" time is midnight at the start of the next day.
			if (date.Length == 7 || (date.Length > 7 && date[7] == '.')) {
				date = ((Convert.ToDouble(DateFunctions.FMDateStrToFMDate(date)) + 17000000) * 1000000).ToString();
				dt = DateTime.ParseExact(date.Substring(0, 8), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).AddHours(Convert.ToDouble(date.Substring(8, 2)))
					.AddMinutes(Convert.ToDouble(date.Substring(10, 2))).AddSeconds(Convert.ToDouble(date.Substring(12, 2)));
			}
			else {
				// Replacing "@" with a space lets a "date@time" form reach DateTime.TryParse.
				date = MFunctions.Xlate(date, "@", " ");
				if (!DateTime.TryParse(date, out dt)) return "";
			}
			// The time is on the 24-hour clock, so 14:30 prints as 14:30.
			if (includeTime) return dt.ToString("MM/dd/yyyy HH:mm");
			else return dt.ToString("MM/dd/yyyy");
		}

		/// <summary>
		/// Reads "dd-Mon-yyyy" plus optional text after the first space, taken as milliseconds
		/// after midnight. "15-Jan-2024 52200000" gives 2024-01-15 14:30. dateTime is assigned only
		/// on success; any exception returns false.
		/// </summary>
		public static bool IsDate2(string item, ref DateTime dateTime) {
			try {
				var monthNum = 0;
				var monthStr = MFunctions.Piece(item, "-", 2);
				// A new DateTimeFormatInfo is invariant, so the month must match "Jan" through
				// "Dec" exactly, with case.
				System.Globalization.DateTimeFormatInfo dtInfo = new System.Globalization.DateTimeFormatInfo();
				var j = 1;
                // The list has 13 entries, the last empty; an empty month piece matches it, month
                // 13 makes the DateTime constructor throw, and the method returns false.
                foreach (var month in dtInfo.AbbreviatedMonthNames) {
					if (month == monthStr) {
						monthNum = j;
						break;
					}
					j++;
				}

				if (monthNum > 0) {
					var datePart = MFunctions.Piece(item, " ");
					var timePart = MFunctions.Piece(item, " ", 2, 99);
					var day = Utility.StrToIntDef(MFunctions.Piece(datePart, "-"), 0);
					var year = Utility.StrToIntDef(MFunctions.Piece(datePart, "-", 3), 0);
					dateTime = new DateTime(year, monthNum, day);
					if (timePart.Length != 0)
						dateTime = dateTime.Date.AddMilliseconds(Convert.ToDouble(timePart));
					return true;
				}
			}
			catch {
			}
			return false;
		}

		public static bool IsDate(string dateTimeS, ref DateTime dateTime) {
			// Text that does not parse as a date is tried as "dd-Mon-yyyy [ms]" by IsDate2.
			if (DateTime.TryParse(dateTimeS, out dateTime) && dateTime.CompareTo(NullDateTime) != 0)
				return true;

			return IsDate2(dateTimeS, ref dateTime);
		}

		public static bool IsDate(string date) {
			try {
				// Null, empty and whitespace-only text are rejected without parsing.
				if (string.IsNullOrEmpty(date) || string.IsNullOrEmpty(date.Trim()))
					return false;
				// The result is discarded; only whether the conversion throws matters.
				Convert.ToDateTime(date);
				return true;
			}
			catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Returns upper-case English month names; any number outside 1 to 12 gives null.
		/// </summary>
		public static string MonthText(int monthNumber) {
			try {
				if (monthNumber < 1 || monthNumber > 12) {
					return null;
				}
				switch (monthNumber) {
					case 1:
						return "JANUARY";
					case 2:
						return "FEBRUARY";
					case 3:
						return "MARCH";
					case 4:
						return "APRIL";
					case 5:
						return "MAY";
					case 6:
						return "JUNE";
					case 7:
						return "JULY";
					case 8:
						return "AUGUST";
					case 9:
						return "SEPTEMBER";
					case 10:
						return "OCTOBER";
					case 11:
						return "NOVEMBER";
					case 12:
						return "DECEMBER";
						default:
						return null;
				}
			}
			catch (Exception exception) {
				Utility.HandleError(MODULE_NAME, "MonthText", exception);
				return null;
			}
		}

		public static int MonthNumber(string monthText) {
			if (string.IsNullOrEmpty(monthText))
				return 0;
			try {
				// Only the first three letters after upper-casing and trimming count, so
				// "january", " Jan " and "JANUARY" all give 1. Text shorter than three characters
				// throws in Substring, is reported through HandleError and gives 0; unknown text
				// also gives 0.
				switch (monthText.ToUpper().Trim().Substring(0, 3)) {
					case "JAN":
						return 1;
					case "FEB":
						return 2;
					case "MAR":
						return 3;
					case "APR":
						return 4;
					case "MAY":
						return 5;
					case "JUN":
						return 6;
					case "JUL":
						return 7;
					case "AUG":
						return 8;
					case "SEP":
						return 9;
					case "OCT":
						return 10;
					case "NOV":
						return 11;
					case "DEC":
						return 12;
					default:
						return 0;
				}
			}
			catch (Exception exception) {
				Utility.HandleError(MODULE_NAME, "MonthNumber", exception);
				return 0;
			}
		}
	}
}
