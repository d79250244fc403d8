/*
 * Edits printer preferences. A level, plus an entity for levels that have one, forms a target. A
 * template type and a printer under that target form the default printer. A prompt level and a
 * three-state checkbox form the print prompt setting. User changes go to the observer. Set methods
 * fill the controls under a loading flag, so values the observer pushes back are not reported
 * again. The printer list is built from the installed printers once, at construction.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using BEHRxGenerator.Parameters;
using BEHRxGenerator.Templates;
using BEHRxGenerator.UI.Swf;
using Medsphere.LongList;

namespace BEHRxGenerator.Printing.Swf
{
    /// <summary>
    /// Printer preferences: the default printer of a template type at a level (a division or
    /// location is picked from its list), and whether to prompt, at a level.
    /// </summary>
    public class PrinterPreferencesDialog : Form, IPrinterPreferencesDialog
    {
        /// <summary>
        /// This first printer entry means no printer. Choosing it reports OrderPrinterUnselected
        /// instead of a printer.
        /// </summary>
        private const string NO_PRINTER = "(none)";
        private readonly IParameterEntityRepository _entityRepo;
        private IPrinterPreferencesDialogObserver _observer;
        /// <summary>
        /// Only the printer box and the prompt checkbox check this flag. The other boxes always
        /// notify.
        /// </summary>
        private bool _loading;
        private TableLayoutPanel tblPrinter;
        private ComboBox cboLevel;
        private ComboBox cboEntity;
        private ComboBox cboTemplateType;
        private ComboBox cboPrinter;
        private ComboBox cboPromptLevel;
        private CheckBox chkPrompt;

        public PrinterPreferencesDialog(IParameterEntityRepository entityRepository)
        {
            _entityRepo = entityRepository;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "PrinterPreferencesDialog";
            Text = "Printer preferences";
            Size = new System.Drawing.Size(480, 320);
            StartPosition = FormStartPosition.CenterScreen;
            tblPrinter = DialogLayout.Table(this);
            cboLevel = DialogLayout.Row(tblPrinter, "Default printer for:", DialogLayout.Combo("cboLevel"));
            cboLevel.SelectedIndexChanged += (s, e) => LevelSelected();
            cboEntity = DialogLayout.Row(tblPrinter, "Division / location:", DialogLayout.Combo("cboEntity"));
            cboEntity.Enabled = false;
            cboEntity.SelectedIndexChanged += (s, e) =>
            {
                var item = (IItem)cboEntity.SelectedItem;
                if (item != null) _observer.OrderPrinterTargetSelected(ParameterTarget.CreateWithEntity((ParameterLevel)cboLevel.SelectedItem, new ParameterEntity(item.Id, item.Text)));
            };
            cboTemplateType = DialogLayout.Row(tblPrinter, "Template type:", DialogLayout.Combo("cboTemplateType"));
            cboTemplateType.DisplayMember = "Name";
            cboTemplateType.SelectedIndexChanged += (s, e) =>
            {
                if (cboTemplateType.SelectedItem != null) _observer.OrderPrinterTemplateTypeSelected((TemplateType)cboTemplateType.SelectedItem);
                else _observer.OrderPrinterTemplateTypeUnselected();
            };
            cboPrinter = DialogLayout.Row(tblPrinter, "Printer:", DialogLayout.Combo("cboPrinter"));
            cboPrinter.Items.Add(NO_PRINTER);
            cboPrinter.Items.AddRange(PrinterSettings.InstalledPrinters.Cast<string>().Select(n => (object)new Printer(n, n)).ToArray());
            cboPrinter.SelectedIndexChanged += (s, e) =>
            {
                if (_loading) return;
                if (cboPrinter.SelectedItem is Printer) _observer.OrderPrinterSelected((Printer)cboPrinter.SelectedItem);
                else _observer.OrderPrinterUnselected();
            };
            cboPromptLevel = DialogLayout.Row(tblPrinter, "Prompt setting for:", DialogLayout.Combo("cboPromptLevel"));
            cboPromptLevel.SelectedIndexChanged += (s, e) =>
            {
                if (cboPromptLevel.SelectedItem != null) _observer.PrintPromptLevelSelected((ParameterLevel)cboPromptLevel.SelectedItem);
                else _observer.PrintPromptLevelUnselected();
            };
            chkPrompt = DialogLayout.Row(tblPrinter, null, new CheckBox { Name = "chkPrompt", Text = "Show the print dialog when defaults are set", ThreeState = true, AutoSize = true });
            // Mono raises only CheckedChanged when Checked is set, only CheckStateChanged for indeterminate.
            System.EventHandler promptChanged = (s, e) =>
            {
                if (!_loading) _observer.PrintPromptChanged(chkPrompt.CheckState == CheckState.Indeterminate ? (bool?)null : chkPrompt.Checked);
            };
            chkPrompt.CheckStateChanged += promptChanged;
            chkPrompt.CheckedChanged += promptChanged;
            DialogLayout.Buttons(this,
                DialogLayout.Button("btnCancel", "Cancel", (s, e) => _observer.CancelActivated()),
                DialogLayout.Button("btnApply", "Apply", (s, e) => _observer.ApplyActivated()),
                DialogLayout.Button("btnOK", "OK", (s, e) => _observer.OkActivated()));
        }

        /// <summary>A level with entities (division, location) is chosen once one of them is picked.</summary>
        private void LevelSelected()
        {
            var level = (ParameterLevel)cboLevel.SelectedItem;
            // A null loader means the level has no entities, so the level alone is already a full
            // target.
            var loader = _entityRepo.GetLoader(level);
            cboEntity.Items.Clear();
            cboEntity.Enabled = loader != null;
            if (loader == null)
            {
                _observer.OrderPrinterTargetSelected(ParameterTarget.Create(level));
                return;
            }
            // With entities, the old target is withdrawn until the user picks an entity in the
            // entity box.
            _observer.OrderPrinterTargetUnselected();
            // The entity list is filled by calling the loader once with empty search text in the
            // forward direction.
            cboEntity.Items.AddRange(loader(string.Empty, Direction.Forward).Cast<object>().ToArray());
        }

        public void SetObserver(IPrinterPreferencesDialogObserver observer)
        {
            _observer = observer;
        }

        public void SetOrderPrinterLevels(IEnumerable<ParameterLevel> levels)
        {
            cboLevel.Items.AddRange(levels.Cast<object>().ToArray());
        }

        public void SetPrintPromptLevels(IEnumerable<ParameterLevel> levels)
        {
            cboPromptLevel.Items.AddRange(levels.Cast<object>().ToArray());
        }

        public void SetOrderPrinterTemplateTypes(IEnumerable<TemplateType> types)
        {
            cboTemplateType.Items.AddRange(types.Cast<object>().ToArray());
        }

        /// <summary>Shows the printer without telling the observer.</summary>
        public void SetDefaultOrderPrinter(Printer? printer)
        {
            _loading = true;
            // Matching is done by name because the box holds its own Printer values. A saved name
            // that is not installed falls back to "(none)", and so does a null printer.
            cboPrinter.SelectedItem = cboPrinter.Items.Cast<object>().FirstOrDefault(o => printer.HasValue && o is Printer && ((Printer)o).Name == printer.Value.Name) ?? NO_PRINTER;
            _loading = false;
        }

        public void SetPrintPrompt(bool? prompt)
        {
            _loading = true;
            // The mapping is null to Indeterminate, true to Checked and false to Unchecked.
            chkPrompt.CheckState = !prompt.HasValue ? CheckState.Indeterminate : prompt.Value ? CheckState.Checked : CheckState.Unchecked;
            _loading = false;
        }

        public void SetDefaultOrderPrinterSensitivity(bool sensitive)
        {
            cboLevel.Enabled = sensitive;
        }

        public void SetOrderPrinterTargetSensitivity(bool sensitive)
        {
            // This toggles the template type box.
            cboTemplateType.Enabled = sensitive;
        }

        public void SetOrderPrinterSensitivity(bool sensitive)
        {
            cboPrinter.Enabled = sensitive;
        }

        public void SetPrintPromptSensitivity(bool sensitive)
        {
            chkPrompt.Enabled = sensitive;
        }

        public bool ConfirmOkToClearPrinter()
        {
            return MessageBox.Show(this, "No printer is chosen: clear the default printer of this template type?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        public void Run()
        {
            ShowDialog();
        }
    }
}
