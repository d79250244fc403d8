/*
 * Validates a print command and, when it passes, maps it to a print document and prints it. When
 * it fails, every message is joined and shown instead. Validation is lazy, and the document is
 * disposed once printing returns. The printer selection service here only keeps its selector and
 * its two settings repositories.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Messages;
using BEHRxGenerator.Parameters;
using BEHRxGenerator.Templates;

namespace BEHRxGenerator.Printing
{
    /// <summary>Prints a command as a print document; a command that cannot print is shown, not printed.</summary>
    internal class PrintService : IPrintService
    {
        private readonly IMapper<PrintCommand, PrintDocument> _mapper;
        private readonly PrintCommandValidator _validator;
        private readonly IMessageService _msgSvc;

        public PrintService(IMapper<PrintCommand, PrintDocument> mapper, PrintCommandValidator validator, IMessageService msgSvc)
        {
            _mapper = mapper;
            _validator = validator;
            _msgSvc = msgSvc;
        }

        public void Execute(PrintCommand command)
        {
            // ToArray runs the lazy validator to its end, so every failing check is collected. If
            // nothing fails, the result is an empty array and printing goes ahead.
            var errors = _validator.Validate(command).ToArray();
            if (errors.Length > 0)
            {
                // Messages come one per line in check order, for example "There is nothing to
                // print." followed by the printer message when both checks fail.
                _msgSvc.ShowError(string.Join(Environment.NewLine, errors));
                return;
            }
            // The mapper is called only after validation passes. The using block disposes the
            // document even when Print throws.
            using (var doc = _mapper.Map(command))
                doc.Print();
        }
    }

    internal class PrintCommandValidator
    {
        public IEnumerable<string> Validate(PrintCommand command)
        {
            // The checks do not stop each other: an empty item list still goes on to the template
            // and printer checks.
            if (!command.Items.Any())
                yield return "There is nothing to print.";
            if (command.Items.Any(i => i.Template == null))
                yield return "A template could not be found.";
            // This asks System.Drawing.Printing whether a printer of this name exists, so the
            // printer name is checked by the print system and not by this code.
            if (!new PrinterSettings { PrinterName = command.Printer.Name }.IsValid)
                yield return "The printer " + command.Printer.Name + " is not available.";
        }
    }

    /// <summary>The printer for a target: its default, or the user's choice when prompted.</summary>
    internal class PrinterSelectionService : IPrinterSelectionService
    {
        private readonly IPrintSelector _selector;
        /// <summary>
        /// Default printer settings are kept per Target, while prompt settings have no key.
        /// </summary>
        private readonly IParameterSettingRepository<DefaultPrinterParameter, Target> _dfltPrinterRepo;
        private readonly IParameterSettingRepository<PrintPromptParameter> _promptRepo;

        public PrinterSelectionService(IPrintSelector selector,
            IParameterSettingRepository<DefaultPrinterParameter, Target> defaultPrinterSettingsRepository,
            IParameterSettingRepository<PrintPromptParameter> printPromptSettingsRepository)
        {
            _selector = selector;
            _dfltPrinterRepo = defaultPrinterSettingsRepository;
            _promptRepo = printPromptSettingsRepository;
        }
    }
}
