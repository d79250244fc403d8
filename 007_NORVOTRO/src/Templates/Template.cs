/*
 * Represents one template record parsed from a caret-delimited data line. Its child templates are
 * loaded on first use, and its text is assembled recursively for display or dialog execution. The
 * constructor fills the record through property setters, and most setters copy the first replaced
 * value into a TemplateBackupRec once the ID is valid. FItems fills the child list through
 * TemplateView.ExpandTemplate. Text builds the tree's text through FullBoilerPlate,
 * ItemBoilerplate and DialogProperties, using counters and flags shared in TMShared. It then
 * passes the result to TemplateRepo.GetTemplateText and, for dialog groups, to View.Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;

#region

using NORVOTRO.View;
using FENLEVEL.VC.Common;
using Microsoft.Win32;

#endregion

namespace NORVOTRO.Templates
{
    [Guid("F7CA6E75-C37C-4855-9E43-A1A33FC8CA5A")]
    //
    // Template object definition aligned with TIU*TEMPLATE GLOBAL database.
    // 
    public class Template
    {
        /// <summary>
        /// Pairs a TemplateType with the code that appears in the record's second caret piece.
        /// </summary>
        private class TemplateTypeCode
        {
            public readonly TemplateType Type;
            public readonly string Code;

            public TemplateTypeCode(TemplateType type, string code)
            {
                Type = type;
                Code = code;
            }
        }

        // type converter from file version
        private readonly TemplateTypeCode[] _templateTypes =
        {
            new TemplateTypeCode(TemplateType.TtNone, ""),
            new TemplateTypeCode(TemplateType.TtMyRoot, "P"),
            new TemplateTypeCode(TemplateType.TtRoot, "R"),
            new TemplateTypeCode(TemplateType.TtTitles, "TF"),
            new TemplateTypeCode(TemplateType.TtConsults, "CF"),
            new TemplateTypeCode(TemplateType.TtProcedures, "OF"),
            new TemplateTypeCode(TemplateType.TtClass, "C"),
            new TemplateTypeCode(TemplateType.TtDoc, "T"),
            new TemplateTypeCode(TemplateType.TtGroup, "G"),
            new TemplateTypeCode(TemplateType.TtDocEx, ""),
            new TemplateTypeCode(TemplateType.TtGroupEx, ""),
            new TemplateTypeCode(TemplateType.TtEnd, "")
        };

        private readonly string[] _templateActiveCode = {"I", "A"};
        private string _boilerplate = "";
        private int _comObject;
        private bool _dialog;
        private bool _displayOnly;
        private bool _exclude;
        private bool _firstLine;
        private string _fileLink = "";
        private int _gap;
        private bool _hideDlgItems;
        private bool _indentItems;
        private List<Template> _items;
        private bool _oneItemOnly;
        private string _printName = "";
        private TemplateType _realType;
        private string _reminderDialog = "";
        private List<string> _text = new List<string>();
        private TemplateType _templateType;

        //
        // template global entry maps into the item list
        // title group <<n>> -> 0
        // item title 0;<<n+1>> -> m
        // .
        // .
        // .
        // item title 0;<<(n+1)+(m+1)>> --> j
        //
        public Template(string data)
        {
            // FID is set first, so ValidID already holds while the later setters run and they fill
            // FBkup; the constructor drops that record at its end.
            FID = data.Piece("^", 1);
            var typeCode = data.Piece("^", 2);
            FRealType = TemplateType.TtNone;
            // The first entry with a matching code wins. An empty code therefore maps to TtNone,
            // which comes before TtDocEx, TtGroupEx and TtEnd that share it, and then fails the
            // check below. For example, "T" gives TtDoc, "G" gives TtGroup, and an unlisted code
            // leaves TtNone.
            var aType = _templateTypes.FirstOrDefault(ttype => ttype.Code == typeCode);
            if (aType != null)
            {
                FRealType = aType.Type;
            }

            if (FRealType == TemplateType.TtNone)
            {
                throw new Exception("Template has invalid Type Code of " + typeCode);
            }

            // Piece 3 counts as active only when it equals "A"; "I", an empty piece or any other
            // value makes the template inactive.
            FActive = data.Piece("^", 3) == _templateActiveCode[1];
            FPrintName = data.Piece("^", 4);
            FExclude = data.Piece("^", 5) == "1";
            FDialog = data.Piece("^", 9) == "1";
            FDisplayOnly = data.Piece("^", 10) == "1";
            FFirstLine = data.Piece("^", 11) == "1";
            FOneItemOnly = data.Piece("^", 12) == "1";
            FHideDlgItems = data.Piece("^", 13) == "1";
            FIndentItems = data.Piece("^", 15) == "1";
            // Pieces 16 and 17 are kept together, and ReminderDialogIEN later reads the first
            // caret piece of this value. The setter recomputes FIsReminderDialog only when the
            // value changes, so the next line covers an empty value that leaves the setter idle.
            FReminderDialog = data.Piece("^", 16, 17);
            FIsReminderDialog = ReminderDialogIEN() != "";
            FCOMObject = data.Piece("^", 19).ToIntDef(0);
            // A non-empty link goes through AssignFileLink, which walks FItems and so loads the
            // children through TemplateView.ExpandTemplate while the constructor is still running.
            FFileLink = data.Piece("^", 21);
            // Set directly because the FCOMObject setter updates IsCOMObject only on a change, and
            // a zero piece leaves the field at its default without entering that branch.
            IsCOMObject = FCOMObject > 0;
            FGap = data.Piece("^", 6).ToIntDef(0);

            // Piece 8 holds the stored child state: 1 active, 2 inactive, 3 both, and anything
            // else, including non-numeric text, none. The FChildren getter returns this value only
            // while children are being created.
            switch (data.Piece("^", 8).ToIntDef(0))
            {
                case 1:
                    FChildren = TemplateChildren.TcActive;
                    break;
                case 2:
                    FChildren = TemplateChildren.TcInactive;
                    break;
                case 3:
                    FChildren = TemplateChildren.TcBoth;
                    break;
                default:
                    FChildren = TemplateChildren.TcNone;
                    break;
            }

            // Values set while loading are not changes, so the backup starts empty.
            _bkup = null;
        }

        private TemplateChildren _children;

        public TemplateView View;
        public Template Parent { get; set; }
        public string FID { get; set; }

        public TemplateType FRealType
        {
            get { return _realType; }
            set
            {
                // Like most setters here, the old value is copied into FBkup only on the first
                // change and only when ValidID holds. The backup therefore keeps the value from
                // before any edits, and later changes leave it alone.
                if (_realType != value)
                {
                    if (!FBkup.SavedRealType && ValidID())
                    {
                        FBkup.BRealType = _realType;
                        FBkup.SavedRealType = true;
                    }

                    _realType = value;
                    // Only document and group templates keep a file link; changing to any other
                    // type empties it through AssignFileLink.
                    if (FFileLink != "" && _realType != TemplateType.TtDoc && _realType != TemplateType.TtGroup)
                    {
                        FFileLink = ""; // clear it
                    }
                }
            }
        }

        private string FPrintName
        {
            get { return _printName; }
            set
            {
                if (_printName != value)
                {
                    if (!FBkup.SavedPrintName && ValidID())
                    {
                        FBkup.BPrintName = _printName;
                        FBkup.SavedPrintName = true;
                    }
                    _printName = value;
                }
            }
        }

        public bool FActive
        {
            get { return _active; }
            // The setter is private, so only the constructor changes the active flag; FChildren
            // and ItemBoilerplate read it from each child.
            private set
            {
                if (_active != value)
                {
                    if (!FBkup.SavedActive && ValidID())
                    {
                        FBkup.BActive = _active;
                        FBkup.SavedActive = true;
                    }
                    _active = value;
                }
            }
        }

        private bool FExclude
        {
            get { return _exclude; }
            set
            {
                if (_exclude != value)
                {
                    if (!FBkup.SavedExclude && ValidID())
                    {
                        FBkup.BExclude = _exclude;
                        FBkup.SavedExclude = true;
                    }
                    _exclude = value;
                }
            }
        }

        private int FGap
        {
            get { return _gap; }
            set
            {
                if (_gap != value)
                {
                    if (!FBkup.SavedGap && ValidID())
                    {
                        FBkup.BGap = _gap;
                        FBkup.SavedGap = true;
                    }
                    _gap = value;
                }
            }
        }

        public TemplateChildren FChildren
        {
            get
            {
                // FItems never returns null, since its getter creates the list. Outside child
                // creation, this check therefore loads the children and recomputes the state from
                // them instead of using the stored piece 8 value.
                if (FItems != null && !FCreatingChildren)
                {
                    _children = TemplateChildren.TcNone;
                    foreach (Template item in FItems)
                    {
                        // Flags are OR-ed together, so one active and one inactive child give
                        // TcBoth and the loop stops early; an empty child list gives TcNone.
                        _children |= (item.FActive ? TemplateChildren.TcActive : TemplateChildren.TcInactive);
                        if (_children == TemplateChildren.TcBoth)
                        {
                            break;
                        }
                    }
                }
                return _children;
            }
            private set { _children = value; }
        }

        public bool FDialog
        {
            private get { return _dialog; }
            set
            {
                if (_dialog != value)
                {
                    if (!FBkup.SavedDialog && ValidID())
                    {
                        FBkup.BDialog = _dialog;
                        FBkup.SavedDialog = true;
                    }
                    _dialog = value;
                }
            }
        }

        private bool FDisplayOnly
        {
            get { return _displayOnly; }
            set
            {
                if (_displayOnly != value)
                {
                    if (!FBkup.SavedDisplayOnly && ValidID())
                    {
                        FBkup.BDisplayOnly = _displayOnly;
                        FBkup.SavedDisplayOnly = true;
                    }
                    _displayOnly = value;
                }
            }
        }

        private bool FFirstLine
        {
            get { return _firstLine; }
            set
            {
                if (_firstLine != value)
                {
                    if (!FBkup.SavedFirstLine && ValidID())
                    {
                        FBkup.BFirstLine = _firstLine;
                        FBkup.SavedFirstLine = true;
                    }
                    _firstLine = value;
                }
            }
        }

        private bool FOneItemOnly
        {
            get { return _oneItemOnly; }
            set
            {
                if (_oneItemOnly != value)
                {
                    if (!FBkup.SavedOneItemOnly && ValidID())
                    {
                        FBkup.BOneItemOnly = _oneItemOnly;
                        FBkup.SavedOneItemOnly = true;
                    }
                    _oneItemOnly = value;
                }
            }
        }

        private bool FHideDlgItems
        {
            get { return _hideDlgItems; }
            set
            {
                if (_hideDlgItems != value)
                {
                    if (!FBkup.SavedHideDlgItems && ValidID())
                    {
                        FBkup.BHideDlgItems = _hideDlgItems;
                        FBkup.SavedHideDlgItems = true;
                    }
                    _hideDlgItems = value;
                }
            }
        }

        private bool FIndentItems
        {
            get { return _indentItems; }
            set
            {
                if (_indentItems != value)
                {
                    if (!FBkup.SavedIndentItems && ValidID())
                    {
                        FBkup.BIndentItems = _indentItems;
                        FBkup.SavedIndentItems = true;
                    }
                    _indentItems = value;
                }
            }
        }

        private bool FIsReminderDialog { get; set; }

        private string FFileLink
        {
            get { return _fileLink; }
            // Every assignment, including those from the constructor and other setters, goes
            // through AssignFileLink without force.
            set { AssignFileLink(value, false); }
        }

        private string FReminderDialog
        {
            get { return _reminderDialog; }
            set
            {
                if (_reminderDialog != value)
                {
                    if (!FBkup.SavedReminderDialog && ValidID())
                    {
                        FBkup.BReminderDialog = _reminderDialog;
                        FBkup.SavedReminderDialog = true;
                    }

                    _reminderDialog = value;
                    FIsReminderDialog = ReminderDialogIEN() != "";
                    var ltype = LinkType();
                    // A reminder dialog and a link other than none or title exclude each other.
                    // This setter clears the link, and AssignFileLink clears the reminder dialog
                    // in the opposite case. The mutual calls stop because the cleared value is
                    // empty, which either turns FIsReminderDialog false or leaves the link
                    // unchanged.
                    if (FIsReminderDialog && ltype != TemplateLinkType.LtNone && ltype != TemplateLinkType.LtTitle)
                    {
                        FFileLink = ""; // clear it
                    }
                }
            }
        }

        private TemplateBackupRec _bkup;

        public TemplateBackupRec FBkup
        {
            // Created on first access, so the record exists as soon as any setter checks a Saved
            // flag.
            get { return _bkup ?? (_bkup = new TemplateBackupRec()); }
        }

        public string FBoilerplate
        {
            get
            {
                if (FIsReminderDialog || IsCOMObject)
                {
                    return "";
                }

                if (FRealType != TemplateType.TtDoc && FRealType != TemplateType.TtGroup)
                {
                    return "";
                }

                // Loaded once from TemplateRepo. If loading throws, the warning is shown and the
                // loaded flag stays false, so the next read tries again; the previous value,
                // initially empty, is returned.
                if (!FBoilerPlateLoaded)
                {
                    try
                    {
                        var resultList = TemplateRepo.GetTemplateBoilerplate(FID);
                        _boilerplate = resultList.ToStr();
                        FBoilerPlateLoaded = true;
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show(@"Template Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace
                            , "FBoilerPlate()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                return _boilerplate;
            }
        }

        private bool FBoilerPlateLoaded { get; set; }

        private int FCOMObject
        {
            get { return _comObject; }
            set
            {
                if (_comObject != value)
                {
                    if (!FBkup.SavedCOMObject && ValidID())
                    {
                        FBkup.BCOMObject = _comObject;
                        FBkup.SavedCOMObject = true;
                    }
                    _comObject = value;
                    // Any positive number marks the template as a COM object, which makes
                    // FBoilerplate, Text and FullBoilerPlate skip building text.
                    IsCOMObject = _comObject > 0;
                }
            }
        }

        private bool FCreatingChildren { get; set; }

        public bool FExpanded { get; set; }

        private bool IsCOMObject { get; set; }

        private List<Template> FItems
        {
            get
            {
                if (_items == null)
                {
                    // The list is assigned before ExpandTemplate runs, so any read of FItems
                    // during expansion, such as through AddChild, gets this list instead of
                    // starting another expansion.
                    _items = new List<Template>();
                    FCreatingChildren = true;

                    try
                    {
                        TemplateView.ExpandTemplate(this);
                    }
                    catch(Exception ex)
                    {
                        // Errors are shown and swallowed, and FCreatingChildren is still reset
                        // below. The list keeps whatever children were added before the failure
                        // and is not loaded again.
                        MessageBox.Show(@"Template Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace
                            , "FItems()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    FCreatingChildren = false;
                }
                return _items;
            }
        }

        private int FLastDlgCnt { get; set; }

        private int FLastUniqueID { get; set; }

        private TemplateType TemplateType
        {
            get
            {
                // Excluded documents and groups report TtDocEx and TtGroupEx, which
                // ItemBoilerplate leaves out of a parent group's text; FRealType itself is
                // unchanged.
                _templateType = FRealType;
                if (_templateType == TemplateType.TtDoc || _templateType == TemplateType.TtGroup)
                {
                    if (FExclude)
                    {
                        if (_templateType == TemplateType.TtDoc)
                        {
                            _templateType = TemplateType.TtDocEx;
                        }
                        else if (_templateType == TemplateType.TtGroup)
                        {
                            _templateType = TemplateType.TtGroupEx;
                        }
                    }
                }
                return _templateType;
            }
        }

        public List<string> Text
        {
            get
            {
                _text.Clear();
                if (FIsReminderDialog || IsCOMObject)
                {
                    return _text;
                }

                try
                {
                    // The previous flag is saved so nested dialog groups restore it, and only the
                    // outermost dialog, where it was still false, resets the indent level to 0.
                    // Each dialog read also raises UDlgCount, which makes DlgID hand out fresh
                    // negative IDs.
                    var oldGettingDialogText = TMShared.GettingDialogText;
                    if (IsDialog())
                    {
                        TMShared.GettingDialogText = true;
                        TMShared.UDlgCount++;
                        if (!oldGettingDialogText)
                        {
                            TMShared.UIndentLevel = 0;
                        }
                    }

                    var fbp = FullBoilerPlate().ToList();

                    if (IsDialog())
                    {
                            TMShared.GettingDialogText = oldGettingDialogText;
                    }

                    // The assembled boilerplate goes to TemplateRepo for the final text, which
                    // dialog groups then pass to View.Execute with the print name in the caption.
                    var resultList = TemplateRepo.GetTemplateText(fbp);
                    if (IsDialog())
                    {
                        View.Execute(resultList, "Template: " + FPrintName, false);
                    }
                    // On an exception, _text is still the list cleared at the start of the getter,
                    // so callers get an empty list.
                    _text = resultList;
                }
                catch(Exception ex)
                {
                    MessageBox.Show(@"Template Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace
                        , "Text()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return _text;
            }
        }

        public void AddChild(Template child)
        {
            // Duplicates are skipped, and List.IndexOf compares by reference because Template does
            // not override Equals. Reading FItems loads the existing children first if needed.
            if (FItems.IndexOf(child) < 0)
            {
                FItems.Add(child);
            }
        }

        private string ItemBoilerplate()
        {
            var result = "";
            if (FIsReminderDialog || IsCOMObject)
            {
                return "";
            }

            if (FRealType == TemplateType.TtGroup)
            {
                // Repeat yields FGap line breaks. With FGap 2, each included item after FItems[0]
                // is preceded by three line breaks: the gap plus one.
                var gap = "\r\n".Repeat(FGap);
                if (FIndentItems)
                {
                    // The indent level is raised for all children and lowered in the finally, so
                    // it stays balanced even if a child's text throws.
                    TMShared.UIndentLevel++;
                }

                try
                {
                    foreach (var item in FItems)
                    {
                        if (item.FActive)
                        {
                            if (item.TemplateType == TemplateType.TtDoc || item.TemplateType == TemplateType.TtGroup)
                            {
                                if (item != FItems[0])
                                {
                                    result = result + gap + "\r\n";
                                }

                                // Each child is rendered recursively. Its own FullBoilerPlate
                                // already includes its items, and DlgText wraps that again with
                                // properties computed relative to this group.
                                var fbp = item.FullBoilerPlate();
                                var props = item.DialogProperties(this);
                                result += TemplateView.DlgText(fbp, props);
                            }
                        }
                    }
                }
                finally
                {
                    if (FIndentItems)
                    {
                        TMShared.UIndentLevel--;
                    }
                }
            }
            return result;
        }

        private string FullBoilerPlate()
        {
            string result = FBoilerplate; // may be empty

            if (FIsReminderDialog || IsCOMObject)
            {
                return result;
            }

            var items = ItemBoilerplate();
            // A line break is added only when both own text and item text exist and the own text
            // does not already end with one; for example, "Vitals" becomes "Vitals\r\n".
            if (result != "" && items != "" && !result.EndsWith("\r\n"))
            {
                result += "\r\n";
            }

            string fb = result;
            string sp = DialogProperties();
            // Only the own text is wrapped with this template's parentless properties. The item
            // text from ItemBoilerplate is already wrapped per child and is appended as is.
            return TemplateView.DlgText(fb, sp) + items;
        }

        private static string BoolChar(bool val)
        {
            if (!val)
            {
                return "0";
            }
            return "1";
        }

        public string ItemIENs()
        {
            var result = "";
            foreach (var item in FItems)
            {
                // Each ID is followed by a comma, so children 12 and 15 give "12,15," and no
                // children give an empty string.
                result = result + item.FID + ",";
            }
            return result;
        }

        private string DlgID()
        {
            // A numeric FID is returned as its integer text, for example "42"; an FID that is zero
            // or not a number gets a negative ID instead.
            string result = FID.ToIntDef(0).ToString();
            if (result == "0")
            {
                // A new number is taken from TMShared.UUniqueIDNum only when UDlgCount has changed
                // since this template's last call. Repeated calls within one dialog build
                // therefore return the same ID, such as "-7", and the next build gets a new one.
                if (FLastDlgCnt != TMShared.UDlgCount)
                {
                    FLastDlgCnt = TMShared.UDlgCount;
                    TMShared.UUniqueIDNum++;
                    FLastUniqueID = TMShared.UUniqueIDNum;
                }
                result = "-" + FLastUniqueID;
            }
            return result;
        }

        private bool _active;

        private string DialogProperties(Template parent = null)
        {
            bool showText;
            // 1st digit is DisplayOnly, 2nd is FirstLine, 3rd is ShowText, 4th is HideDlgItems
            // 5-7 is Gap only for Group
            string fieldID = "0"; // 5th and 6th separated field of text field IDs from parent
            int gap = 0;
            if (parent != null)
            {
                // Without a parent the text is always shown; with one, it is hidden only when the
                // parent hides its dialog items and has boilerplate of its own.
                showText = !parent.FHideDlgItems || parent.FBoilerplate == "";
                if (parent.FOneItemOnly)
                {
                    // When the parent allows only one item, the parent's DlgID becomes the field
                    // ID that all of its children carry.
                    fieldID = parent.DlgID();
                }

                if (parent.FRealType == TemplateType.TtGroup)
                {
                    gap = parent.FGap;
                }
            }
            else
            {
                showText = true;
            }

            bool hideDlgItems = FHideDlgItems && FBoilerplate != "";

            // For example: not display-only, first line set, text shown, items not hidden, gap 2,
            // no shared field and DlgID "12" give "01102;0;12". The gap is written as plain
            // decimal, so a gap of 10 takes two characters.
            string result = BoolChar(FDisplayOnly) + BoolChar(FFirstLine) + BoolChar(showText) + BoolChar(hideDlgItems) + gap + ";" + fieldID + ";" + DlgID();
            if (parent != null)
            {
                // The parent's DlgID is then placed at semicolon piece 4, and the current indent
                // level at piece 5, through MFunctions.SetPiece.
                MFunctions.SetPiece(ref result, ";", parent.DlgID(), 4, 0);
            }

            MFunctions.SetPiece(ref result, ";", TMShared.UIndentLevel.ToString(), 5, 0);
            return result;
        }

        private bool IsDialog()
        {
            return FDialog && FRealType == TemplateType.TtGroup;
        }

        private string ReminderDialogIEN()
        {
            var result = FReminderDialog.Piece("^", 1);
            // A first piece of "0" is treated the same as an empty one, meaning no reminder
            // dialog.
            return result != "0" ? result : "";
        }

        private bool ValidID()
        {
            // Setters record backups only when this returns true, so templates with an ID of "0"
            // or an empty ID never fill FBkup.
            return (FID != "0" && FID != "");
        }

        private void AssignFileLink(string value, bool force)
        {
            // force makes the children be cleared even when this template's link did not change;
            // it is true only on the recursive calls below.
            var clearChildren = force;
            if (FFileLink != value)
            {
                if (!FBkup.SavedFileLink && ValidID())
                {
                    FBkup.BFileLink = FFileLink;
                    FBkup.SavedFileLink = true;
                }
                _fileLink = value;

                var ltype = LinkType();
                if (ltype != TemplateLinkType.LtNone && ltype != TemplateLinkType.LtTitle)
                {
                    FReminderDialog = ""; // clear it
                }

                if (!clearChildren)
                {
                    // Setting a non-empty link also clears the links of all children.
                    clearChildren = FFileLink != "";
                }
            }

            if (clearChildren)
            {
                // Each child is cleared with force, so the clearing reaches every level of the
                // subtree; reading FItems loads any children not yet loaded.
                foreach (Template item in FItems)
                {
                    item.AssignFileLink("", true);
                }
            }
        }

        private TemplateLinkType LinkType()
        {
            switch (FRealType)
            {
                case TemplateType.TtTitles:
                    return TemplateLinkType.LtTitle;
                case TemplateType.TtConsults:
                    return TemplateLinkType.LtConsult;
                case TemplateType.TtProcedures:
                    return TemplateLinkType.LtProcedure;
            }

            foreach (TMShared.LtTypeCode item in TMShared.LinkGlobal)
            {
                // Any other type takes its link type from the first LinkGlobal entry whose global
                // name appears in the link. IndexOf must be greater than 0, so a match at the very
                // start of the link does not count, and an empty link gives LtNone.
                if (FFileLink.IndexOf(item.Global, StringComparison.Ordinal) > 0)
                {
                    return item.Type;
                }
            }
            return TemplateLinkType.LtNone;
        }
    } //class Template
}
