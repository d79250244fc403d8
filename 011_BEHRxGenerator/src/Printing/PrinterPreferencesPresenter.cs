/*
 * Runs a printer-preferences dialog as its observer. The constructor fills the dialog's level
 * lists and template types, which depend on whether the user is an administrator, then registers
 * itself as observer. Dialog events update the chosen prompt level and value, the printer level,
 * the template type and the printer, and stored values are read from the two repositories when a
 * level or template is picked. Apply and OK write the selections back, asking first when a printer
 * would be cleared. Execute runs the dialog and is called after construction.
 */
using System;
using System.Linq;
using BEHRxGenerator.Authorization;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Templates;
using BEHRxGenerator.Parameters;

namespace BEHRxGenerator.Printing
{
    internal class PrinterPreferencesPresenter : IPrinterPreferencesDialogObserver
    {
        public void OkActivated()
        {
            // If the clear-printer question is declined, the dialog stays open with its edits
            // kept.
            if (!DoApply())
                return;
            
            _dlg.Close();
        }

        public void ApplyActivated()
        {
            DoApply();
        }

        public void CancelActivated()
        {
            _dlg.Close();
        }

        public void PrintPromptLevelSelected(ParameterLevel level)
        {
            _promptLevel = level;
            UpdatePromptSensitivity();
            
            // Reading the stored value replaces any unsaved prompt edit; with no stored parameter
            // the prompt shows as null.
            var parameter = _promptRepo.Get((ParameterTarget) level);
            _printPrompt = parameter == null ? (bool?) null : parameter.Prompt;

            _dlg.SetPrintPrompt(_printPrompt);
        }

        public void PrintPromptLevelUnselected()
        {
            _promptLevel = null;
            UpdatePromptSensitivity();
        }

        public void OrderPrinterTargetSelected(ParameterTarget target)
        {
            _rxTarget = target;
            // With a template already chosen, the printer is read again for the new level so the
            // dialog matches it.
            if (_printerTemplate != null) OrderPrinterTemplateTypeSelected(_printerTemplate);
            UpdateRxSensitivity();
        }

        public void OrderPrinterTargetUnselected()
        {
            _rxTarget = null;
            UpdateRxSensitivity();
        }

        public void OrderPrinterTemplateTypeSelected(TemplateType template)
        {
            _printerTemplate = template;

            // The stored printer is read for the level chosen at this moment; changing the level
            // reads it again (OrderPrinterTargetSelected).
            var parameter = _printerSettingsRepo.Get(_rxTarget, template.Target);
            // A missing setting shows as no printer, which Apply later treats as clearing the
            // printer.
            _rxPrinter = parameter == null ? (Printer?) null : parameter.Printer;

            _dlg.SetDefaultOrderPrinter(_rxPrinter);
            UpdateRxSensitivity();
        }

        public void OrderPrinterTemplateTypeUnselected()
        {
            _printerTemplate = null;
            _rxPrinter = null;
            
            _dlg.SetDefaultOrderPrinter(_rxPrinter);
            UpdateRxSensitivity();
        }

        public void OrderPrinterSelected(Printer printer)
        {
            // Printer and prompt edits only change state here; nothing is stored until DoApply.
            _rxPrinter = printer;
        }

        public void OrderPrinterUnselected()
        {
            _rxPrinter = null;
        }

        public void PrintPromptChanged(bool? prompt)
        {
            _printPrompt = prompt;
        }

        public PrinterPreferencesPresenter(IPrinterPreferencesDialog dlg,
            IMapper<Target, TemplateType> targetToTtMapper,
            IParameterSettingRepository<DefaultPrinterParameter, Target> printerSettingsRepo,
            IParameterSettingRepository<PrintPromptParameter> printPromptRepo, 
            IAuthorizationService authorizationService)
        {
            _dlg = dlg;
            _printerSettingsRepo = printerSettingsRepo;
            _promptRepo = printPromptRepo;

            var isAdmin = authorizationService.IsAdministrator();
            var systemAndDivision = new[] {ParameterLevel.System, ParameterLevel.Division};
            var user = new[] {ParameterLevel.CurrentUser};
            var location = new[] {ParameterLevel.Location};
            // Administrators get System, Division, Location and CurrentUser in that order; others
            // get only CurrentUser, and the prompt list never includes Location.
            var levels = systemAndDivision.Concat(location).Concat(user).ToArray();
            _dlg.SetOrderPrinterLevels(isAdmin
                ? levels
                : user);
            _dlg.SetPrintPromptLevels(isAdmin
                ? systemAndDivision.Concat(user)
                : user);
            // One template type per Target enum value, each made by the mapper.
            _dlg.SetOrderPrinterTemplateTypes(Enum.GetValues(typeof (Target))
                .Cast<Target>()
                .Select(targetToTtMapper.Map));
            _dlg.SetDefaultOrderPrinterSensitivity(true);
            _dlg.SetObserver(this);
            // All selection fields start null, so both groups of dependent controls start
            // insensitive.
            UpdatePromptSensitivity();
            UpdateRxSensitivity();
        }

        public void Execute()
        {
            _dlg.Run();
        }

        private bool DoApply()
        {
            // Returning before the saves means a declined confirmation writes neither setting.
            if (!ConfirmChanges())
                return false;
            
            SavePrintPromptSetting();
            SaveRxSetting();
            return true;
        }

        private bool ConfirmChanges()
        {
            if (IsClearingPrescriptionPrinter())
                return ConfirmOkToClearPrinter();

            return true;
        }

        private bool ConfirmOkToClearPrinter()
        {
            return _dlg.ConfirmOkToClearPrinter();
        }

        private bool IsClearingPrescriptionPrinter()
        {
            // True whenever a printer level is chosen with no printer, even if no template is
            // chosen, in which case SaveRxSetting writes nothing.
            return _rxTarget != null && !_rxPrinter.HasValue;
        }

        private void UpdatePromptSensitivity()
        {
            _dlg.SetPrintPromptSensitivity(_promptLevel.HasValue);
        }

        private void UpdateRxSensitivity()
        {
            _dlg.SetOrderPrinterTargetSensitivity(_rxTarget != null);
            _dlg.SetOrderPrinterSensitivity(_printerTemplate != null);            
        }

        private void SavePrintPromptSetting()
        {
            if (!_promptLevel.HasValue)
                return;

            // Saved under the same level cast used for reading; a null prompt is stored as null.
            _promptRepo.Set((ParameterTarget) _promptLevel.Value, new PrintPromptParameter {Prompt = _printPrompt});
        }

        private void SaveRxSetting()
        {
            // Both a level and a template are needed, because the setting is keyed by the level
            // and the template's Target.
            if (_rxTarget == null || _printerTemplate == null)
                return;

            // With no printer chosen this stores a null printer, clearing it for that level and
            // template.
            _printerSettingsRepo.Set(_rxTarget, _printerTemplate.Target, new DefaultPrinterParameter {Printer = _rxPrinter});
        }


        private readonly IParameterSettingRepository<DefaultPrinterParameter, Target> _printerSettingsRepo;
        private readonly IParameterSettingRepository<PrintPromptParameter> _promptRepo;
        private readonly IPrinterPreferencesDialog _dlg;

        /// <summary>
        /// A null value in these fields means nothing is selected in the matching dialog control.
        /// </summary>
        private ParameterLevel? _promptLevel;
        private bool? _printPrompt;
        private ParameterTarget _rxTarget;
        private TemplateType _printerTemplate;
        private Printer? _rxPrinter;
    }
}
