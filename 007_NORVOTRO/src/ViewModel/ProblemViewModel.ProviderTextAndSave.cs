/*
 * Part of the problem view model that exposes bound properties and commands for one problem
 * record, reading and writing through the shared Problem object. It builds per-provider summaries
 * by picking the newest entry of each kind, composes the narrative text from the SNOMED
 * description, free provider text and laterality, and keeps injury, readiness and clinical-course
 * fields in sync with Problem. The commands open modal dialogs for replacing instructions or
 * notes, resolving injury causes and setting laterality. ShowDialog blocks, so the reload steps
 * after it run only once the dialog has closed. The CVG dialog can be undone by rolling
 * ChangeManager back to a saved action count.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using NORVOTRO.Base;
using NORVOTRO.Interface.View;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View;

#endregion

namespace NORVOTRO.ViewModel {
    public partial class ProblemViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider,
        IComparable<ProblemViewModel> {
        #region Public Properties

        /// <summary>
        /// Built once from LoginProviderInfo and cached. Later changes to LoginProviderInfo are not
        /// reflected until _providerInfo is cleared.
        /// </summary>
        public ProblemUnitInfo ProviderInfo {
            get {
                if (_providerInfo != null) {
                    return _providerInfo;
                }

                _providerInfo = new ProblemUnitInfo();

                _providerInfo.InUnitGoalNotes.Clear();
                var pilGoalNotes = new List<PlanningInstruction>(LoginProviderInfo.InUnitGoalNotes);
                // Comparing y to x sorts newest first, so FirstOrDefault picks the most recent
                // entry that passes the filter.
                pilGoalNotes.Sort((x, y) => DateTime.Compare(y.EnteredDate, x.EnteredDate));
                var goalNote = pilGoalNotes.FirstOrDefault(g => g.IsActive);
                if (goalNote != null) {
                    _providerInfo.InUnitGoalNotes.Add(goalNote);
                }

                _providerInfo.InUnitCarePlans.Clear();
                var planInstructions = new List<PlanningInstruction>(LoginProviderInfo.InUnitCarePlans);
                planInstructions.Sort((x, y) => DateTime.Compare(y.EnteredDate, x.EnteredDate));
                var piCarePlan = planInstructions.FirstOrDefault(c => c.IsActive);
                if (piCarePlan != null) {
                    _providerInfo.InUnitCarePlans.Add(piCarePlan);
                }

                _providerInfo.InUnitVisitInstructions.Clear();
                var visits = new List<VisitInstruction>(LoginProviderInfo.InUnitVisitInstructions);
                visits.Sort((x, y) => DateTime.Compare(y.EnteredDate, x.EnteredDate));
                // Unlike goal notes and care plans, the newest visit instruction is taken without
                // checking IsActive.
                var visit = visits.FirstOrDefault();
                if (visit != null) {
                    _providerInfo.InUnitVisitInstructions.Insert(0, visit);
                }

                return _providerInfo;
            }
        }

        /// <summary>
        /// The cache is reused only when it holds at least one entry, so an empty result is rebuilt
        /// on every read.
        /// </summary>
        public List<ProviderUnitInfo> ProviderInfos {
            get {
                if (_providerInfos != null && _providerInfos.Any()) {
                    return _providerInfos;
                }

                _providerInfos = new List<ProviderUnitInfo>();

                var planProvsDev = CarePlans.Select(p => new StringId(p.Author, p.IEN)).ToList();
                var goalNoteProvs = GoalNotes.Select(g => new StringId(g.Author, g.IEN)).ToList();
                var visitProv = VisitInstructions.Select(v => new StringId(v.ProviderName, v.IEN)).ToList();
                var serviceProv = Services.Select(s => new StringId(s.ProviderName, s.ProviderIEN)).ToList();
                // Order matters: grouping by name keeps the first StringId per provider, so InfoID
                // comes from a care plan if the provider has one, then goal notes, visits and
                // services. For services, SIEN is the provider's IEN, not a record IEN.
                var allProviders = new List<List<StringId>> {planProvsDev, goalNoteProvs, visitProv, serviceProv};

                //the distinct flavor of linq was throwing errors and would not work
                foreach (var provider in allProviders.SelectMany(s => s).GroupBy(s => s.Str).Select(grp => grp.FirstOrDefault())) {
                    // Each provider gets at most one item per collection: the newest visit
                    // instruction of any status, and the newest goal note, care plan and service
                    // with status "A".
                    var unitInfo = new ProviderUnitInfo {InfoID = provider.SIEN, Owner = provider.Str};

                    var visits = VisitInstructions.Where(vi => vi.ProviderName == provider.Str).ToList();
                    visits.Sort((x, y) => DateTime.Compare(y.EnteredDate, x.EnteredDate));
                    var visitsTemp = new List<VisitInstruction>();
                    var visit = visits.FirstOrDefault();
                    if (visit != null) visitsTemp.Add(visit);
                    unitInfo.InUnitVisitInstructions = new ObservableCollection<VisitInstruction>(visitsTemp);

                    var goalNotes = GoalNotes.Where(gn => gn.Author == provider.Str && gn.RecStatus == "A").ToList();
                    goalNotes.Sort((x, y) => DateTime.Compare(y.EnteredDate, x.EnteredDate));
                    var goalNotesTemp = new List<PlanningInstruction>();
                    var goalNote = goalNotes.FirstOrDefault();
                    if (goalNote != null) goalNotesTemp.Add(goalNote);
                    unitInfo.InUnitGoalNotes = new ObservableCollection<PlanningInstruction>(goalNotesTemp);

                    var carePlans = CarePlans.Where(cp => cp.Author == provider.Str && cp.RecStatus == "A").ToList();
                    carePlans.Sort((x, y) => DateTime.Compare(y.EnteredDate, x.EnteredDate));
                    var carePlansTemp = new List<PlanningInstruction>();
                    var carePlan = carePlans.FirstOrDefault();
                    if (carePlan != null) carePlansTemp.Add(carePlan);
                    unitInfo.InUnitCarePlans = new ObservableCollection<PlanningInstruction>(carePlansTemp);

                    var services = Services.Where(sv => sv.ProviderName == provider.Str && sv.Status == "A").ToList();
                    // Services are ordered by ConsultDate rather than EnteredDate.
                    services.Sort((x, y) => DateTime.Compare(y.ConsultDate, x.ConsultDate));
                    var servicesTemp = new List<Service>();
                    var service = services.FirstOrDefault();
                    if (service != null) servicesTemp.Add(service);
                    unitInfo.InUnitServices = new ObservableCollection<Service>(servicesTemp);

                    // Every ProviderUnitInfo is given the same SummaryAll reference, not a
                    // per-provider copy.
                    unitInfo.InUnitCarePlanningActivities = SummaryAll;

                    _providerInfos.Add(unitInfo);
                }

                return _providerInfos;
            }
        }

        /// <summary>
        /// Computed on every read. When free provider text exists the result is "description |
        /// text" and laterality is not added; otherwise laterality is appended only if the problem
        /// requires it.
        /// </summary>
        public string ProviderNarrative {
            get {
                var temp = SNOMEDDesc;
                if (!string.IsNullOrEmpty(Problem.ProviderText)) return temp + " | " + Problem.ProviderText;
                if (Problem.RequireLaterality) SetLateralityAttribute(Problem, ref temp);
                return temp;
            }
        }

        /// <summary>
        /// Only the first matching branch runs. Each branch tests its flag and the text together,
        /// so a flag whose word is already present falls through to the next branch. Example: "Knee
        /// pain" with LateralityLeft becomes "Knee pain, Left", while "Left knee pain" is left
        /// unchanged because the upper-cased text already contains LEFT.
        /// </summary>
        public void SetLateralityAttribute(ProblemRecord problem, ref string providerNarrative) {
            if (problem.LateralityLeft && !providerNarrative.ToUpper().Contains("LEFT")) providerNarrative += ", Left";
            else if (problem.LateralityRight && !providerNarrative.ToUpper().Contains("RIGHT"))
                providerNarrative += ", Right";
            else if (problem.LateralityBilateral && !providerNarrative.ToUpper().Contains("BILATERAL"))
                providerNarrative += ", Bilateral";
            else if (problem.LateralityUnspecified && (providerNarrative.ToUpper().Contains(", LEFT") ||
                                                       providerNarrative.ToUpper().Contains(", RIGHT") ||
                                                       providerNarrative.ToUpper().Contains(", BILATERAL")))
                providerNarrative = providerNarrative.Piece(",", 1);
        }

        public string ProviderText {
            get { return Problem.ProviderText; }
            set {
                // The comparison uses the raw value, but the stored text is the value with ^ @ ~ <
                // > / | removed.
                if (value == Problem.ProviderText) return;
                Problem.ProviderText = value.RemoveInvalidChars("^@~<>/|");
                // POVProviderText is mirrored from the stored value so both hold the same text.
                POVProviderText = Problem.ProviderText;

                // The 60-character budget is counted from the value as typed. Example: 45
                // characters gives "Chars left: 15".
                ProviderTextChLeft = string.Format("Chars left: {0}", 60 - value.Length);

                NotifyPropertyChanged("ProviderText");
                // ProviderNarrative is derived from ProviderText, so bindings to it must be
                // refreshed too.
                NotifyPropertyChanged("ProviderNarrative");
            }
        }

        public string ProviderTextChLeft {
            get { return _providerTextChLeft; }
            set {
                if (value == _providerTextChLeft) return;
                _providerTextChLeft = value;
                NotifyPropertyChanged("ProviderTextChLeft");
            }
        }

        public List<QualifierRecord> Qualifiers {
            get { return Problem.Qualifiers; }
        }

        public IList<ReadinessRecord> ReadinessRecords {
            get { return _readinessRecords; }
            set {
                _readinessRecords = value;
                NotifyPropertyChanged("ReadinessRecords");
            }
        }

        /// <summary>
        /// An empty value stores a blank ReadinessRecord rather than null, so the getter then
        /// returns that record's Term.
        /// </summary>
        public string ReadinessString {
            get { return Problem.ReadinessToLearn == null ? string.Empty : Problem.ReadinessToLearn.Term; }
            set {
                if (string.IsNullOrEmpty(value)) Problem.ReadinessToLearn = new ReadinessRecord();
                else {
                    // A non-empty value must be a key of _readinessDic; any other term throws
                    // KeyNotFoundException from the indexer.
                    var readinessRecord = new ReadinessRecord {
                        IEN = _readinessDic[value],
                        Term = value
                    };

                    Problem.ReadinessToLearn = readinessRecord;
                }

                NotifyPropertyChanged("ReadinessString");
            }
        }

        /// <summary>
        /// Enabled only while CanReplace is true. Any exception thrown inside, including a null
        /// selection for the chosen column, is caught and shown as a message.
        /// </summary>
        public ICommand ReplaceCVGCommand {
            get {
                return GetCommand("ReplaceCVGCommand",
                    _ => {
                        try {
                            // In add mode the problem is first saved so that it has an IEN. The
                            // IEN is copied only when StatusOk is true.
                            if (InAddMode) {
                                var op = ProblemRepos.AddProblem(Problem);
                                if (op.StatusOk != null)
                                    if ((bool)op.StatusOk)
                                        Problem.IEN = op.Code;
                            }

                            var viewModel = new CVGViewModel(this) {
                                Problem = Problem,
                                SelectedColumn = SelectedGridColumn
                            };
                            // The title includes OB notes only when ProblemRepos.IsBEHPovCvg is
                            // set.
                            if (ProblemRepos.IsBEHPovCvg)
                                viewModel.Title =
                                    "Replace OB Notes / Visit Instructions / Care Plan / Goal Notes / Care Planning Activities";
                            else
                                viewModel.Title =
                                    "Replace Visit Instructions / Care Plan / Goal Notes / Care Planning Activities";

                            var pi = new PlanningInstruction {
                                IEN = 0,
                                ProblemIEN = Problem.IEN,
                                PatientIEN = Patient.Handle,
                                ProviderIEN = Provider.Handle,
                                EnteredDate = Session.HostDateTime.Date,
                                EnteredByIEN = Provider.Handle,
                                Author = Provider.Name,
                                Event = Session.HostDateTime
                            };

                            // SelectedGridColumn picks which selected item is being replaced: GN
                            // goal note, CP care plan, VI visit instruction, OB note. Each
                            // original text has CRLF pairs turned into spaces and is trimmed
                            // before being given to the dialog.
                            if (SelectedGridColumn == "GN") {
                                viewModel.GN = SelectedGoalNote;
                                viewModel.OriginalGoalNoteText = SelectedGoalNote.Texts.Value.Replace("\r\n", " ").Trim();
                                viewModel.ReplacingPlanningInstruction = new PlanninInstructionDTO {
                                    PlanningInstruction = SelectedGoalNote
                                };
                                pi.IType = InstructionType.GoalNote;
                            }

                            if (SelectedGridColumn == "CP") {
                                viewModel.CP = SelectedCarePlan;
                                viewModel.OriginalCarePlanText = SelectedCarePlan.Texts.Value.Replace("\r\n", " ").Trim();
                                viewModel.ReplacingPlanningInstruction = new PlanninInstructionDTO {
                                    PlanningInstruction = SelectedCarePlan
                                };
                                pi.IType = InstructionType.CarePlan;
                            }

                            if (SelectedGridColumn == "VI") {
                                viewModel.VI = SelectedVisitInstruction;
                                viewModel.OriginalVisitText =
                                    SelectedVisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();
                                viewModel.ReplacingVisitInstruction = new VisitInstructionDTO {
                                    VisitInstruction = SelectedVisitInstruction
                                };
                            }

                            if (SelectedGridColumn == "OB") {
                                viewModel.OB = SelectedOBNote;
                                viewModel.OriginalOBNoteText = SelectedOBNote.Texts.Value.Replace("\r\n", " ").Trim();
                                viewModel.ReplacingVisitInstruction = new VisitInstructionDTO {
                                    VisitInstruction = SelectedOBNote
                                };
                            }

                            var dlg = new CVGView { Context = viewModel };

                            // Records how many rescindable actions existed before the dialog. A
                            // null result from the dialog rolls ChangeManager back to that count,
                            // undoing only what the dialog added.
                            var rollbackToCount = ChangeManager.RescindableActions.Count;
                            viewModel.CloseCallback = new Action<ProblemRecord>(pr => {
                                dlg.Close();
                                if (pr == null) ChangeManager.Rollback(rollbackToCount);
                            });
                            dlg.ShowDialog();
                            // Runs after the modal dialog closes. The problem is reloaded and the
                            // grids and problem data are refreshed, whether the replacement was
                            // kept or rolled back.
                            Problem = MVM.LoadProblem(Problem);
                            RePopulateCVGs();
                            UpdateProblemData();
                        }
                        catch (Exception x) {
                            ShowMessage(x.Message, "Replace CVG Error");
                        }
                    },
                    _ => CanReplace);
            }
        }

        /// <summary>
        /// Each injury setter creates an InjuryRecord on first write when none exists, so any
        /// single field can start the record.
        /// </summary>
        public string ResolvedInjuryAssociatedWith {
            get { return Problem.Injury == null ? string.Empty : Problem.Injury.AssociatedWith; }
            set {
                if (Problem.Injury != null) Problem.Injury.AssociatedWith = value;
                else Problem.Injury = new InjuryRecord {AssociatedWith = value};

                NotifyPropertyChanged("ResolvedInjuryAssociatedWith");
            }
        }

        /// <summary>
        /// Reads MinValue when there is no onset. Writes go through the short date string, so the
        /// time of day is dropped.
        /// </summary>
        public DateTime ResolvedInjuryDateTime {
            get { return ResolvedInjuryOnset == null ? DateTime.MinValue : ResolvedInjuryOnset.DateTime; }
            set {
                ResolvedInjuryOnset = IPDate.ToIPDate(value.ToShortDateString());
                NotifyPropertyChanged("ResolvedInjuryDateTime");
            }
        }

        public string ResolvedInjuryDescription {
            get { return Problem.Injury == null ? string.Empty : Problem.Injury.Cause; }
            set {
                if (Problem.Injury != null) Problem.Injury.Cause = value;
                else Problem.Injury = new InjuryRecord {Cause = value};

                NotifyPropertyChanged("ResolvedInjuryDescription");
            }
        }

        public string ResolvedInjuryID {
            get { return Problem.Injury == null ? string.Empty : Problem.Injury.Code; }
            set {
                if (Problem.Injury != null) Problem.Injury.Code = value;
                else Problem.Injury = new InjuryRecord {Code = value};

                NotifyPropertyChanged("ResolvedInjuryID");
            }
        }


        /// <summary>
        /// Without an injury record this reads as today's host date. An injury whose onset is
        /// DateTime.MinValue reads as null, which ResolvedInjuryDateTime turns into MinValue.
        /// </summary>
        public IPDate ResolvedInjuryOnset {
            get {
                if (Problem.Injury == null) return IPDate.ToIPDate(Session.HostDateTime.Date.ToShortDateString());

                if (Problem.Injury.Onset.DateTime == DateTime.MinValue)
                    return null;

                return Problem.Injury == null
                    ? IPDate.ToIPDate(Session.HostDateTime.Date.ToShortDateString())
                    : Problem.Injury.Onset;
            }
            // Onset and Date are kept in step on every write. The value must not be null, because
            // value.DateTime is read.
            set {
                if (Problem.Injury != null) {
                    Problem.Injury.Onset = value;
                    Problem.Injury.Date = value.DateTime;
                }
                else
                    Problem.Injury = new InjuryRecord {
                        Date = value.DateTime,
                        Onset = value
                    };

                NotifyPropertyChanged("ResolvedInjuryOnset");
            }
        }

        public string ResolvedInjuryPlace {
            get { return Problem.Injury == null ? string.Empty : Problem.Injury.Place; }
            set {
                if (Problem.Injury != null) Problem.Injury.Place = value;
                else Problem.Injury = new InjuryRecord {Place = value};

                NotifyPropertyChanged("ResolvedInjuryPlace");
            }
        }

        /// <summary>
        /// The command parameter is an optional injury reference string. Causes are pre-fetched
        /// only when a reference is given. The dialog callback just closes the dialog, and the
        /// command is always enabled.
        /// </summary>
        public ICommand ResolveInjuryCauseCommand {
            get {
                return GetCommand("ResolveInjuryCauseCommand",
                    c => {
                        try {
                            string injuryREF = c as string;
                            var dlg = new InjuryCauseDialogView();
                            var mContext = new InjuryCauseDialogViewModel(this, injuryREF) {
                                Title = "Injury Causes"
                            };

                            dlg.DataContext = mContext;
                            mContext.InjuryCauseDialogCallback = new Action<ItemRecord>(item => {
                                dlg.Close();
                            });
                            if (!string.IsNullOrEmpty(injuryREF)) mContext.RetrieveInjuryCauses();
                            dlg.ShowDialog();
                        }
                        catch (Exception x) {
                            ShowMessage(x.Message, "Injury Cause Resolution Error");
                        }
                    },
                    _ => true);
            }
        }

        /// <summary>
        /// Computed lazily on the first read: true when no rescindable actions exist at that
        /// moment. A later set overrides the cached value.
        /// </summary>
        public bool RollbackHasBeenCompleted {
            get {
                if (_rollbackHasBeenCompleted == null)
                    _rollbackHasBeenCompleted =
                        ChangeManager.RescindableActions.Count == 0;
                return (bool) _rollbackHasBeenCompleted;
            }
            set { _rollbackHasBeenCompleted = value; }
        }

        public ObservableCollection<RPCActionRecord> RpcActionsExecuted {
            get { return _rpcActionsExecuted; }
            set { _rpcActionsExecuted = value; }
        }

        /// <summary>
        /// Does nothing when no CloseCallback is set. ChosenProblem supplies a reason, and "DO NOT
        /// SAVE" sends null to the callback instead of the problem. The command is enabled only
        /// when AbNormFlag and HasSNOMEDConceptID are both true.
        /// </summary>
        public ICommand SaveCommand {
            get {
                return GetCommand("SaveCommand",
                    _ => {
                        if (CloseCallback != null) {
                            string reason;
                            ChosenProblem(Problem, out reason, true);
                            CloseCallback(reason == "DO NOT SAVE" ? null : Problem);
                        }
                    },
                    _ => AbNormFlag && HasSNOMEDConceptID);
            }
        }

        /// <summary>
        /// True when the abnormal indicator is hidden, or when it is shown and a finding is set; in
        /// effect !ShowAbNorm || HasFinding.
        /// </summary>
        bool AbNormFlag {
            get {
                return (ShowAbNorm && HasFinding) || !ShowAbNorm;
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. The result is true when there are no fracture
        /// healings, or when this is a POV with at least one healing selected.
        /// </summary>
        bool FractureFlag {
            get {
                return HasFractureHealings && IsPOV && FractureHealings.Any(fh => fh.IsSelected) || !HasFractureHealings;
            }
        }

        /// <summary>
        /// Pumps pending dispatcher work. A nested frame runs until the Background-priority
        /// callback clears Continue, and because Background is a low priority, higher-priority
        /// queued work such as input and rendering runs first.
        /// </summary>
        static void DoEvents() {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(
               DispatcherPriority.Background,
               new SendOrPostCallback(arg => {
                            var f = arg as DispatcherFrame;
                            if (f != null)
                                f.Continue = false;
                        }),
                        frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Opens a modal laterality dialog. Returns true only when the callback received a non-null
        /// laterality, which is then written to the problem. Closing the dialog any other way
        /// leaves the result false.
        /// </summary>
        public bool GetLaterality(ProblemRecord problem) {
            var lateralitySet = false;
            var vm = new LateralityViewModel { Title = "Set the Laterality for " + problem.SNOMEDDesc };
            var dlg = new View.LateralityView { Context = vm };
            vm.CloseCallback = laterality => {
                dlg.Close();
                if (laterality != null) {
                    problem.Laterality = laterality;
                    lateralitySet = true;
                }
            };
            dlg.ShowDialog();

            return lateralitySet;
        }

        public PlanningInstruction SelectedCarePlan {
            get { return _selectedCarePlan; }
            set {
                _selectedCarePlan = value;
                NotifyPropertyChanged("SelectedCarePlan");
            }
        }

        /// <summary>
        /// Recomputed on every read, overwriting any set value. Example: qualifiers of type "C"
        /// named Acute and Chronic give "__Clinical Course__\r\nAcute\r\nChronic". With no type "C"
        /// qualifiers it gives "No data" when ClinicalCourses is empty, else "None selected".
        /// </summary>
        public string SelectedClinicalCourses {
            get {
                // This early return leaves HasClinicalCourses unchanged; only the later path
                // updates it.
                if (Problem.Qualifiers == null || Problem.Qualifiers.Count <= 0) {
                    _selectedClinicalCourses = "None selected";
                    return _selectedClinicalCourses;
                }

                var temp = Qualifiers.FindAll(qr => qr.Type == "C");
                if (temp.Count > 0) {
                    _selectedClinicalCourses = "__Clinical Course__";
                    foreach (var qr in temp) _selectedClinicalCourses += "\r\n" + qr.Term;
                }
                else _selectedClinicalCourses = ClinicalCourses.Count == 0 ? "No data" : "None selected";

                HasClinicalCourses = temp.Count > 0;

                return _selectedClinicalCourses;
            }
            set {
                _selectedClinicalCourses = value;
                NotifyPropertyChanged("SelectedClinicalCourses");
            }
        }

        public CommentRecord SelectedComment {
            get { return _selectedComment; }
            set {
                _selectedComment = value;
                NotifyPropertyChanged("SelectedComment");
            }
        }

        public List<CommentRecord> SelectedComments {
            get { return _selectedComments; }
            set {
                // A null value keeps the current list, but the change notification is still
                // raised.
                if (_selectedComments == value) return;
                if (value != null) _selectedComments = value;

                NotifyPropertyChanged("SelectedComments");
            }
        }

        /// <summary>
        /// Returns Problem's own collection, so edits through it change the problem directly.
        /// </summary>
        public ObservableCollection<EducationRecord> SelectedEdSubtopics {
            get { return Problem.Educations; }
        }

        #endregion Public Properties
    }
}
