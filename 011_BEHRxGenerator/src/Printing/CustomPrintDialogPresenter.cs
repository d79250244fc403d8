/*
 * Drives the print dialog for a batch of printables and prints them. Execute pairs every item with
 * a target and loads a default template per distinct target, a default printer and the
 * multiple-per-page flag. It then either prints at once or fills the dialog and runs it. The
 * dialog reports choices back through the observer methods, which only update these fields. OK and
 * Preview read those fields, so Execute must run first, and each Execute replaces the previous
 * batch's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BEHRxGenerator.Parameters;
using BEHRxGenerator.Templates;

namespace BEHRxGenerator.Printing
{
    /// <summary>
    /// Prints a set of items on one printer, each with the template of its target (normal, C-II or
    /// C3-5 by its DEA field). The dialog is skipped when the printer and every template have defaults
    /// and prompting is off.
    /// </summary>
    internal class CustomPrintDialogPresenter : ICustomPrintDialogObserver
    {
        Tuple<IPrintable, Target>[] _items;
        Dictionary<Target, TemplateEntry> _templates;
        Printer? _printer;
        bool _multiplePerPage;
        Action<Printer, IEnumerable<PrintItem>> _callback;

        readonly ICustomPrintDialog _dlg;
        readonly IPrintService _printSvc;
        readonly IPrinterRepository _printerRepo;
        readonly ITemplateRepository _templateRepo;
        readonly IParameterSettingRepository<PrintPromptParameter> _printPromptRepo;
        readonly IParameterSettingRepository<DefaultTemplateEntryParameter, Target> _dfltTemplateRepo;
        readonly IParameterSettingRepository<DefaultPrinterParameter, Target> _dfltPrinterRepo;
        readonly IParameterSettingRepository<MultiplePerPageParameter> _multiPerPageSettingsRepo;

        public CustomPrintDialogPresenter(ICustomPrintDialog dialog,
            IPrintService printService,
            IPrinterRepository printerRepository,
            ITemplateRepository templateRepository,
            IParameterSettingRepository<PrintPromptParameter> printPromptSettingsRepository,
            IParameterSettingRepository<DefaultTemplateEntryParameter, Target> defaultTemplateSettingsRepository,
            IParameterSettingRepository<DefaultPrinterParameter, Target> defaultPrinterSettingsRepository,
            IParameterSettingRepository<MultiplePerPageParameter> multiplePerPageSettingsRepository)
        {
            _dlg = dialog;
            _printSvc = printService;
            _printerRepo = printerRepository;
            _templateRepo = templateRepository;
            _printPromptRepo = printPromptSettingsRepository;
            _dfltTemplateRepo = defaultTemplateSettingsRepository;
            _dfltPrinterRepo = defaultPrinterSettingsRepository;
            _multiPerPageSettingsRepo = multiplePerPageSettingsRepository;

            // The presenter registers itself as observer so the dialog's events reach the methods
            // below.
            _dlg.SetObserver(this);
        }

        public void Execute(IEnumerable<IPrintable> printables, Target nrmTarget, Target ciiTarget, Target c35Target, Action<Printer, IEnumerable<PrintItem>> callback)
        {
            // C-II is tested before C3-5, so an item that reports both goes to the C-II target;
            // anything else gets the normal target.
            _items = printables.Select(p => Tuple.Create(p, p.IsCii() ? ciiTarget : p.IsC35() ? c35Target : nrmTarget)).ToArray();
            _callback = callback;
            var targets = _items.Select(i => i.Item2).Distinct().ToArray();
            _templates = targets.ToDictionary(t => t, GetDefaultTemplate);
            // The printer comes from the first target, in order of first appearance among the
            // items, whose saved printer is still available; with none, _printer stays null.
            _printer = targets.Select(GetDefaultPrinter).FirstOrDefault(p => p.HasValue);
            _multiplePerPage = _multiPerPageSettingsRepo.Get(ParameterLevel.All).MultiplePerPage;

            // A missing prompt value counts as true. The dialog is skipped only when prompting is
            // explicitly off and a printer and every template already have defaults.
            if (HasSelections() && !_printPromptRepo.Get(ParameterLevel.All).Prompt.GetValueOrDefault(true))
            {
                Print();
                return;
            }

            var typeMapper = new TargetToTemplateTypeMapper();
            _dlg.SetItems(_items.Select(i => i.Item1));
            _dlg.SetPrinters(_printerRepo.GetAll(), _printer);
            foreach (var t in targets)
                _dlg.SetTemplates(typeMapper.Map(t), _templateRepo.GetAll(t), _templates[t]);
            _dlg.SetMultiplePerPage(_multiplePerPage);
            _dlg.Run();
        }

        public void OkActivated()
        {
            if (!HasSelections())
            {
                _dlg.ShowSelectionsRequired();
                return;
            }

            _dlg.Close();
            Print();
        }

        public void CancelActivated()
        {
            _dlg.Close();
        }

        public void PreviewActivated()
        {
            if (!HasSelections())
            {
                _dlg.ShowSelectionsRequired();
                return;
            }

            // HasSelections above guarantees _printer has a value here.
            _dlg.ShowPreview(new PrintCommand(_printer.Value, GetPrintItems()) { MultiplePerPage = _multiplePerPage });
        }

        public void PrinterSelected(Printer? printer)
        {
            _printer = printer;
        }

        public void TemplateSelected(Target target, TemplateEntry template)
        {
            _templates[target] = template;
        }

        public void MultiplePerPageChanged(bool multiplePerPage)
        {
            _multiplePerPage = multiplePerPage;
        }

        bool HasSelections()
        {
            // Any target without a template, or no printer, keeps OK and Preview from going on;
            // this is also what forces the dialog when defaults are missing.
            return _printer.HasValue && _templates.Values.All(t => t != null);
        }

        PrintItem[] GetPrintItems()
        {
            // Template entries are resolved to full templates through the repository on each call,
            // so preview and print load them afresh.
            var templates = _templates.ToDictionary(t => t.Key, t => _templateRepo.Get(t.Value));
            return _items.Select(i => new PrintItem(i.Item1, templates[i.Item2], i.Item2)).ToArray();
        }

        void Print()
        {
            var printer = _printer.Value;
            var printItems = GetPrintItems();
            // printer and printItems are captured as locals so the callback gets the same printer
            // and items that were sent, even if the fields change later.
            _printSvc.Execute(new PrintCommand(printer, printItems) { MultiplePerPage = _multiplePerPage, PrintedCallback = () => _callback(printer, printItems) });
        }

        TemplateEntry GetDefaultTemplate(Target target)
        {
            var param = _dfltTemplateRepo.Get(ParameterLevel.All, target);

            // An unset or empty template name yields null, which leaves that target unselected.
            if (param == null || string.IsNullOrEmpty(param.TemplateName)) return null;

            return TemplateEntry.CreateExisting(param.TemplateName, target, param.TemplateName);
        }

        Printer? GetDefaultPrinter(Target target)
        {
            var param = _dfltPrinterRepo.Get(ParameterLevel.All, target);

            // A saved printer is used only if a printer with the same Name is still in the
            // repository's list; otherwise null.
            if (param != null && param.Printer != null && _printerRepo.GetAll().Any(p => p.Name == param.Printer.Value.Name)) return param.Printer;

            return null;
        }
    }
}
