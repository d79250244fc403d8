// STAND-IN: the host's spell checker BEHSpellCheck (SpellCheckClass: Enabled, Text, SpellCheck).
// It checks Text with Hunspell (the WeCantSpell.Hunspell package) against a hunspell dictionary:
// Debian's hunspell-en-us by default, or the .dic file that BEHSPELLCHECK_DICTIONARY names. For
// each word not in it, a dialog offers the dictionary's suggestions: Change, Ignore or Cancel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeCantSpell.Hunspell;

namespace BEHSpellCheck
{
    public class SpellCheckClass
    {
        public static string DictionaryFile = Environment.GetEnvironmentVariable("BEHSPELLCHECK_DICTIONARY") ?? "/usr/share/hunspell/en_US.dic";
        private static WordList words;
        private static readonly Regex Word = new Regex("[A-Za-z][A-Za-z']*");

        /// <summary>True when the dictionary is there.</summary>
        public bool Enabled { get { return File.Exists(DictionaryFile); } }

        public string Text { get; set; }

        /// <summary>Walks the words of Text; a word changed in the dialog is changed in Text.</summary>
        public void SpellCheck()
        {
            if (words == null) words = WordList.CreateFromFiles(DictionaryFile);
            var ignored = new HashSet<string>();
            int at = 0;
            for (Match m = Word.Match(Text ?? "", 0); m.Success; m = Word.Match(Text, at))
            {
                at = m.Index + m.Length;
                if (words.Check(m.Value) || ignored.Contains(m.Value)) continue;
                string change = Ask(m.Value, words.Suggest(m.Value).Take(8).ToArray());
                if (change == null) return;
                if (change == m.Value) { ignored.Add(m.Value); continue; }
                Text = Text.Substring(0, m.Index) + change + Text.Substring(at);
                at = m.Index + change.Length;
            }
            MessageBox.Show("The spelling check is complete.", "Spell Check");
        }

        /// <summary>The word to put instead (the word itself: ignore it), or null: stop.</summary>
        private static string Ask(string word, string[] suggestions)
        {
            using (var form = new Form { Name = "frmSpellCheck", Text = "Spell Check", Size = new Size(360, 260), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen })
            {
                var label = new Label { Name = "lblWord", Text = "Not in dictionary: " + word, Location = new Point(8, 8), Size = new Size(330, 20) };
                var change = new TextBox { Name = "txtChange", Text = suggestions.FirstOrDefault() ?? word, Location = new Point(8, 32), Size = new Size(230, 20) };
                var list = new ListBox { Name = "lstSuggestions", Location = new Point(8, 60), Size = new Size(230, 150) };
                list.Items.AddRange(suggestions);
                list.SelectedIndexChanged += delegate { if (list.SelectedItem != null) change.Text = list.SelectedItem.ToString(); };
                var btnChange = new Button { Name = "btnChange", Text = "Change", Location = new Point(250, 30), DialogResult = DialogResult.Yes };
                var btnIgnore = new Button { Name = "btnIgnore", Text = "Ignore", Location = new Point(250, 64), DialogResult = DialogResult.Ignore };
                var btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(250, 98), DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { label, change, list, btnChange, btnIgnore, btnCancel });
                DialogResult result = form.ShowDialog();
                return result == DialogResult.Yes ? change.Text : result == DialogResult.Ignore ? word : null;
            }
        }
    }
}
