using System;
using System.Text;

namespace FENLEVEL.VC.Common
{
    /// <summary>
    /// M string functions ($PIECE, $LENGTH with a delimiter, $TRANSLATE) and the helpers that build
    /// M list parameters ("subscript" + \u0001 + value) for RPC calls.
    /// </summary>
    public class MFunctions
    {
        /// <summary>The M piece delimiter.</summary>
        public const string U = "^";

        /// <summary>Names and values of an M list parameter, one name for each value.</summary>
        public struct MumpsParameterArray_Structure
        {
            public string[] ParameterNames;
            public string[] ParameterValues;
        }

        public static string Piece(string value, string delim)
        {
            return Piece(value, delim, 1, 1);
        }

        public static string Piece(string value, string delim, int piece)
        {
            return Piece(value, delim, piece, piece);
        }

        /// <summary>Pieces first to last of value, joined by delim; "" when none are there.</summary>
        public static string Piece(string value, string delim, int first, int last)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(delim) || first > last || last < 1)
                return "";
            if (first < 1) first = 1;
            string[] pieces = value.Split(new[] { delim }, StringSplitOptions.None);
            if (first > pieces.Length)
                return "";
            int count = Math.Min(last, pieces.Length) - first + 1;
            return string.Join(delim, pieces, first - 1, count);
        }

        /// <summary>Number of pieces; "" has none.</summary>
        public static int PieceCount(string value, string delim)
        {
            if (string.IsNullOrEmpty(value))
                return 0;
            return value.Split(new[] { delim }, StringSplitOptions.None).Length;
        }

        /// <summary>
        /// Sets pieces first to last (last 0: first alone) of value to newValue, padding with
        /// delimiters when value has fewer pieces.
        /// </summary>
        public static void SetPiece(ref string value, string delim, string newValue, int first, int last)
        {
            if (last < first) last = first;
            string[] pieces = (value ?? "").Split(new[] { delim }, StringSplitOptions.None);
            int count = Math.Max(pieces.Length, last);
            var sb = new StringBuilder();
            for (int i = 1; i <= count; i++)
            {
                if (i > first && i <= last) continue;
                if (i > 1) sb.Append(delim);
                sb.Append(i == first ? newValue : (i <= pieces.Length ? pieces[i - 1] : ""));
            }
            value = sb.ToString();
        }

        /// <summary>$TRANSLATE: each character of from becomes the one at its place in to, or is dropped.</summary>
        public static string Xlate(string value, string from, string to)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            var sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                int i = from.IndexOf(c);
                if (i < 0)
                    sb.Append(c);
                else if (i < to.Length)
                    sb.Append(to[i]);
            }
            return sb.ToString();
        }

        public static string RepeatStr(string value, int count)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < count; i++)
                sb.Append(value);
            return sb.ToString();
        }

        /// <summary>An M subscript list: numbers as they are, strings quoted; e.g. "TEXT",1,0.</summary>
        public static string BuildSubscript(object[] subscripts)
        {
            var sb = new StringBuilder();
            foreach (object sub in subscripts)
            {
                if (sb.Length > 0) sb.Append(',');
                string s = Convert.ToString(sub);
                double d;
                if (double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    sb.Append(s);
                else
                    sb.Append('"').Append(s.Replace("\"", "\"\"")).Append('"');
            }
            return sb.ToString();
        }

        /// <summary>Each name and value as one list entry: subscript(name) \u0001 value.</summary>
        public static object[] FormatParameterArray(MumpsParameterArray_Structure parameters)
        {
            object[] result = new object[parameters.ParameterNames.Length];
            for (int i = 0; i < result.Length; i++)
                result[i] = BuildSubscript(new object[] { parameters.ParameterNames[i] }) + "\u0001" + parameters.ParameterValues[i];
            return result;
        }

        /// <summary>Lines as list entries under name: subscript(name,n,0) \u0001 line n.</summary>
        public static string[] FormatSubscriptedParameterArray(string name, string[] lines)
        {
            string[] result = new string[lines.Length];
            for (int i = 0; i < lines.Length; i++)
                result[i] = BuildSubscript(new object[] { name, i + 1, 0 }) + "\u0001" + lines[i];
            return result;
        }
    }
}
