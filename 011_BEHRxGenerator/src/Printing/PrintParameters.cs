namespace BEHRxGenerator.Printing
{
    /// <summary>Whether the print dialog is shown when defaults exist; null when not set.</summary>
    public class PrintPromptParameter
    {
        public bool? Prompt { get; set; }
    }

    public class DefaultPrinterParameter
    {
        public Printer? Printer { get; set; }
    }

    public class DefaultTemplateEntryParameter
    {
        public string TemplateName { get; set; }
    }
}
