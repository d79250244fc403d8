/*
 * Parses caret-delimited template field records into objects and keeps every one in a process-wide
 * cache. It also resolves embedded {FLD:...} tags in template text to the values held by dialog
 * controls, and builds disabled WinForms controls for each field type. GetTemplateField looks a
 * field up in the cache by ID or name; on a miss it loads the field's lines through TemplateRepo
 * and constructs it, which adds it to the cache. CreateDialogControls must receive its
 * TemplateDialogEntry before the font and indent helpers run, because they read that entry's font
 * and lists. ResolveTemplateFields asks each entry in the static UDlgEntries for a tag's control
 * text, splices it in, and can rewrap the result at 80 columns through WrappedText, WrapText and
 * BreakLine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls;

namespace NORVOTRO.Templates
{
    /// <summary>
    /// One template field definition: its type, display options and choice items, plus the static
    /// cache of all fields constructed so far.
    /// </summary>
    public class TemplateField
    {
        /// <summary>
        /// Cached font height and per-character width. CreateDialogControls resets both to -1 so
        /// that FontHeight and FontWidth read the current entry's font again.
        /// </summary>
        private int _fntH;
        private int _fntW;
        private TemplateFieldType _fldType;
        private List<string> _items;
        private bool _required;
        /// <summary>
        /// Dialog entry whose panel, font, control list and indent list the control-building
        /// methods use. It is set at the start of CreateDialogControls.
        /// </summary>
        private TemplateDialogEntry _entry;
        /// <summary>
        /// Upper bound passed to EnforceRange for the visible line count of a word-processing box.
        /// </summary>
        private const int MAX_TFWP_LINES = 20;
        /// <summary>
        /// Cap, in characters, on the width TextWidth returns.
        /// </summary>
        private const int MAX_TF_EDT_LEN = 70;
        /// <summary>
        /// Counter behind the negative IDs given to fields built without a positive IEN.
        /// </summary>
        private int UNewTemplateFieldIDCnt { get; set; }

        /// <summary>
        /// Dialog entries that ResolveTemplateFields asks, in order, for the text of a control ID.
        /// </summary>
        public static TemplateDialogEntries UDlgEntries { get; set; } = new TemplateDialogEntries();
        /// <summary>
        /// Bumped once per radio-button field built, so each field's buttons share one group index
        /// that differs from the group index of earlier radio fields.
        /// </summary>
        private static int URadioGroupIndex { get; set; }

        /// <summary>
        /// Date types drawn as a TvcDateCombo instead of a TvcDateBox. Their resolved text is also
        /// cut at the first colon.
        /// </summary>
        private static readonly TmplFldDateType[] DateComboTypes 
            = new[]{TmplFldDateType.DtCombo,TmplFldDateType.DtYear,TmplFldDateType.DtYearMonth};

        /// <summary>
        /// Maps the one-letter date code from header piece 16 to a date type, with a long and a
        /// short label.
        /// </summary>
        private readonly TemplateFldDateTypeCode[] _templateFieldDateCodes = new []
        {
            new TemplateFldDateTypeCode(TmplFldDateType.DtUnknown, "", "", ""),
            new TemplateFldDateTypeCode(TmplFldDateType.DtDate, "D", "Date", "Date"),
            new TemplateFldDateTypeCode(TmplFldDateType.DtDateTime, "T", "Date & Time", "Time"),
            new TemplateFldDateTypeCode(TmplFldDateType.DtDateReqTime, "R", "Date & Req Time", "R.Time"),
            new TemplateFldDateTypeCode(TmplFldDateType.DtCombo, "C", "Date Combo", "C.Date"),
            new TemplateFldDateTypeCode(TmplFldDateType.DtYear, "Y", "Year", "Year"),
            new TemplateFldDateTypeCode(TmplFldDateType.DtYearMonth, "M", "Year & Month", "Month")
        };

        /// <summary>
        /// Maps the one-letter type code from header piece 2 to a field type, with a long and a
        /// short label.
        /// </summary>
        private readonly DftTypeCode[] _templateFieldTypeCodes = new[]
        {
            new DftTypeCode(TemplateFieldType.DftUnknown, "", "", ""),
            new DftTypeCode(TemplateFieldType.DftEditBox, "E", "Edit Box", "Edit"),
            new DftTypeCode(TemplateFieldType.DftComboBox, "C", "Combo Box", "Combo"),
            new DftTypeCode(TemplateFieldType.DftButton, "B", "Button", "Button"),
            new DftTypeCode(TemplateFieldType.DftCheckBoxes, "X", "Check Boxes", "Check"),
            new DftTypeCode(TemplateFieldType.DftRadioButtons, "R", "Radio Buttons", "Radio"),
            new DftTypeCode(TemplateFieldType.DftDate, "D", "Date", "Date"),
            new DftTypeCode(TemplateFieldType.DftNumber, "N", "Number", "Num"),
            new DftTypeCode(TemplateFieldType.DftHyperlink, "H", "Hyperlink", "Link"),
            new DftTypeCode(TemplateFieldType.DftWP, "W", "Word Processing", "WP"),
            new DftTypeCode(TemplateFieldType.DftText, "T", "Display Text", "Text")
        };

        /// <summary>
        /// Types for which the Required getter always reports false.
        /// </summary>
        private readonly TemplateFieldType[] _noRequired = new[]
            {TemplateFieldType.DftHyperlink, TemplateFieldType.DftText};

        /// <summary>
        /// Types for which the separate-lines flag marks each generated box with StringData "NL".
        /// </summary>
        private readonly TemplateFieldType[] _sepLinesTypes = new[]
            {TemplateFieldType.DftCheckBoxes, TemplateFieldType.DftRadioButtons};

        /// <summary>
        /// Process-wide cache of every constructed field. The constructor adds each instance, and
        /// GetTemplateField searches here before loading. The code here only ever adds to it.
        /// </summary>
        private static List<TemplateField> FTmplFlds { get; set; } = new List<TemplateField>();
        /// <summary>
        /// Zero-based index of the default item: header piece 7 minus one. A missing or zero piece
        /// gives -1, so no item becomes the default.
        /// </summary>
        private int FDefaultIndex { get; set; }
        private TmplFldDateType FDateType { get; set; }
        /// <summary>
        /// Default text. The edit box shows it, the date controls convert it, the number control
        /// clamps it, and a hyperlink shows it in place of the URL.
        /// </summary>
        public string EditDefault { get; set; }
        private string FFldName { get; set; }

        /// <summary>
        /// Setting a different type applies that type's minimum settings. Assigning the current
        /// type again changes nothing.
        /// </summary>
        public TemplateFieldType FldType
        {
            get { return _fldType; }
            private set
            {
                if (_fldType != value)
                {
                    _fldType = value;

                    // An edit box needs at least one character and a text length no shorter than
                    // its max length; for example, FMaxLen 0 becomes 1 and FTextLen 0 then becomes
                    // 1.
                    if (value == TemplateFieldType.DftEditBox)
                    {
                        if (FMaxLen < 1)
                            FMaxLen = 1;

                        if (FTextLen < FMaxLen)
                            FTextLen = FMaxLen;
                    }
                    else if (value == TemplateFieldType.DftHyperlink)
                    {
                        if (URL == null)
                            URL = "http://";
                    }
                    else if (value == TemplateFieldType.DftComboBox)
                    {
                        // With no max length, a combo takes TextWidth, which is its longest item
                        // with tags stripped, capped at 70. With no items that gives -1, so the
                        // width falls back to 1.
                        if (FMaxLen < 1)
                        {
                            FMaxLen = TextWidth();
                            if (FMaxLen < 1)
                                FMaxLen = 1;
                        }
                    }
                    else if (value == TemplateFieldType.DftWP)
                    {
                        // A word-processing field defaults to 80 columns when unset, is never
                        // narrower than 5, and shows at least two lines.
                        if (FMaxLen == 0) FMaxLen = 80;

                        if (FMaxLen < 5) FMaxLen = 5;

                        if (FTextLen < 2) FTextLen = 2;
                    }
                    else if (value == TemplateFieldType.DftDate)
                    {
                        // A date field without a date type falls back to a plain date.
                        if (FDateType == TmplFldDateType.DtUnknown) FDateType = TmplFldDateType.DtDate;
                    }
                }
            }
        }

        private string FID { get; set; }
        private bool FInactive { get; set; }
        /// <summary>
        /// Created on first access, so Items is never null.
        /// </summary>
        public List<string> Items { get { return _items ?? (_items = new List<string>()); } }
        private int FIncrement { get; set; }
        private int FIndent { get; set; }
        private string FItemDefault { get; set; }
        private int FMaxLen { get; set; }
        private int FMaxVal { get; set; }
        private int FMinVal { get; set; }
        private string FNotes { get; set; }
        private int FPad { get; set; }
        /// <summary>
        /// The getter also clears the stored flag for hyperlink and display-text fields, so these
        /// never report as required, whatever the header said.
        /// </summary>
        public bool Required
        {
            get
            {
                _required = !InTemplateFieldType(_noRequired, FldType) && _required;
                return _required;
            }
            private set { _required = value; }
        }

        private bool FSepLines { get; set; }
        private int FTextLen { get; set; }

        public string URL { get; private set; }

        /// <summary>
        /// Builds a field from repository lines. data[0] holds the numeric IEN, data[1] the
        /// caret-separated header, and each later line a kind code and a value. Without a positive
        /// IEN and a header line, only the defaults below apply.
        /// </summary>
        private TemplateField(List<string> data)
        {
            FItemDefault = "";
            var ien = 0;
            if (data != null)
            {
                if (data.Count > 0)
                    ien = data[0].ToIntDef(0);
                if (ien > 0 && data.Count > 1)
                {
                    FID = ien + "";
                    FFldName = data[1].Piece("^", 1);
                    FldType = TemplateFieldCode2Field(data[1].Piece("^",2));
                    FInactive = (data[1].Piece("^", 3) == "1");
                    FMaxLen = (data[1].Piece("^",4).ToIntDef(0));
                    EditDefault = data[1].Piece("^", 5);
                    FDefaultIndex = (data[1].Piece("^",7).ToIntDef(0)-1);
                    var i = 0;
                    // Detail lines start at index 2. Piece 1 selects the kind and only piece 2 is
                    // kept, so any text after a second caret is dropped. Unknown kinds are
                    // ignored.
                    for (var n = 2; n < data.Count; n++)
                    {
                        var line = data[n];
                        string s1 = line.Piece("^", 1);
                        line = line.Piece("^", 2);
                        switch (s1)
                        {
                            case "D":
                                // Description lines accumulate into the notes, each followed by
                                // CRLF.
                                FNotes += line + "\r\n";
                                break;
                            case "U":
                                // A later U line replaces an earlier URL.
                                URL = line;
                                break;
                            case "I":
                                Items.Add(line);
                                // i counts the items seen so far; with header piece 7 set to 2,
                                // the second item becomes FItemDefault.
                                if (i == FDefaultIndex) FItemDefault = line;
                                i++;
                                break;
                        }
                    }

                    Required = (data[1].Piece("^", 8) == "1");   // REQUIRED,      Boolean
                    FSepLines = (data[1].Piece("^", 9) == "1");   // Sep Lines,     Boolean
                    FTextLen = (data[1].Piece("^", 10).ToIntDef(0));  // Text Length,   0)( 10)
                    FIndent = (data[1].Piece("^", 11).ToIntDef(0));  // Indent,        0)( 11)
                    FPad = (data[1].Piece("^", 12).ToIntDef(0));  // Pad,           0)( 12)
                    FMinVal = (data[1].Piece("^", 13).ToIntDef(0));  // Minimum Value, Integer( 13)
                    FMaxVal = (data[1].Piece("^", 14).ToIntDef(0));  // Maximum Value, Integer( 14)
                    FIncrement = (data[1].Piece("^", 15).ToIntDef(0));  // Increment,     Integer( 15)
                    FDateType = (TemplateDateCode2DateType(data[1].Piece("^",16)));  // Date Type,     set of( 16) = ($C(0)_
                }
            }
            // With no data or a zero IEN, this becomes a new field with a negative ID and a
            // placeholder name.
            if (ien == 0)
            {
                FID = ("-" + ++UNewTemplateFieldIDCnt);
                FFldName = ("NEW TEMPLATE FIELD");
            }
            // Every instance enters the static cache here, including ones built from empty data.
            FTmplFlds.Add(this);
        }

        /// <summary>
        /// Returns how many characters to take from pos so that a line of at most max characters
        /// ends on a word. It scans back from pos+max-1 to the nearest whitespace, then back over
        /// that whitespace run. For "hello world" with pos 0 and max 8, the scan stops at the space
        /// at index 5, steps back to 'o' at 4, and returns 5.
        /// </summary>
        private static int BreakLine(string text, int pos, int max)
        {
            // Find last whitespace in line
            var i = max - 1;
            while (i >= 0 && !char.IsWhiteSpace(text[pos + i]))
                i--;
            if (i < 0)
                return max; // No whitespace found; break at maximum length
            // Find start of whitespace
            while (i >= 0 && char.IsWhiteSpace(text[pos + i]))
                i--;
            // this is where line is to be broken
            return i + 1;
        }

        /// <summary>
        /// Width in characters used for sizing controls. It is the max length when one is set (edit
        /// boxes always use it); otherwise it is the longest item after StripEmbedded. The result
        /// is then capped at MAX_TF_EDT_LEN, and with no items and no max length it is -1.
        /// </summary>
        private int TextWidth()
        {
            int n;
            if (FldType == TemplateFieldType.DftEditBox)
                n = FMaxLen;
            else if (FMaxLen > 0)
                n = FMaxLen;
            else
            {
                n = -1;
                try
                {
                    foreach (string s in Items)
                    {
                        var s1 = StripEmbedded(s);
                        if (n < s1.Length)
                            n = s1.Length;
                    }
                }
                catch (Exception ex)
                {
                    // An error while measuring items is shown to the user, and n keeps the value
                    // it had reached.
                    MessageBox.Show("Template Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "TextWidth()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            if (n > MAX_TF_EDT_LEN)
                n = MAX_TF_EDT_LEN;
            return n;
        }

        /// <summary>
        /// Text of 80 characters or fewer is returned as is. Otherwise each string produced by
        /// ToList goes through WrappedText, with a CRLF placed before the first one.
        /// </summary>
        private static string WordWrapText(string txt)
        {
            if (txt.Length <= 80)
            {
                return txt;
            }
            var lstTxt = txt.ToList();
            txt = "";
            foreach (var s in lstTxt)
            {
                // The text is empty only before the first piece is added, so a single CRLF leads
                // the rebuilt text.
                if (txt == "")
                    txt += "\r\n";
                txt += WrappedText(s);
            }
            return txt;
        }

        /// <summary>
        /// Wraps one string at 80 columns without breaking inside {FLD:...} tags. Spaces between a
        /// tag's prefix and its closing brace are swapped for char 1, so WrapText sees no
        /// whitespace there, and Xlate turns them back into spaces after wrapping. Text moves from
        /// str2 to result piece by piece until no further tag with a closing brace is found.
        /// </summary>
        private static string WrappedText(string str)
        {
            int i;
            var str2 = str;
            var result = "";
            var k = 0;
            do
            {
                i = str2.IndexOf("{FLD:", StringComparison.InvariantCultureIgnoreCase);
                // A tag only counts when it is found after index 0 and followed by a brace.
                // Otherwise j is 0, and the scan ends at the next check.
                var j = i > 0 ? str2.Substring(i).IndexOf("}", StringComparison.InvariantCultureIgnoreCase) : 0;
                if (j > 0)
                {
                    // k is computed from where the next tag starts. When j exceeds k, the text
                    // before k-1 is copied unchanged instead of this tag being protected.
                    k = str2.Substring(i + "{FLD:".Length).IndexOf("{FLD:", StringComparison.InvariantCultureIgnoreCase);
                    if (k == 0)
                        k = str2.Length;
                    else
                        k = i + "{FLD:".Length + k - 1;
                }
                if (j <= 0)
                    i = -1;
                if (i > 0 && j > 0)
                {
                    if (j > k)
                    {
                        result += str2.Substring(0, k - 1);
                        str2 = str2.Remove(0, k - 1);
                    }
                    else
                    {
                        var text = new StringBuilder(str2);
                        // Only characters inside the tag body are changed; the rest of the copy
                        // keeps its text.
                        for (var l = i + "{FLD:".Length; l < i + j; l++)
                        {
                            if (str2[l] == ' ')
                                text[l] = (char)1;
                            else
                                text[l] = str2[l];
                        }
                        str2 = text.ToString();
                        // i now points just past the closing brace: a tag at 10 with brace offset
                        // 9 moves 20 characters to result.
                        i += j + 1;
                        result += str2.Substring(0, i);
                        str2 = str2.Remove(0, i);
                    }
                }
            }
            while (i >= 0);
            // Whatever follows the last handled tag is appended before the whole string is
            // wrapped.
            result += str2;
            result = WrapText(result);
            result = result.Xlate(((char)1).ToString(), " ");
            return result;
        }

        /// <summary>
        /// Splits the text at CRLF and breaks each segment longer than maxColumnSize at its last
        /// whitespace via BreakLine, or hard at the limit when a segment has none. Every output
        /// line ends in CRLF, and whitespace at the start of a continuation line is skipped. A
        /// 100-character word with the default of 80 gives lines of 80 and 20 characters. A
        /// maxColumnSize below 1 returns the input unchanged.
        /// </summary>
        private static string WrapText(string line, int maxColumnSize = 80)
        {
            int position;
            int next;
            var text = new StringBuilder();
            if (maxColumnSize < 1)
            {
                return line;
            }
            for (position = 0; position < line.Length; position = next)
            {
                var num = line.IndexOf("\r\n", position, StringComparison.InvariantCultureIgnoreCase);
                if (num == -1)
                {
                    // A last segment without a CRLF runs to the end of the text.
                    next = num = line.Length;
                }
                else
                {
                    next = num + "\r\n".Length;
                }
                if (num > position)
                {
                    do
                    {
                        var num2 = num - position;
                        if (num2 > maxColumnSize)
                            num2 = BreakLine(line, position, maxColumnSize);
                        text.Append(line, position, num2);
                        text.Append("\r\n");
                        position += num2;
                        while (position < num && char.IsWhiteSpace(line[position]))
                            position++;
                    }
                    while (num > position);
                }
                else
                {
                    // An empty segment, from consecutive CRLFs, stays a blank line.
                    text.Append("\r\n");
                }
            }
            // Empty input still yields one CRLF.
            if (line.Length == 0)
            {
                text.Append("\r\n");
            }
            return text.ToString();
        }

        /// <summary>
        /// Replaces each {FLD:`NNNNNname} tag with the text a dialog entry returns for control ID
        /// NNNNN, and removes tags that have no backtick ID. s mirrors result position for
        /// position: each value inserted into result is matched by the same count of 'x' in s. That
        /// keeps indexes found in s valid for result, and stops inserted text from being rescanned
        /// for tags.
        /// </summary>
        public static string ResolveTemplateFields(string text, bool autoWrap, bool @hidden = false, bool includeEmbedded = false)
        {            
            var result = text;
            string value;
            var s = text;
            char[] charactersToBeTrimmed;
            int num;
            do
            {
                num = s.IndexOf("{FLD:", StringComparison.InvariantCultureIgnoreCase);
                if (num >= 0)
                {
                    int n;
                    var num2 = 0;
                    // A backtick right after the prefix introduces a five-digit control ID. The
                    // backtick and digits are removed from both strings, and a non-numeric ID
                    // reads as 0.
                    if (s.Substring(num + "{FLD:".Length, 1) == "`")
                    {
                        num2 = s.Substring(num + "{FLD:".Length + 1, 5).ToIntDef(0);
                        s = s.Remove(num + "{FLD:".Length, 6);
                        result = result.Remove(num + "{FLD:".Length, 6);
                    }
                    var num3 = s.Substring(num + "{FLD:".Length).IndexOf("}", StringComparison.InvariantCultureIgnoreCase);
                    var tfName = "";
                    // Trace for "A{FLD:`00012NAME}B": num is 1, num2 is 12 and s becomes
                    // "A{FLD:NAME}B". The brace offset 4 gives n = 4 and tfName "NAME". Removing
                    // 10 characters leaves "AB", and the value goes in at index 1.
                    if (num3 > 0)
                    {
                        num3 = num3 + num + "{FLD:".Length - 1;
                        n = num3 - num - "{FLD:".Length + 1;
                        tfName = s.Substring(num + "{FLD:".Length, n);
                        s = s.Remove(num, n + "{FLD:".Length + 1);
                        result = result.Remove(num, n + "{FLD:".Length + 1);
                    }
                    else
                    {
                        // Without a closing brace, or with an empty name, only the prefix is
                        // dropped.
                        s = s.Remove(num, "{FLD:".Length);
                        result = result.Remove(num, "{FLD:".Length);
                    }

                    // Tags without a control ID are removed and get no value.
                    if (num2 > 0)
                    {
                        var flag = false;
                        // Entries are asked in order until one sets flag. Each non-empty text
                        // returned along the way is inserted at num, after any text inserted
                        // earlier.
                        foreach (var dialogEntry in UDlgEntries)
                        {
                            if (dialogEntry != null)
                            {
                                // The field name is passed on only when includeEmbedded is set.
                                value = dialogEntry.GetControlText(num2, false, ref flag, autoWrap, includeEmbedded?tfName:"");
                                // This lookup may load the field through TemplateRepo and add it
                                // to the cache. Date combo fields keep only the text before the
                                // first colon.
                                var field = GetTemplateField(tfName, false);
                                if(field != null && InDateComboTypes(field.FDateType))
                                    value = value.Piece(":", 1);

                                if (value != "")
                                {
                                    s = s.Insert(num, new string('x', value.Length));
                                    result = result.Insert(num, value);
                                    num += value.Length;
                                }
                            }
                            if (flag)
                                break;
                        }
                        // With hidden set, a named tag that no entry claimed is written back as a
                        // plain {FLD:name} tag, without its ID.
                        if (@hidden && flag == false && tfName != "")
                        {
                            value = "{FLD:" + tfName + "}";
                            if (value != "")
                            {
                                s = s.Insert(num, new string('x', value.Length));
                                result = result.Insert(num, value);
                                num += value.Length;
                            }
                        }
                    }
                }
            } while (num >= 0);
            // The text is wrapped here only when autoWrap is false; the entries receive autoWrap
            // themselves.
            if (!autoWrap)
                result = WordWrapText(result);
            // Leading CR and LF are trimmed, including the CRLF that WordWrapText puts first.
            charactersToBeTrimmed = new[] { '\r', '\n' };
            result = result.TrimStart(charactersToBeTrimmed);
            return result;
        }

        /// <summary>
        /// Finds a field by IEN when byIEN is set, otherwise by name, first in the cache and then
        /// through TemplateRepo. A field is built only when the repository returns at least two
        /// lines, the IEN and the header; otherwise the result is null. The new field caches itself
        /// in its constructor, so the next lookup skips the repository.
        /// </summary>
        public static TemplateField GetTemplateField(string fld, bool byIEN)
        {
            var tf = FTmplFlds.FirstOrDefault(tmplFld => byIEN && tmplFld.FID == fld || !byIEN && tmplFld.FFldName == fld);
            if (tf == null)
            {
                var l = byIEN ? TemplateRepo.LoadTemplateFieldByIEN(fld) : TemplateRepo.LoadTemplateField(fld);
                if (l.Count > 1)
                    tf = new TemplateField(l);
            }
            return tf;
        }

        /// <summary>
        /// An unknown code yields the enum's default value from FirstOrDefault.
        /// </summary>
        private TemplateFieldType TemplateFieldCode2Field(string code)
        {
            return _templateFieldTypeCodes.Where(typeCode => code == typeCode.Code).Select(typeCode => typeCode.Type).FirstOrDefault();
        }

        /// <summary>
        /// An unknown code yields the enum's default value from FirstOrDefault.
        /// </summary>
        private TmplFldDateType TemplateDateCode2DateType(string code)
        {
            return _templateFieldDateCodes.Where(typeCode => code == typeCode.Code).Select(typeCode => typeCode.Type).FirstOrDefault();
        }

        /// <summary>
        /// Removes every {FLD:...} tag with a non-empty name and keeps the text around it; null
        /// gives an empty string. x is the offset where the next search starts. For
        /// "a{FLD:X}b{FLD:Y}c", the passes remove seven characters at index 1 and then at index 2,
        /// leaving "abc". A tag with no brace, or an empty {FLD:}, ends the stripping at that
        /// point.
        /// </summary>
        public static string StripEmbedded(string value)
        {
            if (value == null) return "";
            var result = value;
            var i = result.IndexOf("{FLD:", StringComparison.InvariantCultureIgnoreCase);
            var x = 0;
            while (i >= 0)
            {
                var j = result.Substring(x + i + "{FLD:".Length).IndexOf("}", StringComparison.InvariantCultureIgnoreCase);
                if (j > 0)
                {
                    result = result.Remove(i + x, "{FLD:".Length + j + "}".Length);
                    x = x + i;
                    i = result.Substring(x).IndexOf("{FLD:", StringComparison.InvariantCultureIgnoreCase);
                }
                else
                    i = -1;
            }
            return result;
        }

        private static bool InTemplateFieldType(IEnumerable<TemplateFieldType> types, TemplateFieldType value)
        {
            return types.Any(tt => tt == value);
        }

        private static bool InDateComboTypes(TmplFldDateType value)
        {
            return DateComboTypes.Any(tt => tt == value);
        }

        private TemplateDialogEntry Entry { get { return _entry; } }

        /// <summary>
        /// Uses the font's point size, truncated, as the per-character width that callers multiply
        /// by character counts, and caches it. Entry must be set before this is called.
        /// </summary>
        private int FontWidth()
        {
            if (_fntW < 0)
                _fntW = (int)Entry.FFont.SizeInPoints;
            return _fntW;
        }

        /// <summary>
        /// Caches the entry font's line height in pixels.
        /// </summary>
        private int FontHeight()
        {
            if (_fntH < 0)
                _fntH = Entry.FFont.Height;
            return _fntH;
        }

        /// <summary>
        /// Adds one indent record for the control when the field has an indent or a pad, and never
        /// a second record for the same control. Num holds the indent in pixels and the pad,
        /// separated by a caret: indent 4 at width 9 with pad 2 gives "36^2".
        /// </summary>
        private void UpdateIndents(Control control)
        {
            if (FIndent > 0 || FPad > 0)
            {
                var cls = Entry.FIndents.FirstOrDefault(ct => ct.Control == control);
                if (cls == null)
                {
                    var cls2 = new TemplateDialogEntry.IndentClass
                    {
                        Control = control,
                        Num = (FIndent * FontWidth()) + "^" + FPad
                    };
                    Entry.FIndents.Add(cls2);
                }
            }
        }

        /// <summary>
        /// Builds the control or controls for this field on the entry's panel, each disabled and
        /// tagged with ctrlID. They are inserted into entry.FControls right after index, and index
        /// advances past each one so the caller's next insert follows them. Inactive fields and
        /// unknown types add nothing.
        /// </summary>
        public void CreateDialogControls(TemplateDialogEntry entry, ref int index, int ctrlID)
        {
            _entry = entry;
            if (FInactive == false && (FldType != TemplateFieldType.DftUnknown))
            {
                Control control = null;
                // Reset so FontWidth and FontHeight read this entry's font rather than a previous
                // one.
                _fntW = -1;
                _fntH = -1;
                switch (FldType)
                {
                        #region DftEditBox

                    case TemplateFieldType.DftEditBox:
                        {
                            // Width is characters times point size: a 9-point font and 30
                            // characters give 270 pixels.
                            var textBox = new TextBox
                            {
                                Parent = Entry.FPanel,
                                BorderStyle = BorderStyle.FixedSingle,
                                Width = FontWidth() * TextWidth()
                            };
                            // The text length, when set, overrides the max length as the character
                            // limit.
                            textBox.MaxLength = FTextLen > 0 ? FTextLen : FMaxLen;
                            textBox.Text = EditDefault;
                            textBox.Enabled = false;
                            textBox.Tag = ctrlID;
                            textBox.TextChanged += Entry.DoChange;
                            control = textBox;
                        }
                        break;
                        #endregion

                        #region DftComboBox

                    case TemplateFieldType.DftComboBox:
                        {
                            var tvcComboBox = new TvcComboBox { Parent = Entry.FPanel, TemplateField = true };
                            if (FTextLen > 0)
                                tvcComboBox.MaxLength = FTextLen;

                            // The items and the default go through StripEmbedded, so embedded tags
                            // do not show in the list.
                            foreach (var t3 in Items)
                                tvcComboBox.Items.Add(StripEmbedded(t3));

                            tvcComboBox.SelectedText = StripEmbedded(FItemDefault);

                            tvcComboBox.Tag = ctrlID;
                            tvcComboBox.Enabled = false;
                            tvcComboBox.Click += Entry.DoChange;
                            // With more than 12 items, the list shows 12 rows and the box widens
                            // by 20 for the scroll bar. Otherwise it shows one row per item, and
                            // at least one row.
                            if (tvcComboBox.Items.Count > 12)
                            {
                                tvcComboBox.Width = (FontWidth() * TextWidth()) + 20; // account for the scrollbar
                                tvcComboBox.MaxDropDownItems = 12;
                            }
                            else
                            {
                                tvcComboBox.Width = (FontWidth() * TextWidth());
                                tvcComboBox.MaxDropDownItems = Math.Max(tvcComboBox.Items.Count, 1);
                            }
                            control = tvcComboBox;
                        }
                        break;
                        #endregion

                        #region DftButton

                    case TemplateFieldType.DftButton:
                        {
                            var templateFieldButton = new TemplateFieldButton
                            {
                                Parent = Entry.FPanel,
                                Text = (StripEmbedded(FItemDefault)),
                                Height = FontHeight() + 8,
                                Width = FontWidth() * TextWidth() * 2,
                                Tag = ctrlID,
                                Enabled = false,
                                OnChange = Entry.DoChange
                            };
                            foreach (var t4 in Items)
                            {
                                templateFieldButton.Items.Add(StripEmbedded(t4));
                            }
                            // The text set from the stripped default is then replaced by the first
                            // item as stored, tags included.
                            templateFieldButton.Text = Items[0];
                            control = templateFieldButton;
                        }
                        break;
                        #endregion

                        #region DftCheckBoxes|DftRadioButtons

                    // Each item becomes its own TvcCheckBox, inserted straight into FControls
                    // here. control stays null, so the shared insert at the end is skipped for
                    // these types.
                    case TemplateFieldType.DftCheckBoxes:
                    case TemplateFieldType.DftRadioButtons:
                        if (FldType == TemplateFieldType.DftRadioButtons)
                        {
                            // All buttons of this radio field get the new group index.
                            URadioGroupIndex++;
                        }
                        var lst0 = new List<string>();
                        try
                        {
                            lst0.AddRange(Items.Select(StripEmbedded));
                            var l0 = lst0.Count;
                                for (var k0 = 0; k0 < l0; k0++)
                                {
                                    var checkBox = new TvcCheckBox();
                                    checkBox.Parent = Entry.FPanel;
                                    checkBox.Text = lst0[k0];
                                    checkBox.TextAlign = ContentAlignment.MiddleRight;
                                    checkBox.ThreeState = false;
                                    checkBox.Enabled = false;
                                    checkBox.CheckState = CheckState.Unchecked;
                                    checkBox.Font = Entry.FFont;
                                    var checkBox0 = checkBox;
                                    // The width allows three characters beyond the label: a
                                    // 5-letter label at width 9 gives 72.
                                    checkBox0.Width = (FontWidth() * (checkBox0.Text.Length + 3));
                                    if (FldType == TemplateFieldType.DftRadioButtons)
                                    {
                                        checkBox0.GroupIndex = URadioGroupIndex;
                                        checkBox0.RadioStyle = true;
                                    }
                                    // The box whose stripped label equals the stripped default
                                    // starts checked.
                                    if (lst0[k0] == StripEmbedded(FItemDefault))
                                        checkBox0.Checked = true;
                                    checkBox0.Tag = ctrlID;
                                    if (FSepLines && InTemplateFieldType(_sepLinesTypes, FldType))
                                        checkBox0.StringData = "NL";
                                    checkBox0.Click += Entry.DoChange;
                                    // index moves first, so the boxes land in item order after the
                                    // caller's position.
                                    index++;
                                    var newLayout = new TemplateDialogEntry.ControlsClass("", checkBox0);
                                    try
                                    {
                                        Entry.FControls.Insert(index, newLayout);
                                    }
                                    catch (Exception ex)
                                    {
                                        Utility.ShowError("CreateDialogControls: CB RB " + ex.Message);
                                    }
                                    // Only the first box gets the field's indent, unless each box
                                    // sits on its own line.
                                    if (k0 == 0 || FSepLines)
                                        UpdateIndents(checkBox0);
                                }
                        }
                        catch (Exception ex)
                        {
                            // Any error while building the boxes is shown to the user, and the
                            // boxes already inserted stay.
                            MessageBox.Show("Template Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "CreateDialogControls()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;
                        #endregion

                        #region DftDate

                    case TemplateFieldType.DftDate:
                        // An empty default gives 0; otherwise the default string is converted with
                        // FMDateStrToFMDate.
                        var fmdt = EditDefault == "" ? 0 : EditDefault.FMDateStrToFMDate();
                        if (InDateComboTypes(FDateType))
                        {
                            // DtCombo shows the day and the button, DtYearMonth shows year and
                            // month, and DtYear shows the year only.
                            var tvcDateCombo = new TvcDateCombo
                            {
                                Parent = Entry.FPanel,
                                Tag = ctrlID,
                                IncludeBtn = (FDateType == TmplFldDateType.DtCombo),
                                IncludeDay = (FDateType == TmplFldDateType.DtCombo),
                                IncludeMonth = (FDateType != TmplFldDateType.DtYear),
                                FMDate = fmdt,
                                Enabled = false,
                                TemplateField = true,
                                BorderStyle = BorderStyle.None
                            };
                            tvcDateCombo.TextChanged += Entry.DoChange;
                            control = tvcDateCombo;
                        }
                        else
                        {
                            var tvcDateBox = new TvcDateBox
                            {
                                Parent = Entry.FPanel,
                                Tag = ctrlID,
                                DateOnly = FDateType == TmplFldDateType.DtDate,
                                RequireTime = FDateType == TmplFldDateType.DtDateReqTime,
                                TemplateField = true,
                                Enabled = false,
                                FMDateTime = fmdt
                            };
                            // DtDate gives a date-only box 12 characters wide; the other types get
                            // 17 characters, and DtDateReqTime requires a time.
                            tvcDateBox.Width = (FontWidth() * ((FDateType == TmplFldDateType.DtDate) ? 12 : 17));
                            tvcDateBox.BorderStyle = BorderStyle.FixedSingle;
                            tvcDateBox.TextChanged += Entry.DoChange;
                            control = tvcDateBox;
                        }
                        break;
                        #endregion

                        #region DftNumber

                    case TemplateFieldType.DftNumber:
                        {
                            // The spinner sits in a panel, and the panel, not the spinner, carries
                            // the tag, the disabled state and the place in FControls.
                            var panel = new Panel { Parent = Entry.FPanel, Enabled = false, Tag = ctrlID };
                            // Increment is at least 1, and the default is clamped into the range:
                            // min 1, max 10 and default "25" give 10, while a non-numeric default
                            // gives 0 and then 1.
                            var numericUpDown = new NumericUpDown
                            {
                                Parent = panel,
                                Minimum = FMinVal,
                                Maximum = FMaxVal,
                                Increment = Math.Max(FIncrement, 1),
                                ThousandsSeparator = false,
                                TextAlign = HorizontalAlignment.Right,
                                BorderStyle = BorderStyle.FixedSingle,
                                Width = FontWidth() * 10,
                                 Value = Math.Min(Math.Max(EditDefault.ToIntDef(0), FMinVal), FMaxVal)
                            };
                            var numericUpDown2 = numericUpDown;
                            numericUpDown2.TextChanged += Entry.UpDownChange;
                            // The panel is 10 pixels taller than the spinner and just as wide.
                            panel.Height = numericUpDown2.Height + 10;
                            panel.Width = numericUpDown2.Width;
                            control = panel;
                        }
                        break;
                        #endregion

                        #region FldType == TemplateFieldType.DftHyperlink || TemplateFieldType.DftText
                    case TemplateFieldType.DftHyperlink:
                    case TemplateFieldType.DftText:
                        // Hyperlinks use a WebLabel and display text a plain FieldLabel. Exclude
                        // follows the separate-lines flag.
                        var lbl = FldType == TemplateFieldType.DftHyperlink
                            ? (FieldLabel)new WebLabel()
                            : new FieldLabel();
                        lbl.Parent = Entry.FPanel;
                        lbl.AutoSize = true;
                        lbl.Exclude = FSepLines;
                        lbl.Enabled = false;
                        if (FldType == TemplateFieldType.DftHyperlink)
                            lbl.Text = EditDefault != "" ? StripEmbedded(EditDefault) : URL;
                        else
                        {
                            // Display text joins the stripped items with CRLF. Trim then drops the
                            // final CRLF and any whitespace at either end.
                            var s9 = "";
                            foreach (var t in Items)
                                s9 += StripEmbedded(t) + "\r\n";
                            if (s9.EndsWith("\r\n"))
                                s9 = s9.Trim();
                            lbl.Text = s9;
                        }
                        var webLabel = lbl as WebLabel;
                        // Init runs, with the URL, only for hyperlink labels.
                        webLabel?.Init(URL);
                        lbl.Tag = ctrlID;
                        control = lbl;
                        break;
                        #endregion

                        #region DftWP===========================================

                    case TemplateFieldType.DftWP:
                        // The width is at least five characters. The line count passes through
                        // EnforceRange with 2 and MAX_TFWP_LINES before being scaled by line
                        // height, plus 10. The items fill the lines.
                        var richTextBox = new RichTextBox
                        {
                            Parent = Entry.FPanel,
                            Tag = ctrlID,
                            Width = FontWidth()*Math.Max(FMaxLen, 5),
                            Height = FontHeight()*FTextLen.EnforceRange(2, MAX_TFWP_LINES) + 10,
                            BorderStyle = BorderStyle.FixedSingle,
                            ScrollBars = RichTextBoxScrollBars.ForcedVertical,
                            Enabled = false,
                            Lines = Items.ToArray()
                        };
                        richTextBox.TextChanged += Entry.DoChange;
                        control = richTextBox;
                        break;
                        #endregion
                }
                // Shared tail for single-control types: insert the control after index and record
                // its indent.
                if (control != null)
                {
                    index++;
                    var newLayout = new TemplateDialogEntry.ControlsClass("", control);
                    try
                    {
                        Entry.FControls.Insert(index, newLayout);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowError("CreateDialogControls: AtEnd " + ex.Message);
                    }
                    UpdateIndents(control);
                }
            }
        }

        /// <summary>
        /// Measures txt in the font with TextRenderer, using the width and the font height as the
        /// proposed size, and returns the measured width in pixels rather than a character count.
        /// </summary>
        private static int NumCharsFitInWidth(Font font, string txt, int width)
        {
            var proposedSize = new Size(width, font.Height);
            return TextRenderer.MeasureText(txt, font, proposedSize).Width;
        }
    }
}
