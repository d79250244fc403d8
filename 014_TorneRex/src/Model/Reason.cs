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
        /// Hash and equality both follow SNOMEDCode; with no code, identity hashing is used, while
        /// Equals still matches two reasons whose codes are both null.
        /// </summary>
        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(SNOMEDCode))
            {
                return SNOMEDCode.GetHashCode();
            }
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            Reason reason = obj as Reason;

            return reason != null && reason.SNOMEDCode == this.SNOMEDCode;
        }
        /// <summary>
        /// The term is what lists and pick lists display.
        /// </summary>
        public override string ToString()
        {
            return ReasonTerm;
        }
    }
}
