/*
 * Shows the items to print and lets the user pick a printer and one template per template type.
 * Every choice goes straight to the observer, which keeps the state. The observer then asks for a
 * preview, for the selections-required message or for closing. Template boxes are added later, at
 * run time, by SetTemplates. The mapper is used only for preview, turning a command into a
 * document that is disposed when the preview closes.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Templates;
using BEHRxGenerator.UI.Swf;

namespace BEHRxGenerator.Printing.Swf
{
    /// <summary>The print dialog: the items, the printer, a template per template type, preview.</summary>
    public class CustomPrintDialog : Form, ICustomPrintDialog
    {
        private readonly IMapper<PrintCommand, PrintDocument> _mapper;
        private ICustomPrintDialogObserver _observer;
        private TableLayoutPanel tblOptions;
        private ListBox lstItems;
        private ComboBox cboPrinter;
        private CheckBox chkMultiplePerPage;

        public CustomPrintDialog(IMapper<PrintCommand, PrintDocument> mapper)
        {
            _mapper = mapper;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "CustomPrintDialog";
            Text = "Print";
            Size = new System.Drawing.Size(480, 380);
            StartPosition = FormStartPosition.CenterScreen;
            tblOptions = DialogLayout.Table(this);
            lstItems = DialogLayout.Row(tblOptions, "Items:", new ListBox { Name = "lstItems", Height = 90 });
            cboPrinter = DialogLayout.Row(tblOptions, "Printer:", DialogLayout.Combo("cboPrinter"));
            cboPrinter.SelectedIndexChanged += (s, e) => _observer.PrinterSelected(cboPrinter.SelectedItem as Printer?);
            chkMultiplePerPage = DialogLayout.Row(tblOptions, null, new CheckBox { Name = "chkMultiplePerPage", Text = "Multiple per page", AutoSize = true });
            chkMultiplePerPage.CheckedChanged += (s, e) => _observer.MultiplePerPageChanged(chkMultiplePerPage.Checked);
            DialogLayout.Buttons(this,
                DialogLayout.Button("btnCancel", "Cancel", (s, e) => _observer.CancelActivated()),
                DialogLayout.Button("btnPrint", "Print", (s, e) => _observer.OkActivated()),
                DialogLayout.Button("btnPreview", "Preview", (s, e) => _observer.PreviewActivated()));
        }

        public void SetObserver(ICustomPrintDialogObserver observer)
        {
            _observer = observer;
        }

        public void SetItems(IEnumerable<IPrintable> items)
        {
            // Only each item's bucket name is listed, so the list is for display and is never read
            // back.
            lstItems.Items.AddRange(items.Select(i => (object)i.BucketName).ToArray());
        }

        public void SetPrinters(IEnumerable<Printer> printers, Printer? selected)
        {
            cboPrinter.Items.AddRange(printers.Cast<object>().ToArray());
            // Setting the selection raises SelectedIndexChanged, so the observer hears this
            // initial printer. The observer must already be set.
            if (selected.HasValue) cboPrinter.SelectedItem = selected.Value;
        }

        /// <summary>One template box per type, named cbo + its target (e.g. cboCiiPrescription).</summary>
        public void SetTemplates(TemplateType type, IEnumerable<TemplateEntry> templates, TemplateEntry selected)
        {
            // Each call appends a new row below the existing ones, in call order.
            var combo = DialogLayout.Row(tblOptions, type.Name + ":", DialogLayout.Combo("cbo" + type.Target));
            combo.DisplayMember = "Name";
            combo.Items.AddRange(templates.Cast<object>().ToArray());
            // The selection is set before the handler is attached, so the initial template is not
            // reported to the observer. Only the user's later changes are.
            if (selected != null) combo.SelectedItem = selected;
            combo.SelectedIndexChanged += (s, e) => _observer.TemplateSelected(type.Target, combo.SelectedItem as TemplateEntry);
        }

        public void SetMultiplePerPage(bool multiplePerPage)
        {
            chkMultiplePerPage.Checked = multiplePerPage;
        }

        public void ShowSelectionsRequired()
        {
            MessageBox.Show(this, "Choose a printer and a template for each template type.", Text);
        }

        public void ShowPreview(PrintCommand command)
        {
            // The preview gets a fresh document built from the command, and both are disposed
            // after the modal preview closes.
            using (var doc = _mapper.Map(command))
            using (var preview = new PrintPreviewDialog { Name = "PrintPreview", Document = doc })
                preview.ShowDialog(this);
        }

        public void Run()
        {
            ShowDialog();
        }
    }
}
