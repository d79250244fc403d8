/*
 * Provides a text box with a popup ListBox of suggestions. AutoCompleteEntry pairs the text to
 * show and insert with its MatchStrings, which nothing here reads. The box never filters Items
 * itself: the owner fills Items and calls DelayedShowList or ShowList. ShowList adds the ListBox
 * to the owning form the first time and places it under the box. The key and click handlers copy
 * the chosen DisplayName into the box and hide the list.
 */
namespace GalvoZa.SNOMEDCTSearch.UI.Input
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// One entry of the type-ahead list: the text shown and put into the box, and the strings it
    /// matches.
    /// </summary>
    public class AutoCompleteEntry
    {
        private string _strDisplayName;
        private string[] _arrMatchStrings;

        public AutoCompleteEntry(string name, string[] matchList)
        {
            this._strDisplayName = name;
            this._arrMatchStrings = matchList;
        }

        public string DisplayName
        {
            get
            {
                return this._strDisplayName;
            }
        }

        public string[] MatchStrings
        {
            get
            {
                return this._arrMatchStrings;
            }
        }

        /// <summary>
        /// The ListBox displays items through ToString, so the list shows DisplayName.
        /// </summary>
        public override string ToString()
        {
            return this._strDisplayName;
        }
    }

    /// <summary>
    /// Text box with a type-ahead list. The owner fills Items and calls DelayedShowList; the list
    /// opens under the box on its form. Down moves into the list, Enter or a click puts the entry
    /// into the box, Escape closes it.
    /// </summary>
    public class AutoCompleteTextBox : TextBox
    {
        /// <summary>
        /// The owner edits this list directly through Items.
        /// </summary>
        private List<AutoCompleteEntry> _lstItems = new List<AutoCompleteEntry>();
        /// <summary>
        /// One ListBox is reused for every showing. It stays hidden until ShowList runs.
        /// </summary>
        private ListBox lstPopup = new ListBox();

        public AutoCompleteTextBox()
        {
            this.lstPopup.Name = "lstAutoComplete";
            this.lstPopup.Visible = false;
            this.lstPopup.KeyDown += new KeyEventHandler(this.lstPopup_KeyDown);
            this.lstPopup.Click += new EventHandler(this.lstPopup_Click);
        }

        public List<AutoCompleteEntry> Items
        {
            get
            {
                return this._lstItems;
            }
        }

        public BorderStyle PopupBorderStyle { get; set; }

        public Point PopupOffset { get; set; }

        public Color PopupSelectionBackColor { get; set; }

        public Color PopupSelectionForeColor { get; set; }

        public int PopupWidth { get; set; }

        /// <summary>
        /// Opens the list once the messages waiting now are handled, so the caller's work ends first.
        /// </summary>
        public void DelayedShowList()
        {
            // BeginInvoke needs a window handle, so before the handle exists this call does
            // nothing.
            if (this.IsHandleCreated)
                this.BeginInvoke(new MethodInvoker(this.ShowList));
        }

        public void ShowList()
        {
            Form frmOwner = this.FindForm();
            // When there are no items, or the box is not on a form, the list is hidden instead of
            // shown.
            if (this._lstItems.Count == 0 || frmOwner == null)
            {
                this.HideList();
                return;
            }

            this.lstPopup.Items.Clear();
            // The list is rebuilt from a copy of Items, so later changes to Items appear only on
            // the next ShowList.
            this.lstPopup.Items.AddRange(this._lstItems.ToArray());
            this.lstPopup.BorderStyle = this.PopupBorderStyle;
            this.lstPopup.Width = this.PopupWidth > 0 ? this.PopupWidth : this.Width;
            // The list shows at most 10 rows. For example, with ItemHeight 13, 3 items give 3*13+4
            // = 43, and 25 items are capped at 10*13+4 = 134.
            this.lstPopup.Height = Math.Min(this._lstItems.Count, 10) * this.lstPopup.ItemHeight + 4;

            // The list is parented to the form, not to the box's container, so its Location is in
            // form coordinates. It is added only once.
            if (this.lstPopup.Parent != frmOwner)
                frmOwner.Controls.Add(this.lstPopup);

            // The box's bottom-left corner is mapped from its parent's coordinates to the screen
            // and then to the form's client area, so the list lands just below the box however
            // deeply the box is nested. PopupOffset then shifts it.
            Point ptBelow = frmOwner.PointToClient(this.Parent.PointToScreen(new Point(this.Left, this.Bottom)));
            this.lstPopup.Location = new Point(ptBelow.X + this.PopupOffset.X, ptBelow.Y + this.PopupOffset.Y);
            this.lstPopup.Visible = true;
            this.lstPopup.BringToFront();
        }

        public void HideList()
        {
            this.lstPopup.Visible = false;
        }

        private void SelectEntry()
        {
            // The selection is read before the list is hidden. Focus returns to the box, and the
            // caret moves to the end of the inserted text.
            AutoCompleteEntry entry = this.lstPopup.SelectedItem as AutoCompleteEntry;
            this.HideList();
            this.Focus();
            if (entry != null)
            {
                this.Text = entry.DisplayName;
                this.SelectionStart = this.TextLength;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Down moves focus into the list and selects its first entry; Handled stops the box
            // from processing the key further. Escape hides the list but still passes through to
            // the base handler.
            if (this.lstPopup.Visible && e.KeyCode == Keys.Down)
            {
                this.lstPopup.Focus();
                this.lstPopup.SelectedIndex = 0;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.HideList();
            }
            base.OnKeyDown(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // The list stays open when focus leaves the box for the list itself; losing focus
            // anywhere else hides it.
            if (!this.lstPopup.Focused)
                this.HideList();
            base.OnLeave(e);
        }

        private void lstPopup_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter inserts the selected entry. Escape hides the list and returns focus to the box
            // without changing the text.
            if (e.KeyCode == Keys.Enter)
                this.SelectEntry();
            else if (e.KeyCode == Keys.Escape)
            {
                this.HideList();
                this.Focus();
            }
        }

        private void lstPopup_Click(object sender, EventArgs e)
        {
            this.SelectEntry();
        }
    }
}
