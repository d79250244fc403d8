/*
 * Backs a dialog that edits four free-text entries on a problem (VI, OB, GN and CP), plus the
 * problem's treatment and education selections. The constructor registers the e-signature group
 * and types, builds the readiness lookup and records each entry's trimmed starting text. Each save
 * method trims its entry, sends it through Repository.ProblemRepos, registers an RPCActionSnapShot
 * with PVM.ChangeManager so the change can be rolled back, updates the matching PVM list and
 * reloads Problem. SaveCommand runs the four saves in a fixed order and then queues e-signature
 * entries. It asks for review only when some text differs from the constructor's snapshot.
 * Problem, PVM and the four entry objects are shared by all of these paths.
 */
namespace NORVOTRO.ViewModel
{
    using NORVOTRO.Base;
    using NORVOTRO.Interface.ViewModel;
    using NORVOTRO.Model;
    using Repository = NORVOTRO.Model.Repository;
    using NORVOTRO.Templates;
    using NORVOTRO.Util;
    using NORVOTRO.View;
    using BEHESigService;
    using SELNONEX;
    using CSS_Encounter;
    using CSS_Patient;
    using CSS_Site;
    using CSS_User;
    using FENLEVEL.VC.Common;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows;

    /// <summary>
    /// CVG View Model
    /// </summary>
    public class CVGViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Each read calls VCInit.VCPatient() again; nothing is cached, so the save methods take
        /// the patient handle at the moment they run.
        /// </summary>
        private ICSS_Patient Patient
        {
            get { return VCInit.VCPatient(); }
        }

        /// <summary>
        /// Each read builds a new NewEncounter, so Encounter.IEN and Encounter.LocationName in the
        /// save methods come from two separate instances.
        /// </summary>
        private NewEncounter Encounter
        {
            get { return new NewEncounter();}
        }

        private ICSS_User Provider
        {
            get { return VCInit.VCUser(); }
        }

        private ICSS_Session Session
        {
            get { return VCInit.VCSession(); }
        }

        private ICSS_Site Site
        {
            get { return VCInit.VCSite(); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pvm">Problem view model</param>
        public CVGViewModel(ProblemViewModel pvm)
        {
            // PVM is assigned before the try block, so it is set even when the registration or
            // snapshot steps below throw.
            PVM = pvm;
            try
            {
                // The four type numbers registered here are the ones SaveCommand later uses as
                // keys: 835 for VI, 836 for GN, 837 for CP and 838 for OB.
                ESig.RegisterGroup("CVG ");
                ESig.RegisterType(835, "CVG ");
                ESig.RegisterType(836, "CVG ");
                ESig.RegisterType(837, "CVG ");
                ESig.RegisterType(838, "CVG ");
                // Maps each readiness Term to its IEN. Dictionary.Add throws on a duplicate Term,
                // and the catch below then swallows it. In that case the text snapshots that
                // follow never run.
                foreach (var d in Repository.ProblemRepos.ReadinessRecords)
                {
                    _readinessDic.Add(d.Term, d.IEN);
                }
                // Adds a blank term mapped to 0, so ReadinessStrings offers an empty choice. If
                // the repository already returned an empty Term, this Add throws instead.
                _readinessDic.Add("", 0);
                // The chained assignment gives two copies of one trimmed text. Original*Text can
                // be overwritten later by the save methods and feeds rollback messages. The
                // readonly _saved* copy stays fixed and is what SaveCommand compares against. The
                // constructor reads whatever VI, CP, GN and OB hold at this point, which are the
                // objects created by the field initializers.
                OriginalVisitText = _savedVI = VI.Texts.Value.Trim();
                OriginalCarePlanText = _savedCP = CP.Texts.Value.Trim();
                OriginalGoalNoteText = _savedGN = GN.Texts.Value.Trim();
                OriginalOBNoteText = _savedOB = OB.Texts.Value.Trim();
            }
            catch (Exception f)
            {
                // Any exception is reported with its stack trace and then swallowed, so the object
                // is still built. If the failure comes before the snapshot lines, the _saved*
                // fields stay null. Any trimmed text then compares as different in SaveCommand, so
                // review always runs.
                ShowMessage(f.Message + "\r\n\r\n" + f.StackTrace, "CVGViewModel Constructor error");
            }
        }

        /// <summary>
        /// OldIEN, NewIEN, NewPlanningInstruction and OldPlanningInstruction are written only by
        /// the signed-replace branches of SaveGN and SaveCP. They therefore hold values from
        /// whichever of those two ran last.
        /// </summary>
        public long OldIEN
        {
            get;
            set;
        }

        public long NewIEN
        {
            get;
            set;
        }
        public PlanningInstruction NewPlanningInstruction
        {
            get;
            set;
        }

        public PlanningInstruction OldPlanningInstruction
        {
            get;
            set;
        }

        /// <summary>
        ///     Readiness Strings
        /// </summary>
        public List<string> ReadinessStrings
        {
            // Filled lazily from the dictionary keys on the first read that finds the list empty.
            // After a normal construction the blank key guarantees at least one entry, so the list
            // is built once and never refreshed.
            get
            {
                if (_readinessStrings.Count == 0)
                {
                    _readinessStrings = _readinessDic.Keys.ToList();
                }
                return _readinessStrings;
            }
        }

        /// <summary>
        ///     Problem View Model
        /// </summary>
        public ProblemViewModel PVM
        {
            // Set by the constructor. The save methods, commands, EducationProvided and
            // HasEducations all read through it.
            get; set;
        }

        /// <summary>
        /// Replacing planning instruction
        /// </summary>
        public PlanninInstructionDTO ReplacingPlanningInstruction
        {
            get; set;
        }

        /// <summary>
        /// Replacing visit instruction
        /// </summary>
        public VisitInstructionDTO ReplacingVisitInstruction
        {
            get; set;
        }

        /// <summary>
        /// ESig Service
        /// </summary>
        private readonly ESigService ESig = (ESigService)VCInit.VCSession().FindServiceByProgID("BEHESigService.ESigService");

        /// <summary>
        /// Original Goal Note Text
        /// </summary>
        public string OriginalGoalNoteText
        {
            // The four Original*Text values start as the constructor snapshot. A save method
            // replaces one with the text being saved when the matching PVM list is empty. The
            // rollback messages and previous-text arguments of the Update and Replace snapshots
            // read them.
            get;
            set;
        }

        /// <summary>
        /// Original Care Plan Text
        /// </summary>
        public string OriginalCarePlanText
        {
            get;
            set;
        }

        /// <summary>
        /// Original Visit Instruction Text
        /// </summary>
        public string OriginalVisitText
        {
            get;
            set;

        }

        /// <summary>
        /// Original OB Notes Text
        /// </summary>
        public string OriginalOBNoteText
        {
            get;
            set;

        }

        /// <summary>
        /// Written only by the constructor. SaveCommand compares the current trimmed texts against
        /// these to decide whether the e-signature review is shown.
        /// </summary>
        private readonly string _savedVI;
        private readonly string _savedOB;
        private readonly string _savedCP;
        private readonly string _savedGN;
        /// <summary>
        /// Close callback
        /// </summary>
        public Action<ProblemRecord> CloseCallback
        {
            // CloseCommand invokes this with null and SaveCommand with the reloaded Problem. When
            // it is null, SaveCommand does nothing at all, including saving.
            get;
            set;
        }

        /// <summary>
        /// Problem
        /// </summary>
        public ProblemRecord Problem
        {
            // Must be set before SelectedTreatments, ReadinessString, ComprehensionLevel,
            // EducationDuration or EdSubtopics are read, because their accessors dereference it
            // directly. Each save replaces it with the result of PVM.MVM.LoadProblem.
            get;
            set;
        }

        /// <summary>
        /// Selected column
        /// </summary>
        public string SelectedColumn
        {
            get;
            set; 
        }

        public bool IsBEHPovCvg
        {
            get
            {
                // Passes the repository flag through on every read, with no local copy.
                return Repository.ProblemRepos.IsBEHPovCvg;
            }

        }

        /// <summary>
        /// VisitInstruction
        /// </summary>
        private VisitInstruction _vi = new VisitInstruction();
        /// <summary>
        /// The setter raises the notification only when the whole object is replaced. Code that
        /// edits VI.Texts in place, such as the template callback, raises "VI" itself.
        /// </summary>
        public VisitInstruction VI
        {
            get { return _vi; }
            set
            {
                _vi = value;
                NotifyPropertyChanged("VI");
            }
        }


        /// <summary>
        /// OB Note
        /// </summary>
        private VisitInstruction _ob = new VisitInstruction();
        /// <summary>
        /// Same pattern as VI, holding the OB entry, which is saved through AddOBNote.
        /// </summary>
        public VisitInstruction OB
        {
            get { return _ob; }
            set
            {
                _ob = value;
                NotifyPropertyChanged("OB");
            }
        }

        /// <summary>
        /// Planning Instruction - Care Plan
        /// </summary>
        private PlanningInstruction _cp = new PlanningInstruction();
        /// <summary>
        /// Same pattern as VI; saved by SaveCP with IType set to InstructionType.CarePlan.
        /// </summary>
        public PlanningInstruction CP
        {
            get { return _cp; }
            set
            {
                _cp = value;
                NotifyPropertyChanged("CP");
            }
        }

        /// <summary>
        /// Planning Instruction - Goal Note
        /// </summary>
        private PlanningInstruction _gn = new PlanningInstruction();
        /// <summary>
        /// Same pattern as CP; saved by SaveGN through the same AddCarePlan call with IType set to
        /// InstructionType.GoalNote.
        /// </summary>
        public PlanningInstruction GN
        {
            get { return _gn; }
            set
            {
                _gn = value;
                NotifyPropertyChanged("GN");
            }
        }

        /// <summary>
        /// Treatment
        /// </summary>
        private TreatmentRecord _tr = new TreatmentRecord();
        /// <summary>
        /// Holds a single TreatmentRecord and raises "TR" on replacement.
        /// </summary>
        public TreatmentRecord TR
        {
            get { return _tr; }
            set
            {
                _tr = value;
                NotifyPropertyChanged("TR");
            }
        }

        /// <summary>
        /// List of Selected Treatments
        /// </summary>
        public List<TreatmentRecord> SelectedTreatments
        {
            // Has no backing field and reads and writes Problem.Treatments. Whenever Problem is
            // replaced after a save, this property reflects the reloaded problem's list.
            get { return Problem.Treatments; }
            set 
            { 
                Problem.Treatments = value;
                NotifyPropertyChanged("SelectedTreatments");
            }
        }


        /// <summary>
        /// Treatment Detail
        /// </summary>
        private WordProcessingField _treatmentDetail;
        /// <summary>
        /// The getter rebuilds the field from SelectedTreatments on every read, so a value stored
        /// by the setter only lasts until the next read. The setter is useful mainly for its change
        /// notification, which makes bindings read again and rebuild.
        /// </summary>
        public WordProcessingField TreatmentDetail
        {
            get 
            {
                _treatmentDetail = GetTreatmentDetail();
                return _treatmentDetail; 
            }
            set
            {
                _treatmentDetail = value;
                NotifyPropertyChanged("TreatmentDetail");
            }
        }

        /// <summary>
        /// Education Detail
        /// </summary>
        private WordProcessingField _educationDetail;
        /// <summary>
        /// Works like TreatmentDetail, rebuilding from the education fields of Problem and
        /// SelectedEdSubtopics on every read.
        /// </summary>
        public WordProcessingField EducationDetail
        {
            get 
            {
                _educationDetail = GetEducationDetail();
                return _educationDetail; 
            }
            set
            {
                _educationDetail = value;
                NotifyPropertyChanged("EducationDetail");
            }
        }

        /// <summary>
        /// Dictionary to hold readiness ien and strings
        /// </summary>
        readonly Dictionary<string, int> _readinessDic = new Dictionary<string, int>();

        /// <summary>
        /// Readiness string
        /// </summary>
        private List<string> _readinessStrings = new List<string>();


        /// <summary>
        /// Get Treatment Detail
        /// </summary>
        /// <returns></returns>
        private WordProcessingField GetTreatmentDetail()
        {
            var detail = new WordProcessingField();
            // Takes one row per distinct SNOMEDDesc. For example, three treatments described "A",
            // "B" and "A" give the two rows "A" and "B".
            var treatments = SelectedTreatments.Select(s => s.SNOMEDDesc).Distinct().ToList();
            foreach (var treatment in treatments)
            {
                detail.AddRow(treatment);
            }
            return detail;
        }

        public List<string> EducationProvided
        {
            get
            {
                // Returns a new list copied from PVM.EducationSummary on every read, so changes to
                // the returned list do not reach PVM.
                var result = PVM.EducationSummary.ToList();
                return result;
            }
        }

        /// <summary>
        /// Get Education Detail
        /// </summary>
        /// <returns></returns>
        private WordProcessingField GetEducationDetail()
        {
            var detail = new WordProcessingField();
            // A null or empty level adds no row; "Basic" would give "Comprehension Level: Basic".
            if (!string.IsNullOrEmpty(ComprehensionLevel) && ComprehensionLevel.Length > 0)
            {
                detail.AddRow("Comprehension Level: " + ComprehensionLevel);
            }
            // Zero or negative durations are omitted; 15 gives the row "Length: 15 mins".
            if (EducationDuration > 0)
            {
                detail.AddRow("Length: " +EducationDuration + " mins");
            }
            // Only a null term is skipped. An empty term still produces "Readiness to Learn: "
            // with nothing after it.
            if (ReadinessString != null)
            {
                detail.AddRow("Readiness to Learn: " + ReadinessString);
            }
            // The blank row is always added, even when no header row was written, so the topics
            // always follow an empty line.
            detail.AddRow("");

            // Each selected subtopic contributes its Topic as one row, in list order.
            if (SelectedEdSubtopics.Count > 0)
            {
                foreach (var edu in SelectedEdSubtopics)
                {
                    detail.AddRow(edu.Topic);
                }
            }
            return detail;
        }

        /// <summary>
        /// Save Visit Instruction
        /// </summary>
        public void SaveVI()
        {
            // The trimmed text is written back into VI, so the bound text loses surrounding
            // whitespace. Empty text returns before any repository call, snapshot or refresh.
            VI.Texts.Value = VI.Texts.Value.Trim();
            if (VI.Texts.Value.Length == 0) return;

            // Called before the repository call, so it runs even if the add then fails.
            MainViewModel.AppendToUpdateDictionary(PVM.Problem.IEN);
            // Stamps the entry with visit, problem, provider, session time, visit date, facility,
            // location and patient before the repository call.
            VI.VisitIEN = Encounter.IEN;
            VI.ProblemIEN = Problem.IEN;
            VI.ProviderIEN = Provider.Handle;
            VI.EnteredDate = Session.HostDateTime;
            VI.VisitDate = Problem.Visit.ResolvedVisitDate;
            VI.Facility = Site.FacilityID;
            VI.Location = Encounter.LocationName;
            VI.ProviderName = Provider.Name;
            VI.PatientIEN = Patient.Handle;
            VI.IsSelected = true;

            // The same repository call handles both a new entry (IEN 0) and an existing one. The
            // IEN check below only decides whether the snapshot records an Add or an Update.
            var result = Repository.ProblemRepos.AddVisitInstruction(VI);

            // On failure the method returns here, skipping both the snapshot and the reload at the
            // end.
            if (result == null || (result.StatusOk != true))
            {
                ShowMessage(result.Message + " Code: " + result.Code, "AddVisitInstruction error");
                return;
            }
            // IEN 0 means the entry was not stored before. On success result.Code becomes its IEN.
            if (VI.IEN == 0)
            {
                try
                {
                    VI.IEN = result.Code;
                    VisitInstruction vi = VI.Clone();
                    vi.IEN = VI.IEN;
                    // Only the snapshot's clone has line breaks flattened: "a\r\nb" becomes "a b".
                    // VI keeps its line breaks, and the rollback message below is built from VI's
                    // unflattened text.
                    vi.Texts.Value = VI.Texts.Value.Replace("\r\n", " ");
                    // For an Add snapshot the previous text is "" and the last argument is the new
                    // IEN.
                    var actionSnapShot = new RPCActionSnapShot(PVM, null, vi, RPCAction.Add, "Created a visit instruction.",
                        "Rolling back will delete the following Instruction--> " + VI.Texts.Value, IPLType.VisitInstruction,
                        IPLType.InstructionText, InstructionType.VisitIns, "", VI.IEN) { IsSelected = true };

                    PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                    // VI itself, not the clone, is inserted at the head of PVM.VisitInstructions.
                    // The text test always passes here, because empty text returned earlier.
                    if (!(string.IsNullOrEmpty(VI.Texts.Value)) &&PVM.VisitInstructions != null)
                    {
                        PVM.VisitInstructions.Insert(0, VI);
                    }
                }
                catch (Exception e)
                {
                    ShowMessage(e.Message + "\r\n\r\n" + e.StackTrace, "SaveVI Create error");
                }
            }
            else
            {
                try
                {
                    // When PVM shows no visit instructions, the baseline becomes the text being
                    // saved. The rollback message then quotes the current text instead of the
                    // constructor snapshot.
                    if ((PVM.VisitInstructions != null ) && (PVM.VisitInstructions.Count == 0))
                    {
                        OriginalVisitText = VI.Texts.Value;
                    }
                    VisitInstruction vi = VI.Clone();
                    vi.Texts.Value = VI.Texts.Value;
                    // Flattens the baseline for both the message and the previous-text argument,
                    // and shows "<empty string>" when it is empty. The record IEN travels in
                    // NewIEN, with 0 as the last argument.
                    var actionSnapShot = new RPCActionSnapShot(PVM, null, vi, RPCAction.Update, "Changed a Visit instruction.",
                        "Rolling back will restore the instruction--> " + (OriginalVisitText.Replace("\r\n"," ") == "" ? "<empty string>" : OriginalVisitText.Replace("\r\n"," ")), IPLType.VisitInstruction,
                        IPLType.InstructionText, InstructionType.VisitIns, OriginalVisitText.Replace("\r\n"," "), 0) { NewIEN = VI.IEN, IsSelected = true };
                    PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                    if (PVM.VisitInstructions != null)
                    {
                        if (PVM.VisitInstructions.Count > 0)
                        {
                            // Only the first list entry is compared by IEN. A match updates its
                            // text in place; otherwise the clone is appended to the end, unlike
                            // the create path, which inserts at the head.
                            if (PVM.VisitInstructions.FirstOrDefault().IEN == VI.IEN)
                            {
                                PVM.VisitInstructions.FirstOrDefault().Texts.Value = vi.Texts.Value;
                            }
                            else if (!String.IsNullOrEmpty(VI.Texts.Value))
                            {
                                PVM.VisitInstructions.Add(vi);
                            }
                        }
                        else if (!(String.IsNullOrEmpty(VI.Texts.Value)))
                        {
                            PVM.VisitInstructions.Add(vi);
                        }
                    }
                }
                catch (Exception e)
                {
                    ShowMessage(e.Message + "\r\n\r\n" + e.StackTrace, "SaveVI Update error");
                }
            }
            // Runs after either branch, including when a catch above has already reported an
            // error. Reassigning Problem means SelectedTreatments and the education properties
            // read the reloaded problem from here on.
            try
            {
                Problem= PVM.MVM.LoadProblem(Problem);
                PVM.RePopulateCVGs();
                PVM.MVM.RefreshProblems();
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message + "\r\n\r\n" + ex.StackTrace, "SaveVI refresh signed status error");
            }
        }

        /// <summary>
        /// Save OB
        /// </summary>
        public void SaveOB()
        {
            // Same trim-and-return rule as SaveVI. Empty OB text makes no repository call and no
            // refresh.
            OB.Texts.Value = OB.Texts.Value.Trim();
            if (OB.Texts.Value.Length == 0) return;
            MainViewModel.AppendToUpdateDictionary(PVM.Problem.IEN);
            OB.VisitIEN = Encounter.IEN;
            OB.ProblemIEN = Problem.IEN;
            OB.ProviderIEN = Provider.Handle;
            OB.EnteredDate = Session.HostDateTime;
            OB.VisitDate = Problem.Visit.ResolvedVisitDate;
            OB.Facility = Site.FacilityID;
            OB.Location = Encounter.LocationName;
            OB.ProviderName = Provider.Name;
            OB.PatientIEN = Patient.Handle;
            OB.IsSelected = true;

            // Uses AddOBNote for both new and existing notes; a failed result stops before the
            // snapshot and the reload.
            var result = Repository.ProblemRepos.AddOBNote(OB);

            if (result == null || (result.StatusOk != true))
            {
                ShowMessage(result.Message + " Code: " + result.Code, "AddOBNote error");
                return;
            }
            // Mirrors SaveVI's create path: result.Code becomes the IEN, the snapshot gets a
            // flattened clone, and OB itself is inserted at the head of PVM.OBNotes.
            if (OB.IEN == 0)
            {
                try
                {
                    OB.IEN = result.Code;
                    VisitInstruction ob = OB.Clone();
                    ob.IEN = OB.IEN;
                    ob.Texts.Value = OB.Texts.Value.Replace("\r\n", " ");
                    var actionSnapShot = new RPCActionSnapShot(PVM, null, ob, RPCAction.Add, "Created a OB Note.",
                        "Rolling back will delete the following OB Note--> " + OB.Texts.Value, IPLType.OBNote,
                        IPLType.InstructionText, InstructionType.OBNote, "", OB.IEN) { IsSelected = true };

                    PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                    if (!(string.IsNullOrEmpty(OB.Texts.Value)) && PVM.OBNotes != null)
                    {
                        PVM.OBNotes.Insert(0, OB);
                    }
                }
                catch (Exception e)
                {
                    ShowMessage(e.Message + "\r\n\r\n" + e.StackTrace, "SaveOB Create error");
                }
            }
            else
            {
                try
                {
                    // An empty PVM.OBNotes makes the text being saved the rollback baseline.
                    if ((PVM.OBNotes != null) && (PVM.OBNotes.Count == 0))
                    {
                        OriginalOBNoteText = OB.Texts.Value;
                    }
                    VisitInstruction ob = OB.Clone();
                    ob.Texts.Value = OB.Texts.Value;
                    var actionSnapShot = new RPCActionSnapShot(PVM, null, ob, RPCAction.Update, "Changed a OB Note.",
                        "Rolling back will restore the OB Note--> " + (OriginalOBNoteText.Replace("\r\n", " ") == "" ? "<empty string>" : OriginalOBNoteText.Replace("\r\n", " ")), IPLType.OBNote,
                        IPLType.InstructionText, InstructionType.OBNote, OriginalOBNoteText.Replace("\r\n", " "), 0) { NewIEN = OB.IEN, IsSelected = true };
                    PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                    if (PVM.OBNotes != null)
                    {
                        if (PVM.OBNotes.Count > 0)
                        {
                            // As in SaveVI, only the first note is matched by IEN. Otherwise the
                            // clone is appended to PVM.OBNotes.
                            if (PVM.OBNotes.FirstOrDefault().IEN == OB.IEN)
                            {
                                PVM.OBNotes.FirstOrDefault().Texts.Value = ob.Texts.Value;
                            }
                            else if (!String.IsNullOrEmpty(OB.Texts.Value))
                            {
                                PVM.OBNotes.Add(ob);
                            }
                        }
                        else if (!(String.IsNullOrEmpty(OB.Texts.Value)))
                        {
                            PVM.OBNotes.Add(ob);
                        }

                    }
                }
                catch (Exception e)
                {
                    ShowMessage(e.Message + "\r\n\r\n" + e.StackTrace, "SaveOB Update error");
                }
            }
            // Reload and list rebuild run after both branches, with their own error message.
            try
            {
                Problem = PVM.MVM.LoadProblem(Problem);
                PVM.RePopulateCVGs();
                PVM.MVM.RefreshProblems();
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message + "\r\n\r\n" + ex.StackTrace, "SaveOB refresh signed status error");
            }
        }

        /// <summary>
        /// Save Goal Note
        /// </summary>
        public void SaveGN()
        {
            // Empty goal-note text returns before any repository call and before the reload at the
            // end.
            GN.Texts.Value = GN.Texts.Value.Trim();
            if (GN.Texts.Value.Length == 0)
            {
                return;
            }
            // Goal notes carry no visit, facility or location. Instead they get Event,
            // EnteredByIEN, Author and IType, and IType is what separates them from care plans
            // sent through the same AddCarePlan call.
            MainViewModel.AppendToUpdateDictionary(PVM.Problem.IEN);
            GN.ProblemIEN = Problem.IEN;
            GN.ProviderIEN = Provider.Handle;
            GN.PatientIEN = Patient.Handle;
            GN.EnteredDate = Session.HostDateTime;
            GN.Event = Session.HostDateTime;
            GN.EnteredByIEN = Provider.Handle;
            GN.Author = Provider.Name;
            GN.IType = InstructionType.GoalNote;
            OperationResult result;
            PlanningInstruction gn = new PlanningInstruction();
            // Unlike SaveVI, the baseline reset happens before branching, so it applies to the
            // create path as well.
            if ( PVM != null && PVM.GoalNotes != null && PVM.GoalNotes.Count == 0 )
            {
                OriginalGoalNoteText = GN.Texts.Value;
            }
            // A null or false StatusOk skips the snapshot without any message, and the reload at
            // the end still runs.
            if (GN.IEN == 0)
            {
                result = Repository.ProblemRepos.AddCarePlan(GN);
                if (result.StatusOk != null)
                    if (result.StatusOk.Value)
                    {
                        GN.IEN = result.Code;
                        gn.IEN = result.Code;
                        PlanningInstruction pi = GN.Clone();
                        pi.IEN = result.Code;
                        // The snapshot gets a clone with line breaks flattened. GN itself is
                        // inserted at the head of PVM.GoalNotes.
                        pi.Texts.Value = GN.Texts.Value.Replace("\r\n", " ");
                        var actionSnapShot = new RPCActionSnapShot(PVM, null, pi, RPCAction.Add, "Created a goal note.",
                            "Rolling back will delete the following goal note --> " + GN.Texts.Value, IPLType.PlanningInstruction,
                            IPLType.InstructionText, InstructionType.GoalNote, "", result.Code) { IsSelected = true };
                        PVM.ChangeManager.RegisterRPCAction(actionSnapShot);


                        if (!(string.IsNullOrEmpty(GN.Texts.Value)) && PVM.GoalNotes != null)
                        {
                            PVM.GoalNotes.Insert(0, GN);

                        }
                    }
            }
            else
            {
                // An unsigned existing note is rewritten through the same AddCarePlan call and
                // recorded as an Update snapshot.
                if (!GN.IsSigned)
                {
                    result = Repository.ProblemRepos.AddCarePlan(GN);
                    if (result.StatusOk != null)
                    {
                        if (result.StatusOk.Value)
                        {
                            PlanningInstruction pi = GN.Clone();
                            pi.Texts.Value = GN.Texts.Value;
                            var actionSnapShot = new RPCActionSnapShot(PVM, null, pi, RPCAction.Update, "Changed a goal note.",
                                "Rolling back will restore the goal note --> " + (OriginalGoalNoteText.Replace("\r\n", " ") == "" ? "<empty string>" : OriginalGoalNoteText.Replace("\r\n", " ")), IPLType.PlanningInstruction,
                                IPLType.InstructionText, InstructionType.GoalNote, OriginalGoalNoteText.Replace("\r\n", " "), 0) { NewIEN = GN.IEN, IsSelected = true };
                            PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                            if (PVM.GoalNotes != null)
                            {
                                if (PVM.GoalNotes.Count > 0)
                                {
                                    // Only the first goal note is matched by IEN. Otherwise the
                                    // clone is appended.
                                    if (PVM.GoalNotes.FirstOrDefault().IEN == GN.IEN)
                                    {
                                        PVM.GoalNotes.FirstOrDefault().Texts.Value = pi.Texts.Value;
                                    }
                                    else if (!String.IsNullOrEmpty(GN.Texts.Value))
                                    {
                                        PVM.GoalNotes.Add(pi);
                                    }
                                }
                                else if (!(String.IsNullOrEmpty(GN.Texts.Value)))
                                {
                                    PVM.GoalNotes.Add(pi);
                                }
                            }
                        }

                    }
                }
                else
                {
                    // A signed note is not rewritten. A new instruction with IEN 0 is built from
                    // the current text and passed to ReplaceCarePlan together with the old IEN.
                    // EnteredDate here is the date part of the host time, while Event keeps the
                    // full time.
                    if (GN.IsSigned)
                    {
                        NewPlanningInstruction = new PlanningInstruction
                        {
                            IEN = 0,
                            ProblemIEN = PVM.Problem.IEN,
                            PatientIEN = Patient.Handle,
                            ProviderIEN = Provider.Handle,
                            EnteredDate = Session.HostDateTime.Date,
                            EnteredByIEN = Provider.Handle,
                            Author = Provider.Name,
                            IType = InstructionType.GoalNote,
                            Event = Session.HostDateTime,
                            Texts = { Value = GN.Texts.Value }
                        };
                        // The old IEN and a clone carrying the baseline text are captured before
                        // the replace call, so the Replace snapshot can restore them.
                        OldIEN = GN.IEN;
                        OldPlanningInstruction = GN.Clone();
                        OldPlanningInstruction.Texts.Value = OriginalGoalNoteText;
                        
                        result = Repository.ProblemRepos.ReplaceCarePlan(NewPlanningInstruction, GN.IEN);
                        if (result.StatusOk != null)
                        {
                            if (result.StatusOk.Value)
                            {
                                // result.Code is the IEN of the replacement. GN.IEN is repointed
                                // to it, so SaveCommand's e-signature keys use the new IEN.
                                NewPlanningInstruction.IEN = result.Code;
                                NewIEN = result.Code;
                                gn = NewPlanningInstruction;
                                GN.IEN = result.Code;
                                gn.IEN = result.Code;
                                PlanningInstruction pi = NewPlanningInstruction;
                                pi.IEN = result.Code;
                                // pi, gn and NewPlanningInstruction are the same object.
                                // Flattening pi's text therefore also flattens the text passed as
                                // the snapshot's argument, while GN keeps its line breaks.
                                pi.Texts.Value = NewPlanningInstruction.Texts.Value.Replace("\r\n", " ");
                                var actionSnapShot = new RPCActionSnapShot(PVM, null, pi, RPCAction.Replace, "Replaced a care planning instruction.",
                                        "Rolling back will recover the previous goal note--> " + OriginalGoalNoteText, IPLType.PlanningInstruction,
                                        IPLType.InstructionText, InstructionType.GoalNote, NewPlanningInstruction.Texts.Value, result.Code) { OldIEN = OldIEN, NewIEN = NewIEN, OldPlanningInstruction = OldPlanningInstruction, IsSelected = true };
                                // After construction, the snapshot's old instruction is given the
                                // unflattened baseline text plus the current patient, provider and
                                // session values. This branch does not touch PVM.GoalNotes; the
                                // list is left to the calls at the end.
                                actionSnapShot.OldPlanningInstruction.Texts.Value = OriginalGoalNoteText;
                                actionSnapShot.OldPlanningInstruction.ProblemIEN = PVM.Problem.IEN;
                                actionSnapShot.OldPlanningInstruction.PatientIEN = Patient.Handle;
                                actionSnapShot.OldPlanningInstruction.ProviderIEN = Provider.Handle;
                                actionSnapShot.OldPlanningInstruction.EnteredDate = Session.HostDateTime.Date;
                                actionSnapShot.OldPlanningInstruction.EnteredByIEN = Provider.Handle;
                                actionSnapShot.OldPlanningInstruction.Author = Provider.Name;
                                actionSnapShot.OldPlanningInstruction.IType = InstructionType.GoalNote;
                                actionSnapShot.OldPlanningInstruction.Event = Session.HostDateTime;
                                PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                            }
                        }
                    }
                }
            }
            // Unlike SaveVI and SaveOB, this reload is not inside a try block. An exception here
            // propagates to SaveCommand and stops the saves and e-signature steps that follow it.
            Problem = PVM.MVM.LoadProblem(Problem);
            PVM.RePopulateCVGs();
            PVM.MVM.RefreshProblems();
        }

        /// <summary>
        /// Save Care Plan
        /// </summary>
        public void SaveCP()
        {
            // Empty care-plan text returns before any repository call and before the reload.
            CP.Texts.Value = CP.Texts.Value.Trim();
            if (CP.Texts.Value.Length == 0)
            {
                return;
            }
            MainViewModel.AppendToUpdateDictionary(PVM.Problem.IEN);
            // Stamps the same fields as SaveGN, with IType set to InstructionType.CarePlan.
            CP.ProblemIEN = Problem.IEN;
            CP.ProviderIEN = Provider.Handle;
            CP.PatientIEN = Patient.Handle;
            CP.EnteredDate = Session.HostDateTime;
            CP.Event = Session.HostDateTime;
            CP.EnteredByIEN = Provider.Handle;
            CP.Author = Provider.Name;
            CP.IType = InstructionType.CarePlan;
            OperationResult result;
            PlanningInstruction cp = new PlanningInstruction();
            // As in SaveGN, an empty PVM.CarePlans makes the text being saved the rollback
            // baseline for both paths.
            if (PVM != null && PVM.CarePlans != null && PVM.CarePlans.Count == 0 )
            {
                OriginalCarePlanText = CP.Texts.Value;
            }
            if (CP.IEN == 0)
            {
                // This create path also tolerates a null result. Success takes result.Code as the
                // IEN, and CP itself goes to the head of PVM.CarePlans.
                result = Repository.ProblemRepos.AddCarePlan(CP);
                if (result != null)
                {
                    if (result.StatusOk != null)
                        if (result.StatusOk.Value)
                        {
                            CP.IEN = result.Code;
                            cp.IEN = result.Code;
                            PlanningInstruction pi = CP.Clone();
                            pi.IEN = result.Code;
                            // Unlike the other save methods, the create snapshot here keeps the
                            // text's line breaks.
                            pi.Texts.Value = CP.Texts.Value;
                            var actionSnapShot = new RPCActionSnapShot(PVM, null, pi, RPCAction.Add, "Created a care planning instruction.",
                                "Rolling back will delete the following care planning instruction--> " + CP.Texts.Value, IPLType.PlanningInstruction,
                                IPLType.InstructionText, InstructionType.CarePlan, "", result.Code) { IsSelected = true };
                            PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                            if (!(string.IsNullOrEmpty(CP.Texts.Value)) && PVM.CarePlans != null)
                            {
                                PVM.CarePlans.Insert(0, CP);
                            }
                        }
                }
            }
            else
            {
                if (!CP.IsSigned)
                {
                    // An unsigned existing care plan is rewritten through AddCarePlan and recorded
                    // as an Update.
                    result = Repository.ProblemRepos.AddCarePlan(CP);
                    if (result.StatusOk != null)
                    {
                        if (result.StatusOk.Value)
                        {
                            PlanningInstruction pi = CP.Clone();
                            pi.Texts.Value = CP.Texts.Value;
                            // Line breaks in the baseline are removed rather than replaced with
                            // spaces, so "a\r\nb" becomes "ab" in both the message and the
                            // previous-text argument.
                            var actionSnapShot = new RPCActionSnapShot(PVM, null, pi, RPCAction.Update, "Changed a care planning instruction.",
                                "Rolling back will restore the care planning instruction--> " + (OriginalCarePlanText.Replace("\r\n", "") == "" ? "<empty string>" : OriginalCarePlanText.Replace("\r\n", "")), IPLType.PlanningInstruction,
                                IPLType.InstructionText, InstructionType.CarePlan, OriginalCarePlanText.Replace("\r\n", ""), 0) { NewIEN = CP.IEN, IsSelected = true };
                            PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                            if (PVM.CarePlans != null)
                            {
                                if ((PVM.CarePlans.Count > 0))
                                {
                                    // Only the first care plan is compared by IEN. Otherwise the
                                    // clone is appended.
                                    if (PVM.CarePlans.FirstOrDefault().IEN == CP.IEN)
                                    {
                                        PVM.CarePlans.FirstOrDefault().Texts.Value = pi.Texts.Value;
                                    }
                                    else if (!String.IsNullOrEmpty(CP.Texts.Value))
                                    {
                                        PVM.CarePlans.Add(pi);
                                    }
                                }
                                else if (!(String.IsNullOrEmpty(CP.Texts.Value)))
                                {
                                    PVM.CarePlans.Add(pi);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (CP.IsSigned)
                    {
                        // Signed care plans are replaced exactly as signed goal notes are: a new
                        // record with IEN 0, the old IEN passed to ReplaceCarePlan, and CP.IEN
                        // repointed to result.Code on success.
                        NewPlanningInstruction = new PlanningInstruction
                        {
                            IEN = 0,
                            ProblemIEN = PVM.Problem.IEN,
                            PatientIEN = Patient.Handle,
                            ProviderIEN = Provider.Handle,
                            EnteredDate = Session.HostDateTime.Date,
                            EnteredByIEN = Provider.Handle,
                            Author = Provider.Name,
                            IType = InstructionType.CarePlan,
                            Event = Session.HostDateTime,
                            Texts = { Value = CP.Texts.Value }
                        };
                        OldIEN = CP.IEN;
                        OldPlanningInstruction = CP.Clone();
                        OldPlanningInstruction.Texts.Value =OriginalCarePlanText;

                        result = Repository.ProblemRepos.ReplaceCarePlan(NewPlanningInstruction, CP.IEN);
                        if (result.StatusOk != null)
                        {
                            if (result.StatusOk.Value)
                            {

                                NewPlanningInstruction.IEN = result.Code;
                                NewIEN = result.Code;
                                cp = NewPlanningInstruction;
                                CP.IEN = result.Code;
                                cp.IEN = result.Code;
                                PlanningInstruction pi = NewPlanningInstruction;
                                pi.IEN = result.Code;
                                // pi is NewPlanningInstruction itself, so this flattens the text
                                // that the snapshot receives as its argument.
                                pi.Texts.Value = NewPlanningInstruction.Texts.Value.Replace("\r\n", " ");
                                var actionSnapShot = new RPCActionSnapShot(PVM, null, pi, RPCAction.Replace, "Replaced a care planning instruction.",
                                    "Rolling back will recover the previous care planning instruction--> " + OriginalCarePlanText, IPLType.PlanningInstruction,
                                    IPLType.InstructionText, InstructionType.CarePlan, NewPlanningInstruction.Texts.Value, result.Code) { OldIEN = OldIEN, NewIEN = NewIEN, OldPlanningInstruction = OldPlanningInstruction, IsSelected = true };
                                // Fills the snapshot's old instruction with the baseline text and
                                // the current context. PVM.CarePlans is left to the reload below.
                                actionSnapShot.OldPlanningInstruction.Texts.Value = OriginalCarePlanText;
                                actionSnapShot.OldPlanningInstruction.ProblemIEN = PVM.Problem.IEN;
                                actionSnapShot.OldPlanningInstruction.PatientIEN = Patient.Handle;
                                actionSnapShot.OldPlanningInstruction.ProviderIEN = Provider.Handle;
                                actionSnapShot.OldPlanningInstruction.EnteredDate = Session.HostDateTime.Date;
                                actionSnapShot.OldPlanningInstruction.EnteredByIEN = Provider.Handle;
                                actionSnapShot.OldPlanningInstruction.Author = Provider.Name;
                                actionSnapShot.OldPlanningInstruction.IType = InstructionType.CarePlan;
                                actionSnapShot.OldPlanningInstruction.Event = Session.HostDateTime;
                                PVM.ChangeManager.RegisterRPCAction(actionSnapShot);
                            }
                        }
                    }
                }
            }
            // Not inside a try block; an exception here propagates to SaveCommand.
            Problem = PVM.MVM.LoadProblem(Problem);
            PVM.RePopulateCVGs();
            PVM.MVM.RefreshProblems();
        }


        /// <summary>
        /// Template Selection
        /// </summary>
        public ICommand TemplateSelectionCommand
        {
            get
            {
                // The command parameter is a ^-delimited string. The whole string is the
                // TemplateID, piece 2 forms the dialog title and piece 3 picks which entry
                // receives the text.
                return GetCommand(
                    "TemplateSelectionCommand",
                    cp =>
                    {
                        var dialogName = (string)cp;
                        TemplateViewModel vm = new TemplateViewModel
                        {
                            Title = dialogName.Piece("^", 2) + " Template",
                            TemplateID = dialogName
                        };
                        var templateGroup = dialogName.Piece("^", 3);
                        // When the template view model yields an empty TemplateStr, the command
                        // returns without showing a dialog.
                        if (vm.TemplateStr == "")
                            return;
                        TemplateView dlg = new TemplateView();
                        vm.TView = dlg;
                        dlg.Context = vm;

                        // The wait cursor covers building the Template and reading its Text.
                        using (new BusyCursor(System.Windows.Input.Cursors.Wait))
                        {
                            vm.Template = new Template(vm.TemplateStr) { View = dlg, FDialog = true, FRealType = TemplateType.TtGroup };
                            // SET View and RealType From Dispatch(Text) to group
                            var text = vm.Template.Text;
                        }

                        // set the close methods
                        vm.CloseCallback = cr =>
                        {
                            // The dialog is closed before the result is checked. A null result
                            // adds nothing.
                            dlg.Close();
                            if (cr != null)
                            {
                                // The boilerplate is copied to a list, and GetText may replace
                                // that list through the ref parameter before the lines are
                                // appended.
                                var text = vm.Template.FBoilerplate.ToList();
                                vm.Template.View.GetText(ref text, true);

                                // Each returned line is trimmed and added as a new row to the
                                // matching entry. Setting the focus flag and raising the entry's
                                // name are needed because AddRow changes the text in place without
                                // going through the property setter.
                                if ( templateGroup == "VI" )
                                {
                                    foreach ( var t in text )
                                    {
                                        VI.Texts.AddRow(t.Trim());
                                    }
                                    VIIsFocused = true;
                                    NotifyPropertyChanged("VI");
                                }
                                else if ( templateGroup == "OB")
                                {
                                    foreach (var t in text)
                                    {
                                        OB.Texts.AddRow(t.Trim());
                                    }
                                    OBIsFocused = true;
                                    NotifyPropertyChanged("OB");
                                }
                                else if ( templateGroup == "GN")
                                {
                                    foreach (var t in text)
                                    {
                                        GN.Texts.AddRow(t.Trim());
                                    }
                                    GNIsFocused = true;
                                    NotifyPropertyChanged("GN");
                                }
                                else if ( templateGroup == "CP")
                                {
                                    foreach (var t in text)
                                    {
                                        CP.Texts.AddRow(t.Trim());
                                    }
                                    CPIsFocused = true;
                                    NotifyPropertyChanged("CP");
                                }
                                else
                                {
                                    // Any group other than VI, OB, GN or CP appends nothing and
                                    // only shows this message.
                                    BaseViewModel.ShowMessage("The configured TYPE for template " + vm.Title + " is " + templateGroup + ".  The TYPE value must be VI, CP, or GN.", "Invalid Template Type");
                                }
                            }
                        };
                        // ShowDialog blocks, so the close callback above runs before this command
                        // returns.
                        dlg.ShowDialog();
                    },
                    cp => {return true;});
            }
        }

        private bool _viIsFocused;
        /// <summary>
        /// Set true after template text is added to VI. Nothing here resets it, so binding code has
        /// to clear it before the next change notification can move focus again.
        /// </summary>
        public bool VIIsFocused 
        {
            get
            {
                return _viIsFocused;
            }
            set
            {
                _viIsFocused = value;
                NotifyPropertyChanged("VIIsFocused");
            }
        }

        private bool _obIsFocused;
        /// <summary>
        /// Same focus pattern as VIIsFocused, for the OB entry.
        /// </summary>
        public bool OBIsFocused 
        {
            get
            {
                return _obIsFocused;
            }
            set
            {
                _obIsFocused = value;
                NotifyPropertyChanged("OBIsFocused");
            }
        }

        private bool _gnIsFocused = false;
        /// <summary>
        /// Same focus pattern as VIIsFocused, for the goal-note entry.
        /// </summary>
        public bool GNIsFocused
        {
            get
            {
                return _gnIsFocused;
            }
            set
            {
                _gnIsFocused = value;
                NotifyPropertyChanged("GNIsFocused");
            }
        }

        private bool _cpIsFocused = false;
        /// <summary>
        /// Same focus pattern as VIIsFocused, for the care-plan entry.
        /// </summary>
        public bool CPIsFocused 
        {
            get
            {
                return _cpIsFocused;
            }
            set
            {
                _cpIsFocused = value;
                NotifyPropertyChanged("CPIsFocused");
            }
        }



        /// <summary>
        /// Adding Treatment command
        /// </summary>
        public ICommand AddTreatmentCommand
        {
            get
            {
                return GetCommand(
                    "AddTreatmentCommand",
                    (cp) =>
                    {
                        // The selection dialog receives the current Problem, so it can show
                        // existing treatments.
                        TreatmentSelectViewModel vm = new TreatmentSelectViewModel
                        {
                            Title = "Treatment/Regimen",
                            Problem = Problem
                        };
                        TreatmentSelectView dlg = new TreatmentSelectView();
                        dlg.Context = vm;

                        // set the close methods
                        vm.CloseCallback = cr =>
                        {
                            dlg.Close();
                            if (cr != null)
                            {
                                List<TreatmentRecord> selectedTreatments = new List<TreatmentRecord>();
                                // Every returned record is stamped with the problem, visit,
                                // provider and time, and the provider comes from a fresh
                                // Encounter. Selected records are kept. An unselected record with
                                // a nonzero IEN is kept with Delete set, so ProcessTreatments
                                // removes it. An unselected record with IEN 0 is dropped.
                                foreach (var tr in cr)
                                {
                                    tr.ProblemIEN = Problem.IEN;
                                    tr.VisitIEN = Encounter.IEN;
                                    tr.ProviderIEN = Encounter.ProviderIEN;
                                    tr.EnteredDate = Session.HostDateTime;
                                    if (tr.IsSelected)
                                    {
                                        selectedTreatments.Add(tr);
                                    }
                                    if ( ! tr.IsSelected && tr.IEN != 0 )
                                    {
                                        tr.Delete = true;
                                        selectedTreatments.Add(tr);
                                    }
                                    // A selected record arriving with Delete already set has the
                                    // flag cleared, so ProcessTreatments keeps it instead of
                                    // deleting it.
                                    if ( tr.Delete && tr.IsSelected )
                                    {
                                        tr.Delete = false;
                                        selectedTreatments.Add(tr);
                                    }
                                }
                                // With nothing to process, the treatments and Problem are left
                                // unchanged, but both detail fields are still rebuilt below.
                                if ( selectedTreatments.Count > 0)
                                {
                                    ProcessTreatments(ref selectedTreatments);
                                    // This writes into the current Problem, but Problem is
                                    // replaced two lines later. Later reads of SelectedTreatments
                                    // therefore come from the reloaded problem.
                                    SelectedTreatments = selectedTreatments;
                                    PVM.SelectedTreatments = selectedTreatments;
                                    Problem = PVM.MVM.LoadProblem(Problem);
                                    PVM.MVM.RefreshProblems();
                                }
                                // Since the getters rebuild anyway, the main effect of these
                                // assignments is the change notifications that refresh the bound
                                // details.
                                TreatmentDetail = GetTreatmentDetail();
                                EducationDetail = GetEducationDetail();
                            }
                        };
                        dlg.ShowDialog();
                    },
                    cp => true
                    );
            }
        }

        /// <summary>
        /// Works on the caller's list in place. First it deletes and removes unwanted records, then
        /// it adds the new selected ones.
        /// </summary>
        private void ProcessTreatments(ref List<TreatmentRecord> treatmentRecords)
        {
            // The index advances only when nothing is removed, because Remove shifts the next
            // record into slot i. For example, [A(Delete), B, C(empty SNOMEDDesc)] deletes A,
            // keeps B, then deletes C, leaving [B].
            for (int i = 0; i < treatmentRecords.Count; )
            {
                if (treatmentRecords[i].Delete || String.IsNullOrEmpty(treatmentRecords[i].SNOMEDDesc))
                {

                    // Records with Delete set or an empty SNOMEDDesc are sent to DeleteTreatment
                    // whatever their IEN.
                    Repository.ProblemRepos.DeleteTreatment(treatmentRecords[i]);
                    treatmentRecords.Remove(treatmentRecords[i]);
                }
                else
                {
                    i++;
                }
            }

            // Only selected records with IEN 0 are sent to AddTreatment. Existing selected records
            // are not sent again, and the add result is not read.
            foreach (var tr in treatmentRecords)
            {
                if (tr.IsSelected && tr.IEN == 0)
                {
                    Repository.ProblemRepos.AddTreatment(tr);
                }
            }
        }

        /// <summary>
        /// Save string for readiness to learn to an education session
        /// </summary>
        public string ReadinessString
        {
            get
            {
                // Reads and writes go straight to Problem.ReadinessToLearn.Term. The readiness
                // dictionary built in the constructor is not consulted here.
                return Problem.ReadinessToLearn.Term;
            }
            set
            {
                Problem.ReadinessToLearn.Term = value;
                // Raises EducationDetail rather than its own name, so the bound education summary
                // rebuilds with the new term.
                NotifyPropertyChanged("EducationDetail");
            }
        }

        /// <summary>
        /// To save string for comprehension level to an education session
        /// </summary>
        public string ComprehensionLevel
        {
            get
            {
                // Backed by Problem.ComprehensionLevel; a change also refreshes EducationDetail.
                return Problem.ComprehensionLevel;
            }
            set
            {
                Problem.ComprehensionLevel = value;
                NotifyPropertyChanged("EducationDetail");
            }
        }

        /// <summary>
        /// Save Education duration to an education session
        /// </summary>
        public int EducationDuration
        {
            get
            {
                // Backed by Problem.EducationDuration. A value of 0 or less drops the Length row
                // from EducationDetail.
                return Problem.EducationDuration;
            }
            set
            {
                Problem.EducationDuration = value;
                NotifyPropertyChanged("EducationDetail");
            }
        }

        /// <summary>
        /// List of Selected education subtopics
        /// </summary>
        private List<EducationRecord> _selectedEdSubtopics = new List<EducationRecord>();
        public List<EducationRecord> SelectedEdSubtopics
        {
            get { return _selectedEdSubtopics; }
            set
            {
                _selectedEdSubtopics = value;
                // Only EducationDetail is notified, so a binding on SelectedEdSubtopics itself is
                // not told the list was replaced.
                NotifyPropertyChanged("EducationDetail");
            }
        }

        /// <summary>
        /// Education subtopics
        /// </summary>
        private ObservableCollection<EducationRecord> _edSubtopics;
        public ObservableCollection<EducationRecord> EdSubtopics
        {
            get
            {
                // The repository list is fetched once. Every later read reuses it and merges
                // Problem.Educations into it again.
                if (_edSubtopics == null)
                {
                    _edSubtopics = Repository.ProblemRepos.GetEdSubtopics();
                }
                foreach (var edu in Problem.Educations)
                {
                    // Topics are matched case-insensitively through ToUpper: an existing "Diet"
                    // item matches an education "DIET" and is marked selected. An unmatched
                    // education is added as a new selected item, so repeated reads find it and add
                    // no duplicates. Selections are only ever set here, never cleared.
                    var item = _edSubtopics.FirstOrDefault(e => e.Topic.ToUpper() == edu.Topic.ToUpper());
                    if (item == null)
                    {
                        item = new EducationRecord
                        {
                            IEN = edu.IEN,
                            Topic = edu.Topic,
                            EdMneumonic = edu.EdMneumonic,
                            EducationDate = edu.EducationDate,
                            ProviderIEN = edu.ProviderIEN,
                            ProviderName = edu.ProviderName,
                            IsSelected = true
                        };
                        _edSubtopics.Add(item);
                    }
                    else
                    {
                        item.IsSelected = true;
                    }
                }

                return _edSubtopics;
            }
        }

        /// <summary>
        /// Comprehension Level
        /// </summary>
        private ObservableCollection<string> _comprehensionLevels;
        public ObservableCollection<string> ComprehensionLevels
        {
            get
            { 
                // Fetched once, with "" appended as a blank choice. A list assigned through the
                // setter does not get that blank added.
                if (_comprehensionLevels == null)
                {
                    _comprehensionLevels = Repository.ProblemRepos.GetComprehensionLevels();
                    _comprehensionLevels.Add("");
                }
                return _comprehensionLevels; 
            }

            set
            {
                _comprehensionLevels = value;
                NotifyPropertyChanged("ComprehensionLevels");
            }
        }

        /// <summary>
        /// Readiness Records
        /// </summary>
        public IList<ReadinessRecord> ReadinessRecords
        {
            get
            {
                // Same repository source that the constructor used to build the readiness
                // dictionary, read fresh on each access.
                return Repository.ProblemRepos.ReadinessRecords;
            }
        }

        /// <summary>
        /// Property to hold problem has educations reference value
        /// </summary>
        private bool _problemHasEducations;
        /// <summary>
        /// A stored flag set from outside. It is not derived from the educations, unlike
        /// HasEducations.
        /// </summary>
        public bool ProblemHasEducations
        {
            get { return _problemHasEducations; }
            set
            {
                _problemHasEducations = value;
                NotifyPropertyChanged("ProblemHasEducations");
            }
        }
        public bool HasEducations 
        {
            get 
            {
                // Reads PVM.Problem rather than this view model's Problem. It also enables
                // SaveCommand when educations exist but no text or treatments do.
                return PVM.Problem.Educations.Any();
            }
        } 


        /// <summary>
        /// Starts true and is only changed through the setter.
        /// </summary>
        private bool _isSelected = true;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        ///     Is closing main window.
        /// </summary>
        public bool IsClosing
        {
            // Both commands set this just before invoking CloseCallback.
            get; private set;
        }

        /// <summary>
        ///     Command for closing the current window.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // Closes without saving anything and passes null, so a callback can tell a cancel
                // from a save.
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        IsClosing = true;
                        if (CloseCallback != null)
                        {
                            CloseCallback(null);
                        }
                    },
                    _ => true);

            }
        }

        /// <summary>
        ///     Command for saving the instructions and closing the current window.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        // Without a CloseCallback the command does nothing, so no save happens
                        // either.
                        if (CloseCallback != null)
                        {
                            // Saves run in this order. SaveVI and SaveOB report their own errors,
                            // but an exception from the final reload in SaveCP or SaveGN stops the
                            // remaining saves and the e-signature steps.
                            SaveVI();
                            SaveCP();
                            SaveGN();
                            SaveOB();
                            // Runs after the saves, so the key uses the IEN assigned during
                            // saving, including a replaced GN or CP IEN. For problem 12 and VI IEN
                            // 345 the key is "12|345". Entries with empty text are not queued.
                            if(!string.IsNullOrEmpty(VI.Texts.Value)) ESig.Add(835, PVM.Problem.IEN + "|" + VI.IEN, VI.Texts.Value.MaxStr(80), " Visit Instructions", TxSignState.ssChecked);
                            if(!string.IsNullOrEmpty(OB.Texts.Value)) ESig.Add(838, PVM.Problem.IEN + "|" + OB.IEN, OB.Texts.Value.MaxStr(80), " OB Notes", TxSignState.ssChecked);
                            if(!string.IsNullOrEmpty(GN.Texts.Value)) ESig.Add(836, PVM.Problem.IEN + "|" + GN.IEN, GN.Texts.Value.MaxStr(80), " Goal Notes", TxSignState.ssChecked);
                            if (!string.IsNullOrEmpty(CP.Texts.Value)) ESig.Add(837, PVM.Problem.IEN + "|" + CP.IEN, CP.Texts.Value.MaxStr(80), " Care Plans", TxSignState.ssChecked);
                            // Review is needed only when some trimmed text differs from the
                            // constructor snapshot. If all four are unchanged, the dialog closes
                            // without review even though entries were queued above.
                            if ((VI.Texts.Value.Trim() != _savedVI ) ||
                                (OB.Texts.Value.Trim() != _savedOB)||
                                (GN.Texts.Value.Trim() != _savedGN) ||
                                (CP.Texts.Value.Trim() != _savedCP))
                            {
                                // If review returns false, all four keys are removed, including
                                // ones never queued, and the dialog stays open. The records saved
                                // above stay saved.
                                if (!ESig.Review(false))
                                {
                                    ESig.Remove(835, PVM.Problem.IEN + "|" + VI.IEN);
                                    ESig.Remove(838, PVM.Problem.IEN + "|" + OB.IEN);
                                    ESig.Remove(836, PVM.Problem.IEN + "|" + GN.IEN);
                                    ESig.Remove(837, PVM.Problem.IEN + "|" + CP.IEN);
                                    return;
                                }
                            }
                            IsClosing = true;
                            // The callback receives Problem as reloaded by the last save that ran.
                            CloseCallback(Problem);
                        }
                    },
                    _ => VI.Texts.Value.Trim().Length > 0 || OB.Texts.Value.Trim().Length > 0 || GN.Texts.Value.Trim().Length > 0 || CP.Texts.Value.Trim().Length > 0 || SelectedTreatments.Count > 0 || HasEducations);

            }
        }
    }
}
