/*
 * Holds a reason identified by its SNOMED code: equality and hashing compare SNOMEDCode alone, so
 * two reasons with different terms but the same code are equal, and the text shown is the term.
 */
using System;

namespace galdaTix.Model.Repository
{
    public class Reason
    {
        public string SNOMEDCode { get; set; }
        public string ReasonTerm { get; set; }

        public override int GetHashCode()
        {
            return SNOMEDCode == null ? 0 : SNOMEDCode.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var compare = obj as Reason;
            return compare != null && compare.SNOMEDCode == SNOMEDCode;
        }

        public override string ToString()
        {
            return ReasonTerm;
        }
    }
}
