/*
 * Builds a panel for a template dialog entry, mixing wrapped text labels with field controls, and
 * reads the entered values back as text. The constructor splits each text segment at its {FLD:...}
 * tags, asks the matching TemplateField to add its dialog controls, and keeps the rest of the text
 * as further segments in FControls. GetPanel then flows those segments and controls into FPanel
 * within a given width, moving a shared cursor (_x, _y, _yinc) through DoLabel and NextLine.
 * GetControlText finds the control whose Tag equals a control id and turns its state into text,
 * using indent data from FIndents and mapping displayed items back to raw items through
 * GetOriginalItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORVOTRO.Model;
using NORVOTRO.Util;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls;

namespace NORVOTRO.Templates
{
  public class TemplateDialogEntry
  {
    /// <summary>
    /// One slot in the entry's layout sequence: either a text segment with a null Control, or a
    /// control. Text that starts with "¶" begins a new line in GetPanel.
    /// </summary>
    public class ControlsClass
    {
      public string Text;
      public readonly Control Control;

      public ControlsClass(string text, Control ctrl)
      {
        Text = text;
        Control = ctrl;
      }
    }

    /// <summary>
    /// Links a control to an indent string whose "^" pieces are read as numbers: piece 1 is the
    /// pixel indent used by GetPanel, and piece 2 is the count of spaces GetControlText puts before
    /// the text.
    /// </summary>
    public class IndentClass
    {
      public string Num;
      public Control Control;
    }

    /// <summary>
    /// Ordered layout sequence. The constructor inserts entries into it while it is still scanning
    /// it.
    /// </summary>
    public readonly List<ControlsClass> FControls;

    /// <summary>
    /// Layout cursor for GetPanel: _x and _y give the next position in pixels, and _maxX is the
    /// widest line placed so far.
    /// </summary>
    private int _x;
    private int _y;
    private int _maxX;
    /// <summary>
    /// Height of the current line. It grows to fit the tallest control on the line, and NextLine
    /// resets it to _ybase.
    /// </summary>
    private int _yinc;
    private int _ybase;

    private bool FFirstBuild { get; set; }
    public Font FFont { get; set; }
    public string FID { get; private set; }
    public List<IndentClass> FIndents { get; set; }
    private EventHandler OnChange { get; set; }
    public EventHandler FOnDestroy { get; set; }
    public FieldPanel FPanel { get; set; }
    private bool FUpdating { get; set; }

    private readonly List<Label> _labels = new List<Label>();

    /// <summary>
    /// Registers the entry globally, turns each string into a text segment, and then replaces
    /// embedded field tags with field controls.
    /// </summary>
    public TemplateDialogEntry(Control parent, string aid, List<string> textList)
    {
      TemplateField.UDlgEntries.Add(this);
      FID = aid;
      FControls = new List<ControlsClass>();
      FIndents = new List<IndentClass>();
      FFont = parent.Font;
      foreach (var s in textList)
      {
        ControlsClass cc = new ControlsClass(s, null);
        FControls.Add(cc);
      }

      // With several strings, each one is marked as its own paragraph so that GetPanel starts it
      // on a new line. A single string gets no marker.
      if (FControls.Count > 1)
      {
        foreach (var entry in FControls)
        {
          entry.Text = "¶" + entry.Text;
        }
      }

      // Makes the first GetPanel call lay out the panel even when its width already equals maxLen.
      FFirstBuild = true;
      FPanel = new FieldPanel  {AutoSize = true, FEntry = this, Parent = parent, Font = FFont};
      int c;
      for(c=0; c<FControls.Count; c++)
      {
        var txt = FControls[c].Text;
        var ind = txt.IndexOf("{FLD:", StringComparison.OrdinalIgnoreCase);
        if (ind >= 0)
        {
          // get indent amount (if any)
          int indentAmt = 0;
          // A backtick right after the tag prefix starts a five-character indent amount. The
          // backtick and those five characters are removed, so the field name follows directly
          // after "{FLD:".
          if (txt.Substring(ind + "{FLD:".Length, 1) == "`") 
          {
            indentAmt = txt.Substring(ind + "{FLD:".Length + 1, 5).ToIntDef();
            txt = txt.Remove(ind + "{FLD:".Length, 6);  // remove indent
          }

          var fldEnd = txt.Substring(ind + "{FLD:".Length)
            .IndexOf("}", StringComparison.OrdinalIgnoreCase);
          // fldEnd is the index of "}" counted from the start of the field name. For "Age {FLD:AB}
          // yrs": ind=4, fldEnd=2, which becomes 10, so fldLen=2, fld="AB", and the removal of 8
          // characters leaves "Age  yrs".
          if (fldEnd > 1)
          {
            fldEnd = fldEnd + ind+"{FLD:".Length - 1;
            int fldLen = fldEnd - ind - "{FLD:".Length +1;
            var fld = txt.Substring(ind + "{FLD:".Length, fldLen);
            txt = txt.Remove(ind, fldLen + "{FLD:".Length +1);
            var tf = TemplateField.GetTemplateField(fld, false);
            if (tf != null)
            {
              FControls[c].Text = txt.Substring(0, ind);
              if (tf.Required)
              {
                FControls[c].Text += "*";
              }
              try
              {
                // c is passed by reference, so the field may move it past the controls it adds.
                // The text after the tag is inserted right after c, and the loop visits it next,
                // so any further tags in it are also handled. If the call throws, that remaining
                // text is dropped.
                tf.CreateDialogControls(this, ref c, indentAmt);
                var cc = new ControlsClass(txt.Substring(ind), null);
                FControls.Insert(c + 1, cc);
              }
              catch (Exception ex)
              {
                Utility.ShowError(ex.Message);
              }
            }
            else
            {
              FControls[c].Text = txt;
              // The tag is already stripped from the text, so stepping c back makes the loop
              // rescan the same segment for further tags. Each pass removes one tag, so the
              // rescanning ends.
              c--;
            }
          }
          else
          {
            txt = txt.Remove(ind, "{FLD:".Length);
            FControls[c].Text = txt;  // remove embedded field tag
            c--;
          }
        }
      }
    }

    /// <summary>
    /// Raises OnChange with this entry as sender. Nothing is raised while FUpdating is set.
    /// </summary>
    public void DoChange(Object sender, EventArgs e)
    {
      if (!FUpdating && (OnChange != null))
      {
        OnChange(this, e);
      }
    }

    /// <summary>
    /// Maps a displayed item back to its raw item. It looks for istr among the field's items with
    /// embedded tags stripped and returns the unstripped item at the same index. Returns "" when
    /// there is no field name, the field is unknown, there is no match, or an exception is shown.
    /// </summary>
    private static string GetOriginalItem(string istr, string emField)
    {
      if (emField == "")
        return "";
      var tf = TemplateField.GetTemplateField(emField, false);
      if (tf == null)
        return "";
      try
      {
        List<string> items = tf.Items.Select(TemplateField.StripEmbedded).ToList();
        var pos = items.IndexOf(istr);
        if (pos >= 0)
        {
          items.AddRange(tf.Items);
          return tf.Items.ElementAt(pos);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Template Error: " + ex.Message + "\r\n\r\n" +
          "Stack Trace\r\n" + ex.StackTrace, "GetOriginalItem()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      return "";  // no original text found
    }

    /// <summary>
    /// Returns the text for the first entry whose Control.Tag (cast to int) equals ctrlID.
    /// foundEntry is only ever set to true, so the caller's starting value stays when nothing
    /// matches. The indent is read from the first matching control.
    /// </summary>
    public string GetControlText(int ctrlID, bool noCommas, ref bool foundEntry, bool autoWrap, string emField="")
    {
      var result = "";
      bool foundCtrl = false;
      int ind = -1;
      foreach (var entry in FControls)
      {
        if ((entry.Control != null) && (entry.Control.Tag != null) &&
          ((int)entry.Control.Tag == ctrlID))
        {
          foundEntry = true;
          foundCtrl = true;
          if (ind < 0)  // check indent level
          {
            string indStr = "";
            var ind1 = entry.Control;
            var ic = FIndents.FirstOrDefault(ct => ct.Control == ind1);
            if (ic != null)
              indStr = ic.Num;
            // A missing indent record gives 0. A piece 2 that is not a number gives 5 spaces.
            ind = (indStr == "") ? 0 : indStr.Piece("^",2).ToIntDef(5);  // set indent level
          }
          if (entry.Control is FieldLabel)
          {
            if (!((FieldLabel)entry.Control).Exclude)
            {
              if (emField != "")  // Hyperlink, used to be RichTextBox with link, now just text
              {
                var tf = TemplateField.GetTemplateField(emField, false);
                if (tf != null)
                {
                  switch (tf.FldType)
                  {
                    case TemplateFieldType.DftHyperlink:
                      // An embedded hyperlink reports its edited default and falls back to its
                      // URL. An embedded text field reports its items, trimmed only when they end
                      // in a CRLF.
                      result = (tf.EditDefault != "") ? tf.EditDefault : tf.URL;
                      break;
                    case TemplateFieldType.DftText:
                      var txt = tf.Items.ToStr();
                      if (txt.EndsWith("\r\n"))
                        txt = txt.Trim();
                      result = txt;
                      break;
                    default:
                      result = entry.Control.Text;
                      break;
                  }
                }
                else
                  Utility.ShowError("GetControlText: Unknown TemplateField - "+emField);
              }
              else
                result = entry.Control.Text;
            }
          }
          else if (entry.Control is TextBox)
            result = entry.Control.Text;
          else if (entry.Control is TvcComboBox)
          {
            result = entry.Control.Text;
            var orig = GetOriginalItem(result, emField);
            if (orig != "")
              result = orig;
          }
          else if (entry.Control is TvcDateCombo)
            result = ((TvcDateCombo)entry.Control).DateText() + ":" + ((TvcDateCombo)entry.Control).FMDate;
          else if (entry.Control is TvcDateBox)
            result = ((TvcDateBox)entry.Control).Text;
          else if (entry.Control is RichTextBox)
          {
            // With no indent and no autoWrap the raw text is returned. Otherwise the lines are
            // rebuilt: joined with spaces when autoWrap is set, or joined with CRLF with each line
            // indented.
            if (ind == 0 && !autoWrap)
              result = entry.Control.Text;
            else
            {
              foreach (var line in ((RichTextBox) entry.Control).Lines)
              {
                if (autoWrap)  // autoWrap removes simulated newlines
                {
                  if (result != "")
                    result += " ";
                  result += line;
                }
                else  // originally did nothing more than this
                {
                  if (result != "")
                    result += "\r\n";
                  result += new string(' ', ind) + line;
                }
              }
              // The indent was already applied to each line, so it is cleared here to stop the
              // final step from adding it again.
              ind = 0;
            }
          }
          else if (entry.Control is TvcCheckBox)
          {
            // With foundCtrl cleared, the search keeps going, so every checkbox sharing this Tag
            // is visited. Each checked one adds its raw item or caption, separated by "|" when
            // noCommas is set and by ", " otherwise.
            foundCtrl = false;  // clear out -> only one checkbox per entry allowed
            if (((TvcCheckBox) entry.Control).Checked)
            {
              if (result != "")
                result += noCommas ? "|" : ", ";
              var orig = GetOriginalItem(entry.Control.Text, emField);
              if (orig != "")
                result += orig;
              else
                result += entry.Control.Text;
            }
          }
          else if (entry.Control is TemplateFieldButton)
          {
            result = entry.Control.Text;
            var orig = GetOriginalItem(result, emField);
            if (orig != "")
                        result = orig;
          }
          else if (entry.Control is Panel) // assume NumericUpDown
          {
            foreach (var ctl in entry.Control.Controls)
            {
              if (ctl is NumericUpDown)
              {
                result =
                  ((NumericUpDown) ctl).Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                break;
              }
            }
          }
        }
        if (foundCtrl)
          break;
      }
      // The indent is added only once at the end, and not when noCommas is set. For example, ind=3
      // with "Yes" gives "   Yes".
      if ((ind > 0) && !noCommas)
        result = new string(' ', ind) + result;
      return result;
    }

    /// <summary>
    /// Places an auto-sized label at the cursor, keeps it so the next layout can dispose it, and
    /// moves the cursor right by its width.
    /// </summary>
    private void DoLabel(string text)
    {
      var lb = new Label  
        {
          AutoSize = true, 
          Parent = FPanel, 
          Text = text, 
          Left = _x, 
          Top = _y
      };
      _labels.Add(lb);
      _x += lb.Width;
    }

    /// <summary>
    /// Records the finished line's width in _maxX, then moves down by the line's height and resets
    /// that height for the new line.
    /// </summary>
    private void NextLine()
    {
      if (_maxX < _x)
        _maxX = _x;
      _x = 0;
      _y += _yinc;
      _yinc = _ybase;
    }

    /// <summary>
    /// Lays out the panel only on the first build or when its width differs from maxLen. Old labels
    /// are disposed and the cursor is reset first. Returns the same FPanel each time.
    /// </summary>
    public Panel GetPanel(int maxLen, Control parent)
    {
      if (FFirstBuild || FPanel.Width != maxLen)
      {
        if (FFirstBuild)
          FFirstBuild = false;
        foreach (var oldLbl in _labels)
          oldLbl.Dispose();
        _labels.Clear();
        _y = 0;
        _x = 0;
        _maxX = 0;
        // Default line height: the font height plus a 5-pixel gap.
        _ybase = (int) FFont.GetHeight() + 5;
        _yinc = _ybase;
        bool wasP = false;
        foreach (var entry in FControls)
        {
          var ett = entry.Text;
          if (ett.StartsWith('¶'.ToString()))
          {
            // A paragraph starts a new line when the cursor is mid-line. After an empty paragraph
            // it also starts one at line start, which leaves a blank line.
            if (_x > 0 | wasP)
              NextLine();
            ett = ett.Remove(0, 1);
            wasP = ett == "";
          }
          if (ett != "")
          {
            while (ett != "")
            {
              // Measures how many characters fit in the room left on the line. If none fit, it
              // moves to the next line and measures again.
              int numCh = NumCharsFitInWidth(FFont, ett, maxLen - _x);
              if (numCh >= ett.Length)
              {
                DoLabel(ett);
                ett = "";
              }
              else if (numCh < 1)
                NextLine();
              else
              {
                // Steps back from the first character that does not fit, looking for a space to
                // break at. For "hello world again" with 10 characters fitting, ett[10] is 'd',
                // the search stops at index 5, "hello" is placed, and "world again" continues on
                // the next line.
                do
                {
                  if (ett[numCh] == ' ')
                  {
                    DoLabel(ett.Substring(0, numCh));
                    NextLine();
                    ett = ett.Substring(numCh + 1);
                    break;
                  }
                  numCh--;
                } while (numCh > 0);
                if (numCh == 0)
                {
                  // If no space was found and the cursor is at line start, the word is cut at the
                  // full width. If mid-line, the word moves to the next line and is measured
                  // again.
                  if (_x == 0)
                  {
                    int fit = NumCharsFitInWidth(FFont, ett, maxLen);
                    DoLabel(ett.Substring(0, fit));
                    NextLine();
                    ett = ett.Substring(fit);
                  }
                  else
                    NextLine();
                }
              }
            }
          }
          else
          {
            if (entry.Control != null)
            {
              string indStr = "";
              var cont = entry.Control;
              var ic = FIndents.FirstOrDefault(c => c.Control == cont);
              if (ic != null)
                indStr = ic.Num;
              // A missing indent record gives 0. A piece 1 that is not a number gives 5 pixels.
              // Only entries with no text left have their control placed here.
              int indAmt = (indStr == "") ? 0 : indStr.Piece("^", 1).ToIntDef(5);
              // When mid-line, a checkbox with StringData "NL" fills the line, which forces a line
              // break. Checkboxes embedded in a checked parent checkbox are checked too, and a
              // control that would go past maxLen moves to the next line.
              if (_x > 0)
              {
                // check for forced NewLine tag here
                if (_x < maxLen
                    && entry.Control is TvcCheckBox
                    && ((TvcCheckBox) entry.Control).StringData == "NL")
                  _x = maxLen;
                // Auto-check embedded checkbox
                if (parent is TvcCheckBox && ((TvcCheckBox) parent).Checked && entry.Control is TvcCheckBox)
                  ((TvcCheckBox) entry.Control).Checked = true;
                // NewLine if control won't fit
                if (entry.Control.Width + _x + indAmt > maxLen)
                  NextLine();
              }
              _x += indAmt;
              entry.Control.Left = _x + 3;
              entry.Control.Top = _y - 1;
              _x += entry.Control.Width;
              // The line height grows so the control fits, with one extra pixel.
              if (_yinc <= entry.Control.Height)
                _yinc = entry.Control.Height + 1;
              if (_x < maxLen)
              {
                // A rich text box, or a label with a line break after its first character, takes
                // the rest of the line, so the next item starts below it.
                if (entry.Control is RichTextBox ||
                    (entry.Control is Label && entry.Control.Text.IndexOf("\r\n", StringComparison.Ordinal) > 0))
                  _x = maxLen;
              }
            }
          }
        }
        NextLine();
        // The final NextLine has already added the last line's height to _y. The panel is sized to
        // that height and to the widest line.
        FPanel.Height = _y - 1;
        FPanel.Width = _maxX;
      }
      return FPanel;
    }

    /// <summary>
    /// Counts the leading characters whose rendered width fits within width, measuring one longer
    /// prefix at each step. Returns 0 for empty text or when even one character is too wide.
    /// </summary>
    private static int NumCharsFitInWidth(Font font, string txt, int width)
    {
      var sz = new Size(width, font.Height);
      var n = 0;
      while (n < txt.Length && TextRenderer.MeasureText(txt.Substring(0, n + 1), font, sz).Width <= width)
        n++;
      return n;
    }

    /// <summary>
    /// Handler for numeric up-down changes. It goes through DoChange, so the FUpdating suppression
    /// applies to it as well.
    /// </summary>
    public void UpDownChange(object sender, EventArgs e)
    {
      DoChange(sender, e);
    }
  }
}
