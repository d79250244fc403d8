using BEHRxGenerator.Printing;
using BEHRxGenerator.Templates;

namespace BEHRxGenerator
{
    public interface IStatusService
    {
        void SetStatus(string status);
    }

    public interface IRxPrintLog
    {
        void LogPrint(IPrintable printable, Target target, Printer printer, PrintReason reason);
    }

    /// <summary>The patient record behind a printable.</summary>
    public interface IFormGeneratorEntity
    {
    }

    /// <summary>A value a printable carries besides its fields.</summary>
    public interface IPrintableCustomValue
    {
    }
}
