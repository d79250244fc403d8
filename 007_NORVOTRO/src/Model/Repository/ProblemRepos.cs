/*
 * Wraps the RPC calls behind a patient's problem list as static methods over one shared
 * IRpcClient. The calls cover qualifier and treatment lookups, purposes of visit, injuries,
 * education, visit instructions, OB notes, care plans, CPT codes, security checks and parameters.
 * Each method builds ^-joined request strings with Params and IEN, calls CallString or CallList,
 * and maps the reply rows onto record objects. GetOperationResult turns single-string write
 * replies into an OperationResult, where a leading '-' marks failure. Lookup lists are held in
 * static dictionaries that each Get call rebuilds, and parameter reads can go through a per-key
 * cache. The current patient, user and session are fetched from VCInit on each access, and
 * IsBEHPovCvg is set once from the assembly name.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using NORVOTRO.Interface.Rpc;
using NORVOTRO.Util;
using NORVOTRO.ViewModel;
using NORVOTRO.VueCentric.Logging;
using NORVOTRO.VueCentric.Rpc;
using SELNONEX;
using CSS_Patient;
using CSS_User;
using FENLEVEL.VC.Common;

#endregion

namespace NORVOTRO.Model.Repository
{
    [Guid("E925531D-1789-4873-B5B8-2E1AC65C5872")]
    public class ProblemRepos
    {
        #region Static Initializer

        /// <summary>
        /// Runs once before the class is first used. It creates the single RPC client that every
        /// method shares and stores the assembly-name check in IsBEHPovCvg, so the flag is ready
        /// before any call reads it.
        /// </summary>
        static ProblemRepos()
        {
            RPCClient = new RpcClient();
            // GetBEHPovCvg is a property, so its value is taken here at type initialization; the
            // public setter on IsBEHPovCvg can still change it later.
            IsBEHPovCvg = GetBEHPovCvg;
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// The one client every method uses; it is created in the static constructor and never
        /// replaced.
        /// </summary>
        private static readonly IRpcClient RPCClient;
        /// <summary>
        /// Filled by LoadAsthmaClassifications and read by GetAsthmaClassification, so it holds
        /// only the classifications of the last ICD/SNOMED pair queried.
        /// </summary>
        private static Dictionary<string, AsthmaClassRecord> _classifications;
        /// <summary>
        /// Each lookup cache is replaced wholesale by its Load method. Entries are keyed by term,
        /// or by SNOMEDDesc for treatments, and the first record is kept when the server returns a
        /// repeated key.
        /// </summary>
        private static Dictionary<string, TreatmentRecord> _treatmentRecords;
        private static Dictionary<string, QualifierRecord> _episodicityRecords;
        private static Dictionary<string, QualifierRecord> _severityRecords;
        private static Dictionary<string, QualifierRecord> _clinicalCourseRecords;
        private static Dictionary<string, QualifierRecord> _findingSiteRecords;
        /// <summary>
        /// Each flag is set to true by the matching Load method when it drops a repeated key. This
        /// class only ever sets these flags to true, so a raised flag stays raised across later
        /// loads unless other code clears it.
        /// </summary>
        public static bool HasDuplicateEpisodicities;
        public static bool HasDuplicateSeverities;
        public static bool HasDuplicateClinicalCourses;
        public static bool HasDuplicateFindingSites;
        public static bool HasDuplicateTreatments;

        /// <summary>
        /// Backing store for GetCachedValue, keyed by the RPC name plus each argument joined with
        /// '^'. This class adds entries but never removes them, so they live as long as the static
        /// field.
        /// </summary>
        private static readonly Dictionary<string, string> CachedValues = new Dictionary<string, string>();
        #endregion

        #region Constructor

        /// <summary>
        /// Private, so no instance can be created; every member is static.
        /// </summary>
        private ProblemRepos()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// These three properties ask VCInit again on every access, so the current user, patient
        /// and session are read at call time rather than captured once.
        /// </summary>
        private static ICSS_User Provider
        {
            get { return VCInit.VCUser(); }
        }

        private static ICSS_Patient Patient
        {
            get { return VCInit.VCPatient(); }
        }

        private static ICSS_Session Session
        {
            get { return VCInit.VCSession(); }
        }

        /// <summary>
        /// Returns a brand-new NewEncounter on every access, so each read of Encounter.IEN inside a
        /// loop works on a separate object.
        /// </summary>
        private static NewEncounter Encounter
        {
            get { return new NewEncounter(); }
        }

        public static List<ReadinessRecord> ReadinessRecords { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Get the static list of episodicities
        /// </summary>
        /// <returns></returns>
        public static List<QualifierRecord> GetStaticEpisodicities()
        {
            // Every call queries the server again. The returned list is new, but its records are
            // the same objects held in the cache.
            LoadEpisodicities();
            return _episodicityRecords.Values.ToList();
        }

        /// <summary>
        /// Builds into a local dictionary and assigns the field only at the end, so the previous
        /// cache is kept if CallList throws. The first three ^ pieces of each row give term,
        /// description ID and concept ID. Type "E" is what SetAsPOV and SetAsPOVSpecial later
        /// search for among a problem's qualifiers.
        /// </summary>
        private static void LoadEpisodicities()
        {
            var episodicityRecords = new Dictionary<string, QualifierRecord>();
            foreach (var result in RPCClient.CallList("BGOSNLK SUBSET", "EHR IPL POV EPISODICITIES"))
            {
                var record = new QualifierRecord
                {
                    Term = result.Piece("^", 1),
                    SNOMEDDescID = result.Piece("^", 2),
                    SNOMEDConceptID = result.Piece("^", 3),
                    Type = "E",
                    Delete = "0"
                };

                // Dictionary.Add throws on a repeated term. The bare catch swallows that, keeps
                // the earlier record and raises HasDuplicateEpisodicities instead of aborting the
                // load. For example, two rows for the same term leave one entry and set the flag.
                try
                {
                    episodicityRecords.Add(record.Term, record);
                }
                catch
                {
                    HasDuplicateEpisodicities = true;
                }
            }
            _episodicityRecords = episodicityRecords;
        }

        /// <summary>
        /// Follows the same reload-then-copy pattern as GetStaticEpisodicities, with records typed
        /// "S".
        /// </summary>
        public static List<QualifierRecord> GetSeverities()
        {
            LoadSeverities();
            return _severityRecords.Values.ToList();
        }

        private static void LoadSeverities()
        {
            var severityRecords = new Dictionary<string, QualifierRecord>();
            foreach (var result in RPCClient.CallList("BGOSNLK SUBSET", "EHR IPL SEVERITY"))
            {
                var record = new QualifierRecord
                {
                    Term = result.Piece("^", 1),
                    SNOMEDDescID = result.Piece("^", 2),
                    SNOMEDConceptID = result.Piece("^", 3),
                    Type = "S",
                    Delete = "0"
                };

                // A repeated severity term keeps its first record and raises
                // HasDuplicateSeverities.
                try
                {
                    severityRecords.Add(record.Term, record);
                }
                catch
                {
                    HasDuplicateSeverities = true;
                }
            }
            _severityRecords = severityRecords;
        }

        public static List<QualifierRecord> GetClinicalCourses()
        {
            LoadClinicalCourses();
            var list = _clinicalCourseRecords.Values.ToList();
            // Ordinal comparison sorts by character code, so it is case-sensitive and
            // culture-independent. For example, "Zoster" sorts before "acute" because 'Z' comes
            // before 'a'.
            list.Sort((x, y) => string.CompareOrdinal(x.Term, y.Term));
            return list;
        }

        /// <summary>
        /// Clinical-course qualifiers are typed "C"; repeated terms are dropped and
        /// HasDuplicateClinicalCourses is raised, as in the other loads.
        /// </summary>
        private static void LoadClinicalCourses()
        {
            var clinicalCourseRecords = new Dictionary<string, QualifierRecord>();
            foreach (var result in RPCClient.CallList("BGOSNLK SUBSET", "EHR IPL CLINICAL COURSE"))
            {
                var record = new QualifierRecord
                {
                    Term = result.Piece("^", 1),
                    SNOMEDDescID = result.Piece("^", 2),
                    SNOMEDConceptID = result.Piece("^", 3),
                    Type = "C",
                    Delete = "0"
                };

                try
                {
                    clinicalCourseRecords.Add(record.Term, record);
                }
                catch
                {
                    HasDuplicateClinicalCourses = true;
                }
            }
            _clinicalCourseRecords = clinicalCourseRecords;
        }

        public static List<QualifierRecord> GetFindingSites()
        {
            LoadFindingSites();
            return _findingSiteRecords.Values.ToList();
        }

        /// <summary>
        /// Finding-site qualifiers are typed "F"; repeated terms are dropped and
        /// HasDuplicateFindingSites is raised.
        /// </summary>
        private static void LoadFindingSites()
        {
            var findingSiteRecords = new Dictionary<string, QualifierRecord>();
            foreach (var result in RPCClient.CallList("BGOSNLK SUBSET", "EHR IPL FINDING SITE"))
            {
                var record = new QualifierRecord
                {
                    Term = result.Piece("^", 1),
                    SNOMEDDescID = result.Piece("^", 2),
                    SNOMEDConceptID = result.Piece("^", 3),
                    Type = "F",
                    Delete = "0"
                };

                try
                {
                    findingSiteRecords.Add(record.Term, record);
                }
                catch
                {
                    HasDuplicateFindingSites = true;
                }
            }
            _findingSiteRecords = findingSiteRecords;
        }

        public static List<TreatmentRecord> GetTreatments()
        {
            LoadTreatments();
            return _treatmentRecords.Values.ToList();
        }

        /// <summary>
        /// Unlike the qualifier loads, this one sends an empty request argument. Each row carries
        /// six pieces: description, description ID, concept ID, ICD, status and group. Records are
        /// keyed by SNOMEDDesc and all start unselected.
        /// </summary>
        private static void LoadTreatments()
        {
            var treatmentRecords = new Dictionary<string, TreatmentRecord>();
            foreach (var result in RPCClient.CallList("BGOSNLK TREAT", ""))
            {
                var record = new TreatmentRecord
                {
                    SNOMEDDesc = result.Piece("^", 1),
                    SNOMEDDescID = result.Piece("^", 2),
                    SNOMEDConceptID = result.Piece("^", 3),
                    ICD = result.Piece("^", 4),
                    Status = result.Piece("^", 5),
                    Group = result.Piece("^", 6),
                    IsSelected = false
                };

                // A repeated description keeps the first record and raises HasDuplicateTreatments.
                try
                {
                    treatmentRecords.Add(record.SNOMEDDesc, record);
                }
                catch
                {
                    HasDuplicateTreatments = true;
                }
            }
            _treatmentRecords = treatmentRecords;
        }


        /// <summary>
        /// Sends one ^-joined row of seven pieces together with the current patient's handle.
        /// IEN(tr.IEN) turns a zero or negative IEN into an empty first piece, and the sixth piece
        /// is always empty. For example, IEN 0, concept 123, visit 45, problem 6, patient 7 and
        /// provider 8 give "^123^45^6^7^^8".
        /// </summary>
        public static OperationResult AddTreatment(TreatmentRecord tr)
        {
            var records = new string[1];
            records[0] = Params(IEN(tr.IEN), tr.SNOMEDConceptID, tr.VisitIEN.ToString(), tr.ProblemIEN.ToString(), tr.PatientIEN.ToString(), "", tr.ProviderIEN.ToString());
            return GetOperationResult(RPCClient.CallString("BGOVTR SET", Patient.Handle, records));
        }

        public static OperationResult DeleteTreatment(TreatmentRecord tr)
        {
            // Only the treatment's IEN is sent, and the reply is read by GetOperationResult like
            // the other writes.
            return GetOperationResult(RPCClient.CallString("BGOVTR DEL", tr.IEN));
        }

        /// <summary>
        /// Generate a new id to be assigned to a problem record
        /// </summary>
        /// <param name="patientIEN"></param>
        /// <returns></returns>
        public static string GetProblemID(int patientIEN)
        {
            // The reply string is returned as it comes, without parsing.
            return RPCClient.CallString("BGOPROB NEXTID", patientIEN);
        }

        /// <summary>
        /// Create a string array out of row data
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        private static string Params(params string[] rowData)
        {
            // string.Join writes null elements as empty text, so Params("a", null, "b") gives
            // "a^^b" and every later value keeps its piece position.
            return string.Join("^", rowData);
        }

        /// <summary>
        /// Get injury information using the specified visitIEN
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="visitIEN"></param>
        /// <param name="pvm"></param>
        public static void GetInjuryForProblem(ref ProblemRecord pr, int visitIEN, ProblemViewModel pvm)
        {
            // Takes the first visit POV row whose piece 24 equals the problem's IEN. If no row
            // matches, the method returns before touching either the problem or the view model.
            var problemIEN = pr.IEN;
            var result = RPCClient.CallList("BGOVPOV GET", visitIEN).FirstOrDefault(i => i.Piece("^", 24).ToIntDef(0) == problemIEN);
            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            var dateStr = result.Piece("^", 13);
            // An empty piece 13 means there is no injury date. In that case no injury record is
            // built, but the fracture healing at the end is still set on the view model.
            var dt = string.IsNullOrEmpty(dateStr) ? null : IPDate.ToIPDate(dateStr);


            if (dt != null)
            {
                var injury = new InjuryRecord
                {
                    Date = dt.DateTime,
                    Onset = dt,
                    AssociatedWith = result.Piece("^", 12),
                    Cause = result.Piece("^", 14),
                    Code = result.Piece("^", 25),
                    Place = result.Piece("^", 15),
                    Episodicity = result.Piece("^", 11),
                    VisitIEN = visitIEN
                };

                // Returning here also skips the healing assignment at the end, so a row with a
                // date but no other injury data leaves the view model's healing unchanged.
                if (AllInjuryFieldsAreEmpty(injury))
                {
                    return;
                }

                // A place stored as "text~more" keeps only the text before the first '~', so
                // "HOME~2" becomes "HOME". A bare "~" is kept as it is and is cleared to empty by
                // the POV save methods.
                if (injury.Place != "~" && injury.Place.Contains("~"))
                {
                    var injPlace = injury.Place.Substring(0, injury.Place.IndexOf('~'));
                    injury.Place = injPlace;
                }

                pr.Injury = injury;
            }
            // Piece 30 holds the healing. The same HealingRecord instance goes to both
            // SelectedFractureHealing and the active POV, so a change made through one is seen
            // through the other.
            pvm.SelectedFractureHealing = new HealingRecord(result.Piece("^", 30));
            pvm.ActivePOV.SelectedHealing = pvm.SelectedFractureHealing;
        }

        /// <summary>
        /// This routines returns true if all of the fields of the Injury Record are empty.  Otherwise it returns false.
        /// </summary>
        /// <param name="inj"></param>
        /// <returns></returns>
        private static bool AllInjuryFieldsAreEmpty(InjuryRecord inj)
        {
            // The date is not checked here. Place counts as empty when it is null, empty or the
            // bare "~" marker.
            return (string.IsNullOrEmpty(inj.AssociatedWith) &&
                    string.IsNullOrEmpty(inj.Cause) &&
                    string.IsNullOrEmpty(inj.Code) &&
                    string.IsNullOrEmpty(inj.Episodicity) &&
                    (string.IsNullOrEmpty(inj.Place) || inj.Place == "~"));
        }


        /// <summary>
        /// Returns all the POV records for the visit.
        /// </summary>
        /// <param name="visitIEN"></param>
        /// <returns></returns>
        public static List<POVRecord> GetPOVs(int visitIEN)
        {
            // Each row of the visit's POV reply becomes one POVRecord, and an empty reply gives an
            // empty list.
            var results = RPCClient.CallList("BGOVPOV GET", visitIEN);
            var list = new List<POVRecord>();

            foreach (var result in results)
            {
                // EpisodicityTerm is found by searching the whole row rather than a fixed piece,
                // and the first phrase found in the listed order wins. A row containing both "New
                // episode" and "Old episode" yields "New episode", and a row with none of them
                // yields an empty string. Piece 20 is split on ';' into AsthmaIEN (part 1) and
                // AsthmaControl (part 2).
                var povRecord = new POVRecord
                {
                    POVIEN = result.Piece("^", 1).ToIntDef(0),
                    ProblemIEN = result.Piece("^", 24).ToIntDef(0),
                    IsPrimaryPOV = result.Piece("^", 16) == "PRIMARY",
                    POVProviderText = result.Piece("^", 22),
                    EpisodicityTerm =
                            result.Contains("First episode") ? "First episode" :
                            result.Contains("New episode") ? "New episode" :
                            result.Contains("Old episode") ? "Old episode" :
                            result.Contains("Ongoing episode") ? "Ongoing episode" :
                            result.Contains("Undefined episodicity") ? "Undefined episodicity" : "",
                    ICD = result.Piece("^", 5),
                    FindingFlag = result.Piece("^", 28),
                    AsthmaControl = result.Piece("^", 20).Piece(";", 2),
                    AsthmaIEN = result.Piece("^", 20).Piece(";", 1).ToIntDef(0),
                    SelectedHealing = new HealingRecord(result.Piece("^", 30))
                };
                // A healing counts as selected only when the parsed HealingRecord has a non-empty
                // concept ID.
                povRecord.SelectedHealing.IsSelected = povRecord.SelectedHealing.SNOMEDConceptID != "";
                list.Add(povRecord);
            }

            return list;
        }

        /// <summary>
        /// Builds a six-piece request: term, lexicon flag, converted visit date, gender, eCodeMode
        /// and displayTextMode. Each reply row maps piece 3 to the description, piece 2 to the IEN
        /// and piece 4 to the mapped ICD, with no filtering or de-duplication.
        /// </summary>
        public static List<ItemRecord> RetrieveInjuryCauses(string term, int isLexicon, DateTime visitDate, string gender, int eCodeMode, int displayTextMode)
        {
            var list = new List<ItemRecord>();

            // Formatting with the invariant culture keeps the converted date free of the user's
            // locale settings, such as a comma used as the decimal separator.
            string request = Params(term, isLexicon.ToString(), visitDate.DateToFMDate().ToString(CultureInfo.InvariantCulture), gender, eCodeMode.ToString(), displayTextMode.ToString());
            foreach (var result in RPCClient.CallList("BGOICDLK ICDLKUP", request))
            {
                var record = new ItemRecord
                {
                    SNOMEDDesc = result.Piece("^", 3),
                    IEN = result.Piece("^", 2).ToIntDef(0),
                    MappedICD = result.Piece("^", 4)
                };

                list.Add(record);
            }
            return list;
        }

        /// <summary>
        /// Deletes a problem from a visit.
        /// </summary>
        /// <param name="povIEN">POV IEN</param>
        /// <param name="problemIEN">Problem IEN</param>
        /// <returns></returns>
        public static OperationResult DeletePOV(long povIEN, long problemIEN)
        {
            // Both the POV IEN and the problem IEN are sent, in that order.
            return GetOperationResult(RPCClient.CallString("BGOVPOV DEL", povIEN, problemIEN));
        }

        /// <summary>
        /// SetUsedForInpatient and DeleteUsedForInpatient call the same RPC with the same first two
        /// arguments. Only the trailing 1 sent by DeleteUsedForInpatient tells the two requests
        /// apart.
        /// </summary>
        public static OperationResult SetUsedForInpatient(long problemIEN, long visitIEN)
        {
            return GetOperationResult(RPCClient.CallString("BGOHOS HOSP", problemIEN, visitIEN));
        }

        public static OperationResult DeleteUsedForInpatient(long problemIEN, long visitIEN)
        {
            return GetOperationResult(RPCClient.CallString("BGOHOS HOSP", problemIEN, visitIEN, 1));
        }




        /// <summary>
        /// Does at least one of the asthma codes apply to the code and snomed provided?
        /// </summary>
        internal static bool IsAsthmaCode(string iCdCode, string snomedDescId)
        {
            // No RPC is made when both codes are empty. Otherwise the reply is read twice: once
            // through GetOperationResult to detect a leading '-' and show its message, and once as
            // raw text, where only an exact "1" counts as true. So "1" gives true, "0" gives
            // false, and "-1^text" shows an error and gives false.
            if (string.IsNullOrEmpty(iCdCode) && string.IsNullOrEmpty(snomedDescId))
                return false;
            var result = RPCClient.CallString("BGOASLK CHKASM", iCdCode, snomedDescId);

            OperationResult operationResult = GetOperationResult(result);
            if (operationResult.StatusOk != null)
            {
                if (operationResult.StatusOk.Value == false)
                {
                    Utility.ShowError(operationResult.Message, "Error IsAsthmaCode");

                }
            }

            if (operationResult.StatusOk != null)
            {
                if (operationResult.StatusOk.Value)
                    return result == "1";
            }
            return false;
        }

        /// <summary>
        /// Check to see if the conceptID is solely in the injury tree of the taxonomy.
        /// If only one returns then return 1 else return 0.
        /// </summary>
        /// <param name="conceptID"></param>
        /// <returns></returns>
        internal static bool IsTaxonomyInjury(string conceptID, int visitIEN)
        {
            // The server is skipped only when the concept ID is empty and the visit IEN is 0 at
            // the same time; either one alone still triggers the call. The reply is handled as in
            // IsAsthmaCode: a leading '-' shows an error and returns false, and only "1" returns
            // true.
            if (string.IsNullOrEmpty(conceptID) && visitIEN == 0)
                return false;

            var result = RPCClient.CallString("BGOVPOV2 INJURY", conceptID, visitIEN);

            var operationResult = GetOperationResult(result);
            if (operationResult.StatusOk != null)
            {
                if (operationResult.StatusOk.Value == false)
                {
                    Utility.ShowError(operationResult.Message, "Error IsTaxonomyInjury");

                }
            }

            if (operationResult.StatusOk != null)
            {
                if (operationResult.StatusOk.Value)
                    return result == "1";
            }

            return false;
        }

        /// <summary>
        /// Returns all the asthma classifications associated with the icdCode/snomedDescId combination.
        /// </summary>
        /// <param name="iCdCode">The ICDCode use to seatch asthma classifications</param>
        /// <param name="sNomedDescId">The snomedDescId use to seatch asthma classifications</param>
        /// <returns>The asthma classification for the problem.</returns>
        public static IList<AsthmaClassRecord> GetAsthmaClassifications(string iCdCode, string sNomedDescId)
        {
            // The result also replaces the _classifications cache, which GetAsthmaClassification
            // reads, so this must run first for the pair of interest.
            LoadAsthmaClassifications(iCdCode, sNomedDescId);
            return _classifications.Values.ToList();
        }

        /// <summary>
        /// Looks up the cache filled by the last GetAsthmaClassifications call, so that call must
        /// come first. An empty or unknown code returns a new blank AsthmaClassRecord rather than
        /// null.
        /// </summary>
        public static AsthmaClassRecord GetAsthmaClassification(string code)
        {
            if (code != "" && _classifications.ContainsKey(code))
                return _classifications[code];
            return new AsthmaClassRecord();
        }

        private static void LoadAsthmaClassifications(string iCdCode, string sNomedDescId)
        {
            var classificationRecords = new Dictionary<string, AsthmaClassRecord>();
            // The request is "icd^snomed^ASTHMA SEVERITY". Piece 2 of each reply row is both the
            // classification text and its dictionary key, and VAsthmaIEN starts at 0.
            foreach (var result in RPCClient.CallList("BGOPROB GET CLASS", string.Format("{0}^{1}^ASTHMA SEVERITY", iCdCode, sNomedDescId)))
            {
                var record = new AsthmaClassRecord
                {
                    Classification = result.Piece("^", 2),
                    VAsthmaIEN = 0
                };
                classificationRecords.Add(record.Classification, record);
            }
            _classifications = classificationRecords;
        }

        public static List<ReadinessRecord> GetReadinessRecords()
        {
            // Records are keyed by Term while the rows are read. Any exception, whether from the
            // RPC or from a repeated Term in Add, ends the loop and shows a message box with the
            // stack trace. The records gathered up to that point are still returned.
            var records = new Dictionary<string, ReadinessRecord>();
            try
            {
                foreach (var result in RPCClient.CallList("BGOUTL DICLKUP", "99999.15^^^1^^^^1^"))
                {
                    var record = new ReadinessRecord
                    {
                        IEN = result.Piece("^", 1).ToIntDef(0),
                        Term = result.Piece("^", 2)
                    };

                    records.Add(record.Term, record);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("GetReadinessRecords : " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "GetReadinessRecords() Error");
            }
            return records.Values.ToList();
        }

        private static void LoadReadinessRecords()
        {
        }

        public static ObservableCollection<string> GetComprehensionLevels()
        {
            // Returns a new collection in fixed display order on each call, so a caller can change
            // its copy without affecting others.
            var levels = new ObservableCollection<string>();
            levels.Add("POOR");
            levels.Add("FAIR");
            levels.Add("GOOD");
            levels.Add("GROUP-NO ASSESSMENT");
            levels.Add("REFUSED");
            return levels;
        }

        public static ObservableCollection<string> AsthmaControls { get; set; }

        public static ObservableCollection<string> GetAsthmaControls()
        {
            // Likewise builds a fresh collection each call, ordered from best to worst control as
            // listed.
            var asthmaControls = new ObservableCollection<string>();
            asthmaControls.Add("WELL CONTROLLED");
            asthmaControls.Add("NOT WELL CONTROLLED");
            asthmaControls.Add("VERY POORLY CONTROLLED");
            return asthmaControls;
        }

        public static List<EducationRecord> GetVisitEducations(int visitIEN)
        {
            var educations = new List<EducationRecord>();
            // Empty rows are skipped. Pieces 1, 2 and 4 to 11 fill the record directly, while
            // piece 3, the date, is parsed separately below.
            var records = RPCClient.CallList("BGOVPED2 GETPVED", visitIEN);
            if (records.Count > 0)
            {
                foreach (var record in records)
                {
                    if (!string.IsNullOrEmpty(record))
                    {
                        var edMneumonic = "";
                        // The mnemonic is filled only when the row has more than 11 pieces. It is
                        // the second '-'-separated part of piece 12, so "ASM-MED" gives "MED".
                        if (record.PieceCount("^") > 11)
                            edMneumonic = record.Piece("^", 12).Piece("-", 2);

                        // An empty piece 10 gives a duration of 0. Any other text goes through
                        // Convert.ToInt32, which throws FormatException on non-numeric text and is
                        // not caught inside this loop.
                        var education = new EducationRecord
                        {
                            ProblemIEN = record.Piece("^", 1).ToIntDef(0),
                            Description = record.Piece("^", 2),
                            ProviderIEN = record.Piece("^", 4).ToIntDef(0),
                            ProviderName = record.Piece("^", 5),
                            IEN = record.Piece("^", 6).ToIntDef(0),
                            EducationType = record.Piece("^", 7),
                            Topic = record.Piece("^", 8),
                            ComprehensionLevel = record.Piece("^", 9),
                            PortionOfDuration = record.Piece("^", 10) == "" ? 0 : Convert.ToInt32(record.Piece("^", 10)),
                            ReadinessToLearn = record.Piece("^", 11),
                            EdMneumonic = edMneumonic,
                            VisitIEN = visitIEN
                        };

                        // Convert.ToDateTime parses with the current culture. If it fails, an
                        // error is shown, EducationDate keeps its default value, and the record is
                        // still added.
                        try
                        {
                            education.EducationDate = Convert.ToDateTime(record.Piece("^", 3));
                        }
                        catch (Exception ex)
                        {
                            Utility.ShowError("Exception getting EducationDate: [" + record.Piece("^", 3) + "]\n\n" + ex.Message, "GetVisitEducations Exception");
                        }
                        educations.Add(education);
                    }

                }
            }

            return educations;
        }

        public static ObservableCollection<EducationRecord> GetEdSubtopics()
        {
            var subtopics = new ObservableCollection<EducationRecord>();
            // Called with a null argument. Each row gives IEN, topic and mnemonic in pieces 1 to
            // 3, and every subtopic starts unselected; an empty reply returns the empty collection
            // at once.
            var records = RPCClient.CallList("BGOVPED2 TOPIC", null);
            if (records.Count <= 0) return subtopics;

            foreach (var record in records)
            {
                var subtopic = new EducationRecord
                {
                    IEN = record.Piece("^", 1).ToIntDef(0),
                    Topic = record.Piece("^", 2),
                    EdMneumonic = record.Piece("^", 3),
                    IsSelected = false
                };
                subtopics.Add(subtopic);
            }
            return subtopics;
        }

        public static OperationResult DeleteAsthmaControl(int ien)
        {
            return GetOperationResult(RPCClient.CallString("BGOVAST DEL", ien));
        }

        public static OperationResult AddVisitEducation(ProblemRecord pr, EducationRecord[] education, int visitIEN, string comprehensionLevel, ReadinessRecord readiness, int educationDuration, bool isMultipleProblems = false)
        {
            // With isMultipleProblems, the per-problem duration is multiplied by the number of
            // topics, and a positive duration is then raised to at least one per topic. For
            // example, 5 with 3 topics and isMultipleProblems gives 15, 2 with 3 topics otherwise
            // gives 3, and 0 stays 0.
            var duration = isMultipleProblems ? educationDuration * education.Length : educationDuration;
            if (duration > 0 && duration < education.Length)
                duration = education.Length;


            // Header row of four pieces, where "@" stands for an empty value. The pieces are:
            // comprehension level or "@"; duration, or "@" when educationDuration is 0; the
            // readiness term, or "@" when readiness is null or has neither term nor IEN; and the
            // topic count.
            var recordValue1 = Params(
                    comprehensionLevel ?? "@",
                    educationDuration == 0 ? "@" : duration.ToString(),
                    readiness == null ? "@" : (readiness.Term == null && readiness.IEN == 0) ? "@" : readiness.Term,
                    education.Length.ToString()
                );

            var recordValue2 = new string[education.Length];
            for (var i = 0; i < education.Length; i++)
            {
                // A topic written as "prefix-suffix" sends only its second '-'-separated part, so
                // "ASM-M" sends "M". Each topic becomes a row of problem IEN, problem SNOMED
                // description ID, topic and education IEN.
                var topic = education[i].Topic;
                if (education[i].Topic.Contains("-"))
                {
                    topic = education[i].Topic.Piece("-", 2);
                }

                recordValue2[i] = Params(
                                    pr.IEN.ToString(),
                                    pr.SNOMEDDescID,
                                    topic,
                                    education[i].IEN.ToString()
                                  );
            }

            // The call takes three arguments: "patient^visit", the header row, and the array of
            // topic rows.
            return GetOperationResult(RPCClient.CallString("BGOVPED2 PROBEDU",
                Params(Patient.Handle.ToString(), visitIEN.ToString()), recordValue1, recordValue2));
        }

        public static OperationResult DeleteVisitEducation(long educationIEN)
        {
            // Deletion goes through the BGOVPED family, while AddVisitEducation uses BGOVPED2.
            return GetOperationResult(RPCClient.CallString("BGOVPED DEL", educationIEN));

        }

        /// <summary>
        /// Returns all the problem records for the patient
        /// </summary>
        /// <returns></returns>
        public static List<ProblemRecord> GetProblemRecords(bool getOBNotes, string type = "C, A, E, O, S, P, R", string cptyp = "A", int num = 999)
        {
            // The final argument is 2 when OB notes are wanted and 1 otherwise; everything else is
            // passed through unchanged. Empty or whitespace-only rows are dropped before
            // ProblemRecord.FromRecords parses the rest. The default type is sent as the literal
            // text "C, A, E, O, S, P, R".
            if (getOBNotes)
            {
                return ProblemRecord.FromRecords(RPCClient.CallList("BGOPROB GET", Patient.Handle, type, cptyp, num, 2).Where(s => !string.IsNullOrEmpty(s.Trim())).ToList());
            }
            return ProblemRecord.FromRecords(RPCClient.CallList("BGOPROB GET", Patient.Handle, type, cptyp, num, 1).Where(s => !string.IsNullOrEmpty(s.Trim())).ToList());
        }

        public static List<ProblemRecord> GetInactiveProblemRecords(bool getOBNotes, string type = "I", string cptyp = "A", int num = 999)
        {
            // Differs from GetProblemRecords only in its default type "I", and goes through the
            // same call and filtering.
            return GetProblemRecords(getOBNotes, type, cptyp, num);
        }

        public static Dictionary<string, string[]> GetICDSemantics(string[] conceptIDs)
        {
            Dictionary<string, string[]> conceptIdSemantics = new Dictionary<string, string[]>();
            int count = conceptIDs.Length;
            // The IDs are copied into a new array. Wrapping it in object[] passes the whole array
            // as one RPC argument instead of letting params spread it into one argument per ID.
            string[] ids = new string[count];

            for (int i = 0; i < count; i++)
                ids[i] = conceptIDs[i];
            IList<string> results = RPCClient.CallList("BGOPROB2 MAP", new object[] { ids });

            // Reply rows form groups. A row starting with "C" opens a concept, whose ID is piece
            // 2, and following rows starting with "~t" add their piece 3 to that concept's list. A
            // group is stored when the next "C" row arrives or the last row is reached, and a
            // concept with no "~t" rows is not stored. For example, C 111, ~t A, ~t B, C 222, C
            // 333, ~t C gives {111: [A, B], 333: [C]}. keyVal starts as "XXX", meaning no concept
            // has been seen yet.
            string keyVal = "XXX";
            List<string> valList = null;
            int resultCount = results.Count;
            for (int i = 0; i < resultCount; i++)
            {
                if (results[i].StartsWith("C"))
                {
                    string conceptID = results[i].Piece("^", 2);
                    if (keyVal != "XXX" && valList != null)
                    {
                        if (!conceptIdSemantics.Keys.Contains(keyVal))
                        {
                            conceptIdSemantics.Add(keyVal, valList.ToArray());
                        }
                        valList = null;
                    }
                    keyVal = conceptID;
                }
                else if (results[i].StartsWith("~t"))
                {
                    if (valList == null)
                    {
                        valList = new List<string> { results[i].Piece("^", 3) };
                    }
                    else
                    {
                        valList.Add(results[i].Piece("^", 3));
                    }
                }

                // If valList is not null then make sure to also add this one.
                if (i == resultCount - 1 && valList != null)
                {
                    conceptIdSemantics.Add(keyVal, valList.ToArray());
                }

            }
            return conceptIdSemantics;
        }

        /// <summary>
        /// Gets a single problem record by a given IEN
        /// </summary>
        /// <param name="problemIEN">Problem IEN</param>
        /// <param name="getOBNote"></param>
        /// <returns></returns>
        public static ProblemRecord GetProblemRecord(long problemIEN, bool getOBNote = false)
        {
            // Sends "1" to include the OB note and an empty string otherwise. Blank rows are
            // dropped, and the result is null when nothing remains.
            return ProblemRecord.FromRecords(RPCClient.CallList("BGOPROB1 GETONE", problemIEN, getOBNote ? "1" : "").Where(s => !string.IsNullOrEmpty(s.Trim())).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// Gets Data for either OB, VisitInst, or ProbEdu 
        /// </summary>
        /// <param name="problemIEN">Problem IEN</param>
        /// <param name="maxNum">Maximum number of results</param>
        /// <returns></returns>
        public static IList<string> GetCarePlanData(long problemIEN, int maxNum)
        {
            // IsBEHPovCvg picks the RPC: BGOVOB PROBDATA when it is set, BGOVVI PROBDATA
            // otherwise. Both receive the problem IEN and the maximum count.
            return IsBEHPovCvg ? RPCClient.CallList("BGOVOB PROBDATA", new object[] { problemIEN, maxNum }) : RPCClient.CallList("BGOVVI PROBDATA", new object[] { problemIEN, maxNum });
        }

        /// <summary>
        /// Set by the static constructor from GetBEHPovCvg. The public setter lets other code
        /// override it, and AddProblem and GetCarePlanData read it on every call.
        /// </summary>
        public static bool IsBEHPovCvg { get; set; }

        public static bool GetBEHPovCvg
        {
            get
            {
                // The assembly name is upper-cased before comparing, so "behpovcvg" and
                // "BehPovCvg" both match.
                return ProductName.ToUpper() == "BEHPOVCVG";
            }

        }

        public static string ProductName
        {
            get
            {
                // The simple name of the assembly that contains this class, without version or
                // culture.
                return Assembly.GetAssembly(typeof(ProblemRepos)).GetName().Name;
            }
        }


        public static List<string> GetProblemDetails(long problemIEN, long patientIEN)
        {
            // The reply is copied into a new List, so the caller gets its own modifiable list.
            return RPCClient.CallList("BGOPRDD DETAIL", problemIEN, patientIEN).ToList();
        }

        /// <summary>
        /// Adds a problem to the database
        /// </summary>
        /// <param name="record">Problem to add</param>
        /// <returns></returns>
        public static OperationResult AddProblem(ProblemRecord record)
        {
            // The problem is serialized by ProblemRecord.ToRecords and copied into a string array
            // for the call. IEN(record.Visit.IEN) sends an empty visit when the IEN is not
            // positive, and the last argument is "1" or "0" depending on IsBEHPovCvg.
            var records = ProblemRecord.ToRecords(record);
            var arr = new string[records.Count];
            records.CopyTo(arr, 0);

            var opResult = GetOperationResult(RPCClient.CallString("BGOPROB SET",
                Patient.Handle, record.IEN, IEN(record.Visit.IEN), arr, "", IsBEHPovCvg ? "1" : "0"
                ));

            // When the caller's record has no ICD and the save succeeded, the problem is re-read
            // using the reply's leading number as its IEN, and that ICD is copied onto the
            // caller's record. For example, a reply of "1234" re-reads problem 1234. A failed save
            // or an empty re-read leaves ICD empty.
            if (string.IsNullOrEmpty(record.ICD))
            {
                if (opResult.StatusOk != null)
                {
                    if (opResult.StatusOk.Value)
                    {
                        ProblemRecord problem = GetProblemRecord(opResult.Code);
                        if (problem != null)
                        {
                            record.ICD = problem.ICD;
                        }
                    }
                }
            }

            return opResult;
        }

        /// <summary>
        /// Edits an existing problem record
        /// </summary>
        /// <param name="problem">Problem to update</param>
        /// <returns></returns>
        public static OperationResult UpdateProblem(ProblemRecord problem)
        {
            // The order of these two checks matters. First, any status other than PersonalHx
            // clears the personal-history flag; then a flag that is still set turns the status
            // into Inactive. So PersonalHx with the flag set is saved as Inactive with the flag
            // kept, while Active with the flag set is saved as Active with the flag cleared.
            if (problem.Status != ProblemStatus.PersonalHx)
                problem.IsPersonalHistory = false;

            if (problem.IsPersonalHistory)
                problem.Status = ProblemStatus.Inactive;

            var records = ProblemRecord.ToRecords(problem);
            var arr = new string[records.Count];
            records.CopyTo(arr, 0);

            // The encounter IEN comes from a fresh NewEncounter, and IEN() blanks a problem or
            // encounter IEN that is not positive.
            return GetOperationResult(RPCClient.CallString("BGOPROB1 EDIT",
                Patient.Handle, IEN(problem.IEN), IEN(Encounter.IEN), arr));
        }

        /// <summary>
        /// Deletes a problem from the database
        /// </summary>
        /// <param name="record">Problem to delete</param>
        /// <param name="deleteType"></param>
        /// <param name="otherReason"></param>
        /// <returns></returns>
        public static OperationResult DeleteProblem(ProblemRecord record, string deleteType, string otherReason)
        {
            // Everything travels in one ^-joined argument: IEN, "P" for a personal-history problem
            // or empty, delete type, free-text reason, and problem ID. For example, IEN 55,
            // personal history, type X, reason "note" and ID "ID7" give "55^P^X^note^ID7".
            return GetOperationResult(RPCClient.CallString("BGOPROB DEL", new object[]
            {
                Params(record.IEN.ToString(), record.IsPersonalHistory ? "P" : "", deleteType, otherReason, record.ProblemID)
            }));
        }

        //CommentRecord
        public static CommentRecord AddCommentRecord(CommentRecord record)
        {
            // A reply beginning with '-' is shown as an error, and an empty CommentRecord is
            // returned. Any other reply gets "N^" prefixed before CommentRecord.FromRecord parses
            // it.
            var items = CommentRecord.ToRecords(record);
            var arr = new string[items.Count];
            items.CopyTo(arr, 0);
            var retVal = RPCClient.CallString("BGOPRBN SET", arr);
            CommentRecord commentRecord = new CommentRecord();
            if (retVal[0] != '-')
            {
                retVal = "N^" + retVal;
                commentRecord = CommentRecord.FromRecord(retVal);
            }
            else
            {
                Utility.ShowError(retVal, "Error adding Comment");
            }

            return commentRecord;
        }

        public static OperationResult DeleteCommentRecord(CommentRecord record)
        {
            // The problem, facility and comment IENs together identify the comment and are sent as
            // one ^-joined argument.
            return GetOperationResult(RPCClient.CallString("BGOPRBN DEL", new object[]
            {
                Params(record.ProblemIEN.ToString(), record.FacilityIEN.ToString(), record.CommentIEN.ToString())
            }));
        }

        /// <summary>
        /// The header row holds IEN, visit, problem and patient plus two empty pieces, and the text
        /// rows follow it. Unlike ReplaceVisitInstruction, record.IEN goes out as its plain number
        /// even when it is 0, and blank text is not rejected here.
        /// </summary>
        public static OperationResult AddVisitInstruction(VisitInstruction record)
        {
            return GetOperationResult(RPCClient.CallString("BGOVVI SET",
                Params(record.IEN.ToString(), record.VisitIEN.ToString(), record.ProblemIEN.ToString(), record.PatientIEN.ToString(), "", ""),
                record.Texts.GetRows()));
        }
        /// <summary>
        /// Uses the same request layout as AddVisitInstruction, sent to the OB note RPC.
        /// </summary>
        public static OperationResult AddOBNote(VisitInstruction record)
        {
            return GetOperationResult(RPCClient.CallString("BGOVOB SET",
                Params(record.IEN.ToString(), record.VisitIEN.ToString(), record.ProblemIEN.ToString(), record.PatientIEN.ToString(), "", ""),
                record.Texts.GetRows()));
        }

        /// <summary>
        /// Empty text is refused locally with code -1, and no RPC is made. The request carries the
        /// patient and problem IENs and a first header with type, IEN (blank when not positive),
        /// the event date from DateToFMDateStr and the current user. A second header follows with
        /// "A", the current user and the same date, and then the text rows.
        /// </summary>
        public static OperationResult AddCarePlan(PlanningInstruction record)
        {
            if (record.Texts.Value.Length == 0)
            {
                return new OperationResult(-1, "Cannot add blank Instruction");
            }
            return GetOperationResult(RPCClient.CallString("BGOCPLAN SET",
                record.PatientIEN, record.ProblemIEN, Params(record.TypeCh, IEN(record.IEN), record.Event.DateToFMDateStr(), Provider.Handle.ToString()),
                Params("", "A", Provider.Handle.ToString(), record.Event.DateToFMDateStr()),
                record.Texts.GetRows()));
        }

        /// <summary>
        /// Builds the same request as AddCarePlan, except that the first header names
        /// record.ProviderIEN instead of the current user and blank text is not checked.
        /// </summary>
        public static OperationResult ReactivatePlan(PlanningInstruction record)
        {
            return GetOperationResult(RPCClient.CallString("BGOCPLAN SET",
                record.PatientIEN, record.ProblemIEN, Params(record.TypeCh, IEN(record.IEN), record.Event.DateToFMDateStr(), record.ProviderIEN.ToString()),
                Params("", "A", Provider.Handle.ToString(), record.Event.DateToFMDateStr()),
                record.Texts.GetRows()));
        }
        /// <summary>
        /// Sends exactly the same request as ReactivatePlan; the outcome depends only on the
        /// record's own fields.
        /// </summary>
        public static OperationResult LogicalDeleteRestorePlan(PlanningInstruction record)
        {
            return GetOperationResult(RPCClient.CallString("BGOCPLAN SET",
                record.PatientIEN, record.ProblemIEN, Params(record.TypeCh, IEN(record.IEN), record.Event.DateToFMDateStr(), record.ProviderIEN.ToString()),
                Params("", "A", Provider.Handle.ToString(), record.Event.DateToFMDateStr()),
                record.Texts.GetRows()));
        }

        /// <summary>
        /// A null record or blank text is rejected locally with code -1. IEN() sends an empty IEN
        /// when it is not positive.
        /// </summary>
        public static OperationResult ReplaceVisitInstruction(VisitInstruction record)
        {
            if (record == null)
            {
                return new OperationResult(-1, "Null record");
            }

            if (record.Texts.Value.Length == 0)
            {
                return new OperationResult(-1, "Cannot replace with a blank Instruction");
            }
            return GetOperationResult(RPCClient.CallString("BGOVVI SET",
                Params(IEN(record.IEN), record.VisitIEN.ToString(), record.ProblemIEN.ToString(), record.PatientIEN.ToString(), "", ""),
                record.Texts.GetRows()));
        }

        /// <summary>
        /// Uses the same checks and layout as ReplaceVisitInstruction, sent to the OB note RPC.
        /// </summary>
        public static OperationResult ReplaceOBNote(VisitInstruction record)
        {
            if (record == null)
            {
                return new OperationResult(-1, "Null record");
            }

            if (record.Texts.Value.Length == 0)
            {
                return new OperationResult(-1, "Cannot replace with a blank OB Note");
            }
            return GetOperationResult(RPCClient.CallString("BGOVOB SET",
                Params(IEN(record.IEN), record.VisitIEN.ToString(), record.ProblemIEN.ToString(), record.PatientIEN.ToString(), "", ""),
                record.Texts.GetRows()));
        }

        /// <summary>
        /// Works like ReactivatePlan, but a null or blank record is refused locally and oldIEN is
        /// appended as the fifth piece of the second header.
        /// </summary>
        public static OperationResult ReplaceCarePlan(PlanningInstruction record, long oldIEN)
        {
            if (record == null)
            {
                return new OperationResult(-1, "Null record");
            }
            if (record.Texts.Value.Length == 0)
            {
                return new OperationResult(-1, "Cannot replace with a blank Instruction");
            }
            return GetOperationResult(RPCClient.CallString("BGOCPLAN SET",
                record.PatientIEN, record.ProblemIEN, Params(record.TypeCh, IEN(record.IEN), record.Event.DateToFMDateStr(), record.ProviderIEN.ToString()),
                Params("", "A", Provider.Handle.ToString(), record.Event.DateToFMDateStr(), oldIEN.ToString()),
                record.Texts.GetRows()));
        }

        /// <summary>
        /// A positive IEN becomes its digits, and 0 or any negative value becomes an empty string,
        /// so 42 gives "42" and 0 gives "".
        /// </summary>
        private static string IEN(long ien)
        {
            return ien > 0 ? (ien.ToString()) : "";
        }

        public static OperationResult SignInstruction(InstructionType type, long iIEN)
        {
            // VisitIns uses the BGOVVI family, and every other InstructionType goes to BGOCPLAN.
            // The current user's handle is sent as the signer.
            var rpc = type == InstructionType.VisitIns ? "BGOVVI" : "BGOCPLAN";

            return GetOperationResult(RPCClient.CallString(rpc + " SIGN", iIEN, Provider.Handle));
        }

        public static OperationResult SignOBNote(long iIEN)
        {
            // OB notes have their own sign RPC and are not part of the type switch in
            // SignInstruction.
            return GetOperationResult(RPCClient.CallString("BGOVOB SIGN", iIEN, Provider.Handle));
        }

        /// <summary>
        /// Deletes the specified instruction
        /// </summary>
        /// <param name="type"></param>
        /// <param name="instrIEN"></param>
        /// <returns></returns>
        public static OperationResult DeleteInstruction(InstructionType type, long instrIEN)
        {
            // Uses the same type switch as SignInstruction: VisitIns goes to BGOVVI and everything
            // else to BGOCPLAN.
            var rpc = type == InstructionType.VisitIns ? "BGOVVI" : "BGOCPLAN";
            return GetOperationResult(RPCClient.CallString(rpc + " DEL", instrIEN));
        }

        public static OperationResult DeleteOBNote(long instrIEN)
        {
            return GetOperationResult(RPCClient.CallString("BGOVOB DEL", instrIEN));
        }
        public static OperationResult SetCarePlanEnteredInError(PlanningInstruction record, string reason, string otherReason)
        {
            // IEN, reason and free-text reason are sent as one ^-joined argument. The visit
            // instruction and OB note versions below differ only in the RPC name.
            return GetOperationResult(RPCClient.CallString("BGOCPLAN EIE", new object[]
            {
                 Params(record.IEN.ToString(), reason, otherReason)
            }));
        }

        public static OperationResult SetVisitInstructionEnteredInError(VisitInstruction record, string reason, string otherReason)
        {
            return GetOperationResult(RPCClient.CallString("BGOVVI EIE", new object[]
            {
                 Params(record.IEN.ToString(), reason, otherReason)
            }));
        }

        public static OperationResult SetOBNoteEnteredInError(VisitInstruction record, string reason, string otherReason)
        {
            return GetOperationResult(RPCClient.CallString("BGOVOB EIE", new object[]
            {
                 Params(record.IEN.ToString(), reason, otherReason)
            }));
        }


        /// <summary>
        /// Checks if the user is able to delete the care plan
        /// </summary>
        /// <param name="type"></param>
        /// <param name="cpIen"></param>
        /// <param name="provIen"></param>
        /// <returns></returns>
        public static bool ProviderCanDelete(InstructionType type, long cpIen, long provIen)
        {
            // Only an exact "1" reply allows deletion; any other reply, including an error string,
            // gives false.
            var rpc = type == InstructionType.VisitIns ? "BGOVVI" : "BGOCPLAN";

            return RPCClient.CallString(rpc + " OKDEL", new object[]
            {
                cpIen, provIen
            }) == "1";
        }

        public static OperationResult ChangeCarePlanStatus(PlanningInstruction record, string status, string comment)
        {

            // Status and comment are passed through untouched, along with the plan and problem
            // IENs.
            return GetOperationResult(RPCClient.CallString("BGOCPLAN UPSTAT", record.IEN, record.ProblemIEN, status, comment));

        }

        // Methods to help out with popup
        /// <summary>
        /// A method to get the combined ICD values from the problem record
        /// </summary>
        /// <param name="problem"></param>
        /// <param name="padResults">Denotes whether to include the spaces.</param>
        /// <returns></returns>
        public static string GetCombinedICD(ProblemRecord problem, bool padResults = true)
        {
            // With no ICD, ".9999" is returned only when both SNOMED IDs are present, and an empty
            // string otherwise. An ICD that already contains '|' is returned unchanged. Otherwise
            // any additional ICD is appended, so "J45.9" and "Z99.81" give "J45.9 | Z99.81", or
            // "J45.9|Z99.81" when padResults is false.
            if (string.IsNullOrEmpty(problem.ICD))
            {
                var retVal = "";
                // Check to see if we have a snomed value
                if (!string.IsNullOrEmpty(problem.SNOMEDConceptID) && !string.IsNullOrEmpty(problem.SNOMEDDescID))
                {
                    retVal = ".9999";
                }
                return retVal;
            }

            if (problem.ICD.Contains("|"))
                return problem.ICD;

            if (!string.IsNullOrEmpty(problem.AdditionalICD))
                return problem.ICD + (padResults ? " | " : "|") + problem.AdditionalICD;

            return problem.ICD;
        }

        public static StringId EMGetCPTCode(int visitIEN, int patientIEN)
        {
            StringId retVal = null;
            // Request pieces are patient, an empty piece, visit, and "MEDICAL". An empty reply
            // returns null, and a first row starting with '-' shows its code and message and also
            // returns null.
            var arr = RPCClient.CallList("BGOVCPT GET", Params(patientIEN.ToString(), string.Empty, visitIEN.ToString(), "MEDICAL")).ToList();
            if (arr.Count > 0)
            {
                if (arr[0].StartsWith("-"))
                {
                    Utility.ShowError("EMGetCPTCode error: " + arr[0].Piece("^", 1) + "  Message: " + arr[0].Piece("^", 2), "EMGetCPTCode error");
                }
                else
                {
                    // Only the last row is used, with its piece 4 and piece 11 passed to StringId;
                    // earlier rows are ignored.
                    retVal = new StringId(arr.Last().Piece("^", 4), arr.Last().Piece("^", 11));
                }
            }
            return retVal;
        }

        public static string EMGetCPTLongName(string cptCode)
        {
            return RPCClient.CallString("BGOCPTPR GETLNAME", cptCode);
        }


        /// <summary>
        /// Deletes the original CPT code and replaces it with the new one.
        /// if cptCode is blank then only the original CPT code will be delete
        /// </summary>
        /// <param name="visitIEN"></param>
        /// <param name="cptCode"></param>
        /// <param name="patientIEN"></param>
        /// <param name="originalCPTIEN"></param>
        /// <returns></returns>
        public static OperationResult EMSaveCPTCode(int visitIEN, string cptCode, int patientIEN, string originalCPTIEN)
        {
            // The original CPT entry is deleted first, and the new code is set only if that delete
            // did not report failure. A blank cptCode only deletes. With both values blank, no RPC
            // is made and null is returned; otherwise the result of the last RPC made is returned.
            OperationResult result = null;
            var delResult = true;

            if (!string.IsNullOrEmpty(originalCPTIEN))
            {
                result = GetOperationResult(RPCClient.CallString("BGOVCPT DEL", originalCPTIEN));
                if (result.StatusOk != null)
                    delResult = result.StatusOk.Value;
            }

            if (delResult && !string.IsNullOrEmpty(cptCode))
                result = GetOperationResult(RPCClient.CallString("BGOVCPT SET", Params(visitIEN.ToString(), cptCode, patientIEN.ToString())));

            // REFRESH is fired locally on every path, even after a failed delete or when nothing
            // was sent.
            Session.EventFireLocal("REFRESH", "");
            return result;
        }

        public static SecurityKeys CheckSecurity(string sDisableParam = "", string sFunctionKey = "")
        {
            SecurityKeys _retVal;
            // With function key "K" and disable parameter "P", the request is "PROVIDER|BGOZ
            // CAC|BGOZ VIEW ONLY|K^P". Piece 1 of the reply holds '|'-separated flags in the same
            // order, and piece 2 holds '~'-separated disable values.
            string _request = "PROVIDER"
                                + "|" + "BGOZ CAC"
                                + "|" + "BGOZ VIEW ONLY"
                                + "|" + sFunctionKey + "^" + sDisableParam;
            _request = RPCClient.CallString("BGOUTL CHKSEC", _request);
            string _defs = _request.Piece("^", 1);
            string _disableParams = _request.Piece("^", 2);
            _retVal.IsProvider = _defs.Piece("|", 1) == "1";
            _retVal.IsCAC = _defs.Piece("|", 2) == "1";
            _retVal.IsViewOnly = _defs.Piece("|", 3) == "1";
            // IsEnabled is true when the fourth flag is "1" or no function key was given.
            // DisabledForUser is true when the first disable value is "1" or no disable parameter
            // was given. DisabledForClass needs both a non-empty second value and a non-empty
            // disable parameter. The non-short-circuit | and & simply evaluate both sides.
            _retVal.IsEnabled = _defs.Piece("|", 4) == "1" | string.IsNullOrEmpty(sFunctionKey);
            _retVal.DisabledForUser = _disableParams.Piece("~", 1) == "1" | string.IsNullOrEmpty(sDisableParam);
            _retVal.DisabledForClass = (!string.IsNullOrEmpty(_disableParams.Piece("~", 2))) & !string.IsNullOrEmpty(sDisableParam);
            return _retVal;
        }

        /// <summary>
        /// Gets a list of the Injury Places for display
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<string> GetInjuryPlaces()
        {
            var records = new ObservableCollection<string>();
            // Piece 2 of each row, upper-cased, becomes the display text.
            // GetInjuryAssociatedReasons below reads a different field of the same set in the same
            // way.
            var results = RPCClient.CallList("BGOUTL3 GETSET", "9000010.07", ".11");
            foreach (var result in results)
            {
                records.Add(result.Piece("^", 2).ToUpper());
            }
            return records;
        }

        public static ObservableCollection<string> GetInjuryAssociatedReasons()
        {
            var records = new ObservableCollection<string>();
            var results = RPCClient.CallList("BGOUTL3 GETSET", "9000010.07", ".07");
            foreach (var result in results)
            {
                records.Add(result.Piece("^", 2).ToUpper());
            }
            return records;
        }

        public static List<string> GetFindingHeaders()
        {
            var records = new List<string>();
            try
            {
                // On failure, the error is shown to the user and an empty list is returned instead
                // of throwing.
                var results = RPCClient.CallList("CIAVMRPC GETPARLI", "FENBEBEX NORMAL/ABNORMAL");
                records.AddRange(results);

            }
            catch (Exception ex)
            {
                Utility.ShowError("Exception getting Findings Headers: " + ex.Message, "GetFindingHeaders Exception");
            }
            return records;
        }

        public static List<string> GetTemplates(string type)
        {
            var records = new List<string>();
            try
            {
                // The parameter name embeds type between fixed text, and the current user's handle
                // is sent too. Any failure shows an error and returns an empty list.
                var results = RPCClient.CallList("CIAVMRPC GETPARLI", "FENBEBEX IPL " + type + " TEMPLATE", "ALL", "N", Provider.Handle.ToString());
                records.AddRange(results);
            }
            catch (Exception ex)
            {
                Utility.ShowError("Exception processing template list. Exception is: " + ex.Message, "GetTemplates Exception");
            }
            return records;
        }

        /// <summary>
        /// The reply is compared with "1" as text, so an empty or error reply reads as false.
        /// </summary>
        public static bool GetIncludeEyeRelated()
        {
            // We are getting a value of 0 or 1 from the setting param.  0 indicates false, 1 indicates true.
            return RPCClient.CallString("CIAVMRPC GETPAR", "FENBEBEX IPL EYE DX", "ALL") == "1";
        }

        public static void SetIncludeEyeRelated(string value)
        {
            // The value is saved at the "USR" level, and GetIncludeEyeRelated treats only "1" as
            // true.
            RPCClient.CallString("CIAVMRPC SETPAR", "FENBEBEX IPL EYE DX", value, "USR");
        }


        public static string GetCoreTabSettings()
        {
            // The settings string is returned raw; SetCoreTabSettings writes it back at the "USR"
            // level.
            return RPCClient.CallString("CIAVMRPC GETPAR", "FENBEBEX IPL CORE TABS", "ALL");
        }

        public static void SetCoreTabSettings(string settings)
        {
            RPCClient.CallString("CIAVMRPC SETPAR", "FENBEBEX IPL CORE TABS", settings, "USR");
        }

        /// <summary>
        /// Reads with id before setting. SetAppSettings passes value, id and setting in that order
        /// and ignores the reply.
        /// </summary>
        public static string GetAppSettings(string setting, string id)
        {
            // use the BEH PARAMETER entity so that we don't have to write a new one.
            return RPCClient.CallString("CIAVMRPC GETPAR", "BEH PARAMETER", id, setting);
        }

        public static void SetAppSettings(string setting, string id, string value)
        {
            RPCClient.CallList("CIAVMRPC SETPAR", "BEH PARAMETER", value, id, setting);
        }

        private static OperationResult GetOperationResult(string rpcResponse)
        {
            // A null reply counts as success with code 0. A single-piece reply gives that piece
            // read with ToIntDef(0) as the code and an empty message; with more pieces, piece 2
            // becomes the message. Success is false only when piece 1 starts with '-'. For
            // example, "42" gives code 42 and success, and "-1^Not found" gives -1, "Not found"
            // and failure.
            if (rpcResponse == null)
            {
                return new OperationResult(0, "", true);
            }

            if (rpcResponse.PieceCount("^") == 1)
            {
                return new OperationResult(
                    rpcResponse.Piece("^", 1).ToIntDef(0),
                    "",
                    rpcResponse.Piece("^", 1).StartsWith("-") == false);
            }
            if (rpcResponse.PieceCount("^") > 1)
            {
                return new OperationResult(
                                        rpcResponse.Piece("^", 1).ToIntDef(0),
                                        rpcResponse.Piece("^", 2),
                                        rpcResponse.Piece("^", 1).StartsWith("-") == false);
            }

            // Any other piece count is treated as success with code 0.
            return new OperationResult(0, "", true);
        }

        public static Visit GetVisitIEN(Visit visit, int patientIen)
        {
            try
            {
                // Sets IEN and IsLocked on the passed visit only when piece 6 parses as an
                // integer; otherwise the visit keeps its values. Any exception is logged and
                // swallowed, so the caller always gets the same visit object back.
                var result = RPCClient.CallString("BEHOENCX FETCH", patientIen, visit.VisitStr, visit.Provider.SIEN, "1");
                int ien;
                if (int.TryParse(result.Piece("^", 6).Trim(), out ien))
                {
                    visit.IEN = ien;
                    // IsLocked is true for any piece 8 other than "0", including an empty piece.
                    visit.IsLocked = (result.Piece("^", 8) != "0"); // Visit is editable if Is Location Editable = 0
                }
            }
            catch (Exception ex)
            {
                Logger.Get().Error("CreateVisit failed", ex);
            }

            return visit;
        }

        public static string GetFractureHealings(string snomedConceptID)
        {
            // Returns the raw reply. GetFractureHealings(row, out) parses such a row, and
            // GetShowFractureHealings calls the same RPC.
            return RPCClient.CallString("BGOVPOV1 FRAC", snomedConceptID);
        }

        public static ObservableCollection<HealingRecord> GetFractureHealings(string row, out string fractureSummary)
        {
            // Piece 1 is the summary and piece 2 a ';'-separated list of entries, each turned into
            // a HealingRecord. When at least one entry exists, a final "NA/Unk|" choice is
            // appended, so two entries give three records.
            fractureSummary = row.Piece("^", 1);
            var healings = row.Piece("^", 2);
            var count = healings.PieceCount(";");

            var list = new ObservableCollection<HealingRecord>();
            for (int i = 1; i <= count; i++)
            {
                var healing = new HealingRecord(healings.Piece(";", i));
                list.Add(healing);
            }

            if (count > 0)
            {
                var healing = new HealingRecord("NA/Unk|");
                list.Add(healing);
            }

            return list;
        }

        public static bool GetShowFractureHealings(string snomedConceptID)
        {
            var retVal = RPCClient.CallString("BGOVPOV1 FRAC", snomedConceptID);
            bool showFr = false;
            // Any reply other than exactly "^" turns the healings display on.
            if (retVal != "^")
                showFr = true;
            return showFr;
        }

        public static bool GetShowAbNorm(string snomedDescID, string type)
        {
            var retval = RPCClient.CallString("BGOVPOV1 QUALLK", snomedDescID, type);
            // Only an exact "1" reply returns true.
            return retval == "1";
        }

        public static OperationResult SetAsPOVSpecial(ProblemViewModel pvm, IList<POVRecord> povs)
        {
            // Saves one combined edit covering several existing POVs in a single RPC, whereas
            // SetAsPOV makes one call per POV. The provider-text fallback works on local copies,
            // so pvm is not changed, but the problem's injury place may be.
            ProblemRecord problem = pvm.Problem;
            bool isPOV = pvm.IsPrimaryPOV;
            string povProviderText = pvm.POVProviderText;
            string fs = problem.FindingSNOMEDConceptID;
            var AC = problem.AsthmaControl;
            var injury = problem.Injury;

            // An empty POV text, or one equal to the problem's original text, is replaced by the
            // problem's current provider text. A renamed problem therefore carries its new name
            // into the POV unless the POV text was edited separately.
            if (string.IsNullOrEmpty(povProviderText))
            {
                povProviderText = problem.ProviderText;
            }
            else
            {
                if (povProviderText == problem.OriginalProviderText)
                    povProviderText = problem.ProviderText;
            }
            // POV Record
            if (!povs.Any())
            {
                // With no POVs, an error is shown and the method fails with -1 without calling the
                // server.
                Utility.ShowError("Should not be calling this routine since there are no POVs.", "Zero POVs call error");
                return new OperationResult(-1, "Not POVs invalid call to the SetAsPOVSpecial function", false);
            }
            string healingSNOMEDConceptID = null;
            if (pvm.SelectedFractureHealing != null)
            {
                healingSNOMEDConceptID = pvm.SelectedFractureHealing.SNOMEDConceptID;
            }
            // This record has fourteen pieces. The POV IEN and ICD pieces are left empty because
            // the POVs go separately in record2. The healing concept ID is null, and so sent as
            // empty, when no fracture healing is selected.
            string record1 = Params("",
                                    Encounter.IEN.ToString(),
                                    problem.IEN.ToString(),
                                    Patient.Handle.ToString(),
                                    povProviderText,
                                    problem.SNOMEDDescID,
                                    problem.SNOMEDConceptID,
                                    "",
                                    isPOV ? "Primary" : "",
                                    Provider.Handle.ToString(),
                                    AC,
                                    "",
                                    "",
                                    healingSNOMEDConceptID);
            var record2 = povs.Select(pov => pov.POVIEN.ToString()).ToArray();

            // Qualifier Record
            var eQualifierRecord = problem.Qualifiers.Find(qr => qr.Type == "E");
            // Only the first qualifier of type "E", as typed by LoadEpisodicities, is sent, as a
            // seven-piece "Q" row; with none, this argument is an empty string.
            var record3 = "";
            if (eQualifierRecord != null)
            {
                record3 = Params("Q",
                    eQualifierRecord.Type,
                    eQualifierRecord.Term,
                    eQualifierRecord.SNOMEDConceptID,
                    eQualifierRecord.EnteredByIEN.ToString(),
                    eQualifierRecord.EnteredDate,
                    eQualifierRecord.Delete);
            }


            var record4 = "";
            if (injury != null)
            {
                // A bare "~" place is cleared on the problem's own InjuryRecord before sending.
                // Episodicity "@" stays "@", "FIRST VISIT" becomes "First", and any other value,
                // even empty, becomes "Revisit". The fifth piece is "@" only when the checked
                // fields all equal "@". The onset goes through DateToFMDateStr, or is sent empty
                // when it is null.
                if (injury.Place == "~")
                {
                    injury.Place = "";
                }
                // Handle revisit logic
                string value = (injury.Episodicity == "@") ? "@" :
                        ((injury.Episodicity == "FIRST VISIT") ? "First" : "Revisit");

                bool allNull = injury.AssociatedWith == "@" && injury.Code == "@" && injury.Place == "@" && injury.AssociatedWith == "@" && injury.Episodicity == "@";
                string dt = (injury.Onset == null ? "" : injury.Onset.Display.DateToFMDateStr());
                record4 = Params(injury.AssociatedWith, injury.Code, injury.Place, value, allNull ? "@" : "", dt);
            }
            // The finding-site concept ID goes last.
            string record5 = fs;

            // All five parts go out in one call, and its reply is the method's result.
            return GetOperationResult(RPCClient.CallString("BGOVPOV3 EDIT", record1, record2, record3, record4, record5));

        }

        /// <summary>
        /// Sets the problem as a purpose of visit. When no POV records are given, a single record is sent
        /// for the problem; otherwise one record is sent for each POV, stopping at the first failure.
        /// </summary>
        public static OperationResult SetAsPOV(ProblemViewModel pvm, IList<POVRecord> povs)
        {
            // The four slots hold, in order, the POV row, the episodicity qualifier row, the
            // injury row and the finding concept ID. Slots 1 to 3 are shared by every call, and
            // only slot 0 changes per POV; slot 2 stays null when the problem has no injury.
            var recordData = new string[4];
            // Unlike SetAsPOVSpecial, the provider-text fallback writes back into
            // pvm.POVProviderText.
            if (string.IsNullOrEmpty(pvm.POVProviderText))
            {
                pvm.POVProviderText = pvm.Problem.ProviderText;
            }
            else
            {
                if (pvm.POVProviderText == pvm.Problem.OriginalProviderText)
                    pvm.POVProviderText = pvm.Problem.ProviderText;
            }

            string healingSNOMEDConceptID = null;
            var records = new List<string>();
            // With no POVs, a single row is built from the problem itself. It uses the unpadded
            // combined ICD, such as "J45.9|Z99.81", and includes the selected healing only when
            // the problem's POV is the active one.
            if (!povs.Any())
            {
                if (pvm.Problem.POVIEN == pvm.ActivePOV.POVIEN)
                {
                    var selectedHealing = pvm.Problem.FractureHealings.FirstOrDefault(h => h.IsSelected);
                    if (selectedHealing != null)
                    {
                        healingSNOMEDConceptID = selectedHealing.SNOMEDConceptID;
                    }
                }

                records.Add(Params(
                        pvm.Problem.POVIEN.ToString(),
                        Encounter.IEN.ToString(),
                        pvm.Problem.IEN.ToString(),
                        Patient.Handle.ToString(),
                        pvm.POVProviderText,
                        pvm.Problem.SNOMEDDescID,
                        pvm.Problem.SNOMEDConceptID,
                        GetCombinedICD(pvm.Problem, false),
                        pvm.IsPrimaryPOV ? "Primary" : "",
                        Provider.Handle.ToString(),
                        pvm.Problem.AsthmaControl,
                        "",
                        "",
                        healingSNOMEDConceptID));
            }
            else
            {
                // Each existing POV gets its own row with its own ICD and asthma control. The
                // selected healing is attached only to the active POV, and the others send an
                // empty healing.
                foreach (var pov in povs)
                {
                    healingSNOMEDConceptID = "";
                    if (pov.POVIEN == pvm.ActivePOV.POVIEN)
                    {
                        var selectedHealing = pvm.Problem.FractureHealings.FirstOrDefault(h => h.IsSelected);
                        if (selectedHealing != null)
                        {
                            healingSNOMEDConceptID = selectedHealing.SNOMEDConceptID;
                        }
                    }

                    records.Add(Params(
                        pov.POVIEN.ToString(),
                        Encounter.IEN.ToString(),
                        pvm.Problem.IEN.ToString(),
                        Patient.Handle.ToString(),
                        pvm.POVProviderText,
                        pvm.Problem.SNOMEDDescID,
                        pvm.Problem.SNOMEDConceptID,
                        pov.ICD,
                        pvm.IsPrimaryPOV ? "Primary" : "",
                        Provider.Handle.ToString(),
                        pov.AsthmaControl,
                        "",
                        "",
                        healingSNOMEDConceptID));
                }
            }

            // This is the same episodicity "Q" row that SetAsPOVSpecial builds.
            var eQualifierRecord = pvm.Problem.Qualifiers.Find(qr => qr.Type == "E");
            recordData[1] = eQualifierRecord == null ? "" :
                                      Params("Q",
                                        eQualifierRecord.Type,
                                        eQualifierRecord.Term,
                                        eQualifierRecord.SNOMEDConceptID,
                                        eQualifierRecord.EnteredByIEN.ToString(),
                                        eQualifierRecord.EnteredDate,
                                        eQualifierRecord.Delete);

            var injury = pvm.Problem.Injury;
            if (injury != null)
            {
                // Injury handling matches SetAsPOVSpecial, including clearing a bare "~" place on
                // the problem's InjuryRecord.
                if (injury.Place == "~")
                {
                    injury.Place = "";
                }
                // Handle revisit logic
                string value = (injury.Episodicity == "@") ? "@" :
                        ((injury.Episodicity == "FIRST VISIT") ? "First" : "Revisit");

                bool allNull = injury.AssociatedWith == "@" && injury.Code == "@" && injury.Place == "@" && injury.AssociatedWith == "@" && injury.Episodicity == "@";
                string dt = (injury.Onset == null ? "" : injury.Onset.Display.DateToFMDateStr());
                recordData[2] = Params(injury.AssociatedWith, injury.Code, injury.Place, value, allNull ? "@" : "", dt);
            }
            recordData[3] = pvm.Problem.FindingSNOMEDConceptID;

            // Starts as success so that the last reply is what gets returned. The records list
            // always has at least one row, so at least one call is made. The loop stops at the
            // first reply starting with '-', later POVs are not sent, and earlier successful saves
            // stay in place.
            var opResult = new OperationResult(0, "", true);
            foreach (var record in records)
            {
                recordData[0] = record;
                opResult = GetOperationResult(RPCClient.CallString("BGOVPOV SET", recordData));
                if (opResult.StatusOk != null && opResult.StatusOk.Value == false)
                    break;
            }

            return opResult;
        }

        public static string GetCachedValue(string rpcName)
        {
            // With no arguments, the cache key is just the RPC name.
            return GetCachedValue(rpcName, new object[] { });
        }

        public static string GetCachedValue(string rpcName, int id)
        {
            // The int is turned into text first, so GetCachedValue(name, 5) and
            // GetCachedValue(name, "5") share the key "name^5".
            return GetCachedValue(rpcName, new object[] { id.ToString() });
        }

        public static string GetCachedValue(string rpcName, string id)
        {
            return GetCachedValue(rpcName, new object[] { id });
        }

        public static string GetCachedValue(string rpcName, params object[] args)
        {
            // The key is the RPC name followed by "^" and each argument's text, so ("CIAVMRPC
            // GETPAR", "X", "ALL") gives "CIAVMRPC GETPAR^X^ALL". The first reply for a key,
            // whatever it is, is stored and returned on every later call.
            string key = rpcName;

            foreach (object arg in args)
                key += "^" + arg;

            if (!CachedValues.ContainsKey(key))
                CachedValues.Add(key, RPCClient.CallString(rpcName, args));

            return CachedValues[key];
        }
        public static string GetParam(string paramName, bool returnCached = true)
        {
            // With returnCached false, the server is asked directly and the cache is neither read
            // nor updated, so a later cached call can still return an older value.
            if (returnCached)
            {
                return GetCachedValue("CIAVMRPC GETPAR", paramName);
            }

            return RPCClient.CallString("CIAVMRPC GETPAR", paramName);
        }
        public static string GetParam(string paramName, string entity, int instance = 1, bool returnCached = true)
        {
            if (returnCached)
            {
                // Cached the same way as the other overloads, with the instance number as text
                // forming part of the key.
                return GetCachedValue("CIAVMRPC GETPAR", paramName, entity, instance.ToString());
            }

            return RPCClient.CallString("CIAVMRPC GETPAR", paramName, entity, instance.ToString());
        }
        public static string GetParam(string paramName, string entity, string setting, bool returnCached = true)
        {
            if (returnCached)
            {
                return GetCachedValue("CIAVMRPC GETPAR", paramName, entity, setting);
            }

            return RPCClient.CallString("CIAVMRPC GETPAR", paramName, entity, setting);
        }

        public static IList<string> GetParamList(string paramName)
        {
            // List reads always go to the server and are never cached.
            return RPCClient.CallList("CIAVMRPC GETPARLI", paramName);
        }

        // Laterality Methods
        public static List<LatDupRecord> GetLateralityEquivalents(ProblemRecord problem)
        {
            // Sends patient, concept ID and problem IEN as one ^-joined argument. A null reply
            // returns null rather than an empty list. Each row is parsed by LatDupRecord with true
            // as its second argument, where CheckForDuplication passes false.
            IList<string> results = RPCClient.CallList("BGOVPOV1 LATCHK", Params(Patient.Handle.ToString(),
                                                                                    problem.SNOMEDConceptID,
                                                                                    problem.IEN.ToString()));
            if (results == null)
            {
                return null;
            }

            var recs = new List<LatDupRecord>();
            foreach (var s in results)
            {
                var rec = new LatDupRecord(s, true);
                recs.Add(rec);
            }
            return recs;
        }

        // DupData Methods
        public static List<LatDupRecord> CheckForDuplication(ProblemRecord problem, long exactMatchIEN = 0)
        {
            // exactMatchIEN is sent only when positive; otherwise the fourth piece is empty. A
            // null reply returns null.
            var exactMatchValue = "";
            if (exactMatchIEN > 0)
                exactMatchValue = exactMatchIEN.ToString();

            IList<string> results = RPCClient.CallList("BGOPROB2 DUPCHK", Params(Patient.Handle.ToString(),
                                                                                 problem.SNOMEDConceptID,
                                                                                 problem.Laterality,
                                                                                 exactMatchValue));
            if (results == null)
            {
                return null;
            }

            var recs = new List<LatDupRecord>();
            // Rows are read in order, and later rows depend on earlier ones. An "Add" row records
            // its description, and a lateralized "Add" sets a flag that stays set for the rest of
            // the reply. For example, Add "Asthma, left" (lateralized) followed by Select/Edit
            // "Asthma" gives Select/Replace "Asthma with Asthma, left". Rows with other actions
            // pass through unchanged.
            var previousDesc = "";
            var previousWasLateralized = false;

            foreach (var s in results)
            {
                var rec = new LatDupRecord(s, false);
                switch (rec.Action)
                {
                    case "Add":
                        previousDesc = rec.Desc;
                        if (rec.Lateralized)
                        {
                            previousWasLateralized = true;
                        }
                        break;
                    case "Select/Edit":
                        // "Select/Edit" records that follow a lateralized "Add" record become "Select/Replace" records.
                        if (previousWasLateralized)
                        {
                            // Set the rec to select/replace and concat the text from the "add" rec
                            rec.Action = "Select/Replace";
                            // The most recent "Add" description is used, even if that later Add
                            // was not lateralized itself.
                            if (previousDesc != "")
                            {
                                rec.Desc = rec.Desc + " with " + previousDesc;
                            }
                        }
                        break;
                }

                recs.Add(rec);
            }
            return recs;
        }

        public static int ResetItemStatuses(long ien)
        {
            // The reply is read with ToIntDef(0) and returned as an int.
            var retVal = RPCClient.CallString("BGOSNOP2 UPSTAT", ien);
            return retVal.ToIntDef(0);
        }
        #endregion
    }
}
