/*
 * Turns printing parameters into stored strings and back. The print prompt is stored as "1", "0"
 * or empty. A default printer is stored by its name. A default template is stored by its name.
 */
using BEHRxGenerator.Serialization;

namespace BEHRxGenerator.Printing.VC
{
    /// <summary>"1" prompts, "0" does not, anything else is not set.</summary>
    class PrintPromptParameterSerializer : ISerializer<PrintPromptParameter>
    {
        public PrintPromptParameter Deserialize(string str)
        {
            // Only exact "1" and "0" count. For example, "yes", "" and null all give an unset
            // prompt, and unset saves back as "".
            return new PrintPromptParameter { Prompt = str == "1" ? true : str == "0" ? false : (bool?)null };
        }

        public string Serialize(PrintPromptParameter t)
        {
            return t.Prompt.HasValue ? (t.Prompt.Value ? "1" : "0") : string.Empty;
        }
    }

    /// <summary>The printer by its name; empty is no printer.</summary>
    class PrinterParameterSerializer<T> : ISerializer<T> where T : DefaultPrinterParameter, new()
    {
        public T Deserialize(string str)
        {
            // The name fills both Printer arguments, so a reloaded printer shows its name as its
            // display name.
            return new T { Printer = string.IsNullOrEmpty(str) ? (Printer?)null : new Printer(str, str) };
        }

        public string Serialize(T t)
        {
            return t.Printer.HasValue ? t.Printer.Value.Name : string.Empty;
        }
    }

    class DefaultTemplateEntryParameterSerializer : ISerializer<DefaultTemplateEntryParameter>
    {
        public DefaultTemplateEntryParameter Deserialize(string str)
        {
            // The string is kept as given. A null name saves as "" and reloads as "", not null.
            return new DefaultTemplateEntryParameter { TemplateName = str };
        }

        public string Serialize(DefaultTemplateEntryParameter t)
        {
            return t.TemplateName ?? string.Empty;
        }
    }
}
