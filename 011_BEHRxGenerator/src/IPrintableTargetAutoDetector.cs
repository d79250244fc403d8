/*
 * Decides which template target a printable should be printed with; null means none was found.
 */
namespace BEHRxGenerator
{
    public interface IPrintableTargetAutoDetector
    {
        Templates.Target? Detect(IPrintable printable);
    }
}
