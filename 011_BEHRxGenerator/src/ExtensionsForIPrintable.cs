/*
 * Extension checks that read named fields of a printable and test their text. Each check throws on
 * a null printable and returns false when the field is missing, so a caller can ask without
 * looking up the field first.
 */
using System;

namespace BEHRxGenerator
{
    internal static class ExtensionsForIPrintable
    {
        private const string NEEDS_REASON_ID = "NeedsReason";
        private const string NEEDS_REASON_TRUE = "True";
        private const string DEA_ID = "DEA";
        private const string DEA_TRUE_PREFIX = "2";
        private const char DEA_TRUE_35_START = '3';
        private const char DEA_TRUE_35_STOP = '6';

        /// <summary>
        /// The match is exact and case-sensitive, so "true" or "TRUE" give false.
        /// </summary>
        public static bool NeedsReason(this IPrintable printable)
        {
            if(printable == null) throw new ArgumentNullException("printable");

            var field = printable[NEEDS_REASON_ID];

            return field != null && 
                   field.Text == NEEDS_REASON_TRUE;
        }

        public static bool IsCii(this IPrintable printable)
        {
            if(printable == null) throw new ArgumentNullException("printable");

            // The DEA field holds a code whose first character decides the class. For example,
            // "2..." is CII and "4..." is not.
            var field = printable[DEA_ID];

            return field != null && field.Text.StartsWith(DEA_TRUE_PREFIX);
        }

        public static bool IsC35(this IPrintable printable)
        {
            if(printable == null) throw new ArgumentNullException("printable");

            var field = printable[DEA_ID];
            bool result = false;

            if (field != null)
            {
                // The stop character is excluded, so only '3', '4' and '5' match. For example,
                // "5A" gives true and "6A" gives false.
                for (char c = DEA_TRUE_35_START; c < DEA_TRUE_35_STOP; c++)
                {
                    if (field.Text.StartsWith("" + c))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
