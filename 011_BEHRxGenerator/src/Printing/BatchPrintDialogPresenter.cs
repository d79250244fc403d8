/*
 * Runs a batch print of printable items. Execute gives each item its printer and template defaults
 * from parameter settings, then prints at once or shows the dialog. OkActivated runs either
 * directly or through the dialog observer. It keeps the items marked to print, requires a printer
 * and a template on each, closes the dialog, and sends one print command per printer and template
 * target. Execute must run first because it sets the items, callback and multiple-per-page flag
 * that OkActivated reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BEHRxGenerator.Parameters;
using BEHRxGenerator.Templates;
using BEHRxGenerator.UI;
using SELNONEX;

namespace BEHRxGenerator.Printing
{
  internal class BatchPrintDialogPresenter : IBatchPrintDialogObserver, IDialogObserver
  {
    BatchPrintItem[] _batchItems;
    bool _multiplePerPage;
    Action<Printer, IEnumerable<PrintItem>> _callback;

    readonly ICSS_Session _session;
    readonly IBatchPrintDialog _dlg;
    readonly IPrintService _printSvc;
    readonly IPrinterRepository _printerRepo;
    readonly ITemplateRepository _templateRepo;
    readonly IParameterSettingRepository<DefaultPrinterParameter, Target> _dfltPrinterRepo;
    readonly IParameterSettingRepository<DefaultTemplateEntryParameter, Target> _dfltTemplateRepo;
    readonly IParameterSettingRepository<PrintPromptParameter> _printPromptRepo;
    readonly IParameterSettingRepository<MultiplePerPageParameter> _multiPerPageSettingsRepo;

    public void OkActivated()
    {
      // Works on a copy so removing unselected items leaves _batchItems intact if the dialog stays
      // open.
      var batchItems = new List<BatchPrintItem>(_batchItems);

      if (!batchItems.Any(item => item.Printable.Print))
      {
        MessageBox.Show("No orders selected to print.");
        return;
      }
      
      // remove unselected items
      for (var i = batchItems.Count - 1; i >= 0; i--)
      {
        // Removing from the end leaves the indices still to be visited unchanged.
        if (!batchItems[i].Printable.Print) batchItems.RemoveAt(i);
      }

      var items = batchItems.ToArray();
      // If any selected item lacks a printer or a template, the dialog asks for them and no
      // printing happens.
      if (items.Any(i => !i.SelectedPrinter.HasValue || i.SelectedTemplate == null))
      {
        _dlg.ShowSelectionsRequired();
        return;
      }

      _dlg.Close();

      // For example, three items on printer A with two different template targets produce two
      // print commands.
      foreach (var group in items.GroupBy(i => i.SelectedPrinter))
      {
        if (!group.Key.HasValue) continue;

        var printer = group.Key.Value;

        foreach (var byTarget in group.GroupBy(pg => pg.SelectedTemplate.Target))
        {
          // This query is deferred, so each enumeration, including one made by the callback, calls
          // _templateRepo.Get again.
          var printItems = byTarget.Select(bi => new PrintItem(bi.Printable, _templateRepo.Get(bi.SelectedTemplate), bi.SelectedTemplate.Target));

          try
          {
            _printSvc.Execute(new PrintCommand(printer, printItems) { MultiplePerPage = _multiplePerPage, PrintedCallback = () => _callback(printer, printItems)});
          }
          catch (Exception ex)
          {
            // The error is traced and rethrown, so groups after the failing one are not printed.
            int traceId = _session.TraceBegin("BEHRxGenerator", "Error");
            _session.TraceAdd(traceId, "Error", true);
            _session.TraceAdd(traceId, ex.ToString(), false);
            _session.TraceEnd(traceId);
            throw;
          }
        }
      }
    }

    public void CancelActivated()
    {
      _dlg.Close();
    }

    /// <summary>
    /// Only stored here; the value is read when OK sends the print commands.
    /// </summary>
    public void OnMultiplePerPageChanged(bool multiplePerPage)
    {
      _multiplePerPage = multiplePerPage;
    }

    public BatchPrintDialogPresenter(
      IBatchPrintDialog dialog,
      ICSS_Session session,
      IPrintService printService,
      IPrinterRepository printerRepository,
      ITemplateRepository templateRepository,
      IParameterSettingRepository<DefaultPrinterParameter, Target> defaultPrinterSettingsRepository,
      IParameterSettingRepository<DefaultTemplateEntryParameter, Target> defaultTemplateSettingsRepository,
      IParameterSettingRepository<PrintPromptParameter> printPromptSettingsRepository,
      IParameterSettingRepository<MultiplePerPageParameter> multiplePerPageSettingsRepository)
    {
      _dlg = dialog;
      _session = session;
      _printSvc = printService;
      _printerRepo = printerRepository;
      _templateRepo = templateRepository;
      _dfltPrinterRepo = defaultPrinterSettingsRepository;
      _dfltTemplateRepo = defaultTemplateSettingsRepository;
      _printPromptRepo = printPromptSettingsRepository;
      _multiPerPageSettingsRepo = multiplePerPageSettingsRepository;

      // Registers this presenter so dialog events reach OkActivated, CancelActivated and
      // OnMultiplePerPageChanged.
      _dlg.SetObserver(this);
    }

    public void Execute(IEnumerable<Tuple<IPrintable, Target>> printItems, Action<Printer, IEnumerable<PrintItem>> callback)
    {
      // Each item's target selects the templates offered, the default printer and the default
      // template.
      _batchItems = printItems.Select(i => new BatchPrintItem(i.Item1, _templateRepo.GetAll(i.Item2)) { SelectedPrinter = GetDefaultPrinter(i.Item2), SelectedTemplate = GetDefaultTemplate(i.Item2)}).ToArray();
      _callback = callback;
      _multiplePerPage = _multiPerPageSettingsRepo.Get(ParameterLevel.All).MultiplePerPage;

      // Printing skips the dialog only when every item has both defaults and the Prompt setting is
      // explicitly false. A missing Prompt counts as true, so the dialog is shown.
      if (_batchItems.All(i => i.SelectedPrinter.HasValue  && i.SelectedTemplate != null) &&
        !_printPromptRepo.Get(ParameterLevel.All).Prompt.GetValueOrDefault(true))
      {
        OkActivated();
      }
      else
      {
        _dlg.SetMultiplePerPage(_multiplePerPage);
        _dlg.SetItems(_batchItems, _printerRepo.GetAll());
        _dlg.Run();
      }
    }

    TemplateEntry GetDefaultTemplate(Target target)
    {
      var param = _dfltTemplateRepo.Get(ParameterLevel.All, target);

      // Without a stored template name there is no default, and the user must pick one.
      if (param == null || string.IsNullOrEmpty(param.TemplateName)) return null;

      string name = param.TemplateName;
      // The stored name serves as both id and name, so the entry is not IsNew.
      return TemplateEntry.CreateExisting(name, target, name);
    }

    Printer? GetDefaultPrinter(Target target)
    {
      // The negated All is true when any known printer has the stored name. Otherwise null is
      // returned and the item starts with no printer.
      var param = _dfltPrinterRepo.Get(ParameterLevel.All, target);

      // check if the printer exists
      if (param != null && param.Printer != null && !_printerRepo.GetAll().All(p => p.Name != param.Printer.Value.Name)) return param.Printer;

      return null;
    }
  }
}
