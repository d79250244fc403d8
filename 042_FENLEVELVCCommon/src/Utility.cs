using System;
using System.Collections;
using System.Text;
using SELNONEX;
using CIA_VIM;
using CSS_Patient;
using CSS_User;
using System.Collections.Specialized;
using CSS_Site;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace FENLEVEL.VC.Common
{
    /// <summary>
    /// Most helpers report failures through HandleError and then return null, 0, false or "", so
    /// callers must check results rather than catch exceptions.
    /// </summary>
    public class Utility
    {
        #region Delimiters

        private const string MODULE_NAME = "Utility";

        public const string CR = "\r";
        public const string LF = "\n";
        public const string CRLF = CR + LF;
        public const string CRLF2 = CR + LF + CR + LF;
        /// <summary>
        /// The split set for TextToList.
        /// </summary>
        private static readonly char[] CRLF1 = new char[] { '\r', '\n' };
        public const string FormFeed = "\f";

        /// <summary>
        /// Same values as int.MinValue and int.MaxValue.
        /// </summary>
        public const int MININT = -2147483648;
        public const int MAXINT = 2147483647;

        #endregion Delimiters

        public Utility()
        {
        }

        ~Utility()
        {
        }

        public static bool Assigned(object var)
        {
            return var != null;
        }

        public static bool IsNull(object value)
        {
            return (value == null);
        }

        /// <summary>
        /// "1" and "0" are read back as true and false by StrToBoolDef.
        /// </summary>
        public static string BoolToStr(bool value)
        {
            if (value) return "1";
            return "0";
        }

        public static char CharAt(string str, int pos)
        {
            if (string.IsNullOrEmpty(str))
                return '\0';

            if (pos < 1 || pos > str.Length)
                return '\0';

            return str[pos - 1];
        }

        public static string CommandLineParam(string name)
        {
            return CommandLineParam(name, "");
        }

        public static string CommandLineParam(string name, string deflt)
        {
            int pos = 0;
            string tmpstr = "", tmpstr2 = "";
            string outValue = "";

            string[] sa = Environment.GetCommandLineArgs();

            // Index 0 is the program path, so the scan starts at 1.
            for (int i = 1; i <= (sa.Length - 1); i++)
            {
                tmpstr = sa[i];

                // The character after the first is also dropped when it is '-' or '/', so --name
                // and //name are read like -name.
                if (CharAt(tmpstr, 2) == '-' || CharAt(tmpstr, 2) == '/')
                    tmpstr = tmpstr.Remove(1, 1);

                //(1) turn the ':' char into '='.
                //(2) ensure that the '=' char is there by tacking
                //on an '=' to the right of the command line
                //string.
                tmpstr2 = MFunctions.Xlate(tmpstr, ":", "=") + "=";
                //(3) Locate the first '=' char.
                pos = tmpstr2.IndexOf("=");
                // The first character is always treated as the switch prefix. For /site:abc the
                // name is "site" and the value is abc.
                tmpstr2 = tmpstr.Substring(1, pos - 1);
                // Matching is by prefix, so a short name matches a longer option, and the first
                // matching argument wins.
                if (tmpstr2.StartsWith(name))
                {
                    //set the rval from the first matching param.
                    outValue = MFunctions.Xlate((pos < tmpstr.Length ? tmpstr.Substring(pos + 1) : ""), "\"", "");
                    break;
                }
            }

            // No match and an empty value both give deflt, so an option given with no value cannot
            // be told apart from a missing one.
            if (outValue.Length == 0)
                outValue = deflt;

            return outValue;
        }

        public static bool Confirm(string prompt)
        {
            return Confirm(prompt, "Confirm");
        }

        public static bool Confirm(string prompt, string caption)
        {
            // "? " is appended unless a '?' appears after the first character. The result is true
            // only for Yes.
            DialogResult result =
                MessageBox.Show((prompt.IndexOf("?") > 0 ? prompt : prompt + "? "), caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// lowVal should not exceed hiVal. EnforceRange(15, 1, 10) gives 10.
        /// </summary>
        public static int EnforceRange(int value, int lowVal, int hiVal)
        {
            if (value < lowVal)
                return lowVal;
            if (value > hiVal)
                return hiVal;
            return value;
        }

        private static string Mix(string text)
        {
            //// --- If no vowels found then assume user has intentionally mixed-case, e.g. AoDA
            if (MFunctions.Xlate(text, "AEIOUY", "") == text)
                return text;

            return text[0] + text.Substring(1, text.Length - 1).ToLower();
        }

        public static string MixedCase(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            if (text.Length == 0)
                return text;

            // Lowering first matters because ToTitleCase leaves all-capital words as they are.
            // "JOHN SMITH" becomes "John Smith". The result follows the current thread's culture.
            string temp = text.ToLower();

            Thread thisThread = Thread.CurrentThread;
            System.Globalization.CultureInfo ci = thisThread.CurrentCulture;
            System.Globalization.TextInfo ti = ci.TextInfo;

            return ti.ToTitleCase(temp);
        }

        /// <summary>
        /// Each element is replaced with the mixed-case string of its ToString(), so non-string
        /// elements become strings and a null element throws.
        /// </summary>
        public static void MixedCaseList(ArrayList list)
        {
            for (int i = 0; i < list.Count; i++)
                list[i] = list[i].ToString().Replace(list[i].ToString(), MixedCase(list[i].ToString()));
        }

        public static bool StrToBoolDef(string value, bool deflt)
        {
            if (string.IsNullOrEmpty(value))
                return deflt;

            if (value.Length > 0)
            {
                // Only the first character counts, so "Yes", "true" and "1x" are true, while
                // "maybe" gives deflt. This is the inverse of BoolToStr.
                switch (value[0])
                {
                    case 'Y':
                    case 'y':
                    case 'T':
                    case 't':
                    case '1':
                        return true;

                    case 'N':
                    case 'n':
                    case 'F':
                    case 'f':
                    case '0':
                        return false;

                    default: break;
                }
            }

            return deflt;
        }

        public static int StrToIntDef(string value, int deflt)
        {
            try
            {
                // Uses the current culture. Null, empty, non-numeric or out-of-range text such as
                // "2147483648" all give deflt.
                return int.Parse(value);
            }
            catch
            {
                return deflt;
            }
        }

        public static double StrToFloatDef(string value, double deflt)
        {
            try
            {
                return Convert.ToDouble(value);
            }
            catch
            {
                return deflt;
            }
        }

        public static Size TextSizeByFont(string text)
        {
            return TextSizeByFont(text, null);
        }

        public static Size TextSizeByFont(string text, Font font)
        {
            // TextRenderer measures in pixels with GDI. A null font means SystemFonts.DefaultFont.
            if (font == null) // --- Find the default font
                font = SystemFonts.DefaultFont;

            return TextRenderer.MeasureText(text, font);
        }

        public static void AppendText(ref string dest, string text)
        {
            string delim = CRLF;
            AppendText(ref dest, text, delim);
        }

        /// <summary>
        /// The delimiter goes only between items: "" plus "a" gives "a", then adding "b" gives
        /// "a\r\nb". dest must not be null.
        /// </summary>
        public static void AppendText(ref string dest, string text, string delim)
        {
            if (dest.Length == 0)
                dest = text;
            else
                dest = dest + delim + text;
        }

        public static string ListToText(ArrayList list)
        {
            string dest = "";
            string delim = "";
            // Items are joined with CRLF and no trailing delimiter. An empty list gives "", and
            // every element must be a string or the cast throws.
            foreach (string text in list)
            {
                if (delim.Length > 0) // Not first time
                    dest = dest + CRLF + text;
                else
                {
                    dest = text;
                    delim = CRLF;
                }
            }

            return dest;
        }

        public static int TextToList(string data, ref ArrayList list)
        {
            list.Clear();

            // CRLF is collapsed to CR first, so each pair gives one break rather than an empty
            // entry between CR and LF. "a\r\nb\nc" gives 3 items, a trailing CRLF adds an empty
            // last item, and "" gives one empty item.
            list.AddRange(data.Replace(CRLF, CR).Split(Utility.CRLF1));

            return list.Count;
        }

        /// <summary>
        /// Quotes switch quoting on and off and are not kept, a doubled quote inside quotes is a
        /// literal quote, and commas split only outside quotes. a,"b,c","d""e" gives a | b,c | d"e.
        /// Null data returns 0 without clearing the list.
        /// </summary>
        public static int CommaTextToList(string data, ArrayList list)
        {
            if (data == null) return 0;

            StringBuilder sb = new StringBuilder(data.Length);

            sb.Length = 0;
            list.Clear();

            bool inQual = false;
            bool lastChar = false;

            for (int i = 0; i < data.Length; i++)
            {
                //cache the char value right away.
                char c = data[i];
                lastChar = (i + 1) == data.Length;
                switch (c)
                {
                    case '\"':
                        if (!inQual)
                        {
                            //set the Qualification Flag and don't append a value.
                            inQual = true;
                        }
                        else if (!lastChar && data[i + 1] == c)
                        {
                            i += 1;
                            sb.Append(c);
                        }
                        else
                        {
                            inQual = false;
                        }

                        break;
                    case ',':
                        if (inQual)
                        {
                            sb.Append(c);
                        }
                        else
                        {
                            list.Add(sb.ToString());
                            sb.Length = 0;
                        }
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }

            // lastChar stays false for empty data, so "" yields no entries, while a trailing comma
            // yields a final empty entry: "a," gives "a" and "".
            if (lastChar)
                list.Add(sb.ToString());

            return list.Count;
        }

        public static void ShowBusy()
        {
            ShowBusy(true);
        }

        public static void ShowBusy(bool busy)
        {
            // ShowBusy(false) restores the default cursor.
            Cursor.Current = (busy ? Cursors.WaitCursor : Cursors.Default);
        }

        public static void MessageDlgEx(string msg, string title, MessageBoxIcon dlgType, int helpContext)
        {
            // An empty message shows nothing. Without a title, "Information Message" is used even
            // for error and warning icons.
            if (String.IsNullOrEmpty(msg))
            {
                return;
            }

            try
            {
                string dlgTitle = "Information Message";
                if (!String.IsNullOrEmpty(title)) dlgTitle = title;

                MessageBox.Show(msg, dlgTitle, MessageBoxButtons.OK, dlgType);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Every ShowError, ShowInfo and ShowWarning overload funnels into MessageDlgEx with an
        /// OK-only box.
        /// </summary>
        public static void ShowError(string msg, string caption)
        {
            ShowError(msg, caption, 0);
        }

        public static void ShowError(string msg, string caption, int helpContext)
        {
            Utility.MessageDlgEx(msg, caption, MessageBoxIcon.Error, helpContext);
        }

        public static void ShowError(string msg)
        {
            ShowError(msg, 0);
        }

        public static void ShowError(string msg, int helpContext)
        {
            ShowError(msg, "", helpContext);
        }

        public static void ShowInfo(string msg, string caption)
        {
            ShowInfo(msg, caption, 0);
        }

        public static void ShowInfo(string msg, string caption, int helpContext)
        {
            Utility.MessageDlgEx(msg, caption, MessageBoxIcon.Information, helpContext);
        }

        public static void ShowInfo(string msg)
        {
            ShowInfo(msg, 0);
        }

        public static void ShowInfo(string msg, int helpContext)
        {
            ShowInfo(msg, "", helpContext);
        }

        public static void ShowWarning(string msg, string caption)
        {
            ShowWarning(msg, caption, 0);
        }

        public static void ShowWarning(string msg, string caption, int helpContext)
        {
            Utility.MessageDlgEx(msg, caption, MessageBoxIcon.Warning, helpContext);
        }

        public static void ShowWarning(string msg)
        {
            ShowWarning(msg, 0);
        }

        public static void ShowWarning(string msg, int helpContext)
        {
            ShowWarning(msg, "", helpContext);
        }

        public static string StrDup(int count, string data)
        {
            // count must not be negative, since a negative capacity makes the constructor throw.
            // StrDup(3, "ab") gives "ababab", and 0 gives "".
            StringBuilder result = new StringBuilder(data.Length * count);

            for (int i = 0; i < count; i++)
                result.Append(data);

            return result.ToString();
        }

        public static byte[] StrToBytes(string data)
        {
            if (string.IsNullOrEmpty(data)) return new byte[] { };

            int count = data.Length;
            byte[] buf = new byte[count];

            for (int i = 0; i < count; i++)
                buf[i] = (byte)data[i];

            return buf;
        }

        public static string BytesToStr(byte[] data)
        {
            return BytesToStr(data, data.Length);
        }


        /// <summary>
        /// count must not exceed data.Length. Setting Length first fills the builder with '\0', and
        /// each slot is then overwritten.
        /// </summary>
        public static string BytesToStr(byte[] data, int count)
        {
            StringBuilder result = new StringBuilder();

            result.Length = count;
            for (int i = 0; i < count; i++)
                result[i] = (char)data[i];

            return result.ToString();
        }

        public static bool RunImage(string fileName)
        {
            return RunImage(fileName, 0);
        }
        public static bool RunImage(string fileName, int wait)
        {
            return RunImage(fileName, wait, "");
        }
        public static bool RunImage(string fileName, int wait, string workingDirectory)
        {
            return RunImage(fileName, wait, workingDirectory, ProcessWindowStyle.Normal);
        }
        public static bool RunImage(string fileName, int wait, string workingDirectory, ProcessWindowStyle windowStyle)
        {
            string arguments;

            // A leading quote marks a quoted program path, so a path containing spaces stays whole
            // and the arguments follow the closing quote. Otherwise the path ends at the first
            // space.
            if (fileName.StartsWith("\""))
            {
                arguments = MFunctions.Piece(fileName, "\"", 3, 9999);
                fileName = MFunctions.Piece(fileName, "\"", 2);
            }
            else
            {
                arguments = MFunctions.Piece(fileName, " ", 2, 9999);
                fileName = MFunctions.Piece(fileName, " ");
            }

            Process p = new Process();

            p.StartInfo.FileName = fileName;
            p.StartInfo.Arguments = arguments;
            p.StartInfo.WorkingDirectory = workingDirectory;
            p.StartInfo.WindowStyle = windowStyle;
            // Shell execute lets fileName be a document opened by its associated program. An empty
            // working directory means the current directory.
            p.StartInfo.UseShellExecute = true;

            bool result = p.Start();

            // wait is in milliseconds. With 0 the call returns right after starting. The result is
            // false if the process is still running when the wait ends, and also when Start
            // reports that no new process was started.
            if (result && wait > 0)
                result = p.WaitForExit(wait);

            return result;
        }

        /// <summary>
        /// Takes a delimited record and returns a collection of data fields.
        /// </summary>
        /// <param name="data">The data to parse.</param>
        /// <param name="fieldDelimiter">The delimiter pattern to look for when parsing the fields in the data.</param>
        /// <param name="recordDelimiter">The pattern which identifies the end of the record.</param>
        /// <param name="lastFieldCanBeBlank">If true, then a blank last field matching the delimiter will be placed into the returned collection.</param>
        /// <returns>A StringCollection type containing the broken out data records.</returns>
        public static StringCollection ParseData(string data, string fieldDelimiter, string recordDelimiter, bool lastFieldCanBeBlank)
        {
            // --- Variable to hold our return value
            StringCollection retVal = new StringCollection();

            try
            {
                // --- Validate our parameters
                if (string.IsNullOrEmpty(data))
                {
                    throw new Exception("Passed data record is empty");
                }

                if (string.IsNullOrEmpty(fieldDelimiter))
                {
                    throw new Exception("Passed field delimiter is empty");
                }

                int recDelimLen = recordDelimiter.Length;
                if (recDelimLen <= 0)
                {
                    throw new Exception("Record Delimiter is empty");
                }

                int delimLen = fieldDelimiter.Length;

                int pos;

                // When no record delimiter is present and lastFieldCanBeBlank is true, one is
                // appended and the search is repeated, so this loop runs at most twice; when
                // false, the data is left as is.
                while (true)
                {
                    pos = data.IndexOf(recordDelimiter);
                    if (pos >= 0)
                        break;
                    else
                    {
                        if (!lastFieldCanBeBlank)
                            break;

                        data = data + recordDelimiter;    // Add record delimiter to the record and try again.
                    }
                }

                pos = data.Length - 1;

                do
                {
                    if (string.IsNullOrEmpty(data))
                    {
                        break;  // Nothing more to do, ergo get out.
                    }

                    string field;

                    // A record that ends "a^b^" followed by the record delimiter yields "a", "b",
                    // "" when lastFieldCanBeBlank is true, and just "a", "b" when it is false.
                    if (data == recordDelimiter)
                    {
                        if (lastFieldCanBeBlank)
                        {
                            field = "";
                            retVal.Add(field); // Add empty string before leaving loop
                        }
                        break;
                    }

                    int endPos = data.IndexOf(fieldDelimiter);

                    // endPos above zero means a field precedes the delimiter; zero means the data
                    // starts with a delimiter, so "a^^b" with "^" yields "a", "", "b".
                    if (endPos > 0)
                    {
                        // --- We are on a regular field in the string.
                        field = data.Substring(0, endPos);
                        data = data.Substring(endPos + delimLen);
                    }
                    else
                    {
                        if (endPos == 0)  // Handle duplicate field delimiter
                        {
                            if (data != fieldDelimiter)
                            {
                                field = "";
                                data = data.Substring(delimLen);  // Remove the detected delimiter and continue.
                            }
                            else
                            {
                                // --- We are at the end so just return an empty field
                                if (lastFieldCanBeBlank)
                                {
                                    field = "";
                                    data = "";
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // --- We are scanning the end of the record
                            if (lastFieldCanBeBlank)
                            {
                                // Only the text before the first record delimiter becomes the last
                                // field; anything after it is dropped, because data is cleared.
                                pos = data.IndexOf(recordDelimiter);
                                if (pos < 0)
                                {
                                    pos = data.Length;
                                }

                                if (pos > 0) // Not an empty field.
                                {
                                    field = data.Substring(0, pos);
                                    data = "";
                                }
                                else
                                {
                                    field = "";
                                    data = "";
                                }
                            }
                            else
                            {
                                pos = data.IndexOf(recordDelimiter);

                                if (pos < 0)
                                {
                                    pos = data.Length;
                                }

                                if (pos > 0)
                                {
                                    field = data.Substring(0, pos);
                                    data = "";
                                }
                                else
                                {
                                    // --- Nothing left to process except lone record delimiter
                                    break;
                                }
                            }

                        }

                    }

                    // --- Add the "found" data field to the return value
                    retVal.Add(field);

                } while (data.Length > 0); // Loop until there is no data left.

                // --- All done so return the broken data to the caller.
                return retVal;
            }
            catch (Exception ex)
            {
                HandleError(Utility.MODULE_NAME, "ParseData", ex);
                return null;
            }
        }

        /// <summary>
        /// Pass in text that has CRLFs in it and this method will return a string collection object of the lines of text.
        /// </summary>
        /// <param name="text">String of text with CRLFs in it to be broken out by line</param>
        /// <returns>An instantiated string collection object or, null if an error occurred.</returns>
        public static StringCollection ParseTextLines(string text)
        {
            StringCollection retVal = new StringCollection();
            int delimiterLen = 2, endPos;

            // --- Place holder for each line of text broken out
            string line = null;

            try
            {
                // --- Clean up the passed data first.
                text = text.Trim();

                if (string.IsNullOrEmpty(text))
                {
                    throw new Exception("Passed text is null or empty");
                }

                do
                {
                    if (string.IsNullOrEmpty(text))
                    {
                        break;
                    }

                    // Only CRLF breaks lines, so a lone LF stays inside a line. "a\r\nb" gives "a"
                    // and "b".
                    endPos = text.IndexOf(Utility.CRLF);

                    if (endPos >= 0)
                    {
                        // --- We are on a regular field in the string.
                        line = text.Substring(0, endPos);
                        text = text.Substring(endPos + delimiterLen);
                    }
                    else
                    {
                        if (text.Length > 0)
                        {
                            // --- if we have a partial line left then use it.
                            line = text;
                            text = "";
                        }
                    }

                    // --- Add the "found" data field to the return value
                    retVal.Add(line);

                } while (text.Length > 0); // Loop until there is no data left.

                // --- All done so return the broken data to the caller.
                return retVal;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "ParseTextLines", ex);
                return null;
            }
        }

        /// <summary>
        /// Takes an ASCII string and returns the code representation in a byte array.
        /// </summary>
        /// <param name="inStr">String to process</param>
        /// <returns>A byte array representing the passed string.</returns>
        public static byte[] StringToASCIICode(string inStr)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();

            try
            {
                if (inStr == null)
                {
                    throw new Exception("Passed string is null");
                }

                if (inStr.Length == 0)
                {
                    throw new Exception("Passed string is empty");
                }

                // ASCIIEncoding replaces characters outside 0-127 with '?'. Null or empty input
                // shows an error dialog and returns null.
                byte[] ret_val = encoding.GetBytes(inStr);

                // --- Return our values
                return ret_val;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "StringToASCIICode", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the one-character string for a code. Out-of-range codes show an error dialog and
        /// return null.
        /// </summary>
        public static string ChrString(int asciiCode)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] chars = new byte[1];

            try
            {
                if (asciiCode < 0 || asciiCode > 129)
                {
                    throw new Exception("ASCII Code " + asciiCode.ToString() + " is out of range (0-128)");
                }

                chars[0] = Convert.ToByte(asciiCode);

                char[] final = encoding.GetChars(chars);

                string ret_val = final[0].ToString();   // Only interested in the first element in this scenario
                return ret_val;
            }

            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "ASCIICodeToString", ex);
                return null;
            }
        }

        public static bool IsNumeric(string number)
        {
            try
            {
                Convert.ToDecimal(number);
                // A null string counts as numeric because Convert.ToDecimal returns 0 for null.
                // The current culture's separators are accepted, so "1,234.5" passes in an English
                // culture, but exponents such as "1e5" do not.
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Any '.' is rejected before parsing. Text that is not an integer in the Int64 range shows
        /// an error dialog as well as returning false.
        /// </summary>
        public static bool IsWholeNumber(string number)
        {
            try
            {
                if (string.IsNullOrEmpty(number))
                    return false;

                int pos = number.IndexOf(".");
                if (pos >= 0)
                {
                    // -- Decimal point found, not a whole number
                    return false;
                }

                // -- Determine that number is a valid integer, an exception is thrown if it is not
                Convert.ToInt64(number);
                return true;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "IsWholeNumber", ex);
                return false;
            }
        }

        public static int GetRecordCount(string data, string countDelimiter)
        {
            int pos;
            try
            {
                if (string.IsNullOrEmpty(data))
                    return 0;

                // The count is the text before the first countDelimiter, so "3|a|b" with "|" gives
                // 3. A missing delimiter, or one at index 0, gives 0, and a non-numeric prefix
                // shows a dialog and gives 0.
                pos = data.IndexOf(countDelimiter, 0, StringComparison.Ordinal);

                if (pos <= 0)
                {
                    return 0;
                }

                int ret_val = Convert.ToInt32(data.Substring(0, pos));
                return ret_val;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "GetRecordCount", ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns the text after the first countDelimiter, so "3|a|b" gives "a|b". An empty
        /// delimiter returns data unchanged, and a missing delimiter or one at index 0 returns null
        /// without a dialog.
        /// </summary>
        public static string StripRecordCount(string data, string countDelimiter)
        {
            string retVal;

            try
            {
                if (string.IsNullOrEmpty(countDelimiter))
                    return data;

                int delimLen = countDelimiter.Length;

                int pos = data.IndexOf(countDelimiter);

                if (pos <= 0)
                {
                    return null;
                }

                retVal = data.Substring(pos + delimLen);
                return retVal;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "StripRecordCount", ex);
                return null;
            }

        }

        public static string StripEOFMarkers(string data)
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                    return data;

                // Everything from the first CRLF on is dropped: "abc\r\nxyz" gives "abc". Without
                // a CRLF, data is returned unchanged.
                int endPos = data.IndexOf(Utility.CRLF);

                if (endPos < 0)
                {
                    return data;
                }

                data = data.Substring(0, endPos);
                return data;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "StripEOFMarkers", ex);
                return null;
            }
        }

        public static StringCollection SplitRecords(string data, string recordDelimiter)
        {
            StringCollection retVal = new StringCollection();
            // Read before the try, so a null recordDelimiter throws to the caller instead of
            // showing a dialog.
            int recDelimLen = recordDelimiter.Length;

            try
            {
                string work = data;
                int pos = work.IndexOf(recordDelimiter);
                while (true)
                {
                    if (pos < 0)
                    {
                        retVal.Add(data);
                        return retVal;
                    }

                    string record = work.Substring(0, pos);
                    retVal.Add(record);

                    work = work.Substring(pos + recDelimLen);

                    pos = work.IndexOf(recordDelimiter);

                    // A trailing delimiter adds no empty last record, but consecutive delimiters
                    // do. "a;b;" gives a, b, and "a;;b" gives a, "", b. Data without the delimiter
                    // comes back as one record.
                    if (pos < 0)
                    {
                        if (work.Length > 0)
                            retVal.Add(work);
                        break;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "SplitRecords", ex);
                return null;
            }
        }

        /// <summary>
        /// Takes a string containing '\r', '\n', or the combination of both (CRLF) and returns a copy
        /// of the string without these control characters.
        /// </summary>
        /// <param name="hold">String variable to return with the control characters removed.</param>
        /// <returns>The string without the control characters.</returns>
        public static string TrimAllCrLf(string hold)
        {
            try
            {
                // --- CRLF must be first as '\r' & '\n' will nick off some of it.
                hold = hold.Replace(Utility.CRLF, "");
                hold = hold.Replace(Utility.CR, "");
                hold = hold.Replace(Utility.LF, "");

                return hold;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "FormatString", ex);
                return null;
            }
        }

        /// <summary>
        /// Given a string pass them wish to center, and the width of the print line, this method will
        /// return a string with the string passed centered in it.
        /// </summary>
        /// <param name="textToCenter">Text to be centered</param>
        /// <param name="lineWidth">Width of the print line</param>
        /// <returns>The string that was passed centered in the string and padded with spaces</returns>
        public static string CenterPrintLine(string textToCenter, int lineWidth)
        {
            try
            {
                if (textToCenter == null)
                {
                    textToCenter = "";
                }

                if (lineWidth <= 0)
                {
                    return textToCenter;
                }

                // Text as wide as or wider than the line is returned unchanged, never truncated.
                if (lineWidth <= textToCenter.Length)
                {
                    return textToCenter;
                }

                int paddingNeeded = lineWidth - textToCenter.Length;
                // An odd leftover goes to the right. "abc" in a width of 10 gives 7 spaces of
                // padding, split as 3 on the left and 4 on the right.
                int padLeft = paddingNeeded / 2;
                int padRight = paddingNeeded - padLeft;

                string pad1 = MFunctions.RepeatStr(" ", padLeft);
                string pad2 = MFunctions.RepeatStr(" ", padRight);

                return pad1 + textToCenter + pad2;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "CenterPrintLine", ex);
                return null;
            }
        }

        /// <summary>
        /// Given a variable and a designated width, the variable will be left justified in the returned string and the remainder will
        /// be padded with blanks.
        /// </summary>
        /// <param name="textToPad">Text to be left justifed and padded</param>
        /// <param name="width">The width of the returned string.</param>
        /// <returns>The variable which was passed left justifed padded with blanks if the variable is smaller than the width
        ///         specified.
        /// </returns>
        public static string PadStringRight(string textToPad, int width)
        {
            try
            {
                if (textToPad == null) textToPad = "";

                // Text at or beyond width is returned as is, never truncated. ("ab", 5) gives "ab
                // ".
                if (width <= 0 || textToPad.Length >= width )
                {
                    return textToPad;
                }

                int diff = width - textToPad.Length;

                for (int cnt = 1; cnt <= diff; cnt++)
                {
                    textToPad += " ";
                }

                return textToPad;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "PadStringRight", ex);
                return null;
            }
        }

        /// <summary>
        /// Given a variable and a designated width, the variable will be left justified in the returned string and the remainder will
        /// be padded with the character specified.
        /// </summary>
        /// <param name="textToPad">Text to be left justifed and padded</param>
        /// <param name="width">The width of the returned string.</param>
        /// <param name="pad">Character to use for padding</param>
        /// <returns>The variable which was passed left justifed padded with the indicated character if the variable is smaller than the width
        ///         specified.
        /// </returns>
        public static string PadStringRight(string textToPad, int width, string pad)
        {
            try
            {
                if (textToPad == null) textToPad = "";

                if (width <= 0 || textToPad.Length >= width)
                {
                    return textToPad;
                }

                // The pad must be exactly one non-whitespace character. It is checked only after
                // the width test, so a bad pad passes unnoticed when no padding is needed. For
                // spaces use the two-argument overload.
                if (string.IsNullOrEmpty(pad) || pad.Trim().Length <= 0)
                {
                    throw new Exception("Pad character is required");
                }

                if (pad.Length > 1)
                {
                    throw new Exception("Pad character can only be one character in length");
                }

                int diff = width - textToPad.Length;

                for (int cnt = 1; cnt <= diff; cnt++)
                {
                    textToPad += pad;
                }

                return textToPad;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "PadStringRight", ex);
                return null;
            }
        }

        /// <summary>
        /// Given a variable and a designated width, the variable will be right justified in the returned string and the remainder
        /// will be padded with blanks on it's left.
        /// </summary>
        /// <param name="textToPad">Text to be left justifed and padded</param>
        /// <param name="width">The width of the returned string.</param>
        /// <returns>The variable which was passed right justifed padded with blanks if the variable is smaller than the width
        ///         specified.
        /// </returns>
        public static string PadStringLeft(string textToPad, int width)
        {
            try
            {
                if (textToPad == null) textToPad = "";

                // Text at or beyond width is returned as is, never truncated. ("ab", 5) gives "
                // ab".
                if (width <= 0 || textToPad.Length >= width)
                {
                    return textToPad;
                }

                int diff = width - textToPad.Length;

                for (int cnt = 1; cnt <= diff; cnt++)
                {
                    textToPad = " " + textToPad;
                }

                return textToPad;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "PadStringLeft", ex);
                return null;
            }
        }

        /// <summary>
        /// Given a variable and a designated width, the variable will be right justified in the returned string and the remainder
        /// will be padded with blanks on it's left.
        /// </summary>
        /// <param name="textToPad">Text to be left justifed and padded</param>
        /// <param name="width">The width of the returned string.</param>
        /// <param name="pad">Character to use for padding</param>
        /// <returns>The variable which was passed right justifed padded with the indicated character if the variable is smaller than the width
        ///         specified.
        /// </returns>
        public static string PadStringLeft(string textToPad, int width, string pad)
        {
            try
            {
                if (textToPad == null) textToPad = "";

                if (width <= 0 || textToPad.Length >= width)
                {
                    return textToPad;
                }

                // Same rule as PadStringRight: exactly one non-whitespace character, checked only
                // when padding is actually needed. For example, ("7", 3, "0") gives "007".
                if (string.IsNullOrEmpty(pad) || pad.Trim().Length <= 0)
                {
                    throw new Exception("Pad character is required");
                }

                if (pad.Length > 1)
                {
                    throw new Exception("Pad character can only be one character in length");
                }
                int diff = width - textToPad.Length;

                for (int cnt = 1; cnt <= diff; cnt++)
                {
                    textToPad = pad + textToPad;
                }

                return textToPad;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "PadStringLeft", ex);
                return null;
            }
        }

        /// <summary>
        /// Given a text string and a length (usually the label width) the text passed will be broken into width sized chunks and returned
        /// as lines in a string collection object.
        /// </summary>
        /// <param name="textToFormat">TEXT to format.</param>
        /// <param name="lineWidth">Line length before wrapping</param>
        /// <returns>An instantied instance of the \string collection object containing the lines of text</returns>
        public static StringCollection FormatPrintTextToLines(string textToFormat, int lineWidth)
        {
            StringCollection retVal = new StringCollection();
            try
            {
                if (textToFormat == null) textToFormat = "";
                // Lines are cut at exactly lineWidth characters with no word breaking. A lineWidth
                // of zero or less returns the text as one line.
                if (lineWidth <= 0 || textToFormat.Length <= lineWidth)
                {
                    // Short Line, just add it to the collection and return
                    retVal.Add(textToFormat);
                    return retVal;
                }

                // --- Keep a working up to date copy of the info to process.
                string work = textToFormat;
                do
                {
                    // A CRLF is recognised only at the start of the work buffer, that is, right
                    // after a cut. A CRLF inside a chunk is copied into that line.
                    if (work.Length >= 2 && work.Substring(0, 2) == Utility.CRLF)
                    {
                        // --- Encountered a blank line so add a text empty
                        retVal.Add(" ");
                        work = work.Substring(2);
                    }
                    else if (work.Length >= lineWidth)
                    {
                        // --- Line meets or or exceeds our passed line length
                        // --- Going to cut the FIRST line of the current work buffer down TO the length we want
                        string halfWay = work.Substring(0, lineWidth);

                        // --- Remove the line we are about to add to the result collection from the work buffer
                        work = work.Length > lineWidth ? work.Substring(lineWidth) : "";

                        // --- Add the line to the result collection
                        retVal.Add(halfWay);
                    }
                    else
                    {
                        // --- Work string is shorter than our target length.
                        // --- Add the remainder of the work buffer to the result collection and exit.
                        string pad = work;
                        retVal.Add(pad);
                        work = "";
                    }

                } while (string.IsNullOrEmpty(work) == false); // Loop while we have a working data line

                // --- The work buffer has been processed, so return our result collection
                return retVal;
            }
            catch (Exception ex)
            {
                HandleError(MODULE_NAME, "FormatPrintTextToLines", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the code given a delimted code list and the code name
        /// </summary>
        /// <param name="delimitedCodeList">Delimited Code List</param>
        /// <param name="codeName">Name of the code in the list you want the value for</param>
        /// <returns>The code for the code in the code delimited code list or null if an error occurred or the code wasn't found.</returns>
        public static string GetCode(string delimitedCodeList, string codeName)
        {
            const string FLDDELIM = "^";

            string retVal = null;

            try
            {
                if (string.IsNullOrEmpty(delimitedCodeList) || string.IsNullOrEmpty(delimitedCodeList.Trim()))
                {
                    return null;
                }

                // ---  The code list is in piece 8, so get the list
                string codeList = MFunctions.Piece(delimitedCodeList, FLDDELIM, 8);

                // --- Pass off the code list to the parsing and breakup routine to break the string into our lines of code lists
                StringCollection colCodeLists = Utility.ParseData(codeList, ";", Utility.CRLF, false);
                for (int i = 0; i < colCodeLists.Count; i++)
                {
                    // --- Now break the code list line into a the code value and the code value name
                    StringCollection indivCodeList = Utility.ParseData(colCodeLists[i], ":", Utility.CRLF, false);
                    // The comparison is exact and case-sensitive, and the first match wins. A pair
                    // without ':' has no element [1], so it ends in an error dialog and null.
                    if (indivCodeList[1] == codeName)
                    {
                        // --- We have found our code given the code name
                        retVal = indivCodeList[0];
                        break;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "GetCodeCode", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the value (the name of a code) given a delimted code list and the values of the code
        /// </summary>
        /// <param name="delimitedCodeList">Delimited Code List</param>
        /// <param name="codeValue">Value of the code in the list you want the code name for</param>
        /// <returns>The code name for the code in the code delimited code list or null if an error occurred or the code wasn't found.</returns>
        public static string GetCodeValue(string delimitedCodeList, string codeValue)
        {
            const string FLDDELIM = "^";

            string retVal = null;

            try
            {
                if (string.IsNullOrEmpty(delimitedCodeList) || string.IsNullOrEmpty(delimitedCodeList.Trim()))
                {
                    return null;
                }

                // ---  The code list is in piece 8, so get the list
                string codeList = MFunctions.Piece(delimitedCodeList, FLDDELIM, 8);

                // --- Pass off the code list to the parsing and breakup routine to break the string into our lines of code lists
                StringCollection colCodeLists = Utility.ParseData(codeList, ";", Utility.CRLF, false);
                for (int i = 0; i < colCodeLists.Count; i++)
                {
                    // --- Now break the code list line into a the code value and the code value name
                    StringCollection indivCodeList = Utility.ParseData(colCodeLists[i], ":", Utility.CRLF, false);
                    // With "1:Yes;0:No", GetCodeValue(list, "1") gives "Yes". A null result means
                    // either not found or an error.
                    if (indivCodeList[0] == codeValue)
                    {
                        // --- We have found our code given the code value
                        retVal = indivCodeList[1];
                        break;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "GetCodeValue", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the list of display values (the name(s) of the code(s)) from a delimited code list
        /// </summary>
        /// <param name="delimitedCodeList">Delimited Code List</param>
        /// <returns>A list of the code names for the code in the code delimited code list or null if an error occurred or the code wasn't found.</returns>
        public static StringCollection GetCodeValueList(string delimitedCodeList)
        {
            const string FLDDELIM = "^";

            StringCollection retVal = new StringCollection();

            try
            {
                if (string.IsNullOrEmpty(delimitedCodeList) || string.IsNullOrEmpty(delimitedCodeList.Trim()))
                {
                    return null;
                }

                // ---  The code list is in piece 8, so get the list
                string codeList = MFunctions.Piece(delimitedCodeList, FLDDELIM, 8);

                // --- Pass off the code list to the parsing and breakup routine to break the string into our lines of code lists
                StringCollection colCodeLists = Utility.ParseData(codeList, ";", Utility.CRLF, false);
                for (int i = 0; i < colCodeLists.Count; i++)
                {
                    // --- Now break the code list line into a the code value and the code value name
                    StringCollection indivCodeList = Utility.ParseData(colCodeLists[i], ":", Utility.CRLF, false);
                    // With "1:Yes;0:No", the result is "Yes", "No", in list order.
                    retVal.Add(indivCodeList[1]);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "GetCodeValueList", ex);
                return null;
            }
        }



        public static string GetSite()
        {
            ICSS_Session session = null;
            ICSS_Site site = null;

            try
            {
                //--Create connection with CSS Security
                session = new CSS_ServerClass().Session;

                site = session.FindServiceByProgID("CSS_Site.Site") as ICSS_Site;

                // A handle of zero or less means no site is selected. Since errors also return
                // null, null covers both cases.
                if (site.Handle <= 0)
                {
                    //--The site wasn't set.. return null as the site
                    return null;
                }
                else
                {
                    //--The site was set so return the site's long name
                    return site.LongName;
                }
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "GetSite", ex);
                return null;
            }
            finally
            {
                // Both COM references obtained here are released here, whether or not the lookup
                // failed.
                if (session != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(session)) System.Runtime.InteropServices.Marshal.ReleaseComObject(session);
                }

                if (site != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(site)) System.Runtime.InteropServices.Marshal.ReleaseComObject(site);
                }
            }
        }

        /// <summary>
        /// Returns the electronic signature code of the current user context in CSS_Security
        /// </summary>
        /// <param name="xSession">Session object reference</param>
        /// <returns>The current user's signature code</returns>
        static string GetCurrentUserElectronicSignatureCode (ref ICSS_Session xSession)
        {
            string esigCode = "";
            ICSS_User xUser = null;
            try
            {
                if (xSession == null || xSession.SessionID <= 0)
                {
                    throw new Exception("Passed session object is invalid!");
                }

                xUser = xSession.FindServiceByProgID("CSS_User.User") as ICSS_User;

                // A handle of zero or less means no user is logged into security yet.
                if (xUser.Handle <= 0)
                {
                    // --- Request to find user context returned a bad record... so NOT logged into security yet.
                    throw new Exception("User context not set");
                }

                // --- We are set so get the user's e-sig code.
                esigCode = xUser.ESig;

                // --- Return him back to the caller.
                return esigCode;
            }
            catch (Exception ex)
            {
                HandleError(Utility.MODULE_NAME, "GetCurrentUserElectronicSignatureCode", ex);
                return "";
            }
            finally
            {
                if (xUser != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(xUser);
                }
            }
        }

        /// <summary>
        /// Takes in a StringCollection object of lines of text and a character to align and formats the string using spaces so that 
        /// the same character in each line is aligned in a column.
        /// </summary>
        /// <param name="charToAlign">Character which should be aligned</param>
        /// <param name="collLinesToAlign">String collection object which contains the collection of strings to be modified.</param>
        /// <param name="lineWidth">Line width of the lines</param>
        /// <returns>A string collection object containing the altered lines with the character properly aligned.</returns>
        public static StringCollection AlignChars(string charToAlign, StringCollection collLinesToAlign, int lineWidth)
        {
            StringCollection ret_val = new StringCollection();
            int maxPos = -1, i;

            try
            {
                if (string.IsNullOrEmpty(charToAlign) || charToAlign.Length <= 0)
                {
                    // The same collection instance is returned, not a copy.
                    return collLinesToAlign;   // -- Requested to align a NULL character, so just return what is being passed in.
                }

                if (charToAlign.Length > 1)
                {
                    throw new Exception("Character to align cannot exceed 1 character");
                }

                if (collLinesToAlign == null || collLinesToAlign.Count == 0)
                {
                    throw new Exception("No data passed");
                }

                // --- Get pos for each
                int[] pos = new int[collLinesToAlign.Count];
                string line;
                for (i = 0; i < collLinesToAlign.Count; i++)
                {
                    line = collLinesToAlign[i];
                    pos[i] = line.IndexOf(charToAlign, 0, StringComparison.Ordinal);

                    if (pos[i] > maxPos)
                    {
                        maxPos = pos[i];
                    }
                }

                // --- Add spaces as need be
                string padString;
                for (i = 0; i < collLinesToAlign.Count; i++)
                {
                    line = collLinesToAlign[i].Trim();
                    string newLine;

                    // Every line is shifted right so that its first charToAlign lands at the
                    // largest column found. With "a:1" and "abc:2" the colons sit at 1 and 3,
                    // giving "  a:1" and "abc:2". Lines without the character are left unshifted.
                    if (pos[i] >= maxPos)
                    {
                        newLine = line;
                    }
                    else
                    {
                        if (pos[i] < 0)
                        {
                            newLine = line;
                        }
                        else
                        {
                            int padNeeded = maxPos - pos[i];
                            padString = MFunctions.RepeatStr(" ", padNeeded);
                            newLine = padString + line;
                        }
                    }

                    ret_val.Add(newLine);
                }

                // Lines are then right-padded to lineWidth. Longer lines are never cut.
                for (i = 0; i < ret_val.Count; i++)
                {
                    if (ret_val[i].Length < lineWidth)
                    {
                        padString = MFunctions.RepeatStr(" ", lineWidth - ret_val[i].Length);
                        ret_val[i] = ret_val[i] + padString;
                    }
                }

                return ret_val;
            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "AlignLabels", ex);
                return null;
            }
        }

        /// <summary>
        /// Will write the contents of the passed collection to a file.
        /// </summary>
        /// <param name="collectionToOutput">Collection to write to an output file</param>
        /// <param name="strFileName">Fully qualified file name</param>
        /// <param name="blOverWriteExistingFile">If true and the indicated file exists then it will be deleted first</param>
        public static bool WriteStringCollectionToFile(StringCollection collectionToOutput, string strFileName, bool blOverWriteExistingFile)
        {
            try
            {
                if (collectionToOutput == null || collectionToOutput.Count <= 0)
                {
                    throw new Exception("Input collection is null or empty");
                }

                // An existing file is deleted only when overwriting is allowed; otherwise an error
                // dialog is shown and false returned. An empty collection is also refused.
                if (File.Exists(strFileName))
                {
                    if (blOverWriteExistingFile)
                    {
                        File.Delete(strFileName);
                    }
                    else
                    {
                        throw new Exception("File '" + strFileName + "' already exists and overwrite is disabled");
                    }
                }

                StreamWriter sw = new StreamWriter(strFileName, false);

                foreach (string x in collectionToOutput)
                {
                    // Each item is written as its own line, ending in the writer's newline.
                    sw.WriteLine(x);
                }

                sw.Close();
                return true;

            }
            catch (Exception ex)
            {
                Utility.HandleError(Utility.MODULE_NAME, "WriteStringCollectionToFile", ex);
                return false;
            }
        }

        /// <summary>
        /// Every caught failure in this class ends here, so each one blocks on a modal error box
        /// before the caller gets its null, 0, false or "".
        /// </summary>
        public static void HandleError(string strModuleName, string strProcedureName, Exception e1)
        {
            MessageBox.Show("Error in " + strModuleName + "." + strProcedureName + ": " + e1.Message, "Error Detected", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void HandleError(string strApplicationName, string strModuleName, string strProcedureName, Exception e1)
        {
            MessageBox.Show("Error in Application '" + strApplicationName + "': " + strModuleName + "." + strProcedureName + ": " + e1.Message, "Error Detected", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
