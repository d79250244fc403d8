using System.Collections;
using System.Collections.Generic;
using FENLEVEL.VC.Common;

namespace EnumerableFixer
{
    public static class ExtensionsForEnumerable
    {
        /// <summary>The value under key, or dflt when the key is missing.</summary>
        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue dflt = default(TValue))
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : dflt;
        }

        /// <summary>The lines of a list reply in the host's comma text ("a","b c",d).</summary>
        public static IEnumerable<string> ParseMultilineToEnumerable(this string commaText)
        {
            var list = new ArrayList();
            Utility.CommaTextToList(commaText, list);
            foreach (string line in list) yield return line;
        }
    }

    /// <summary>Named values of a printable.</summary>
    public class NameValueCollection<TName, TValue> : Dictionary<TName, TValue>
    {
    }
}
