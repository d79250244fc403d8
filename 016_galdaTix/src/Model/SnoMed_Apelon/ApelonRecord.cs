/*
 * Carries six independent string values for one record, with no validation, defaults or behaviour;
 * every property starts as null until set.
 */
namespace galdaTix.Model.SnoMed_Apelon
{
    public class ApelonRecord
    {
        #region Public properties
        public string SnoMedCode { get; set; }
        public string SnoMedTerm { get; set; }
        public string Icd9_Icd10 { get; set; }
        public string IcdTerm { get; set; }
        public string ValueSet { get; set; }
        public string AlsoStore { get; set; }
        #endregion //Public properties
    }
}
