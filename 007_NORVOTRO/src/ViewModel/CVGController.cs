/*
 * Drives add, delete, inactivate, replace and sign actions on a problem's OB notes (OB), visit
 * instructions (VI), care plans (CP) and goal notes (GN) from integer IENs and a two-letter column
 * code. Each action builds a fresh MainViewModel and loads the problem view model, usually wrapped
 * in a CVGViewModel set to edit mode with an RPCChangeManager. It stamps the visit IEN, rebuilds
 * the target entry into the matching Selected property, and then executes the view model command
 * that does the work. Patient, provider, session and encounter handles come from VCInit in the
 * constructor and fill the patient, provider and entered-date fields of every rebuilt record.
 * Every action except ReplaceCvgInfo first passes BasicsNotDefined, and problems are reported to
 * the user through dialogs rather than thrown.
 */
namespace NORVOTRO.ViewModel
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows;
    using NORVOTRO.ViewModel;
    using NORVOTRO.Model;
    using NORVOTRO.Model.Repository;
    using NORVOTRO.Util;
    using SELNONEX;
    using CSS_Encounter;
    using CSS_Patient;
    using CSS_User;
    using FENLEVEL.VC.Common;

    /// <summary>
    /// Holds its four COM handles for its whole life, so one instance can serve many action calls;
    /// Dispose releases those handles, and the action methods all read them, so actions belong
    /// before Dispose.
    /// </summary>
    public class CVGController : IDisposable
    {
        /// <summary>
        /// _patient.Handle and _provider.Handle become PatientIEN and ProviderIEN on each
        /// PlanningInstruction and VisitInstruction built here; _provider.Handle is also
        /// EnteredByIEN on planning instructions.
        /// </summary>
        private readonly ICSS_Patient _patient; 
        private readonly ICSS_User _provider;
        /// <summary>
        /// Supplies HostDateTime for EnteredDate and Event, and the SessionID that BasicsNotDefined
        /// checks first.
        /// </summary>
        private readonly ICSS_Session _session;
        /// <summary>
        /// Supplies VisitID, which BasicsNotDefined requires to be non-empty, and the VisitStr that
        /// LaunchCvg parses for the visit IEN.
        /// </summary>
        private readonly ICSS_Encounter _encounter;

        public CVGController()
        {
            // Each handle is fetched once here, so every later action on this instance works with
            // these same four objects.
            _patient = VCInit.VCPatient();
            _provider = VCInit.VCUser();
            _session = VCInit.VCSession();
            _encounter = VCInit.VCEncounter();
        }

        /// <summary>
        /// Set only by LaunchCvg, and only at its very end; a LaunchCvg that fails the basic checks
        /// leaves the earlier value in place, which is null before any successful call.
        /// </summary>
        public CVGViewModel CvgViewModelResult { get; set; }

        /// <summary>
        /// Opens the combined view model on the OB column, starts an add, then saves the problem's
        /// education entries against the visit. The problem must be loaded into mvm before
        /// CVGViewModel wraps it, and Visit.IEN is stamped before AddCVGCommand executes.
        /// </summary>
        public void LaunchCvg(int problemIEN)
        {
            if (BasicsNotDefined(GetCurrentMethod(), problemIEN) == true) return;

            VisitContext visit;
            // MainViewModel hands back the VisitContext through the out parameter; visit.Visit.IEN
            // is the visit passed to AddVisitEducation below.
            var mvm = new MainViewModel(out visit);
            // blnGed: true is passed on every LoadProblemVM call in this class.
            mvm.SelectedProblemViewModel = mvm.LoadProblemVM(problemIEN, blnGed: true);
            // The nested PVM initializer has no new, so it sets properties on the PVM the
            // CVGViewModel already holds instead of replacing it; both SelectedColumn and the grid
            // column are fixed to OB here.
            var cvgVm = new CVGViewModel(mvm.SelectedProblemViewModel) { 
                                         Problem = mvm.SelectedProblemViewModel.Problem, 
                                         Title = "OB Notes / Visit Instructions / Care Plan / Goal Notes / Care Planning Activities", 
                                         SelectedColumn = "OB",
                                         PVM = { ChangeManager = new RPCChangeManager(mvm.SelectedProblemViewModels), 
                                                 InEditMode = true, SelectedGridColumn = "OB" } 
                                       };
            // Here the visit IEN is the fourth ";"-piece of the encounter handle's VisitStr, with
            // 0 as the ToIntDef default; the other actions read VisitStr from the VisitContext
            // instead.
            cvgVm.Problem.Visit.IEN     = _encounter.VisitStr.Piece(";", 4).ToIntDef(0);
            cvgVm.PVM.AddCVGCommand.Execute(null);
            // The problem's current education entries are copied to an array and saved with its
            // comprehension level, readiness to learn and duration; signOne is passed as false.
            ProblemRepos.AddVisitEducation(cvgVm.Problem, cvgVm.Problem.Educations.ToArray(), visit.Visit.IEN, cvgVm.Problem.ComprehensionLevel, cvgVm.Problem.ReadinessToLearn, cvgVm.Problem.EducationDuration, signOne: false); 
            // Assigned last, so if any earlier step throws, the property keeps its previous value.
            CvgViewModelResult = cvgVm;  
        }

        /// <summary>
        /// Always returns true, including when LaunchCvgAdd stops early on a failed basic check;
        /// that outcome reaches the user only through a message box.
        /// </summary>
        public bool AddCvg(int problemIEN, string selectedGridColumn)
        {
            LaunchCvgAdd(problemIEN, selectedGridColumn);
            return true;
        }

        /// <summary>
        /// Always returns true; a failed check or an IEN missing from the chosen list ends
        /// LaunchCvgDelete early without changing this result.
        /// </summary>
        public bool DeleteCvg(int problemIEN, int cvgIEN, string selectedGridColumn)
        {
            LaunchCvgDelete(problemIEN, cvgIEN, selectedGridColumn);
            return true;
        }

        /// <summary>
        /// Always returns true, even when InactivateCvg rejects the column code or cannot find the
        /// IEN and only shows a message.
        /// </summary>
        public bool InactivatePlanningInstruction(int problemIEN, int cvgIEN, string selectedGridColumn)
        {
            InactivateCvg(problemIEN, cvgIEN, selectedGridColumn);
            return true;
        }

        /// <summary>
        /// Attaches a planning instruction holding the replacement text to a POVChildMenuViewModel
        /// as its target. Unlike the other actions, it runs no BasicsNotDefined check and works on
        /// a new, empty ProblemViewModel rather than a loaded problem. It returns false when the
        /// IEN is not among the problem's care plan data rows, and true otherwise.
        /// </summary>
        public bool ReplaceCvgInfo(int problemIEN, int oldCvgIEN, string replaceText)
        {
            VisitContext visit;
            var mvm = new MainViewModel(out visit);
            // POVViewModel shares the same MainViewModel and visit, and the fresh ProblemViewModel
            // becomes its selection before the child menu view model is built from both.
            var povmvm = new POVViewModel(mvm, visit);
            var pvm = new ProblemViewModel(mvm);
            povmvm.SelectedProblemViewModel = pvm;
            
            // IEN starts as the caller's value and is overwritten by the care plan lookup below;
            // EnteredDate and Event both take the session's host time.
            var oldPi = new PlanningInstruction
                {
                    IEN = oldCvgIEN,
                    ProblemIEN = problemIEN,
                    PatientIEN = _patient.Handle,
                    ProviderIEN = _provider.Handle,
                    EnteredDate = _session.HostDateTime,
                    EnteredByIEN = _provider.Handle,
                    Event = _session.HostDateTime
                };
            // The replacement text becomes the single row of a word-processing field that replaces
            // the instruction's Texts.
            var wpText = new WordProcessingField();
            wpText.AddRow(replaceText);
            oldPi.Texts = wpText;

            // The IEN passed in is kept only when it matches the second "^"-piece of a row of
            // care plan data for the problem.
            var cpds = ProblemRepos.GetCarePlanData(problemIEN, 999);
            // If several rows carry the same matching IEN, FirstOrDefault still yields that one
            // value, so duplicates do not change the outcome.
            oldPi.IEN = cpds.Select(c => c.Piece("^", 2).ToIntDef(0)).FirstOrDefault(i => i == oldCvgIEN);
            // An IEN with no matching row gives 0. The method then returns false
            // before any view model is built.
            if (oldPi.IEN == 0)
                return false;

            // Built only after the IEN check passes, with the rebuilt instruction as TargetPI and
            // "Goal" as the cell name.
            var vm = new POVChildMenuViewModel(povmvm, pvm) { TargetPI = oldPi, CellName = "Goal" };
            var replacemi = vm.CanReplace;
            var showingmi = vm.ExecuteShowReplaceWindowCommand;
            return true;
        }

        /// <summary>
        /// Starts an add in the given column without a CVGViewModel. After the basic checks it
        /// loads the problem, stamps the visit IEN from the VisitContext, attaches an
        /// RPCChangeManager, enters edit mode and runs AddCVGCommand on the problem view model
        /// itself.
        /// </summary>
        private void LaunchCvgAdd(int problemIEN, string selectedGridColumn)
        {
            if (BasicsNotDefined(GetCurrentMethod(), problemIEN) == true) return;

            VisitContext visit;
            var mvm = new MainViewModel(out visit);
            // The chained assignment both selects the loaded problem view model on mvm and keeps
            // it in pvm for the setup below.
            var pvm = mvm.SelectedProblemViewModel = mvm.LoadProblemVM(problemIEN, blnGed: true);
            pvm.Problem.Visit.IEN = visit.Visit.VisitStr.Piece(";", 4).ToIntDef(0);
            pvm.ChangeManager = new RPCChangeManager(mvm.SelectedProblemViewModels);
            pvm.InEditMode = true;
            // Upper-casing lets "cp" and "CP" pick the same column; a null column throws
            // NullReferenceException here, after the basic checks have passed.
            pvm.SelectedGridColumn = selectedGridColumn.ToUpper();
            // Runs last, once visit IEN, change manager, edit mode and column are all in place.
            pvm.AddCVGCommand.Execute(null);
        }

        /// <summary>
        /// Deletes one CP, GN, VI or OB entry by IEN. The entry is looked up in the loaded problem,
        /// and its text and signed date are copied into a fresh record. That record goes into the
        /// matching Selected property, and DeleteCVGCommand then runs on cvgVm.PVM.
        /// </summary>
        private void LaunchCvgDelete(int problemIEN, int cvgIEN, string selectedGridColumn)
        {
            if (BasicsNotDefined(GetCurrentMethod(), problemIEN) == true) return;

            // Normalized before the view model is built, so SelectedColumn, the grid column and
            // the switch below all see the same upper-case code.
            selectedGridColumn = selectedGridColumn.ToUpper();
            VisitContext visit;
            var mvm = new MainViewModel(out visit);
            mvm.SelectedProblemViewModel = mvm.LoadProblemVM(problemIEN, blnGed: true);
            var cvgVm = new CVGViewModel(mvm.SelectedProblemViewModel) { 
                                         Problem = mvm.SelectedProblemViewModel.Problem, 
                                         SelectedColumn = selectedGridColumn, 
                                         PVM = { ChangeManager = new RPCChangeManager(mvm.SelectedProblemViewModels), 
                                                 InEditMode = true, SelectedGridColumn = selectedGridColumn } 
                                       };
            cvgVm.Problem.Visit.IEN     = visit.Visit.VisitStr.Piece(";", 4).ToIntDef(0);

            var szText = string.Empty;
            var dtSigned = DateTime.MinValue;
            switch (selectedGridColumn)
            {
                // CP and GN share one branch; the ternary searches CarePlans for CP and GoalNotes
                // for GN.
                case "CP": case "GN":
                    {
                        var pi = selectedGridColumn == "CP"
                                 ? mvm.SelectedProblemViewModel.Problem.CarePlans.FirstOrDefault(c => 
                                     c.IEN == cvgIEN)
                                 : mvm.SelectedProblemViewModel.Problem.GoalNotes.FirstOrDefault(g => 
                                     g.IEN == cvgIEN);
                        // An IEN not in the list ends the method with no message and before the
                        // delete command runs.
                        if (pi == null) return;
                        // Removing "\r\n" joins lines with nothing between them: "Walk
                        // daily\r\nCheck BP" becomes "Walk dailyCheck BP".
                        szText = pi.Texts.Value.Replace("\r\n","");
                        dtSigned = pi.SignedDate;
                        // IType comes from the first letter of the code: CP starts with C and
                        // gives (InstructionType)2, and GN gives (InstructionType)1.
                        var newCp = new PlanningInstruction
                        {
                            IEN = cvgIEN,
                            ProblemIEN = problemIEN,
                            PatientIEN = _patient.Handle,
                            ProviderIEN = _provider.Handle,
                            EnteredDate = _session.HostDateTime,
                            EnteredByIEN = _provider.Handle,
                            Event = _session.HostDateTime,
                            IType = (InstructionType)(selectedGridColumn.Substring(0, 1) == "C" ? 2 : 1),
                            Texts = { Value = szText },
                            SignedDate = dtSigned
                        };
                        // CP and GN records are set on mvm.SelectedProblemViewModel, the same
                        // object that was passed to the CVGViewModel constructor.
                        if (selectedGridColumn == "CP")
                            mvm.SelectedProblemViewModel.SelectedCarePlan = newCp;
                        else
                            mvm.SelectedProblemViewModel.SelectedGoalNote = newCp;
                        break;
                    }
                // VI and OB records take their visit IEN, date, facility, location and provider
                // name from the current VisitContext, and only the signed date and text from the
                // stored entry.
                case "VI":
                    {
                        var vi = mvm.SelectedProblemViewModel.Problem.VisitInstructions.FirstOrDefault(v => 
                            v.IEN == cvgIEN);
                        if (vi == null) return;
                        // Set on cvgVm.PVM, the view model whose delete command runs at the end.
                        cvgVm.PVM.SelectedVisitInstruction = new VisitInstruction
                        {
                            IEN = cvgIEN,
                            VisitIEN = visit.Visit.IEN,
                            VisitDate = visit.Visit.ResolvedVisitDate,
                            Facility = visit.Visit.Location.SIEN,
                            Location = visit.Visit.Location.Str,
                            ProblemIEN = problemIEN,
                            PatientIEN = _patient.Handle,
                            ProviderIEN = _provider.Handle,
                            EnteredDate = _session.HostDateTime,
                            ProviderName = visit.Visit.Provider.Str,
                            SignedDate = vi.SignedDate,
                            Texts = { Value = vi.Texts.Value.Replace("\r\n","") }
                        };
                        break;
                    }
                // OB notes are also VisitInstruction objects, looked up in OBNotes and set as
                // SelectedOBNote.
                case "OB":
                    {
                        var ob = mvm.SelectedProblemViewModel.Problem.OBNotes.FirstOrDefault(v => 
                            v.IEN == cvgIEN);
                        if (ob == null) return;
                        cvgVm.PVM.SelectedOBNote = new VisitInstruction
                        {
                            IEN = cvgIEN,
                            VisitIEN = visit.Visit.IEN,
                            VisitDate = visit.Visit.ResolvedVisitDate,
                            Facility = visit.Visit.Location.SIEN,
                            Location = visit.Visit.Location.Str,
                            ProblemIEN = problemIEN,
                            PatientIEN = _patient.Handle,
                            ProviderIEN = _provider.Handle,
                            EnteredDate = _session.HostDateTime,
                            ProviderName = visit.Visit.Provider.Str,
                            SignedDate = ob.SignedDate,
                            Texts = { Value = ob.Texts.Value.Replace("\r\n","") }
                        };
                        break;
                    }
            }
            // Reached after any of the four branches finds its entry; a miss in any branch has
            // already returned.
            cvgVm.PVM.DeleteCVGCommand.Execute(null);
        }

        /// <summary>
        /// Inactivates care plans and goal notes only; VI and OB codes are refused by the column
        /// check. The column is validated before BasicsNotDefined, so a bad code is reported even
        /// when no session or visit is present.
        /// </summary>
        private void InactivateCvg(int problemIEN, int cvgIEN, string selectedGridColumn)
        {
            selectedGridColumn = selectedGridColumn.ToUpper();
            if (selectedGridColumn != "CP" && selectedGridColumn !="GN")
            {
                // An empty code gets a prompt naming the accepted codes; any other unknown code,
                // such as "VI", is echoed back in the error text.
                if (selectedGridColumn.Length == 0)
                {
                    MessageBox.Show("Please Provide a Care Plan Type {'CP' or 'GN'}",
                                    "CVGController " + GetCurrentMethod());
                    return;
                }
                MessageBox.Show("Invalid Care Plan Type: " + selectedGridColumn,
                                     "CVGController " + GetCurrentMethod());
                return;
            }
            
            if (BasicsNotDefined(GetCurrentMethod(), problemIEN) == true) return;

            VisitContext visit;
            var mvm = new MainViewModel(out visit);
            mvm.SelectedProblemViewModel = mvm.LoadProblemVM(problemIEN, blnGed: true);
            var cvgVm = new CVGViewModel(mvm.SelectedProblemViewModel)
            {
                Problem = mvm.SelectedProblemViewModel.Problem,
                SelectedColumn = selectedGridColumn,
                PVM = { ChangeManager = new RPCChangeManager(mvm.SelectedProblemViewModels),
                    InEditMode = true, SelectedGridColumn = selectedGridColumn }
            };
            cvgVm.Problem.Visit.IEN = visit.Visit.VisitStr.Piece(";", 4).ToIntDef(0);

            var szText = string.Empty;
            var dtSigned = DateTime.MinValue;
            // Only CP or GN can reach this switch, so found stays false only when the IEN is
            // missing from that list.
            var found = false;
            switch (selectedGridColumn)
            {
                case "CP":
                {
                    var pi = mvm.SelectedProblemViewModel.Problem.CarePlans.FirstOrDefault(c => c.IEN == cvgIEN);
                    found = pi != null;
                    if (found == false) break;
                    szText = pi.Texts.Value.Replace("\r\n", "");
                    dtSigned = pi.SignedDate;
                    break;
                }

                case "GN":
                {
                    var pi = mvm.SelectedProblemViewModel.Problem.GoalNotes.FirstOrDefault(g => g.IEN == cvgIEN);
                    found = pi != null;
                    if (found == false) break;
                    szText = pi.Texts.Value.Replace("\r\n", "");
                    dtSigned = pi.SignedDate;
                    break;
                }
            }
            if (found == false)
            {
                // The dialog quotes the grid column of mvm's selected problem view model, not the
                // local code.
                MessageBox.Show("IEN: " + cvgIEN + " was not found.  Check the CarePlan Type provided: " + mvm.SelectedProblemViewModel.SelectedGridColumn, 
                                "CVGController " + GetCurrentMethod());
                return;
            }
            // Carries the stored text, with line breaks removed, and the stored signed date; IType
            // is 2 for CP and 1 for GN.
            var newCp = new PlanningInstruction
            {
                IEN = cvgIEN,
                ProblemIEN = problemIEN,
                PatientIEN = _patient.Handle,
                ProviderIEN = _provider.Handle,
                EnteredDate = _session.HostDateTime,
                EnteredByIEN = _provider.Handle,
                Event = _session.HostDateTime,
                IType = (InstructionType) (selectedGridColumn.Substring(0, 1) == "C" ? 2 : 1),
                Texts = { Value = szText },
                SignedDate = dtSigned
            };
            if (selectedGridColumn == "CP")
                cvgVm.PVM.SelectedCarePlan = newCp;
            else if (selectedGridColumn == "GN")
                cvgVm.PVM.SelectedGoalNote = newCp;

            // Runs only when the entry was found and the rebuilt record has been selected.
            cvgVm.PVM.InactivateCVGCommand.Execute(null);
        }

        /// <summary>
        /// Replaces a CP, GN, VI or OB entry. It validates the code, loads the problem, reads the
        /// stored text and signed date, rebuilds the entry in the matching Selected property of
        /// cvgVm.PVM and runs ReplaceCVGCommand. It returns false on a bad code, a failed basic
        /// check or a missing IEN, and true once the command has run.
        /// </summary>
        public bool ReplaceCvg(int problemIEN, int cvgIEN, string selectedGridColumn)
        {
            selectedGridColumn = selectedGridColumn.ToUpper();
            // An empty code also fails here and gets the same invalid-type message, unlike
            // InactivateCvg, which has a separate prompt.
            if (selectedGridColumn != "CP" && selectedGridColumn !="GN" && selectedGridColumn != "VI" && selectedGridColumn != "OB")
            {
                MessageBox.Show("Invalid Care Plan Type: " + selectedGridColumn,
                                     "CVGController " + GetCurrentMethod());
                return false;
            }

            if (BasicsNotDefined(GetCurrentMethod(), problemIEN) == true) return false;

            VisitContext visit;
            var mvm = new MainViewModel(out visit);
            mvm.SelectedProblemViewModel = mvm.LoadProblemVM(problemIEN, blnGed: true);
            var cvgVm = new CVGViewModel(mvm.SelectedProblemViewModel)
            {
                Problem = mvm.SelectedProblemViewModel.Problem,
                SelectedColumn = selectedGridColumn,
                PVM = { Title = "OB Notes / Visit Instructions / Care Plan / Goal Notes / Care Planning Activities",
                        ChangeManager = new RPCChangeManager(mvm.SelectedProblemViewModels),
                        InEditMode = true, SelectedGridColumn = selectedGridColumn }
            };
            cvgVm.Problem.Visit.IEN = visit.Visit.VisitStr.Piece(";", 4).ToIntDef(0);

            var szText = string.Empty;
            var dtSigned = DateTime.MinValue;
            var found = false;
            // This first pass only reads the stored entry; nothing is selected until the IEN is
            // confirmed to exist.
            switch (selectedGridColumn)
            {
                case "CP":
                {
                    var pi = mvm.SelectedProblemViewModel.Problem.CarePlans.FirstOrDefault(c => c.IEN == cvgIEN);
                    found = pi != null;
                    if (found == false) break;
                    szText = pi.Texts.Value.Replace("\r\n", "");
                    dtSigned = pi.SignedDate;
                    break;
                }

                case "GN":
                {
                    var pi = mvm.SelectedProblemViewModel.Problem.GoalNotes.FirstOrDefault(g => g.IEN == cvgIEN);
                    found = pi != null;
                    if (found == false) break;
                    szText = pi.Texts.Value.Replace("\r\n", "");
                    dtSigned = pi.SignedDate;
                    break;
                }

                case "VI":
                {
                    var vi = mvm.SelectedProblemViewModel.Problem.VisitInstructions.FirstOrDefault(v => v.IEN == cvgIEN);
                    found = vi != null;
                    if (found == false) break;
                    szText = vi.Texts.Value.Replace("\r\n", "");
                    dtSigned = vi.SignedDate;
                    break;
                }

                case "OB":
                {
                    var vi = mvm.SelectedProblemViewModel.Problem.OBNotes.FirstOrDefault(v => v.IEN == cvgIEN);
                    found = vi != null;
                    if (found == false) break;
                    szText = vi.Texts.Value.Replace("\r\n", "");
                    dtSigned = vi.SignedDate;
                    break;
                }
            }
            if (found == false)
            {
                MessageBox.Show("IEN: " + cvgIEN + " was not found.  Check the CarePlan Type Provided: " + mvm.SelectedProblemViewModel.SelectedGridColumn,
                                "CVGController " + GetCurrentMethod());
                return false;
            }

            // The second pass builds the record to select; the code is already upper case, so it
            // matches the same case as the first pass.
            switch (selectedGridColumn.ToUpper())
            {
                case "CP": case "GN":
                {
                    var newCp = new PlanningInstruction
                    {
                        IEN = cvgIEN,
                        ProblemIEN = problemIEN,
                        PatientIEN = _patient.Handle,
                        ProviderIEN = _provider.Handle,
                        EnteredDate = _session.HostDateTime,
                        EnteredByIEN = _provider.Handle,
                        Event = _session.HostDateTime,
                        IType = (InstructionType) (selectedGridColumn.Substring(0, 1) == "C" ? 2 : 1),
                        Texts = { Value = szText },
                        SignedDate = dtSigned
                    };
                    if (selectedGridColumn.ToUpper() == "CP")
                        cvgVm.PVM.SelectedCarePlan = newCp;
                    else if (selectedGridColumn.ToUpper() == "GN")
                        cvgVm.PVM.SelectedGoalNote = newCp;
                }
                    break;

                case "VI":
                {
                    // VI and OB records take their signed date and text from the first pass, and
                    // their visit, location and provider fields from the current VisitContext.
                    cvgVm.PVM.SelectedVisitInstruction = new VisitInstruction
                    {
                        IEN = cvgIEN,
                        VisitIEN = visit.Visit.IEN,
                        VisitDate = visit.Visit.ResolvedVisitDate,
                        Facility = visit.Visit.Location.SIEN,
                        Location = visit.Visit.Location.Str,
                        ProblemIEN = problemIEN,
                        PatientIEN = _patient.Handle,
                        ProviderIEN = _provider.Handle,
                        EnteredDate = _session.HostDateTime,
                        ProviderName = visit.Visit.Provider.Str,
                        SignedDate = dtSigned,
                        Texts = { Value = szText }
                    };
                }
                    break;

                case "OB":
                {
                    cvgVm.PVM.SelectedOBNote = new VisitInstruction
                    {
                        IEN = cvgIEN,
                        VisitIEN = visit.Visit.IEN,
                        VisitDate = visit.Visit.ResolvedVisitDate,
                        Facility = visit.Visit.Location.SIEN,
                        Location = visit.Visit.Location.Str,
                        ProblemIEN = problemIEN,
                        PatientIEN = _patient.Handle,
                        ProviderIEN = _provider.Handle,
                        EnteredDate = _session.HostDateTime,
                        ProviderName = visit.Visit.Provider.Str,
                        SignedDate = dtSigned,
                        Texts = { Value = szText }
                    };
                }
                    break;
            }
            // Runs only after one of the four records has been placed on cvgVm.PVM.
            cvgVm.PVM.ReplaceCVGCommand.Execute(null);

            return true;
        }

        /// <summary>
        /// Signs one entry. Inside the try block the rebuilt record is placed on
        /// mvm.SelectedProblemViewModel and that view model's sign command runs. After the try
        /// block, the sign command for the same code also runs on cvgVm.PVM.
        /// </summary>
        public bool SignCvg(int problemIEN, int cvgIEN, string selectedGridColumn, bool signOne = false)
        {
            // Trim as well as ToUpper, so " gn " is accepted here, while ReplaceCvg, which only
            // upper-cases, would reject it.
            selectedGridColumn = selectedGridColumn.ToUpper().Trim();
            if (selectedGridColumn != "CP" && selectedGridColumn !="GN" && selectedGridColumn != "VI" && selectedGridColumn != "OB")
            {
                MessageBox.Show("Invalid Care Plan Type: " + selectedGridColumn,
                                     "CVGController " + GetCurrentMethod());
                return false;
            }

            if (BasicsNotDefined(GetCurrentMethod(), problemIEN) == true) return false;

            VisitContext visit;
            var mvm = new MainViewModel(out visit);
            mvm.SelectedProblemViewModel = mvm.LoadProblemVM(problemIEN, blnGed: true);
            var cvgVm = new CVGViewModel(mvm.SelectedProblemViewModel)
            {
                Problem = mvm.SelectedProblemViewModel.Problem,
                SelectedColumn = selectedGridColumn,
                PVM = { ChangeManager = new RPCChangeManager(mvm.SelectedProblemViewModels),
                    InEditMode = true, SelectedGridColumn = selectedGridColumn }
            };
            cvgVm.Problem.Visit.IEN = visit.Visit.VisitStr.Piece(";", 4).ToIntDef(0);

            var szText = string.Empty;
            DateTime dtSigned;
            bool found;
            // Names the current stage; if anything in the try block throws, the error dialog
            // quotes it so the failing step is known.
            var toRun = "";
            try
            {
                szText = "";
                dtSigned = DateTime.MinValue;
                found = false;
                // For the code VI the stage reads "Get VI Text and Signed Date".
                toRun = "Get " + selectedGridColumn + " Text and Signed Date";
                switch (selectedGridColumn)
                {
                    case "CP":
                        {
                            var pi = mvm.SelectedProblemViewModel.Problem.CarePlans.FirstOrDefault(c => c.IEN == cvgIEN);
                            found = pi != null;
                            if (found == false) break;
                            szText = pi.Texts.Value.Replace("\r\n", "");
                            dtSigned = pi.SignedDate;
                            break;
                        }

                    case "GN":
                        {
                            var pi = mvm.SelectedProblemViewModel.Problem.GoalNotes.FirstOrDefault(g => g.IEN == cvgIEN);
                            found = pi != null;
                            if (found == false) break;
                            szText = pi.Texts.Value.Replace("\r\n", "");
                            dtSigned = pi.SignedDate;
                            break;
                        }

                    case "VI":
                        {
                            var vi = mvm.SelectedProblemViewModel.Problem.VisitInstructions.FirstOrDefault(v => v.IEN == cvgIEN);
                            found = vi != null;
                            if (found == false) break;
                            szText = vi.Texts.Value.Replace("\r\n", "");
                            dtSigned = vi.SignedDate;
                            break;
                        }

                    case "OB":
                        {
                            var vi = mvm.SelectedProblemViewModel.Problem.OBNotes.FirstOrDefault(v => v.IEN == cvgIEN);
                            found = vi != null;
                            if (found == false) break;
                            szText = vi.Texts.Value.Replace("\r\n", "");
                            dtSigned = vi.SignedDate;
                            break;
                        }
                }
                // Returning from inside the try block skips both the stage dialog and the later
                // sign commands on cvgVm.PVM.
                if (found == false)
                {
                    MessageBox.Show("IEN: " + cvgIEN + " was not found.  Check the CarePlan Type Provided: " + mvm.SelectedProblemViewModel.SelectedGridColumn,
                                    "CVGController " + GetCurrentMethod());
                    return false;
                }

                toRun = "Define " + selectedGridColumn + " Instruction type";
                switch (selectedGridColumn)
                {
                    case "CP":
                    case "GN":
                        {
                            // IType is 2 for CP and 1 for GN, the same rule as in the other
                            // actions.
                            var newCp = new PlanningInstruction
                            {
                                IEN = cvgIEN,
                                ProblemIEN = problemIEN,
                                PatientIEN = _patient.Handle,
                                ProviderIEN = _provider.Handle,
                                EnteredDate = _session.HostDateTime,
                                EnteredByIEN = _provider.Handle,
                                Event = _session.HostDateTime,
                                IType = (InstructionType)(selectedGridColumn.Substring(0, 1) == "C" ? 2 : 1),
                                Texts = { Value = szText },
                                SignedDate = dtSigned
                            };
                            if (selectedGridColumn == "CP")
                            {
                                mvm.SelectedProblemViewModel.SelectedCarePlan = newCp;
                                toRun = "Execute the Sign Dialog";
                                mvm.SelectedProblemViewModel.SignCPCommand.Execute(null);
                            }
                            else if (selectedGridColumn == "GN")
                            {
                                mvm.SelectedProblemViewModel.SelectedGoalNote = newCp;
                                toRun = "Execute the Sign Dialog";
                                mvm.SelectedProblemViewModel.SignGNCommand.Execute(null);
                            }
                        }
                        break;

                    case "VI":
                        {
                            // Unlike DeleteCvg and ReplaceCvg, ProviderName here is the signed-in
                            // provider's Name rather than the visit provider string.
                            var vi = new VisitInstruction
                            {
                                IEN = cvgIEN,
                                VisitIEN = visit.Visit.IEN,
                                VisitDate = visit.Visit.ResolvedVisitDate,
                                Facility = visit.Visit.Location.SIEN,
                                Location = visit.Visit.Location.Str,
                                ProblemIEN = problemIEN,
                                PatientIEN = _patient.Handle,
                                ProviderIEN = _provider.Handle,
                                EnteredDate = _session.HostDateTime,
                                ProviderName = _provider.Name,
                                SignedDate = dtSigned,
                                Texts = { Value = szText }
                            };
                            mvm.SelectedProblemViewModel.SelectedVisitInstruction = vi;
                            toRun = "Execute the Sign Dialog";
                            mvm.SelectedProblemViewModel.SignVICommand.Execute(null);
                        }
                        break;

                    case "OB":
                        {
                            var ob = new VisitInstruction
                            {
                                IEN = cvgIEN,
                                VisitIEN = visit.Visit.IEN,
                                VisitDate = visit.Visit.ResolvedVisitDate,
                                Facility = visit.Visit.Location.SIEN,
                                Location = visit.Visit.Location.Str,
                                ProblemIEN = problemIEN,
                                PatientIEN = _patient.Handle,
                                ProviderIEN = _provider.Handle,
                                EnteredDate = _session.HostDateTime,
                                ProviderName = _provider.Name,
                                SignedDate = dtSigned,
                                Texts = { Value = szText }
                            };
                            mvm.SelectedProblemViewModel.SelectedOBNote = ob;
                            toRun = "Execute the Sign Dialog";
                            // The OB note is selected as SelectedOBNote, and the OB sign command
                            // is the one run here.
                            mvm.SelectedProblemViewModel.SignOBCommand.Execute(null);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
               // Shows the stage, message and stack trace, then swallows the exception, so control
               // continues to the switch below and the method still returns true.
               Utility.ShowError("SignCVG error in section " + toRun + "  Error: " + e.Message + "\r\n\r\nStack Trace: " + e.StackTrace, "SignCVG"); 
            }

            // Runs for every valid code once the try block ends, whether it completed or was
            // caught, unless the not-found branch already returned.
            switch (selectedGridColumn)
            {
                case "CP":
                    cvgVm.PVM.SignCPCommand.Execute(null);
                    break;

                case "GN":
                    cvgVm.PVM.SignGNCommand.Execute(null);
                    break;

                case "VI":
                    cvgVm.PVM.SignVICommand.Execute(null);
                    break;

                case "OB":
                    cvgVm.PVM.SignOBCommand.Execute(null);
                    break;
            }
                        
            // True means the sign commands were reached; their own outcome is not inspected here.
            return true;
        }

        /// <summary>
        /// NoInlining keeps this method in its own stack frame, so frame 1 is the direct caller
        /// whose name goes into dialog captions; a call from SignCvg yields "SignCvg".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCurrentMethod()
        {
            var st = new StackTrace();
            var sf = st.GetFrame(1);
            return sf.GetMethod().Name;
        }

        /// <summary>
        /// Checks, in order, for a session ID, a selected visit and a nonzero problem IEN. The
        /// first failure shows a message captioned with the calling method's name and returns true,
        /// so the caller returns at once. Only zero is rejected for the IEN, so negative values
        /// pass.
        /// </summary>
        private bool BasicsNotDefined(string method, int problemIEN)
        {
            // SessionID is converted to text before the empty test.
            if (string.IsNullOrEmpty(_session.SessionID.ToString()))
            {
                MessageBox.Show("No session information provided.", "CVGController " + method);
                return true;
            }
            // An empty or null VisitID means no visit is selected, and the message asks the user
            // to choose one first.
            if (string.IsNullOrEmpty(_encounter.VisitID))
            {
                MessageBox.Show("Select a visit before accessing the OB Notes, Care Plan, Visit Instructions, and Goal Notes functionality.", "CVGController " + method);
                return true;
            }
            if (problemIEN == 0)
            {
                MessageBox.Show("No Problem ID supplied.", "CVGController " + method);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases each non-null COM handle held since construction; all four are read by the
        /// action methods.
        /// </summary>
        public void Dispose()
        {
            if (_patient != null) Marshal.ReleaseComObject(_patient);
            if (_provider != null) Marshal.ReleaseComObject(_provider);
            if (_encounter != null) Marshal.ReleaseComObject(_encounter);
            if (_session != null) Marshal.ReleaseComObject(_session);
        }
    }
}
