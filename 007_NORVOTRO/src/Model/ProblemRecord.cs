/*
 * Holds one patient problem as a bindable view model and converts it to and from caret-delimited
 * text rows. FromRecords walks a row stream in which a "P" row opens a new ProblemRecord, and the
 * rows after it (asthma, fracture, injury, comments, qualifiers, goals, care plans, instructions,
 * OB notes, treatments, consults, referrals, education and "~t" text lines) attach to that open
 * record until the next "P". ToRecords writes only the P, A and Q rows back out. PopulateCVGs
 * refills the goal, care plan and instruction collections of an existing record from a similar row
 * list. Property setters raise change notifications, and several also update dependent state such
 * as the laterality flags, IsPrenatal or IsPersonalHistory.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Globalization;
using SELNONEX;
using CSS_Patient;
using CSS_Site;
using FENLEVEL.VC.Common;
using NORVOTRO.Base;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;

namespace NORVOTRO.Model
{
		/// <summary>
		/// Kept out of COM. Every notifying setter passes the property name to
		/// BaseViewModel.NotifyPropertyChanged as a literal string, so renaming a property also
		/// means changing that string, or bound views stop updating.
		/// </summary>
		[ComVisible(false)]
		public class ProblemRecord : BaseViewModel
		{
				/// <summary>
				/// Field positions inside a row, for Piece("^", n), grouped by the node letter the
				/// row starts with (A, C, E, F, G, H, I, N, P, P1, Q, R, S, T). Piece 1 holds the
				/// node letter itself, which is why each group starts at 2. "O" rows reuse the I_
				/// positions.
				/// </summary>
				private const int A_CLASSIFICATION      = 2;
				private const int A_CONTROL             = 3;
				private const int A_V_ASTHMA_IEN        = 4;
				private const int C_C_PLAN_IEN          = 2;
				private const int C_PROB_IEN            = 3;
				private const int C_AUTHOR              = 4;
				private const int C_DATE_ENTERED        = 5;
				private const int C_STATUS              = 6;
				private const int C_SIGNED_DATE         = 7;
				private const int E_TOPIC               = 2;
				private const int E_DATE                = 3;
				private const int E_PROVIDER_IEN        = 4;
				private const int E_PROVIDER_NAME       = 5;
				private const int F_SUMMARY             = 2;
				private const int F_DETAILS             = 3;
				private const int G_C_PLAN_IEN          = 2;
				private const int G_PROB_IEN            = 3;
				private const int G_AUTHOR              = 4;
				private const int G_DATE_ENTERED        = 5;
				private const int G_STATUS              = 6;
				private const int G_SIGNED_DATE         = 7;
				private const int H_EPISODICITY         = 2;
				private const int H_ASSOCIATED_WITH     = 3;
				private const int H_ONSET               = 4;
				private const int H_CAUSE               = 5;
				private const int H_CODE                = 6;
				private const int H_PLACE               = 7;
				private const int H_VISIT_IEN           = 8;
				private const int I_INSTR_IEN           = 2;
				private const int I_PROB_IEN            = 3;
				private const int I_VISIT_DATE          = 4;
				private const int I_FACILITY            = 5;
				private const int I_PROV_IEN            = 6;
				private const int I_LOCATION            = 7;
				private const int I_ENTERED_DATE        = 8;
				private const int I_VISIT_IEN           = 9;
				private const int I_VCAT                = 10;
				private const int I_LOCKED              = 11;
				private const int I_PROV_NAME           = 12;
				private const int I_SIGNED              = 13;
				private const int N_FACILITY_IEN        = 2;
				private const int N_COMMENT_IEN         = 3;
				private const int N_COMMENT_NUMBER      = 4;
				private const int N_NARRATIVE           = 5;
				private const int N_STATUS              = 6;
				private const int N_ENTERED_DATE        = 7;
				private const int N_ENTERED_BY          = 8;
				private const int P_PROBLEM_IEN         = 2;
				private const int P_SNOMED_CONCEPT_ID   = 3;
				private const int P_SNOMED_DESC_ID      = 4;
				private const int P_NUMBER_CODE         = 5;
				private const int P_STATUS              = 6;
				private const int P_ONSET_DATE          = 7;
				private const int P_PROV_NARRATIVE      = 8;
				private const int P_ICD                 = 9;
				private const int P_PRIORITY            = 10;
				private const int P_CLASS               = 11;
				private const int P_PIP                 = 12;
				private const int P_ADDITIONAL_ICD      = 13;
				private const int P_INPATIENT_DX        = 14;
				private const int P_VPOVIEN             = 15;
				private const int P_POV_EVER            = 16;
				private const int P_IS_ASTHMA           = 17;
				private const int P_NEED_AB_QUALIFIER   = 18;
				private const int P_LATERALITY_FLAG     = 19;
				private const int P_LATERALITY          = 20;
				private const int P_DEFAULT_STATUS      = 21;
				private const int P1_PROBLEM_FREQ       = 2;
				private const int P1_IS_EYE_DX          = 3;
				private const int P1_LAST_HOSP_DATE     = 4;
				private const int Q_QUAL_TYPE           = 2;
				private const int Q_IEN                 = 3;
				private const int Q_SNOMED_CONCEPT_ID   = 4;
				private const int Q_TEXT                = 5;
				private const int Q_WHO_ENTERED         = 6;
				private const int Q_DATE_ENTERED        = 7;
				private const int R_REFERRAL            = 2;
				private const int R_REFERRAL_DATE       = 3;
				private const int R_STATUS              = 4;
				private const int R_PROVIDER_IEN        = 5;
				private const int R_PROVIDER_NAME       = 6;
				private const int S_CONSULT             = 2;
				private const int S_CONSULT_DATE        = 3;
				private const int S_STATUS              = 4;
				private const int S_PROVIDER_IEN        = 5;
				private const int S_PROVIDER_NAME       = 6;
				private const int T_TRIEN               = 2;
				private const int T_SNOMED_CONCEPT_ID   = 3;
				private const int T_PROB_IEN            = 4;
				private const int T_VISIT_DATE          = 5;
				private const int T_FACILITY            = 6;
				private const int T_PROV_IEN            = 7;
				private const int T_LOCATION_IEN        = 8;
				private const int T_ENTERED_DATE        = 9;
				private const int T_VISIT_IEN           = 10;
				private const int T_VCAT                = 11;
				private const int T_LOCKED              = 12;
				private const int T_PROV_NAME           = 13;
				private const int T_SNOMED_DESC         = 14;
				private const int T_INSTRUCTION_TEXT    = 2;

				private string _additionalICD;
				private string _asthmaControl;
				private string _class;
				private string _comprehensionLevel;
				private ProblemStatus _defaultStatus;
				private int _educationDuration;
				private int _frequency;
				private string _icd;
				private long _ien;
				private bool _isAsthmaRelated;
				private bool _isDBInpatientDx;
				private bool _isDBPOV;
				private bool _isEyeRelated;
				private bool _isInpatientDx;
				private bool _isPersonalHistory;
				private bool _isPOV;
				private DateTime _lastInpatientVisit;
				private bool _lateralityBilateral;
				private bool _lateralityLeft;
				private bool _lateralityRight;
				private bool _lateralityUnspecified;
				private string _location;
				private IPDate _onsetDate;
				private string _originalProviderText;
				private string _pip;
				private bool _povEver;
				private long _povien;
				private int? _priority;
				private string _problemID;
				private string _providerText;
				private ReadinessRecord _readinessToLearn;
				private bool _requireAbNorm;
				private bool _requireFractureHealing;
				private bool _requireLaterality;
				private string _snomedConceptID;
				private string _snomedDesc;
				private string _snomedDescID;
				private ProblemStatus _status;
				private bool _displayLaterality;
				private bool _requireEpisodicity;
				/// <summary>
				/// The constructor assigns a fresh AsthmaClassRecord again, so FromRecords can
				/// write into AsthmaClassification without a null check.
				/// </summary>
				private AsthmaClassRecord _asthmaClassification = new AsthmaClassRecord();
				private string _laterality = "";
				private bool _isInitialMultipleICD;

				/// <summary>
				/// Starts empty so that the FractureHealings getter can tell that nothing has been
				/// loaded yet and fetch the list on first read.
				/// </summary>
				private ObservableCollection<HealingRecord> _fractureHealings =
						new ObservableCollection<HealingRecord>();


				/// <summary>
				/// Creates every collection up front, because FromRecords and PopulateCVGs call Add
				/// on them without null checks. Status starts as Episodic, and the string
				/// properties start as "" so that comparisons such as AsthmaControl != "" in
				/// ToRecords work on a record that was never loaded.
				/// </summary>
				public ProblemRecord()
				{
						Visit                  = new Visit();
						AsthmaClassification   = new AsthmaClassRecord();
						Comments               = new ObservableCollection<CommentRecord>();
						Qualifiers             = new List<QualifierRecord>();
						GoalNotes              = new ObservableCollection<PlanningInstruction>();
						CarePlans              = new ObservableCollection<PlanningInstruction>();
						VisitInstructions      = new ObservableCollection<VisitInstruction>();
						OBNotes                = new ObservableCollection<VisitInstruction>();
						Treatments             = new List<TreatmentRecord>();
						Services               = new ObservableCollection<Service>();
						Referrals              = new ObservableCollection<Referral>();
						Educations             = new ObservableCollection<EducationRecord>();
						ReadinessToLearn       = new ReadinessRecord();
						Status                 = ProblemStatus.Episodic;
						ComprehensionLevel     = "";
						ProviderText           = "";
						// Going through the Laterality setter also runs SetLaterality, so a new
						// record starts with LateralityUnspecified set to true.
						Laterality             = "";
						ProviderText           = "";
						AsthmaControl          = "";
						ICD                    = "";
						SNOMEDDescID           = "";
						EducationDuration      = 0;
						DisplayLaterality      = false;
						IsAsthmaRelated        = false;
						RequireEpisodicity     = false;
						RequireLaterality      = false;
				}


				/// <summary>
				/// Each read calls VCInit again rather than caching the result. The same holds for
				/// Session and Site below.
				/// </summary>
				private static ICSS_Patient Patient
				{
						get { return VCInit.VCPatient(); }
				}


				private static ICSS_Session Session
				{
						get { return VCInit.VCSession(); }
				}


				private static ICSS_Site Site
				{
						get { return VCInit.VCSite(); }
				}


				/// <summary>
				/// Builds a new NewEncounter on every read. The "H" branch of FromRecords therefore
				/// compares each injury against a freshly constructed encounter.
				/// </summary>
				private static NewEncounter Encounter
				{
						get { return new NewEncounter(); }
				}


				public string AdditionalICD
				{
						get { return _additionalICD; }
						set
						{
								_additionalICD = value;
								NotifyPropertyChanged("AdditionalICD");
						}
				}


				public AsthmaClassRecord AsthmaClassification
				{
						get { return _asthmaClassification; }
						set
						{
								_asthmaClassification = value;
								NotifyPropertyChanged("AsthmaClassification");
						}
				}


				public string AsthmaControl
				{
						get { return _asthmaControl; }
						set
						{
								_asthmaControl = value;
								NotifyPropertyChanged("AsthmaControl");
						}
				}


				public ObservableCollection<PlanningInstruction> CarePlans { get; set; }


				public string Class
				{
						get { return _class; }
						set
						{
								_class = value;
								NotifyPropertyChanged("Class");
						}
				}


				/// <summary>
				/// Has no backing field: each read asks ProblemRepos to rebuild the code text from
				/// this record. The ICD, SNOMEDConceptID and SNOMEDDescID setters raise its change
				/// notification, because the combined text depends on them.
				/// </summary>
				public string CombinedICD =>
						ProblemRepos.GetCombinedICD(this, true);


				public ObservableCollection<CommentRecord> Comments { get; set; }


				public string ComprehensionLevel
				{
						get { return _comprehensionLevel; }
						set
						{
								_comprehensionLevel = value;
								NotifyPropertyChanged("ComprehensionLevel");
						}
				}


				public ProblemStatus DefaultStatus
				{
						get { return _defaultStatus; }
						set
						{
								_defaultStatus = value;
								NotifyPropertyChanged("DefaultStatus");
						}
				}


				public bool DisplayLaterality
				{
						get { return _displayLaterality; }
						set
						{
								_displayLaterality = value;
								NotifyPropertyChanged("DisplayLaterality");
						}
				}


				public int EducationDuration
				{
						get { return _educationDuration; }
						set
						{
								_educationDuration = value;
								NotifyPropertyChanged("EducationDuration");
						}
				}


				/// <summary>
				/// Get-only. Its contents can still change through Add, and FromRecords fills it
				/// from "E" rows.
				/// </summary>
				public ObservableCollection<EducationRecord> Educations { get; }


				public string FindingSNOMEDConceptID { get; set; }


				public string FractureSummary { get; set; }


				/// <summary>
				/// Loads on demand. A read fetches the healing choices from ProblemRepos and sets
				/// FractureSummary only when fracture healing is required, the problem is a POV and
				/// no choices are held yet. A record whose "F" row was parsed already holds at
				/// least the NA/Unk entry, so it never reaches the repository.
				/// </summary>
				public ObservableCollection<HealingRecord> FractureHealings
				{
						get
						{
								if (RequireFractureHealing
								    && IsPOV
								    && _fractureHealings.Count == 0)
								{
										// Two steps: first the concept IDs related to this
										// problem's SNOMED concept, then the healing records for
										// those IDs, which also returns the summary text.
										var SNOMEDConceptIDs = ProblemRepos.GetFractureHealings(SNOMEDConceptID);
										// Writes the backing field directly, so a lazily loaded
										// list raises no FractureHealings notification.
										_fractureHealings = ProblemRepos.GetFractureHealings(SNOMEDConceptIDs, out var summary);
										FractureSummary = summary;
								}

								return _fractureHealings;
						}
						set
						{
								_fractureHealings = value;
								NotifyPropertyChanged("FractureHealings");
						}
				}


				public int Frequency
				{
						get { return _frequency; }
						set
						{
								_frequency = value;
								NotifyPropertyChanged("Frequency");
						}
				}


				public ObservableCollection<PlanningInstruction> GoalNotes { get; set; }


				/// <summary>
				/// Only mirrors RequireFractureHealing, so it is false for inpatients even when an
				/// "F" row was read.
				/// </summary>
				public bool HasFractureHealings =>
						RequireFractureHealing;


				public bool HasSNOMEDConceptID =>
						!string.IsNullOrEmpty(SNOMEDConceptID);


				/// <summary>
				/// IsInitialMultipleICD is recomputed before the equality check, so it follows
				/// every assignment, even an unchanged one. A value with a "|" such as
				/// "706.1|682.5" sets it to true. A null value throws at Contains.
				/// </summary>
				public string ICD
				{
						get { return _icd; }
						set
						{
								IsInitialMultipleICD = value.Contains("|");
								// An unchanged value raises no notifications, which keeps a
								// re-read of the same code from firing ICD and CombinedICD
								// updates.
								if (value == _icd)
								{
										return;
								}

								_icd = value;
								NotifyPropertyChanged("ICD");
								NotifyPropertyChanged("CombinedICD");
						}
				}


				public long IEN
				{
						get { return _ien; }
						set
						{
								_ien = value;
								NotifyPropertyChanged("IEN");
						}
				}


				public InjuryRecord Injury { get; set; }


				public bool IsAsthmaRelated
				{
						get { return _isAsthmaRelated; }
						set
						{
								_isAsthmaRelated = value;
								NotifyPropertyChanged("IsAsthmaRelated");
						}
				}


				public bool IsDBInpatientDx
				{
						get { return _isDBInpatientDx; }
						set
						{
								_isDBInpatientDx = value;
								NotifyPropertyChanged("IsDBInpatientDx");
						}
				}


				public bool IsDBPOV
				{
						get { return _isDBPOV; }
						set
						{
								_isDBPOV = value;
								NotifyPropertyChanged("IsDBPOV");
						}
				}


				public bool IsEyeRelated
				{
						get { return _isEyeRelated; }
						set
						{
								_isEyeRelated = value;
								NotifyPropertyChanged("IsEyeRelated");
						}
				}


				public bool IsInitialMultipleICD
				{
						get { return _isInitialMultipleICD; }
						set
						{
								_isInitialMultipleICD = value;
								NotifyPropertyChanged("IsInitialMultipleICD");
						}
				}


				/// <summary>
				/// Plain auto property with no notification. Turning it on also makes
				/// RequireFractureHealing and HasFractureHealings read false.
				/// </summary>
				public bool IsInpatient { get; set; }


				public bool IsInpatientDx
				{
						get { return _isInpatientDx; }
						set
						{
								_isInpatientDx = value;
								NotifyPropertyChanged("IsInpatientDx");
						}
				}


				public bool IsPersonalHistory
				{
						get { return _isPersonalHistory; }
						set
						{
								_isPersonalHistory = value;
								NotifyPropertyChanged("IsPersonalHistory");
						}
				}


				public bool IsPOV
				{
						get { return _isPOV; }
						set
						{
								_isPOV = value;
								NotifyPropertyChanged("IsPOV");
						}
				}


				/// <summary>
				/// Set as a side effect of the PIP setter: true only when PIP is exactly "1".
				/// </summary>
				public bool IsPrenatal { get; set; }


				public DateTime LastInpatientVisit
				{
						get { return _lastInpatientVisit; }
						set
						{
								_lastInpatientVisit = value;
								NotifyPropertyChanged("LastInpatientVisit");
						}
				}


				/// <summary>
				/// Stores the raw value first. Then, for a non-null value, SetLaterality derives
				/// the four side flags and may rewrite the stored value to "" when it counts as
				/// unspecified. Null skips SetLaterality and leaves the side flags as they were.
				/// </summary>
				public string Laterality
				{
						get { return _laterality; }
						set
						{
								_laterality = value;
								if (_laterality != null)
								{
										SetLaterality(value);
								}

								NotifyPropertyChanged("Laterality");
								// NeedsLaterality is computed from Laterality and
								// LateralityUnspecified, so it has to be announced whenever
								// Laterality changes.
								NotifyPropertyChanged("NeedsLaterality");
						}
				}


				public bool LateralityBilateral
				{
						get { return _lateralityBilateral; }
						set
						{
								_lateralityBilateral = value;
								NotifyPropertyChanged("LateralityBilateral");
						}
				}


				public bool LateralityLeft
				{
						get { return _lateralityLeft; }
						set
						{
								_lateralityLeft = value;
								NotifyPropertyChanged("LateralityLeft");
						}
				}


				public bool LateralityRight
				{
						get { return _lateralityRight; }
						set
						{
								_lateralityRight = value;
								NotifyPropertyChanged("LateralityRight");
						}
				}


				public bool LateralityUnspecified
				{
						get { return _lateralityUnspecified; }
						set
						{
								_lateralityUnspecified = value;
								NotifyPropertyChanged("LateralityUnspecified");
						}
				}


				public string Location
				{
						get { return _location; }
						set
						{
								_location = value;
								NotifyPropertyChanged("Location");
						}
				}


				/// <summary>
				/// Example: with RequireLaterality true, a Laterality of "" (or one that
				/// SetLaterality marked unspecified) gives true. A value that set LateralityLeft
				/// gives false. With RequireLaterality false the result is always false.
				/// </summary>
				public bool NeedsLaterality =>
						RequireLaterality && (string.IsNullOrEmpty(Laterality) || LateralityUnspecified);


				/// <summary>
				/// Stores whatever IPDate.ToIPDate returns for value.Display rather than the object
				/// passed in. A null value throws on .Display, so callers must pass an IPDate.
				/// </summary>
				public IPDate OnsetDate
				{
						get { return _onsetDate; }
						set
						{
								_onsetDate = IPDate.ToIPDate(value.Display);
								NotifyPropertyChanged("OnsetDate");
						}
				}


				public string OriginalProviderText
				{
						get { return _originalProviderText; }
						set
						{
								_originalProviderText = value;
								NotifyPropertyChanged("OriginalProviderText");
						}
				}


				/// <summary>
				/// Besides storing the code, this keeps IsPrenatal in step with it: "1" gives true
				/// and any other value, including null, gives false.
				/// </summary>
				public string PIP
				{
						get { return _pip; }
						set
						{
								_pip        = value;
								IsPrenatal  = value == "1";
								NotifyPropertyChanged("Class");
						}
				}


				public bool POVEver
				{
						get { return _povEver; }
						set
						{
								_povEver = value;
								NotifyPropertyChanged("POVEver");
						}
				}


				public long POVIEN
				{
						get { return _povien; }
						set
						{
								_povien = value;
								NotifyPropertyChanged("POVIEN");
						}
				}


				public int? Priority
				{
						get { return _priority; }
						set
						{
								_priority = value;
								NotifyPropertyChanged("Priority");
						}
				}


				public string ProblemID
				{
						get { return _problemID; }
						set
						{
								_problemID = value;
								NotifyPropertyChanged("ProblemID");
						}
				}


				public string ProviderText
				{
						get { return _providerText; }
						set
						{
								_providerText = value;
								NotifyPropertyChanged("ProviderText");
						}
				}


				public List<QualifierRecord> Qualifiers { get; set; }


				public ReadinessRecord ReadinessToLearn
				{
						get { return _readinessToLearn; }
						set
						{
								_readinessToLearn = value;
								NotifyPropertyChanged("ReadinessToLearn");
						}
				}


				public ObservableCollection<Referral> Referrals { get; }


				public bool RequireAbNorm
				{
						get { return _requireAbNorm; }
						set
						{
								_requireAbNorm = value;
								NotifyPropertyChanged("RequireAbNorm");
						}
				}


				/// <summary>
				/// The getter ANDs the stored flag with !IsInpatient, so the stored value survives
				/// a change to IsInpatient. The setter only stores the field and raises no
				/// notification.
				/// </summary>
				public bool RequireFractureHealing
				{
						get => !IsInpatient
						       && _requireFractureHealing;

						set
						{
								_requireFractureHealing = value;
						}
				}


				public bool RequireEpisodicity
				{
						get { return _requireEpisodicity; }
						set
						{
								_requireEpisodicity = value;
								NotifyPropertyChanged("RequireEpisodicity");
						}
				}


				public bool RequireLaterality
				{
						get { return _requireLaterality; }
						set
						{
								_requireLaterality = value;
								NotifyPropertyChanged("RequireLaterality");
						}
				}


				/// <summary>
				/// Replaced only inside this class. PopulateCVGs and FromRecords add to it but
				/// neither clears it.
				/// </summary>
				public ObservableCollection<Service> Services { get; private set; }


				public string SNOMEDConceptID
				{
						get { return _snomedConceptID; }
						set
						{
								_snomedConceptID = value;
								NotifyPropertyChanged("SNOMEDConceptID");
								NotifyPropertyChanged("CombinedICD");
						}
				}


				public string SNOMEDDesc
				{
						get { return _snomedDesc; }
						set
						{
								_snomedDesc = value;
								NotifyPropertyChanged("SNOMEDDesc");
						}
				}


				public string SNOMEDDescID
				{
						get { return _snomedDescID; }
						set
						{
								_snomedDescID = value;
								NotifyPropertyChanged("SNOMEDDescID");
								NotifyPropertyChanged("CombinedICD");
						}
				}


				/// <summary>
				/// Choosing PersonalHx also sets IsPersonalHistory to true. No other status ever
				/// clears that flag, so it stays true after a later change away from PersonalHx.
				/// </summary>
				public ProblemStatus Status
				{
						get { return _status; }
						set
						{
								if (value == ProblemStatus.PersonalHx)
								{
										IsPersonalHistory = true;
								}

								_status = value;
								NotifyPropertyChanged("Status");
						}
				}


				public List<TreatmentRecord> Treatments { get; set; }


				public Visit Visit { get; set; }


				public ObservableCollection<VisitInstruction> VisitInstructions { get; set; }


				public ObservableCollection<VisitInstruction> OBNotes { get; set; }


				/// <summary>
				/// Rebuilds the goal, care plan, visit instruction and OB note lists from rows
				/// whose first letter picks the kind: G, C, S, I, O, or "~t" for a text line. A
				/// "~t" row adds its second caret piece to the text of the most recent header row,
				/// tracked through type, plan and visInstr. Only goals and care plans with
				/// RecStatus "A" are kept.
				/// </summary>
				public void PopulateCVGs(IList<string> items, Visit visit)
				{
						// Clear the collections
						GoalNotes.Clear();
						CarePlans.Clear();
						VisitInstructions.Clear();
						OBNotes.Clear();
						try
						{
								// State carried between loop passes: the last header's kind and
								// the object built from it, so that the text rows following a
								// header can find their owner.
								VisitInstruction      visInstr = null;
								PlanningInstruction   plan     = null;
								InstructionType       type     = InstructionType.None;
								foreach (var recData in items)
								{
										if (recData.StartsWith("G"))
										{
												type = InstructionType.GoalNote;
												plan = LoadPlanningInstructionRecord(recData);
												// A goal that is not active is still parsed and
												// remembered in plan, but it is not added to
												// GoalNotes.
												if (plan.RecStatus == "A")
												{
														GoalNotes.Add(plan);
												}
										}
										else
										{
												if (recData.StartsWith("C"))
												{
														type = InstructionType.CarePlan;
														plan = LoadPlanningInstructionRecord(recData);
														if (plan.RecStatus == "A")
														{
																CarePlans.Add(plan);
														}
												}
												else
												{
														if (recData.StartsWith("S"))
														{
																type = InstructionType.Service;
																Services.Add(LoadServiceRecord(recData));
														}
														else
														{
																if (recData.StartsWith("I"))
																{
																		type     = InstructionType.VisitIns;
																		visInstr = LoadVisitInstructionRecord(recData, visit);
																		// An instruction with Status "I" is still held in
																		// visInstr, so the "~t" rows after it are appended
																		// to an object that appears in no collection.
																		if(visInstr.Status != "I")
																			VisitInstructions.Add(visInstr);
																}
																else
																{
																		if (recData.StartsWith("O"))
																		{
																				type     = InstructionType.OBNote;
																				visInstr = LoadOBNoteRecord(recData, visit);
																				if(visInstr.Status != "O")
																					OBNotes.Add(visInstr);
																		}
																		else
																		{
																				// Text rows go to the plan when the last header was
																				// a goal or care plan, and to visInstr when it was a
																				// visit instruction or OB note. After an "S" header,
																				// or before any header, the text rows are ignored.
																				if (recData.StartsWith("~t"))
																				{
																						if (type == InstructionType.GoalNote
																						    || type == InstructionType.CarePlan
																						       && plan != null
																						       && !recData.IsEmpty()
																						       && plan.RecStatus == "A")
																						{
																								LoadWordProcessingField(plan.Texts, recData);
																						}
																						else if (type == InstructionType.VisitIns ||
																						         type == InstructionType.OBNote)
																						{
																								if (visInstr != null
																								    && !recData.IsEmpty())
																										LoadWordProcessingField(visInstr.Texts, recData);
																						}
																				}
																		}
																}
														}
												}
										}
								}
						}
						catch (Exception ee)
						{
								// Any exception stops the loop and is shown in a message box. Rows
								// handled before the failure stay in the collections.
								MessageBox.Show("PopulateCVGs Error: " + ee.Message);
						}
				}


				/// <summary>
				/// Parses a multi-problem row stream into records. Each "P" row saves the previous
				/// record, once one has been started, and begins a new one. All other rows modify
				/// or add to the current record. After the loop, the last record is added only if
				/// its IEN is nonzero.
				/// </summary>
				internal static List<ProblemRecord> FromRecords(IEnumerable<string> recRows)
				{
						var result = new List<ProblemRecord>();
						var current = new ProblemRecord();
						string dataspot = string.Empty;
						// IEN of the newest "P" row, stamped on each comment that follows it.
						long probIEN = 0;
						// False until the first "P" row, so the placeholder record from the
						// declaration is never added. Rows that come before any "P" change only
						// that placeholder.
						bool havePatient = false;
						foreach (var dataIN in recRows)
						{
								// Piece 1 is the node type and selects the branch. Unknown node
								// types match no case and are skipped.
								var nodeType = dataIN.Piece("^", 1);
								switch (nodeType)
								{
										case "P":
												try
												{
														if (havePatient)
														{
																result.Add(current);
														}

														havePatient = true;
														// Field 8 holds "SNOMED description|provider text".
														// SNOMEDDesc takes the trimmed first piece, and
														// ProviderText the trimmed second piece only when
														// PieceCount reports two pieces; otherwise it is "".
														var prov = dataIN.Piece("^", 8);
														current = new ProblemRecord
														{
																IEN                = dataIN.Piece("^", 2).ToIntDef(), //77230
																SNOMEDConceptID    = dataIN.Piece("^", 3), //2947004
																SNOMEDDescID       = dataIN.Piece("^", 4), //398000024
																ProblemID          = dataIN.Piece("^", 5), //87-11
																Status             = ProblemStatus.FromCode(dataIN.Piece("^", 6)), //A
																OnsetDate          = IPDate.ToIPDate(dataIN.Piece("^", 7)),
																SNOMEDDesc         = prov.Piece("|", 1).Trim(),
																ProviderText       = prov.PieceCount("|") == 2 ? prov.Piece("|", 2).Trim() : "",
																ICD                = dataIN.Piece("^", 9), //706.1,682.5
																AdditionalICD      = dataIN.Piece("^", 13),
																Location           = Session.SiteName,
																Class              = dataIN.Piece("^", 11),
																PIP                = dataIN.Piece("^", 12),
																IsInpatientDx      = dataIN.Piece("^", 14) == "1", //0
																IsDBInpatientDx    = dataIN.Piece("^", 14) == "1", //0
																POVIEN             = dataIN.Piece("^", P_VPOVIEN).ToIntDef(), //0
																POVEver            = dataIN.Piece("^", P_POV_EVER) == "1", //1
																IsAsthmaRelated    = dataIN.Piece("^", P_IS_ASTHMA) == "1", //0
																RequireAbNorm      = dataIN.Piece("^", P_NEED_AB_QUALIFIER) == "1", //1
																RequireLaterality  = dataIN.Piece("^", P_LATERALITY_FLAG) == "1", //1
																Laterality         = dataIN.Piece("^", P_LATERALITY) //|
														};

														// Fracture healing is switched on only by a later
														// "F" row for this problem.
														current.RequireFractureHealing = false;
														// The default status is optional: an empty field
														// leaves DefaultStatus unset.
														var strDS = dataIN.Piece("^", P_DEFAULT_STATUS);
														if(!string.IsNullOrEmpty(strDS))
															current.DefaultStatus = ProblemStatus.FromCode(strDS);
														// A nonzero POV IEN marks the problem as a POV. The
														// DB copies of both flags, here and for the
														// inpatient diagnosis above, keep the values that
														// came from the rows so the live flags can be
														// edited.
														current.IsPOV      = current.POVIEN != 0;
														current.IsDBPOV      = current.POVIEN != 0;
														// Class "P" marks personal history, and it overrides
														// whatever status field 6 gave.
														current.IsPersonalHistory = current.Class == "P";
														// Keeps the provider text as loaded so that later
														// edits can be compared against it.
														current.OriginalProviderText = current.ProviderText;
														if (current.IsPersonalHistory)
														{
																current.Status = ProblemStatus.PersonalHx;
														}

														// Priority 999 stands in for "no priority" when
														// field 10 is empty or "0". Otherwise the field is
														// parsed as a 16-bit integer, so "3" gives 3 and a
														// non-numeric value throws into the catch below.
														if (dataIN.Piece("^", 10).Length == 0 ||
														    dataIN.Piece("^", 10) == "0")
														{
																current.Priority = 999;
														}
														else
														{
																current.Priority =
																		Convert.ToInt16(dataIN.Piece("^", 10));
														}

														// Any failure in this branch only shows an error.
														// The half-built record stays current and is still
														// added when the next "P" row or the end of the
														// stream arrives.
														probIEN = current.IEN;
												}
												catch (Exception ee)
												{
														Utility.ShowError($"Error: {ee.Message}  Trace: {ee.StackTrace}", "Error in ProblemRecord FromRecord");
												}

												break;
										case "P1":
												// When field 4 is empty, the host's current date, as
												// a short date string, is used instead.
												var beginDateString = !string.IsNullOrEmpty(dataIN.Piece("^", 4))
														? dataIN.Piece("^", 4)
														: Session.HostDateTime.ToShortDateString();
												current.Frequency = dataIN.Piece("^", P1_PROBLEM_FREQ).ToIntDef();
												current.IsEyeRelated = dataIN.Piece("^", P1_IS_EYE_DX) == "1";
												current.LastInpatientVisit = DateFunctions.FMDateStrToDate(beginDateString);
												break;
										case "A":
												current.AsthmaClassification.Classification =
														dataIN.Piece("^", A_CLASSIFICATION);
												current.AsthmaControl =
														dataIN.Piece("^", A_CONTROL);
												current.AsthmaClassification.VAsthmaIEN =
														dataIN.Piece("^", A_V_ASTHMA_IEN).ToIntDef();
												// A flag already set by the "P" row is kept.
												// Otherwise asthma-related is derived from a nonzero
												// VAsthmaIEN. Inside foreach, continue here has the
												// same effect as the break below.
												if (current.IsAsthmaRelated)
														continue;
												current.IsAsthmaRelated =
														current.AsthmaClassification.VAsthmaIEN != 0;
												break;
										case "F":
												// An "F" row is what turns fracture healing on for
												// the current problem, overriding the false set by
												// its "P" row.
												current.RequireFractureHealing = true;
												current.FractureSummary = dataIN.Piece("^", F_SUMMARY);
												string details = dataIN.Piece("^", F_DETAILS);
												// Field 3 lists healing options separated by ";".
												// With two pieces, the loop builds two records and
												// the NA/Unk entry makes three.
												int numItems = details.PieceCount(";");
												var healings = new ObservableCollection<HealingRecord>();
												for (int i = 1; i <= numItems; i++)
												{
														// All options of one problem share a GroupName made
														// of "H" plus the problem IEN, for example "H77230",
														// which keeps them apart from the options of other
														// problems.
														var fh = new HealingRecord(details.Piece(";", i))
																		 {GroupName = "H" + current.IEN};
														healings.Add(fh);
												}

												// The NA/Unk choice is always added last.
												var na = new HealingRecord("NA/Unk|") {GroupName = "H" + current.IEN};
												healings.Add(na);
												current.FractureHealings = healings;
												break;
										case "H":
												// The injury onset comes from field 4, or from the
												// host's current date when that field is empty.
												var enteredDate = !string.IsNullOrEmpty(dataIN.Piece("^", 4))
												                  ? dataIN.Piece("^", 4)
												                  : Session.HostDateTime.ToShortDateString();
												var injury = new InjuryRecord
												             {
														             Episodicity      = dataIN.Piece("^", H_EPISODICITY),
														             AssociatedWith   = dataIN.Piece("^", H_ASSOCIATED_WITH),
														             Onset            = IPDate.ToIPDate(enteredDate),
														             Cause            = dataIN.Piece("^", H_CAUSE),
														             Code             = dataIN.Piece("^", H_CODE),
														             Place            = dataIN.Piece("^", H_PLACE),
														             VisitIEN         = dataIN.Piece("^", H_VISIT_IEN).ToIntDef()
												             };
												// Keeps only the text before the first "~", so
												// "Home~x" becomes "Home". A place that is exactly
												// "~" is left unchanged.
												if (injury.Place != "~" && injury.Place.Contains("~"))
												{
														string s = injury.Place.Substring(0, injury.Place.IndexOf('~'));
														injury.Place = s;
												}

												// An injury tied to a visit other than the current
												// encounter is relabelled "REVISIT". A zero visit
												// IEN keeps the episodicity from the row.
												if ((injury.VisitIEN != 0) &&
												    (Encounter.IEN != injury.VisitIEN))
												{
														injury.Episodicity = "REVISIT";
												}

												current.Injury = injury;
												break;
										case "N":
												// An empty entered date falls back to the host's
												// current date and time. A non-empty value must be
												// parseable by Convert.ToDateTime or the whole call
												// throws.
												var comment = new CommentRecord
												              {
														              FacilityIEN    = dataIN.Piece("^", N_FACILITY_IEN).ToIntDef(),
														              CommentIEN     = dataIN.Piece("^", N_COMMENT_IEN).ToIntDef(),
														              Number         = dataIN.Piece("^", N_COMMENT_NUMBER),
														              Narrative      = dataIN.Piece("^", N_NARRATIVE),
														              Status         = dataIN.Piece("^", N_STATUS),
														              EnteredDate    = string.IsNullOrEmpty(dataIN.Piece("^", N_ENTERED_DATE))
														                               ? Session.HostDateTime
														                               : Convert.ToDateTime(dataIN.Piece("^", N_ENTERED_DATE)),
														              Author         = dataIN.Piece("^", N_ENTERED_BY),
														              ProblemIEN     = probIEN
												              };
												current.Comments.Add(comment);
												break;
										case "Q":
												// Loaded qualifiers start as selected and not
												// deleted. ToRecords changes Delete to "1" when the
												// Term has been cleared.
												var qualifier = new QualifierRecord
												                {
														                Type              = dataIN.Piece("^", Q_QUAL_TYPE),
														                IEN               = dataIN.Piece("^", Q_IEN).ToIntDef(),
														                SNOMEDConceptID   = dataIN.Piece("^", Q_SNOMED_CONCEPT_ID),
														                Term              = dataIN.Piece("^", Q_TEXT),
														                EnteredByIEN      = dataIN.Piece("^", Q_WHO_ENTERED).ToIntDef(),
														                EnteredDate       = dataIN.Piece("^", Q_DATE_ENTERED),
														                Delete            = "0",
														                IsSelected        = true
												                };
												current.Qualifiers.Add(qualifier);
												break;
										case "G":
												var goal = new PlanningInstruction
												           {
														           IEN          = dataIN.Piece("^", G_C_PLAN_IEN).ToIntDef(),
														           ProblemIEN   = dataIN.Piece("^", G_PROB_IEN).ToIntDef(),
														           Author       = dataIN.Piece("^", G_AUTHOR),
														           EnteredDate  = string.IsNullOrEmpty(dataIN.Piece("^", G_DATE_ENTERED))
														                          ? Session.HostDateTime
														                          : Convert.ToDateTime(dataIN.Piece("^", G_DATE_ENTERED)),
														           RecStatus    = dataIN.Piece("^", G_STATUS)
												           };
												// The signed date is set only when the field is
												// present, so an unsigned goal keeps the
												// PlanningInstruction default.
												if (!string.IsNullOrEmpty(dataIN.Piece("^", G_SIGNED_DATE)))
												{
														goal.SignedDate = Convert.ToDateTime(dataIN.Piece("^", G_SIGNED_DATE));
												}

												// Inactive, replaced ("REPLACED" or "R") goals are
												// dropped, and dataspot is cleared so that their
												// "~t" text lines are dropped with them.
												if (goal.RecStatus == "I" ||
												    goal.RecStatus == "REPLACED" ||
												    goal.RecStatus == "R")
												{
														dataspot = null;
														break;
												}

												current.GoalNotes.Add(goal);
												dataspot = "GoalNotes";
												break;
										case "C":
												var cp = new PlanningInstruction
												         {
														         IEN          = dataIN.Piece("^", C_C_PLAN_IEN).ToIntDef(),
														         ProblemIEN   = dataIN.Piece("^", C_PROB_IEN).ToIntDef(),
														         Author       = dataIN.Piece("^", C_AUTHOR),
														         EnteredDate  = string.IsNullOrEmpty(dataIN.Piece("^", C_DATE_ENTERED))
														                        ? Session.HostDateTime
														                        : Convert.ToDateTime(dataIN.Piece("^", C_DATE_ENTERED)),
														         RecStatus    = dataIN.Piece("^", C_STATUS)
												         };
												if (!string.IsNullOrEmpty(dataIN.Piece("^", C_SIGNED_DATE)))
												{
														cp.SignedDate =
																Convert.ToDateTime(dataIN.Piece("^", C_SIGNED_DATE));
												}

												if (cp.RecStatus == "I" ||
												    cp.RecStatus == "REPLACED" ||
												    cp.RecStatus == "R")
												{
														dataspot = null;
														break;
												}

												current.CarePlans.Add(cp);
												dataspot = "CarePlans";
												break;
										case "I":
												var instr = new VisitInstruction
												            {
														            IEN             = dataIN.Piece("^", I_INSTR_IEN).ToIntDef(),
														            ProblemIEN      = dataIN.Piece("^", I_PROB_IEN).ToIntDef(),
														            VisitDate       = Convert.ToDateTime(dataIN.Piece("^", I_VISIT_DATE)),
														            Facility        = dataIN.Piece("^", I_FACILITY),
														            ProviderIEN     = dataIN.Piece("^", I_PROV_IEN).ToIntDef(),
														            Location        = dataIN.Piece("^", I_LOCATION),
														            EnteredDate     = MsParseExact(dataIN.Piece("^", I_ENTERED_DATE)),
														            VisitIEN        = dataIN.Piece("^", I_VISIT_IEN).ToIntDef(),
														            VisitCategory   = dataIN.Piece("^", I_VCAT),
														            IsLocked        = dataIN.Piece("^", I_LOCKED) == "1",
														            ProviderName    = dataIN.Piece("^", I_PROV_NAME)
												            };
												if (!string.IsNullOrEmpty(dataIN.Piece("^", I_SIGNED)))
												{
														instr.SignedDate =
																Convert.ToDateTime(dataIN.Piece("^", I_SIGNED));
												}

												if (instr.Status == "I" ||
												    instr.Status == "REPLACED" ||
												    instr.Status == "R")
												{
														dataspot = null;
														break;
												}

												current.VisitInstructions.Add(instr);
												dataspot = "VisitInstructions";
												break;
										case "O":
												// OB note rows share the layout of "I" rows, so the
												// I_ positions are reused.
												var onb = new VisitInstruction
												          {
														          IEN            = dataIN.Piece("^", I_INSTR_IEN).ToIntDef(),
														          ProblemIEN     = dataIN.Piece("^", I_PROB_IEN).ToIntDef(),
														          VisitDate      = Convert.ToDateTime(dataIN.Piece("^", I_VISIT_DATE)),
														          Facility       = dataIN.Piece("^", I_FACILITY),
														          ProviderIEN    = dataIN.Piece("^", I_PROV_IEN).ToIntDef(),
														          Location       = dataIN.Piece("^", I_LOCATION),
														          EnteredDate    = MsParseExact(dataIN.Piece("^", I_ENTERED_DATE)),
														          VisitIEN       = dataIN.Piece("^", I_VISIT_IEN).ToIntDef(),
														          VisitCategory  = dataIN.Piece("^", I_VCAT),
														          IsLocked       = dataIN.Piece("^", I_LOCKED) == "1",
														          ProviderName   = dataIN.Piece("^", I_PROV_NAME)
												          };
												if (!string.IsNullOrEmpty(dataIN.Piece("^", I_SIGNED)))
												{
														onb.SignedDate =
																Convert.ToDateTime(dataIN.Piece("^", I_SIGNED));
												}

												if (onb.Status == "I" ||
												    onb.Status == "REPLACED" ||
												    onb.Status == "R")
												{
														dataspot = null;
														break;
												}

												current.OBNotes.Add(onb);
												dataspot = "OBNotes";
												break;
										case "T":
												var trt = new TreatmentRecord
												          {
														          IEN                = dataIN.Piece("^", T_TRIEN).ToIntDef(),
														          SNOMEDConceptID    = dataIN.Piece("^", T_SNOMED_CONCEPT_ID),
														          ProblemIEN         = dataIN.Piece("^", T_PROB_IEN).ToIntDef(),
														          VisitDate          = Convert.ToDateTime(dataIN.Piece("^", T_VISIT_DATE)),
														          Facility           = dataIN.Piece("^", T_FACILITY),
														          ProviderIEN        = dataIN.Piece("^", T_PROV_IEN).ToIntDef(),
														          Location           = dataIN.Piece("^", T_LOCATION_IEN),
														          EnteredDate        = Convert.ToDateTime(dataIN.Piece("^", T_ENTERED_DATE)),
														          VisitIEN           = dataIN.Piece("^", T_VISIT_IEN).ToIntDef(),
														          VisitCategory      = dataIN.Piece("^", T_VCAT),
														          IsLocked           = dataIN.Piece("^", T_LOCKED) == "1",
														          ProviderName       = dataIN.Piece("^", T_PROV_NAME),
														          SNOMEDDesc         = dataIN.Piece("^", T_SNOMED_DESC),
														          PatientIEN         = Patient.Handle,
														          IsSelected         = true
												          };
												current.Treatments.Add(trt);
												break;
										case "S":
												var consult = new Service
												              {
														              ServiceName     = dataIN.Piece("^", S_CONSULT),
														              ConsultDate     = Convert.ToDateTime(dataIN.Piece("^", S_CONSULT_DATE)),
														              Status          = dataIN.Piece("^", S_STATUS),
														              ProviderIEN     = dataIN.Piece("^", S_PROVIDER_IEN).ToIntDef(),
														              ProviderName    = dataIN.Piece("^", S_PROVIDER_NAME)
												              };
												current.Services.Add(consult);
												break;
										case "R":
												var referral = new Referral
												               {
														               ReferralName    = dataIN.Piece("^", R_REFERRAL),
														               ReferralDate    = Convert.ToDateTime(dataIN.Piece("^", R_REFERRAL_DATE).Replace('@',' ')),
														               Status          = dataIN.Piece("^", R_STATUS),
														               ProviderIEN     = dataIN.Piece("^", R_PROVIDER_IEN).ToIntDef(),
														               ProviderName    = dataIN.Piece("^", R_PROVIDER_NAME)
												               };
												current.Referrals.Add(referral);
												break;
										case "E":
												var education = new EducationRecord
												                {
														                Topic           = dataIN.Piece("^", E_TOPIC),
														                EducationDate   = Convert.ToDateTime(dataIN.Piece("^", E_DATE).Replace('@',' ')),
														                ProviderIEN     = dataIN.Piece("^", E_PROVIDER_IEN).ToIntDef(),
														                ProviderName    = dataIN.Piece("^", E_PROVIDER_NAME)
												                };
												current.Educations.Add(education);
												break;
										case "~t":
												// The second caret piece, trimmed, is the text line.
												var wp = dataIN.Piece("^", 2).Trim();
												if (dataspot != null)
												{
														int index;
														switch (dataspot)
														{
																case "GoalNotes":
																		index = current.GoalNotes.Count;
																		current.GoalNotes[index - 1].Texts.AddRow(wp);
																		break;
																case "CarePlans":
																		index = current.CarePlans.Count;
																		current.CarePlans[index - 1].Texts.AddRow(wp);
																		break;
																case "VisitInstructions":
																		index = current.VisitInstructions.Count;
																		current.VisitInstructions[index - 1].Texts.AddRow(wp);
																		break;
																case "OBNotes":
																		index = current.OBNotes.Count;
																		current.OBNotes[index - 1].Texts.AddRow(wp);
																		break;
														}
												}

												break;
								}
						}

						// Keeps the final record only when a "P" row set a nonzero IEN. An empty
						// stream, or one without "P" rows, gives an empty list.
						if (current.IEN != 0)
						{
								result.Add(current);
						}

						return result;
				}


				/// <summary>
				/// Builds the rows that save one problem: a "P" row, an "A" row when asthma data is
				/// present, and one "Q" row per qualifier. It also changes the record: Class is
				/// reset from IsPersonalHistory, and empty-term qualifiers are flagged for
				/// deletion.
				/// </summary>
				internal static IList<string> ToRecords(ProblemRecord record)
				{
						var result = new List<string>();

						// Takes the part after the first "-" of ProblemID, or the whole first part
						// when there is none. "87-11" gives "11" and "87" gives "87".
						var probnum = record.ProblemID.Piece("-", 2);
						if (probnum == "")
						{
								probnum = record.ProblemID.Piece("-", 1);
						}

						// Class is written back from the personal-history flag, so any class other
						// than "P" becomes "" both in the output and on the record.
						record.Class          = record.IsPersonalHistory ? "P" : "";
						// A null status is written as the Episodic name.
						var status            = record.Status?.Name ?? ProblemStatus.Episodic.Name;
						AddRecRow(result,
						          "P",
						          record.SNOMEDConceptID,
						          record.SNOMEDDescID,
						          record.ProviderText,
						          record.ICD,
						          Site.Handle.ToString(),
						          record.OnsetDate == null
								          ? ""
								          : record.OnsetDate.ToFMDate().ToString(CultureInfo.CurrentCulture),
						          status,
						          record.Class,
						          probnum,
						          record.Priority.ToString(),
						          record.IsInpatientDx
								          ? "1"
								          : "0",
						          record.Laterality == null
						          || record.Laterality.Contains("261665006") //No evaluation requested
								          ? ""
								          : record.Laterality
						         );

						// The "A" row is written when there is a classification or when
						// AsthmaControl is anything but "". The constructor's "" defaults keep a
						// new record from writing it.
						if ((record.AsthmaClassification != null && !string.IsNullOrEmpty(record.AsthmaClassification.Classification)) || record.AsthmaControl != "")
						{
								AddRecRow(result,
								          "A",
								          record.AsthmaClassification.Classification,
								          record.AsthmaControl,
								          record.AsthmaClassification.VAsthmaIEN.ToString());
						}

						foreach (var qualifier in record.Qualifiers)
						{
								// An emptied term marks the qualifier for deletion on the record
								// itself, before its row is written.
								if (qualifier.Term == "")
								{
										qualifier.Delete = "1";
								}

								AddRecRow(result,
								          "Q",
								          qualifier.Type,
								          qualifier.IEN == 0
										          ? ""
										          : qualifier.IEN.ToString(),
								          qualifier.SNOMEDConceptID,
								          qualifier.EnteredByIEN.ToString(),
								          qualifier.EnteredDate,
								          qualifier.Delete);
						}

						return result;
				}


				/// <summary>
				/// Joins the fields with "^" and adds the line to recRows. ("Q", "a", "", "b")
				/// becomes "Q^a^^b", so an empty field still keeps its position.
				/// </summary>
				private static void AddRecRow(IList<string> recRows, params string[] rowData)
				{
						var result = string.Join("^", rowData);
						recRows.Add(result);
				}


				/// <summary>
				/// Returns the date's Display text, or null when no date is given.
				/// </summary>
				private static string DateToFMDate(IPDate date = null)
				{
						return date == null ? null : date.Display;
				}


				/// <summary>
				/// Turns "M/D/Y", "M/Y" or "Y" into "M/D/YYYY". Parts that are missing keep the
				/// month, day and year of DateTime.MinValue, which are all 1. Non-numeric parts
				/// throw from Convert.ToInt16.
				/// </summary>
				private static string GetProperDate(string datestr)
				{
						var dt = DateTime.MinValue;
						var month = dt.Month;
						var day = dt.Day;
						var year = dt.Year;

						var strdate = datestr.Trim();
						switch (strdate.PieceCount("/"))
						{
								case 3:
										month = Convert.ToInt16(strdate.Piece("/", 1));
										day = Convert.ToInt16(strdate.Piece("/", 2));
										year = Convert.ToInt16(strdate.Piece("/", 3));
										// Two-digit years pivot at 40: 0 to 39 become 2000 to 2039
										// and 40 to 99 become 1940 to 1999, so "3/5/24" gives
										// "3/5/2024". Four-digit years pass through unchanged.
										if (year >= 0 && year < 40)
										{
												year += 2000;
										}

										if (year >= 40 && year < 100)
										{
												year += 1900;
										}

										break;
								// Month and year only: "7/85" gives month 7, day 1 and year 1985,
								// returned as "7/1/1985".
								case 2:
										month = Convert.ToInt16(strdate.Piece("/", 1));
										year = Convert.ToInt16(strdate.Piece("/", 2));
										if (year >= 0 && year < 40)
										{
												year += 2000;
										}

										if (year >= 40 && year < 100)
										{
												year += 1900;
										}

										break;
								case 1:
										year = Convert.ToInt16(strdate.Piece("/", 1));
										if (year >= 0 && year < 40)
										{
												year += 2000;
										}

										if (year >= 40 && year < 100)
										{
												year += 1900;
										}

										break;
								case 0:
										break;
						}

						return string.Format("{0}/{1}/{2}", month, day, year);
				}


				/// <summary>
				/// Turns "H", "H:M" or "H:M:S" into "H:MM". Seconds are ignored and missing parts
				/// are 0, so "14:5:30" gives "14:05".
				/// </summary>
				private static string GetProperTime(string timestr)
				{
						var dt = DateTime.MinValue;
						var hour = dt.Hour;
						var minute = dt.Minute;

						var strTime = timestr.Trim();
						switch (strTime.PieceCount(":"))
						{
								case 3:
										hour = Convert.ToInt16(strTime.Piece(":", 1));
										minute = Convert.ToInt16(strTime.Piece(":", 2));
										break;
								case 2:
										hour = Convert.ToInt16(strTime.Piece(":", 1));
										minute = Convert.ToInt16(strTime.Piece(":", 2));
										break;
								case 1:
										hour = Convert.ToInt16(strTime.Piece(":", 1));
										break;
								case 0:
										break;
						}

						return $"{hour}:{minute:D2}";
				}


				/// <summary>
				/// Adds the second caret piece of a "~t" row as a new line of the given text field.
				/// </summary>
				private static void LoadWordProcessingField(WordProcessingField wp, string recData)
				{
						wp.AddRow(recData.Piece("^", 2));
				}


				/// <summary>
				/// Normalises a "date time" string through GetProperDate and GetProperTime, then
				/// parses the result with Convert.ToDateTime. "3/5/24 14:05" becomes "3/5/2024
				/// 14:05". The parse uses the current culture and throws on text it cannot read.
				/// </summary>
				private static DateTime MsParseExact(string dateString)
				{
						var dateTime = "";
						var dateDay = "";
						var timeTime = "";

						var dateTimeString = dateString.Trim();
						// When PieceCount reports no space-separated pieces, the single token is
						// read as a date if it contains "/" and as a time otherwise. The missing
						// part is built from "".
						if (dateTimeString.PieceCount(" ") == 0)
						{
								dateTime = dateTimeString.Piece(" ", 1);
								if (dateTime.Contains('/')) //Do we have a date?
								{
										dateDay = GetProperDate(dateTimeString.Piece(" ", 1));
										timeTime = GetProperTime("");
								}
								else
								{
										dateDay = GetProperDate("");
										timeTime = GetProperTime(dateTimeString.Piece(" ", 1));
								}
						}
						else
						{
								dateDay = GetProperDate(dateTimeString.Piece(" ", 1));
								timeTime = GetProperTime(dateTimeString.Piece(" ", 2));
						}

						return Convert.ToDateTime($"{dateDay} {timeTime}");
				}


				/// <summary>
				/// Builds a goal or care plan from a G or C row. The first piece picks the type,
				/// and the entered date must parse or the call throws.
				/// </summary>
				private PlanningInstruction LoadPlanningInstructionRecord(string recData)
				{
						var pi = new PlanningInstruction
						         {
								         IType        = recData.Piece("^", 1) == "C"
										         ? InstructionType.CarePlan
										         : InstructionType.GoalNote,
								         IEN          = recData.Piece("^", 2).ToIntDef(),
								         ProblemIEN   = recData.Piece("^", 3).ToIntDef(),
								         Author       = recData.Piece("^", 4),
								         EnteredDate  = Convert.ToDateTime(recData.Piece("^", 5)),
								         RecStatus    = recData.Piece("^", 6),
								         SignedDate   = DateTime.MinValue
						         };
						// A signed date is taken only when the row has exactly seven pieces and
						// the seventh is not empty. Dates on or before 1/1/1920 count as unsigned
						// and become DateTime.MinValue.
						if (recData.PieceCount("^") == 7
						    && !recData.Piece("^", 7).IsEmpty())
						{
								var sDate    = Convert.ToDateTime(recData.Piece("^", 7));
								var hasDate  = sDate > Convert.ToDateTime("1/1/1920");
								pi.SignedDate = hasDate
										? sDate
										: DateTime.MinValue;
						}

						return pi;
				}


				/// <summary>
				/// Builds a consult from an "S" row. An unparseable date in piece 3 throws, which
				/// PopulateCVGs catches.
				/// </summary>
				private Service LoadServiceRecord(string recData)
				{
						return new Service
						       {
								       ServiceName     = recData.Piece("^", 2),
								       ConsultDate     = Convert.ToDateTime(recData.Piece("^", 3)),
								       Status          = recData.Piece("^", 4),
								       ProviderIEN     = recData.Piece("^", 5).ToIntDef(),
								       ProviderName    = recData.Piece("^", 6)
						       };
				}


				/// <summary>
				/// Builds a visit instruction from an "I" row. IsCurrentVisit is true when the
				/// instruction's visit date equals the visit's resolved date exactly, time
				/// included. A null visit gives false.
				/// </summary>
				private VisitInstruction LoadVisitInstructionRecord(string recData, Visit visit)
				{
						var vi = new VisitInstruction
						         {
								         IEN              = recData.Piece("^", I_INSTR_IEN).ToIntDef(),
								         ProblemIEN       = recData.Piece("^", I_PROB_IEN).ToIntDef(),
								         VisitDate        = Convert.ToDateTime(recData.Piece("^", I_VISIT_DATE)),
								         Facility         = recData.Piece("^", I_FACILITY),
								         ProviderIEN      = recData.Piece("^", I_PROV_IEN).ToIntDef(),
								         Location         = recData.Piece("^", I_LOCATION),
								         EnteredDate      = Convert.ToDateTime(recData.Piece("^", I_ENTERED_DATE)),
								         VisitIEN         = recData.Piece("^", I_VISIT_IEN).ToIntDef(),
								         VisitCategory    = recData.Piece("^", I_VCAT),
								         IsLocked         = recData.Piece("^", I_LOCKED) == "1",
								         ProviderName     = recData.Piece("^", I_PROV_NAME),
								         SignedDate       = DateTime.MinValue
						         };
						vi.IsCurrentVisit = visit != null && vi.VisitDate == visit.ResolvedVisitDate;
						// The signed date is read only when the row has exactly 13 pieces, the
						// last being the signature, and only when it falls after 1/1/1920.
						// Otherwise it stays DateTime.MinValue.
						if (recData.PieceCount("^") == 13
						    && !recData.Piece("^", I_SIGNED).IsEmpty())
						{
								var sDate = Convert.ToDateTime(recData.Piece("^", I_SIGNED));
								if (sDate > Convert.ToDateTime("1/1/1920"))
								{
										vi.SignedDate = sDate;
								}
						}

						return vi;
				}


				/// <summary>
				/// Same parsing as LoadVisitInstructionRecord, used for "O" rows.
				/// </summary>
				private VisitInstruction LoadOBNoteRecord(string recData, Visit visit)
				{
						var vi = new VisitInstruction
						         {
								         IEN              = recData.Piece("^", I_INSTR_IEN).ToIntDef(),
								         ProblemIEN       = recData.Piece("^", I_PROB_IEN).ToIntDef(),
								         VisitDate        = Convert.ToDateTime(recData.Piece("^", I_VISIT_DATE)),
								         Facility         = recData.Piece("^", I_FACILITY),
								         ProviderIEN      = recData.Piece("^", I_PROV_IEN).ToIntDef(),
								         Location         = recData.Piece("^", I_LOCATION),
								         EnteredDate      = Convert.ToDateTime(recData.Piece("^", I_ENTERED_DATE)),
								         VisitIEN         = recData.Piece("^", I_VISIT_IEN).ToIntDef(),
								         VisitCategory    = recData.Piece("^", I_VCAT),
								         IsLocked         = recData.Piece("^", I_LOCKED) == "1",
								         ProviderName     = recData.Piece("^", I_PROV_NAME),
								         SignedDate       = DateTime.MinValue
						         };
						vi.IsCurrentVisit = visit != null && vi.VisitDate == visit.ResolvedVisitDate;
						if (recData.PieceCount("^") == 13
						    && !recData.Piece("^", I_SIGNED).IsEmpty())
						{
								var sDate = Convert.ToDateTime(recData.Piece("^", I_SIGNED));
								if (sDate > Convert.ToDateTime("1/1/1920"))
								{
										vi.SignedDate = sDate;
								}
						}

						return vi;
				}


				/// <summary>
				/// Clears all four side flags and then sets at most one. Values that count as
				/// unspecified also blank the stored laterality. A value that matches no case
				/// leaves all four flags false. A null argument throws at Contains, which the
				/// Laterality setter avoids by never passing null.
				/// </summary>
				public void SetLaterality(string laterality) //(($A(laterality,1,12)=261665006|)!($P(laterality,"|",2)="")) d
				{
						// The backing fields are cleared directly, without notifications. Only the
						// one flag that is set afterwards raises its own change notification.
						_lateralityUnspecified = false;
						_lateralityLeft        = false;
						_lateralityRight       = false;
						_lateralityBilateral   = false;
						// Empty, a bare "|", any value that contains the no-evaluation code, or
						// the code 272741003 with or without a trailing "|" all count as
						// unspecified.
						if (laterality == "" ||
						    laterality == "|"
						    || laterality.Contains("261665006") //No evaluation requested
						    || laterality == "272741003"//Laterality values
						    || laterality == "272741003|")//Laterality values
						{
								_laterality = "";
								LateralityUnspecified = true;
						}
						else if (laterality.Contains("7771000"))
						{
								// The checks run in order and the first substring match wins, so a
								// value holding both 7771000 and 24028007 sets only
								// LateralityLeft.
								LateralityLeft = true;
						}
						else if (laterality.Contains("24028007"))
						{
								LateralityRight = true;
						}
						else if (laterality.Contains("51440002")) //Bilateral left and right
						{
								LateralityBilateral = true;
						}
				}
		}
}
