/*
 * Maps a print target to a fixed two-letter code through a static lookup table.
 */
using System.Collections.Generic;
using BEHRxGenerator.Mapping;

namespace BEHRxGenerator.Templates.VC
{
  internal class TargetToAbbreviationStringMapper : IMapper<Target, string>
  {
    static readonly Dictionary<Target, string> InstanceMap =
      new Dictionary<Target, string>
      {
        {Target.NrmPrescription, "PN"},
        {Target.CiiPrescription, "PC"},
        {Target.C35Prescription, "PF"},
        {Target.NrmOrderForSignature, "ON"},
        {Target.CiiOrderForSignature, "OC"},
        {Target.C35OrderForSignature, "OF"},
        {Target.NrmReceipt, "RN"},
        {Target.CiiReceipt, "RC"},
      };

    public string Map(Target input)
    {
      // For example, Target.CiiReceipt maps to "RC". Any target with no entry yields string.Empty
      // rather than throwing.
      return InstanceMap.TryGetValue(input, out var val) ? val : string.Empty;
    }
  }
}
