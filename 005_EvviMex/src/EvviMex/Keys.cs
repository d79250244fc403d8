/*
 * Holds the fixed strings shared by the rest of the program, plus two lookups that turn input
 * codes into a language code and a content service. Most constants are pieces of query strings in
 * the HL7 Infobutton URL parameter style, tag names, captions, messages and patterns. None of them
 * hold state.
 */
using System;

namespace EvviMex
{
    public static class Keys
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "SP" returns "es" but "sp", an empty string or
        /// null all fall to the default "en".
        /// </summary>
        public static string LangCodes(string code)
        {
            switch (code)
            {

                case "EN":
                    return "en";
                case "SP":
                    return "es";
                default:
                    return "en";
            }
        }

        /// <summary>
        /// Takes either a service name or a system name. ED_BUTTON or MEDLINEPLUS gives
        /// MEDLINEPLUS. CLINICALKEY, UPTODATE or INFO_BUTTON gives CLINICALKEY, so UPTODATE is
        /// never returned. Any other text, including null or "clinicalkey" in lower case, gives
        /// MEDLINEPLUS.
        /// </summary>
        public static string GetService(string system)
        {
            // Every switch branch assigns service again, so this first value is overwritten on
            // each path.
            String service = Services.MEDLINEPLUS;
            switch(system)
            {
                case Services.MEDLINEPLUS:
                case Systems.ED_BUTTON:
                    service = Services.MEDLINEPLUS;
                    break;
                case Services.CLINICALKEY:
                case Services.UPTODATE:
                case Systems.INFO_BUTTON:
                    service = Services.CLINICALKEY;
                    break;
                default:
                    service = Services.MEDLINEPLUS;
                    break;
            }
            return service;
        }

        public static class Services
        {
            public const String MEDLINEPLUS = "MEDLINEPLUS";
            public const String CLINICALKEY = "CLINICALKEY";
            public const String UPTODATE = "UPTODATE";
        }

        public static class Systems
        {
            public const String ED_BUTTON = "ED_BUTTON";
            public const String INFO_BUTTON = "INFO_BUTTON";
        }

        /// <summary>
        /// The constants ending in "=" expect a value to be appended, such as a code or display
        /// name. The code-system constants are complete key=value pairs. AGE fixes the unit as "a"
        /// and needs only the number after it.
        /// </summary>
        public static class MainSearchCriteriaStrings
        {
            public const string GENDERCODE = "patientPerson.administrativeGenderCode.c=";
            public const string AGE = "age.v.u=a&age.v.v=";
            public const string NAME = "mainSearchCriteria.v.dn=";
            public const string CODE = "mainSearchCriteria.v.c=";
            public const string ICD9 = "mainSearchCriteria.v.cs=2.16.840.1.113883.6.103";
            public const string ICD10 = "mainSearchCriteria.v.cs=2.16.840.1.113883.6.90";
            public const string CPT = "mainSearchCriteria.v.cs=2.16.840.1.113883.6.12";
            public const string RXNORM = "mainSearchCriteria.v.cs=2.16.840.1.113883.6.88";
            public const string NDC = "mainSearchCriteria.v.cs=2.16.840.1.113883.6.69";
            public const string LOINC = "mainSearchCriteria.v.cs=2.16.840.1.113883.6.1";
            public const string SNOMED = "mainSearchCriteria.v.cs=2.16.840.1.113883.6.96";
            public const string TEXT = "mainSearchCriteria.v.cs=2.16.840.1.113883.11.76";
            public const string LANGUAGE = "informationRecipient.languageCode.c=";
        }

        /// <summary>
        /// These are the two values defined for the close-notification strings, one for medication
        /// content and one for laboratory content.
        /// </summary>
        public static class NotifyOnCloseStrings
        {
            public const string Meds_Literature = "Medications-Literature";
            public const string Lab_Literature = "Laboratory-Literature";
        }

        public static class Types
        {
            public const string ICD = "ICD";
            public const string CPT = "CPT";
            public const string NDC = "NDC";
            public const string LAB = "LAB";
            public const string SNOMED = "SNOMED";
        }

        public static class EventNames
        {
            public const string INFOBUTTON = "INFOBUTTON";
            public const string INFOBUTTON_CLOSE = "INFOBUTTON.CLOSE";
        }

        public static class Tags
        {
            public const string SYSTEM = "SYSTEM";
            public const string TYPE = "TYPE";
            public const string TEXT = "TEXT";
            public const string CODE = "CODE";
            public const string SNOMED = "SNOMED";
            public const string NAME = "NAME";
            public const string LOINC = "LOINC";
            public const string LANG = "LANG";
            public const string USER_ID = "USER_ID";
            public const string SITE_ID = "SITE_ID";
            public const string RXCUI = "RXCUI";
            public const string NOTIFYINFOCLOSE = "NOTIFYINFOCLOSE";
        }

        /// <summary>
        /// These captions are titles for message boxes.
        /// </summary>
        public static class DialogCaptions
        {
            public const string InfoButtonCaption = "INFOBUTTON EventCallback";
            public const string ErrorBoxCaption = "Info Button Service Error";
            public const string VisitNotSelected = "Active Visit Not Selected";
            public const string VisitError = "Select Visit Error";
        }

        public static class RegexPatterns
        {
            /// <summary>
            /// Allows an upper-case letter A–T or V–Z, then a digit, then a letter or digit, then
            /// an optional dot with 1 to 4 more. "J45.909" and "J45" match, but "U07.1" and "j45"
            /// do not.
            /// </summary>
            public const string ICD10 = @"^[A-TV-Z][0-9][A-Z0-9](\.[A-Z0-9]{1,4})?$";
            /// <summary>
            /// Allows three digit forms: V plus two digits, three digits, or E plus three digits,
            /// each with an optional decimal part. "250.00" and "E880.9" match, but "E880.12" does
            /// not, because the E form allows only one decimal digit.
            /// </summary>
            public const string ICD9 = @"^(V\d{2}(\.\d{1,2})?|\d{3}(\.\d{1,2})?|E\d{3}(\.\d)?)$";
        }

        public static class ErrorMessages
        {
            public const string SessionError = "Unable to set m_gSession.";
            public const string SearchCriteriaError = "There is no search criteria.";
            public const string SiteUserError = "Unable to set SiteId and/or UserId";
            /// <summary>
            /// {0} is filled by string.Format, and the break before it is a bare carriage return
            /// rather than \r\n.
            /// </summary>
            public const string EncounterError = "Unable to load the Encounter Service.\r{0}";
            public const string ActiveVisitError = "An active visit has not been selected.\nAn active visit is required to update Patient Education Records.\nDo you wish to select an active visit?";
            /// <summary>
            /// The placeholders take, in order, the exception type, the method name and the module
            /// name.
            /// </summary>
            public const string GeneralError = "ERROR: An exception of type: {0} occurred in method: {1} in the following module: {2}";
        }

        public static class RegistryKeys
        {
            /// <summary>
            /// The verbatim string keeps the single backslashes that the registry subkey path
            /// needs.
            /// </summary>
            public const string HTTPShellOpenCommand = @"HTTP\shell\open\command";
        }
     

        public static class ProgIDStrings
        {
            public const string SITE = "CSS_Site.Site";
            public const string USER = "CSS_User.User";
            public const string ENCOUNTER = "CSS_Encounter.Encounter";
        }

        public static class RPCCalls
        {
            /// <summary>
            /// These RPC names are passed as they are, so the spacing and case must stay exact.
            /// </summary>
            public const string GetDefaultWebSite = "BEHWEB DEFSURL";
            public const string GetWebSiteList = "BEHWEB GETSITES";
        }

    }
}
