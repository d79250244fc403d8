/*
 * Gives each Target a TemplateType carrying the display name from its table.
 */
using System.Collections.Generic;
using BEHRxGenerator.Mapping;

namespace BEHRxGenerator.Templates
{
    public class TargetToTemplateTypeMapper : IMapper<Target, TemplateType>
    {
        private static readonly Dictionary<Target, string> Names = new Dictionary<Target, string>
        {
            {Target.NrmPrescription, "Prescription"},
            {Target.CiiPrescription, "Prescription (C-II)"},
            {Target.C35Prescription, "Prescription (C3-5)"},
            {Target.NrmOrderForSignature, "Order for signature"},
            {Target.CiiOrderForSignature, "Order for signature (C-II)"},
            {Target.C35OrderForSignature, "Order for signature (C3-5)"},
            {Target.NrmReceipt, "Receipt"},
            {Target.CiiReceipt, "Receipt (controlled)"},
        };

        public TemplateType Map(Target input)
        {
            // A Target missing from Names throws KeyNotFoundException, and the presenter maps
            // every value of the enum, so each value needs an entry.
            return new TemplateType(input, Names[input]);
        }
    }
}
