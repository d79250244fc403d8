/*
 * A coded reason. Its SNOMEDCode is its identity for equality and hashing, and its ReasonTerm is
 * the text shown.
 */
namespace TorneRex.Model
{
    public class Reason
    {
        public string SNOMEDCode { get; set; }
        public string ReasonTerm { get; set; }

        public Reason()
        {

        }
        /// <summary>
        /// Hash and equality both follow SNOMEDCode; reasons with no code hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            if (SNOMEDCode != null)
            {
                return SNOMEDCode.GetHashCode();
            }
            return 0;
        }
        public override bool Equals(object obj)
        {
            Reason reason = obj as Reason;

            // The term is ignored. Two reasons with code "X" but different terms are equal, and
            // two reasons with null codes are equal to each other.
            return reason != null && reason.SNOMEDCode == this.SNOMEDCode;
        }
        public override string ToString()
        {
            // Returns the term, so list controls display it. The result is null if no term is set.
            return ReasonTerm;
        }
    }
}
