/*
 * Holds a possibly partial date as three integers: -1 in ImpMonth or ImpDay marks an unknown part,
 * and Year 1 means no date at all. Month, Day and DateTime fill unknown parts with 1 so the value
 * can act as a real DateTime, while Display, ToFMDate and Compare work on the raw parts. ToIPDate
 * builds instances from text in any of the forms Display and ToFMDate write.
 */
using System;
using System.Globalization;
using NORVOTRO.Util;

namespace NORVOTRO.Model
{
    /// <summary>
    /// An imprecise date: a year, with or without month and day (-1 when not known). Year 1 is
    /// no date. Display is "m/d/yyyy", "m/yyyy" or "yyyy"; ToFMDate gives the FileMan form with
    /// 00 for a missing month or day.
    /// </summary>
    public class IPDate
    {
        public IPDate()
        {
            Year = 1;
            ImpMonth = -1;
            ImpDay = -1;
        }

        public IPDate(int year, int month, int day)
        {
            Year = year;
            ImpMonth = month;
            ImpDay = day;
        }

        public static IPDate MinValue { get { return new IPDate(); } }

        public int Year { get; private set; }
        public int ImpMonth { get; private set; }
        public int ImpDay { get; private set; }
        /// <summary>
        /// For 2020 with unknown month and day, Month and Day give 1 and DateTime gives 1 January
        /// 2020.
        /// </summary>
        public int Month { get { return ImpMonth == -1 ? 1 : ImpMonth; } }
        public int Day { get { return ImpDay == -1 ? 1 : ImpDay; } }
        public bool Imprecise { get { return ImpMonth == -1 || ImpDay == -1; } }
        public DateTime DateTime { get { return new DateTime(Year, Month, Day); } }

        public string Display
        {
            get
            {
                if (Year == 1) return "";
                if (ImpMonth == -1) return Year.ToString();
                // A known day with an unknown month also shows only the year, because the month is
                // checked first.
                if (ImpDay == -1) return ImpMonth + "/" + Year;
                return ImpMonth + "/" + ImpDay + "/" + Year;
            }
        }

        public override string ToString()
        {
            return Display;
        }

        /// <summary>FileMan date ("3200300" for 3/2020); empty for no date.</summary>
        public string ToFMDate()
        {
            if (Year == 1) return "";
            // Worked: 3/15/2020 gives (2020 - 1700) * 10000 + 3 * 100 + 15 = 3200315, and a
            // year-only 2020 gives 3200000.
            return ((Year - 1700) * 10000 + (ImpMonth == -1 ? 0 : ImpMonth * 100) + (ImpDay == -1 ? 0 : ImpDay)).ToString();
        }

        public IPDate IPAddDays(int days)
        {
            // Goes through DateTime, so unknown parts count as 1 and the result is always a full
            // date: a year-only 2020 plus 10 days gives 1/11/2020.
            DateTime dt = DateTime.AddDays(days);
            return new IPDate(dt.Year, dt.Month, dt.Day);
        }

        public static int Compare(IPDate first, IPDate second)
        {
            int result = first.Year.CompareTo(second.Year);
            // The raw parts are compared, so -1 puts an unknown month or day before any known one:
            // 2020 sorts before 3/2020, and 3/2020 before 3/1/2020.
            if (result == 0) result = first.ImpMonth.CompareTo(second.ImpMonth);
            if (result == 0) result = first.ImpDay.CompareTo(second.ImpDay);
            return result;
        }

        /// <summary>
        /// Reads a FileMan date ("3200315", "3200300"), "m/d/yyyy", "m/yyyy", "yyyy" or any date
        /// text; empty or unreadable text gives no date.
        /// </summary>
        public static IPDate ToIPDate(string text)
        {
            string s = (text ?? "").Trim();
            int fm;
            // Seven digits before any "." are read as a FileMan date, and any time after the "."
            // is ignored.
            if (s.Length >= 7 && int.TryParse(s.Piece(".", 1), out fm) && s.Piece(".", 1).Length == 7)
            {
                // For 3200315: month = 32003 % 100 = 3, day = 15, year = 320 + 1700 = 2020. A
                // month of 00 also makes the day unknown.
                int month = fm / 100 % 100;
                int day = fm % 100;
                return new IPDate(fm / 10000 + 1700, month == 0 ? -1 : month, month == 0 || day == 0 ? -1 : day);
            }
            string[] parts = s.Split('/');
            int y, m, d;
            // A lone four-digit number is a year, and two slash-separated parts are read as
            // month/year.
            if (parts.Length == 1 && s.Length == 4 && int.TryParse(s, out y))
                return new IPDate(y, -1, -1);
            if (parts.Length == 2 && int.TryParse(parts[0], out m) && int.TryParse(parts[1], out y))
                return new IPDate(y, m, -1);
            DateTime dt;
            // Anything else is tried as a full date in the current culture, then in the invariant
            // culture.
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt) ||
                DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return new IPDate(dt.Year, dt.Month, dt.Day);
            return new IPDate();
        }
    }
}
