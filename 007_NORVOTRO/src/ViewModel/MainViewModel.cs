/*
 * Drives a WPF problem-list screen hosted in a COM session. It loads a patient's problem records
 * through ProblemRepos, wraps each in a ProblemViewModel, and files it into AllProblems and into
 * the core, inpatient, eye-related and per-status collections behind the tabs. Patient commit
 * subscribes to events and loads; patient pending unsubscribes and clears; encounter commit resets
 * the per-visit sort data and reloads. Commands open modal dialogs whose CloseCallback writes
 * through ProblemRepos, fires a local CHARTREVIEW event and reloads. Unsigned items are queued
 * with the ESig service under a 'problemIEN|itemIEN' key, which the SIGN handlers split apart
 * again.
 */
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View;
using NORVOTRO.View.PickList;
using NORVOTRO.ViewModel.PickList;
using Microsoft.Win32;
using FENLEVEL.VC.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using NORVOTRO.Base;
using System.Collections;
using System.Runtime.InteropServices;

namespace NORVOTRO.ViewModel
{
    /// <summary>
    /// AutoDispatch gives COM clients a late-bound dispatch interface. The session receives this
    /// object through RegisterObject and EventSubscribe in the default constructor, and it calls
    /// back through the three event interfaces this class implements explicitly.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class MainViewModel
        : BaseViewModel,
        IDisposable,
        SELNONEX.ICSS_SessionEvents,
        CSS_Patient.ICSS_PatientEvents,
        CSS_Encounter.ICSS_EncounterEvents
    {
        /// <summary>
        /// Named flags for the initial checked state that InitMainViewModel passes to each
        /// ProblemStatusCheckBox.
        /// </summary>
        private const bool IS_CHECKED = true;
        private const bool IS_NOT_CHECKED = false;
        /// <summary>
        /// These seeds are shared by all instances. Each Append* method increments its seed before
        /// storing it, so the first stored sequence is 2 and every later entry gets a higher number
        /// than any earlier one. Encounter commit clears the dictionaries but leaves the seeds as
        /// they are, so the numbers keep growing across visits.
        /// </summary>
        private static int _addSeed = 1;
        private static int _updateSeed = 1;
        private static int _povUpdateSeed = 1;

        /// <summary>
        /// Each dictionary maps a problem IEN to the sequence number of its latest add, update or
        /// POV update. PrepareSortOrder copies these numbers onto the view models. The dictionaries
        /// are static, so every instance shares them, and each encounter commit empties them.
        /// </summary>
        static readonly Dictionary<long, long> AddedDic = new Dictionary<long, long>(); //SEQ#
        static readonly Dictionary<long, long> UpdatedDic = new Dictionary<long, long>(); //Problem Updated
        static readonly Dictionary<long, long> POVUpdatedDic = new Dictionary<long, long>(); //POV Updated

        /// <summary>
        /// Looked up once, during construction, from the session by its ProgID and cast to the
        /// service type. Every signature registration, queueing and removal in this class goes
        /// through this one reference, so a failed lookup makes construction fail before any
        /// constructor body runs.
        /// </summary>
        private readonly BEHESigService.ESigService ESig = (BEHESigService.ESigService)VCInit.VCSession().FindServiceByProgID("BEHESigService.ESigService");

        /// <summary>
        /// Patient, Provider, Session and Site are not cached. Each read asks VCInit again, so the
        /// values always follow the host's current context.
        /// </summary>
        private CSS_Patient.ICSS_Patient Patient { get { return VCInit.VCPatient(); } }

        /// <summary>
        /// Each read constructs a new NewEncounter. Every Encounter.IEN, IsLocked, VisitStr or
        /// HaveVisit call therefore works on a fresh object that reflects the host's current
        /// encounter.
        /// </summary>
        private NewEncounter Encounter { get { return new NewEncounter(); } }

        private CSS_User.ICSS_User Provider { get { return VCInit.VCUser(); } }

        private SELNONEX.ICSS_Session Session { get { return VCInit.VCSession(); } }

        private CSS_Site.ICSS_Site Site { get { return VCInit.VCSite(); } }

        /// <summary>
        /// Supplies the Visit that new and edited problems attach to. It is replaced on each
        /// encounter commit and whenever EstablishVisit still sees encounter IEN 0. Dispose
        /// releases it, and the second constructor hands it back to the caller.
        /// </summary>
        private VisitContext _visitContext;
        /// <summary>
        /// Kept so CanRefilter can tell whether the provider filter window is still open and
        /// active.
        /// </summary>
        private SelectionList _providerFilterWindow;
        /// <summary>
        /// Counts the POV refresh events that should be absorbed. UpdatePOVRefreshCounter raises
        /// it, each matching VISIT.&lt;ien&gt;.POV event lowers it by one, and EventCallback
        /// reloads only while it is zero. Encounter commit resets it to zero.
        /// </summary>
        public int POVRefreshCounter;
        /// <summary>
        /// Maps a SNOMED concept ID to its semantic strings. Patient commit fills it in one batched
        /// call. When a concept is missing, the loaders fetch that single concept from the
        /// repository and leave this map unchanged.
        /// </summary>
        private Dictionary<string, string[]> _icdSemantics = new Dictionary<string, string[]>();

        /// <summary>
        /// Header and hint for the normal, abnormal and unspecified finding groups.
        /// InitMainViewModel parses them from ProblemRepos.GetFindingHeaders.
        /// </summary>
        public StringId FindingUnspecifiedHeader { get; set; }
        public StringId FindingAbnormalHeader { get; set; }
        public StringId FindingNormalHeader { get; set; }
        public string FindingNormalHint { get; set; }
        public string FindingAbnormalHint { get; set; }
        public string FindingUnspecifiedHint { get; set; }

        /// <summary>
        /// Subscribes to the current encounter's VISIT.&lt;ien&gt;.POV event for this view model.
        /// It is created in InitMainViewModel and released in Dispose.
        /// </summary>
        private EventTracker _visitEventTracker;

        /// <summary>
        /// Default constructor for use inside the host session. After initialization it registers
        /// this object with the session and subscribes to REFRESH and UPDATEPOVS, which
        /// EventCallback handles. Any exception, including one from registration, is shown in a
        /// message box and not rethrown, so the object can exist without its session subscriptions.
        /// </summary>
        public MainViewModel()
        {
            try
            {
                InitMainViewModel();
                Session.RegisterObject(this);
                Session.EventSubscribe("REFRESH", this);
                Session.EventSubscribe("UPDATEPOVS", this);
            }
            catch (Exception ex)
            {
                ShowMessage("MainViewModel: Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "Error in MainViewModel");
            }
        }

        /// <summary>
        /// Runs the same initialization but neither registers with the session nor subscribes to
        /// any event. It returns through the out parameter the VisitContext that InitMainViewModel
        /// built, so the caller shares the context that this view model later attaches to new
        /// problems.
        /// </summary>
        public MainViewModel(out VisitContext visitContext)
        {
            try
            {
                InitMainViewModel();
            }
            catch (Exception ex)
            {
                ShowMessage("MainViewModel: Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "Error in MainViewModel( visitContext )");
            }
            visitContext = _visitContext;
        }

        /// <summary>
        /// Creates every collection before anything reads them, sets the starting status filters,
        /// and then loads the finding headers, core-tab and column settings, the eye-tab flag and
        /// two lookup tables from ProblemRepos. An error in the first block is reported and
        /// initialization goes on to the ESig registration, whose own errors are ignored.
        /// </summary>
        private void InitMainViewModel()
        {
            try
            {
                // The collections are created first, because the settings loaders and property
                // setters below raise change notifications that bound views may answer by reading
                // them.
                ProblemRecords = new ObservableCollection<ProblemRecord>();
                SelectedProblemViewModels = new List<ProblemViewModel>();
                _visitContext = new VisitContext();
                _visitEventTracker = new EventTracker(this);
                AllProblems = new ObservableCollection<ProblemViewModel>();
                ProblemsCore = new ObservableCollection<ProblemViewModel>();
                ProblemsSubacute = new ObservableCollection<ProblemViewModel>();
                ProblemsChronic = new ObservableCollection<ProblemViewModel>();
                ProblemsEpisodic = new ObservableCollection<ProblemViewModel>();
                ProblemsSocialEnv = new ObservableCollection<ProblemViewModel>();
                ProblemsRoutineAdmin = new ObservableCollection<ProblemViewModel>();
                ProblemsPersonalHx = new ObservableCollection<ProblemViewModel>();
                ProblemsInpatient = new ObservableCollection<ProblemViewModel>();
                ProblemsEyeRelated = new ObservableCollection<ProblemViewModel>();
                ProblemsInactive = new ObservableCollection<ProblemViewModel>();

                // Inactive, PersonalHx and Inpatient start unchecked, so FilterProblemViewModel
                // hides those problems until the user checks them. The inpatient box has no status
                // because the filter tests IsInpatientDx for it instead.
                CheckBoxRoutAdmin = new ProblemStatusCheckBox(ProblemStatus.RoutineAdmin, IS_CHECKED);
                CheckBoxChronic = new ProblemStatusCheckBox(ProblemStatus.Chronic, IS_CHECKED);
                CheckBoxEpisodic = new ProblemStatusCheckBox(ProblemStatus.Episodic, IS_CHECKED);
                CheckBoxInactive = new ProblemStatusCheckBox(ProblemStatus.Inactive, IS_NOT_CHECKED);
                CheckBoxPersonalHx = new ProblemStatusCheckBox(ProblemStatus.PersonalHx, IS_NOT_CHECKED);
                CheckBoxSocialEnv = new ProblemStatusCheckBox(ProblemStatus.Social, IS_CHECKED);
                CheckBoxSubacute = new ProblemStatusCheckBox(ProblemStatus.Subacute, IS_CHECKED);
                CheckBoxInpatient = new ProblemStatusCheckBox(IS_NOT_CHECKED);

                // Needs at least three header strings, in the order normal, abnormal, unspecified.
                // In each, the second '^' piece holds three ';' pieces: the first and third build
                // the StringId and the second is the hint. For example 'x^Normal;Hint text;5'
                // gives StringId("Normal", "5") and the hint "Hint text".
                List<string> headers = ProblemRepos.GetFindingHeaders();
                FindingNormalHeader = new StringId(headers[0].Piece("^", 2).Piece(";", 1), headers[0].Piece("^", 2).Piece(";", 3));
                FindingAbnormalHeader = new StringId(headers[1].Piece("^", 2).Piece(";", 1), headers[1].Piece("^", 2).Piece(";", 3));
                FindingUnspecifiedHeader = new StringId(headers[2].Piece("^", 2).Piece(";", 1), headers[2].Piece("^", 2).Piece(";", 3));
                FindingNormalHint = headers[0].Piece("^", 2).Piece(";", 2);
                FindingAbnormalHint = headers[1].Piece("^", 2).Piece(";", 2);
                FindingUnspecifiedHint = headers[2].Piece("^", 2).Piece(";", 2);

                // Subacute and chronic are the core-tab defaults. LoadCoreSettings then overwrites
                // all eight persisted flags whenever a saved value exists.
                IncludeInCoreSubacute = true;
                IncludeInCoreChronic = true;
                LoadCoreSettings();
                // Column visibility loads after the core settings. Each setter raises change
                // notification, so bound columns update at once.
                LoadColumnSettings();
                // The ShowEyeRelatedTab setter also writes its value back through
                // SetIncludeEyeRelated, so loading the setting here stores the same value again.
                ShowEyeRelatedTab = ProblemRepos.GetIncludeEyeRelated();
                // Readiness and asthma-control lookups are cached on ProblemRepos static
                // properties for later use by code that reads them from there.
                ProblemRepos.ReadinessRecords = ProblemRepos.GetReadinessRecords();
                ProblemRepos.AsthmaControls = ProblemRepos.GetAsthmaControls();
            }
            catch (Exception ex)
            {
                ShowMessage("MainViewModel: Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "Error in MainViewModel( visitContext )");
            }

            try
            {
                // Registers the group and the four item types that PrepareSignature adds: 805
                // visit instruction, 806 goal note, 807 care plan and 808 OB note. The group
                // string ends with a space, and each RegisterType call repeats it exactly, so keep
                // all five identical. Failures are swallowed and loading continues.
                ESig.RegisterGroup("ProblemList ");
                ESig.RegisterType(805, "ProblemList ");
                ESig.RegisterType(808, "ProblemList ");
                ESig.RegisterType(806, "ProblemList ");
                ESig.RegisterType(807, "ProblemList ");
            }
            catch
            {
            }
        }

        public Dictionary<string, string[]> ICDSemantics
        {
            get { return _icdSemantics; }
            set { _icdSemantics = value; }
        }

        private IList<POVRecord> _existingPOVs;
        /// <summary>
        /// Calls ProblemRepos.GetPOVs for the current encounter on every read, so each read is a
        /// fresh server query. A caller that needs one stable list should take a single snapshot
        /// with ToList, as EditProblem does before choosing between SetAsPOV and SetAsPOVSpecial.
        /// </summary>
        public IList<POVRecord> ExistingPOVs
        {
            get
            {
                if (Encounter != null)
                    _existingPOVs = ProblemRepos.GetPOVs(Encounter.IEN);
                return _existingPOVs;
            }
        }

        /// <summary>
        /// Holds the raw records alongside AllProblems. Each loader adds a record here for every
        /// view model it adds, and PickListCommand passes this collection to the pick list dialog.
        /// </summary>
        public ObservableCollection<ProblemRecord> ProblemRecords { get; private set; }

        /// <summary>
        /// AllProblems holds every loaded problem. AddProblemViewModel also places each one in
        /// Core, Inpatient or EyeRelated when its rules match, and in at most one status
        /// collection. RemoveProblem reverses that placement, and ClearProblems empties them all.
        /// </summary>
        public ObservableCollection<ProblemViewModel> AllProblems { get; set; }            
        public ObservableCollection<ProblemViewModel> ProblemsCore { get; set; }              
        public ObservableCollection<ProblemViewModel> ProblemsSubacute { get; set; }          
        public ObservableCollection<ProblemViewModel> ProblemsChronic { get; set; }          
        public ObservableCollection<ProblemViewModel> ProblemsEpisodic { get; set; }       
        public ObservableCollection<ProblemViewModel> ProblemsSocialEnv { get; set; }        
        public ObservableCollection<ProblemViewModel> ProblemsRoutineAdmin { get; set; }     
        public ObservableCollection<ProblemViewModel> ProblemsPersonalHx { get; set; }        
        public ObservableCollection<ProblemViewModel> ProblemsInpatient { get; set; }       
        public ObservableCollection<ProblemViewModel> ProblemsEyeRelated { get; set; }      
        public ObservableCollection<ProblemViewModel> ProblemsInactive { get; set; }         

        private List<ProblemViewModel> _selectedProblemViewModels;
        /// <summary>
        /// A null assignment is ignored but still raises the change notification. The list created
        /// in InitMainViewModel therefore stays in place, and code such as ProcessPickListItems
        /// clears and refills it rather than replacing it.
        /// </summary>
        public List<ProblemViewModel> SelectedProblemViewModels
        {
            get { return _selectedProblemViewModels; }
            set
            {
                if (value != null)
                {
                    _selectedProblemViewModels = value;
                }
                NotifyPropertyChanged("SelectedProblemViewModels");
            }
        }

        /// <summary>
        /// Reads through SelectedProblemViewModel without a null check, so it is valid only while a
        /// problem is selected.
        /// </summary>
        public bool HasInstructions
        {
            get { return SelectedProblemViewModel.HasInstructions; }
        }

        /// <summary>
        /// Column visibility flags, all visible by default. SaveColumnSettings persists eight of
        /// them; Status and ProviderNarrative are not stored and are changed only by
        /// ResetColumnSettings.
        /// </summary>
        private ProblemViewModel _selectedProblemViewModel;
        private bool _isStatusVisible = true;
        private bool _isOnsetDateVisible = true;
        private bool _isProviderNarrativeVisible = true;
        private bool _isFreqVisible = true;
        private bool _isCommentsVisible = true;
        private bool _isPHxVisible = true;
        private bool _isPIPVisible = true;
        private bool _isIPVisible = true;
        private bool _isPOVVisible = true;
        private bool _isICDVisible = true;

        public bool IsStatusVisible
        {
            get { return _isStatusVisible; }
            set
            {
                _isStatusVisible = value;
                NotifyPropertyChanged("IsStatusVisible");
            }
        }

        public bool IsOnsetDateVisible
        {
            get { return _isOnsetDateVisible; }
            set
            {
                _isOnsetDateVisible = value;
                NotifyPropertyChanged("IsOnsetDateVisible");
            }
        }

        public bool IsProviderNarrativeVisible
        {
            get { return _isProviderNarrativeVisible; }
            set
            {
                _isProviderNarrativeVisible = value;
                NotifyPropertyChanged("IsProviderNarrativeVisible");
            }
        }

        public bool IsFreqVisible
        {
            get { return _isFreqVisible; }
            set
            {
                _isFreqVisible = value;
                NotifyPropertyChanged("IsFreqVisible");
            }
        }

        public bool IsCommentsVisible
        {
            get { return _isCommentsVisible; }
            set
            {
                _isCommentsVisible = value;
                NotifyPropertyChanged("IsCommentsVisible");
            }
        }

        public bool IsPHxVisible
        {
            get { return _isPHxVisible; }
            set
            {
                _isPHxVisible = value;
                NotifyPropertyChanged("IsPHxVisible");
            }
        }

        public bool IsPIPVisible
        {
            get { return _isPIPVisible; }
            set
            {
                _isPIPVisible = value;
                NotifyPropertyChanged("IsPIPVisible");
            }
        }

        public bool IsIPVisible
        {
            get { return _isIPVisible; }
            set
            {
                _isIPVisible = value;
                NotifyPropertyChanged("IsIPVisible");
            }
        }

        public bool IsPOVVisible
        {
            get { return _isPOVVisible; }
            set
            {
                _isPOVVisible = value;
                NotifyPropertyChanged("IsPOVVisible");
            }
        }

        public bool IsICDVisible
        {
            get { return _isICDVisible; }
            set
            {
                _isICDVisible = value;
                NotifyPropertyChanged("IsICDVisible");
            }
        }

        #region Expand/Collapse
        /// <summary>
        /// The button caption doubles as the toggle state. 'Expand All' means the next
        /// CollapseExpandDataGridAll expands rows, and ClearProblems resets the caption to that
        /// value.
        /// </summary>
        private string _expandCollapse = "Expand All";

        public string ExpandCollapse
        {
            get { return _expandCollapse; }
        }

        #endregion

        /// <summary>
        /// Patient commit sets it true and patient pending sets it false. On encounter commit it
        /// becomes true when there is no encounter IEN or the encounter is unlocked. AddCommand and
        /// EditCommand both need it in their CanExecute.
        /// </summary>
        public bool CanAddRecord { get; set; }

        /// <summary>
        /// The record behind the selected view model, kept in step by the SelectedProblemViewModel
        /// setter. Delete, onset date, comment and SNOMED lookup act on this record directly.
        /// </summary>
        private ProblemRecord SelectedProblem { get; set; }

        public ProblemViewModel SelectedProblemViewModel
        {
            get { return _selectedProblemViewModel; }
            set
            {
                // Null is ignored, so assigning null leaves the previous view model selected. This
                // is why ClearProblems clears SelectedProblem on its own.
                if (value == null) return;

                _selectedProblemViewModel = value;
                SelectedProblem = _selectedProblemViewModel.Problem;
                NotifyPropertyChanged("SelectedProblemViewModel");
            }
        }

        private bool _mainIsInEditMode;
        /// <summary>
        /// True while an edit or pick list dialog is open, which blocks AddCommand and EditCommand.
        /// Change notification is raised only when the value really changes.
        /// </summary>
        public bool MainIsInEditMode
        {
            get { return _mainIsInEditMode; }
            set
            {
                if (value == _mainIsInEditMode) return;
                _mainIsInEditMode = value;
                NotifyPropertyChanged("MainIsInEditMode");
            }
        }

        /// <summary>
        /// True when the selected problem has any treatment summary, care plan, goal note, visit
        /// instruction or OB note, and false when nothing is selected. CanDelete refuses deletion
        /// whenever this is true.
        /// </summary>
        public bool HasCommitments
        {
            get {
                if (SelectedProblemViewModel != null) {
                    if (SelectedProblemViewModel.TreatmentSummary.Any())
                        return true;

                    if (SelectedProblemViewModel.CarePlans != null &&
                        SelectedProblemViewModel.CarePlans.Count > 0)
                        return true;

                    if (SelectedProblemViewModel.GoalNotes != null &&
                        SelectedProblemViewModel.GoalNotes.Count > 0)
                        return true;

                    if (SelectedProblemViewModel.VisitInstructions != null &&
                        SelectedProblemViewModel.VisitInstructions.Count > 0)
                        return true;

                    if (SelectedProblemViewModel.OBNotes != null &&
                        SelectedProblemViewModel.OBNotes.Count > 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Runs after the e-signature service reports the item as completed. A -1 code from the
        /// server stops the update. The problem is reloaded so that the signed date is set on fresh
        /// data. The reloaded record replaces the problem of the existing list entry.
        /// </summary>
        private void SignVisitInstruction( string eSigID)
        {
            // eSigID is the key that PrepareSignature built, 'problemIEN|itemIEN'. For '42|7',
            // prIEN is 42 and viIEN is 7. A piece that does not parse becomes 0 through the given
            // default.
            int prIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 1), 0);
            int viIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 2), 0);
            if (ProblemRepos.SignInstruction(InstructionType.VisitIns, viIEN).Code == -1) return;

            ProblemViewModel pv = AllProblems.FirstOrDefault(pr => pr.Problem.IEN == prIEN);
            if (pv == null)
                return;

            pv.Problem = LoadProblem(pv.Problem);
            // The item is looked up on the reloaded problem, so the signed date goes onto fresh
            // data. If the reload no longer contains this item, nothing is stamped.
            VisitInstruction vi = pv.VisitInstructions.FirstOrDefault(g => g.IEN == viIEN);
            if (vi == null) return;
            vi.SignedDate = Session.HostDateTime;
        }

        /// <summary>
        /// Same flow as SignVisitInstruction, but it signs through ProblemRepos.SignOBNote. It is
        /// the only sign handler that reloads with getOBNotes true, and it needs that because it
        /// then looks for the note in the reloaded OBNotes.
        /// </summary>
        private void SignOBNote(string eSigID)
        {
            int prIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 1), 0);
            int obIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 2), 0);
            if (ProblemRepos.SignOBNote(obIEN).Code == -1) return;

            ProblemViewModel pv = AllProblems.FirstOrDefault(pr => pr.Problem.IEN == prIEN);
            if (pv == null)
                return;

            pv.Problem = LoadProblem(pv.Problem, true);
            VisitInstruction vi = pv.OBNotes.FirstOrDefault(g => g.IEN == obIEN);
            if (vi == null) return;
            vi.SignedDate = Session.HostDateTime;
        }

        /// <summary>
        /// Same flow as SignVisitInstruction, using the CarePlan instruction type and looking the
        /// item up in CarePlans after the reload.
        /// </summary>
        private void SignCarePlan(string eSigID)
        {
            int prIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 1), 0);
            int cpIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 2), 0);
            if (ProblemRepos.SignInstruction(InstructionType.CarePlan, cpIEN).Code == -1) return;

            ProblemViewModel pv = AllProblems.FirstOrDefault(pr => pr.Problem.IEN == prIEN);
            if (pv == null)
                return;

            pv.Problem = LoadProblem(pv.Problem);
            PlanningInstruction vi = pv.CarePlans.FirstOrDefault(g => g.IEN == cpIEN);
            if (vi == null) return;
            vi.SignedDate = Session.HostDateTime;
        }

        /// <summary>
        /// Same flow as SignVisitInstruction, using the GoalNote instruction type and looking the
        /// item up in GoalNotes after the reload.
        /// </summary>
        private void SignGoalNote(string eSigID)
        {
            int prIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 1), 0);
            int gnIEN = StringExtensions.ToIntDef(StringExtensions.Piece(eSigID, "|", 2), 0);
            if (ProblemRepos.SignInstruction(InstructionType.GoalNote, gnIEN).Code == -1) return;

            ProblemViewModel pv = AllProblems.FirstOrDefault(pr => pr.Problem.IEN == prIEN);
            if (pv == null)
                return;

            pv.Problem = LoadProblem(pv.Problem);
            PlanningInstruction vi = pv.GoalNotes.FirstOrDefault(g => g.IEN == gnIEN);
            if (vi == null) return;
            vi.SignedDate = Session.HostDateTime;
        }

        /// <summary>
        /// Single entry point for every subscribed session event. The first '.' piece of eventType,
        /// upper-cased, selects SIGN handling, and the second piece is a numeric code. For example
        /// 'SIGN.806' gives par1 "SIGN" and par2 806. Other events are matched against whole
        /// strings further down.
        /// </summary>
        void SELNONEX.ICSS_SessionEvents.EventCallback(string eventType, string eventStub)
        {
            try
            {
                string par1 = StringExtensions.Piece(eventType, ".", 1).ToUpper();
                int par2 = StringExtensions.Piece(eventType, ".", 2).ToIntDef(0);
                if (par1 == "SIGN")
                {
                    // The first '^' piece of eventStub is the signature key, and a third piece
                    // equal to 1 marks the item as completed. Keys whose second '|' piece is 0 or
                    // not numeric are ignored, so only problem|item keys go on to the handlers
                    // below.
                    string eSigID = StringExtensions.Piece(eventStub, "^", 1);
                    bool isCompleted = StringExtensions.Piece(eventStub, "^", 3).ToIntDef(0) == 1;
                    if (StringExtensions.Piece(eSigID, "|", 2).ToIntDef(0) != 0)
                    {
                        if (!isCompleted)
                        {
                            // When the signature event does not report completion, the item is
                            // taken off the ESig list under the same code and key.
                            ESig.Remove(par2, eSigID);
                        }
                        else
                        {
                            // Each base type also has three further codes, ten apart, that go to
                            // the same handler: 805, 815, 825 and 835 all sign a visit
                            // instruction. Any other code falls through and nothing happens.
                            switch (par2)
                            {
                                case 805:
                                case 815:
                                case 825:
                                case 835:
                                {
                                    SignVisitInstruction(eSigID);
                                }
                                    break;
                                case 808:
                                case 818:
                                case 828:
                                case 838:

                                {
                                    SignOBNote(eSigID);
                                }
                                    break;
                                case 806:
                                case 816:
                                case 826:
                                case 836:
                                {
                                    SignGoalNote(eSigID);
                                }
                                    break;
                                case 807:
                                case 817:
                                case 827:
                                case 837:
                                {
                                    SignCarePlan(eSigID);
                                }
                                    break;
                            }
                        }
                    }
                }
                else if (eventType == "REFRESH" ||
                         eventType.ToUpper() == "PCC." + Patient.Handle + ".PIP" ||
                         eventType.ToUpper() == "PCC." + Patient.Handle + ".PRB" ||
                         eventType.ToUpper() == "VISIT." + Encounter.IEN + ".POV")
                {
                    // Matches REFRESH, this patient's PIP and PRB events, and this encounter's POV
                    // event, against strings built from the live Patient.Handle and Encounter.IEN.
                    // A POV event first uses up one pending count. The reload runs only at zero,
                    // so with the counter at 2 the first POV event leaves it at 1 without
                    // reloading and the second reloads. A REFRESH arriving while the counter is
                    // above zero is ignored.
                    if (eventType.ToUpper() == "VISIT." + Encounter.IEN + ".POV" && POVRefreshCounter > 0)
                        POVRefreshCounter--;
                    if (POVRefreshCounter == 0)
                    {
                        LoadProblems();
                        PrepareAllSignature();
                    }
                }
                else if (eventType == "UPDATEPOVS")
                {
                    // Runs UpdatePOVsCommand directly and skips its CanExecute check. The
                    // command's action ignores its parameter, so the string passed here has no
                    // effect.
                    UpdatePOVsCommand.Execute("from fenbebexVPOV");
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch are shown together with the event type and stub, and are
                // not rethrown to the host.
                ShowMessage("eventType" + eventType + " eventStub" + eventStub + " - " + ex.Message + "; Stacktrace: \n\r" +
                            ex.StackTrace, "Error in MainVM Session EventCallback.");
            }
        }

        /// <summary>
        /// This view model does not use RPC callbacks; if either one is ever called, a message is
        /// shown.
        /// </summary>
        void SELNONEX.ICSS_SessionEvents.RPCCallback(int handle, string data)
        {
            ShowMessage("RPCCallback", "Not Handled");
        }

        void SELNONEX.ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText)
        {
            ShowMessage("RPCCallbackError", "Not Handled");
        }

        void CSS_Patient.ICSS_PatientEvents.Canceled()
        {
        }

        /// <summary>
        /// On patient commit, subscribes to this patient's PIP and PRB events and to SIGN, enables
        /// adding, loads the brief problem list with OB notes, and attaches the status filter.
        /// Pending unsubscribes the same three events, so any subscription added here needs a
        /// matching removal there. A handle of 0 stops the method before any of this runs.
        /// </summary>
        void CSS_Patient.ICSS_PatientEvents.Committed()
        {
            try
            {
                if (Patient.Handle == 0) return; //Fix for loading 10+ times
                Session.EventSubscribe("PCC." + Patient.Handle + ".PIP", this);
                Session.EventSubscribe("PCC." + Patient.Handle + ".PRB", this);
                Session.EventSubscribe("SIGN", this);
                CanAddRecord = true;
                SelectedProblemViewModel = null;

                // LoadBriefProblems skips visit educations, treatment filtering and semantics.
                // Semantics are filled in below with one batched call, instead of one call per
                // problem.
                LoadBriefProblems(true);
                FilterByStatusType(new Object());
                if (AllProblems.Count > 0)
                {
                    // Collects the distinct non-empty concept IDs. For example, problems with IDs
                    // A, A and empty produce the single request ['A'].
                    List<string> sList = new List<string>();
                    foreach (ProblemViewModel pr in this.AllProblems)
                    {
                        if (!String.IsNullOrEmpty(pr.SNOMEDConceptID) && !sList.Contains(pr.SNOMEDConceptID)) {
                            sList.Add(pr.SNOMEDConceptID);
                        }
                    }
                    // Replaces the whole semantics map, so entries left from a previous patient
                    // are dropped.
                    this.ICDSemantics = ProblemRepos.GetICDSemantics(sList.ToArray());
                    foreach (ProblemViewModel pr in this.AllProblems) {
                        if (this.ICDSemantics.Keys.Contains(pr.SNOMEDConceptID)) {
                            pr.SnomedConceptInfo = this.FormatSnomedSemantics(this.ICDSemantics[pr.SNOMEDConceptID]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessage("ICSS_PatientEvents.Committed: Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "Error in ICSS_PatientEvents.Committed");
            }
        }

        /// <summary>
        /// Runs before the patient changes. It unsubscribes the current patient's events while the
        /// handle is still known, clears every collection and disables adding.
        /// InvalidateRequerySuggested makes WPF re-evaluate CanExecute at once so the commands
        /// disable. It returns an empty string in every case.
        /// </summary>
        string CSS_Patient.ICSS_PatientEvents.Pending(bool silent)
        {
            try
            {
                if (Patient.Handle != 0) //Fix for loading 10+ times
                {
                    Session.EventUnsubscribe("PCC." + Patient.Handle + ".PIP", this);
                    Session.EventUnsubscribe("PCC." + Patient.Handle + ".PRB", this);
                    Session.EventUnsubscribe("SIGN", this);
                }
                ClearProblems();
                CanAddRecord = false;
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                ShowMessage("ICSS_PatientEvents.Pending: Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "Error in ICSS_PatientEvents.Pending");
            }

            return "";
        }

        void CSS_Encounter.ICSS_EncounterEvents.Canceled()
        {
        }

        /// <summary>
        /// On a new encounter, creates a fresh VisitContext and clears the three sort dictionaries
        /// and the pending POV count. When the encounter has an IEN, it reloads with visit-filtered
        /// data, queues unsigned items and subscribes to that visit's POV event through the
        /// tracker.
        /// </summary>
        void CSS_Encounter.ICSS_EncounterEvents.Committed()
        {
            try
            {
                _visitContext = new VisitContext();

                AddedDic.Clear();
                UpdatedDic.Clear();
                POVUpdatedDic.Clear();
                POVRefreshCounter = 0;
                // Reduces to IEN == 0 or not locked. IEN 0 gives true even if the encounter
                // reports locked; IEN 123 and locked gives false.
                CanAddRecord = (Encounter.IEN == 0) || ((Encounter.IEN != 0) && !Encounter.IsLocked);
                CommandManager.InvalidateRequerySuggested();

                if (Encounter.IEN != 0) {
                    LoadProblems();
                    PrepareAllSignature();
                    this._visitEventTracker.Subscribe("VISIT." + Encounter.IEN + ".POV");
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "MainViewModel Encounter.Committed Error");
            }
        }

        string CSS_Encounter.ICSS_EncounterEvents.Pending(bool silent)
        {
            return "";
        }

        #region Command Properties

        public ICommand SaveColumnSettingsCommand
        {
            get { return GetCommand("SaveColumnSettingsCommand", _ => SaveColumnSettings(), _ => true); }
        }

        public ICommand RestoreColumnDefaultsCommand
        {
            get { return GetCommand("RestoreColumnDefaultsCommand", _ => { ResetColumnSettings(); SaveColumnSettings(); }, _ => true); }
        }

        /// <summary>
        /// Writes 'Name,1;' or 'Name,0;' for eight columns in a fixed order, at USR scope. For
        /// example, all columns visible except ICD gives
        /// 'OnsetDate,1;Comments,1;Freq,1;PHx,1;PIP,1;IP,1;POV,1;ICD,0;'.
        /// </summary>
        private void SaveColumnSettings()
        {
            string value = "";
            value += "OnsetDate," + (this.IsOnsetDateVisible ? "1" : "0") + ";";
            value += "Comments," + (this.IsCommentsVisible ? "1" : "0") + ";";
            value += "Freq," + (this.IsFreqVisible ? "1" : "0") + ";";
            value += "PHx," + (this.IsPHxVisible ? "1" : "0") + ";";
            value += "PIP," + (this.IsPIPVisible ? "1" : "0") + ";";
            value += "IP," + (this.IsIPVisible ? "1" : "0") + ";";
            value += "POV," + (this.IsPOVVisible ? "1" : "0") + ";";
            value += "ICD," + (this.IsICDVisible ? "1" : "0") + ";";

            ProblemRepos.SetAppSettings("ColumnSettings", "USR", value);
        }

        /// <summary>
        /// Reads the setting at ALL scope and splits it on ';'. The trailing ';' leaves an empty
        /// last item, which GetColumnState never matches. With no stored value the flags keep their
        /// defaults.
        /// </summary>
        private void LoadColumnSettings()
        {
            string value = ProblemRepos.GetAppSettings("ColumnSettings", "ALL");
            if (value == null) return;

            var items = value.Split(';');

            this.IsOnsetDateVisible = this.GetColumnState(items, "OnsetDate");
            this.IsCommentsVisible = this.GetColumnState(items, "Comments");
            this.IsFreqVisible = this.GetColumnState(items, "Freq");
            this.IsPHxVisible = this.GetColumnState(items, "PHx");
            this.IsPIPVisible = this.GetColumnState(items, "PIP");
            this.IsIPVisible = this.GetColumnState(items, "IP");
            this.IsPOVVisible = this.GetColumnState(items, "POV");
            this.IsICDVisible = this.GetColumnState(items, "ICD");
        }

        /// <summary>
        /// The first item that starts with id wins, and its second ',' piece is compared with "1".
        /// Because matching is by prefix, a new column id must not be a prefix of an earlier key;
        /// "P", for example, would pick up "PHx,…".
        /// </summary>
        private bool GetColumnState(string[] items, string id)
        {
            return items.FirstOrDefault(t => t.StartsWith(id)).Piece(",", 2) == "1";
        }

        /// <summary>
        /// Restores all ten flags, including Status and ProviderNarrative, which are never
        /// persisted. RestoreColumnDefaultsCommand saves afterwards, while ShowAllColumns only
        /// changes the view.
        /// </summary>
        private void ResetColumnSettings()
        {
            this.IsStatusVisible = true;
            this.IsOnsetDateVisible = true;
            this.IsProviderNarrativeVisible = true;
            this.IsCommentsVisible = true;
            this.IsFreqVisible = true;
            this.IsPHxVisible = true;
            this.IsPIPVisible = true;
            this.IsIPVisible = true;
            this.IsPOVVisible = true;
            this.IsICDVisible = true;
        }

        public ICommand ShowAllColumns
        {
            get { return GetCommand("ShowAllColumns", _ => ResetColumnSettings(), _ => true); }
        }

        /// <summary>
        /// Needs a patient, and either an encounter IEN or a visit that HaveVisit can establish. A
        /// blank ItemRecord opens the add dialog, and a successful save queues signatures. When the
        /// dialog switched to an existing problem, AddNewProblem returns false and leaves a
        /// selected view model with ChangeToEdit set. This branch then continues with that problem.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return GetCommand("AddCommand", _ =>
                {
                    if (Patient.Handle == 0)
                        return;
                    if (Encounter.IEN == 0)
                    {
                        if (!Encounter.HaveVisit())
                        {
                            return;
                        }
                    }

                    if (AddNewProblem(new ItemRecord()))
                    {
                        PrepareSignature();
                    }
                    else
                    {
                        // With IsPOV set and PickListSaveAsProblem false, the POV dialog opens;
                        // otherwise the full problem editor opens. PickListSaveAsProblem is then
                        // set back to true for the next use.
                        if (SelectedProblemViewModel != null && SelectedProblemViewModel.ChangeToEdit)
                        {
                            SelectedProblemViewModel.ChangeToEdit = false;
                            if (SelectedProblemViewModel.IsPOV && !SelectedProblemViewModel.PickListSaveAsProblem)
                                POVCommand.Execute(null);
                            else EditProblem(SelectedProblemViewModel);
                            SelectedProblemViewModel.PickListSaveAsProblem = true;
                        }
                    }
                }, _ => !MainIsInEditMode && CanAddRecord);
            }
        }

        /// <summary>
        /// Enabled for exactly one selected problem with a valid code, outside edit mode, while
        /// adding is allowed. When there is no encounter yet, HaveVisit may create one, and the
        /// selection is then looked up again in AllProblems by IEN. The record is reloaded before
        /// editing, so the dialog starts from current server data.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return GetCommand("EditCommand", _ =>
                {
                    if (Patient.Handle == 0)
                        return;
                    if (Encounter.IEN == 0)
                    {
                        if (!Encounter.HaveVisit())
                            return;
                        SelectedProblemViewModel = AllProblems.FirstOrDefault(pv => pv.Problem.IEN == SelectedProblemViewModel.Problem.IEN);
                    }

                    ProblemViewModel pvm = SelectedProblemViewModel;
                    pvm.Problem = LoadProblem(pvm.Problem);

                    if (EditProblem(pvm))
                    {
                        PrepareSignature();
                        // If the editor asked to switch to POV handling, the POV dialog opens for
                        // the same problem, after the selection has been set to its entry in
                        // AllProblems.
                        if (pvm.ChangeToEdit)
                        {
                            pvm.ChangeToEdit = false;
                            if (pvm.IsPOV && !pvm.PickListSaveAsProblem)
                            {
                                SelectedProblemViewModel = AllProblems.FirstOrDefault(p => p.Problem.IEN == pvm.Problem.IEN);
                                POVCommand.Execute(null);
                                pvm.PickListSaveAsProblem = true;
                            }
                        }
                    }
                }, _ => SelectedProblem != null && !MainIsInEditMode && CanAddRecord && SelectedProblem.ICD != "INVALID CODE" && SelectedProblemViewModels.Count == 1);
            }
        }

        /// <summary>
        /// Prepares the view model, opens ProblemView modally and does all saving in CloseCallback:
        /// update or add, comment changes, then POV handling for outpatients or inpatient-diagnosis
        /// handling otherwise, and a CHARTREVIEW event. A cancel reloads the record and restores
        /// its original status. Save errors are shown but still return true; only an exception in
        /// the final change check returns false.
        /// </summary>
        private bool EditProblem(ProblemViewModel pvm)
        {
            var success = true;
            pvm.Title = "Integrated Problem Maintenance - Edit Problem";
            pvm.Visit = _visitContext.Visit;
            pvm.Problem.Visit.IEN = Encounter.IEN;
            pvm.IsInpatient = Encounter.IsInpatient;
            pvm.InEditMode = true;
            pvm.CreateChangeManager();
            pvm.GetInjuryForProblemViewModel();

            // An inactive problem reopens with its default status, or Episodic when it has none.
            // origStatus is kept so that a cancel can put the original status back.
            ProblemStatus origStatus = pvm.Problem.Status;
            if (pvm.Problem.Status == ProblemStatus.Inactive)
                pvm.Problem.Status = pvm.Problem.DefaultStatus ?? ProblemStatus.Episodic;

            string reason;
            // When a default status exists and differs from the current one, the user is asked
            // whether to switch to it. Declining keeps the current status.
            if (pvm.Problem.DefaultStatus != null && pvm.Problem.Status != pvm.Problem.DefaultStatus &&
                ConfirmMessage("Problen Status", "The Default Status for " + pvm.ProviderNarrative + " is " + pvm.Problem.DefaultStatus.Name + ", the current Status is " + pvm.Problem.Status.Name, "Do you want to use the Default Status?", out reason, false))
            {
                pvm.Problem.Status = pvm.Problem.DefaultStatus;
            }

            ProblemView dlg = new ProblemView { Context = pvm };
            // Runs when the dialog closes. problem is the edited record, or null when the user
            // cancelled.
            pvm.CloseCallback =
                problem =>
                {
                    dlg.Close();
                    if (problem != null)
                    {
                        OperationResult r;
                        if (problem.IEN != 0)
                        {
                            r = ProblemRepos.UpdateProblem(problem);
                        }
                        else
                        {
                            r = ProblemRepos.AddProblem(problem);
                        }

                        // A null StatusOk counts as success. On success a new record takes its IEN
                        // from r.Code, and the IEN is recorded in UpdatedDic for the sort order.
                        if (r.StatusOk.HasValue && !r.StatusOk.Value)
                        {
                            ShowMessage(r.Message, "Error updating problem 1");
                        }
                        else
                        {
                            if (problem.IEN == 0)
                            {
                                problem.IEN = r.Code;
                            }
                            AppendToUpdateDictionary(problem.IEN);
                        }

                        // Comment edits are written according to each record's DBFlag. Records
                        // flagged neither Add nor Delete are left alone.
                        foreach (CommentRecord cr in pvm.CommentRecords)
                        {
                            if (cr.DBFlag == RPCPrepareAction.Delete)
                                ProblemRepos.DeleteCommentRecord(cr);
                            if (cr.DBFlag == RPCPrepareAction.Add)
                                ProblemRepos.AddCommentRecord(cr);
                        }

                        // For an outpatient the POV flag decides: a POV is set, or every POV of
                        // this problem on the visit is deleted. For an inpatient, visit education
                        // is recorded and the inpatient-diagnosis link is set or removed to match
                        // IsInpatientDx.
                        if (pvm.IsOutpatient)
                        {
                            if (problem.IsPOV)
                            {
                                if (pvm.SelectedEpisodicity != null)
                                {
                                    pvm.Problem.Qualifiers.Add(pvm.SelectedEpisodicity);
                                }
                                // The list is taken once. Two existing POVs with IENs 10 and 0 go
                                // to SetAsPOV, both nonzero go to SetAsPOVSpecial, and none at all
                                // goes to SetAsPOV with an empty list.
                                var problemPOVs = ExistingPOVs.Where(pov => pov.ProblemIEN == problem.IEN).ToList();
                                if (problemPOVs.Count > 0 && problemPOVs.All(pv => pv.POVIEN > 0))
                                {
                                    r = ProblemRepos.SetAsPOVSpecial(pvm, problemPOVs);
                                }
                                else
                                {
                                    r = ProblemRepos.SetAsPOV(pvm, problemPOVs);
                                }
                                pvm.IsPOV = true;
                                if (r.StatusOk.HasValue && !r.StatusOk.Value)
                                {
                                    ShowMessage(r.Message, "NORVOTRO Error setting POV");
                                }

                                ProblemRepos.GetInjuryForProblem(ref problem, Encounter.IEN, pvm);

                                ProblemRepos.AddVisitEducation(problem, problem.Educations.ToArray(), Encounter.IEN, pvm.ComprehensionLevel, problem.ReadinessToLearn, pvm.EducationDuration);
                            }
                            else
                            {
                                //If demoted from POV, delete POV, and flag it as not a POV
                                foreach (var pov in ExistingPOVs)
                                {
                                    //Is there a POV for this problem?
                                    if (pov != null)
                                    {
                                        long povIEN = pov.POVIEN;

                                        // Deletes every visit POV whose ProblemIEN matches. An
                                        // error is shown and the loop goes on to the remaining
                                        // POVs.
                                        if (pov.ProblemIEN == problem.IEN)
                                        {
                                            r = ProblemRepos.DeletePOV(povIEN, problem.IEN);
                                            if (r.StatusOk.HasValue && !r.StatusOk.Value)
                                            {
                                                ShowMessage(r.Message, "NORVOTRO Error deleting POV");
                                            }
                                        }
                                    }
                                }
                                _existingPOVs = null;
                                pvm.IsPOV = false;
                            }
                        }
                        else
                        {
                            ProblemRepos.AddVisitEducation(problem, problem.Educations.ToArray(), Encounter.IEN, pvm.ComprehensionLevel, problem.ReadinessToLearn, pvm.EducationDuration);
                            if (problem.IsInpatientDx)
                            {
                                ProblemRepos.SetUsedForInpatient(pvm.Problem.IEN, Encounter.IEN);
                                pvm.IsInpatientDx = true;
                            }
                            else
                            {
                                ProblemRepos.DeleteUsedForInpatient(pvm.Problem.IEN, Encounter.IEN);
                                pvm.IsInpatientDx = false;
                            }
                        }

                        // The local event payload is 'P^U^<visit string>^<provider handle>'. The
                        // same payload is fired after each successful change in this class.
                        Session.EventFireLocal("CHARTREVIEW", "P^U^" + Encounter.VisitStr + "^" + Provider.Handle);
                    }
                    else
                    {
                        // On cancel the record is fetched again to drop unsaved edits. The status
                        // changed before the dialog opened is reset to origStatus, and LocalIsPOV
                        // follows the reloaded record.
                        pvm.Problem = ProblemRepos.GetProblemRecord(pvm.Problem.IEN);
                        pvm.Problem.Status = origStatus;
                        pvm.LocalIsPOV = pvm.Problem.IsPOV;
                    }
                    // Builds a change manager over just this view model and compares it with the
                    // one created before the dialog opened. A difference fires CHARTREVIEW again.
                    // This runs after both save and cancel.
                    try
                    {
                        MainIsInEditMode = false;
                        ObservableCollection<ProblemViewModel> npvml = new ObservableCollection<ProblemViewModel>();
                        npvml.Add(pvm);
                        RPCChangeManager rcm = new RPCChangeManager(npvml);
                        if (RPCChangeManager.ProblemInstructionHasChanged(pvm.Problem.IEN, pvm.ChangeManager, rcm))
                        {
                            Session.EventFireLocal("CHARTREVIEW", "P^U^" + Encounter.VisitStr + "^" + Provider.Handle);
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowMessage("EditProblem: Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "Error in Notifying Chartreview");
                        success = false;
                    }
                };
            // Edit mode is set before ShowDialog blocks, and the callback clears it. success is
            // read only after the dialog returns, so it reflects what the callback did.
            MainIsInEditMode = true;
            dlg.ShowDialog();
            return success;
        }

        /// <summary>
        /// Queues the selected problem's unsigned items with ESig, keyed 'problemIEN|itemIEN': 805
        /// visit instructions, 808 OB notes, 806 goal notes and 807 care plans. Visit instructions
        /// and OB notes count only when they belong to the current encounter; goal notes and care
        /// plans count from any visit. Exist checks keep an item from being queued twice.
        /// Descriptions pass through MaxStr(80).
        /// </summary>
        public void PrepareSignature()
        {
            if (this.SelectedProblemViewModel == null) return;
            var pv = this.SelectedProblemViewModel;

            // Visit Instructions
            if (pv.VisitInstructions != null)
                foreach (var i in pv.VisitInstructions)
                {
                    if (i.IsUnSigned && i.VisitIEN == Encounter.IEN && !ESig.Exist(805, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(805, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "Visit Instruction", BEHESigService.TxSignState.NotSigned); //805
                    }
                }

            // OB Notes
            if (pv.OBNotes != null)
                foreach (var i in pv.OBNotes)
                {
                    if (i.IsUnSigned && i.VisitIEN == Encounter.IEN && !ESig.Exist(808, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(808, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "OB Note", BEHESigService.TxSignState.NotSigned); //808
                    }
                }

            // Goal Notes
            if (pv.GoalNotes != null)
                foreach (var i in pv.GoalNotes)
                {
                    if (i.IsUnSigned && !ESig.Exist(806, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(806, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "Goal Note", BEHESigService.TxSignState.NotSigned); //806
                    }
                }

            // Care Plans
            if (pv.CarePlans != null)
                foreach (var i in pv.CarePlans)
                {
                    if (i.IsUnSigned && !ESig.Exist(807, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(807, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "Care Plan Instruction", BEHESigService.TxSignState.NotSigned); //807
                    }
                }

        }

        /// <summary>
        /// Applies the same rules as PrepareSignature to every loaded problem. Unlike
        /// PrepareSignature, it expects all four lists on each view model to be non-null.
        /// </summary>
        public void PrepareAllSignature()
        {
            foreach (var pv in AllProblems)
            {
                // Visit Instructions
                foreach (var i in pv.VisitInstructions)
                {
                    if (i.IsUnSigned && i.VisitIEN == Encounter.IEN && !ESig.Exist(805, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(805, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "Visit Instruction", BEHESigService.TxSignState.NotSigned); //805
                    }
                }

                // OB Notes
                foreach (var i in pv.OBNotes)
                {
                    if (i.IsUnSigned && i.VisitIEN == Encounter.IEN && !ESig.Exist(808, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(808, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "OB Note", BEHESigService.TxSignState.NotSigned); //808
                    }
                }

                // Goal Notes
                foreach (var i in pv.GoalNotes)
                {
                    if (i.IsUnSigned && !ESig.Exist(806, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(806, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "Goal Note", BEHESigService.TxSignState.NotSigned); //806
                    }
                }

                // Care Plans
                foreach (var i in pv.CarePlans)
                {
                    if (i.IsUnSigned && !ESig.Exist(807, pv.Problem.IEN + "|" + i.IEN))
                    {
                        ESig.Add(807, pv.Problem.IEN + "|" + i.IEN, i.Texts.Value.MaxStr(80), "Care Plan Instruction", BEHESigService.TxSignState.NotSigned); //807
                    }
                }
            }
        }

        /// <summary>
        /// Copies qualifier IENs from the loaded view model onto the record by matching SNOMED
        /// concept ID, so the update refers to the existing qualifier entries. Qualifiers with no
        /// match keep whatever IEN they had.
        /// </summary>
        private void PopulateQualifierIENs(ProblemRecord pr)
        {
            ProblemViewModel prvm =
                AllProblems.FirstOrDefault(p => p.Problem.IEN == pr.IEN);

            if (prvm != null)
            {
                foreach (QualifierRecord qr in pr.Qualifiers)
                {
                    // Local copy for the lambda to capture.
                    QualifierRecord safeqr = qr;
                    QualifierRecord qrset = prvm.Qualifiers.FirstOrDefault(q => q.SNOMEDConceptID == safeqr.SNOMEDConceptID);
                    if (qrset != null)
                    {
                        qr.IEN = qrset.IEN;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the delete dialog for SelectedProblem. A non-null callback value deletes with the
        /// chosen type and reason. A message longer than five characters counts as an error even
        /// when StatusOk is true, so "OK" passes while a six-character "Failed" is shown.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return GetCommand("DeleteCommand", _ =>
                {
                    ProblemDeleteViewModel vm = new ProblemDeleteViewModel
                                                    {
                                                        Problem = SelectedProblem,
                                                        Title = "Integrated Problem Maintenance - Delete Problem"
                                                    };

                    ProblemDeleteView dlg = new ProblemDeleteView {Context = vm};
                    vm.CloseCallback =
                        pr =>
                        {
                            dlg.Close();
                            if (pr != null)
                            {
                                OperationResult r = ProblemRepos.DeleteProblem(SelectedProblem, vm.DeleteType, vm.OtherReason);
                                if (r.StatusOk.HasValue && !r.StatusOk.Value || r.Message.Length > 5)
                                {
                                    ShowMessage(r.Message, "Error Deleting problem");
                                }
                                else
                                {
                                    Session.EventFireLocal("CHARTREVIEW", "P^U^" + Encounter.VisitStr + "^" + Provider.Handle);
                                }
                            }
                        };
                    dlg.ShowDialog();
                }, _ => CanDelete);
            }
        }

        /// <summary>
        /// Needs one selected problem, an encounter IEN and no commitments. The problem must also
        /// not be a stored POV or inpatient diagnosis and must never have been a POV.
        /// </summary>
        private bool CanDelete
        {
            get
            {
                if (SelectedProblem == null) return false;
                if (Encounter.IEN == 0)
                {
                    return false;
                }

                return SelectedProblemViewModels.Count == 1 && !HasCommitments
                       && (!(SelectedProblem.IsDBPOV || SelectedProblem.IsDBInpatientDx || SelectedProblem.POVEver));
            }
        }

        /// <summary>
        /// Enabled while any loaded problem is a POV. It loads inactive problems and collects every
        /// POV view model. Those that need laterality are swapped for the problem chosen in
        /// POVEquivalentProblems, and a cancel there ends the command. Closing the dialog with true
        /// requeues signatures.
        /// </summary>
        public ICommand UpdatePOVsCommand
        {
            get
            {
                return GetCommand("UpdatePOVsCommand", _ =>
                                                           {
                                                               //establish visit
                                                               EstablishVisit();
                                                               //Get IENs
                                                               List<ProblemViewModel> updatedPVM = new List<ProblemViewModel>();
                                                               try
                                                               {
                                                                   LoadInactiveProblems();
                                                                   foreach (ProblemViewModel pvm in AllProblems.Where(p => p.IsPOV).ToList())
                                                                   {
                                                                       if (pvm.Problem.RequireLaterality && pvm.Problem.NeedsLaterality)
                                                                       {
                                                                           ProblemRecord updatedProblem = pvm.POVEquivalentProblems(pvm.Problem);
                                                                           if (updatedProblem == null)
                                                                               return;
                                                                           ProblemViewModel vm = AllProblems.FirstOrDefault(p => p.Problem.IEN == updatedProblem.IEN);
                                                                           if (vm != null)
                                                                               updatedPVM.Add(vm);
                                                                       }
                                                                       else
                                                                       {
                                                                           updatedPVM.Add(pvm);
                                                                       }
                                                                   }

                                                                   // Nothing to show, so the dialog is not built. If
                                                                   // the try block throws, the message is shown and the
                                                                   // dialog still opens with what was collected so far.
                                                                   if (!updatedPVM.Any()) return;
                                                               }
                                                               catch (Exception ex)
                                                               {
                                                                   ShowMessage("UpdatePOVsCommand: " + ex.Message + "\n\n" + ex.StackTrace, "UpdatePOVsCommand");
                                                               }

                                                               var pv = new POVViewModel(this, _visitContext);
                                                               var ps = new ObservableCollection<ProblemViewModel>();
                                                               foreach (ProblemViewModel v in updatedPVM)
                                                               {
                                                                   ProblemViewModel p = v;
                                                                   p.IsInpatient = Encounter.IsInpatient;
                                                                   p.PopulateInstructions();
                                                                   // Problems without SNOMED, or with the "INVALID
                                                                   // CODE" marker, are reported one by one and left out
                                                                   // of the POV list.
                                                                   if (p.HasSNOMED && p.Problem.ICD != "INVALID CODE")
                                                                   {
                                                                       p.POVProviderText = v.ProviderText;
                                                                       ps.Add(p);
                                                                   }
                                                                   else
                                                                   {
                                                                       BaseViewModel.ShowMessage("Problem: " + v.ProviderText + " will not be added to list because the ICD code is " + p.Problem.ICD, "Building List of POVs");
                                                                   }
                                                               }
                                                               pv.SelectedProblemViewModel = ps.FirstOrDefault();
                                                               pv.ProblemViewModels = ps;
                                                               var dlg = new POVView { Title = "POV", DataContext = pv };
                                                               pv.CloseCallback = cr =>
                                                                                      {
                                                                                          dlg.Close();
                                         if (cr) {
                                                                                              PrepareAllSignature();
                                         }
                                                                                      };
                                                               dlg.ShowDialog();
                                                           }, _ => AllProblems.Any(pr => pr.IsPOV)
                            );
            }
        }

        /// <summary>
        /// Available whenever a patient is loaded. It opens the pick list over the current records;
        /// a non-null selection establishes the visit and processes the items. Edit mode is cleared
        /// on every close, including a cancel.
        /// </summary>
        public ICommand PickListCommand
        {
            get
            {
                return GetCommand("PickListCommand", _ =>
                                                         {
                                                             PickListViewModel vm = PickListViewModel.Get();
                                                             vm.Init("PickList Selection", false, ProblemRecords);
                                                             var dlg = new PickListView { Context = vm };
                                                             vm.CloseCallback =
                                                                 pickListItems =>
                                                                     {
                                                                         dlg.Close();
                                                                         if (pickListItems != null)
                                                                         {
                                                                             //set visit 
                                                             if (!EstablishVisit()) {
                                                                                                     return;
                                                             }

                                                                             ProcessPickListItems(pickListItems);
                                                                         }
                                                                         MainIsInEditMode = false;
                                                                     };
                                                             dlg.ShowDialog();
                                                         }, _ => Patient.Handle > 0);
            }
        }

        /// <summary>
        /// The first item's SetToPOV decides the mode for the whole batch. Each item is checked for
        /// duplicates: one match is used directly, otherwise the laterality dialog chooses, and a
        /// null result stops the rest. Existing problems are updated or edited, and new ones are
        /// added without a dialog or through the add dialog. In POV mode the collected problems go
        /// to the POV dialog at the end.
        /// </summary>
        private void ProcessPickListItems(List<ItemRecord> pickListItems)
        {
            if (pickListItems == null)
                return;
            var pickListItem = pickListItems.FirstOrDefault();
            var savePickAsPOV = pickListItem != null && pickListItem.SetToPOV;
            SelectedProblemViewModels.Clear();
            foreach (ItemRecord pl in pickListItems)
            {
                ProblemRecord temp = new ProblemRecord { SNOMEDConceptID = pl.SNOMEDConceptID, Laterality = pl.Laterality };
                temp.SetLaterality(pl.Laterality);

                List<LatDupRecord> matchingProblems = ProblemRepos.CheckForDuplication(temp);
                // Exactly one match is taken without asking. Zero or several matches open
                // DisplayLatDialog.
                LatDupRecord selectedProblem = matchingProblems.Count == 1 ? matchingProblems.FirstOrDefault() : DisplayLatDialog(matchingProblems);
                if (selectedProblem == null)
                    return;   // Canceled
                // A match whose IEN is already in AllProblems is treated as an existing problem.
                // Otherwise a new problem is created from the pick item.
                ProblemViewModel pvm = AllProblems.FirstOrDefault(pi => pi.Problem.IEN == selectedProblem.IEN);
                if (pvm != null)
                {
                    //set visit 
                    if (!pvm.EstablishedVisit()) return;
                    // A problem with no visit IEN borrows the current encounter's IEN.
                    if (pvm.Problem.Visit.IEN == 0) { pvm.Problem.Visit.IEN = Encounter.IEN; }

                    if (matchingProblems.Count == 1)
                    {
                        AutoClosingMessageBox.Show("Problem already exists, using existing Problem.", "De-duplicate Problems", 5000);
                    }

                    // The picked laterality is copied only for a non-exact match that was not
                    // chosen with the "Select/Edit" action.
                    if (!selectedProblem.ExactMatch && selectedProblem.Action != "Select/Edit")
                    {
                        pvm.Problem.Laterality = pl.Laterality;
                        pvm.Problem.SetLaterality(pl.Laterality);
                    }
                    // POV mode saves the record straight away and collects the view model for the
                    // POV dialog. Otherwise the full editor opens, and a false result stops the
                    // batch.
                    if (savePickAsPOV)
                    {
                        OperationResult r = ProblemRepos.UpdateProblem(pvm.Problem);
                        if (r.StatusOk.HasValue && !r.StatusOk.Value)
                        {
                            BaseViewModel.ShowMessage(r.Message, "Error updating Problem Saved as POV from PickList");
                            return;
                        }
                        pvm.IsSelected = true;
                        SelectedProblemViewModels.Add(pvm);
                    }
                    else
                    {
                        if (!EditProblem(pvm))
                            return;
                    }
                }
                else
                {
                    if (savePickAsPOV)
                    {
                        pvm = AddNewProblemNI(pl);
                        if (pvm == null)
                            return;
                        pvm.IsSelected = true;
                        SelectedProblemViewModels.Add(pvm);
                    }
                    else
                    {
                        if (!AddNewProblem(pl))
                            return;
                    }
                }
            }

            // Runs POVCommand on the collected problems, then clears the selection so later
            // commands do not act on them.
            if (savePickAsPOV && SelectedProblemViewModels.Count > 0)
            {
                POVCommand.Execute("");
                SelectedProblemViewModels.Clear();
                SelectedProblemViewModel = null;
            }
        }

        /// <summary>
        /// Modal dialog. It returns the chosen record, or null when the dialog closes without a
        /// choice.
        /// </summary>
        public LatDupRecord DisplayLatDialog(List<LatDupRecord> latlist)
        {
            LatDupRecord selectedLat = null;
            var vm = new DuplicateLatViewModel { Title = "Laterality Selection", LatList = latlist };
            var dlg = new DuplicateLatView { Context = vm };
            vm.CloseCallback =
                selected =>
                    {
                        dlg.Close();
                        if (selected != null) selectedLat = selected;
                    };
            dlg.ShowDialog();
            return selectedLat;
        }

        /// <summary>
        /// For one selected problem without SNOMED, maps its ICD code through the SNMDSVC service.
        /// The result needs at least three '^' pieces: description ID, concept ID and description.
        /// When the first two are present and no other problem uses that concept, they are stored
        /// and the problem is updated. For example "D1^C1^Desc" sets SNOMEDDescID to "D1" and
        /// SNOMEDConceptID to "C1".
        /// </summary>
        public ICommand GetSCTCommand
        {
            get
            {
                return GetCommand("GetSCTCommand", _ =>
                                                       {
                                                           try
                                                           {
                                                               var ss = (BEHSNMDSvc.SNMDSVC)Session.FindServiceByProgID("BEHSNMDSVC.SNMDSVC");
                                                               var no = ss.ExecuteICD9toSNMD(SelectedProblem.ICD, "", "");
                                                               if (no.PieceCount("^") < 3)
                                                               {
                                                                   BaseViewModel.ShowMessage("APELON: ExecuteICD9toSNMD returned: " + no + ", should return ( SNOMEDDescID ^ SNOMEDConceptID ^ SNOMEDDesc ).", "Not enough data from APELON : ExecuteICD9toSNMD");
                                                                   return;
                                                               }
                                                               if (no.Piece("^", 1) != "" && no.Piece("^", 2) != "")
                                                               {
                                                                   if (IsSNOMEDConceptIDDuplicate(no.Piece("^", 2), this.SelectedProblem))
                                                                       return;
                                                                   SelectedProblem.SNOMEDDescID = no.Piece("^", 1);
                                                                   SelectedProblem.SNOMEDConceptID = no.Piece("^", 2);
                                                                   SelectedProblem.SNOMEDDesc = no.Piece("^", 3);
                                                                   OperationResult r = ProblemRepos.UpdateProblem(SelectedProblem);
                                                                   if (r.StatusOk.HasValue && !r.StatusOk.Value)
                                                                   {
                                                                       ShowMessage(r.Message, "Error updating Problem 3");
                                                                   }
                                                                   else
                                                                   {
                                                                       Session.EventFireLocal("CHARTREVIEW", "P^U^" + Encounter.VisitStr + "^" + Provider.Handle);
                                                                       LoadProblem(SelectedProblem);
                                                                   }
                                                               }
                                                           }
                                                           catch (Exception ex)
                                                           {
                                                               BaseViewModel.ShowMessage(ex.Message, "Get SCT Command");
                                                           }
                                                       }, CanGetSCTCommand);
            }
        }

        public ICommand SaveCoreSettingsCommand
        {
            get { return GetCommand("SaveCoreSettingsCommand", _ => SaveCoreSettings(), _ => true); }
        }

        private void LoadCoreSettings()
        {
            string value = ProblemRepos.GetCoreTabSettings();
            if (value != null)
            {
                this.IncludeInCoreChronic = value.Contains("C");
                this.IncludeInCoreEpisodic = value.Contains("E");
                this.IncludeInCoreEyeRelated = value.Contains("Y");
                this.IncludeInCoreInpatient = value.Contains("I");
                this.IncludeInCorePersonalHx = value.Contains("P");
                this.IncludeInCoreRoutineAdmin = value.Contains("R");
                this.IncludeInCoreSocialEnv = value.Contains("O");
                this.IncludeInCoreSubacute = value.Contains("S");
            }
        }

        /// <summary>
        /// Writes the same letters in a fixed order, then reloads so that ProblemsCore is rebuilt
        /// under the new rules.
        /// </summary>
        private void SaveCoreSettings()
        {
            ProblemRepos.SetCoreTabSettings(
                "" +
                (this.IncludeInCoreChronic ? "C" : "") +
                (this.IncludeInCoreEpisodic ? "E" : "") +
                (this.IncludeInCoreEyeRelated ? "Y" : "") +
                (this.IncludeInCoreInpatient ? "I" : "") +
                (this.IncludeInCorePersonalHx ? "P" : "") +
                (this.IncludeInCoreRoutineAdmin ? "R" : "") +
                (this.IncludeInCoreSocialEnv ? "O" : "") +
                (this.IncludeInCoreSubacute ? "S" : "")
            );

            LoadProblems();
        }

        /// <summary>
        /// Resets Core to subacute and chronic only and hides the eye tab; its setter persists that
        /// at once. SaveCoreSettings then stores the letters and reloads.
        /// </summary>
        public ICommand RestoreCoreDefaultsCommand
        {
            get
            {
                return GetCommand("RestoreCoreDefaultsCommand", _ =>
                {
                    this.IncludeInCoreSubacute = true;
                    this.IncludeInCoreChronic = true;
                    this.IncludeInCoreEpisodic = false;
                    this.IncludeInCoreSocialEnv = false;
                    this.IncludeInCoreRoutineAdmin = false;
                    this.IncludeInCorePersonalHx = false;
                    this.IncludeInCoreInactive = false;
                    this.IncludeInCoreEyeRelated = false;
                    this.IncludeInCoreInpatient = false;

                    this.ShowEyeRelatedTab = false;

                    this.SaveCoreSettings();
                }, _ => true);
            }
        }

        public ICommand FilterCommand
        {
            get
            {
                return GetCommand("FilterCommand", FilterByStatusType, _ => true);
            }
        }

        public ICommand FilterTabCommand
        {
            // FilterTabCommand is disabled while the provider filter window is open and active.
            get { return GetCommand("FilterTabCommand", OpenFilterProviderTabsWindow, CanRefilter); }
        }

        public ICommand ShowProblemDetailWindowCommand
        {
            get { return GetCommand("ShowProblemDetailWindowCommand", ShowProblemDetailWindow, _ => true); }
        }

        public ICommand CollapseExpandDataGridAllCommand
        {
            get { return GetCommand("CollapseExpandDataGridAllCommand", CollapseExpandDataGridAll, _ => true); }
        }

        /// <summary>
        /// Needs an established visit. Selected problems that require and still lack laterality are
        /// replaced by the problem POVEquivalentProblems returns, and the loaded view model takes
        /// that record when it differs. A null result ends the command. When any swap happened,
        /// duplicate entries by IEN are pruned before the POV dialog opens.
        /// </summary>
        public ICommand POVCommand
        {
            get
            {
                return GetCommand("POVCommand", param =>
                {
                    if (!EstablishVisit())
                        return;
                    var updatedPVM = new List<ProblemViewModel>();
                    var requireSwitchLat = false;
                    foreach (ProblemViewModel item in this.SelectedProblemViewModels)
                    {
                        if (item.Problem.RequireLaterality && item.Problem.NeedsLaterality)
                        {
                            ProblemRecord updatedProblem = item.POVEquivalentProblems(item.Problem);
                            if (updatedProblem == null)
                                return;

                            requireSwitchLat = true;
                            ProblemViewModel vm = this.AllProblems.FirstOrDefault(p => p.Problem.IEN == updatedProblem.IEN);
                            if (vm != null)
                            {
                                if (vm.Problem != updatedProblem)
                                    vm.Problem = updatedProblem;
                                updatedPVM.Add(vm);
                            }
                        }
                        else
                        {
                            updatedPVM.Add(item);
                        }
                    }

                    if (requireSwitchLat)
                    {
                        // Removes an entry while its IEN still occurs more than once. The list
                        // shifts while i still advances: for [A, A, B], index 0 removes the first
                        // A and index 1 is then B, so one A remains.
                        for (var i = 0; i < updatedPVM.Count; i++)
                        {
                            var vm = updatedPVM[i];
                            if (updatedPVM.Count(p => p.Problem.IEN == vm.Problem.IEN) > 1)
                                updatedPVM.Remove(vm);
                        }
                    }

                    var pv = CreatePOVViewModel(updatedPVM);
                    var dlg = new POVView { Title = "POV", DataContext = pv };
                    pv.CloseCallback = cr =>
                    {
                        dlg.Close();
                        if (cr)
                        {
                          PrepareAllSignature();
                        }
                    };
                    dlg.ShowDialog();
                }, CanPOV);
            }
        }

        /// <summary>
        /// Returns false when no visit can be had. Otherwise it subscribes to the visit's POV event
        /// and, when the encounter still reports IEN 0, starts a fresh VisitContext.
        /// </summary>
        private bool EstablishVisit()
        {
            if (!Encounter.HaveVisit())
            {
                return false;
            }

            _visitEventTracker.Subscribe("VISIT." + Encounter.IEN + ".POV");

            if (Encounter.IEN == 0)
                _visitContext = new VisitContext();

            return true;
        }

        #region ContextMenu Command Properties

        /// <summary>
        /// ContextChangeStatus already reloads. The inactive tab is then fetched from the server as
        /// well, and the fetch is skipped when the count there has not changed.
        /// </summary>
        public ICommand ContextChangeToInactiveCommand
        {
            get
            {
                return GetCommand("ContextChangeToInactiveCommand", _ =>
                {
                    this.ContextChangeStatus(ProblemStatus.Inactive);
                    LoadInactiveProblems();
                }, _ => true);
            }
        }

        /// <summary>
        /// This status command and the ones below it apply one status to every selected problem,
        /// then re-run the view filter.
        /// </summary>
        public ICommand ContextChangeToSubAcuteCommand
        {
            get
            {
                return GetCommand("ContextChangeToSubAcuteCommand", _ =>
                {
                    this.ContextChangeStatus(ProblemStatus.Subacute);
                    RefreshProblems();
                }, _ => true);
            }
        }

        public ICommand ContextChangeToEpisodicCommand
        {
            get
            {
                return GetCommand("ContextChangeToEpisodicCommand", _ =>
                {
                    this.ContextChangeStatus(ProblemStatus.Episodic);
                    RefreshProblems();
                }, _ => true);
            }
        }

        public ICommand ContextChangeToPersonalHistoryCommand
        {
            get
            {
                return GetCommand("ContextChangeToPersonalHistoryCommand", _ =>
                {
                    this.ContextChangeStatus(ProblemStatus.PersonalHx);
                    RefreshProblems();
                }, _ => true);
            }
        }

        public ICommand ContextChangeToRoutineAdminCommand
        {
            get
            {
                return GetCommand("ContextChangeToRoutineAdminCommand", _ =>
                {
                    this.ContextChangeStatus(ProblemStatus.RoutineAdmin);
                    RefreshProblems();
                }, _ => true);
            }
        }

        public ICommand ContextChangeToSocialEnvCommand
        {
            get
            {
                return GetCommand("ContextChangeToSocialEnvCommand", _ =>
                {
                    this.ContextChangeStatus(ProblemStatus.Social);
                    RefreshProblems();
                }, _ => true);
            }
        }

        public ICommand ContextChangeToChronicCommand
        {
            get
            {
                return GetCommand("ContextChangeToChronicCommand", _ =>
                {
                    this.ContextChangeStatus(ProblemStatus.Chronic);
                    RefreshProblems();
                }, _ => true);
            }
        }

        /// <summary>
        /// Running it does nothing; the logic is in CanExecute. It needs an encounter IEN, at least
        /// one selected problem, and SNOMED on every selected problem.
        /// </summary>
        public ICommand ContextChangeStatusCommand
        {
            get
            {
                return GetCommand("ContextChangeStatusCommand", _ =>
                {
                }, _ => this.Encounter != null && this.Encounter.IEN > 0 && this.SelectedProblemViewModels != null &&
                        this.SelectedProblemViewModels.Count > 0 && this.SelectedProblemViewModels.Count(p => p.HasSNOMED) == this.SelectedProblemViewModels.Count);
            }
        }

        /// <summary>
        /// Opens a calendar dialog. A non-null date is written to the selected record and saved.
        /// The problem is reloaded even when the save reported an error.
        /// </summary>
        public ICommand ChangeOnsetDateCommand
        {
            get
            {
                return GetCommand("ChangeOnsetDateCommand", _ =>
                {
                    CalendarVM vm = new CalendarVM();
                    CalendarDialog dlg = new CalendarDialog { Context = vm };
                    vm.CloseCallback =
                        impDate =>
                        {
                            dlg.Close();
                            if (impDate != null)
                            {
                                SelectedProblem.OnsetDate = impDate;
                                OperationResult r = ProblemRepos.UpdateProblem(SelectedProblem);
                                if (r.StatusOk.HasValue && !r.StatusOk.Value)
                                {
                                    ShowMessage(r.Message, "Error editing problem");
                                }
                                LoadProblem(SelectedProblem);
                            }
                        };
                    dlg.ShowDialog();
                }, _ => Encounter != null && Encounter.ProviderIEN != 0 && SelectedProblemViewModels != null &&
                        SelectedProblemViewModels.Count == 1 && SelectedProblemViewModel != null);
            }
        }

        /// <summary>
        /// Creates a comment tied to the selected problem and the site handle, saves it, and
        /// reloads the whole list.
        /// </summary>
        public ICommand AddNewCommentCommand
        {
            get
            {
                return GetCommand("AddNewCommentCommand", _ =>
                {
                    CommentRecord cr = new CommentRecord { ProblemIEN = SelectedProblem.IEN, FacilityIEN = Site.Handle };
                    CommentViewModel vm = new CommentViewModel { Title = "Add New Comment", Comment = cr };
                    CommentView dlg = new CommentView { Context = vm };
                    vm.CloseCallback = comment =>
                    {
                        dlg.Close();
                        if (comment != null)
                        {
                            ProblemRepos.AddCommentRecord(comment);
                            LoadProblems();
                        }
                    };
                    dlg.ShowDialog();
                }, _ => Encounter != null && Encounter.ProviderIEN != 0 && SelectedProblemViewModels != null &&
                        SelectedProblemViewModels.Count == 1 && SelectedProblemViewModel != null);
            }
        }

        #endregion

        private bool CanGetSCTCommand(object c)
        {
            // Offered only for one selected problem that has no SNOMED yet, on an encounter with
            // an IEN.
            return Encounter != null && SelectedProblemViewModel != null && SelectedProblemViewModels.Count == 1 &&
                    !SelectedProblemViewModel.HasSNOMED && Encounter.IEN > 0;
        }

        private bool CanRefilter(object c)
        {
            return ((_providerFilterWindow == null) || (!_providerFilterWindow.IsActive));
        }

        /// <summary>
        /// For each selected problem: record it in UpdatedDic, set the status, borrow the current
        /// visit when the view model's visit has IEN 0 or -1, and update. Errors are shown per
        /// problem and the loop continues. One CHARTREVIEW is fired and the list reloads at the
        /// end.
        /// </summary>
        private void ContextChangeStatus(ProblemStatus status)
        {
            foreach (ProblemViewModel problem in SelectedProblemViewModels)
            {
                AppendToUpdateDictionary(problem.Problem.IEN);

                problem.Problem.Status = status;
                if (problem.Visit != null)
                    if (problem.Visit.IEN == -1 || problem.Visit.IEN == 0)
                        problem.Visit = _visitContext.Visit;
                OperationResult r = ProblemRepos.UpdateProblem(problem.Problem);
                if (r.StatusOk.HasValue && !r.StatusOk.Value)
                {
                    ShowMessage(r.Message, "Error editing problem");
                }
            }
            Session.EventFireLocal("CHARTREVIEW", "P^U^" + Encounter.VisitStr + "^" + Provider.Handle);
            LoadProblems();
        }

        /// <summary>
        /// Starts the dialog on the main selection. It then keeps only problems with SNOMED and a
        /// valid code, copying ProviderText to POVProviderText, and reports each problem it leaves
        /// out.
        /// </summary>
        private POVViewModel CreatePOVViewModel(List<ProblemViewModel> pvmList)
        {
            var povvm = new POVViewModel(this, _visitContext) { SelectedProblemViewModel = this.SelectedProblemViewModel };
            var ps = new ObservableCollection<ProblemViewModel>();
            foreach (ProblemViewModel p in pvmList)
            {
                ProblemViewModel pb = p;
                pb.IsInpatient = Encounter.IsInpatient;
                pb.PopulateInstructions();
                if (pb.HasSNOMED && pb.Problem.ICD != "INVALID CODE")
                {
                    pb.POVProviderText = p.ProviderText;
                    ps.Add(pb);
                }
                else
                {
                    BaseViewModel.ShowMessage("Problem: " + p.ProviderText + " will not be added to list because the ICD code is " + pb.Problem.ICD, "Building List of POVs");
                }
            }
            povvm.ProblemViewModels = ps;
            return povvm;
        }

        /// <summary>
        /// Needs a selection, SNOMED on a single selected problem, at least one selected problem
        /// with SNOMED and a valid code, and a provider on an unlocked encounter. With two selected
        /// problems where only one has SNOMED, the command is enabled and the dialog leaves out the
        /// other.
        /// </summary>
        private bool CanPOV(object c)
        {
            if (this.SelectedProblemViewModels.Count == 0) return false;
            if (this.SelectedProblemViewModels.Count == 1 && !this.SelectedProblemViewModels[0].HasSNOMED) return false;
            if (!SelectedProblemViewModels.ToList().Any(s => s.Problem.ICD != "INVALID CODE" && s.HasSNOMED))
                return false;
            return Encounter.ProviderIEN != 0 && !Encounter.IsLocked;
        }

        private void OpenFilterProviderTabsWindow(object c)
        {
            // The window gets the selected problem as its DataContext and opens modally.
            _providerFilterWindow = new NORVOTRO.View.SelectionList() { DataContext = SelectedProblemViewModel };
            _providerFilterWindow.ShowDialog();
        }

        private void ShowProblemDetailWindow(object c)
        {
            ProblemView view = new ProblemView();
            view.Show();
        }

        /// <summary>
        /// The caption is read first: "Expand All" means expand, and then the caption flips. Only
        /// problems with instructions expand; collapsing sets every row to false.
        /// </summary>
        private void CollapseExpandDataGridAll(object c)
        {
            bool expand = _expandCollapse == "Expand All";
            _expandCollapse = _expandCollapse == "Collapse All" ? "Expand All" : "Collapse All";
            NotifyPropertyChanged("ExpandCollapse");
            foreach (ProblemViewModel pr in this.AllProblems)
            {
                pr.IsExpanded = expand && pr.HasInstructions;
            }
        }

        public ProblemStatusCheckBox CheckBoxRoutAdmin { get; private set; }
        public ProblemStatusCheckBox CheckBoxChronic { get; private set; }
        public ProblemStatusCheckBox CheckBoxEpisodic { get; private set; }
        public ProblemStatusCheckBox CheckBoxInactive { get; private set; }
        public ProblemStatusCheckBox CheckBoxInpatient { get; private set; }
        public ProblemStatusCheckBox CheckBoxPersonalHx { get; private set; }
        public ProblemStatusCheckBox CheckBoxSocialEnv { get; private set; }
        public ProblemStatusCheckBox CheckBoxSubacute { get; private set; }

        private ObservableCollection<EducationRecord> _edSubtopics;

        public ObservableCollection<EducationRecord> EdSubtopics
        {
            get
            {
                // Loaded on first read. Assigning a value replaces the cache and notifies the
                // view.
                return _edSubtopics ?? (_edSubtopics = ProblemRepos.GetEdSubtopics());
            }
            set
            {
                _edSubtopics = value;
                NotifyPropertyChanged("EdSubtopics");
            }
        }

        #endregion

        /// <summary>
        /// Drops any earlier entry, so a problem keeps only its latest sequence. Starting from seed
        /// 1: adding 42 stores 2, adding 7 stores 3, and adding 42 again stores 4.
        /// </summary>
        private static void AppendToAddDictionary(long keyIEN)
        {
            if (AddedDic.ContainsKey(keyIEN))
            {
                AddedDic.Remove(keyIEN);
            }
            _addSeed += 1;
            AddedDic.Add(keyIEN, _addSeed);
        }

        /// <summary>
        /// Same scheme for updates. It is public and static, so other classes can record an update
        /// without an instance.
        /// </summary>
        public static void AppendToUpdateDictionary(long keyIEN)
        {
            if (UpdatedDic.ContainsKey(keyIEN))
            {
                UpdatedDic.Remove(keyIEN);
            }
            _updateSeed += 1;
            UpdatedDic.Add(keyIEN, _updateSeed);
        }

        /// <summary>
        /// Same scheme for POV updates, feeding POVUpdatedSequence in PrepareSortOrder.
        /// </summary>
        public static void AppendToPOVUpdateDictionary(long keyIEN)
        {
            if (POVUpdatedDic.ContainsKey(keyIEN))
            {
                POVUpdatedDic.Remove(keyIEN);
            }
            _povUpdateSeed += 1;
            POVUpdatedDic.Add(keyIEN, _povUpdateSeed);
        }

        /// <summary>
        /// Each call makes EventCallback absorb one more POV event before it reloads.
        /// </summary>
        public void UpdatePOVRefreshCounter()
        {
            POVRefreshCounter += 1;
        }

        /// <summary>
        /// Attaches FilterProblemViewModel to the default view of AllProblems. WPF evaluates the
        /// filter again only on Refresh, which RefreshProblems calls.
        /// </summary>
        private void FilterByStatusType(object o)
        {
            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(this.AllProblems);
            if (view != null)
            {
                view.Filter = this.FilterProblemViewModel;
            }
        }

        /// <summary>
        /// Keeps only ProblemUnitInfo items that are selected; any other object is filtered out.
        /// </summary>
        public bool FilterInfoUnit(object item)
        {
            var filter = item as ProblemUnitInfo;
            if (filter == null)
                return false;
            return (filter.IsSelected);
        }

        /// <summary>
        /// A problem is shown if any checked box matches it: its status equals that box's status,
        /// or, for the inpatient box, it is an inpatient diagnosis. A Chronic problem shows while
        /// Chronic is checked. An Inactive one shows only after Inactive is checked, or when it is
        /// an inpatient diagnosis and Inpatient is checked.
        /// </summary>
        private bool FilterProblemViewModel(object item)
        {
            var vm = item as ProblemViewModel;
            if (vm == null) return false;
            if (((vm.Problem.Status != CheckBoxRoutAdmin.ProblemStatus) || (!CheckBoxRoutAdmin.IsChecked)) &&
                ((vm.Problem.Status != CheckBoxChronic.ProblemStatus) || (!CheckBoxChronic.IsChecked)) &&
                ((vm.Problem.Status != CheckBoxSubacute.ProblemStatus) || (!CheckBoxSubacute.IsChecked)) &&
                ((vm.Problem.Status != CheckBoxInactive.ProblemStatus) || (!CheckBoxInactive.IsChecked)) &&
                ((vm.Problem.Status != CheckBoxSocialEnv.ProblemStatus) || (!CheckBoxSocialEnv.IsChecked)) &&
                ((vm.Problem.Status != CheckBoxEpisodic.ProblemStatus) || (!CheckBoxEpisodic.IsChecked)) &&
                ((vm.Problem.Status != CheckBoxPersonalHx.ProblemStatus) || (!CheckBoxPersonalHx.IsChecked)) &&
                ((!vm.Problem.IsInpatientDx) || (!CheckBoxInpatient.IsChecked)))
                return false;
            return true;
        }

        /// <summary>
        /// Returns true, after showing a message, when another problem with a different IEN already
        /// has the concept. An empty concept ID never counts as a duplicate. The message names the
        /// first problem in AllProblems that has the concept.
        /// </summary>
        public bool IsSNOMEDConceptIDDuplicate(string newConceptID, ProblemRecord pr)
        {
            if (newConceptID == "") return false;
            if (AllProblems.Where(p => (p.Problem.IEN != pr.IEN)).Any(p => (p.SNOMEDConceptID == newConceptID)))
            {
                ProblemViewModel existingProblem = AllProblems.FirstOrDefault(p => p.SNOMEDConceptID == newConceptID);
                if (existingProblem == null) return false;
                StringBuilder sb = new StringBuilder();
                sb.Append("Unable to use this SNOMED Concept. The following existing problem already has the same SNOMED Concept that you are trying to use.\r\n\r\n");
                sb.Append(" ID: ");
                sb.Append(existingProblem.Problem.IEN);
                sb.Append(" - ");
                sb.Append(existingProblem.ProviderNarrative);
                sb.Append("; ");
                sb.Append(" SNOMED ConceptID: ");
                sb.Append(existingProblem.SNOMEDConceptID);
                sb.Append("\r\n");
                ShowMessage(sb.ToString(), "Duplicate SNOMED Concept Error");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases the encounter's and the session's COM objects, disposes the visit context and
        /// the event tracker, and then calls VCInit.ReleaseAll. Errors are shown rather than
        /// thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Marshal.IsComObject(Encounter.Enc)) Marshal.ReleaseComObject(Encounter.Enc);
                _visitContext?.Dispose();
                _visitEventTracker?.Dispose();
                if (Marshal.IsComObject(Session)) Marshal.ReleaseComObject(Session);
                VCInit.ReleaseAll();
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message + "\n\n" + ex.StackTrace, "Dispose event");
            }
        }

        #region Problem(s), Comment(s), POV(s), Lock(s), Update, Load(s), Refresh

        /// <summary>
        /// Adds a problem without a dialog. It builds the record from the pick item, with Episodic
        /// as the default status, saves it, fetches it again by the returned IEN, records it in
        /// AddedDic and files a new view model into the tabs. It returns null when no visit can be
        /// had or the save fails.
        /// </summary>
        public ProblemViewModel AddNewProblemNI(ItemRecord pl)
        {
            if (!Encounter.HaveVisit())
            {
                return null;
            }

            var nrec = new ProblemRecord
                           {
                               ICD = pl.MappedICD ?? string.Empty,
                               IEN = 0,
                               IsInpatient = Encounter.IsInpatient,
                               Laterality = pl.Laterality,
                               Location = Site.Handle.ToString(),
                               ProblemID = ProblemRepos.GetProblemID(Patient.Handle),
                               RequireAbNorm = ProblemRepos.GetShowAbNorm(pl.SNOMEDDescID, "N"),
                               RequireLaterality = pl.RequireLaterality,
                               SNOMEDConceptID = pl.SNOMEDConceptID,
                               SNOMEDDesc = pl.SNOMEDDesc,
                               SNOMEDDescID = pl.SNOMEDDescID,
                               Status = pl.Status != null ? ProblemStatus.FromCode(pl.Status) : ProblemStatus.Episodic,
                               Visit = _visitContext.Visit
                           };

            // The visit object comes from the shared context, so its IEN is set to the current
            // encounter here.
            nrec.Visit.IEN = Encounter.IEN;

            if (nrec.ICD != null)
            {
                // The asthma flag is looked up from the ICD code and the description ID before
                // saving.
                nrec.IsAsthmaRelated = ProblemRepos.IsAsthmaCode(nrec.ICD, nrec.SNOMEDDescID);
            }
            OperationResult r = ProblemRepos.AddProblem(nrec);
            if (r.StatusOk.HasValue && !r.StatusOk.Value)
            {
                ShowMessage(r.Message, "Error adding problem");
                return null;
            }

            // Fetched again by r.Code so that the record carries the server's values, including
            // its IEN.
            nrec = ProblemRepos.GetProblemRecord(r.Code);
            Session.EventFireLocal("CHARTREVIEW", "P^U^" + Encounter.VisitStr + "^" + Provider.Handle);

            AppendToAddDictionary(nrec.IEN);
            var nprvm = new ProblemViewModel(this) { Problem = nrec, LateralityInfo = pl.LateralityInfo, InEditMode = false, IsAsthmaRelated = nrec.IsAsthmaRelated };
            AddProblemViewModel(nprvm);
            return nprvm;
        }

        /// <summary>
        /// Builds a draft from the pick item and opens the add dialog. Laterality comes from
        /// LateralityInfo's concept ID, unlike AddNewProblemNI. It returns true after a save, and
        /// false after a cancel or when the dialog switched to an existing problem. In that case a
        /// new selected view model carries ChangeToEdit so that AddCommand can continue.
        /// </summary>
        private bool AddNewProblem(ItemRecord pl)
        {
            var npr = new ProblemRecord
                          {
                              ICD = pl.MappedICD ?? string.Empty,
                              IEN = 0,
                              IsInpatient = Encounter.IsInpatient,
                              Laterality = pl.LateralityInfo.SNOMEDConceptID,
                              ProblemID = ProblemRepos.GetProblemID(Patient.Handle),
                              Location = Site.Handle.ToString(),
                              RequireLaterality = pl.RequireLaterality,
                              SNOMEDConceptID = pl.SNOMEDConceptID,
                              SNOMEDDesc = pl.SNOMEDDesc,
                              SNOMEDDescID = pl.SNOMEDDescID,
                              Status = pl.Status != null ? ProblemStatus.FromCode(pl.Status) : ProblemStatus.Episodic,
                              Visit = _visitContext.Visit

                          };

            npr.Visit.IEN = Encounter.IEN;

            var pvm = new ProblemViewModel(this) //Create new
                          {
                              Title = "Integrated Problem Maintenance - Add Problem",
                              Problem = npr,
                              LateralityInfo = pl.LateralityInfo,
                              SNOMEDConceptID = pl.SNOMEDConceptID,
                              SNOMEDDesc = pl.SNOMEDDesc,
                              InEditMode = false
                          };

            if (npr.ICD != null)
            {
                npr.IsAsthmaRelated = ProblemRepos.IsAsthmaCode(npr.ICD, npr.SNOMEDDescID);
            }

            pvm.CreateChangeManager();
            var dlg = new ProblemView { Context = pvm };
            var canceled = false;

            pvm.CloseCallback = problem =>
                {
                    dlg.Close();
                    if (problem != null)
                    {
                        // Nothing is saved when the dialog switched to edit mode; the caller
                        // handles that problem instead.
                        if (!pvm.ChangeToEdit)
                        {
                            OperationResult r;
                            // A nonzero IEN means the dialog resolved to an existing problem. Its
                            // qualifier IENs are copied over before the update.
                            if (problem.IEN != 0)
                            {
                                PopulateQualifierIENs(problem);
                                r = ProblemRepos.UpdateProblem(problem);
                            }
                            else
                            {
                                r = ProblemRepos.AddProblem(problem);
                            }

                            if (r.StatusOk.HasValue && !r.StatusOk.Value)
                            {
                                ShowMessage(r.Message, "Error adding problem");
                            }
                            else
                            {
                                Session.EventFireLocal("CHARTREVIEW", "P^U^" + Encounter.VisitStr + "^" + Provider.Handle);

                                // On success r.Code becomes the IEN, for updates as well as adds,
                                // and is recorded in AddedDic.
                                problem.IEN = r.Code;
                                AppendToAddDictionary(problem.IEN);
                            }

                            if (r.StatusOk.HasValue && r.StatusOk.Value)
                            {
                                // The first comment is saved only after a successful save, and
                                // only when the problem does not already carry a comment with the
                                // same text.
                                if (!String.IsNullOrEmpty(pvm.FirstComment) && !CommentSaved(pvm))
                                {
                                    ProblemRepos.AddCommentRecord(
                                        new CommentRecord { ProblemIEN = problem.IEN, FacilityIEN = Site.Handle, Narrative = pvm.FirstComment }
                                    );
                                }
                            }

                            // POV and inpatient links and visit education are written only when
                            // the problem is a POV or inpatient.
                            if (problem.IsPOV || problem.IsInpatient)
                            {
                                if (problem.IsPOV)
                                {
                                    pvm.Problem = problem;
                                    var problemPOVs = pvm.ExistingPOVs.Where(pov => pov.ProblemIEN == npr.IEN).ToList();
                                    r = ProblemRepos.SetAsPOV(pvm, problemPOVs);
                                    if (r.StatusOk.HasValue && !r.StatusOk.Value)
                                    {
                                        ShowMessage(r.Message, "Cannot set POV");
                                    }
                                }
                                if (problem.IsInpatientDx)
                                {
                                    r = ProblemRepos.SetUsedForInpatient(problem.IEN, Encounter.IEN);
                                    if (r.StatusOk.HasValue && !r.StatusOk.Value)
                                    {
                                        ShowMessage(r.Message, "Cannot set Inpatient POV");
                                    }
                                }

                                ProblemRepos.AddVisitEducation(problem, problem.Educations.ToArray(), Encounter.IEN, pvm.ComprehensionLevel, problem.ReadinessToLearn, pvm.EducationDuration);
                            }
                        }
                    }
                    else
                    {
                        // On cancel the change manager is dropped. canceled is set only when the
                        // dialog was not switching to edit mode.
                        pvm.ChangeManager = null;
                        // ReSharper disable once RedundantCheckBeforeAssignment
                        if (pvm.ChangeToEdit == false)
                        {
                            canceled = true;
                        }
                    }

                    MainIsInEditMode = false;
                };
            // Unlike EditProblem, edit mode stays false while this dialog is open.
            MainIsInEditMode = false;
            dlg.ShowDialog();

            if (canceled)
            {
                return false;
            }

            if (pvm.ChangeToEdit)
            {
                SelectedProblemViewModel = new ProblemViewModel(this) {Problem = pvm.Problem};
                if (SelectedProblemViewModel != null)
                {
                    SelectedProblemViewModel.ChangeToEdit = true;
                }
                return false;
            }
            return true;
        }

        private bool CommentSaved(ProblemViewModel pvm)
        {
            return pvm.Problem.Comments.Any(co => co.Narrative == pvm.FirstComment);
        }

        /// <summary>
        /// Copies sequence numbers from the three static dictionaries onto matching view models. A
        /// problem missing from a dictionary keeps its current value.
        /// </summary>
        private void PrepareSortOrder()
        {
            foreach (ProblemViewModel pv in this.AllProblems)
            {
                if (AddedDic.ContainsKey(pv.Problem.IEN))
                    pv.AddedSequence = AddedDic[pv.Problem.IEN];

                if (UpdatedDic.ContainsKey(pv.Problem.IEN))
                    pv.UpdatedSequence = UpdatedDic[pv.Problem.IEN];

                if (POVUpdatedDic.ContainsKey(pv.Problem.IEN))
                    pv.POVUpdatedSequence = POVUpdatedDic[pv.Problem.IEN];

            }
        }
        /// <summary>
        /// Re-runs the filter and sort on the default view of AllProblems.
        /// </summary>
        public void RefreshProblems()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(this.AllProblems);
            if (view == null) return;
            view.Refresh();
        }

        /// <summary>
        /// Writes one "* item" line per semantic, each ending in a carriage return. For example
        /// ["a", "b"] gives "* a\r* b\r".
        /// </summary>
        private string FormatSnomedSemantics(string[] semantics)
        {
            var output = new StringBuilder();
            foreach (string sema in semantics)
            {
                output.Append("* ");
                output.Append(sema);
                output.Append("\r");
            }
            return output.ToString();
        }

        /// <summary>
        /// Builds a view model for one problem and applies visit educations and treatment
        /// filtering. It then adds a second view model for the same record to the collections, so
        /// the view model returned is not the one placed in the tabs; both share the record.
        /// </summary>
        public ProblemViewModel LoadProblemVM(long ien, bool getOBNotes=false)
        {
          var pvm = new ProblemViewModel(this)
                      {
                        Problem = ProblemRepos.GetProblemRecord(ien, getOBNotes)
                      };

          List<EducationRecord> visitEducations = null;
          if (Encounter != null)
          {
            visitEducations = ProblemRepos.GetVisitEducations(Encounter.IEN);
          }

          LoadVisitRelatedData(visitEducations, pvm.Problem);
          LoadProblemViewModel_AndAddToProblemRecordsAndProblemViewModels(visitEducations, pvm.Problem);
          return pvm;
        }

        /// <summary>
        /// Fetches the record again, sets its inpatient flag and educations, and refreshes
        /// semantics and education values on the AllProblems entry with the same IEN. That entry
        /// must already exist. It returns the new record, which callers must assign themselves, as
        /// the sign handlers do.
        /// </summary>
        public ProblemRecord LoadProblem(ProblemRecord problem, bool getOBNotes = false)
        {
            problem = ProblemRepos.GetProblemRecord(problem.IEN, getOBNotes);

            List<EducationRecord> educations = null;
            if (Encounter != null)
            {
                educations = ProblemRepos.GetVisitEducations(Encounter.IEN);
                problem.IsInpatient = Encounter.IsInpatient;
            }

            LoadVisitRelatedData(educations, problem);

            ProblemViewModel pvm = AllProblems.FirstOrDefault(pr => pr.Problem.IEN == problem.IEN);

            if (ICDSemantics.Keys.Contains(pvm.SNOMEDConceptID))
            {
                pvm.SnomedConceptInfo = this.FormatSnomedSemantics(ICDSemantics[pvm.SNOMEDConceptID]);
            }
            else
            {
                var semaSncList = new List<string>();
                if (!String.IsNullOrEmpty(pvm.SNOMEDConceptID))
                {
                    semaSncList.Add(pvm.SNOMEDConceptID);
                    var semaList = ProblemRepos.GetICDSemantics(semaSncList.ToArray());
                    if (semaList != null && semaList.ContainsKey(pvm.SNOMEDConceptID))
                        pvm.SnomedConceptInfo = this.FormatSnomedSemantics(semaList[pvm.SNOMEDConceptID]);
                }
            }

            if (educations != null)
            {
                var readinessString =
                    educations.Where(e => e.ProblemIEN == pvm.Problem.IEN).Select(e => e.ReadinessToLearn).FirstOrDefault();
                var comprehensionString =
                    educations.Where(e => e.ProblemIEN == pvm.Problem.IEN).Select(e => e.ComprehensionLevel).FirstOrDefault();
                // Sums PortionOfDuration over this problem's education rows, or 0 when there are
                // none. Portions 5 and 10 give 15.
                var duration =
                    (
                        educations.GroupBy(e => e.ProblemIEN)
                                  .Where(g => g.Key == pvm.Problem.IEN)
                                  .Select(g => g.Sum(i => i.PortionOfDuration == 0 ? 0 : i.PortionOfDuration))
                    ).FirstOrDefault();
                pvm.ReadinessString = readinessString ?? "";
                pvm.ComprehensionLevel = comprehensionString ?? "";
                pvm.EducationDuration = duration;
            }

            return problem;
        }

        /// <summary>
        /// Removes the problem from every collection, fetches it again and re-adds it through the
        /// normal load path, then refreshes the view.
        /// </summary>
        public ProblemRecord LoadProblemx(ProblemRecord problem)
        {
            RemoveProblem(problem);
            problem = ProblemRepos.GetProblemRecord(problem.IEN);

            List<EducationRecord> educations = null;
            if (Encounter != null)
            {
                educations = ProblemRepos.GetVisitEducations(Encounter.IEN);
            }

            LoadVisitRelatedData(educations, problem);
            LoadProblemViewModel_AndAddToProblemRecordsAndProblemViewModels(educations, problem);
            RefreshProblems();
            return problem;
        }

        /// <summary>
        /// Mirrors AddProblemViewModel for the record passed in: it removes the problem from All,
        /// Inpatient, Eye and, when the core rules match, Core, and then from its status tab. It
        /// uses that record's status, so call it before the status changes. Removing an entry that
        /// is not present leaves the collection unchanged.
        /// </summary>
        private void RemoveProblem(ProblemRecord problem)
        {
            this.ProblemRecords.Remove(this.ProblemRecords.FirstOrDefault(p => p.IEN == problem.IEN));
            this.AllProblems.Remove(this.AllProblems.FirstOrDefault(p => p.Problem.IEN == problem.IEN));

            if (problem.IsDBInpatientDx || problem.LastInpatientVisit != DateTime.MinValue)
            {
                this.ProblemsInpatient.Remove(
                    this.ProblemsInpatient.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
            }

            if (problem.IsEyeRelated && this.ShowEyeRelatedTab)
            {
                this.ProblemsEyeRelated.Remove(
                    this.ProblemsEyeRelated.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
            }

            if (this.IncludeInCoreChronic && problem.Status == ProblemStatus.Chronic ||
                this.IncludeInCoreSubacute && problem.Status == ProblemStatus.Subacute ||
                this.IncludeInCoreEpisodic && problem.Status == ProblemStatus.Episodic ||
                this.IncludeInCorePersonalHx && problem.Status == ProblemStatus.PersonalHx ||
                this.IncludeInCoreRoutineAdmin && problem.Status == ProblemStatus.RoutineAdmin ||
                this.IncludeInCoreSocialEnv && problem.Status == ProblemStatus.Social ||
                this.IncludeInCoreEyeRelated && problem.IsEyeRelated ||
                problem.IsDBInpatientDx)
            {
                this.ProblemsCore.Remove(
                    this.ProblemsCore.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
            }

            if (problem.Status == ProblemStatus.Subacute)
            {
                this.ProblemsSubacute.Remove(
                    this.ProblemsSubacute.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
                return;
            }
            if (problem.Status == ProblemStatus.Chronic)
            {
                this.ProblemsChronic.Remove(
                    this.ProblemsChronic.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
                return;
            }
            if (problem.Status == ProblemStatus.Episodic)
            {
                this.ProblemsEpisodic.Remove(
                    this.ProblemsEpisodic.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
                return;
            }
            if (problem.Status == ProblemStatus.PersonalHx)
            {
                this.ProblemsPersonalHx.Remove(
                    this.ProblemsPersonalHx.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
                return;
            }
            if (problem.Status == ProblemStatus.Inactive)
            {
                this.ProblemsInactive.Remove(
                    this.ProblemsInactive.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
                return;
            }
            if (problem.Status == ProblemStatus.RoutineAdmin)
            {
                this.ProblemsRoutineAdmin.Remove(
                    this.ProblemsRoutineAdmin.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
                return;
            }
            if (problem.Status == ProblemStatus.Social)
            {
                this.ProblemsSocialEnv.Remove(
                    this.ProblemsSocialEnv.FirstOrDefault(p => p.Problem.IEN == problem.IEN));
                return;
            }

            // Reached when the status matches none of the tabs above.
            ShowMessage("Problem Missed " + problem.ProviderText, "Missed removing Problem from the DataGrid");
        }

        /// <summary>
        /// Clears and reloads without visit educations, treatment filtering or semantics. It is
        /// used on patient commit, where semantics are added afterwards in one batch.
        /// </summary>
        private void LoadBriefProblems(bool getOBNotes)
        {
            ClearProblems();
            if (this.Patient.Handle == 0) return;

            using (new BusyCursor(Cursors.Wait))
            {
                var problemRecords = ProblemRepos.GetProblemRecords(getOBNotes);

                foreach (var record in problemRecords)
                {
                    var pvm = new ProblemViewModel(this) { Problem = record };
                    AddProblemViewModel(pvm);
                    ProblemRecords.Add(record);
                }
            }
        }

        /// <summary>
        /// Skips the reload when the server count equals the current inactive tab count. Otherwise
        /// it clears the inactive tab and adds each record through the full path, which also
        /// appends to AllProblems and ProblemRecords.
        /// </summary>
        public void LoadInactiveProblems()
        {
            if (Patient.Handle == 0) return;

            using (new BusyCursor(Cursors.Wait))
            {
                var problemRecords = ProblemRepos.GetInactiveProblemRecords(false);
                if (problemRecords.Count == ProblemsInactive.Count) { return; }
                ProblemsInactive.Clear();

                List<EducationRecord> educations = null;
                if (Encounter != null)
                {
                    educations = ProblemRepos.GetVisitEducations(Encounter.IEN);
                }

                foreach (var record in problemRecords)
                {
                    LoadVisitRelatedData(educations, record);
                    LoadProblemViewModel_AndAddToProblemRecordsAndProblemViewModels(educations, record);
                }
            }
        }

        /// <summary>
        /// Full reload: it keeps the selection, clears everything, fetches all records with OB
        /// notes, applies visit educations and treatment filtering, rebuilds the tabs, restores the
        /// selection by IEN and refreshes the view. BusyCursor shows the wait cursor until the
        /// using block ends.
        /// </summary>
        public void LoadProblems()
        {
            var pShouldBeSelected = SelectedProblemViewModel;
            ClearProblems();
            if (Patient.Handle == 0) return;

            using (new BusyCursor(Cursors.Wait))
            {
                var problemRecords = ProblemRepos.GetProblemRecords(true);

                List<EducationRecord> educations = null;
                if (Encounter != null)
                {
                    educations = ProblemRepos.GetVisitEducations(Encounter.IEN);
                }

                foreach (var record in problemRecords)
                {
                    LoadVisitRelatedData(educations, record);
                    ProblemViewModel tempPrvm = LoadProblemViewModel_AndAddToProblemRecordsAndProblemViewModels(educations, record);
                    if (pShouldBeSelected != null && tempPrvm != null && tempPrvm.Problem.IEN == pShouldBeSelected.Problem.IEN)
                    {
                        SelectedProblemViewModel = tempPrvm;
                    }
                }

                RefreshProblems();
            }
        }

        /// <summary>
        /// Sets the inpatient flag, fills semantics from the cache or from one repository call,
        /// applies the education values, and then adds the view model to the tabs and the record to
        /// ProblemRecords. It returns the new view model.
        /// </summary>
        private ProblemViewModel LoadProblemViewModel_AndAddToProblemRecordsAndProblemViewModels(List<EducationRecord> educations, ProblemRecord rec)
        {
            if (Encounter != null)
            {
                rec.IsInpatient = Encounter.IsInpatient;
            }

            var pvm = new ProblemViewModel(this){ Problem = rec };

            if (ICDSemantics.Keys.Contains(pvm.SNOMEDConceptID)) {
                pvm.SnomedConceptInfo = this.FormatSnomedSemantics(ICDSemantics[pvm.SNOMEDConceptID]);
            } else {
                var semaSncList = new List<string>();
                if (!String.IsNullOrEmpty(pvm.SNOMEDConceptID)) {
                    semaSncList.Add(pvm.SNOMEDConceptID);
                    var semaList = ProblemRepos.GetICDSemantics(semaSncList.ToArray());
                    if (semaList != null && semaList.ContainsKey(pvm.SNOMEDConceptID))
                        pvm.SnomedConceptInfo = this.FormatSnomedSemantics(semaList[pvm.SNOMEDConceptID]);
                }
            }

            AssignComprehensionDurationAndReadinessValues(pvm, educations);
            AddProblemViewModel(pvm);
            ProblemRecords.Add(rec);
            return pvm;
        }

        /// <summary>
        /// Eye-related problems go to the eye tab when it is shown, and to Core when they are a POV
        /// or eye problems are included in Core; they skip every other tab. Other problems go to
        /// Core when they are a POV, an inpatient diagnosis or of an included status, to Inpatient
        /// when ever inpatient, and to one status tab. PersonalHx also needs IsPersonalHistory;
        /// without it the problem reaches the "Problem Missed" message.
        /// </summary>
        private void AddProblemViewModel(ProblemViewModel pvm)
        {
            try
            {
                this.AllProblems.Add(pvm);

                if (pvm.Problem.IsEyeRelated)
                {
                    if (this.ShowEyeRelatedTab)
                    {
                        this.ProblemsEyeRelated.Add(pvm);
                        this.HasProblemsEyeRelated = true;
                    }

                    if (pvm.IsPOV || this.IncludeInCoreEyeRelated)
                    {
                        this.ProblemsCore.Add(pvm);
                    }
                    return;
                }

                if (pvm.IsPOV || pvm.Problem.IsDBInpatientDx)
                {
                    this.ProblemsCore.Add(pvm);
                }
                else if (this.IncludeInCoreChronic && pvm.Problem.Status == ProblemStatus.Chronic ||
                        this.IncludeInCoreSubacute && pvm.Problem.Status == ProblemStatus.Subacute ||
                        this.IncludeInCoreEpisodic && pvm.Problem.Status == ProblemStatus.Episodic ||
                        this.IncludeInCorePersonalHx && pvm.Problem.Status == ProblemStatus.PersonalHx && pvm.IsPersonalHistory ||
                        this.IncludeInCoreRoutineAdmin && pvm.Problem.Status == ProblemStatus.RoutineAdmin ||
                        this.IncludeInCoreSocialEnv && pvm.Problem.Status == ProblemStatus.Social)
                {
                    this.ProblemsCore.Add(pvm);
                }

                if (pvm.Problem.IsDBInpatientDx || pvm.Problem.LastInpatientVisit != DateTime.MinValue)
                {
                    this.ProblemsInpatient.Add(pvm);
                    this.HasProblemsInpatient = true;
                }

                if (pvm.Problem.Status == ProblemStatus.Subacute)
                {
                    this.ProblemsSubacute.Add(pvm);
                    this.HasProblemsSubacute = true;
                }
                else if (pvm.Problem.Status == ProblemStatus.Chronic)
                {
                    this.ProblemsChronic.Add(pvm);
                    this.HasProblemsChronic = true;
                }
                else if (pvm.Problem.Status == ProblemStatus.Episodic)
                {
                    this.ProblemsEpisodic.Add(pvm);
                    this.HasProblemsEpisodic = true;
                }
                else if (pvm.Problem.Status == ProblemStatus.PersonalHx && pvm.IsPersonalHistory)
                {
                    this.ProblemsPersonalHx.Add(pvm);
                    this.HasProblemsPersonalHx = true;
                }
                else if (pvm.Problem.Status == ProblemStatus.Inactive)
                {
                    this.ProblemsInactive.Add(pvm);
                    this.HasProblemsInactive = true;
                }
                else if (pvm.Problem.Status == ProblemStatus.RoutineAdmin)
                {
                    this.ProblemsRoutineAdmin.Add(pvm);
                    this.HasProblemsRoutineAdmin = true;
                }
                else if (pvm.Problem.Status == ProblemStatus.Social)
                {
                    this.ProblemsSocialEnv.Add(pvm);
                    this.HasProblemsSocialEnv = true;
                }
                else
                {
                    ShowMessage("Problem Missed " + pvm.Problem.ProviderText, "Missed adding Problem to a DataGrid");
                }
            }
            catch (Exception ex)
            {
                ShowMessage("MainViewModel: Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "Error in AddProblemViewModel");
            }
        }


        /// <summary>
        /// Empties every collection and resets the Has* flags, the selection, edit mode and the
        /// expand caption. Every loader calls this before it refills.
        /// </summary>
        private void ClearProblems()
        {
            this.ProblemRecords.Clear();
            this.AllProblems.Clear();
            this.ProblemsCore.Clear();
            this.ProblemsChronic.Clear();
            this.ProblemsEpisodic.Clear();
            this.ProblemsEyeRelated.Clear();
            this.ProblemsInactive.Clear();
            this.ProblemsInpatient.Clear();
            this.ProblemsPersonalHx.Clear();
            this.ProblemsRoutineAdmin.Clear();
            this.ProblemsSocialEnv.Clear();
            this.ProblemsSubacute.Clear();
            this.HasProblemsChronic = false;
            this.HasProblemsEpisodic = false;
            this.HasProblemsEyeRelated = false;
            this.HasProblemsInactive = false;
            this.HasProblemsInpatient = false;
            this.HasProblemsPersonalHx = false;
            this.HasProblemsRoutineAdmin = false;
            this.HasProblemsSocialEnv = false;
            this.HasProblemsSubacute = false;
            this.SelectedProblem = null;
            this.SelectedProblemViewModel = null;
            this.MainIsInEditMode = false;
            this._expandCollapse = "Expand All";
            this.NotifyPropertyChanged("ExpandCollapse");
        }

        #endregion

        #region Core Tab Settings

        /// <summary>
        /// Each flag turns true with the first problem added to its tab. Only ClearProblems resets
        /// them; RemoveProblem leaves them unchanged.
        /// </summary>
        private bool _hasProblemsChronic;
        private bool _hasProblemsEpisodic;
        private bool _hasProblemsEyeRelated;
        private bool _hasProblemsInactive;
        private bool _hasProblemsInpatient;
        private bool _hasProblemsPersonalHx;
        private bool _hasProblemsRoutineAdmin;
        private bool _hasProblemsSocialEnv;
        private bool _hasProblemsSubacute;

        public bool HasProblemsChronic
        {
            get { return _hasProblemsChronic; }
            set
            {
                _hasProblemsChronic = value;
                NotifyPropertyChanged("HasProblemsChronic");
            }
        }

        public bool HasProblemsEpisodic
        {
            get { return _hasProblemsEpisodic; }
            set
            {
                _hasProblemsEpisodic = value;
                NotifyPropertyChanged("HasProblemsEpisodic");
            }
        }

        public bool HasProblemsEyeRelated
        {
            get { return _hasProblemsEyeRelated; }
            set
            {
                _hasProblemsEyeRelated = value;
                NotifyPropertyChanged("HasProblemsEyeRelated");
            }
        }

        public bool HasProblemsInactive
        {
            get { return _hasProblemsInactive; }
            set
            {
                _hasProblemsInactive = value;
                NotifyPropertyChanged("HasProblemsInactive");
            }
        }

        public bool HasProblemsInpatient
        {
            get { return _hasProblemsInpatient; }
            set
            {
                _hasProblemsInpatient = value;
                NotifyPropertyChanged("HasProblemsInpatient");
            }
        }

        public bool HasProblemsPersonalHx
        {
            get { return _hasProblemsPersonalHx; }
            set
            {
                _hasProblemsPersonalHx = value;
                NotifyPropertyChanged("HasProblemsPersonalHx");
            }
        }

        public bool HasProblemsRoutineAdmin
        {
            get { return _hasProblemsRoutineAdmin; }
            set
            {
                _hasProblemsRoutineAdmin = value;
                NotifyPropertyChanged("HasProblemsRoutineAdmin");
            }
        }

        public bool HasProblemsSocialEnv
        {
            get { return _hasProblemsSocialEnv; }
            set
            {
                _hasProblemsSocialEnv = value;
                NotifyPropertyChanged("HasProblemsSocialEnv");
            }
        }

        public bool HasProblemsSubacute
        {
            get { return _hasProblemsSubacute; }
            set
            {
                _hasProblemsSubacute = value;
                NotifyPropertyChanged("HasProblemsSubacute");
            }
        }

        /// <summary>
        /// Core-tab rules read by AddProblemViewModel and RemoveProblem. Changing one does not
        /// rebuild ProblemsCore until LoadProblems runs, as SaveCoreSettings does.
        /// </summary>
        private bool _includeInCoreSubacute;
        private bool _includeInCoreChronic;
        private bool _includeInCoreEpisodic;
        private bool _includeInCoreSocialEnv;
        private bool _includeInCoreRoutineAdmin;
        private bool _includeInCorePersonalHx;
        private bool _includeInCoreInactive;
        private bool _includeInCoreEyeRelated;
        private bool _includeInCoreInpatient;
        private bool _showEyeRelatedTab;

        public bool IncludeInCoreSubacute
        {
            get { return _includeInCoreSubacute; }
            set
            {
                _includeInCoreSubacute = value;
                NotifyPropertyChanged("IncludeInCoreSubacute");
            }
        }

        public bool IncludeInCoreChronic
        {
            get { return _includeInCoreChronic; }
            set
            {
                _includeInCoreChronic = value;
                NotifyPropertyChanged("IncludeInCoreChronic");
            }
        }

        public bool IncludeInCoreEpisodic
        {
            get { return _includeInCoreEpisodic; }
            set { _includeInCoreEpisodic = value; NotifyPropertyChanged("IncludeInCoreEpisodic"); }
        }

        public bool IncludeInCoreSocialEnv
        {
            get { return _includeInCoreSocialEnv; }
            set { _includeInCoreSocialEnv = value; NotifyPropertyChanged("IncludeInCoreSocialEnv"); }
        }

        public bool IncludeInCoreRoutineAdmin
        {
            get { return _includeInCoreRoutineAdmin; }
            set { _includeInCoreRoutineAdmin = value; NotifyPropertyChanged("IncludeInCoreRoutineAdmin"); }
        }

        public bool IncludeInCorePersonalHx
        {
            get { return _includeInCorePersonalHx; }
            set { _includeInCorePersonalHx = value; NotifyPropertyChanged("IncludeInCorePersonalHx"); }
        }

        public bool IncludeInCoreInactive
        {
            get { return _includeInCoreInactive; }
            set { _includeInCoreInactive = value; NotifyPropertyChanged("IncludeInCoreInactive"); }
        }

        public bool IncludeInCoreEyeRelated
        {
            get { return _includeInCoreEyeRelated; }
            set { _includeInCoreEyeRelated = value; NotifyPropertyChanged("IncludeInCoreEyeRelated"); }
        }

        public bool IncludeInCoreInpatient
        {
            get { return _includeInCoreInpatient; }
            set { _includeInCoreInpatient = value; NotifyPropertyChanged("IncludeInCoreInpatient"); }
        }

        /// <summary>
        /// The setter persists the value immediately through SetIncludeEyeRelated, including during
        /// initialization and when the defaults are restored.
        /// </summary>
        public bool ShowEyeRelatedTab
        {
            get { return _showEyeRelatedTab; }
            set
            {
                _showEyeRelatedTab = value;
                ProblemRepos.SetIncludeEyeRelated(value ? "1" : "0");
                NotifyPropertyChanged("ShowEyeRelatedTab");
            }
        }

        /// <summary>
        /// Readiness and comprehension come from the first education row of this problem, and
        /// duration is the sum over all its rows. With no rows the strings become empty and
        /// duration 0. A null list leaves the view model untouched.
        /// </summary>
        private void AssignComprehensionDurationAndReadinessValues(ProblemViewModel pvm, List<EducationRecord> list)
        {
            if (list == null) return;
            var readinessString =
                list.Where(e => e.ProblemIEN == pvm.Problem.IEN).Select(e => e.ReadinessToLearn).FirstOrDefault();
            var comprehensionString =
                list.Where(e => e.ProblemIEN == pvm.Problem.IEN).Select(e => e.ComprehensionLevel).FirstOrDefault();
            var duration =
                (
                    list.GroupBy(e => e.ProblemIEN).Where(g => g.Key == pvm.Problem.IEN).Select(
                        g => g.Sum(i => i.PortionOfDuration == 0 ? 0 : i.PortionOfDuration))).FirstOrDefault();
            pvm.ReadinessString = readinessString ?? "";
            pvm.ComprehensionLevel = comprehensionString ?? "";
            pvm.EducationDuration = duration;
        }

        /// <summary>
        /// Rebuilds rec.Educations from the rows of the visit list whose IEN matches this problem,
        /// then removes treatments that belong to other visits.
        /// </summary>
        private void LoadVisitRelatedData(List<EducationRecord> educationRecords, ProblemRecord rec)
        {
            if (rec == null) { return; }
            rec.Educations.Clear();
            if (educationRecords != null)
            {
                foreach (var education in educationRecords)
                {
                    if (education.ProblemIEN == rec.IEN)
                    {
                        rec.Educations.Add(education);
                    }
                }
            }
            FilterOutNonPresentVisit_Treatments(rec);
        }

        /// <summary>
        /// Removes visit instructions from other visits. It is skipped while the encounter IEN is
        /// 0.
        /// </summary>
        private void FilterOutNonPresentVisit_VisitInstructions(ProblemRecord record)
        {
            if (Encounter.IEN == 0)
                return; // don't know visit ien to compare;
            var invalidOes = new List<VisitInstruction>();
            invalidOes.AddRange(record.VisitInstructions.Where(v => v.VisitIEN != Encounter.IEN));
            foreach (var ioe in invalidOes)
            {
                record.VisitInstructions.Remove(ioe);
            }
        }

        /// <summary>
        /// Collects the treatments from other visits first and removes them afterwards, so the list
        /// is not changed while it is being enumerated.
        /// </summary>
        private void FilterOutNonPresentVisit_Treatments(ProblemRecord record)
        {
            if (Encounter.IEN == 0)
                return; // don't know visit ien to compare;
            var invalidOes = new List<TreatmentRecord>();
            invalidOes.AddRange(record.Treatments.Where(t => t.VisitIEN != Encounter.IEN));
            foreach (var ioe in invalidOes)
            {
                record.Treatments.Remove(ioe);
            }
        }

        #endregion
    }
}
