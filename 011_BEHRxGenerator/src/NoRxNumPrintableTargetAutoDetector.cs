/*
 * Returns an order-for-signature target only when the printable's RxNum field is missing or blank,
 * and null when RxNum has text. IsCii picks between the CII and standard variants.
 */
using BEHRxGenerator.Templates;

namespace BEHRxGenerator
{
    public class NoRxNumPrintableTargetAutoDetector : IPrintableTargetAutoDetector
    {
        private const string RX_NUM_FIELD = "RxNum";

        public Target? Detect(IPrintable printable)
        {
            IFieldInstance rxNumField = printable[RX_NUM_FIELD];

            // A missing field and a field with empty text are treated the same, so only non-empty
            // text stops detection.
            if (rxNumField != null && !string.IsNullOrEmpty(rxNumField.Text))
            {
                return null;
            }

            return GetOrderForSignatureTarget(printable);
        }

        private static Target? GetOrderForSignatureTarget(IPrintable printable)
        {
            return printable.IsCii() ? Target.NrmOrderForSignatureCii : Target.NrmOrderForSignature;
        }
    }
}
