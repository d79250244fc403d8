/*
 * Lets the user edit a list of batch items, one row each. Choosing a row copies its print flag,
 * printer and template into the edit controls. Editing a control writes back into the selected
 * item and redraws its row. The items themselves are the shared state that the observer reads when
 * OK is pressed. Multiple-per-page and the buttons go straight to the observer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BEHRxGenerator.Templates;
using BEHRxGenerator.UI.Swf;

namespace BEHRxGenerator.Printing.Swf
{
    /// <summary>The batch print dialog: per item whether to print it, its printer and its template.</summary>
    public class BatchPrintDialog : Form, IBatchPrintDialog
    {
        private IBatchPrintDialogObserver _observer;
        /// <summary>
        /// Starting with an empty array means the dialog works before SetItems is called, because
        /// no row can be selected yet.
        /// </summary>
        private BatchPrintItem[] _items = new BatchPrintItem[0];
        /// <summary>
        /// This is true while ShowSelected fills the controls, so their change events do not write
        /// the values back into the item.
        /// </summary>
        private bool _loading;
        private ListView lvItems;
        private CheckBox chkPrint;
        private ComboBox cboPrinter;
        private ComboBox cboTemplate;
        private CheckBox chkMultiplePerPage;

        public BatchPrintDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "BatchPrintDialog";
            Text = "Print orders";
            Size = new System.Drawing.Size(620, 420);
            StartPosition = FormStartPosition.CenterScreen;
            var table = DialogLayout.Table(this);
            lvItems = DialogLayout.Row(table, null, new ListView { Name = "lvItems", View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Height = 160 });
            lvItems.Columns.Add("Print", 50);
            lvItems.Columns.Add("Item", 220);
            lvItems.Columns.Add("Printer", 140);
            lvItems.Columns.Add("Template", 140);
            lvItems.SelectedIndexChanged += (s, e) => ShowSelected();
            chkPrint = DialogLayout.Row(table, null, new CheckBox { Name = "chkPrint", Text = "Print", AutoSize = true });
            chkPrint.CheckedChanged += (s, e) => Change(i => i.Printable.Print = chkPrint.Checked);
            cboPrinter = DialogLayout.Row(table, "Printer:", DialogLayout.Combo("cboPrinter"));
            cboPrinter.SelectedIndexChanged += (s, e) => Change(i => i.SelectedPrinter = cboPrinter.SelectedItem as Printer?);
            cboTemplate = DialogLayout.Row(table, "Template:", DialogLayout.Combo("cboTemplate"));
            cboTemplate.DisplayMember = "Name";
            cboTemplate.SelectedIndexChanged += (s, e) => Change(i => i.SelectedTemplate = cboTemplate.SelectedItem as TemplateEntry);
            chkMultiplePerPage = DialogLayout.Row(table, null, new CheckBox { Name = "chkMultiplePerPage", Text = "Multiple per page", AutoSize = true });
            chkMultiplePerPage.CheckedChanged += (s, e) => _observer.OnMultiplePerPageChanged(chkMultiplePerPage.Checked);
            DialogLayout.Buttons(this,
                DialogLayout.Button("btnCancel", "Cancel", (s, e) => _observer.CancelActivated()),
                DialogLayout.Button("btnOK", "Print", (s, e) => _observer.OkActivated()));
        }

        private BatchPrintItem Selected
        {
            // The row index is used as the array index, which holds because SetItems adds one row
            // per item in array order.
            get { return lvItems.SelectedIndices.Count == 0 ? null : _items[lvItems.SelectedIndices[0]]; }
        }

        private void ShowSelected()
        {
            var item = Selected;
            if (item == null) return;
            _loading = true;
            chkPrint.Checked = item.Printable.Print;
            // The cast to object makes the conditional give null when no printer is set, which
            // clears the box.
            cboPrinter.SelectedItem = item.SelectedPrinter.HasValue ? (object)item.SelectedPrinter.Value : null;
            // The template box is refilled for each selected item because each item offers its own
            // templates.
            cboTemplate.Items.Clear();
            cboTemplate.Items.AddRange(item.Templates.Cast<object>().ToArray());
            cboTemplate.SelectedItem = item.SelectedTemplate;
            _loading = false;
        }

        private void Change(System.Action<BatchPrintItem> change)
        {
            var item = Selected;
            // Events raised during loading or with no row selected are ignored.
            if (_loading || item == null) return;
            change(item);
            ShowRow(lvItems.SelectedIndices[0]);
        }

        private void ShowRow(int index)
        {
            var item = _items[index];
            var row = lvItems.Items[index];
            // Column 1, the item name, is written once by SetItems and is never refreshed here.
            row.SubItems[0].Text = item.Printable.Print ? "Yes" : "No";
            row.SubItems[2].Text = item.SelectedPrinter.HasValue ? item.SelectedPrinter.Value.DisplayName : "";
            row.SubItems[3].Text = item.SelectedTemplate == null ? "" : item.SelectedTemplate.Name;
        }

        public void SetObserver(IBatchPrintDialogObserver observer)
        {
            _observer = observer;
        }

        public void SetMultiplePerPage(bool multiplePerPage)
        {
            // Setting a different Checked value raises CheckedChanged, so the observer is told
            // about this value as well.
            chkMultiplePerPage.Checked = multiplePerPage;
        }

        public void SetItems(BatchPrintItem[] items, IEnumerable<Printer> printers)
        {
            _items = items;
            cboPrinter.Items.AddRange(printers.Cast<object>().ToArray());
            for (int i = 0; i < items.Length; i++)
            {
                // The empty cells are placeholders that ShowRow fills right after the row is
                // added.
                lvItems.Items.Add(new ListViewItem(new[] { "", items[i].Printable.BucketName, "", "" }));
                ShowRow(i);
            }
        }

        public void ShowSelectionsRequired()
        {
            MessageBox.Show(this, "Choose a printer and a template for each order to print.", Text);
        }

        public void Run()
        {
            ShowDialog();
        }
    }
}
