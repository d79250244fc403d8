/*
 * Backs the dialog that saves the chosen problems as purpose-of-visit entries for the current
 * encounter, or marks them as used for an inpatient stay, together with an E&M level of service,
 * treatments, education and instruction edits. The constructor registers signature types, fills
 * the readiness and comprehension choices and builds ten fixed E&M levels; setting VisitContext
 * then reads the encounter's stored CPT code and checks its level. Instruction and education edits
 * are written to the repository at once and recorded in ChangeManager, so Cancel can offer to roll
 * them back. SaveCommand copies LocalIsPOV into IsPOV and runs Save, which writes the CPT code,
 * the POV rows, the deletions of unchecked problems and the education, and adds each touched
 * problem IEN to MainViewModel's update dictionaries.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View;
using NORVOTRO.Interface.ViewModel;
using SELNONEX;
using CSS_Patient;
using FENLEVEL.VC.Common;
using Utility = FENLEVEL.VC.Common.Utility;
using System.Windows.Forms;
using BEHESigService;

namespace NORVOTRO.ViewModel
{
   /// <summary>
   /// The state kept between calls is the cached existing POV list, the nullable rollback flag, the
   /// lazily chosen primary POV, the stored CPT code and the two E&amp;M level lists. Everything
   /// else is read from ProblemRepos, VCInit or MainViewModel each time it is needed.
   /// </summary>
   public class POVViewModel : BaseViewModel, ISaveCommandProvider
   {
      /// <summary>
      /// Supplies the full problem list, the finding headers and hints, LoadProblem and
      /// LoadProblems, and the POV refresh counter; its SelectedProblemViewModels also seed
      /// ChangeManager in the constructor.
      /// </summary>
      public readonly MainViewModel MVM;

      /// <summary>
      /// Resolved once per instance by looking up a service by prog ID on the session. The
      /// constructor registers one group and four types on it, and Save calls Review(false) after
      /// the unchecked POVs are deleted.
      /// </summary>
      public readonly ESigService ESig = (ESigService)VCInit.VCSession().FindServiceByProgID("BEHESigService.ESigService");

      private ICSS_Session Session
      {
         get { return VCInit.VCSession(); }
      }

      /// <summary>
      /// Each read constructs a new NewEncounter, so IEN, ProviderIEN and IsInpatient come from a
      /// fresh instance every time they are used.
      /// </summary>
      private NewEncounter Encounter
      {
         get { return new NewEncounter(); }
      }

      private ICSS_Patient Patient
      {
         get { return VCInit.VCPatient(); }
      }

      public POVViewModel(MainViewModel mvmodel, VisitContext visitContext)
      {
         // Order matters here: SelectedPatientType is set before VisitContext because the
         // VisitContext setter calls EMGetCPTCode. That method may switch the patient type and
         // then check a level inside the filtered list that SelectedPatientType builds.
         MVM = mvmodel;
         ESig.RegisterGroup("POV ");
         ESig.RegisterType(815, "POV ");
         ESig.RegisterType(818, "POV ");
         ESig.RegisterType(816, "POV ");
         ESig.RegisterType(817, "POV ");
         
         // Maps each readiness term to its IEN. Dictionary.Add throws ArgumentException when two
         // records share a Term, or when a Term equals the blank key added next, and that stops
         // construction.
         foreach (ReadinessRecord readinessRecord in ProblemRepos.ReadinessRecords)
         {
            _readinessDic.Add(readinessRecord.Term, readinessRecord.IEN);
         }

         // A blank key with value 0 is added after the repository terms, so ReadinessStrings,
         // which is built from these keys, also offers a blank choice.
         _readinessDic.Add("", 0);

         ComprehensionLevels = new ObservableCollection<string>();
         ComprehensionLevels = ProblemRepos.GetComprehensionLevels();
         ComprehensionLevels.Add("");

         // Every instruction and education write made through this view model is registered here,
         // so Cancel and RollbackCommand can undo those writes.
         ChangeManager = new RPCChangeManager(mvmodel.SelectedProblemViewModels);
         // Setting EMSecurityKeys raises change notices for EMVisible and EMEnabled, because both
         // of them read these flags.
         EMSecurityKeys = ProblemRepos.CheckSecurity("FENBEBEX DISABLE E&M EDITING", "BGOZ VCPT EDIT");

         // Outpatient    
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.NewPatient, @"Problem Focused", @"Straightforward", "10 min", @"99201", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.NewPatient, @"Expanded", @"Straightforward", "20 min", @"99202", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.NewPatient, @"Detailed", @"Low", "30 min", @"99203", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.NewPatient, @"Comprehensive", @"Moderate", "45 min", @"99204", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.NewPatient, @"Comprehensive", @"High", "60 min", @"99205", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.EstablishedPatient, @"Brief", @"Nurse Visit", "5 min", @"99211", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.EstablishedPatient, @"Problem Focused", @"Straightforward", "10 min", @"99212", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.EstablishedPatient, @"Expanded", @"Low", "15 min", @"99213", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.EstablishedPatient, @"Detailed", @"Moderate", "25 min", @"99214", HandleSelectedEMLevelOfServiceChanged)));
         _emLevelOfServiceList.Add(new EMLevelOfServiceViewModel(new EMLevelOfService(EMPatientType.EstablishedPatient, @"Comprehensive", @"High", "40 min", @"99215", HandleSelectedEMLevelOfServiceChanged)));          

         // Fills EMLevelOfServiceListFiltered with the five established-patient levels; this list
         // is the default until a stored CPT code of the other type switches it.
         SelectedPatientType = EMPatientType.EstablishedPatient;
         VisitContext = visitContext;
      }
      #region PropertyDeclarations
      public ObservableCollection<string> AsthmaControls
      {
         get { return ProblemRepos.AsthmaControls; }
      }

      public ICommand AddTreatmentCommand
      {
          get
          {
              // Opens a modal treatment picker for SelectedProblemViewModel. That property must be
              // non-null when the command runs, because its Problem is read before the dialog
              // opens. The command can always execute.
              return GetCommand(@"AddTreatmentCommand", cp =>
              {
                TreatmentRecord treatment = new TreatmentRecord()
                {
                    ProblemIEN = SelectedProblemViewModel.Problem.IEN
                };
                TreatmentSelectViewModel viewModel = new TreatmentSelectViewModel()
                {
                    Treatment = treatment,
                    Title = @"Treatment/Regimen",
                    Problem = SelectedProblemViewModel.Problem
                };
                TreatmentSelectView dlg = new TreatmentSelectView() { Context = viewModel };
                // The picker hands back the whole list of offered treatments, or null when it
                // closes without a result; null leaves everything unchanged.
                viewModel.CloseCallback = cr =>
                {
                    dlg.Close();
                    if (cr != null)
                    {
                        List<TreatmentRecord> existingSelectedTreatments = new List<TreatmentRecord>();

                        // Each returned item is stamped with the problem, the encounter, the
                        // provider and the host time, then sorted into the work list. Selected
                        // items go in. Stored items (IEN not 0) that are now unselected are
                        // flagged for deletion. A selected item still flagged Delete has that flag
                        // cleared. Unselected items with IEN 0 never reach the list, so they are
                        // neither stored nor deleted.
                        foreach (TreatmentRecord replacedValue in cr)
                        {
                            replacedValue.ProblemIEN = SelectedProblemViewModel.Problem.IEN;
                            replacedValue.VisitIEN = Encounter.IEN;
                            replacedValue.ProviderIEN = Encounter.ProviderIEN;
                            replacedValue.EnteredDate = Session.HostDateTime;
                            if (replacedValue.IsSelected)
                            {
                                existingSelectedTreatments.Add(replacedValue);
                            }

                            // Remove the ones that had been previously selected.
                            if (!replacedValue.IsSelected && replacedValue.IEN!= 0)
                            {
                                replacedValue.Delete = true;
                                existingSelectedTreatments.Add(replacedValue);
                            }

                            if (replacedValue.Delete && replacedValue.IsSelected)
                            {
                                replacedValue.Delete = false;
                                existingSelectedTreatments.Add(replacedValue);
                            }
                        }

                        // ProcessTreatments runs only when something went into the list. It
                        // deletes and adds through the repository and removes the deleted entries
                        // from the list, so SelectedTreatments receives only the surviving ones.
                        if (existingSelectedTreatments.Count > 0) {
                            ProcessTreatments(ref existingSelectedTreatments);
                            SelectedProblemViewModel.SelectedTreatments = existingSelectedTreatments;
                        }
                    }
                };
                dlg.ShowDialog();
              }, cp => true);
          }
      }

      public bool ApplyToAllEducations { get; set; }

      public ICommand CancelCommand
      {
         get
         {
            return GetCommand(@"CancelCommand", _ =>
            {
               try
               {
                  // LocalIsPOV is reset from the stored Problem.IsPOV for every problem, which
                  // discards unsaved checkbox changes.
                  foreach (ProblemViewModel problemViewModel in ProblemViewModels)
                  {
                     problemViewModel.LocalIsPOV = problemViewModel.Problem.IsPOV;
                  }

                  // When the rollback flag is false or undoable writes remain, Rollback2View opens
                  // with this view model as its context, so its buttons can reach RollbackCommand;
                  // afterwards the dialog closes with false. Otherwise the cached flag is reset to
                  // null so the next read recomputes it, and the dialog closes with true.
                  if (!RollbackHasBeenCompleted || ChangeManager.RescindableActions.Count > 0)
                  {
                     Rollback2View view = new Rollback2View {DataContext = this};
                     view.ShowDialog();
                     CloseCallback(false);
                  }
                  else
                  {
                     _rollbackHasBeenCompleted = null;
                     CloseCallback(true);
                  }
               }
               catch (Exception up)
               {
                  // An exception is shown in a WinForms message box and skips CloseCallback, so
                  // the dialog stays open.
                  System.Windows.Forms.MessageBox.Show(up.Message);
               }
            }, _ => true);
         }
      }

      public RPCChangeManager ChangeManager { get; set; }

      public Action<bool> CloseCallback { get; set; }

      public ObservableCollection<string> ComprehensionLevels { get; set; }

      public bool EMEnabled
      {
         get
         {
            // The E&M levels are editable only when the section is visible and the keys are not
            // view-only. For example, a view-only user on an outpatient visit sees the levels but
            // cannot change them.
            return EMVisible && !EMSecurityKeys.IsViewOnly;
         }
      }

      public ObservableCollection<EMLevelOfServiceViewModel> EMLevelOfServiceListFiltered
      {
         get { return _emLevelOfServiceListFiltered; }
         // Only SelectedPatientType assigns this property. The notice lets a bound list rebind to
         // the new collection.
         private set
         {
            _emLevelOfServiceListFiltered = value;
            NotifyPropertyChanged(@"EMLevelOfServiceListFiltered");
         }
      }

      public SecurityKeys EMSecurityKeys
      {
         get { return _emSecurityKeys; }
         set {
            _emSecurityKeys = value;
            NotifyPropertyChanged(@"EMSecurityKeys");
            NotifyPropertyChanged(@"EMVisible");
            NotifyPropertyChanged(@"EMEnabled");
         }
      }

      public ICommand EMShowCPTLongNameCommand
      {
         get
         {
            return GetCommand(@"EMShowCPTLongNameCommand", _ =>
      {
         // Works on HighlightedEMLevel, the row the user clicked, and not on the checked
         // SelectedEMLevel. Without a highlight it warns and stops. A null or empty long name from
         // the repository shows an error instead of the info box.
         if (HighlightedEMLevel == null)
         {
            Utility.ShowWarning(@"Click on an E&M Code to view its Long Name", @"CPT Long Name");
            return;
         }
         string longName = NORVOTRO.Model.Repository.ProblemRepos.EMGetCPTLongName(HighlightedEMLevel.CPTCode);
         if (string.IsNullOrEmpty(longName))
         {
            FENLEVEL.VC.Common.Utility.ShowError("A CPT Long Name was not found for CPT Code " + HighlightedEMLevel.CPTCode, "CPT Long Name");
            return;
         }
         FENLEVEL.VC.Common.Utility.ShowInfo(HighlightedEMLevel.CPTCode + ": " + longName, "CPT Long Name");
      }, _ => true);
         }
      }

      public bool EMVisible
      {
         get
         {
            // Needs at least one of the four role flags, neither disabled flag, and an outpatient
            // encounter. An inpatient encounter hides E&M whatever the keys say, and EMSaveCPTCode
            // also does nothing while this is false.
            return (EMSecurityKeys.IsProvider || EMSecurityKeys.IsCAC || EMSecurityKeys.IsViewOnly || EMSecurityKeys.IsEnabled) &&
                   !EMSecurityKeys.DisabledForUser &&
                   !EMSecurityKeys.DisabledForClass &&
                  IsOutpatient;
         }
      }
      public IList<POVRecord> ExistingPOVs
      {
          get
          {
              // Fetched from the repository on the first read once VisitContext has a visit, then
              // cached until TryToDeletePOVs clears it. While there is no visit, the cached value
              // is returned, and that value is null before any fetch.
              if (_existingPOVs != null)
              {
                  return _existingPOVs;
              }
          
              if (_visitContext.Visit != null)
              {
                 _existingPOVs = ProblemRepos.GetPOVs(Encounter.IEN);

                 // The first fetch also copies each stored POV's primary flag, POV IEN, provider
                 // text, finding, episodicity and fracture healing into the matching problem view
                 // model. POVs whose problem is not in ProblemViewModels are skipped. Because this
                 // runs only while the cache is empty, repeated reads do not overwrite later edits
                 // to those view models.
                 foreach (POVRecord pov in _existingPOVs)
                 {
                    ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(s => s.Problem.IEN == pov.ProblemIEN);
                    if (problemViewModel != null)
                    {
                       problemViewModel.IsPrimaryPOV = pov.IsPrimaryPOV;
                       problemViewModel.Problem.POVIEN = pov.POVIEN;
                       problemViewModel.POVProviderText = pov.POVProviderText;

                       // The finding is matched by comparing the Piece(";", 1) value of
                       // FindingFlag with the SIEN of the normal and abnormal headers. When
                       // neither matches, both flags end up false, and unspecified is also set
                       // false.
                       problemViewModel.FindingNormal = pov.FindingFlag.Piece(";", 1) == FindingNormalHeader.SIEN;
                       problemViewModel.FindingAbnormal = pov.FindingFlag.Piece(";", 1) == FindingAbnormalHeader.SIEN;
                       problemViewModel.FindingUnspecified = false;

                       // The stored episodicity is matched by term. A match is also marked
                       // selected so the view shows it checked; no match leaves
                       // ResolvedEpisodicity null.
                       problemViewModel.EpisodicityResolution.ResolvedEpisodicity = problemViewModel.EpisodicityResolution.EREpisodicities.FirstOrDefault(e => e.Term == pov.EpisodicityTerm);
                       if (problemViewModel.EpisodicityResolution.ResolvedEpisodicity != null)
                       {
                          problemViewModel.EpisodicityResolution.ResolvedEpisodicity.IsSelected = true;
                       }

                       // Fracture healing is restored only for problems that have healings and
                       // already carry a POV IEN, and only when the stored healing has a non-empty
                       // SNOMED concept ID. If no healing matches that ID, SelectedFractureHealing
                       // becomes null.
                       if (problemViewModel.Problem.HasFractureHealings && problemViewModel.Problem.POVIEN != 0)
                       {
                          // Check if The POV Record has a current Healing from ExistingFXRecords
                          if (pov.SelectedHealing.SNOMEDConceptID != @"")
                          {
                             problemViewModel.SelectedFractureHealing = problemViewModel.Problem.FractureHealings.FirstOrDefault(f => f.SNOMEDConceptID == pov.SelectedHealing.SNOMEDConceptID);
                          }
                       }
                    }
                 }
                 return _existingPOVs;


              }
              return _existingPOVs;
          }
       }

       public bool IsBEHPovCvg
      {
         get { return ProblemRepos.IsBEHPovCvg; }
      }

      #region AsthmaControl
      public string AsthmaControl
      {
         get {            
            // Reads and writes the value on the first asthma-related problem only. With no such
            // problem, the getter returns an empty string and the setter stores nothing but still
            // raises the notice.
            ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p => p.Problem.IsAsthmaRelated);
            return problemViewModel != null ? problemViewModel.Problem.AsthmaControl : @"";
         }
         set {
            ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p => p.Problem.IsAsthmaRelated);
            if (problemViewModel != null)
            {
               problemViewModel.Problem.AsthmaControl = value;
            }
            NotifyPropertyChanged(@"AsthmaControl");
         }
      }
      #endregion
      
      public StringId FindingAbnormalHeader
      {
         get { return MVM.FindingAbnormalHeader; }
      }

      public string FindingAbnormalHint
      {
         get { return MVM.FindingAbnormalHint; }
      }

      public StringId FindingNormalHeader
      {
         get { return MVM.FindingNormalHeader; }
      }

      public string FindingNormalHint
      {
         get { return MVM.FindingNormalHint; }
      }

      public StringId FindingUnspecifiedHeader
      {
         get { return MVM.FindingUnspecifiedHeader; }
      }

      public string FindingUnspecifiedHint
      {
         get { return MVM.FindingUnspecifiedHint; }
      }

      public ProblemViewModel PrimaryPOVProblemViewModel
      {
         get
         {
            // Chosen on the first read. The order of preference is the problem already stored as
            // primary POV for this visit, then the first entry of ProblemViewModels; the result is
            // null while both are missing. Once set, the choice is kept until the setter replaces
            // it, and SavePOVs compares every saved problem's IEN against it.
            if (_primaryPOVProblemViewModel == null)
            {
               if (ExistingPrimaryPOVProblemViewModel != null)
               {
                  _primaryPOVProblemViewModel = ExistingPrimaryPOVProblemViewModel;
               }
               else if (ProblemViewModels.Count > 0)
               {
                  _primaryPOVProblemViewModel = ProblemViewModels[0];
               }
            }
            return _primaryPOVProblemViewModel;
         }
         set { _primaryPOVProblemViewModel = value; }
      }

      public ProblemViewModel ExistingPrimaryPOVProblemViewModel
      {
    
      
         get
         {
            // Searches MainViewModel's full problem list, not only the problems in this dialog,
            // for the first one whose IEN belongs to an existing POV flagged primary. It reads
            // ExistingPOVs, so it may trigger that fetch.
            return MVM.AllProblems.FirstOrDefault(problemViewModel => ExistingPOVs.Where(epe => epe.IsPrimaryPOV).Select(ep => ep.ProblemIEN).Contains(problemViewModel.Problem.IEN));
         }
      }

      public void UpdateHasAbNormPVMs()
      {
         // The two properties announced here are computed on each read and raise no notices of
         // their own, so a change to LocalIsPOV or RequireAbNorm reaches bindings only after this
         // is called.
         NotifyPropertyChanged(@"HasAbNormPVMs");
         NotifyPropertyChanged(@"HasAnyPVMsRequiringAbNorm");
      }

      public bool HasAbNormPVMs
      {
         get { return HasAnyPVMsRequiringAbNorm != null && HasAnyPVMsRequiringAbNorm.Any(); }
      }

      public List<ProblemViewModel> HasAnyPVMsRequiringAbNorm
      {
         // Lists the problems checked as POV whose record requires a finding. A new list is built
         // on every read.
         get { return ProblemViewModels.Where(p => p.Problem.RequireAbNorm && p.LocalIsPOV).ToList(); }
      }

      public EMLevelOfServiceViewModel HighlightedEMLevel
      {
         get { return _highlightedEMLevel; }
         set
         {
            _highlightedEMLevel = value;
            NotifyPropertyChanged(@"HighlightedEMLevel");
         }
      }

      public Action<object> ImmediateCloseCallback { get; set; }

      public bool IsInpatient
      {
         get { return Encounter.IsInpatient; }
      }

      public bool IsOutpatient
      {
         get { return !IsInpatient; }
      }

      public bool MultipleProblemsSelected
      {
         get; set;
      }

      public List<ProblemViewModel> PrimaryPOVCandidates
      {
         get
         {
            // Copies ProblemViewModels, then appends each problem from MainViewModel's list that
            // already has a POV on this visit and is not yet in the copy, comparing by IEN, so no
            // IEN appears twice. For example, with problems 5 and 7 in the dialog, existing POVs
            // for 7 and 9, and problem 9 in MainViewModel's list, the result is 5, 7, 9.
            List<ProblemViewModel> clone = ProblemViewModels.ToList();
            foreach (ProblemViewModel safepvm in MVM.AllProblems.Where(p => ExistingPOVs.Select(ep => ep.ProblemIEN).Contains(p.Problem.IEN)))
            {
               if (clone.All(p => p.Problem.IEN != safepvm.Problem.IEN))
               {
                  clone.Add(safepvm);
               }
            }
            return clone;
         }
      }

      #region Readiness
      public ICommand RollbackCommand
      {
         get
         {
            // Undoes the recorded writes through ChangeManager, then sets RollbackHasBeenCompleted
            // from the parameter by Convert.ToBoolean. A null parameter gives false, and the text
            // "True" gives true.
            return GetCommand(@"RollbackCommand", param =>
            {
               Rollback();
               RollbackHasBeenCompleted = Convert.ToBoolean(param);
            }, param => {return true;});
         }
      }      
      public IList<ReadinessRecord> ReadinessRecords
      {
         get { return _readinessRecords; }
         set
         {
            _readinessRecords = value;
            NotifyPropertyChanged(@"ReadinessRecords");
         }
      }

      public List<string> ReadinessStrings
      {
         get
         {
            // Built once from the readiness dictionary keys on the first read. The dictionary is
            // filled only in the constructor and holds at least the blank key, so the cached list
            // is not rebuilt afterwards.
            if (_readinessStrings.Count == 0)
            {
               _readinessStrings = _readinessDic.Keys.ToList();
            }
            return _readinessStrings;
         }
      }

      public string ReadinessToLearn { get; set; }
      #endregion

      public bool RollbackHasBeenCompleted
      {
         get
         {
            // Null means not yet known. The first read treats the rollback as completed when
            // ChangeManager holds no rescindable actions, and that answer is kept until
            // RollbackCommand sets it or CancelCommand resets it to null.
            if (_rollbackHasBeenCompleted == null)
            {
               _rollbackHasBeenCompleted = ChangeManager.RescindableActions.Count == 0;
            }
            return (bool)_rollbackHasBeenCompleted;
         }
         set
         {
            _rollbackHasBeenCompleted = value;
         }
      }

      public ICommand SaveCommand
      {
         get
         {
            // Enabled only while AllAbNormSet holds. Save shows its own dialogs and returns after
            // they close, whatever the user chose, so CloseCallback(true) follows any run in which
            // the steps here do not throw.
            return GetCommand(@"SaveCommand", _ =>
            {
               try
               {
                  #region Apply to All Skipped Educations
                  // Before saving, education details are copied from the selected problem to other
                  // problems that have education but no comprehension, readiness or duration of
                  // their own. The copy only happens when a problem is selected; LocalIsPOV is
                  // committed to IsPOV for every problem before saving.
                  if (SelectedProblemViewModel != null)
                  {
                     foreach (ProblemViewModel problemViewModel in ProblemViewModels)
                     {
                        if (problemViewModel.Problem.IEN != SelectedProblemViewModel.Problem.IEN &&
                           problemViewModel.HasAnyEducation && string.IsNullOrEmpty(problemViewModel.ComprehensionLevel) &&
                           string.IsNullOrEmpty(problemViewModel.ReadinessString) && problemViewModel.EducationDuration == 0)
                        {
                           problemViewModel.ComprehensionLevel = SelectedProblemViewModel.ComprehensionLevel;
                           problemViewModel.ReadinessString = SelectedProblemViewModel.ReadinessString;
                           problemViewModel.EducationDuration = SelectedProblemViewModel.EducationDuration;
                        }
                     }
                  }                 
                  #endregion

                  foreach (ProblemViewModel problemViewModel in ProblemViewModels)
                  {
                     // Copies the checkbox state into the saved state: IsPOV is what Save and
                     // SavePOVs read, while LocalIsPOV is the unsaved value the view edits.
                     problemViewModel.IsPOV = problemViewModel.LocalIsPOV;
                  }

                  Save();
                  if (CloseCallback != null)
                  {
                     CloseCallback(true);
                  }
               }
               catch (Exception ex)
               {
                  ShowMessage(@"Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "SaveCommand Error");
               }
               
            }, _ =>  { return AllAbNormSet; });
         }
      }

      public bool AllFractureHealingSet
      {
         get {
            // True when no problem has fracture healings, or when every problem that has them also
            // has a healing chosen.
            return !HasAnyFractureHealings || ProblemViewModels.All((fr) => !fr.HasFractureHealings || fr.SelectedFractureHealing!=null);
         }
      }

      private bool AllAbNormSet
      {
         get
         {
            // Fails only when some POV-checked problem that requires a finding has none of normal,
            // abnormal or unspecified set. With no such problems it is true, so SaveCommand stays
            // enabled.
            List<ProblemViewModel> problemViewModels = HasAnyPVMsRequiringAbNorm;
            if (problemViewModels.Count > 0)
            {
               return !problemViewModels.Any(pv => !pv.FindingAbnormal && !pv.FindingUnspecified && !pv.FindingNormal);
            }
            return true;
         }
      }
      #endregion
      
      #region Methods
      private bool SetLaterality(NORVOTRO.Model.ProblemRecord problem)
      {
         // The dialog is modal. The result is true only when its callback receives a non-null
         // laterality, which the callback also stores on the problem before the dialog closes.
         bool lateralitySet = false;
         LateralityViewModel viewModel = new LateralityViewModel()
         {
            Title = @"Set the Laterality for " + problem.SNOMEDDesc
         };
         LateralityView dlg = new LateralityView() { Context = viewModel };
         viewModel.CloseCallback = laterality =>
         {
            dlg.Close();
            if (laterality != null)
            {
               problem.Laterality = laterality;
               lateralitySet = true;
            }
         };
         dlg.ShowDialog();
         return lateralitySet;
      }

      public EMLevelOfServiceViewModel SelectedEMLevel
      {
         // Returns the checked level, not the highlighted one. It searches only the current
         // patient type's list, so a level checked under the other type is ignored here.
         get { return EMLevelOfServiceListFiltered.FirstOrDefault(em => em.IsSelected); }
      }

      public EMPatientType SelectedPatientType
      {
         get { return _selectedPatientType; }
         // Switching the type does not clear IsSelected on the other type's levels; those levels
         // only drop out of the filtered list.
         set
         {
            _selectedPatientType = value;
            NotifyPropertyChanged(@"SelectedPatientType");

            // Create a newly filtered list rather than modifying the current list
            EMLevelOfServiceListFiltered = new ObservableCollection<EMLevelOfServiceViewModel>(_emLevelOfServiceList.Where(et => et.PatientType == value).ToList());
         }
      }

      public ProblemViewModel SelectedProblemViewModel
      {
         get { return _selectedProblemViewModel; }
         set
         {
            // Assigning the same instance returns early without notices. Otherwise HasAnyEducation
            // is recomputed from the new selection, and it is false when the selection is null.
            if (value == _selectedProblemViewModel) return;
            _selectedProblemViewModel = value;
            HasAnyEducation = _selectedProblemViewModel != null && _selectedProblemViewModel.HasAnyEducation;            
            NotifyPropertyChanged(@"SelectedProblemViewModel");
         }
      }

      private bool _hasAnyEducation;
      public bool HasAnyEducation
      {
         get { return _hasAnyEducation; }
         set
         {
            _hasAnyEducation = value;
            NotifyPropertyChanged(@"HasAnyEducation");
         }
      }

      public bool HasAnyAsthmaRelated
      {
         get { return ProblemViewModels.Any(p => p.LocalIsPOV && p.IsAsthmaRelated);}
      }

      public bool HasAnyFractureHealings
      {
         get {
            return ProblemViewModels.Any(p => p.HasFractureHealings);
         }
      }

      public void UpdateHasAnyAsthmaRelated()
      {
         NotifyPropertyChanged(@"HasAnyAsthmaRelated");
      }

      public ObservableCollection<ProblemViewModel> ProblemViewModels
      {
         get { return _problemViewModels; }
         set
         {
           
            // The value must not be null, because it is enumerated at once. Every problem is
            // checked as POV by default. With more than one problem, ApplyToAllEducations is
            // turned on; a single problem leaves that flag as it was.
            _problemViewModels = value;

            foreach (ProblemViewModel problemViewModel in _problemViewModels)
            {
               problemViewModel.LocalIsPOV = true;
            }

            MultipleProblemsSelected = _problemViewModels.Count > 1;
            if (MultipleProblemsSelected) {
               ApplyToAllEducations = true;
            }
            NotifyPropertyChanged(@"ProblemViewModels");
         }
      }

      public ICommand UpdateInstructionsCommand
      {
         get
         {
            return GetCommand(@"UpdateInstructionsCommand", parameter =>
               {
                  // When the parameter is an Action, it is passed to every instruction and
                  // education handler and invoked after each successful write; any other parameter
                  // becomes null through the as-cast.
                  Action callback = parameter as Action;
                  UpdateInstructions(callback);
               }, parameter => { return true;});
         }
      }

      public VisitContext VisitContext
      {
         get { return _visitContext; }
         set
         {
            // Raises notices for the properties that depend on inpatient status, then loads the
            // encounter's stored E&M code, which can change SelectedPatientType and check a level.
            _visitContext = value;
            NotifyPropertyChanged(@"VisitContext");
            NotifyPropertyChanged(@"IsInpatient");
            NotifyPropertyChanged(@"IsOutpatient");
            NotifyPropertyChanged(@"EMVisible");
            NotifyPropertyChanged(@"EMEnabled");
            EMGetCPTCode();
         }
      }

      // If they select a new level then uncheck the other one
      public void HandleSelectedEMLevelOfServiceChanged(EMLevelOfService emLevelOfService)
      {
         // _emProcessing guards against re-entry: if clearing IsSelected on another level runs
         // this handler again, the nested call finds the flag set and returns. The finally block
         // clears the flag even when a setter throws. Unchecking a level does nothing here, so it
         // is allowed to have no level checked.
         if (_emProcessing == false)
         {
            _emProcessing = true;
            try
            {
               if (emLevelOfService.IsSelected)
               {
                  foreach (EMLevelOfServiceViewModel emLevelOfServiceViewModel in EMLevelOfServiceListFiltered)
                  {
                     if (emLevelOfServiceViewModel.Model != emLevelOfService)
                     {
                        emLevelOfServiceViewModel.IsSelected = false;
                     }
                  }
               }
            }
            finally
            {
               _emProcessing = false;
            }
         }

      }
      /// <summary>
      /// Backing cache for ExistingPOVs; null means fetch again on the next read.
      /// </summary>
      private IList<POVRecord> _existingPOVs;
      private VisitContext _visitContext
      {
         get;
         set;
      }
      /// <summary>
      /// Holds all ten levels of both patient types. EMGetCPTCode searches this list, so a stored
      /// code of either type is found.
      /// </summary>
      readonly List<EMLevelOfServiceViewModel> _emLevelOfServiceList = new List<EMLevelOfServiceViewModel>();
      /// <summary>
      /// Maps readiness terms to IENs and is filled only in the constructor.
      /// </summary>
      private readonly Dictionary<string, int> _readinessDic = new Dictionary<string, int>();
      private List<string> _readinessStrings = new List<string>();
      private ObservableCollection<ProblemViewModel> _problemViewModels = new ObservableCollection<ProblemViewModel>();


      #region Privates
      private bool _emProcessing;
      private ProblemViewModel _primaryPOVProblemViewModel;
      private EMLevelOfServiceViewModel _highlightedEMLevel;
      /// <summary>
      /// Holds the code that EMGetCPTCode read from the encounter. EMSaveCPTCode skips the write
      /// while the selection still equals it, and otherwise sends its SIEN with the new code.
      /// </summary>
      private Model.StringId _originalCPTCode;
      /// <summary>
      /// Backing value for RollbackHasBeenCompleted; null means not computed yet.
      /// </summary>
      private bool? _rollbackHasBeenCompleted;
      #region Properties
      private ObservableCollection<NORVOTRO.ViewModel.EMLevelOfServiceViewModel> _emLevelOfServiceListFiltered = new ObservableCollection<EMLevelOfServiceViewModel>();
      private IList<NORVOTRO.Model.ReadinessRecord> _readinessRecords = new ObservableCollection<ReadinessRecord>();
      #endregion
      private EMPatientType _selectedPatientType;
      private ProblemViewModel _selectedProblemViewModel;
      private SecurityKeys _emSecurityKeys;

      #region Callbacks
      private void AddEducationRecord(EducationRecordDTO erD, Action callback)
      {
         // Makes no repository call. It only registers an Add snapshot for the education carried
         // by the DTO, reloads all problems and rebuilds the matched problem's CVGs, then calls
         // the callback. A null mnemonic skips everything, including the callback.
         if (erD.EducationRecord.EdMneumonic == null)
         {
            return;
         }

         EducationRecord educationRecord = erD.EducationRecord;
         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == erD.EducationRecord.ProblemIEN);

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, educationRecord, RPCAction.Add,
                           @"Create a patient education " + erD.EducationRecord.EdMneumonic + @".",
                           @"Rolling back will delete the patient education--> " + (erD.PreviousValue == "" ? "<empty string>" : erD.PreviousValue),
                           IPLType.Education, IPLType.Education, InstructionType.Education, erD.PreviousValue, erD.EducationRecord.IEN);

         ChangeManager.RegisterRPCAction(changedInfo);
         MVM.LoadProblems();
         if (problemViewModel != null)
         {
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }

      private void AddVisitInstruction(VisitInstructionDTO viD, Action callback)
      {
         // Empty text returns at once, and CR/LF pairs are flattened to spaces before the write.
         if (viD.VisitInstruction.Texts.Value.Length == 0)
         {
            return;
         }

         if (viD.VisitInstruction.Texts.Value.Contains("\r\n"))
         {
            viD.VisitInstruction.Texts.Value = viD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();
         }

         var  operationResult = ProblemRepos.AddVisitInstruction(viD.VisitInstruction);

         // A null status counts as failure here, unlike EMSaveCPTCode where only an explicit false
         // warns. On failure nothing is registered and the callback is not called.
         if (operationResult.StatusOk == null || operationResult.StatusOk.Value == false)
         {
            return;
         }

         VisitInstruction visitInstruction = viD.VisitInstruction;
         // The repository's result code becomes the new record's IEN, and the same code is handed
         // to the snapshot as its IEN.
         visitInstruction.IEN = operationResult.Code;
         visitInstruction.Texts.Value = viD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();

         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == viD.VisitInstruction.ProblemIEN);  

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, visitInstruction, RPCAction.Add,
                            @"Created a visit instruction.",
                            @"Rolling back will delete the following Instruction--> " + viD.VisitInstruction.Texts.Value,
                            IPLType.VisitInstruction, IPLType.InstructionText, InstructionType.VisitIns, "", operationResult.Code);

         ChangeManager.RegisterRPCAction(changedInfo);

         // The new instruction is appended to the login provider's cached list. If the provider's
         // own list is empty, it is seeded with the first entry of that cached list, which is the
         // new instruction only when the cached list was empty before. The problem is then
         // reloaded and its CVGs rebuilt.
         if (problemViewModel != null)
         {
            problemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.Add(visitInstruction);
            if (problemViewModel.ProviderInfo.InUnitVisitInstructions.Count == 0)
            {
               problemViewModel.ProviderInfo.InUnitVisitInstructions.Add(problemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions[0]);
            }

            problemViewModel.Problem = MVM.LoadProblem(problemViewModel.Problem);
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }

      private void EMGetCPTCode()
      {
         // Does nothing for an encounter IEN of 0 or when no code is stored. A code that is not
         // among the ten levels leaves the selection unchanged and _originalCPTCode unset.
         if (Encounter.IEN == 0)
         {
            return;
         }

         StringId cptCode = ProblemRepos.EMGetCPTCode(Encounter.IEN, Patient.Handle);
         if (cptCode == null)
         {
            return;
         }

         // The code is looked up in the full list first so SelectedPatientType can switch to its
         // type. For example, a stored 99203 switches to NewPatient and then checks that level.
         EMLevelOfServiceViewModel emLevelOfServiceViewModel = _emLevelOfServiceList.FirstOrDefault(ls => ls.CPTCode == cptCode.Str);
         if (emLevelOfServiceViewModel != null)
         {
            SelectedPatientType = emLevelOfServiceViewModel.PatientType;
            // The level is fetched again from the rebuilt filtered list. Both lists hold the same
            // view model objects, so the same level is found.
            emLevelOfServiceViewModel = EMLevelOfServiceListFiltered.FirstOrDefault(ls => ls.CPTCode == cptCode.Str);
         }
         if (emLevelOfServiceViewModel != null)
         {
            emLevelOfServiceViewModel.IsSelected = true;
            _originalCPTCode = cptCode;
         }
      }

      private void EMSaveCPTCode()
      {
         // Writes only on a change. Nothing checked and no stored code makes no call. A checked
         // code equal to the stored one returns early. A new code with no stored one is sent with
         // an empty IEN. Clearing a stored code sends an empty code with the stored SIEN. A false
         // status shows a warning; a null result or null status is ignored.
         if (!EMVisible)
         {
            return;
         }

         string cptCode = @"";
         string cptCodeIEN = @"";
         if (SelectedEMLevel != null)
         {
            cptCode = SelectedEMLevel.CPTCode;
         }

         if (_originalCPTCode != null)
         {
            if (cptCode == _originalCPTCode.Str)
            {
               return;
            }
            cptCodeIEN = _originalCPTCode.SIEN;
         }

         if (!(string.IsNullOrEmpty(cptCode) && string.IsNullOrEmpty(cptCodeIEN)))
         {
            OperationResult operationResult = ProblemRepos.EMSaveCPTCode(Encounter.IEN, cptCode, Patient.Handle, cptCodeIEN);
            if (operationResult?.StatusOk != null && operationResult.StatusOk.Value == false)
            {
               ShowMessage("Unable to save the E&M CPT Code\n\n" + operationResult.Message, "E&M Save Warning");
            }
         }
      }

      #region Instruction channels

      private void ProcessTreatments(ref List<TreatmentRecord> treatmentRecords)
      {
        // The first pass deletes through the repository each entry flagged Delete or lacking a
        // SNOMED description, and removes it from the list. i advances only when nothing was
        // removed, because a removal shifts the next entry into slot i. For example, [A flagged, B
        // new, C stored] becomes [B, C].
        int i = 0;
        while (i < treatmentRecords.Count)
         {
            if (treatmentRecords[i].Delete || string.IsNullOrEmpty(treatmentRecords[i].SNOMEDDesc))
            {
               ProblemRepos.DeleteTreatment(treatmentRecords[i]);
               treatmentRecords.Remove(treatmentRecords[i]);
            }
            else
            {
               i++;
            }
         }

         // The second pass adds only the entries that are selected and still have IEN 0; in the
         // example above, only B is added.
         foreach(TreatmentRecord treatmentRecord in treatmentRecords)
         {
             if (treatmentRecord.IsSelected && treatmentRecord.IEN == 0)
             {
                ProblemRepos.AddTreatment(treatmentRecord);
             }
         }
      }
      #region POV update

      private void ReloadPOVProblems()
      {
         // Replaces each candidate's Problem with a fresh copy loaded by MainViewModel.
         foreach (ProblemViewModel problemViewModel in PrimaryPOVCandidates)
         {
            problemViewModel.Problem = MVM.LoadProblem(problemViewModel.Problem);
         }
      }
      #endregion

      #endregion
      #endregion
      #endregion

      #region Rollback
      // Executes the change manager's rollback
      private void Rollback()
      {
         ChangeManager.Rollback(0);
      }

      /// <summary>
      ///   This is Rollback with UI Assistance
      /// </summary>
      public void RollbackPOV_UIAssistance()
      {
         // Problems with no stored POV on this visit get IsPOV cleared, and POVProviderText is
         // cleared when it only repeats ProviderText. Problems that already have a POV keep their
         // state. This reads ExistingPOVs, so the visit must be present.
         foreach (ProblemViewModel problemViewModel in ProblemViewModels)
         {
            if (!ExistingPOVs.Select(e => e.ProblemIEN).Contains(problemViewModel.Problem.IEN))
            {
               problemViewModel.IsPOV = false;
               if (problemViewModel.POVProviderText == problemViewModel.ProviderText)
                  problemViewModel.POVProviderText = "";
            }
         }
      }

      #endregion

      #region SavePOV 
      /// <summary>
      /// This Save starts to save POV.
      /// </summary>
      private void Save()
      {
         try {
            // The counter is reset before SavePOVs calls UpdatePOVRefreshCounter for each
            // successful write.
            MVM.POVRefreshCounter = 0;

            IEnumerable<ProblemViewModel> uncheckedProblems =
               ProblemViewModels.Where(p => p.IsPOV == false);
            // The unchecked problems are captured once, before the dialog, so the warning text and
            // TryToDeletePOVs see the same set.
            ProblemViewModel[] uncheckedProblemViewModels = uncheckedProblems as ProblemViewModel[] ?? uncheckedProblems.ToArray();
            // When some problems are unchecked, nothing is written until the user confirms the
            // warning that lists them. OK writes the CPT code, saves the checked POVs, deletes the
            // unchecked ones and calls Review on the signature service; Cancel writes nothing.
            // When every problem is checked, the CPT code and POVs are written directly, with no
            // deletion and no review call.
            if (uncheckedProblemViewModels.Any())
            {
               var messageBuilder = new StringBuilder();
               messageBuilder.Append(string.Format("The following problems will not be saved as {0}:\r\n\r\n", IsInpatient ? "InPatientDx(s)" : "POV(s)"));
               foreach (var problemViewModel in uncheckedProblemViewModels)
               {
                  messageBuilder.Append("*SNOMEDConcept ID:");
                  messageBuilder.Append(problemViewModel.SNOMEDConceptID);
                  messageBuilder.Append(" - ");
                  messageBuilder.Append(problemViewModel.SNOMEDDesc);
                  messageBuilder.Append("\r\n");
               }

               OKCancelMessageViewModel viewModel = new OKCancelMessageViewModel
               {
                  Title = @"Warning!",
                  Message = messageBuilder.ToString()
               };
               OKCancelMessageView dlg = new OKCancelMessageView { DataContext = viewModel };
               viewModel.CloseCallback = ok =>
               {
                  dlg.Close();
                  if (ok)
                  {
                     EMSaveCPTCode();
                     SavePOVs();
                     TryToDeletePOVs(uncheckedProblemViewModels);
                     ESig.Review(false);
                  }
               };
               dlg.ShowDialog();
            }
            else
            {
               EMSaveCPTCode();
               SavePOVs();
            }
         }
         catch (Exception ex)
         {
            // The exception is shown with its stack trace and not rethrown, so SaveCommand goes on
            // to call CloseCallback(true).
            ShowMessage(@"Error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, @"Save POV Error");
         }
      }

      private void SavePOVs()
      {
         OperationResult operationResult;
         if (IsOutpatient)
         {
            // Walks PrimaryPOVCandidates but writes only the problems that are checked and belong
            // to this dialog; existing POVs from outside the dialog are visited and left alone.
            // Each written problem gets its resolved episodicity appended to Qualifiers, the visit
            // attached and its injury data gathered before the repository call.
            foreach (ProblemViewModel pvm in PrimaryPOVCandidates)
            {
               if (pvm.IsPOV && ProblemViewModels.Select(p => p.Problem.IEN).Contains(pvm.Problem.IEN))
               {

                  QualifierRecord selectedEpisodicity = pvm.EpisodicityResolution.ResolvedEpisodicity;
                  if (selectedEpisodicity != null)
                  {
                     pvm.Problem.Qualifiers.Add(selectedEpisodicity);
                  }
                  // Reading PrimaryPOVProblemViewModel here resolves it if it was never set, to
                  // the stored primary or to the first problem in the dialog.
                  pvm.IsPrimaryPOV = pvm.Problem.IEN == PrimaryPOVProblemViewModel.Problem.IEN;
                  pvm.Problem.Visit = _visitContext.Visit;
                  pvm.GetInjuryForProblemViewModel();
                  List<POVRecord> selectedPOVs = ExistingPOVs.Where(pov => pov.ProblemIEN == pvm.Problem.IEN).ToList();
                  // SetAsPOVSpecial is used only when the problem has stored POVs and every one of
                  // them has a POVIEN above 0. No stored POVs, or any POVIEN of 0 or below, goes
                  // through SetAsPOV. A failure shows the repository's message, and the loop moves
                  // on to the next problem.
                  operationResult = selectedPOVs.Count > 0 ? 
                                    selectedPOVs.All(pv => pv.POVIEN > 0) ? ProblemRepos.SetAsPOVSpecial(pvm, selectedPOVs) : ProblemRepos.SetAsPOV(pvm, selectedPOVs)
                                                            : ProblemRepos.SetAsPOV(pvm, selectedPOVs);
                  if (operationResult.StatusOk != null && operationResult.StatusOk.Value)
                  {
                     MainViewModel.AppendToPOVUpdateDictionary(pvm.Problem.IEN);
                     MVM.UpdatePOVRefreshCounter();
                  }
                  else
                  {
                     ShowMessage(operationResult.Message, "Cannot set POV");
                  }
               }
            }
         }
         else
         {
            // Inpatient encounters mark each checked problem as used for the encounter instead of
            // writing POVs. A failure in this branch shows no message.
            foreach (ProblemViewModel problemViewModel in ProblemViewModels)
            {
               if (problemViewModel.IsPOV)
               {
                  operationResult = ProblemRepos.SetUsedForInpatient(problemViewModel.Problem.IEN, Encounter.IEN);

                  if (operationResult.StatusOk != null && operationResult.StatusOk.Value)
                  {
                     MainViewModel.AppendToPOVUpdateDictionary(problemViewModel.Problem.IEN);
                     MVM.UpdatePOVRefreshCounter();
                  }                  
               }
            }            
         }
        
         // apply to all
         int educationsCount = (ProblemViewModels.SelectMany(pvm => pvm.EducationSummary)).Count();
         // educationsCount totals the EducationSummary entries of every problem in the dialog,
         // checked or not. With apply-to-all on, the user confirms once. Cancel returns after the
         // POVs are already written, so only the education step is skipped.
         if (educationsCount > 0 && ApplyToAllEducations)
         {
            DialogResult dialogResult = MessageBox.Show("The Comprehension and Readiness will be applied to all " + educationsCount +
               " checked educations.  The length will be divided evenly among all " + educationsCount + " checked educations.", "", MessageBoxButtons.OKCancel);
            if (dialogResult == DialogResult.Cancel)
            {
               return; // user can go back and fix
            }
            // The source is the selected problem, or else the first problem with any education; a
            // count above 0 means such a problem exists. Its duration is split across all
            // educations and rounded up: for example, 25 minutes over 4 educations gives
            // ceil(6.25) = 7 minutes each.
            ProblemViewModel sourceProblemViewModel = SelectedProblemViewModel ?? ProblemViewModels.FirstOrDefault(p => p.EducationSummary.Any());
            int avgDuration = Convert.ToInt32(Math.Ceiling((double)sourceProblemViewModel.EducationDuration / educationsCount));
            ReadinessRecord readinessToLearnRec = new ReadinessRecord();

            // The readiness term is copied from the source, and its IEN is looked up among the
            // repository's readiness records. The first match wins, and no match leaves the IEN at
            // its default.
            if (sourceProblemViewModel.Problem.ReadinessToLearn != null)
            {
               readinessToLearnRec.Term = sourceProblemViewModel.Problem.ReadinessToLearn.Term;
               foreach (var rl in ProblemRepos.ReadinessRecords.Where(rr => rr.Term == readinessToLearnRec.Term))
               {
                  readinessToLearnRec.IEN = rl.IEN;
                  break;
               }
            }

            // Every checked problem with educations receives the same comprehension, readiness and
            // per-education duration, written in one call per problem. Only successful writes add
            // the problem to the update dictionary.
            foreach(ProblemViewModel item in ProblemViewModels)
            {
               if(item.IsPOV && item.Problem.Educations.Count > 0)
               {
                  operationResult = ProblemRepos.AddVisitEducation(item.Problem, item.Problem.Educations.ToArray(), Encounter.IEN, sourceProblemViewModel.Problem.ComprehensionLevel, readinessToLearnRec, avgDuration, true);
                  if (operationResult.StatusOk != null && operationResult.StatusOk.Value)
                  {
                     MainViewModel.AppendToPOVUpdateDictionary(item.Problem.IEN);
                  }
               }
            }
         } 
         // use current
         else if(educationsCount > 0 && !ApplyToAllEducations)
         {
            ReadinessRecord readinessToLearnRec = new ReadinessRecord();
            int duration = 0;
            double calculateDuration = 0;

            // Without apply-to-all, only the selected problem's educations are written. Its
            // duration is divided by its own education count and rounded up, so 10 minutes over 3
            // educations gives 4; a duration of 0 stays 0.
            if (SelectedProblemViewModel != null && SelectedProblemViewModel.Problem.Educations.Count > 0)
            {
                  if (SelectedProblemViewModel.EducationDuration > 0)
                     calculateDuration = Math.Ceiling((double)SelectedProblemViewModel.EducationDuration / SelectedProblemViewModel.Problem.Educations.Count);

                  duration = Convert.ToInt32(calculateDuration);

               if (SelectedProblemViewModel.Problem.ReadinessToLearn != null)
               {
                  readinessToLearnRec.Term = SelectedProblemViewModel.Problem.ReadinessToLearn.Term;
                  foreach (var rl in ProblemRepos.ReadinessRecords.Where(rr => rr.Term == readinessToLearnRec.Term))
                  {
                     readinessToLearnRec.IEN = rl.IEN;
                     break;
                  }
               }
            }

            // Nothing is written when no problem is selected, when the selected problem is not
            // checked as POV, or when it has no educations.
            if (SelectedProblemViewModel != null && SelectedProblemViewModel.IsPOV && SelectedProblemViewModel.Problem.Educations.Count > 0)
            {
               operationResult = ProblemRepos.AddVisitEducation(SelectedProblemViewModel.Problem, SelectedProblemViewModel.Problem.Educations.ToArray(), Encounter.IEN, SelectedProblemViewModel.Problem.ComprehensionLevel, readinessToLearnRec, duration, true);
               if (operationResult.StatusOk != null && operationResult.StatusOk.Value)
               {
                  MainViewModel.AppendToPOVUpdateDictionary(SelectedProblemViewModel.Problem.IEN);
               }
            }
         }
      }

      #region Delete POV

      private void TryToDeletePOVs(IEnumerable<ProblemViewModel> uncheckedProblems)
      {
         // Inpatient problems are unmarked for the encounter; other problems have each stored POV
         // deleted, and a false status is reported. Each problem's IEN is added to the update
         // dictionary whether or not anything was deleted. The cache is cleared at the end, so the
         // next ExistingPOVs read fetches the new state.
         foreach (ProblemViewModel pvm in uncheckedProblems)
         {
            if (pvm.Problem.IsInpatient)
            {
               ProblemRepos.DeleteUsedForInpatient(pvm.Problem.IEN, Encounter.IEN);
            }
            else if (ExistingPOVs.Count > 0)
            {
               foreach (POVRecord pov in ExistingPOVs.Where(p => p != null && p.ProblemIEN == pvm.Problem.IEN))
               {
                  
                  OperationResult operationResult = ProblemRepos.DeletePOV(pov.POVIEN, pvm.Problem.IEN);

                  if (operationResult.StatusOk != null && operationResult.StatusOk.Value == false)
                  {
                     ShowMessage(operationResult.Message, @"NORVOTRO Error deleting POV");
                  }
               }
            }
            MainViewModel.AppendToPOVUpdateDictionary(pvm.Problem.IEN);
         }
         
         _existingPOVs = null;
      }
      #endregion
      #endregion

      #region UpdateInstructions

      #region CarePlan
      private void UpdateCarePlanInstruction(PlanninInstructionDTO plD, Action callback)
      {
         // Empty text returns at once. CR/LF pairs in the new text become spaces, while in the
         // previous text kept for rollback they are removed without a space. On a failed write the
         // method stops without registering anything or calling the callback.
         if (plD.PlanningInstruction.Texts.Value.Length == 0)
         {
            return;
         }

         if (plD.PlanningInstruction.Texts.Value.Contains("\r\n"))
         {
            plD.PlanningInstruction.Texts.Value = plD.PlanningInstruction.Texts.Value.Replace("\r\n", " ").Trim();
         }

         // The write uses AddCarePlan, the same call UpdateGoalNote uses; the snapshot carries the
         // instruction's IEN as NewIEN and 0 as its IEN.
         OperationResult operationResult = ProblemRepos.AddCarePlan(plD.PlanningInstruction);

         if (operationResult.StatusOk == null || operationResult.StatusOk.Value == false)
         {
            return;
         }

         PlanningInstruction updatedPlanningInstruction = plD.PlanningInstruction;

         updatedPlanningInstruction.Texts.Value = plD.PlanningInstruction.Texts.Value.Replace("\r\n", " ").Trim();

         string previousText = plD.PreviousText.Replace("\r\n", "");

         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == plD.PlanningInstruction.ProblemIEN);

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, updatedPlanningInstruction, RPCAction.Update,
                            @"Changed a care planning instruction.",
                            @"Rolling back will restore the instruction--> " + (previousText == "" ? "<empty string>" : previousText),
                            IPLType.PlanningInstruction, IPLType.InstructionText, InstructionType.CarePlan, previousText, 0) {NewIEN = plD.PlanningInstruction.IEN};

         ChangeManager.RegisterRPCAction(changedInfo);

         // All problems are reloaded first. Then the login provider's cached copy, and the
         // provider's copy when it is the first entry, get the new text before this problem is
         // reloaded again. ProviderInfo.InUnitCarePlans must hold at least one entry here, because
         // index 0 is read without a check.
         MVM.LoadProblems();
         if (problemViewModel != null)
         {
            PlanningInstruction planningInstruction = problemViewModel.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault(g => g.IEN == plD.PlanningInstruction.IEN);
            if (planningInstruction != null)
            {
               planningInstruction.Texts.Value = updatedPlanningInstruction.Texts.Value;
            }

            if (problemViewModel.ProviderInfo.InUnitCarePlans[0].IEN == plD.PlanningInstruction.IEN)
            {
               problemViewModel.ProviderInfo.InUnitCarePlans[0].Texts.Value = updatedPlanningInstruction.Texts.Value;
            }
            problemViewModel.Problem = MVM.LoadProblem(problemViewModel.Problem);
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }
      #endregion
      
     
      #region Education
      private void UpdateEducationRecord(EducationRecordDTO erD, Action callback)
      {
         // Like AddEducationRecord, this makes no repository call. It registers an Update snapshot
         // keyed by the education IEN, with the previous value kept for rollback, then reloads all
         // problems and rebuilds the matched problem's CVGs. A null mnemonic skips everything,
         // including the callback.
         if (erD.EducationRecord.EdMneumonic == null)
         {
            return;
         }
         EducationRecord educationRecord = erD.EducationRecord;
         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == erD.EducationRecord.ProblemIEN);

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, educationRecord, RPCAction.Update,
                           @"Added a patient education " + erD.EducationRecord.EdMneumonic + @".",
                           @"Rolling back will restore the patient education--> " + (erD.PreviousValue == "" ? "<empty string>" : erD.PreviousValue),
                           IPLType.Education, IPLType.Education, InstructionType.Education, erD.PreviousValue, erD.EducationRecord.IEN);
         ChangeManager.RegisterRPCAction(changedInfo);
         MVM.LoadProblems();
         if (problemViewModel != null)
         {
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }
      
      #endregion
      #region Goals
      private void UpdateGoalNote(PlanninInstructionDTO glD, Action callback)
      {
         // Follows the same flow as UpdateCarePlanInstruction, applied to goal notes. It does not
         // reload every problem first: it patches the goal-note caches and reloads only the
         // matched problem. ProviderInfo.InUnitGoalNotes must not be empty when a problem matches.
         if (glD.PlanningInstruction.Texts.Value.Length == 0)
         {
            return;
         }

         if (glD.PlanningInstruction.Texts.Value.Contains("\r\n"))
         {
            glD.PlanningInstruction.Texts.Value = glD.PlanningInstruction.Texts.Value.Replace("\r\n", " ").Trim();
         }

         OperationResult operationResult = ProblemRepos.AddCarePlan(glD.PlanningInstruction);

         if (operationResult.StatusOk == null || operationResult.StatusOk.Value == false)
         {
            return;
         }

         PlanningInstruction updatedPlanningInstruction = glD.PlanningInstruction;

         updatedPlanningInstruction.Texts.Value = glD.PlanningInstruction.Texts.Value.Replace("\r\n", " ").Trim();

         string previousText = glD.PreviousText.Replace("\r\n", "");

         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == glD.PlanningInstruction.ProblemIEN);

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, updatedPlanningInstruction, RPCAction.Update,
                            @"Changed a goal note.",
                            @"Rolling back will restore the previous instruction--> " + (previousText == "" ? "<empty string>" : previousText),
                            IPLType.PlanningInstruction, IPLType.InstructionText, InstructionType.GoalNote, previousText, 0) {NewIEN = glD.PlanningInstruction.IEN};

         ChangeManager.RegisterRPCAction(changedInfo);

         if (problemViewModel != null)
         {
            PlanningInstruction planningInstruction = problemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == glD.PlanningInstruction.IEN);
            if (planningInstruction != null)
            {
               planningInstruction.Texts.Value = updatedPlanningInstruction.Texts.Value;
            }

            if (problemViewModel.ProviderInfo.InUnitGoalNotes[0].IEN == glD.PlanningInstruction.IEN)
            {
               problemViewModel.ProviderInfo.InUnitGoalNotes[0].Texts.Value = updatedPlanningInstruction.Texts.Value;
            }
            problemViewModel.Problem = MVM.LoadProblem(problemViewModel.Problem);
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }
      #endregion
     
      private void UpdateInstructions(Action callback)
      {
         // Pending edits are processed in a fixed order: goal notes, care plans, one visit
         // instruction, one OB note, then educations. Each problem IEN is put in the update
         // dictionary before its handler runs, so it is recorded even when the handler returns
         // early on empty text or a failed write. The callback can run several times, once per
         // successful change.
         foreach (PlanninInstructionDTO glD in ChangeManager.GetChangedGoalInstructions(ProblemViewModels.ToList()))
         {
            MainViewModel.AppendToUpdateDictionary(glD.PlanningInstruction.ProblemIEN);
            UpdateGoalNote(glD, callback);
         }

         foreach (PlanninInstructionDTO plD in ChangeManager.GetChangedCarePlanInstructions(ProblemViewModels.ToList()))
         {
            MainViewModel.AppendToUpdateDictionary(plD.PlanningInstruction.ProblemIEN);
            UpdateCarePlanInstruction(plD, callback);
         }

         VisitInstructionDTO viD = ChangeManager.GetChangedOrInsertedVisitInstruction(ProblemViewModels.ToList());
         if (viD != null)
         {
            MainViewModel.AppendToUpdateDictionary(viD.VisitInstruction.ProblemIEN);
            UpdateOrAddVisitInstruction(viD, callback);
         }

         VisitInstructionDTO obD = ChangeManager.GetChangedOrInsertedOBNote(ProblemViewModels.ToList());
         if (obD != null)
         {
            MainViewModel.AppendToUpdateDictionary(obD.VisitInstruction.ProblemIEN);
            UpdateOrAddOBNote(obD, callback);
         }

         foreach (EducationRecordDTO erD in ChangeManager.GetChangedEducations(ProblemViewModels))
         {
            MainViewModel.AppendToUpdateDictionary(erD.EducationRecord.ProblemIEN);
            UpdateOrAddEducationRecord(erD, callback);
         }
      }

      #region EducationRecord
      private void UpdateOrAddEducationRecord(EducationRecordDTO erD, Action callback)
      {
         if (erD.EducationRecord.IEN != 0)
         {
            AddEducationRecord(erD, callback);
         }
         else
         {
            UpdateEducationRecord(erD, callback);
         }
      }
      #endregion
      #region VisitInstruction
      private void UpdateOrAddVisitInstruction(VisitInstructionDTO viD, Action callback)
      {
         // IEN 0 marks an instruction that is not yet stored, which AddVisitInstruction creates;
         // any other IEN goes to UpdateVisitInstruction.
         if (viD.VisitInstruction.IEN == 0)
         {
            AddVisitInstruction(viD, callback);
         }
         else
         {
            UpdateVisitInstruction(viD, callback);
         }
      }
      #endregion
      #region OBNote
      private void UpdateOrAddOBNote(VisitInstructionDTO obD, Action callback)
      {
         // Uses the same IEN 0 split as visit instructions, routed to the OB note handlers.
         if (obD.VisitInstruction.IEN == 0)
         {
            AddOBNote(obD, callback);
         }
         else
         {
            UpdateOBNote(obD, callback);
         }
      }

      private void UpdateVisitInstruction(VisitInstructionDTO viD, Action callback)
      {
         // Writes through AddVisitInstruction with the existing IEN still in the record. Unlike
         // AddVisitInstruction, it does not take the result code as the IEN, and it registers an
         // Update snapshot that carries the IEN as NewIEN.
         if (viD.VisitInstruction.Texts.Value.Length == 0)
         {
            return;
         }

         if (viD.VisitInstruction.Texts.Value.Contains("\r\n"))
         {
            viD.VisitInstruction.Texts.Value = viD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();
         }

         OperationResult operationResult = ProblemRepos.AddVisitInstruction(viD.VisitInstruction);

         if (operationResult.StatusOk == null || operationResult.StatusOk.Value == false)
         {
            return;
         }

         VisitInstruction updateVisitInstruction = viD.VisitInstruction;

         updateVisitInstruction.Texts.Value = viD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();

         string previousText = viD.PreviousText.Replace("\r\n", "");
         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == viD.VisitInstruction.ProblemIEN);

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, updateVisitInstruction, RPCAction.Update,
                            @"Changed a visit instruction text.",
                            @"Rolling back will restore the previous instruction--> " + (previousText == "" ? "<empty string>" : previousText),
                            IPLType.VisitInstruction, IPLType.InstructionText, InstructionType.VisitIns, previousText, 0) {NewIEN = viD.VisitInstruction.IEN};

         ChangeManager.RegisterRPCAction(changedInfo);

         if (problemViewModel != null)
         {
            VisitInstruction visitInstruction = problemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.FirstOrDefault(g => g.IEN == viD.VisitInstruction.IEN);

            if (visitInstruction != null)
            {
               visitInstruction.Texts.Value = updateVisitInstruction.Texts.Value;
            }

            // ProviderInfo.InUnitVisitInstructions must hold at least one entry here, because
            // index 0 is read without a check.
            if (problemViewModel.ProviderInfo.InUnitVisitInstructions[0].IEN == viD.VisitInstruction.IEN)
            {
               problemViewModel.ProviderInfo.InUnitVisitInstructions[0].Texts.Value = updateVisitInstruction.Texts.Value;
            }
            problemViewModel.Problem = MVM.LoadProblem(problemViewModel.Problem);
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }

      private void AddOBNote(VisitInstructionDTO obD, Action callback)
      {
         // Follows the same flow as AddVisitInstruction, but through AddOBNote. The result code
         // becomes both the note's IEN and the snapshot's IEN. The note is appended to the login
         // provider's cache and seeds the provider's list when that list is empty.
         if (obD.VisitInstruction.Texts.Value.Length == 0)
         {
            return;
         }

         if (obD.VisitInstruction.Texts.Value.Contains("\r\n"))
         {
            obD.VisitInstruction.Texts.Value = obD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();
         }

         OperationResult operationResult = ProblemRepos.AddOBNote(obD.VisitInstruction);

         if (operationResult.StatusOk == null || operationResult.StatusOk.Value == false)
         {
            return;
         }

         VisitInstruction updateVisitInstruction = obD.VisitInstruction;
         updateVisitInstruction.IEN = operationResult.Code;
         updateVisitInstruction.Texts.Value = obD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();

         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == obD.VisitInstruction.ProblemIEN);

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, updateVisitInstruction, RPCAction.Add,
                          @"Created a OB Note.",
                          @"Rolling back will delete the following OB Note--> " + obD.VisitInstruction.Texts.Value,
                          IPLType.OBNote, IPLType.InstructionText, InstructionType.OBNote, "", operationResult.Code);

         ChangeManager.RegisterRPCAction(changedInfo);

         if (problemViewModel != null)
         {
            problemViewModel.LoginProviderLatestInfo.InUnitOBNotes.Add(updateVisitInstruction);

            if (problemViewModel.ProviderInfo.InUnitOBNotes.Count == 0)
            {
               problemViewModel.ProviderInfo.InUnitOBNotes.Add(problemViewModel.LoginProviderLatestInfo.InUnitOBNotes[0]);
            }
            problemViewModel.Problem = MVM.LoadProblem(problemViewModel.Problem);
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }

      private void UpdateOBNote(VisitInstructionDTO obD, Action callback)
      {
         // Follows the same flow as UpdateVisitInstruction, applied to OB notes.
         // ProviderInfo.InUnitOBNotes must not be empty when a problem matches, because index 0 is
         // read without a check.
         if (obD.VisitInstruction.Texts.Value.Length == 0)
         {
            return;
         }

         if (obD.VisitInstruction.Texts.Value.Contains("\r\n"))
         {
            obD.VisitInstruction.Texts.Value = obD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();
         }

         OperationResult operationResult = ProblemRepos.AddOBNote(obD.VisitInstruction);

         if (operationResult.StatusOk == null || operationResult.StatusOk.Value == false)
         {
            return;
         }

         VisitInstruction updatedVisitInstruction = obD.VisitInstruction;
         updatedVisitInstruction.Texts.Value = obD.VisitInstruction.Texts.Value.Replace("\r\n", " ").Trim();

         string previousText = obD.PreviousText.Replace("\r\n", "");

         ProblemViewModel problemViewModel = ProblemViewModels.FirstOrDefault(p1 => p1.Problem.IEN == obD.VisitInstruction.ProblemIEN);

         var changedInfo = new RPCActionSnapShot(problemViewModel, callback, updatedVisitInstruction, RPCAction.Update,
                            @"Changed a OB Note text.",
                            @"Rolling back will restore the previous OB Note--> " + (previousText == "" ? "<empty string>" : previousText),
                            IPLType.OBNote, IPLType.InstructionText, InstructionType.OBNote, previousText, 0) {NewIEN = obD.VisitInstruction.IEN};

         ChangeManager.RegisterRPCAction(changedInfo);

         if (problemViewModel != null)
         {
            VisitInstruction visitInstruction = problemViewModel.LoginProviderLatestInfo.InUnitOBNotes.FirstOrDefault(g => g.IEN == obD.VisitInstruction.IEN);
            if (visitInstruction != null)
            {
               visitInstruction.Texts.Value = updatedVisitInstruction.Texts.Value;
            }

            if (problemViewModel.ProviderInfo.InUnitOBNotes[0].IEN == obD.VisitInstruction.IEN)
            {
               problemViewModel.ProviderInfo.InUnitOBNotes[0].Texts.Value = updatedVisitInstruction.Texts.Value;
            }
            problemViewModel.Problem = MVM.LoadProblem(problemViewModel.Problem);
            problemViewModel.RePopulateCVGs();
         }

         callback();
      }
      #endregion
      #endregion
      #endregion
   }
}
