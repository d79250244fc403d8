/*
 * Holds the state and commands behind one problem record in the problem view. Most properties read
 * from or write through to the ProblemRecord held in Problem. Lookup lists such as clinical
 * courses, episodicities, injury reasons and places, and asthma classifications are filled from
 * Repository.ProblemRepos the first time they are read. Each command opens a modal dialog whose
 * CloseCallback receives the result, closes the dialog and then applies the change; a null result
 * means the user cancelled. Comment changes are only recorded by setting DBFlag on the records.
 * The CVG command may write to the repository at once and uses ChangeManager to undo on cancel.
 * The asthma and injury lists are static, so every instance shares what the first one loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using BEHESigService;
using NORVOTRO.Base;
using NORVOTRO.View;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using Repository = NORVOTRO.Model.Repository;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;
using CSS_Site;
using CSS_User;
using FENLEVEL.VC.Common;

namespace NORVOTRO.ViewModel
{
    public partial class ProblemViewModel : BaseViewModel, 
                                    ICloseCommandProvider, 
                                    ISaveCommandProvider, 
                                    IComparable<ProblemViewModel>
    {
        private const string DELETE = "1";
        private const string SAVE = "0";
        private readonly ObservableCollection<string> _filterableOwners = new ObservableCollection<string>();
        /// <summary>
        /// Shared by every instance, because it is static. The AsthmaClassification getter fills it
        /// only while it is null or empty, so later instances reuse the list loaded for an earlier
        /// problem's ICD and SNOMED description.
        /// </summary>
        private static IList<AsthmaClassRecord> _asthmaClassifications;
        /// <summary>
        /// Static cache filled on the first read of InjuryAssociatedReasons and then shared by all
        /// instances.
        /// </summary>
        private static ObservableCollection<string> _injuryAssociatedReasons;
        /// <summary>
        /// Static cache filled on the first read of InjuryPlaces and then shared by all instances.
        /// </summary>
        private static ObservableCollection<string> _injuryPlaces;
        private AllProblemUnitInfo _allInfo;
        private SolidColorBrush _btnGetSCTBorderBrush;
        private SolidColorBrush _btnSNOMEDBorderBrush;
        private List<ActivityRecord> _carePlanningActivites;
        private List<QualifierRecord> _clinicalCourses;
        private DefaultUnitInfo _defaultInfo;
        private ObservableCollection<EducationRecord> _edSubtopics;
        private IEnumerable<string> _educationSummary;
        private QualifierRecord _selectedEpisodicity;
        private EpisodicityResolution _episodicityResolution;
        private QualifierRecord _episodicitySaved;
        private IList<POVRecord> _existingPOVs = new List<POVRecord>();
        private bool _findingAbnormal;
        private bool _findingNormal;
        private List<QualifierRecord> _findingSites;
        private bool _findingUnspecified;
        private bool _hasClinicalCourses;
        private bool _hasFindingSites;
        private bool _isExpanded;
        private bool _inEditMode;
        private bool _isPrimaryPOV;
        private bool _isSelected;
        private bool _isTaxonomyInjury;
        private LateralityRecord _lateralityInfo;
        private ProblemUnitInfo _loginProviderLatestInfo;
        private ProviderAllActiveUnitInfo _loginProviderInfo = new ProviderAllActiveUnitInfo();
        private bool _pickListSaveAsProblem = true;
        private string _povProviderText;
        private ProblemRecord _problem;
        private List<ProviderAllActiveUnitInfo> _providerAllActiveInfos;
        private ProblemUnitInfo _providerInfo;
        private List<ProviderUnitInfo> _providerInfos;
        private string _providerTextChLeft;
        /// <summary>
        /// Resolved from the current session by prog ID while the field initializers run, which is
        /// before the constructor body. A failing lookup or cast therefore throws outside the
        /// constructor's try/catch.
        /// </summary>
        private readonly ESigService ESig = (ESigService)VCInit.VCSession().FindServiceByProgID("BEHESigService.ESigService");
        /// <summary>
        /// Maps a readiness term to its IEN. The constructor fills it from the repository and then
        /// adds an empty term that maps to 0.
        /// </summary>
        private readonly Dictionary<string, int> _readinessDic = new Dictionary<string, int>();
        private bool? _rollbackHasBeenCompleted;
        private PlanningInstruction _selectedCarePlan;
        private CommentRecord _selectedComment;
        private List<CommentRecord> _selectedComments;
        private PlanningInstruction _selectedGoalNote;
        private ObservableCollection<RPCActionRecord> _rpcActionsExecuted = new ObservableCollection<RPCActionRecord>();
        private string _selectedClinicalCourses = "None selected";
        private string _selectedFindingSites = "None selected";
        private VisitInstruction _selectedVisitInstruction;
        private List<QualifierRecord> _severities;
        private QualifierRecord _severity;
        private string _severityText = "Severity: ";
        private string _snomedConceptInfo;
        private IEnumerable<string> _treatmentSummary;
        private ObservableCollection<ProblemUnitInfo> _unitInfoSeries;
        /// <summary>
        /// Null until CanAddNewCvg first asks the user object for the provider key. After that the
        /// stored answer is reused.
        /// </summary>
        private bool? _cachedHasProviderKey;
        private bool _blnCVGCanceled;
        private bool _localIsPOV;
        private VisitContext _visitContext;
        private IList<ReadinessRecord> _readinessRecords = new ObservableCollection<ReadinessRecord>();
        private VisitInstruction _selectedOBNote;
        private HealingRecord _selectedFractureHealing;
        public readonly MainViewModel MVM;

        public ProblemViewModel(MainViewModel mvm)
        {
            // Records the last step reached, so the catch message names it. For example, an
            // exception thrown inside ShowFilteredComments is reported with "Show Filtered
            // Comments".
            var location = "Start";
            try
            {
                location = "MVM";
                MVM = mvm;
                location = "Define Qualifiers";
                Severity = new QualifierRecord();
                // The qualifier lists are set to empty lists before anything reads them. The
                // ClinicalCourses getter calls Count on its field, so a null field would throw; an
                // empty list makes the first read load from the repository instead.
                Severities = new List<QualifierRecord>();
                ClinicalCourses = new List<QualifierRecord>();
                FindingSites = new List<QualifierRecord>();
                // Creates the blank ProblemRecord before ShowFilteredComments runs, because
                // CommentRecords reads its comments from Problem.
                InitPVM();
                location = "Initialize ESig";
                InitializeEsigService();
                location = "Show Filtered Comments";
                ShowFilteredComments();
                InEditMode = false;
                // Dictionary.Add throws ArgumentException on a duplicate Term. The catch below
                // then handles it, and the empty-term entry is never added.
                foreach (var readiness in Repository.ProblemRepos.ReadinessRecords)
                {
                    _readinessDic.Add(readiness.Term, readiness.IEN);
                }
                // An empty term maps to IEN 0, so a blank readiness selection still resolves to a
                // key. If the repository already supplied an empty term, this Add throws instead.
                _readinessDic.Add("", 0);
            }
            catch (Exception exc)
            {
                // The error is only shown and not rethrown, so the object is still constructed,
                // with every step after the failing one left undone.
                ShowMessage("ProblemViewModel(MVM) Initialize : " + location + " : " + exc.Message + "\r\n\r\n" + "Stack Trace\r\n" + exc.StackTrace, "ProblemViewModel(MVM) Error");
            }
        }

        /// <summary>
        /// Puts the instance in a blank-problem state: a new record, empty SNOMED values, a new
        /// laterality record, and all three finding flags cleared.
        /// </summary>
        private void InitPVM()
        {
            Problem = new ProblemRecord();
            SNOMEDConceptID = "";
            SNOMEDDesc = "";
            LateralityInfo = new LateralityRecord();
            FindingNormal = false;
            FindingAbnormal = false;
            FindingUnspecified = false;
        }

        private ICSS_Patient Patient
        {
            get { return VCInit.VCPatient(); }
        }
        private ICSS_Session Session
        {
            get { return VCInit.VCSession(); }
        }
        private ICSS_Site Site
        {
            get { return VCInit.VCSite(); }
        }
        private ICSS_User Provider
        {
            get { return VCInit.VCUser(); }
        }
        /// <summary>
        /// Returns a new NewEncounter on every read; nothing is cached.
        /// </summary>
        private NewEncounter Encounter
        {
            get { return new NewEncounter(); }
        }

        #region Properties

        /// <summary>
        /// Passes straight through to Problem and raises no change notification.
        /// </summary>
        public string AsthmaControl
        {
            get
            {
                return Problem.AsthmaControl;
            }
            set
            {
                Problem.AsthmaControl = value;
            }
        }

        public static ObservableCollection<string> AsthmaControls
        {
            get { return Repository.ProblemRepos.AsthmaControls; }
        }

        public ObservableCollection<QualifierRecord> Episodicities
        {
            get
            {
                // The group name ties each episodicity item to this problem. For example, a
                // problem with IEN 42 gives "E42", so its items do not share a group with another
                // problem's items.
                string groupName = "E" + Problem.IEN;
                // The list is loaded from the repository only while it is empty. An empty
                // repository result leads to the fixed fallback list below.
                if (_episodicities.Count == 0)
                {
                    _episodicities = new ObservableCollection<QualifierRecord>(Repository.ProblemRepos.GetStaticEpisodicities());
                }
                
                if (_episodicities.Count != 0)
                {
                    // Every read stamps each item with the current group name, so the items follow
                    // any change to Problem.IEN.
                    foreach (var _episodicity in _episodicities)
                    {
                        _episodicity.GroupName = groupName;
                    }
                    return _episodicities;
                }
                else
                {
                    // Fallback used when the repository returns no episodicities: five fixed
                    // labels, all in this problem's group.
                    var episodicities = new ObservableCollection<QualifierRecord>()
                    {
                        new QualifierRecord("First episode", groupName),
                        new QualifierRecord("New episode", groupName),
                        new QualifierRecord("Old episode", groupName),
                        new QualifierRecord("Ongoing episode", groupName),
                        new QualifierRecord("Undefined episodicity", groupName)
                    };
                    _episodicities = episodicities;

                    return _episodicities;
                }
            }
            set { _episodicities = value; }
        }

        /// <summary>
        /// Get the fracture summary
        /// </summary>
        public string FractureSummary
        {
            get { return Problem.FractureSummary; }
        }

        /// <summary>
        /// Get Fracture healing records
        /// </summary>
        public ObservableCollection<HealingRecord> FractureHealings
        {
            get
            {
                return Problem.FractureHealings; 
            }
        }

        /// <summary>
        /// The Healing Info in the View is triggered by this property.
        /// </summary>
        public HealingRecord SelectedFractureHealing
        {
            get
            {
                // The lookup runs only while nothing is selected. A null result is therefore
                // retried on every read until a match exists.
                if (_selectedFractureHealing == null)
                {
                    // Looks for an existing POV for this problem and takes its saved healing. An
                    // empty SNOMED concept ID means no healing was chosen.
                    var pov = ExistingPOVs.FirstOrDefault(t => t.ProblemIEN == Problem.IEN);
                    if (pov != null)
                    {
                        if (pov.SelectedHealing.SNOMEDConceptID == "")
                        {
                            _selectedFractureHealing = null;
                        }
                        else
                        {
                            // Returns the matching item from FractureHealings, not the POV's own
                            // object, so the selection is an entry in the bound list. It is null
                            // when no concept ID matches.
                            _selectedFractureHealing = FractureHealings.FirstOrDefault(fh => fh.SNOMEDConceptID == pov.SelectedHealing.SNOMEDConceptID);
                        }
                    }
                }
                return _selectedFractureHealing;
            }
            set
            {
                // Stores the item in FractureHealings whose concept ID matches the incoming value,
                // rather than the incoming object itself. The same item is then copied to
                // ActivePOV before the change is announced.
                _selectedFractureHealing = FractureHealings.FirstOrDefault(fr => fr.SNOMEDConceptID == value.SNOMEDConceptID); 
                ActivePOV.SelectedHealing = _selectedFractureHealing;
                NotifyPropertyChanged("SelectedFractureHealing");
            }
        }

        public bool HasFractureHealings
        {
            // True only when the problem has healing records and is a POV, either already recorded
            // (IsPOV) or marked locally (LocalIsPOV).
            get { return Problem.HasFractureHealings && (IsPOV || LocalIsPOV); }
        }

        /// <summary>
        /// Get Injury taxonomy reasons
        /// </summary>
        public static ObservableCollection<string> InjuryAssociatedReasons
        {
            get
            {
                return _injuryAssociatedReasons ??
                        (_injuryAssociatedReasons = Repository.ProblemRepos.GetInjuryAssociatedReasons());
            }
        }

        /// <summary>
        /// Get Injury taxonomy places
        /// </summary>
        public static ObservableCollection<string> InjuryPlaces
        {
            get { return _injuryPlaces ?? (_injuryPlaces = Repository.ProblemRepos.GetInjuryPlaces()); }
        }

        public ICommand AddCommentCommand
        {
            get
            {
                return GetCommand("AddCommentCommand", cp =>
                    {
                        // The new comment is pre-filled with this problem's IEN and the current
                        // site's handle before the dialog opens.
                        var newCommentRecord = new CommentRecord { ProblemIEN = Problem.IEN, FacilityIEN = Site.Handle };
                        var context = new CommentViewModel{ Comment = newCommentRecord, Title = "Add Comment"};

                        var dlg = new CommentView{ Context = context};
                        // Closes the dialog first. A null record means the user cancelled, and
                        // nothing else happens.
                        context.CloseCallback = cr =>
                            {
                                dlg.Close();
                                if (cr != null)
                                {
                                    // The author is set to the current user's name. The record is
                                    // flagged Add, so it is tracked as pending and not written to
                                    // the repository here. Notification and the filter refresh
                                    // then update the comment views.
                                    cr.Author = Provider.Name;
                                    CommentRecords.Add(cr);
                                    cr.DBFlag = RPCPrepareAction.Add;
                                    NotifyPropertyChanged("CommentRecords");
                                    ShowFilteredComments();
                                }
                            };
                        dlg.ShowDialog();
                    }, cp => InEditMode);
            }
        }

        /// <summary>
        /// Set to true by the cancel path of AddCVGCommand.
        /// </summary>
        public bool CVGCanceled
        {
            get { return _blnCVGCanceled; }
            set { _blnCVGCanceled = value; }
        }

        /// <summary>
        /// Call this command for CVG
        /// At this time, if this is a new problem without IEN, 
        /// the new problem will be temporarily created, 
        /// and will be deleted again if the user cancels the dialog
        /// </summary>
        public ICommand AddCVGCommand
        {
            get
            {
                return GetCommand("AddCVGCommand", c =>
                {
                    try
                    {
                        // Tracks whether this command created the problem, so that only a problem
                        // created here is deleted when the user cancels.
                        var problemJustCreated = false;
                        CommentRecord newCommentRecord = null;
                        // CVG items need a saved problem. An unsaved problem (IEN 0) is therefore
                        // added to the repository first, and its returned code becomes the IEN.
                        if (Problem.IEN == 0)
                        {
                            var result = Repository.ProblemRepos.AddProblem(Problem);
                            // StatusOk is nullable, and only an explicit true counts as success.
                            // On failure the dialog still opens, with IEN left at 0.
                            if (result.StatusOk.HasValue && result.StatusOk.Value)
                            {
                                Problem.IEN = result.Code;
                                InEditMode = true;
                                problemJustCreated = true;
                                // A pending first comment is saved right away for the new problem.
                                // The record is kept so that a cancel can remove it from
                                // Problem.Comments.
                                if (!string.IsNullOrEmpty(FirstComment))
                                {
                                    newCommentRecord =
                                        new CommentRecord { ProblemIEN = Problem.IEN, FacilityIEN = Site.Handle, Narrative = FirstComment };
                                    var cr = Repository.ProblemRepos.AddCommentRecord(newCommentRecord);
                                    Problem.Comments.Add(cr);
                                }
                            }
                        }
                        var context = new CVGViewModel(this) { Problem = Problem, SelectedColumn = SelectedGridColumn};

                        // The dialog title includes OB notes only when the repository's
                        // IsBEHPovCvg flag is set.
                        context.Title = NORVOTRO.Model.Repository.ProblemRepos.IsBEHPovCvg
                                            ? "Add OB Notes / Visit Instructions / Care Plans / Goal Notes / Care Planning Activities"
                                            : "Add Visit Instructions / Care Plans / Goal Notes / Care Planning Activities";

                        var dlg = new CVGView { Context = context };
                        // Snapshot of how many rescindable actions existed before the dialog.
                        // Cancel passes this count to Rollback so the rollback target is the state
                        // before the dialog opened.
                        var rollbackToCount = ChangeManager.RescindableActions.Count;

                        context.CloseCallback = pr =>
                            {
                                dlg.Close();
                                // A null result from the dialog is a cancel.
                                if (pr == null)
                                {
                                    CVGCanceled = true;
                                    ChangeManager.Rollback(rollbackToCount);
                                    // A problem created only for this dialog is deleted with
                                    // reason code "E". Its IEN is reset to 0 and edit mode is
                                    // turned off, so the instance looks unsaved again.
                                    if (problemJustCreated)
                                    {
                                        Repository.ProblemRepos.DeleteProblem(Problem, "E",
                                            "Record tentatively created to add CVG items and was canceled by user");
                                        Problem.IEN = 0;
                                        InEditMode = false;
                                        if (newCommentRecord != null)
                                            Problem.Comments.Remove(newCommentRecord);
                                        // Removes items from index 0 one at a time until the
                                        // education list is empty.
                                        while (Problem.Educations.Count > 0)
                                        {
                                            Problem.Educations.Remove(Problem.Educations[0]);
                                        }
                                    }
                                }
                            };
                        dlg.ShowDialog();
                        // Runs after ShowDialog returns, for both save and cancel, so the CVG
                        // lists and problem data reflect what happened in the dialog.
                        RePopulateCVGs();
                        UpdateProblemData();
                    }
                    catch(Exception exc)
                    {
                        ShowMessage("AddCVGCommand Error: " + exc.Message + "\r\n\r\n" + exc.StackTrace, "Add CVG Error");
                    }
                }, CanAddNewCvg);
            }
        }

        /// <summary>
        /// Return true when the AddCVGCommand can be executed (add new OB note/Instructions/... etc is allowed)'
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool CanAddNewCvg(object param)
        {
            // The user object is asked for the "PROVIDER" key only once per instance. Later calls
            // return the stored answer, so a change to the user's keys is not seen by this
            // instance.
            if (!_cachedHasProviderKey.HasValue)
                _cachedHasProviderKey = Provider.HasKey("PROVIDER");
            if (_cachedHasProviderKey.HasValue)
                return _cachedHasProviderKey.GetValueOrDefault();
            return false;
        }


        /// <summary>
        /// The sequence number of the just added problem, used for scrolling to the correspondent row in grid
        /// </summary>
        public long AddedSequence { get; set; }

        /// <summary>
        /// All active Problems information for each problem_IEN
        /// Including InUnitGoalNotes
        /// Including InUnitVisitInstructions
        /// Including InUnitCarePlans
        /// Including InUnitOBNotes
        /// Including InUnitServices
        /// Including InUnitCarePlanningActivities
        /// </summary>
        public AllProblemUnitInfo AllInfo
        {
            get
            {
                // Built on the first read and then returned unchanged. It holds the live
                // collections, not copies, so edits to the problem's lists appear in it.
                if (_allInfo != null)
                    return _allInfo;
                else
                {
                    _allInfo = new AllProblemUnitInfo
                        {
                            InfoID = "DefaultTabInfoID",
                            Owner = "All Active",
                            InUnitGoalNotes = GoalNotes,
                            InUnitVisitInstructions = VisitInstructions,
                            InUnitCarePlans = CarePlans,
                            InUnitOBNotes = OBNotes,
                            InUnitServices = Services,
                            InUnitCarePlanningActivities = SummaryAll,
                            IsSelected = true
                        };

                    // CollectionViewSource.GetDefaultView returns the one default view shared by
                    // every binding to that collection. Sorting it here therefore orders every
                    // control bound to the same list, newest entry first. OB notes and the
                    // activities summary get no sort.
                    var viewGN = (ListCollectionView)CollectionViewSource.GetDefaultView(_allInfo.InUnitGoalNotes);
                    if (viewGN != null)
                    {
                        viewGN.SortDescriptions.Clear();
                        var newSortDescGN = new SortDescription("EnteredDate", ListSortDirection.Descending);
                        viewGN.SortDescriptions.Add(newSortDescGN);
                    }

                    var viewVI = (ListCollectionView)CollectionViewSource.GetDefaultView(_allInfo.InUnitVisitInstructions);
                    if (viewVI != null)
                    {
                        viewVI.SortDescriptions.Clear();
                        var newSortDescVI = new SortDescription("EnteredDate", ListSortDirection.Descending);
                        viewVI.SortDescriptions.Add(newSortDescVI);
                    }

                    var viewCP = (ListCollectionView)CollectionViewSource.GetDefaultView(_allInfo.InUnitCarePlans);
                    if (viewCP != null)
                    {
                        viewCP.SortDescriptions.Clear();
                        var newSortDescCP = new SortDescription("EnteredDate", ListSortDirection.Descending);
                        viewCP.SortDescriptions.Add(newSortDescCP);
                    }

                    var viewSV = (ListCollectionView)CollectionViewSource.GetDefaultView(_allInfo.InUnitServices);
                    if (viewSV != null)
                    {
                        viewSV.SortDescriptions.Clear();
                        // Services are ordered by ConsultDate, unlike the other lists, which are
                        // ordered by EnteredDate.
                        var newSortDescSV = new SortDescription("ConsultDate", ListSortDirection.Descending);
                        viewSV.SortDescriptions.Add(newSortDescSV);
                    }
                    return _allInfo;
                }
            }
        }

        /// <summary>
        /// Get Current Asthma Classification from the ProblemRecord
        /// </summary>
        public AsthmaClassRecord AsthmaClassification
        {
            get
            {
                // Fills the shared classification list only while it is null or empty, using this
                // problem's ICD and SNOMED description.
                if (AsthmaClassifications == null || AsthmaClassifications.Count == 0)
                {
                    AsthmaClassifications = Repository.ProblemRepos.GetAsthmaClassifications(Problem.ICD, Problem.SNOMEDDescID);
                }
                // Returns the repository's record for the problem's classification text, not an
                // item taken from AsthmaClassifications.
                return Repository.ProblemRepos.GetAsthmaClassification(Problem.AsthmaClassification.Classification);
            }
            set
            {
                // Writes through to Problem. Each later read goes back to the repository lookup
                // above.
                Problem.AsthmaClassification = value;
                NotifyPropertyChanged("AsthmaClassification");
            }
        }

        /// <summary>
        /// Get all Asthma Classifications allowed for the SNOMED Description and ICD Desc of the current problem
        /// </summary>
        public IList<AsthmaClassRecord> AsthmaClassifications
        {
            get { return _asthmaClassifications; }
            set
            {
                _asthmaClassifications = value;
                NotifyPropertyChanged("AsthmaClassifications");
            }
        }

        public string AsthmaInfo
        {
            get
            {
                // Non-asthma problems show an empty string.
                if (!IsAsthmaRelated)
                    return "";
                // Classification and control are joined by a space. For example, "Mild" and
                // "Controlled" give "Mild Controlled", while two empty values give " ", which is
                // replaced by the placeholder text.
                var rtn = Problem.AsthmaClassification.Classification + " " + Problem.AsthmaControl;
                return string.IsNullOrEmpty(rtn) || rtn == " " ? "No Asthma Info Available" : rtn;
            }
        }

        public SolidColorBrush BtnGetSCTBorderBrush
        {
            get
            {
                // Recomputed from IsHistoricalData on every read, so a value stored through the
                // setter lasts only until the next read.
                _btnGetSCTBorderBrush = IsHistoricalData ? Brushes.Red : DefaultBorderBrush;
                return _btnGetSCTBorderBrush;
            }

            set
            {
                _btnGetSCTBorderBrush = value;
            }
        }

        public SolidColorBrush BtnSNOMEDBorderBrush
        {
            get
            {
                // Recomputed from MissingSNOMEDDesc on every read, so a value passed to the setter
                // is replaced on the next read.
                _btnSNOMEDBorderBrush = MissingSNOMEDDesc ? Brushes.Red : DefaultBorderBrush;
                return _btnSNOMEDBorderBrush;
            }

            set
            {
                _btnSNOMEDBorderBrush = value;
                NotifyPropertyChanged("BtnSNOMEDBorderBrush");
            }
        }

        public List<ActivityRecord> CarePlanningActivities
        {
            get
            {
                // Rebuilt on every read as a single ActivityRecord that holds the current
                // treatment and education details. The setter's list is replaced the next time
                // this is read.
                _carePlanningActivites = new List<ActivityRecord>();
                var sub = new ActivityRecord
                {
                    TreatmentDetail = GetTreatmentDetail(),
                    EducationDetail = GetEducationDetail()
                };
                _carePlanningActivites.Add(sub);
                return _carePlanningActivites;
            }
            set
            {
                _carePlanningActivites = value;
                NotifyPropertyChanged("CarePlanningActivities");
            }
        }

        /// <summary>
        /// Care Plans for this problem (from the Problem Record)
        /// </summary>
        public ObservableCollection<PlanningInstruction> CarePlans
        {
            get { return Problem.CarePlans; }
            set
            {
                Problem.CarePlans = value;
                NotifyPropertyChanged("CarePlans");
            }
        }

        public RPCChangeManager ChangeManager { get; set; }

        /// <summary>
        /// Command to change the onset date of the current problem
        /// </summary>
        public ICommand ChangeOnsetDateCommand
        {
            get
            {
                // The onset date changes only when the calendar returns a date; a null result
                // leaves it as it was.
                return GetCommand("ChangeOnsetDateCommand", _ =>
                {
                    var context = new CalendarVM();
                    var dlg = new CalendarDialog{ Context = context};
                    context.CloseCallback = impDate =>
                        {
                            dlg.Close();
                            if (impDate != null)
                            {
                                OnsetDate = impDate;
                            }
                        };
                    dlg.ShowDialog();
                }, _ => true);
            }
        }

        public bool ChangeToEdit { get; set; }

        public List<QualifierRecord> ClinicalCourses
        {
            get
            {
                // Loads from the repository while the list is empty. If the repository also
                // returns an empty list, the load is repeated on each read. The field must not be
                // null, because Count is called on it.
                if (_clinicalCourses.Count == 0)
                {
                    _clinicalCourses = Repository.ProblemRepos.GetClinicalCourses();
                }
                return _clinicalCourses;
            }
            set { _clinicalCourses = value; }
        }

        public Action<ProblemRecord> CloseCallback { get; set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    // IsClosing is set before the callback runs. The callback then gets null,
                    // meaning the view closed without returning a record.
                    IsClosing = true;
                    if (CloseCallback != null)
                        CloseCallback(null);
                }, _ => true);
            }
        }

        public ObservableCollection<CommentRecord> CommentRecords
        {
            // Null when there is no Problem, so bindings to it show nothing instead of throwing.
            get { return Problem == null ? null : Problem.Comments; }
        }

        public string Comments
        {
            get
            {
                // Each narrative is followed by " : ". For example, the comments "A" and "B" give
                // "A : B : ". Every comment is included, whatever its DBFlag.
                var rtn = "";
                if (Problem.Comments.Count > 0)
                {
                    foreach (var cr in Problem.Comments)
                    {
                        rtn += cr.Narrative + " : ";
                    }
                }
                return rtn;
            }
        }

        /// <summary>
        /// Get Comprehension Level text
        /// </summary>
        public string ComprehensionLevel
        {
            get { return Problem.ComprehensionLevel; }
            set
            {
                Problem.ComprehensionLevel = value;
                NotifyPropertyChanged("ComprehensionLevel");
            }
        }

        public SolidColorBrush DefaultBorderBrush { get; set; }

        public DefaultUnitInfo DefaultInfo
        {
            get
            {
                // Rebuilt on every read with fresh copies of the Latest* results, unlike AllInfo,
                // which is cached and shares the live lists.
                _defaultInfo = new DefaultUnitInfo
                    {
                        InfoID = "DefaultTabInfoID",
                        Owner = "Latest",
                        InUnitCarePlans = new ObservableCollection<PlanningInstruction>(LatestCarePlans()),
                        InUnitGoalNotes = new ObservableCollection<PlanningInstruction>(LatestGoals()),
                        InUnitVisitInstructions = new ObservableCollection<VisitInstruction>(LatestVisitInstructions()),
                        InUnitServices = new ObservableCollection<Service>(LatestServices()),
                        InUnitCarePlanningActivities = new ObservableCollection<string>(LatestCarePlanningActivities()),
                        IsSelected = true
                    };
                return _defaultInfo;
            }
        }

        public ICommand DeleteCommentCommand
        {
            get
            {
                return GetCommand("DeleteCommentCommand", cp =>
                {
                    // Runs on the multi-selection, even though the command is enabled by the
                    // single SelectedComment.
                    if (SelectedComments == null || SelectedComments.Count <= 0)
                        return;
                    var toBeRemoved = new List<CommentRecord>();
                    // Comments with an empty narrative are left out of both the confirmation text
                    // and the removal.
                    toBeRemoved.AddRange(SelectedComments.Where(c=>c.Narrative.Length>0));
                    var sb = new StringBuilder();
                    sb.Append("Are you sure that you wish to delete the following Comments ?");
                    sb.Append("\r\n");
                    // Each line reads "*Comment# " followed by the number, a dash and the
                    // narrative. For example: "*Comment# 3-Follow up".
                    foreach (var cr in toBeRemoved)
                    {
                        sb.Append("*");
                        sb.Append("Comment# ");
                        sb.Append(cr.Number);
                        sb.Append("-");
                        sb.Append(cr.Narrative);
                        sb.Append("\r\n");
                    }
                    var dlg = new OKCancelMessageView();
                    var context = new OKCancelMessageViewModel
                        {
                            Title = "Warning!",
                            Message = sb.ToString()
                        };
                    dlg.DataContext = context;
                    context.CloseCallback = ok =>
                        {
                            dlg.Close();
                            if (ok)
                            {
                                foreach (var cr in toBeRemoved)
                                {
                                    var cr1 = cr;
                                    // A comment with a nonzero CommentIEN already exists in the
                                    // repository, so it is flagged Delete for the later save.
                                    var r = CommentRecords.FirstOrDefault(pc => 
                                        pc.CommentIEN != 0 && 
                                        pc.CommentIEN == cr1.CommentIEN);
                                    if (r != null)
                                    {
                                        r.DBFlag = RPCPrepareAction.Delete;
                                    }
                                    else
                                    {
                                        var cr2 = cr;
                                        // An unsaved comment is found by its narrative text and
                                        // set to Noaction, which replaces its pending Add. When
                                        // two unsaved comments share the same text, only the first
                                        // match is changed.
                                        r = CommentRecords.FirstOrDefault(pc => pc.Narrative == cr2.Narrative);
                                        if (r != null)
                                            r.DBFlag = RPCPrepareAction.Noaction;
                                    }
                                }
                                // The records stay in the collection. Notification and the filter
                                // refresh let the views hide or update them according to their new
                                // flags.
                                NotifyPropertyChanged("CommentRecords");
                                ShowFilteredComments();
                            }
                        };
                    dlg.ShowDialog();
                }, cp => SelectedComment != null);
            }
        }

        #endregion
    }
}
