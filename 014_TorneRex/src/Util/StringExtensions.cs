/*
 * Replaces every caret in a string with a slash-backslash pair.
 */
namespace TorneRex.Util
{
    public static class StringExtensions
    {
		public static string UnCaret(this string s)
		{
			return s.Replace("^", @"/\");
		}
    }
}
