/*
 * Chooses the signature target for a printable: the CII variant when its DEA field starts with
 * "2", otherwise the plain one.
 */
using BEHRxGenerator.Templates;

namespace BEHRxGenerator
{
    internal class DefaultPrintableTargetAutoDetector : IPrintableTargetAutoDetector
    {
        public Target? Detect(IPrintable printable)
        {
            // A null printable means no target can be detected.
            if(printable == null) return null;

            return printable.IsCii() ? Target.ForSignatureCii : Target.ForSignature;
        }
    }
}
