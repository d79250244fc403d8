using FENLEVEL.VC.Common;

namespace cyveLix.Util
{
    /// <summary>
    /// The string extensions 037 calls that 007's NORVOTRO.Util.StringExtensions (Piece, Repeat,
    /// IsEmpty, DateToFMDate...) does not hold.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>The number the text holds, or defaultValue: "12" gives 12, "abc" gives 0.</summary>
        public static long ToLongDef(this string data, long defaultValue = 0)
        {
            long value;
            return long.TryParse(data, out value) ? value : defaultValue;
        }

        public static string MixedCase(this string text)
        {
            return Utility.MixedCase(text);
        }
    }
}
