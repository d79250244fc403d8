/*
 * Backs the problem editor's bindings for qualifiers, care-planning rows, summaries and unit
 * sharing. It also holds the sign and delete logic for those rows. Most properties pass straight
 * through to the loaded Problem and raise change notifications, while a few rebuild their text or
 * collections on every read. Qualifier edits go through a modal selection dialog that works on
 * deep copies and only writes back from its close callback. Which row kind the sign, delete,
 * replace and inactivate rules look at is chosen by SelectedGridColumn ("GN", "CP", "VI" or "OB"),
 * so the grid must set that column before those rules are read. Signing queues a row with ESig
 * under the key "ProblemIEN|ItemIEN", and deletes go to the repository before the local lists are
 * trimmed and the problem is reloaded.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View;
using FENLEVEL.VC.Common;

#endregion

namespace NORVOTRO.ViewModel
{
    public partial class ProblemViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider, IComparable<ProblemViewModel>
    {
        #region Properties

        /// <summary>
        /// The setter only stores a value; the next get rebuilds _selectedFindingSites from the
        /// qualifiers of Type "F" and overwrites it. For example, finding sites "Arm" and "Leg"
        /// give "__Finding Site__\r\nArm\r\nLeg".
        /// </summary>
        public string SelectedFindingSites
        {
            set
            {
                _selectedFindingSites = value;
                NotifyPropertyChanged("SelectedFindingSites");
            }
            get
            {
                // The emptiness test looks at Problem.Qualifiers, but the filter below reads
                // Qualifiers. On this early path HasFindingSites is not updated and keeps its
                // previous value.
                if (Problem.Qualifiers == null || Problem.Qualifiers.Count <= 0)
                {
                    _selectedFindingSites = "None selected";
                    return _selectedFindingSites;
                }

                List<QualifierRecord> findingSitesList =
                    Qualifiers.FindAll(qr => qr.Type == "F");

                if (findingSitesList.Count > 0)
                {
                    _selectedFindingSites = "__Finding Site__";
                    foreach (QualifierRecord findSit in findingSitesList)
                        _selectedFindingSites += "\r\n" + findSit.Term;
                }
                else
                {
                    // With no finding site chosen, the text tells apart an empty pick list ("No
                    // data") from a list that has entries but none chosen ("None selected").
                    _selectedFindingSites = (FindingSites.Count == 0 ? "No data" : "None selected");
                }

                // This is set on every read, so HasFindingSites only follows the qualifiers after
                // this getter has been evaluated.
                HasFindingSites = findingSitesList.Count > 0;

                return _selectedFindingSites;
            }
        }

        public PlanningInstruction SelectedGoalNote
        {
            get { return _selectedGoalNote; }
            set
            {
                _selectedGoalNote = value;
                NotifyPropertyChanged("SelectedGoalNote");
            }
        }

        public string SelectedGridColumn { get; set; }

        /// <summary>
        /// Reads and writes go straight to Problem.Treatments. The setter also rebuilds the cached
        /// treatment summary and the care-planning grids, so the value must not be null.
        /// </summary>
        public List<TreatmentRecord> SelectedTreatments
        {
            get { return Problem.Treatments; }
            set
            {
                Problem.Treatments = value;
                NotifyPropertyChanged("SelectedTreatments");
                // Select is deferred, so the cached summary is a query over this exact list
                // instance and is re-run each time it is enumerated.
                _treatmentSummary = value.Select(t => t.SNOMEDDesc);
                RePopulateCVGs();
            }
        }

        public VisitInstruction SelectedVisitInstruction
        {
            get { return _selectedVisitInstruction; }
            set
            {
                _selectedVisitInstruction = value;
                NotifyPropertyChanged("SelectedVisitInstruction");
            }
        }

        public VisitInstruction SelectedOBNote
        {
            get { return _selectedOBNote; }
            set
            {
                _selectedOBNote = value;
                NotifyPropertyChanged("SelectedOBNote");
            }
        }

        public ObservableCollection<Service> Services
        {
            get { return Problem.Services; }
        }

        /// <summary>
        /// Clones every clinical course so the dialog can tick and untick freely; ClinicalCourses
        /// is only replaced when the dialog hands back a non-null list.
        /// </summary>
        public ICommand SetClinicalCoursesCommand
        {
            get
            {
                return GetCommand("SetClinicalCoursesCommand",
                                  obj =>
                                  {
                                      try
                                      {
                                          List<QualifierRecord> clonedQr =
                                              new List<QualifierRecord>(ClinicalCourses.Count);

                                          ClinicalCourses.ForEach(item => clonedQr.Add(item.DeepCopy()));
                                          CheckTheBoxOnExistingQualifiers(clonedQr);
                                          var vm = new QualifiersSelectionViewModel
                                          {
                                              QualifierRecords = clonedQr,
                                              Title = "Select Clinical Courses"
                                          };
                                          QualifiersSelectionView dlg = new QualifiersSelectionView { Context = vm };

                                          // The dialog's view model calls this with the chosen
                                          // list, or with null to cancel. The dialog is closed
                                          // first, and a null list leaves every field untouched.
                                          vm.CloseCallback = (List<QualifierRecord> qr) =>
                                          {
                                              dlg.Close();

                                              if (qr != null)
                                              {
                                                  ProcessCheckedQualifiers(qr);
                                                  ClinicalCourses = qr;
                                                  // Unlike the finding-site path, clinical courses are
                                                  // also pushed back into the view model's qualifiers
                                                  // before the display text is refreshed.
                                                  SynchronizeQualifiersWithProblemViewModel();
                                                  NotifyPropertyChanged("SelectedClinicalCourses");
                                              }
                                          };
                                          dlg.ShowDialog();
                                      }
                                      catch (Exception e)
                                      {
                                          // Exceptions from building or opening the dialog are
                                          // shown in a message box instead of leaving the command.
                                          ShowMessage(e.Message, "Clinical Course Selection Error");
                                      }
                                  },
                                  _ => true);
            }
        }

        /// <summary>
        /// Follows the same copy, dialog and callback flow as the clinical courses command. Raising
        /// SelectedFindingSites makes that getter rebuild its text from the new qualifiers.
        /// </summary>
        public ICommand SetFindingSitesCommand
        {
            get
            {
                return GetCommand("SetFindingSitesCommand",
                                  obj =>
                                  {
                                      try
                                      {
                                          // As for clinical courses, the dialog works on deep
                                          // copies, so cancelling it leaves FindingSites unchanged.
                                          List<QualifierRecord> clonedQr =
                                              new List<QualifierRecord>(FindingSites.Count);

                                          FindingSites.ForEach(item => clonedQr.Add(item.DeepCopy()));
                                          CheckTheBoxOnExistingQualifiers(clonedQr);
                                          var vm = new QualifiersSelectionViewModel
                                          {
                                              QualifierRecords = clonedQr,
                                              Title = "Select Finding Sites"
                                          };
                                          QualifiersSelectionView dlg = new QualifiersSelectionView { Context = vm };

                                          vm.CloseCallback = (List<QualifierRecord> qr) =>
                                          {
                                              dlg.Close();
                                              if (qr != null)
                                              {
                                                  ProcessCheckedQualifiers(qr);
                                                  FindingSites = qr;
                                                  NotifyPropertyChanged("SelectedFindingSites");
                                              }
                                          };
                                          dlg.ShowDialog();
                                      }
                                      catch (Exception e)
                                      {
                                          ShowMessage(e.Message, "Get Finding Sites Error");
                                      }
                                  },
                                  _ => true);
            }
        }

        /// <summary>
        /// Gets the severity list for the combo box selection.  There is no mechanism for
        /// searching a large list of severities, so GetSeverities gets a small list to avoid
        /// this work. When that mechanism is established, the methods here can change 
        /// to get the appropriate list.
        /// </summary>
        public List<QualifierRecord> Severities
        {
            get
            {
                // Loads once: the blank record appended below keeps the count above zero, so the
                // repository is only asked again if an empty list is assigned through the setter.
                if (_severities.Count == 0)
                {
                    _severities = ProblemRepos.GetSeverities();

                    // The blank entry (Term "", IEN 0) gives the combo box a no-severity choice;
                    // the Severity setter does not add it as a qualifier.
                    QualifierRecord qr = new QualifierRecord {Term = "", IEN = 0};
                    _severities.Add(qr);
                }
                return _severities;
            }
            set { _severities = value; }
        }

        public QualifierRecord Severity
        {
            // Prefers the qualifier of Type "S" on the problem; without one the last stored
            // _severity is kept. Each read also rewrites SeverityText, which raises its own
            // notification.
            get
            {
                if (Problem.Qualifiers != null && Problem.Qualifiers.Count > 0)
                {
                    QualifierRecord qr = Qualifiers.Find(q => q.Type == "S");
                    if (qr != null)
                    {
                        _severity = qr;
                    }
                }

                SeverityText = _severity.Term;
                return _severity;
            }
            set
            {
                _severity = value;
                SeverityText = value.Term;
                // Choosing the blank entry updates the text but adds no qualifier, and nothing
                // here removes a severity qualifier that is already on the problem.
                if (!String.IsNullOrEmpty(value.Term))
                    AddQualifier(value);
                NotifyPropertyChanged("Severity");
            }
        }

        public string SeverityText
        {
            get { return _severityText; }
            set
            {
                // The prefix is added on every set, so callers pass the bare term; for example,
                // "Moderate" is stored as "Severity: Moderate".
                _severityText = "Severity: " + value;
                NotifyPropertyChanged("SeverityText");
            }
        }

        public bool ShowAbNorm
        {
            // Shown only when the problem asks for an abnormal flag and is also being used as a
            // purpose of visit.
            get { return Problem.RequireAbNorm && IsPOV; }
        }

        public ICommand ShowDataGridDetailCommand
        {
            get
            {
                // Enabled when any of the four row sources has data. SummaryAll builds a new
                // collection each time this check runs.
                return GetCommand("ShowDataGridDetailCommand",
                                  ShowDataGridDetail,
                                  _ =>
                                  CarePlans.Count > 0 || GoalNotes.Count > 0 || VisitInstructions.Count > 0 ||
                                  SummaryAll.Count > 0);
            }
        }

        public ICommand SignCPCommand
        {
            get
            {
                return GetCommand("SignCPCommand",
                                  cp =>
                                  {
                                      // Row is signed only if it is selected, is not the -99999
                                      // row, is still unsigned and is not already queued. The
                                      // Exist check keeps the same "ProblemIEN|ItemIEN" key from
                                      // being added twice; for example, problem 512 with care plan
                                      // 17 uses "512|17".
                                      if (SelectedCarePlan != null && SelectedCarePlan.IEN != -99999 &&
                                          SelectedCarePlan.IsUnSigned &&
                                          !ESig.Exist((int) RPCExtendedFileTypes.BEHOPNP, Problem.IEN + "|" +
                                                                                          SelectedCarePlan.IEN))
                                      {
                                          // Queues the care plan in the packaged state, with its
                                          // text passed through MaxStr(80) as the item
                                          // description.
                                          ESig.Add((int) RPCExtendedFileTypes.BEHOPNP,
                                                   Problem.IEN + "|" + SelectedCarePlan.IEN,
                                                   SelectedCarePlan.Texts.Value.MaxStr(80),
                                                   "Care Plan Instruction",
                                                   BEHESigService.TxSignState.BES_Packaged);
                                          // If the review does not confirm, the entry just added
                                          // is removed so no half-queued item stays behind for
                                          // this key.
                                          if (!ESig.ReviewItems((int) RPCExtendedFileTypes.BEHOPNP,
                                                                Problem.IEN + "|" + SelectedCarePlan.IEN))
                                          {
                                              ESig.Remove((int) RPCExtendedFileTypes.BEHOPNP,
                                                          Problem.IEN + "|" + SelectedCarePlan.IEN);
                                              return;
                                          }

                                          // Refreshes the grids only after a confirmed review, so
                                          // they show the new signature state.
                                          RePopulateCVGs();
                                      }
                                  },
                                  cp => CanSign);
            }
        }

        public ICommand SignGNCommand
        {
            get
            {
                return GetCommand("SignGNCommand",
                                  cp =>
                                  {
                                      // Same guard, queue, review and rollback sequence as care
                                      // plans, but with the goal-note file type and the "Goal
                                      // Note" label.
                                      if (SelectedGoalNote != null && SelectedGoalNote.IEN != -99999 &&
                              SelectedGoalNote.IsUnSigned &&
                                          !ESig.Exist((int) RPCExtendedFileTypes.BEHOPNG,
                                                      Problem.IEN + "|" + SelectedGoalNote.IEN))
                                      {
                                          ESig.Add((int) RPCExtendedFileTypes.BEHOPNG,
                                                   Problem.IEN + "|" + SelectedGoalNote.IEN,
                                                   SelectedGoalNote.Texts.Value.MaxStr(80),
                                                   "Goal Note",
                                                   BEHESigService.TxSignState.BES_Packaged);
                                          if (!ESig.ReviewItems((int) RPCExtendedFileTypes.BEHOPNG,
                                                                Problem.IEN + "|" + SelectedGoalNote.IEN))
                                          {
                                              ESig.Remove((int) RPCExtendedFileTypes.BEHOPNG,
                                                          Problem.IEN + "|" + SelectedGoalNote.IEN);
                                              return;
                                          }

                                          RePopulateCVGs();
                                      }
                                  },
                                  cp => CanSign);
            }
        }

        public ICommand SignVICommand
        {
            get
            {
                return GetCommand("SignVICommand",
                                  cp =>
                                  {
                                      // Visit instructions use -88888 as the excluded row and must
                                      // also belong to the current encounter. CanSign does not
                                      // check the visit, so the command can be enabled for an
                                      // older visit's unsigned instruction and then do nothing.
                                      if (SelectedVisitInstruction != null && SelectedVisitInstruction.IEN != -88888 &&
                                          SelectedVisitInstruction.IsUnSigned &&
                                          SelectedVisitInstruction.VisitIEN == Encounter.IEN &&
                                          !ESig.Exist((int) RPCExtendedFileTypes.BEHOPVI,
                                                      Problem.IEN + "|" + SelectedVisitInstruction.IEN))
                                      {
                                          // Queues under the visit-instruction file type with the
                                          // same "ProblemIEN|ItemIEN" key that Exist, ReviewItems
                                          // and Remove use.
                                          ESig.Add((int) RPCExtendedFileTypes.BEHOPVI,
                                                   Problem.IEN + "|" + SelectedVisitInstruction.IEN,
                                                   SelectedVisitInstruction.Texts.Value.MaxStr(80),
                                                   "Visit Instruction",
                                                   BEHESigService.TxSignState.BES_Packaged);
                                          if (!ESig.ReviewItems((int) RPCExtendedFileTypes.BEHOPVI,
                                                                Problem.IEN + "|" + SelectedVisitInstruction.IEN))
                                          {
                                              ESig.Remove((int) RPCExtendedFileTypes.BEHOPVI,
                                                          Problem.IEN + "|" + SelectedVisitInstruction.IEN);
                                              return;
                                          }

                                          RePopulateCVGs();
                                      }
                                  },
                                  cp => CanSign);
            }
        }

        public ICommand SignOBCommand
        {
            get
            {
                return GetCommand("SignOBCommand",
                                  cp =>
                                  {
                                      // OB notes follow the visit-instruction rules: the -88888
                                      // row is excluded, and the note must belong to the current
                                      // encounter.
                                      if (SelectedOBNote != null && SelectedOBNote.IEN != -88888 &&
                                          SelectedOBNote.IsUnSigned &&
                                          SelectedOBNote.VisitIEN == Encounter.IEN &&
                                          !ESig.Exist((int) RPCExtendedFileTypes.BEHOPOB,
                                                      Problem.IEN + "|" + SelectedOBNote.IEN))
                                      {
                                          // Queued under the OB-note file type; a failed review
                                          // removes it again below.
                                          ESig.Add((int) RPCExtendedFileTypes.BEHOPOB,
                                                   Problem.IEN + "|" + SelectedOBNote.IEN,
                                                   SelectedOBNote.Texts.Value.MaxStr(80),
                                                   "OB Note",
                                                   BEHESigService.TxSignState.BES_Packaged);
                                          if (!ESig.ReviewItems((int) RPCExtendedFileTypes.BEHOPOB,
                                                                Problem.IEN + "|" + SelectedOBNote.IEN))
                                          {
                                              ESig.Remove((int) RPCExtendedFileTypes.BEHOPOB,
                                                          Problem.IEN + "|" + SelectedOBNote.IEN);
                                              return;
                                          }

                                          RePopulateCVGs();
                                      }
                                  },
                                  cp => CanSign);
            }
        }

        public string SNOMEDConceptID
        {
            get { return Problem.SNOMEDConceptID; }
            set
            {
                // Also raises EnableUseAsPOV and HasSNOMEDConceptID so bindings to those two
                // properties read again after the concept ID changes.
                Problem.SNOMEDConceptID = value;
                NotifyPropertyChanged("SNOMEDConceptID");
                NotifyPropertyChanged("EnableUseAsPOV");
                NotifyPropertyChanged("HasSNOMEDConceptID");
            }
        }

        public string SnomedConceptInfo
        {
            get { return _snomedConceptInfo; }
            set
            {
                _snomedConceptInfo = value;
                NotifyPropertyChanged("SnomedConceptInfo");
            }
        }

        public string SNOMEDDesc
        {
            get { return Problem.SNOMEDDesc; }
            set
            {
                // SNOMEDDescPseudo is computed from this value, so it is notified together with
                // it.
                Problem.SNOMEDDesc = value;
                NotifyPropertyChanged("SNOMEDDesc");
                NotifyPropertyChanged("SNOMEDDescPseudo");
            }
        }

        public string SNOMEDDescPseudo
        {
            get
            {
                // Historical problems (description starting with "*") show an empty description;
                // for example, "*Asthma" shows "", while "Asthma" shows as it is.
                if (!IsHistoricalData)
                {
                    return SNOMEDDesc;
                }
                else
                {
                    return "";
                }
            }
        }

        public ObservableCollection<String> SummaryAll
        {
            get
            {
                // A new collection is built on every read, so items added to the returned
                // collection are not kept.
                ObservableCollection<string> lst = new ObservableCollection<string>();

                // Union removes duplicates and keeps the order of first appearance: visit
                // instructions, then education, then treatments, so an identical line from two
                // sources shows once.
                var lstSumm = VisitInstructionSummary.Union(EducationSummary).Union(TreatmentSummary);


                foreach (var str in lstSumm)
                {
                    lst.Add(str);
                }

                return lst;
            }
        }

        public List<string> SummaryLatest
        {
            get { return LatestCarePlanningActivities(); }
        }

        public IEnumerable<String> TreatmentSummary
        {
            get
            {
                // Builds the query once and caches it. Assigning Problem.Treatments directly,
                // instead of through SelectedTreatments, leaves this cache pointing at the old
                // list.
                return _treatmentSummary ??
                       (_treatmentSummary = Problem.Treatments.Select(t => t.SNOMEDDesc));
            }
        }

        public ObservableCollection<ProblemUnitInfo> UnitInfoSeries
        {
            get
            {
                // Rebuilt on every read in a fixed order: the default entry, the all-units entry,
                // then each provider unit entry.
                List<ProblemUnitInfo> infos = new List<ProblemUnitInfo>();

                // A public one - to all units from problem creator.
                infos.Add(DefaultInfo);

                // A public one - to all units shared from my unit members.
                infos.Add(AllInfo);


                // Owners are collected for the filter without duplicates. The default entry's
                // owner is not added, and the set keeps growing across reads.
                if (!_filterableOwners.Contains(AllInfo.Owner))
                    _filterableOwners.Add(AllInfo.Owner);

                // A public one - to all units shared from other units.
                foreach (ProviderUnitInfo p in ProviderInfos)
                {
                    infos.Add(p);
                    if (!_filterableOwners.Contains(p.Owner))
                        _filterableOwners.Add(p.Owner);
                }


                // A new collection is made on every read, so the filter below is attached to that
                // new collection's default view each time.
                _unitInfoSeries = new ObservableCollection<ProblemUnitInfo>(infos);

                // Filter these things from the data collection for display. 
                var listCollectionView = CollectionViewSource.GetDefaultView(_unitInfoSeries) as ListCollectionView;
                // The as-cast leaves the view unfiltered if the default view is not a
                // ListCollectionView.
                if (listCollectionView != null)
                    listCollectionView.Filter = FilterUnitInfoSeries;
                // DefaultInfo is notified here because its entry was just placed into the new
                // series.
                NotifyPropertyChanged("DefaultInfo");
                return _unitInfoSeries;
            }
        }

        /// <summary>
        /// Used as an identifier in the updates table for indicating the updated order of
        /// the stored problems.
        /// </summary>
        public long UpdatedSequence { get; set; }

        public Visit Visit
        {
            get { return Problem.Visit; }
            set { Problem.Visit = value; }
        }

        public VisitContext VisitContext
        {
            get
            {
                // Created on first access, so the property never returns null; reading it in
                // Dispose creates a context if none existed yet.
                if (_visitContext == null)
                {
                    _visitContext = new VisitContext();
                }
                return _visitContext;
            }
        }

        /// <summary>
        /// The list of instructions - once we get a count, the list will be retrieved if not 
        /// already present
        /// </summary>
        public ObservableCollection<VisitInstruction> VisitInstructions
        {
            get { return Problem.VisitInstructions; }
            set
            {
                Problem.VisitInstructions = value;
                NotifyPropertyChanged("VisitInstructions");
            }
        }


        public ObservableCollection<VisitInstruction> OBNotes
        {
            get { return Problem.OBNotes; }
            set
            {
                Problem.OBNotes = value;
                NotifyPropertyChanged("OBNotes");
            }
        }


        public IEnumerable<string> VisitInstructionSummary
        {
            get
            {
                // Flattens line breaks so each instruction becomes one summary line; for example,
                // "Rest\r\nFluids" becomes "Given a Visit Instruction : Rest Fluids".
                return VisitInstructions.Select(vi => "Given a Visit Instruction : " + vi.Texts.Value.Replace("\r\n", " "));
            }
        }
        private bool CanDelete
        {
            get
            {
                // Unsigned rows can always be deleted, and signed rows fall back to
                // ProviderCanDelete. For "VI" and "OB", a locked signed row can never be deleted.
                // No selection, the excluded sentinel row or an unknown column gives false.
                switch (SelectedGridColumn)
                {
                    case "GN" :
                        if (SelectedGoalNote != null && SelectedGoalNote.IEN != -99999)
                        {
                            if (SelectedGoalNote.IsUnSigned)
                            {
                                return true;
                            }
                            else
                            {
                                return ProviderCanDelete;
                            }
                        }
                        break;
                    case "CP" :
                        if (SelectedCarePlan != null && SelectedCarePlan.IEN != -99999)
                        {
                            if (SelectedCarePlan.IsUnSigned)
                            {
                                return true;
                            }
                            else
                            {
                                return ProviderCanDelete;
                            }
                        }
                        break;
                    case "VI" :
                        if(SelectedVisitInstruction != null && SelectedVisitInstruction.IEN != -88888)
                        {
                            if(SelectedVisitInstruction.IsUnSigned)
                            {
                                return true;
                            }
                            else
                            {
                                if(SelectedVisitInstruction.IsLocked)
                                {
                                    return false;
                                }
                                else
                                {
                                    return ProviderCanDelete;
                                }
                            }

                        }
                        break;
                    case "OB":
                        if (SelectedOBNote != null && SelectedOBNote.IEN != -88888)
                        {
                            if (SelectedOBNote.IsUnSigned)
                            {
                                return true;
                            }
                            else
                            {
                                if (SelectedOBNote.IsLocked)
                                {
                                    return false;
                                }
                                else
                                {
                                    return ProviderCanDelete;
                                }
                            }
                        }
                        break;
                    default :
                        return false;
                }
                return false;
            }
        }

        private bool CanInactivate
        {
            get
            {
                // Only goal notes and care plans can be inactivated, and only once signed; every
                // other column gives false.
                switch (SelectedGridColumn)
                {
                    case "GN" :
                        if (SelectedGoalNote != null)
                        {
                            return SelectedGoalNote.IsSigned;
                        }
                        break;
                    case "CP" :
                        if (SelectedCarePlan != null)
                        {
                            return SelectedCarePlan.IsSigned;
                        }
                        break;
                    default :
                        return false;
                }
                return false;
            }
        }

        private bool CanReplace
        {
            get
            {
                // Goal notes and care plans follow the same rules as CanDelete. Visit instructions
                // and OB notes are replaceable only while unsigned and only if they hold non-blank
                // text.
                switch (SelectedGridColumn)
                {
                    case "GN" :
                        if (SelectedGoalNote != null && SelectedGoalNote.IEN != -99999)
                        {
                            if (SelectedGoalNote != null && SelectedGoalNote.IsUnSigned)
                            {
                                return true;
                            }
                            if (SelectedGoalNote != null)
                            {
                                return ProviderCanDelete;
                            }
                        }
                        break;
                    case "CP" :
                        if (SelectedCarePlan != null && SelectedCarePlan.IEN != -99999)
                        {
                            if (SelectedCarePlan != null && SelectedCarePlan.IsUnSigned)
                            {
                                return true;
                            }
                            if (SelectedCarePlan != null)
                            {
                                return ProviderCanDelete;
                            }
                        }
                        break;
                    case "VI" :
                        if (SelectedVisitInstruction != null)
                        {
                            // Trimming means text made only of whitespace counts as empty and
                            // blocks replacing.
                            if(SelectedVisitInstruction.Texts.Value.Trim().Length > 0)
                            {
                                return SelectedVisitInstruction.IsUnSigned;
                            }
                        }
                        break;

                    case "OB" :
                        if (SelectedOBNote != null)
                        {
                            if (SelectedOBNote.Texts.Value.Trim().Length > 0)
                            {
                                return SelectedOBNote.IsUnSigned;
                            }
                        }
                        break;
                    default :
                        return false;
                }
                return false;
            }
        }

        private bool CanSign
        {
            get
            {
                // True only for an unsigned, non-sentinel row in the selected column. There is no
                // default case, so an unknown column falls through to false.
                switch (SelectedGridColumn)
                {
                    case "GN":
                        if (SelectedGoalNote != null && SelectedGoalNote.IEN != -99999)
                        {
                            if (SelectedGoalNote != null)
                            {
                                return SelectedGoalNote.IsUnSigned;
                            }
                        }
                        break;
                    case "CP":
                        if (SelectedCarePlan != null && SelectedCarePlan.IEN != -99999)
                        {
                            if (SelectedCarePlan != null)
                            {
                                return SelectedCarePlan.IsUnSigned;
                            }
                        }
                        break;
                    case "VI":
                        if(SelectedVisitInstruction != null && SelectedVisitInstruction.IEN != -88888)
                        {
                            if(SelectedVisitInstruction != null)
                            {
                                return SelectedVisitInstruction.IsUnSigned;
                            }
                        }
                        break;
                    case "OB":
                        if (SelectedOBNote != null && SelectedOBNote.IEN != -88888)
                        {
                            if (SelectedOBNote != null)
                            {
                                return SelectedOBNote.IsUnSigned;
                            }
                        }
                        break;

                }
                return false;
            }
        }

        /// <summary>
        /// A kind of flag to indicate whether this problem has been imported from other system in Pseudo mode - not effect like a native problem.
        /// Identifies and distinguishes them from the rest of the problems stored in CIA.
        /// </summary>
        private bool IsHistoricalData
        {
            get
            {
                // A leading "*" on the description marks the problem as historical; a null or
                // empty description counts as native.
                return !String.IsNullOrEmpty(Problem.SNOMEDDesc) && Problem.SNOMEDDesc.StartsWith("*");
            }
        }

        #endregion

        #region Methods

        public void CreateChangeManager()
        {
            // The change manager is given a one-item list holding only this view model, so it
            // tracks this problem alone.
            ObservableCollection<ProblemViewModel> problemList = new ObservableCollection<ProblemViewModel>
                                                                     {
                                                                         this
                                                                     };
            ChangeManager = new RPCChangeManager(problemList);
        }

        public void DeleteVisitInstruction(VisitInstruction vi, bool logicalDelete,
                                           string deleteType, string otherReason)
        {
            // A logical delete marks the instruction as entered in error with the given type and
            // reason; otherwise the repository deletes it by IEN.
            OperationResult opr =
                logicalDelete ? ProblemRepos.SetVisitInstructionEnteredInError(vi, deleteType, otherReason) :
                                ProblemRepos.DeleteInstruction(InstructionType.VisitIns,vi.IEN);
            // StatusOk is nullable, and null is handled like failure: the method returns and no
            // local list is touched.
            if (opr.StatusOk == null || false == (bool) opr.StatusOk)
                return;

            LoginProviderLatestInfo.InUnitVisitInstructions.Remove(vi);
            // Looked up by IEN because the list may hold a different instance than vi; if no match
            // is found, Remove is simply given null.
            VisitInstruction allv = VisitInstructions.FirstOrDefault(v => v.IEN == vi.IEN);
            VisitInstructions.Remove(allv);
            VisitInstruction pv = ProviderInfo.InUnitVisitInstructions.FirstOrDefault(v => v.IEN == vi.IEN);
            if (pv != null)
                ProviderInfo.InUnitVisitInstructions.Remove(pv);
            // A second, by-reference removal covers the case where vi itself is still in the list.
            if (VisitInstructions.Contains(vi))
            {
                VisitInstructions.Remove(vi);
            }

            // Replacing Problem re-points VisitInstructions at the reloaded data, so the checks
            // that follow look at what the repository now holds.
            Problem = MVM.LoadProblem(Problem);

            RePopulateCVGs();

            // The login provider's latest list is refilled only when it has been emptied and
            // instructions still remain.
            if (LoginProviderLatestInfo.InUnitVisitInstructions.Count != 0 || VisitInstructions.Count <= 0
                ) return;
            // The refill candidate is the first remaining instruction from the deleted one's
            // visit, and it is added only if the current encounter's provider wrote it.
            VisitInstruction latest =
                VisitInstructions.FirstOrDefault(v => v.VisitIEN == vi.VisitIEN);
            if (latest != null)
                if (latest.ProviderIEN == Encounter.ProviderIEN)
                    LoginProviderLatestInfo.InUnitVisitInstructions.Add(latest);
        }

        public void DeleteOBNote(VisitInstruction ob, bool logicalDelete,
                                           string deleteType, string otherReason)
        {
            // Same flow as DeleteVisitInstruction, using the OB-note repository calls and the OB
            // lists.
            OperationResult opr =
                logicalDelete ? ProblemRepos.SetOBNoteEnteredInError(ob, deleteType, otherReason) :
                                ProblemRepos.DeleteOBNote(ob.IEN);
            // A null or false status stops the method before any list is changed.
            if (opr.StatusOk == null || false == (bool)opr.StatusOk)
                return;

            LoginProviderLatestInfo.InUnitOBNotes.Remove(ob);
            VisitInstruction allv = OBNotes.FirstOrDefault(v => v.IEN == ob.IEN);
            OBNotes.Remove(allv);
            VisitInstruction pv = ProviderInfo.InUnitOBNotes.FirstOrDefault(v => v.IEN == ob.IEN);
            if (pv != null)
                ProviderInfo.InUnitOBNotes.Remove(pv);
            if (OBNotes.Contains(ob))
            {
                OBNotes.Remove(ob);
            }

            // Reloading the problem refreshes OBNotes before the refill check below reads them.
            Problem = MVM.LoadProblem(Problem);

            RePopulateCVGs();

            // The refill only runs when the provider's latest OB list is empty and notes remain;
            // it picks a note from the same visit written by the encounter provider.
            if (LoginProviderLatestInfo.InUnitOBNotes.Count != 0 || OBNotes.Count <= 0
                ) return;
            VisitInstruction latest =
                OBNotes.FirstOrDefault(v => v.VisitIEN == ob.VisitIEN);
            if (latest != null)
                if (latest.ProviderIEN == Encounter.ProviderIEN)
                    LoginProviderLatestInfo.InUnitOBNotes.Add(latest);
        }

        public void Dispose()
        {
            // The getter always returns a context, so this check always passes and a context is
            // disposed even if none had been used.
            if (VisitContext != null)
            {
                VisitContext.Dispose();
            }
            // VCInit.ReleaseAll runs after the visit context has been disposed.
            VCInit.ReleaseAll();
        }

        /// <summary>
        /// Returns false if VisitContext cannot ensure a visit. Returns true at once when the
        /// encounter already has an IEN. Otherwise it asks the repository for the visit's IEN.
        /// </summary>
        public bool EstablishedVisit()
        {
            // Visit resolved through the VisitContext-Encounter
            if (!VisitContext.EnsureVisit())
            {
                return false;
            }

            // No need to resolve any furhter since the visit has already been 
            // determined.
            if (Encounter.IEN != 0)
            {
                return true;
            }

            // Now resolve to the visitien for the visit
            Model.Visit visit = ProblemRepos.GetVisitIEN(VisitContext.Visit, Patient.Handle);

            // A null result or an IEN of 0 returns false and leaves VisitContext.Visit unchanged.
            if (visit != null && visit.IEN != 0)
            {
                VisitContext.Visit = visit;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filter predicate that keeps comments flagged JustShow or Add; records with any other
        /// flag, and items that are not CommentRecord, are hidden.
        /// </summary>
        public bool FilterComments(object item)
        {
            CommentRecord cr = item as CommentRecord;

            if (cr != null)
            {
                if (cr.DBFlag == RPCPrepareAction.JustShow || cr.DBFlag == RPCPrepareAction.Add)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
