using System.Collections.Generic;
using BEHRxGenerator.Templates;

namespace BEHRxGenerator.Printing
{
    public class PrintReasonItem
    {
        public string Code { get; private set; }
        public string Text { get; private set; }

        public PrintReasonItem(string code, string text)
        {
            Code = code;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>Why an item is printed (again), with the user's comment.</summary>
    public class PrintReason
    {
        public PrintReasonItem Item { get; private set; }
        public string Comment { get; set; }

        public PrintReason(PrintReasonItem item)
        {
            Item = item;
        }
    }

    /// <summary>The reasons offered for printing an item that needs one.</summary>
    internal class BasicPrintReasonRepository : IPrintReasonRepository
    {
        public IEnumerable<PrintReasonItem> GetReasons()
        {
            return new[]
            {
                new PrintReasonItem("L", "Original lost"),
                new PrintReasonItem("D", "Original damaged"),
                new PrintReasonItem("P", "Printer problem"),
                new PrintReasonItem("O", "Other")
            };
        }
    }

    /// <summary>One item of a batch with its templates and the printer and template chosen for it.</summary>
    public class BatchPrintItem
    {
        public IPrintable Printable { get; private set; }
        public IEnumerable<TemplateEntry> Templates { get; private set; }
        public Printer? SelectedPrinter { get; set; }
        public TemplateEntry SelectedTemplate { get; set; }

        public BatchPrintItem(IPrintable printable, IEnumerable<TemplateEntry> templates)
        {
            Printable = printable;
            Templates = templates;
        }
    }
}
