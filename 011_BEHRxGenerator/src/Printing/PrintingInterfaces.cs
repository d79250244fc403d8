/*
 * Contracts that connect the printing logic to its views. Services print a command, list printers
 * and list print reasons. Each dialog interface has an observer partner. The logic pushes data
 * into a dialog through its Set methods and then calls Run. The dialog reports user actions back
 * through its observer, including OK and cancel from IDialogObserver. The dialogs shown call their
 * observer without a null check, so SetObserver must come before Run and before any Set call that
 * changes a control.
 */
using System.Collections.Generic;
using BEHRxGenerator.Parameters;
using BEHRxGenerator.Templates;
using BEHRxGenerator.UI;

namespace BEHRxGenerator.Printing
{
    public interface IPrintService
    {
        void Execute(PrintCommand command);
    }

    public interface IPrinterRepository
    {
        IEnumerable<Printer> GetAll();
    }

    public interface IPrintSelector
    {
        /// <summary>
        /// The default may be absent, and the result may be absent too, so callers must handle a
        /// null printer.
        /// </summary>
        Printer? Select(Printer? @default);
    }

    /// <summary>
    /// This interface declares no members and serves only as a type.
    /// </summary>
    public interface IPrinterSelectionService
    {
    }

    public interface IPrintReasonRepository
    {
        IEnumerable<PrintReasonItem> GetReasons();
    }

    public interface IPrintReasonChooserDialogObserver : IDialogObserver
    {
        /// <summary>
        /// Selecting and clearing a reason are separate calls, so the observer always learns when
        /// no reason is chosen.
        /// </summary>
        void ReasonSelected(PrintReasonItem reason);
        void ReasonUnselected();
        void CommentsChanged(string comments);
    }

    public interface IPrintReasonChooserDialog
    {
        void SetReasons(IEnumerable<PrintReasonItem> reasons);
        /// <summary>
        /// This lets the observer keep OK disabled until its own rules, such as a chosen reason,
        /// are met.
        /// </summary>
        void SetOkSensitivity(bool sensitive);
        void SetObserver(IPrintReasonChooserDialogObserver observer);
        void Run();
        void Close();
    }

    public interface IBatchPrintDialogObserver : IDialogObserver
    {
        void OnMultiplePerPageChanged(bool multiplePerPage);
    }

    public interface IBatchPrintDialog
    {
        void SetObserver(IBatchPrintDialogObserver observer);
        void SetMultiplePerPage(bool multiplePerPage);
        /// <summary>
        /// The items array is kept by the dialog, and its order sets the row order of the list.
        /// </summary>
        void SetItems(BatchPrintItem[] items, IEnumerable<Printer> printers);
        void ShowSelectionsRequired();
        void Run();
        void Close();
    }

    public interface ICustomPrintDialogObserver : IDialogObserver
    {
        /// <summary>
        /// The printer is null when the printer box is cleared or holds something other than a
        /// Printer.
        /// </summary>
        void PrinterSelected(Printer? printer);
        void TemplateSelected(Target target, TemplateEntry template);
        void MultiplePerPageChanged(bool multiplePerPage);
        void PreviewActivated();
    }

    public interface ICustomPrintDialog
    {
        void SetObserver(ICustomPrintDialogObserver observer);
        void SetItems(IEnumerable<IPrintable> items);
        void SetPrinters(IEnumerable<Printer> printers, Printer? selected);
        /// <summary>
        /// The dialog shown adds one template box for each call, so each template type should be
        /// passed once.
        /// </summary>
        void SetTemplates(TemplateType type, IEnumerable<TemplateEntry> templates, TemplateEntry selected);
        void SetMultiplePerPage(bool multiplePerPage);
        void ShowSelectionsRequired();
        void ShowPreview(PrintCommand command);
        void Run();
        void Close();
    }

    public interface IPrinterPreferencesDialogObserver : IDialogObserver
    {
        void ApplyActivated();
        void PrintPromptLevelSelected(ParameterLevel level);
        void PrintPromptLevelUnselected();
        void OrderPrinterTargetSelected(ParameterTarget target);
        void OrderPrinterTargetUnselected();
        void OrderPrinterTemplateTypeSelected(TemplateType template);
        void OrderPrinterTemplateTypeUnselected();
        void OrderPrinterSelected(Printer printer);
        void OrderPrinterUnselected();
        /// <summary>
        /// Null means the prompt is left unset at this level, which is the checkbox's indeterminate
        /// state.
        /// </summary>
        void PrintPromptChanged(bool? prompt);
    }

    public interface IPrinterPreferencesDialog
    {
        void SetObserver(IPrinterPreferencesDialogObserver observer);
        void SetOrderPrinterLevels(IEnumerable<ParameterLevel> levels);
        void SetPrintPromptLevels(IEnumerable<ParameterLevel> levels);
        void SetOrderPrinterTemplateTypes(IEnumerable<TemplateType> types);
        void SetDefaultOrderPrinter(Printer? printer);
        void SetPrintPrompt(bool? prompt);
        void SetDefaultOrderPrinterSensitivity(bool sensitive);
        void SetOrderPrinterTargetSensitivity(bool sensitive);
        void SetOrderPrinterSensitivity(bool sensitive);
        void SetPrintPromptSensitivity(bool sensitive);
        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        bool ConfirmOkToClearPrinter();
        void Run();
        void Close();
    }
}
