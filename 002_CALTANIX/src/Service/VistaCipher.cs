namespace CALTANIX.Service
{
    /// <summary>
    /// Decodes a code enciphered for the broker's protocol: the first and last characters name two
    /// rows of the cipher pad; each character between them is found in the row the last names and
    /// replaced by the character at that position in the row the first names. The pad's rows are
    /// not in this repository (Pad is empty): with no row for a marker the text is taken as sent in
    /// the clear.
    /// </summary>
    public static class VistaCipher
    {
        public static string[] Pad = new string[0];

        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length < 2)
                return text;
            int from = text[0] - 32, to = text[text.Length - 1] - 32;
            if (from < 1 || to < 1 || from > Pad.Length || to > Pad.Length)
                return text;
            var chars = text.Substring(1, text.Length - 2).ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                int at = Pad[to - 1].IndexOf(chars[i]);
                if (at >= 0) chars[i] = Pad[from - 1][at];
            }
            return new string(chars);
        }
    }
}
