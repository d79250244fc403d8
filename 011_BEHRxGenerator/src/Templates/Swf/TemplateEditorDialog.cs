/*
 * The WinForms side of the template editor: it shows and reads values and passes every user action
 * to the observer set by SetObserver, which must come before the form is shown. The presenter
 * pushes template lists and templates in and pulls the edits out through ReadTemplate and
 * ReadDates. Both show a message and report failure on a value that does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BEHRxGenerator.UI.Swf;
using Medsphere.FMDateTime;

namespace BEHRxGenerator.Templates.Swf
{
    /// <summary>
    /// The template editor: a template type and its templates, a new template's name, the active
    /// dates, font, page and margins (inches), and the fields by line and column.
    /// </summary>
    public class TemplateEditorDialog : Form, ITemplateEditorDialog
    {
        private readonly IDateTimeParser _dateParser;
        private ITemplateEditorDialogObserver _observer;
        /// <summary>
        /// True while the template list is changed in code, so its selection event does not call
        /// back into TemplateSelected and reload the template.
        /// </summary>
        private bool _loading;
        private ComboBox cboType;
        private ListBox lstTemplates;
        private TextBox txtNewName, txtActiveOn, txtInactiveOn, txtFontName, txtFontSize;
        private TextBox txtPageWidth, txtPageHeight, txtLeftMargin, txtTopMargin, txtRightMargin, txtBottomMargin;
        private ListView lvFields;
        private ComboBox cboField;
        private TextBox txtLabel, txtLine, txtColumn;

        public TemplateEditorDialog(IDateTimeParser dateParser)
        {
            _dateParser = dateParser;
            InitializeComponent();
        }

        /// <summary>
        /// Add field and Remove field change the field list directly and reach the presenter only
        /// through ReadTemplate; the other buttons only call the observer. Unlike the template
        /// list, the type combo is not muted by _loading.
        /// </summary>
        private void InitializeComponent()
        {
            Name = "TemplateEditorDialog";
            Text = "Print templates";
            Size = new System.Drawing.Size(760, 760);
            StartPosition = FormStartPosition.CenterScreen;
            var table = DialogLayout.Table(this);
            cboType = DialogLayout.Row(table, "Template type:", DialogLayout.Combo("cboType"));
            cboType.DisplayMember = "Name";
            cboType.SelectedIndexChanged += (s, e) => { if (cboType.SelectedItem != null) _observer.TemplateTypeSelected((TemplateType)cboType.SelectedItem); };
            lstTemplates = DialogLayout.Row(table, "Templates:", new ListBox { Name = "lstTemplates", DisplayMember = "Name", Height = 80 });
            lstTemplates.SelectedIndexChanged += (s, e) => { if (!_loading && lstTemplates.SelectedItem != null) _observer.TemplateSelected((TemplateEntry)lstTemplates.SelectedItem); };
            txtNewName = DialogLayout.Row(table, "New template name:", new TextBox { Name = "txtNewName" });
            txtActiveOn = DialogLayout.Row(table, "Active on:", new TextBox { Name = "txtActiveOn" });
            txtInactiveOn = DialogLayout.Row(table, "Inactive on:", new TextBox { Name = "txtInactiveOn" });
            txtFontName = DialogLayout.Row(table, "Font:", new TextBox { Name = "txtFontName" });
            txtFontSize = DialogLayout.Row(table, "Font size:", new TextBox { Name = "txtFontSize" });
            txtPageWidth = DialogLayout.Row(table, "Page width:", new TextBox { Name = "txtPageWidth" });
            txtPageHeight = DialogLayout.Row(table, "Page height:", new TextBox { Name = "txtPageHeight" });
            txtLeftMargin = DialogLayout.Row(table, "Left margin:", new TextBox { Name = "txtLeftMargin" });
            txtTopMargin = DialogLayout.Row(table, "Top margin:", new TextBox { Name = "txtTopMargin" });
            txtRightMargin = DialogLayout.Row(table, "Right margin:", new TextBox { Name = "txtRightMargin" });
            txtBottomMargin = DialogLayout.Row(table, "Bottom margin:", new TextBox { Name = "txtBottomMargin" });
            lvFields = DialogLayout.Row(table, "Fields:", new ListView { Name = "lvFields", View = View.Details, FullRowSelect = true, HideSelection = false, Height = 140 });
            lvFields.Columns.Add("Field", 140);
            lvFields.Columns.Add("Label", 160);
            lvFields.Columns.Add("Line", 50);
            lvFields.Columns.Add("Column", 60);
            cboField = DialogLayout.Row(table, "Field:", DialogLayout.Combo("cboField"));
            txtLabel = DialogLayout.Row(table, "Label:", new TextBox { Name = "txtLabel" });
            txtLine = DialogLayout.Row(table, "Line:", new TextBox { Name = "txtLine" });
            txtColumn = DialogLayout.Row(table, "Column:", new TextBox { Name = "txtColumn" });
            DialogLayout.Buttons(this,
                DialogLayout.Button("btnClose", "Close", (s, e) => _observer.CloseActivated()),
                DialogLayout.Button("btnSave", "Save", (s, e) => _observer.SaveActivated()),
                DialogLayout.Button("btnPreview", "Preview", (s, e) => _observer.PreviewActivated()),
                DialogLayout.Button("btnNew", "New", (s, e) => _observer.NewActivated(txtNewName.Text.Trim())),
                DialogLayout.Button("btnRemoveField", "Remove field", (s, e) => { foreach (ListViewItem i in lvFields.SelectedItems) lvFields.Items.Remove(i); }),
                DialogLayout.Button("btnAddField", "Add field", (s, e) => AddField()));
        }

        private void AddField()
        {
            int line, column;
            // Label may be empty, but line and column must parse as whole numbers.
            if (cboField.SelectedItem == null || !int.TryParse(txtLine.Text, out line) || !int.TryParse(txtColumn.Text, out column))
            {
                MessageBox.Show(this, "Choose a field and give its line and column as numbers.", Text);
                return;
            }
            AddField(new FieldConfiguration { TemplateItemID = (string)cboField.SelectedItem, Label = txtLabel.Text, Line = line, Column = column });
        }

        private void AddField(FieldConfiguration f)
        {
            // The Tag keeps the FieldConfiguration itself for ReadTemplate; the four texts are for
            // display only.
            lvFields.Items.Add(new ListViewItem(new[] { f.TemplateItemID, f.Label, f.Line.ToString(), f.Column.ToString() }) { Tag = f });
        }

        public void SetObserver(ITemplateEditorDialogObserver observer)
        {
            _observer = observer;
        }

        public void SetTemplateTypes(IEnumerable<TemplateType> types)
        {
            cboType.Items.AddRange(types.Cast<object>().ToArray());
        }

        public void SetFieldIds(IEnumerable<string> fieldIds)
        {
            cboField.Items.AddRange(fieldIds.Cast<object>().ToArray());
        }

        public void SetTemplates(IEnumerable<TemplateEntry> entries)
        {
            _loading = true;
            lstTemplates.Items.Clear();
            lstTemplates.Items.AddRange(entries.Cast<object>().ToArray());
            _loading = false;
        }

        public void ShowTemplate(TemplateEntry entry, Template template)
        {
            _loading = true;
            lstTemplates.SelectedItem = entry;
            _loading = false;
            // A null entry, as for a newly chosen type, blanks both dates.
            txtActiveOn.Text = entry != null && entry.ActiveOn.HasValue ? entry.ActiveOn.Value.ToString() : "";
            txtInactiveOn.Text = entry != null && entry.InactiveOn.HasValue ? entry.InactiveOn.Value.ToString() : "";
            txtFontName.Text = template.FontFamily;
            txtFontSize.Text = template.FontEmSize.ToString();
            txtPageWidth.Text = template.PageWidth.ToString();
            txtPageHeight.Text = template.PageHeight.ToString();
            txtLeftMargin.Text = template.LeftMargin.ToString();
            txtTopMargin.Text = template.TopMargin.ToString();
            txtRightMargin.Text = template.RightMargin.ToString();
            txtBottomMargin.Text = template.BottomMargin.ToString();
            lvFields.Items.Clear();
            // The shown template's own FieldConfiguration objects are tagged, so a template read
            // back shares them.
            template.Items.ForEach(AddField);
        }

        public Template ReadTemplate()
        {
            var t = new Template { FontFamily = txtFontName.Text };
            var numbers = new[] { txtFontSize, txtPageWidth, txtPageHeight, txtLeftMargin, txtTopMargin, txtRightMargin, txtBottomMargin };
            var values = new float[numbers.Length];
            for (int i = 0; i < numbers.Length; i++)
                if (!float.TryParse(numbers[i].Text, out values[i]))
                {
                    // Boxes are parsed in the order of numbers, and values follows that order.
                    // Substring(3) drops the txt prefix, so txtPageWidth gives "PageWidth must be
                    // a number", and parsing stops at that box.
                    MessageBox.Show(this, numbers[i].Name.Substring(3) + " must be a number.", Text);
                    return null;
                }
            t.FontEmSize = values[0];
            t.PageWidth = values[1];
            t.PageHeight = values[2];
            t.LeftMargin = values[3];
            t.TopMargin = values[4];
            t.RightMargin = values[5];
            t.BottomMargin = values[6];
            t.Items.AddRange(lvFields.Items.Cast<ListViewItem>().Select(i => (FieldConfiguration)i.Tag));
            return t;
        }

        public bool ReadDates(TemplateEntry entry)
        {
            DateTime? active = _dateParser.Parse(txtActiveOn.Text), inactive = _dateParser.Parse(txtInactiveOn.Text);
            // Text that does not parse fails, while a blank box is allowed. On failure the entry
            // keeps its old dates, since both are set only after both pass.
            if ((txtActiveOn.Text.Trim().Length > 0 && !active.HasValue) || (txtInactiveOn.Text.Trim().Length > 0 && !inactive.HasValue))
            {
                MessageBox.Show(this, "Enter the dates as dates (e.g. 12/14/2026 or T+1).", Text);
                return false;
            }
            entry.ActiveOn = active;
            entry.InactiveOn = inactive;
            return true;
        }

        public void Run()
        {
            ShowDialog();
        }
    }
}
