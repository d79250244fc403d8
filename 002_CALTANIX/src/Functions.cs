using System;
using System.Xml;

namespace CALTANIX
{
    public static class Functions
    {
        /// <summary>
        /// True when the text parses as an XML document.
        /// </summary>
        public static bool XmlIsValid(string xml)
        {
            try
            {
                new XmlDocument().LoadXml(xml);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the file name ends in "." + suffix, in any letter case.
        /// </summary>
        public static bool HasSuffix(string fileName, string suffix)
        {
            return fileName.EndsWith("." + suffix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// MFunctions.Piece as an extension of string.
        /// </summary>
        public static string Piece(this string value, string delim, int piece)
        {
            return FENLEVEL.VC.Common.MFunctions.Piece(value, delim, piece);
        }

        /// <summary>
        /// Keys.StringExtensions.IsNumber as an extension of string.
        /// </summary>
        public static bool IsNumber(this string value)
        {
            return Keys.StringExtensions.IsNumber(value);
        }
    }
}
