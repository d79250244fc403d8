/*
 * Supplies a fixed list of field IDs, each with a sample text, as field instances. The editor
 * offers the IDs for placing on a template, and the sample printable fills the fields with the
 * texts.
 */
using System.Collections.Generic;
using System.Linq;

namespace BEHRxGenerator.Templates.Mock
{
    /// <summary>The fields the prescription, order and receipt XML carry, with sample texts.</summary>
    public class FieldRepository : IFieldRepository
    {
        /// <summary>
        /// Each row is one field: column 0 is its ID and column 1 its sample text.
        /// </summary>
        private static readonly string[,] Fields =
        {
            {"PatientName", "DEMO,PATIENT"}, {"PatientDOB", "01-Jan-1960"}, {"PatientAddress", "100 MAIN ST, ANYTOWN"},
            {"HRN", "12345"}, {"OrderID", "4321"}, {"RxNum", "100234"}, {"DrugName", "AMOXICILLIN 500MG CAP"},
            {"Sig", "TAKE ONE CAPSULE BY MOUTH THREE TIMES A DAY"}, {"Quantity", "30"}, {"DaysSupply", "10"},
            {"Refills", "0"}, {"DEA", "0"}, {"ProviderName", "PROVIDER,DEMO"}, {"ProviderDEA", "AP1234563"},
            {"Pharmacy", "DEMO PHARMACY"}, {"FillDate", "14-Dec-2026"}, {"Price", "12.50"}, {"Total", "12.50"},
            {"PrintDateTime", "14-Dec-2026 10:30"}, {"FreeText1", ""}
        };

        public IEnumerable<IFieldInstance> GetAll()
        {
            // GetLength(0) is the row count; each call builds new instances in table order.
            return Enumerable.Range(0, Fields.GetLength(0)).Select(i => (IFieldInstance)new FieldInstance(Fields[i, 0], Fields[i, 1])).ToArray();
        }
    }
}
