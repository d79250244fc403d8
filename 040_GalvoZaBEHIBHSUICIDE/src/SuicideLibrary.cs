/*
 * Groups string-only structs that describe suicide event reporting data: entries for methods and
 * contributing factors, code set strings, a list row and the full set of form fields. Each
 * instance holds one of each of the first three structs as public fields. The other two structs
 * are only declared here, and callers create them wherever a list row or a form record is needed.
 * No member reads, checks or converts any value.
 */
using System.Windows.Forms;


namespace GalvoZa.BEH.IBH.SUICIDE
{
    public class SuicideLibrary
    {
        #region API
        /// <summary>
        /// Private constant that nothing in this class reads.
        /// </summary>
        private const string ModuleName = "GalvoZa.BEH.SUICIDE.SuicideLibrary";
        #endregion

        /// <summary>
        /// These are struct fields, so a write such as SuicideMethods.Gunshot = x changes this
        /// instance. Copying the field into a local and editing the copy leaves the instance
        /// unchanged.
        /// </summary>
        public SuicideLibrary.Methods_Definition SuicideMethods;
        public SuicideLibrary.Contributing_Factors_Definition SuicideContributingFactors;
        public SuicideLibrary.MHSS_SUICIDE_CODESETS_Definition SuicideCodeSets;

        #region Suicide Struct
        /// <summary>
        /// Holds one string per method kind, with Unknown and Other as catch-all entries.
        /// </summary>
        public struct Methods_Definition
        {
            #region .property
            public string Gunshot;
            public string Hanging;
            public string MotorVehicle;
            public string Jumping;
            public string StabbingLaceration;
            public string CarbonMonoxide;
            public string Overdose;
            public string Unknown;
            public string Other;
            #endregion
        }

        /// <summary>
        /// Holds thirteen string members, one per factor, and each starts as null.
        /// </summary>
        public struct Contributing_Factors_Definition
        {
            #region .property
            public string DeathOfFriendOrRelative;
            public string DivorceSeparationBreakupOfRelationship;
            public string FinancialStress;
            public string HistoryOfMentalIllness;
            public string HistoryOfPhysicalIllness;
            public string HistoryOfSubstanceAbuseDependence;
            public string Legal;
            public string OccupationalEducationalProblem;
            public string Other;
            public string SuicideOfFriendOrRelative;
            public string Unknown;
            public string VictimOfAbuseCurrent;
            public string VictimOfAbusePast;
            #endregion
        }

        /// <summary>
        /// Each member holds a whole code set as one string, and this struct sets no format for the
        /// entries inside it.
        /// </summary>
        public struct MHSS_SUICIDE_CODESETS_Definition
        {
            #region .property
            public string RelationshipStatusCodes;
            public string EducationLevelCodes;
            public string EmploymentStatusCodes;
            public string ActCodes;
            public string ActLocationCodes;
            public string PreviousAttemptsCodes;
            public string LethalityCodes;
            #endregion
        }

        /// <summary>
        /// The dates are stored as text rather than DateTime, so any code that reads this row must
        /// do its own parsing and ordering.
        /// </summary>
        public struct SuicideListView_Record_Definition
        {
            #region .property
            public string IEN;
            public string Patient;
            public string PatientIEN;
            public string DateOfAct;
            public string Provider;
            public string DateCreated;
            public string Act;
            #endregion
        }

        /// <summary>
        /// Answers with a single value are strings and answers with several values are string
        /// arrays. Unassigned arrays are null, not empty, so readers must check them before
        /// indexing or reading Length. Nothing here makes the Codes and Text arrays match in
        /// length.
        /// </summary>
        public struct MHSS_SUICIDE_FORMS_DataFields_Definition
        {
            #region .property
            public string strSuicideFormIEN;
            public string strPatientName;
            public string strDateCreated;
            public string strCaseNumber;
            public string strLocalCaseNumber;
            public string strProvider;
            public string strEmployedCode;
            public string strDateOfAct;
            public string strActCommunity;
            public string strRelationshipStatusCode;
            public string strRelationIfOther;
            public string strEducationCode;
            public string strHighestGradeCompleted;
            public string strActCode;
            public string strPreviousAttemptsCode;
            public string strLocationOfActCode;
            public string strLocationIfOther;
            public string strLethalityCode;
            public string strDisposition;
            public string strDispositionIfOther;
            public string strSubstanceUse;
            public string[] strMethodsCodes;
            public string[] strMethodOverdosedCodes;
            public string[] strMethodOverdosedText;
            public string[] strMethodOverdosedOtherText;
            public string strMethodIfOther;
            public string[] strDrugsAbusedCodes;
            public string[] strDrugsAbusedText;
            public string[] strDrugsAbusedOtherText;
            public string[] strContributingFactorsCodes;
            public string strContribFactorIfOther;
            public string strNarrative;
            #endregion
        }
        #endregion

        /// <summary>
        /// Leaves all three struct fields at their defaults, so every string in them is null until
        /// a caller assigns it.
        /// </summary>
        public SuicideLibrary()
        {
        }
    }
}
