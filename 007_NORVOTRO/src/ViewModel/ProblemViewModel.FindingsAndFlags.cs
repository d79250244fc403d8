/*
 * Supplies the bound commands and properties a problem's view uses: deleting or inactivating its
 * visit instructions, OB notes, goal notes and care plans through modal dialogs, education data,
 * episodicity qualifiers, POV records and finding flags, SNOMED lookups, and injury and inpatient
 * flags. Most properties read or write straight through the Problem model and raise
 * NotifyPropertyChanged. SelectedGridColumn holds the shared choice of which selected item the
 * delete and inactivate commands act on. After a goal note or care plan is removed, the in-unit
 * lists of LoginProviderLatestInfo and ProviderInfo are brought back in step. Several getters also
 * fetch from ProblemRepos or change other properties when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using System.Collections.ObjectModel;
using NORVOTRO.Util;
using System.Windows.Controls;
using NORVOTRO.View;
using NORVOTRO.Model.Repository;
using System.Windows;

namespace NORVOTRO.ViewModel
{    
    public partial class ProblemViewModel:BaseViewModel,ICloseCommandProvider, ISaveCommandProvider, IComparable<ProblemViewModel>
    {
        #region Commands

        /// <summary>
        /// Opens a CarePlanDeleteView for the item picked by SelectedGridColumn and, when the
        /// dialog hands back a result, deletes it through the matching helper; the command is
        /// enabled only while CanDelete is true.
        /// </summary>
        public ICommand DeleteCVGCommand
        {
            get
            {
                return GetCommand("DeleteCVGCommand", cp => 
                {
                    CarePlanDeleteViewModel vm = new CarePlanDeleteViewModel();

                    // The column code picks which Selected item gives the title and text.
                    // LogicalDelete starts as that item's IsSigned value, and whatever the dialog
                    // leaves in it is passed on later. A column matching none of the four codes
                    // opens the dialog with only the query text set.
                    if (SelectedGridColumn == "VI")
                    {
                        vm.Title = "Delete Visit Instruction";
                        vm.LogicalDelete = SelectedVisitInstruction.IsSigned;
                         vm.ItemText = SelectedVisitInstruction.Texts.Value;
                    }
                    else if (SelectedGridColumn == "OB")
                    {
                        vm.Title = "Delete OB Note";
                        vm.LogicalDelete = SelectedOBNote.IsSigned;
                        vm.ItemText = SelectedOBNote.Texts.Value;
                    }
                    else if (SelectedGridColumn == "GN")
                    {
                        vm.Title = "Delete Goal Note";
                        vm.LogicalDelete = SelectedGoalNote.IsSigned;
                        vm.ItemText = SelectedGoalNote.Texts.Value;
                        // Goal notes and care plans both go through DeleteCarePlan in the
                        // callback, so the item's IType is set before the dialog opens.
                        SelectedGoalNote.IType = InstructionType.GoalNote;
                    }
                    else if (SelectedGridColumn == "CP")
                    {
                        vm.Title = "Delete Care Plan";
                        vm.LogicalDelete = SelectedCarePlan.IsSigned;
                        vm.ItemText = SelectedCarePlan.Texts.Value;
                        SelectedCarePlan.IType = InstructionType.CarePlan;
                    }

                    vm.QueryText = string.Format("Delete entry?");

                    CarePlanDeleteView dlg = new CarePlanDeleteView();
                    dlg.Context = vm;

                    // The dialog is closed first in every case; a null result skips all deletion
                    // and list changes.
                    vm.CloseCallback = pr =>
                    {
                        dlg.Close();
                        if (pr != null)
                        {
                            if (SelectedGridColumn == "VI")
                            {
                                // The delete type and other-reason text come from whatever the
                                // user entered in the dialog.
                                DeleteVisitInstruction(SelectedVisitInstruction, vm.LogicalDelete, vm.DeleteType, vm.OtherReason);
                            }
                            else if (SelectedGridColumn == "OB")
                            {
                                DeleteOBNote(SelectedOBNote, vm.LogicalDelete, vm.DeleteType, vm.OtherReason);
                            }
                            else if (SelectedGridColumn == "GN")
                            {
                                DeleteCarePlan(SelectedGoalNote, vm.LogicalDelete, vm.DeleteType, vm.OtherReason);

                                // The deleted goal note, matched by IEN, is removed from both the
                                // login provider's and the shown provider's in-unit lists so
                                // neither list keeps it.
                                PlanningInstruction p1 = LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == SelectedGoalNote.IEN);
                                if (p1 != null)
                                {
                                    LoginProviderLatestInfo.InUnitGoalNotes.Remove(p1);
                                }
                                
                                PlanningInstruction p2 = ProviderInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == SelectedGoalNote.IEN);
                                if (p2 != null)
                                {
                                    ProviderInfo.InUnitGoalNotes.Remove(p2);
                                }

                                // If the shown provider's list is now empty while the login
                                // provider's still has entries, its first entry is copied over.
                                // Example: ProviderInfo holds [A] and LoginProviderLatestInfo
                                // holds [A, B]; deleting A leaves [] and [B], so B is added to
                                // ProviderInfo.
                                if (ProviderInfo.InUnitGoalNotes.Count == 0 && LoginProviderLatestInfo.InUnitGoalNotes.Count != 0)
                                {
                                    ProviderInfo.InUnitGoalNotes.Add(LoginProviderLatestInfo.InUnitGoalNotes[0]);
                                }
                                
                            }
                            else if (SelectedGridColumn == "CP")
                            {
                                // Mirrors the goal note branch, working on the in-unit care plan
                                // lists instead.
                                DeleteCarePlan(SelectedCarePlan, vm.LogicalDelete, vm.DeleteType, vm.OtherReason);

                                PlanningInstruction p1 = LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == SelectedCarePlan.IEN);
                                if (p1 != null)
                                {
                                    LoginProviderLatestInfo.InUnitCarePlans.Remove(p1);
                                }

                                PlanningInstruction p2 = ProviderInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == SelectedCarePlan.IEN);
                                if (p2 != null)
                                {
                                    ProviderInfo.InUnitCarePlans.Remove(p2);
                                }

                                if (ProviderInfo.InUnitCarePlans.Count == 0 && LoginProviderLatestInfo.InUnitCarePlans.Count != 0)
                                {
                                    ProviderInfo.InUnitCarePlans.Add(LoginProviderLatestInfo.InUnitCarePlans[0]);
                                }
                            }
                        }
                    };

                    // ShowDialog blocks until the dialog is closed; UpdateProblemData then runs
                    // whether or not anything was deleted.
                    dlg.ShowDialog();
                    UpdateProblemData();
                }, cp =>
                {
                    return CanDelete;
                });
            }
        }


        /// <summary>
        /// The subtopic list is fetched from the repository once and kept. Each read then marks as
        /// selected the first subtopic whose topic appears, ignoring case, inside the topic of any
        /// of the problem's educations. Marks are only ever set here, never cleared.
        /// </summary>
        public ObservableCollection<EducationRecord> EdSubtopics
        {
            get
            {
                if (_edSubtopics == null)
                {
                    _edSubtopics = ProblemRepos.GetEdSubtopics();
                }

                foreach (EducationRecord edu in Problem.Educations)
                {
                    // The test is education topic contains subtopic topic. Example: an education
                    // "DIABETES MEDICATIONS" against a subtopic "Medications" gives a match once
                    // both are upper-cased.
                    EducationRecord match = _edSubtopics.FirstOrDefault(e => edu.Topic.ToUpper().Contains(e.Topic.ToUpper()));
                    if (match != null)
                        match.IsSelected = true;
                }

                return _edSubtopics;
            }
        }

        public int EducationDuration
        {
            get
            {
                return Problem.EducationDuration;
            }
            set
            {
                Problem.EducationDuration = value;
                NotifyPropertyChanged("EducationDuration");
            }
        }


        /// <summary>
        /// The cached value is a deferred LINQ query, so each enumeration walks the Educations
        /// collection it was built over and yields lines such as "Had X education" from each
        /// NormalizedTopic.
        /// </summary>
        public IEnumerable<string> EducationSummary
        {
            get
            {
                return _educationSummary??(_educationSummary = Problem.Educations.Select(e => "Had " + e.NormalizedTopic + " education"));
            }
        }

        /// <summary>
        /// The grid is enabled for a POV or an inpatient diagnosis; the IsInpatient and
        /// IsInpatientDx setters raise this property's change notice.
        /// </summary>
        public bool EnableInfoGrid
        {
            get
            {
                return IsPOV || IsInpatientDx;
            }
        }

        /// <summary>
        /// Using the problem as a POV needs an outpatient problem with a SNOMED concept ID.
        /// </summary>
        public bool EnableUseAsPOV
        {
            get
            {
                return IsOutpatient && !String.IsNullOrEmpty(SNOMEDConceptID);
            }
        }


        /// <summary>
        /// While the field is null, the getter seeds it from the existing POV for this problem by
        /// matching the POV's EpisodicityTerm against Episodicities by Term. When no POV or no term
        /// matches, the field stays null, so the next read looks again, and ExistingPOVs fetches
        /// from the repository whenever a visit is set.
        /// </summary>
        public NORVOTRO.Model.QualifierRecord SelectedEpisodicity
        {
            get
            {
                if (this._selectedEpisodicity == null)
                {
                    POVRecord existingPOV = ExistingPOVs.FirstOrDefault(t=>t.ProblemIEN == this.Problem.IEN);
                    if(existingPOV != null)
                        _selectedEpisodicity = this.Episodicities.FirstOrDefault(e => e.Term == existingPOV.EpisodicityTerm);
                }
                
                return _selectedEpisodicity;
            }
            set
            {
                // The value is matched back to the instance in Episodicities by Term, so the
                // selected item is the list's own object. A null value or one with no match leaves
                // the field null and adds no qualifier.
                _selectedEpisodicity = value == null ? null : this.Episodicities.FirstOrDefault(e => e.Term == value.Term);
                // A selection with an empty Term adds no qualifier, but the change notice is
                // raised in every case.
                if (_selectedEpisodicity != null && !String.IsNullOrEmpty(_selectedEpisodicity.Term))
                {
                    this.AddQualifier(value);
                }
                NotifyPropertyChanged("SelectedEpisodicity");
            }
        }


        public EpisodicityResolution EpisodicityResolution
        {
            // Built over Episodicities on first read; setting null makes the next read build a new
            // one.
            get { return _episodicityResolution ?? (_episodicityResolution = new EpisodicityResolution(this.Episodicities)); }
            set { _episodicityResolution = value; }
        }


        public NORVOTRO.Model.QualifierRecord EpisodicitySaved
        {
            get
            {
                // When the problem has qualifiers, the first entry of Qualifiers with Type "E"
                // replaces the cached value. Otherwise, or with no such entry, the last cached or
                // assigned value is returned.
                if (this.Problem.Qualifiers != null && this.Problem.Qualifiers.Count > 0)
                {
                    var result = Qualifiers.Find(qr => qr.Type == "E");
                    if (result != null)
                    {
                        _episodicitySaved = result;
                    }

                }
                return _episodicitySaved;
            }
            set
            {
                _episodicitySaved = value;
                // Only a non-empty Term is added as a qualifier; the value itself is stored either
                // way.
                if (!String.IsNullOrEmpty(value.Term))
                {
                    this.AddQualifier(value);
                }
                NotifyPropertyChanged("Episodicity");
            }
        }



        public IList<POVRecord> ExistingPOVs
        {
            // Reading this with a visit set fetches the POVs for Encounter.IEN again each time.
            // When one belongs to this problem, its provider text, primary flag and finding flag
            // are copied into this view model.
            get
            {
                // With no visit, the last fetched list is returned, or an empty list if none was fetched.
                if (this.VisitContext.Visit == null)
                    return _existingPOVs ?? new List<POVRecord>();
                _existingPOVs = ProblemRepos.GetPOVs(Encounter.IEN);
                POVRecord active_pov = _existingPOVs.FirstOrDefault(e => e.ProblemIEN == this.Problem.IEN);
                if (active_pov != null)
                {
                    POVProviderText = active_pov.POVProviderText;
                    IsPrimaryPOV = active_pov.IsPrimaryPOV;
                    // The first ";" piece of the POV's finding flag is compared with each header's
                    // SIEN. Setting these flags through their setters also writes
                    // Problem.FindingSNOMEDConceptID. Example: a piece equal to
                    // FindingAbnormalHeader.SIEN gives FindingNormal false and FindingAbnormal
                    // true. A piece matching neither header leaves all three flags false, so
                    // HasFinding is false.
                    FindingNormal = active_pov.FindingFlag.Piece(";", 1) == FindingNormalHeader.SIEN;
                    FindingAbnormal = active_pov.FindingFlag.Piece(";", 1) == FindingAbnormalHeader.SIEN;
                    FindingUnspecified = false;
                    // The finding setters raise their own notices, so only IsPrimaryPOV is
                    // announced here.
                    NotifyPropertyChanged("IsPrimaryPOV");
                }

                return _existingPOVs;
            }
        }

        /// <summary>
        /// Returns a new, unstored POVRecord when this problem has no POV, so callers always get an
        /// object; each read goes through ExistingPOVs and its fetch.
        /// </summary>
        public POVRecord ActivePOV
        {
            get
            {
                POVRecord pov = this.ExistingPOVs.FirstOrDefault(ap => ap.ProblemIEN == Problem.IEN);
                if (pov == null)
                {
                    return new POVRecord();
                }
                return pov;
            }
        }

        public ICommand FilterProviderTabsFromDialogCommand
        {
            get
            {
                // Always enabled; it filters the provider tabs first and then updates the unit
                // info series.
                return GetCommand("FilterProviderTabsFromDialog", cp => 
                {
                    FilterProviderTabs();
                    UpdateUnitInfoSeries();
                    
                }, cp =>
                {
                    return true;
                });
            }
        }


        public bool FindingAbnormal
        {
            get
            {
                return _findingAbnormal;
            }
            // Setting true writes the abnormal header's SIEN into the problem's finding concept
            // ID. Setting false leaves the ID as it is, and the other two finding flags are not
            // cleared here, so keeping only one flag set is up to the caller.
            set
            {
                _findingAbnormal = value;
                if(_findingAbnormal)
                    this.Problem.FindingSNOMEDConceptID = FindingAbnormalHeader.SIEN;
                NotifyPropertyChanged("FindingAbnormal");
            }
        }

        public StringId FindingAbnormalHeader
        {
            // Headers and hints are read through from MVM on every access; nothing is stored here.
            get { return MVM.FindingAbnormalHeader; }
        }

        public string FindingAbnormalHint
        {
            get { return MVM.FindingAbnormalHint; }
        }


        public bool FindingNormal
        {
            get
            {
                return _findingNormal;
            }
            // Same rule as FindingAbnormal: true writes the normal header's SIEN, false changes
            // nothing on the problem.
            set
            {
                _findingNormal = value;
                if (_findingNormal)
                    this.Problem.FindingSNOMEDConceptID = FindingNormalHeader.SIEN;
                NotifyPropertyChanged("FindingNormal");
            }
        }

        public StringId FindingNormalHeader
        {
            get { return MVM.FindingNormalHeader; }
        }

        public string FindingNormalHint
        {
            get { return MVM.FindingNormalHint; }
        }


        public List<QualifierRecord> FindingSites
        {
            // The list is fetched again whenever the cached one is empty, so an empty repository
            // result is requested on every read. The getter reads Count, so the field must never
            // be null.
            get
            {
                if (this._findingSites.Count == 0)
                {
                    this._findingSites = ProblemRepos.GetFindingSites();
                }
                
                return _findingSites;
            }
            set
            {
                _findingSites = value;
            }
        }


        public bool FindingUnspecified
        {
            get
            {
                return _findingUnspecified;
            }
            // Setting true stores the literal "@" as the finding concept ID; false leaves the ID
            // unchanged.
            set
            {
                _findingUnspecified = value;
                if (_findingUnspecified)
                    this.Problem.FindingSNOMEDConceptID = "@";
                NotifyPropertyChanged("FindingUnspecified");
            }
        }

        public StringId FindingUnspecifiedHeader
        {
            get { return MVM.FindingUnspecifiedHeader; }
        }

        public string FindingUnspecifiedHint
        {
            get { return MVM.FindingUnspecifiedHint; }
        }

        public string FirstComment
        {
            get;
            set;
        }

        public ICommand GetSCTCommand
        {
            get
            {
                // Looks up a SNOMED mapping for Problem.ICD through the service found by ProgID.
                // The reply is caret-delimited: piece 1 goes to the description ID, piece 2 to the
                // concept ID and piece 3 to the description. Pieces 1 and 2 must both be non-empty
                // for anything to be assigned.
                return GetCommand("GetSCTCommand", _ =>
                {
                    //perform LookupICD9ToSNOMD
                    try
                    {
                        BEHSNMDSvc.SNMDSVC service = (BEHSNMDSvc.SNMDSVC)(Session.FindServiceByProgID("BEHSNMDSVC.SNMDSVC"));
                        string returnString = service.ExecuteICD9toSNMD(Problem.ICD, "", "");

                        if (returnString.Piece("^", 1) != "" && returnString.Piece("^", 2) != "")
                        {
                            // When the duplicate check is true, the command returns at once:
                            // nothing is assigned and no "Problem" notice is raised.
                            if (MVM.IsSNOMEDConceptIDDuplicate(returnString.Piece("^", 2), this.Problem))
                            {
                                return;                                
                            }

                                Problem.SNOMEDDescID = returnString.Piece("^", 1);
                                SNOMEDConceptID = returnString.Piece("^", 2);
                                SNOMEDDesc = returnString.Piece("^", 3);
                            }
                         // Raised whenever the duplicate check did not return early, including
                         // when the reply had empty pieces and nothing changed.
                         NotifyPropertyChanged("Problem");  
                    }
                    catch(Exception ex)
                    {
                        // Any failure, such as the service not being found or a cast or null
                        // error, is shown as a message rather than thrown.
                        ShowMessage(ex.Message, "Get SCT Error");
                    }
                },
                 _ =>
                 {
                     // Enabled only while IsHistoricalData is true.
                     return IsHistoricalData; 
                 });
            }
        }

        public ICommand GetSNOMEDCommand
        {
            get
            {
                return GetCommand("GetSNOMEDCommand", param =>
                {
                    try
                    {

                        // The parameter's ToString value is passed to GetSNOMED; a null parameter
                        // throws, and the catch below shows the error. When the lookup succeeds in
                        // add mode, the view model switches to edit mode, sets ChangeToEdit and
                        // calls CloseCallback with null.
                        if (GetSNOMED(param.ToString()))
                        {
                            if (this.InAddMode)
                            {
                                this.InEditMode = true;
                                this.ChangeToEdit = true;

                                CloseCallback(null);
                            }
                        }
                        // Runs after a lookup whether it succeeded or not, but is skipped when an
                        // exception is thrown.
                        DoEvents();

                    }
                    catch (Exception ex)
                    {
                        ShowMessage(ex.Message, "GetSNOMED Error");
                    }
                },
                    _ =>
                    {
                        return true;
                    });
            }
        }

        public ObservableCollection<PlanningInstruction> GoalNotes
        {
            get
            {
                return Problem.GoalNotes;
            }
            set
            {
                Problem.GoalNotes = value;
                NotifyPropertyChanged("GoalNotes");
            }
        }

        /// <summary>
        /// Reading this property has side effects: with no educations, it clears comprehension
        /// level, duration and readiness and announces each. EducationDuration's own setter also
        /// announces it, so that notice is raised twice.
        /// </summary>
        public bool HasAnyEducation
        {
            get
            {
                bool hasAnyEducation;

                hasAnyEducation = this.Problem.Educations.Any();
                if (!hasAnyEducation)
                {
                    this.ComprehensionLevel = null;
                    this.EducationDuration = 0;
                    this.ReadinessString = null;
                    this.NotifyPropertyChanged("ComprehensionLevel");
                    this.NotifyPropertyChanged("EducationDuration");
                    this.NotifyPropertyChanged("ReadinessString");
                }

                return hasAnyEducation;
            }
        }


        public bool HasClinicalCourses
        {
            get
            {
                return _hasClinicalCourses;
            }
            set
            {
                _hasClinicalCourses = value;
                NotifyPropertyChanged("HasClinicalCourses");
            }
        }

        public bool HasFinding
        {
            get
            {
                // Derived from the three finding flags; it raises no change notice of its own.
                return FindingNormal || FindingAbnormal || FindingUnspecified;
            }
        }


        public bool HasFindingSites
        {
            get
            {
                return _hasFindingSites;
            }
            set
            {
                _hasFindingSites = value;
                NotifyPropertyChanged("HasFindingSites");
            }
        }

        public bool HasInstructions
        {
            get
            {
                // True when any of the four instruction collections has entries; all four must be
                // non-null.
                return this.CarePlans.Count > 0 || this.GoalNotes.Count > 0 || this.VisitInstructions.Count > 0 || this.SummaryAll.Count > 0;
            }
        }

        public bool HasSNOMED
        {
            get
            {
                // False when the problem or its SNOMED description is null, or the description
                // starts with "*". Otherwise true only for a non-empty concept ID. Example:
                // description "*X" with concept ID "123" gives false.
                if (this.Problem == null || this.Problem.SNOMEDDesc == null)
                    return false;
                else if (this.Problem.SNOMEDDesc.StartsWith("*"))
                    return false;
                else return !String.IsNullOrEmpty(this.Problem.SNOMEDConceptID);
            }
        }

        public string HintText { get; set; }
        
        public bool ImpreciseOnset
        {
            get
            {
                // Null checks on Injury and Onset make this false rather than throwing when either
                // is missing.
                return Problem.Injury != null && Problem.Injury.Onset != null && Problem.Injury.Onset.Imprecise;
            }
        }

        public ICommand InactivateCVGCommand
        {
            get
            {
                // Asks for confirmation, and for goal notes and care plans also asks for a
                // comment, before setting the item's status to "I". It is enabled only while
                // CanInactivate is true.
                return GetCommand("InactivateCVGCommand", cp => 
                {
                    ConfirmDialogViewModel vm = new ConfirmDialogViewModel();

                    if (SelectedGridColumn == "VI")
                    {
                        vm.Title = "Inactivate Visit Instruction?";
                        vm.ItemDesc = SelectedVisitInstruction.Texts.Value;
                        vm.GetComment = false;
                    }
                    else if (SelectedGridColumn == "GN")
                    {
                        vm.Title = "Inactivate Goal Note?";
                        vm.ItemDesc = SelectedGoalNote.Texts.Value;
                        vm.GetComment = true;
                    }
                    else if (SelectedGridColumn == "CP")
                    {
                        vm.Title = "Inactivate Care Plan?";
                        vm.ItemDesc = SelectedCarePlan.Texts.Value;
                        vm.GetComment = true;
                    }

                    vm.Message = "Are you sure that you wish to Inactivate ?";

                    ConfirmDialogView dlg = new ConfirmDialogView();
                    dlg.Context = vm;

                    vm.CloseCallback = cd =>
                    {
                        dlg.Close();

                        if (cd)
                        {
                            // Only "GN" and "CP" change a status. "VI" and any other column fall
                            // through, but the reload and notices below still run.
                            switch (SelectedGridColumn)
                            {
                                case "GN":
                                    OperationResult res1 = ProblemRepos.ChangeCarePlanStatus(SelectedGoalNote, "I", vm.Comment);
                                    // StatusOk is nullable and only an explicit false counts as
                                    // failure. A null status is handled like success and the list
                                    // cleanup runs.
                                    if (res1.StatusOk != null && !(bool)res1.StatusOk)
                                    {
                                        ShowMessage(res1.Message, "Error Inactivating Goal Note");
                                    }
                                    else
                                    {
                                        // Same two-list update as in the delete command: remove by
                                        // IEN from both lists, then fill an emptied ProviderInfo
                                        // list from the login provider's first entry.
                                        PlanningInstruction p1 = LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == SelectedGoalNote.IEN);
                                        if (p1 != null)
                                        {
                                            LoginProviderLatestInfo.InUnitGoalNotes.Remove(p1);
                                        }
                                        PlanningInstruction p2 = ProviderInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == SelectedGoalNote.IEN);
                                        if (p2 != null)
                                        {
                                            ProviderInfo.InUnitGoalNotes.Remove(p2);
                                        }
                                        if (ProviderInfo.InUnitGoalNotes.Count == 0 && LoginProviderLatestInfo.InUnitGoalNotes.Count != 0)
                                        {
                                            ProviderInfo.InUnitGoalNotes.Add(LoginProviderLatestInfo.InUnitGoalNotes[0]);
                                        }
                                    }
                                    break;
                                case "CP":
                                    OperationResult res2 = ProblemRepos.ChangeCarePlanStatus(SelectedCarePlan, "I", vm.Comment);
                                    if (res2.StatusOk != null && !(bool)res2.StatusOk)
                                    {
                                        ShowMessage(res2.Message, "Error Inactivating Care Plan");
                                    }
                                    else
                                    {
                                        PlanningInstruction p1 = LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == SelectedCarePlan.IEN);
                                        if (p1 != null)
                                        {
                                            LoginProviderLatestInfo.InUnitCarePlans.Remove(p1);
                                        }

                                        PlanningInstruction p2 = ProviderInfo.InUnitCarePlans.FirstOrDefault(g => g.IEN == SelectedCarePlan.IEN);
                                        if (p2 != null)
                                        {
                                            ProviderInfo.InUnitCarePlans.Remove(p2);
                                        }
                                        if (ProviderInfo.InUnitCarePlans.Count == 0 && LoginProviderLatestInfo.InUnitCarePlans.Count != 0)
                                        {
                                            ProviderInfo.InUnitCarePlans.Add(LoginProviderLatestInfo.InUnitCarePlans[0]);
                                        }
                                    }
                                    break;
                                case "VI":
                                    break;
                                default:
                                    break;
                            }
                            // After any confirmation, even a failed status change, the problem is
                            // reloaded, its instruction collections are rebuilt, the problem list
                            // is refreshed and every instruction list is announced.
                            Problem = MVM.LoadProblem(Problem);

                            RePopulateCVGs();
                            MVM.RefreshProblems();
                            
                            NotifyPropertyChanged("GoalNotes");
                            NotifyPropertyChanged("CarePlans");
                            NotifyPropertyChanged("VisitInstructions");
                            NotifyPropertyChanged("OBNotes");
                            NotifyPropertyChanged("CarePlanningActivities");
                            NotifyPropertyChanged("Problem");
                        }
                    };

                    // A declined confirmation closes the dialog with no reload.
                    dlg.ShowDialog();
                }, cp =>
                {
                    return CanInactivate;
                });
            }
        }

        public string InjuryEpisodicity
        {
            get
            {
                // An empty string stands for no injury record.
                if (Problem.Injury == null)
                    return String.Empty;
                else
                    return Problem.Injury.Episodicity;
            }
            set
            {
                if (Problem.Injury != null)
                {
                    Problem.Injury.Episodicity = value;
                }
                else
                {
                    // With no injury record, setting an episodicity creates one holding only that
                    // value, which makes IsInjury true.
                    Problem.Injury = new InjuryRecord { Episodicity = value };
                }
                NotifyPropertyChanged("InjuryEpisodicity");
                NotifyPropertyChanged("IsFirstvisit");
                NotifyPropertyChanged("IsRevisit");
            }
        }
        
        public bool IsAsthmaRelated
        {
            get
            {
                //only get classifications if the checkbox is checked
                if (Problem.IsAsthmaRelated)
                {
                    if (AsthmaClassifications == null || AsthmaClassifications.Count == 0)
                        AsthmaClassifications = ProblemRepos.GetAsthmaClassifications(Problem.ICD, Problem.SNOMEDDescID);
                }
                return Problem.IsAsthmaRelated;
            }
            set
            {
                Problem.IsAsthmaRelated = value;
                NotifyPropertyChanged("IsAsthmaRelated");
            }
        }

        public bool IsClosing
        {
            get;
            private set;
        }

        public bool IsDBInpatientDx
        {
            get { return Problem.IsDBInpatientDx; }
        }


        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                // Instructions are populated each time true is assigned, even when the value was
                // already true.
                if (this.IsExpanded)
                    this.PopulateInstructions();
                NotifyPropertyChanged("IsExpanded");
            }
        }
        
        public bool IsFemale
        {
            get
            {
                // Only an exact "F" counts as female.
                return this.Patient.Sex == "F";
            }
        }

        public bool IsFirstvisit
        {
            get
            {
                // Only "REVISIT" gives false. No injury record, or any other text, gives true.
                if (Problem.Injury != null)
                {
                    if (Problem.Injury.Episodicity == "FIRST VISIT")
                    {
                        return true;
                    }
                    else if (Problem.Injury.Episodicity == "REVISIT")
                    {
                        return false;
                    }
                }

                //If there is no injury episodicity, we default to true
                return true;
            }
            set
            {
                // Setting this creates an injury record when none exists, and it raises no change
                // notice.
                if (Problem.Injury != null)
                {
                    Problem.Injury.Episodicity = value ? "FIRST VISIT" : "REVISIT";
                }
                else
                {
                    Problem.Injury = new InjuryRecord { Episodicity = value ? "FIRST VISIT" : "REVISIT" };
                }
            }
        }

        public bool IsInjury
        {
            get { return Problem.Injury != null; }
            set
            {
                // Setting true first defaults the episodicity to "FIRST VISIT" through
                // InjuryEpisodicity, whose setter may itself create a bare record. It then
                // replaces Problem.Injury with a record built from the resolved onset, place,
                // association, description and ID. The episodicity is read before the replacement,
                // so it carries over, while the other fields of any earlier record are lost.
                if (value == true)
                {
                    if (String.IsNullOrEmpty(InjuryEpisodicity))
                    {
                        InjuryEpisodicity = "FIRST VISIT";
                    }
                    Problem.Injury = new InjuryRecord { Onset = this.ResolvedInjuryOnset, Episodicity = InjuryEpisodicity, Place = this.ResolvedInjuryPlace, AssociatedWith = this.ResolvedInjuryAssociatedWith, Cause = this.ResolvedInjuryDescription, Code = this.ResolvedInjuryID };
                }
                if (value == false)
                {
                    // Setting false drops the whole injury record, episodicity included.
                    Problem.Injury = null;
                }
                NotifyPropertyChanged("IsPOV");
                NotifyPropertyChanged("IsNonInjuryPOV");
                NotifyPropertyChanged("IsInjury");
                NotifyPropertyChanged("IsInjuryPOV");
                NotifyPropertyChanged("IsTaxonomyInjury");
            }
        }

        public bool IsInjuryPOV
        {
            get
            {
                return this.IsInjury && this.IsPOV;
            }
        }

        public bool IsInpatient
        {
            get
            {
                return Problem.IsInpatient;
            }
            set
            {
                // The value is written and announced only when it changes. IsOutpatient, its
                // negation, gets no notice of its own.
                if (value != Problem.IsInpatient)
                {
                    Problem.IsInpatient = value;
                    NotifyPropertyChanged("IsInpatient");
                    NotifyPropertyChanged("EnableInfoGrid");
                }
            }
        }

        public bool IsInpatientDx
        {
            get
            {
                return Problem.IsInpatientDx;
            }
            set
            {
                // Unlike IsInpatient, this writes and announces even when the value is unchanged.
                Problem.IsInpatientDx = value;
                NotifyPropertyChanged("IsInpatientDx");
                NotifyPropertyChanged("EnableInfoGrid");
            }
        }
        
        public bool InAddMode
        {
            get
            {
                // Derived from InEditMode. The InEditMode setter announces only "InEditMode", and
                // only when the value really changes.
                return !InEditMode;
            }
        }


        public bool InEditMode
        {
            get
            {
                return _inEditMode;
            }

            set
            {
                if (value != _inEditMode)
                {
                    _inEditMode = value;
                    NotifyPropertyChanged("InEditMode");
                }
            }
        }

        public bool IsNonInjuryPOV
        {
            // A POV problem with no injury record; IsInjury's setter raises this property's
            // notice.
            get { return !IsInjury && IsPOV; }
        }

        public bool IsOutpatient
        {
            get { return !IsInpatient; }
        }
        #endregion
    }
}
