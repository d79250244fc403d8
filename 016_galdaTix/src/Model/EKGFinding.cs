/*
 * Holds one EKG finding whose identity is its SNOMED code, while its description is what it shows
 * as text.
 */
using System;

namespace galdaTix.Model
{
    public class EKGFinding
    {
        public string SNOMEDCode { get; set; }
        public string Description { get; set; }
        public string DescriptionCode { get; set; }
        public string ICDCode { get; set; }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Equality and hashing both use only SNOMEDCode, so findings differing only in description
        /// count as equal in sets.
        /// </summary>
        public override int GetHashCode()
        {
            return SNOMEDCode == null ? 0 : SNOMEDCode.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var compare = obj as EKGFinding;
            return compare != null && compare.SNOMEDCode == SNOMEDCode;
        }
    }
}
