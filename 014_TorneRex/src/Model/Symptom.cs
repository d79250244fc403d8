/*
 * Describes a symptom by SNOMED code, preferred term and ICD code, with a checked flag for
 * selection.
 */
namespace TorneRex.Model
{
    public class Symptom
    {
        #region Properties
        public string DescriptionID { get; set; }
        public string SNOMEDCode { get; set; }
        public string PreferredTerm { get; set; }
        public string ICDCode { get; set; }
        public bool IsChecked { get; set; }
        #endregion // Properties

        #region Constructors
        public Symptom(string snomedCode, string preferredTerm)
        {
            this.SNOMEDCode = snomedCode;
            this.PreferredTerm = preferredTerm;
        }

        /// <summary>
        /// Leaves the codes and the term null.
        /// </summary>
        public Symptom ()
        {
            IsChecked = false;
        }
        #endregion // Constructors

        #region Overriden Methods
        public override int GetHashCode()
        {
            return string.IsNullOrEmpty(SNOMEDCode) ? base.GetHashCode() : SNOMEDCode.GetHashCode();
        }

        /// <summary>
        /// Equality uses only SNOMEDCode, so symptoms sharing a code are equal whatever their term,
        /// ICD code or checked state; the hash matches this whenever the code is non-empty.
        /// </summary>
        public override bool Equals(object obj)
        {
            Symptom otherObj = obj as Symptom;
            return otherObj != null && otherObj.SNOMEDCode == this.SNOMEDCode;
        }

        public override string ToString ()
        {
            return PreferredTerm;
        }
        #endregion // Overriden Methods
    }
}
