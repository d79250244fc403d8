/*
 * Looks up a default printer instance string for a Target in a fixed table with three entries,
 * using null as the fallback.
 */
using System.Collections.Generic;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Templates;
using EnumerableFixer;

namespace BEHRxGenerator.Printing.VC
{
    public class TargetToDefaultPrinterInstanceMapper : IMapper<Target, string>
    {
        /// <summary>
        /// The table is static and shared by all instances. It is only read after initialization,
        /// and targets such as NrmOrderForSignatureCii are not in it.
        /// </summary>
        private static readonly Dictionary<Target, string> _map = new Dictionary<Target, string>
            {
                { Target.NrmPrescription, "2" },
                { Target.NrmOrderForSignature, "4" },
                { Target.NrmReceipt, "5" }
            };

        public string Map(Target input)
        {
            return _map.GetOrDefault(input, null);
        }
    }
}
