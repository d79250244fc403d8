/*
 * Checks the shared date, host-string and piece helpers against fixed inputs and worked answers.
 * Tests that call methods able to raise an error message box go through Guarded, which runs them
 * on the UI thread. Guarded lets the driver print and close up to two boxes, then fails the test
 * if any box appeared. The age and relative-date tests first load host data through
 * RpcServer.Parse, because both count from a day the host supplies rather than from the local
 * clock.
 */
using System;
using System.Collections;
using System.Linq;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The rules the framework's jobs rest on: host dates, host data strings, pieces.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Several helpers treat CRLF as the record delimiter, so the tests build multi-record
        /// input with it.
        /// </summary>
        private const string CRLF = "\r\n";

        /// <summary>Forgets the server's day that ControlCom keeps.</summary>
        private class Com : ControlCom
        {
            /// <summary>
            /// Sets the kept day back to an empty DateTime so that the next ServerToday call uses
            /// the queued RPC answer rather than a day left over from an earlier test.
            /// </summary>
            public static void ForgetToday() { UServerToday = new DateTime(); }
        }

        /// <summary>
        /// Runs the checks on the UI thread; a message box that a broken rule shows (HandleError)
        /// is printed and closed by the driver, so the test fails instead of waiting.
        /// </summary>
        private static void Guarded(Action checks)
        {
            Ui.Do(() =>
            {
                // Starts a session with no data lines, since these helpers need only a running
                // container.
                Host.Container.StartWith();
                // Each dump and click OK pair prints one message box and closes it, so up to two
                // boxes are consumed instead of blocking the run.
                Host.Container.Queue("dump", "click OK", "dump", "click OK");
                checks();
            });
            // This check runs after Ui.Do returns, so every box printed by the queued dumps shows
            // up in Output as a "message:" line.
            Assert.DoesNotContain("message:", Ui.Output.ToString());
        }

        /// <summary>
        /// Turns the StringCollection into an array so that Assert.Equal compares it element by
        /// element.
        /// </summary>
        private static string[] Fields(System.Collections.Specialized.StringCollection c)
        {
            return c.Cast<string>().ToArray();
        }

        [Fact]
        public void FileMan_dates_convert_both_ways_and_show_a_24_hour_time()
        {
            Guarded(() =>
            {
                // FileMan year 326 plus 1700 gives 2026, then month 12, day 10, and the fraction
                // .1015 gives 10:15. The last argument allows six decimal places of tolerance.
                Assert.Equal(3261210.1015, DateFunctions.DateToFMDate(new DateTime(2026, 12, 10, 10, 15, 0)), 6);
                Assert.Equal(3261210, DateFunctions.DateToFMDate(new DateTime(2026, 12, 10)));
                // Trailing zeros of the time are dropped, so .1 reads as 10:00.
                Assert.Equal(new DateTime(2026, 12, 10, 10, 0, 0), DateFunctions.FMDateToDate(3261210.1));
                Assert.Equal(new DateTime(2026, 12, 10, 10, 15, 30), DateFunctions.FMDateToDate(3261210.101530));
                // Hour 24 rolls over to midnight of the next day. The following line shows the
                // same rollover crossing into a new year.
                Assert.Equal(new DateTime(2026, 12, 11), DateFunctions.FMStringToDate("3261210.24"));
                Assert.Equal(new DateTime(2027, 1, 1), DateFunctions.FMStringToDate("3261231.24"));
                // A short time string is padded on the right, so .10153 is read as 10:15:30.
                Assert.Equal(new DateTime(2026, 12, 10, 10, 15, 30), DateFunctions.FMStringToDate("3261210.10153"));
                Assert.Equal("10-Dec-2026 14:30", DateFunctions.DefaultDateFormat(3261210.143));
                Assert.Equal("10-Dec-2026", DateFunctions.DefaultFMDateFormat("3261210"));
                // Passing true writes the time as six digits, so 14:30 becomes .143000.
                Assert.Equal("3261210.143000", DateFunctions.DateToFMDateStr("12/10/2026 14:30", true));
                Assert.Equal("12/10/2026", DateFunctions.NormalizeDate("3261210"));
                Assert.Equal("12/10/2026 14:30", DateFunctions.NormalizeDate("3261210.143", true));
                // Here .24 normalizes to 00:00 on the next day, in line with the rollover above.
                Assert.Equal("12/11/2026 00:00", DateFunctions.NormalizeDate("3261210.24", true));
            });
        }

        [Fact]
        public void HL7_and_dollar_H_dates_convert()
        {
            // HL7 dates are read as YYYYMMDDHHMMSS, and the eight-digit form is read as midnight.
            Assert.Equal(new DateTime(2026, 12, 10, 10, 15, 0), DateFunctions.HL7DateToDate("20261210101500"));
            Assert.Equal(new DateTime(2026, 12, 10), DateFunctions.HL7DateToDate("20261210"));
            // The $H form is days,seconds. Here 37800 seconds is 10.5 hours, so the time is 10:30,
            // and a value with no seconds piece gives midnight.
            Assert.Equal(new DateTime(2026, 12, 10, 10, 30, 0), DateFunctions.HODateToDate("67914,37800"));
            Assert.Equal(new DateTime(2000, 1, 1), DateFunctions.HODateToDate("58074"));
        }

        [Fact]
        public void Age_is_counted_in_days_weeks_months_or_years_to_the_host_date()
        {
            // The host date 2026-12-14 becomes the end point of every age below.
            RpcServer.Parse(new[] { "[session]", "HostDateTime=2026-12-14 10:30" });
            // A one-day gap uses the singular "day". A 14-day gap is reported as 2 weeks.
            Assert.Equal("1 day", DateFunctions.FormatAge(new DateTime(2026, 12, 13)));
            Assert.Equal("2 weeks", DateFunctions.FormatAge(new DateTime(2026, 11, 30)));
            // The FileMan string for 2026-09-14 is accepted as well and gives 3 months.
            Assert.Equal("3 months", DateFunctions.FormatAge("3260914"));
            Assert.Equal("46 years", DateFunctions.FormatAge(new DateTime(1980, 6, 15)));
        }

        [Fact]
        public void Dates_written_day_month_name_year_are_read()
        {
            DateTime date = new DateTime();
            // IsDate2 reads day-monthname-year and writes the parsed value into the ref argument.
            Assert.True(DateFunctions.IsDate2("15-Jan-2024", ref date));
            Assert.Equal(new DateTime(2024, 1, 15), date);
            Assert.True(DateFunctions.IsDate2("28-Feb-2024", ref date));
            Assert.Equal(new DateTime(2024, 2, 28), date);
            // IsDate accepts a number after the date. Here 3600000 adds one hour, which is 3600000
            // milliseconds.
            Assert.True(DateFunctions.IsDate("15-Jan-2024 3600000", ref date));
            Assert.Equal(new DateTime(2024, 1, 15, 1, 0, 0), date);
            Assert.False(DateFunctions.IsDate2("15-Foo-2024", ref date));
        }

        [Fact]
        public void Records_split_into_fields_keeping_empty_ones_and_a_blank_last_one_when_asked()
        {
            Guarded(() =>
            {
                // An empty field between two delimiters is kept, so a^^b gives three fields.
                Assert.Equal(new[] { "a", "", "b" }, Fields(Utility.ParseData("a^^b", "^", CRLF, false)));
                // With the last argument true, a trailing delimiter yields a final empty field.
                // With false it does not, and a trailing CRLF is dropped too.
                Assert.Equal(new[] { "a", "b", "" }, Fields(Utility.ParseData("a^b^", "^", CRLF, true)));
                Assert.Equal(new[] { "a", "b" }, Fields(Utility.ParseData("a^b^", "^", CRLF, false)));
                Assert.Equal(new[] { "a", "b" }, Fields(Utility.ParseData("a^b" + CRLF, "^", CRLF, false)));
                // SplitRecords drops a trailing empty record but keeps inner empty ones.
                Assert.Equal(new[] { "a", "b" }, Fields(Utility.SplitRecords("a;b;", ";")));
                Assert.Equal(new[] { "a", "", "b" }, Fields(Utility.SplitRecords("a;;b", ";")));
                Assert.Equal(new[] { "a" }, Fields(Utility.SplitRecords("a", ";")));
            });
        }

        [Fact]
        public void A_reply_starts_with_its_record_count()
        {
            Guarded(() =>
            {
                // The count is read from the first record and the rest is not counted, so "5|"
                // gives 5 and an empty reply gives 0.
                Assert.Equal(3, Utility.GetRecordCount("3" + CRLF + "a" + CRLF + "b" + CRLF + "c", CRLF));
                Assert.Equal(5, Utility.GetRecordCount("5|", "|"));
                Assert.Equal(0, Utility.GetRecordCount("", "|"));
                // Removes the count together with its delimiter.
                Assert.Equal("a|b", Utility.StripRecordCount("3|a|b", "|"));
            });
        }

        [Fact]
        public void Code_lists_give_a_code_its_name_and_back()
        {
            Guarded(() =>
            {
                // The eighth ^ piece holds the code list as code:name pairs joined by ";".
                string field = "CATEGORY^.07^S^^^^^A:AMBULATORY;H:HOSPITALIZATION";
                Assert.Equal("AMBULATORY", Utility.GetCodeValue(field, "A"));
                Assert.Equal("H", Utility.GetCode(field, "HOSPITALIZATION"));
                // An unlisted code gives null, not an empty string.
                Assert.Null(Utility.GetCodeValue(field, "Z"));
                Assert.Equal(new[] { "AMBULATORY", "HOSPITALIZATION" }, Fields(Utility.GetCodeValueList(field)));
            });
        }

        [Fact]
        public void Text_breaks_into_lines_at_the_width_and_at_blank_lines()
        {
            Guarded(() =>
            {
                // With no spaces to break at, the text is cut hard every 4 characters.
                Assert.Equal(new[] { "abcd", "efgh", "ij" }, Fields(Utility.FormatPrintTextToLines("abcdefghij", 4)));
                // A blank line between two CRLFs is kept as an empty line.
                Assert.Equal(new[] { "a", "", "b", "c" }, Fields(Utility.ParseTextLines("a" + CRLF + CRLF + "b" + CRLF + "c")));
            });
        }

        [Fact]
        public void Comma_text_keeps_quoted_commas_and_quotes()
        {
            var list = new ArrayList();
            // Returns the number of items and fills the list. The quoted item keeps its comma, and
            // a doubled quote becomes one quote.
            Assert.Equal(3, Utility.CommaTextToList("a,\"b, c\",\"d\"\"e\"", list));
            Assert.Equal(new object[] { "a", "b, c", "d\"e" }, list.ToArray());
        }

        [Fact]
        public void Pieces_and_characters_count_from_one()
        {
            Assert.Equal("b", MFunctions.Piece("a^b^c", "^", 2));
            Assert.Equal("b^c", MFunctions.Piece("a^b^c", "^", 2, 3));
            // A piece past the end gives an empty string. PieceCount counts a trailing empty
            // piece, so "a^b^" has 3.
            Assert.Equal("", MFunctions.Piece("a^b", "^", 5));
            Assert.Equal(3, MFunctions.PieceCount("a^b^", "^"));
            string value = "a^b";
            // Setting piece 4 of a two-piece string pads with empty pieces, which gives "a^b^^x".
            MFunctions.SetPiece(ref value, "^", "x", 4, 0);
            Assert.Equal("a^b^^x", value);
            // The range 2 to 3 replaces "b" and the empty piece with one "y".
            MFunctions.SetPiece(ref value, "^", "y", 2, 3);
            Assert.Equal("a^y^x", value);
            Assert.Equal('a', Utility.CharAt("abc", 1));
            Assert.Equal('c', Utility.CharAt("abc", 3));
            // An index past the end gives '\0' instead of throwing.
            Assert.Equal('\0', Utility.CharAt("abc", 4));
        }

        [Fact]
        public void Relative_dates_count_from_the_servers_day()
        {
            // The NOW answer 3310303.09 is 2031-03-03 09:00, and ServerToday keeps only the day.
            RpcServer.Parse(new[] { "[rpc CIAVMRPC STRTODAT|NOW|PTSX]", "3310303.09" });
            Com.ForgetToday();
            Assert.Equal(new DateTime(2031, 3, 3), ControlCom.ServerToday());
            // Days are counted from the server's day, and "@14:30" is added only when a time is
            // present.
            Assert.Equal("T+3@14:30", ControlCom.RelativeDateTime(new DateTime(2031, 3, 6, 14, 30, 0)));
            Assert.Equal("T-1", ControlCom.RelativeDateTime(new DateTime(2031, 3, 2)));
            // Clears the day again so that 2031 does not leak into later tests.
            Com.ForgetToday();
        }
    }
}
