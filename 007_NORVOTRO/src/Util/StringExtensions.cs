using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace NORVOTRO.Util
{
	/// <summary>
	/// Some string extensions that will help when converting some BEH stuff.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Line breaks become spaces before truncating, so each CRLF counts as one character:
		/// "ab\r\ncd" with maxLen 4 gives "ab c".
		/// </summary>
		public static string MaxStr(this string text, int maxLen)
		{
			string tStr = text.Replace("\r\n", " ");
			int len = Math.Min(tStr.Length, maxLen);
			return tStr.Substring(0, len);
		}

		/// <summary>
		/// Remove invalid chars from a string
		/// </summary>
		/// <param name="text">string contain invalid chars</param>
		/// <param name="invalidChars">string with the invalid chars</param>
		/// <returns></returns>
		public static string RemoveInvalidChars(this string text, string invalidChars)
		{
			// Every occurrence of each listed character is removed, e.g. "a-b-c" with "-" gives
			// "abc".
			foreach (char ch in text.Where(ch => invalidChars.Contains(ch.ToString())))
				text = text.Replace(ch.ToString(), "");
			return text;
		}

		/// <summary>
		/// Splits on CRLF only. A trailing CRLF gives an empty last element, and a lone LF stays
		/// inside an element.
		/// </summary>
		public static List<string> ToList(this string str)
		{
			var delim = new[] { "\r\n" };
			string[] array = str.Split(delim, StringSplitOptions.None);
			var l = new List<string>();
			l.AddRange(array);
			return l;
		}

		/// <summary>
		/// Every element, the last included, is followed by CRLF: ["a","b"] gives "a\r\nb\r\n".
		/// </summary>
		public static string ToStr(this List<string> list)
		{
			string s = "";
			foreach (string str in list)
			{
				s += str + "\r\n";
			}
			return s;
		}

		/// <summary>
		/// Null, empty or non-integer text returns defaultValue.
		/// </summary>
		public static int ToIntDef(this string data, int defaultValue)
		{
			int result;
			return (int.TryParse(data, out result)) ? result : defaultValue;
		}

		public static int ToIntDef(this string data)
		{
			return data.ToIntDef(0);
		}

		public static bool IsEmpty(this string s)
		{
			return string.IsNullOrEmpty(s);
		}

		public static string Xlate(this string s, string from, string to)
		{
			return FENLEVEL.VC.Common.MFunctions.Xlate(s, from, to);
		}

		public static string DateToFMDateStr(this DateTime date)
		{
			return FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(date);
		}

		public static string DateToFMDateStr(this string date)
		{
			return FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(date, false);
		}

		public static double DateToFMDate(this DateTime date)
		{
			return FENLEVEL.VC.Common.DateFunctions.DateToFMDate(date);
		}

		public static double FMDateStrToFMDate(this string fmDate)
		{
			return FENLEVEL.VC.Common.DateFunctions.FMDateStrToFMDate(fmDate);
		}

		public static int EnforceRange(this int value, int lowVal, int hiVal)
		{
			return FENLEVEL.VC.Common.Utility.EnforceRange(value, lowVal, hiVal);
		}

		#region string extensions for better compatibility with Delphi

		public static string Piece(this string data, string delim, int start)
		{
			return FENLEVEL.VC.Common.MFunctions.Piece(data, delim, start);
		}
		public static string Piece(this string data, string delim, int start, int end)
		{
			return FENLEVEL.VC.Common.MFunctions.Piece(data, delim, start, end);
		}
		public static int PieceCount(this string data, string delim)
		{
			return FENLEVEL.VC.Common.MFunctions.PieceCount(data, delim);
		}

		/// <summary>
		/// Returns a Text that is uppercase first letter and the others lowercase
		/// </summary>
		public static string ToTitleCase(this string s)
		{
			// Lowercasing first matters because TextInfo.ToTitleCase leaves all-uppercase words as
			// they are; "JOHN SMITH" becomes "John Smith".
			return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(s.ToLower());
		}


		/// <summary>
		/// Returns true if string is null or consists only of spaces
		/// </summary>
		public static bool IsNullOrWhiteSpace(this string s)
		{
			bool result = String.IsNullOrEmpty(s);
			if (!result)
				result = s.Trim().Length == 0;
			return result;
		}

		/// <summary>
		/// Returns true if all chars in the string are digits or dots
		/// </summary>
		public static bool IsSimpleNumber(this string s)
		{
			// Empty or all-space input returns true, and any number of dots passes, so "1.2.3"
			// counts.
			const UnicodeCategory digit = UnicodeCategory.DecimalDigitNumber;
			string ss = s.Trim();
			for (int i = 0; i < ss.Length; i++)
			{
				char ch = ss[i];
				UnicodeCategory cat = CharUnicodeInfo.GetUnicodeCategory(ch);
				if (cat != digit && ch != '.')
					return false;
			}
			return true;
		}

		public static string Format(this string s, params object[] args)
		{
			return String.Format(s, args);
		}

		public static string AddBraces(this string s)
		{
			return "{ " + s + " }";
		}

		public static string AddQuotes(this string s)
		{
			var sb = new StringBuilder(s);
			// Embedded quotes get a backslash: a"b becomes "a\"b".
			if (sb.ToString().Contains(@"""")) sb.Replace(@"""", @"\""");	// if quotes, escape them first
			return @"""" + sb + @"""";
		}

		public static string Repeat(this string s, int reps)
		{
			// reps must not be negative, because the capacity is computed before the check.
			var sb = new StringBuilder(reps * s.Length);
			if (reps > 0)
				for (int i = 0; i < reps; i++)
					sb.Append(s);
			return sb.ToString();
		}

		/// <summary>
		/// Returns the text before the first occurrence of 'stop' or the whole string if 'stop' is not found
		/// </summary>
		public static string TextBefore(this string s, string stop)
		{
			string result = String.Empty;
			// A null or empty stop returns an empty string, not the whole text.
			if (String.IsNullOrEmpty(stop))
				return result;
			int index = s.IndexOf(stop, StringComparison.Ordinal);
			// A match at position 0 gives an empty string.
			result = index >= 0 ? s.Substring(0, index) : s;
			return result;
		}

		/// <summary>
		/// Returns the text after the first occurrence of 'stop' or an empty string if 'stop' is not found
		/// </summary>
		public static string TextAfter(this string s, string stop)
		{
			string result = String.Empty;
			if (String.IsNullOrEmpty(stop))
				return result;
			int index = s.IndexOf(stop, StringComparison.Ordinal);
			// A match at position 0 gives the text following the stop.
			if (index >= 0)
				result = s.Substring(index + stop.Length);
			return result;
		}

		#endregion
	}
}
