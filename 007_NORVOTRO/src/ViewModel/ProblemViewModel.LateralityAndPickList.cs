using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows;


using NORVOTRO.View.PickList;
using NORVOTRO.ViewModel.PickList;
using NORVOTRO.Model;
using NORVOTRO.Base;
using NORVOTRO.Model.Repository;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel
{
  public partial class ProblemViewModel : BaseViewModel, 
                                  ICloseCommandProvider,
                                  ISaveCommandProvider,
                                  IComparable<ProblemViewModel>
  {
    
    #region Public Properties

    /// <summary>
    ///  IsPersonalHistory flag - a variation of Problem status
    /// </summary>

    public bool IsPersonalHistory
    {
      get { return Problem.IsPersonalHistory; }
      set
      {
        Problem.IsPersonalHistory = value;
        
        // since no UI selection for status personal hx,
        // if any set isPersonalHistory, also do the Status and notify the change
        if (value == true) { Problem.Status = ProblemStatus.PersonalHx; }
        NotifyPropertyChanged("Status");
      }
    }

    /// <summary>
    ///  IsPOV - Is POV flag
    ///  Keep local POV for bindings where the notifyproperty refreshes returns PSD not selected
    ///  as backing data not updated until save, nor are we updating the PSD to not selected, because
    ///    could be in middle of bulk banner updates
    /// </summary>
    public bool IsPOV
    {
      get { return Problem.IsPOV; }

      set
      {
        Problem.IsPOV = value;

        // local bindng overcomes problem of backing data not setting to false refresh puts PSD back to selected  (bug)
        LocalIsPOV = value;

        // Injury status follows POV only outside edit mode. In edit mode IsInjury is left as it
        // is.
        if (!MVM.MainIsInEditMode)
        {
          // user banner typically will not be injury based, but in case gets this far, do it
          if (IsTaxonomyInjury) { IsInjury = value; }
        }

        // *** CARDINAL RULE #10,  if not POV, set basic problem properties
        //     Extended property sets should set themselves no changing
        if (! Problem.IsPOV)
        {
          // Runs after Problem.IsPOV is set, so unchecking POV prompts for the asthma delete while
          // the new value is already stored.
          CheckAsthmaDelete(Problem);
        }

        NotifyPropertyChanged("IsPOV");
        NotifyPropertyChanged("IsNonInjuryPOV");
        NotifyPropertyChanged("IsInjuryPOV");
        NotifyPropertyChanged("EnableInfoGrid");

        // those things that appear/disappear depending on pov status
        // can only notify pov status changed, since converter disapproves
        // of any kind of list manipulation
        // *** Cardinal Rule #11 *** due to list issue
        NotifyPropertyChanged("IsAsthmaRelated");

        // RequireAbNorm is only ever set to true here, never back to false, so unchecking POV does
        // not clear it.
        if (
            (!MVM.MainIsInEditMode)
            &&
            (NORVOTRO.Model.Repository.ProblemRepos.GetShowAbNorm(Problem.SNOMEDDescID, "N")))
        {
          // following inpatient path
          Problem.RequireAbNorm = true;
        }

        // Problem.RequireAbNorm set at pas-time in above
        // binding calls this code. Model callculats ShowAbNorm potentially each call.
        // ViewModel callculates RequireAbNorm at pas-time in above.
        NotifyPropertyChanged("ShowAbNorm");

        // now do the same as above for fracture healings
        if ((!MVM.MainIsInEditMode)&&(NORVOTRO.Model.Repository.ProblemRepos.GetShowFractureHealings(Problem.SNOMEDConceptID)))
        {
          // following inpatient path
          Problem.RequireFractureHealing = true;
        }
        NotifyPropertyChanged("HasFractureHealings");
        NotifyPropertyChanged("FractureSummary");
        NotifyPropertyChanged("FractureHealings");
      }
    }

    private void CheckAsthmaDelete(ProblemRecord problem)
    {
      // Check for asthma control ien > 0 for this problem.
      // If found count must be exactly one legit asthma control
      var asthmaProblems = ExistingPOVs.Where(p => p.AsthmaIEN > 0 && p.ProblemIEN == problem.IEN);

      // Deletion is offered only when exactly one existing POV with an asthma IEN links to this
      // problem. Zero or several matches leave everything unchanged with no prompt.
      if (asthmaProblems.Count() != 1) { return; }

      var asthma = asthmaProblems.FirstOrDefault();

      string confirmationData;
      bool deleteAsthma = ConfirmMessage("Delete Asthma Control info",
                                         "The Asthma Control data is no longer needed if the problem is no longer the POV.",
                                         "Do you want to delete the Asthma Control data for " + ProviderNarrative + "?",
                                         out confirmationData, false);

      if (deleteAsthma)
      {
        // delete the asthma control from the db
        ProblemRepos.DeleteAsthmaControl(asthma.AsthmaIEN);
        asthma.AsthmaControl = "";
        asthma.AsthmaIEN = 0;

        problem.AsthmaControl = "";
      }
    }

    /// <summary>
    /// Local POV property with localized notifychanged to bound view
    /// </summary>
    public bool LocalIsPOV
    {
      get
      {
        return this._localIsPOV;
      }
      set
      {
        this._localIsPOV = value;
        NotifyPropertyChanged("LocalIsPOV");
      }
    }

    /// <summary>
    ///  IsPrenatal flag - a variation of Problem status
    /// </summary>
    public bool IsPrenatal
    {
      get { return Problem.IsPrenatal; }
      set
      {
        if (value == Problem.IsPrenatal)
          return;

        Problem.IsPrenatal = value;
        NotifyPropertyChanged("IsPrenatal");
      }
    }

    /// <summary>
    /// Is PrimaryPOV flag
    /// </summary>
    public bool IsPrimaryPOV
    {
      get { return _isPrimaryPOV; }
      set 
      { 
        _isPrimaryPOV = value;
        NotifyPropertyChanged("IsPrimaryPOV");
      }
    }

    /// <summary>
    ///  IsRevisit flag
    /// </summary>
    public bool IsRevisit
    {
      get
      {
        if (Problem.Injury != null)
        {
          if (Problem.Injury.Episodicity == "REVISIT")
            return true;
          if (Problem.Injury.Episodicity == "FIRST VISIT")
            return false;
        }
        // No injury record, or an Episodicity other than the two known texts, reads as not a
        // revisit.
        return false;
      }
      set
      {
        if (Problem.Injury != null)
        {
          // Any value writes an Episodicity, so setting IsRevisit creates an InjuryRecord when
          // none exists, even when the value is false.
          Problem.Injury.Episodicity = value ? "REVISIT" : "FIRST VISIT";
        }
        else
        {
          Problem.Injury = new InjuryRecord() { Episodicity = value ? "REVISIT" : "FIRST VISIT"};
        }
      }
    }

    /// <summary>
    /// Property to flag problem as selected
    /// </summary>
    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        if (value == _isSelected)
          return;
        _isSelected = value;
        NotifyPropertyChanged("IsSelected");
      }
    }

    /// <summary>
    ///  IsTaxonomyInjury flag
    ///    POV determination of injury happens at the time of checking pov.
    ///    For taxonomy injuries as PSD,
    ///    it is updated in the MNEData base and at problem load for encounter
    ///    must check mne data as settings 'must reflect' db status before load of encounter
    /// </summary>
    public bool IsTaxonomyInjury
    {
      get
      {
        // *** CARDINAL RULE #5
        // for the same reasons that poppup usage cannot be the basis for injury in POV
        // below code is recently modified to reflect ProblemRepos.GetDB_TaxonomyInjury 
        _isTaxonomyInjury = ProblemRepos.IsTaxonomyInjury(Problem.SNOMEDConceptID, Encounter.IEN);
        return _isTaxonomyInjury;
      }
    }

    /// <summary>
    /// LateralityCommand action - queries the user for laterality information
    /// </summary>
    public ICommand LateralityCommand
    {
      get
      {
        return GetCommand("LateralityCommand",
          cp => GetLaterality(Problem),
          cp => Problem.RequireLaterality && Problem.LateralityUnspecified);
      }
    }

    /// <summary>
    /// Retrieves the LateralityInformation
    /// </summary>
    public LateralityRecord LateralityInfo
    {
      get
      {
        return this._lateralityInfo ?? (this._lateralityInfo = new LateralityRecord());
      }
      set
      {
        this._lateralityInfo = value;
      }
    }

    /// <summary>
    /// Left QuickDain Button
    /// </summary>
    public ICommand LateralityLeftCommand
    {
      get
      {
        return GetCommand("LateralityLeftCommand",
          cp => Problem.Laterality = "272741003|7771000" , cp => true);
      
      }
    }

    /// <summary>
    /// Right QuickDain Button
    /// </summary>
    public ICommand LateralityRightCommand
    {
      get
      {
        return GetCommand("LateralityRightCommand",
          cp => Problem.Laterality = "272741003|24028007", cp => true);

      }
    }

    /// <summary>
    /// Bil QuickDain Button
    /// </summary>
    public ICommand LateralityBilateralCommand
    {
      get
      {
        return GetCommand("LateralityBilateralCommand",
          cp => Problem.Laterality = "272741003|51440002", cp => true);

      }
    }

    /// <summary>
    /// Unspec QuickDain Button
    /// </summary>
    public ICommand LateralityUnspecifiedCommand
    {
      get
      {
        return GetCommand("LateralityUnspecifiedCommand",
          cp => Problem.Laterality = " ", cp => true);

      }
    }

    /// <summary>
    /// Retrieves the InUnit information for the login provider for the current encounter
    /// </summary>
    public ProviderAllActiveUnitInfo LoginProviderInfo
    {
      get
      {
        // If they haven't been initialized, populate wiith any info from the ProviderAllActiveUnitInfos that match the login provider on the current encounter
        if (_loginProviderInfo.InUnitVisitInstructions.Count == 0 &&
            _loginProviderInfo.InUnitGoalNotes.Count == 0 &&
            _loginProviderInfo.InUnitCarePlans.Count == 0 &&
            _loginProviderInfo.InUnitServices.Count == 0)
        {
          if (Encounter != null && Encounter.ProviderName != String.Empty)
          {
            foreach (var providerAllActiveInfo in ProviderAllActiveInfos)
            {
              if (providerAllActiveInfo.Owner == Encounter.ProviderName)
              {
                // _loginProviderInfo now points at the same instance stored in
                // ProviderAllActiveInfos.
                _loginProviderInfo = providerAllActiveInfo;
                // This inner loop scans all providers, but only an entry owned by the login
                // provider supplies the visit instructions.
                foreach (var infoMatchingLogin in ProviderAllActiveInfos)
                {
                  if (infoMatchingLogin.Owner == Encounter.ProviderName &&
                      infoMatchingLogin.InUnitVisitInstructions.Count > 0 )
                  {
                    _loginProviderInfo.InUnitVisitInstructions = infoMatchingLogin.InUnitVisitInstructions;
                  }
                }
                break;
              }
            }
          }
        }

        return _loginProviderInfo;
      }
    }

    /// <summary>
    /// Retrieves the most recent information (matching visit date with encounter's
    /// resolved visit date) for the login provider for the current encounter
    /// </summary>
    public ProblemUnitInfo LoginProviderLatestInfo
    {
      get
      {
        // Latest info for login provider is subset of info visit instructions from login provider
        //     and login provider on current encounter

        // Just grab the latest set for the login providers visit instructions
        _loginProviderLatestInfo = new ProblemUnitInfo();
        // manually uncheck items from last visit. dont let currently checked unit info cause item to check on screen.
        _loginProviderLatestInfo.InUnitVisitInstructions.Clear();
        // The visit date is compared as text at minute precision in "ddMMyyyyHHmm" form, so
        // seconds and ticks are ignored. 14:05:10 and 14:05:59 on the same day both match the
        // encounter's visit time.
        var materialVisitInstructions = Problem.VisitInstructions
              .Where(g => g.VisitDate.ToString("ddMMyyyyHHmm") == Encounter.ResolvedVisitDate.ToString("ddMMyyyyHHmm"))
              .GroupBy(g => g.VisitDate)
              .OrderByDescending(x => x.Key)
              .Take(1)
              .SelectMany(g => g);
        _loginProviderLatestInfo.InUnitVisitInstructions =
          new ObservableCollection<VisitInstruction>(materialVisitInstructions);

        // manually uncheck items from last visit. dont let currently checked unit info cause item to check on screen.
        _loginProviderLatestInfo.InUnitOBNotes.Clear();
        var materialOBNotes = Problem.OBNotes
              .Where(g => g.VisitDate.ToString("ddMMyyyyHHmm") == Encounter.ResolvedVisitDate.ToString("ddMMyyyyHHmm"))
              .GroupBy(g => g.VisitDate)
              .OrderByDescending(x => x.Key)
              .Take(1)
              .SelectMany(g => g);
        _loginProviderLatestInfo.InUnitOBNotes =
          new ObservableCollection<VisitInstruction>(materialOBNotes);
       
        // goal notes will break by enteredDate, not visitDate
        // I know if I change this I will have to do gradiations of time.
        var materialGoalNotes = Problem.GoalNotes
              .GroupBy(g => g.EnteredDate)
              .OrderByDescending(x => x.Key)
              .SelectMany(g => g);
        _loginProviderLatestInfo.InUnitGoalNotes =
          new ObservableCollection<PlanningInstruction>(materialGoalNotes);

        var materialCarePlans = Problem.CarePlans
              .GroupBy(g => g.EnteredDate)
              .OrderByDescending(x => x.Key)
              .SelectMany(g => g);
        _loginProviderLatestInfo.InUnitCarePlans =
          new ObservableCollection<PlanningInstruction>(materialCarePlans);

        return _loginProviderLatestInfo;
      }
    }

    /// <summary>
    /// Valid when new problem and none specified (i.e. by picklist or audit)
    /// </summary>
    public bool MissingSNOMEDDesc
    {
      get { return String.IsNullOrEmpty(Problem.SNOMEDDesc); }
    }

    /// <summary>
    /// calculated property to notify change of errors
    ///   NOT otherwise empty
    /// </summary>
    public bool NotIsInjury
    {
      get { return !IsInjury; }
    }

    /// <summary>
    /// Message about no SNOMED mapping
    /// </summary>
    public string NotSnoMedMessage
    {
      get { return HasSNOMED ? "" : "Absent SNOMED Definition"; }
    }

    /// <summary>
    /// Property to identify Problem has a valid SNOMEDConceptID
    /// </summary>
    public bool HasSNOMEDConceptID
    {
      get { return !String.IsNullOrEmpty(SNOMEDConceptID); }
    }

    /// <summary>
    /// Onset Date for the problem
    /// </summary>
    public IPDate OnsetDate
    {
      get
      {
        return Problem.OnsetDate;
      }
      set
      {
        Problem.OnsetDate = value;
        NotifyPropertyChanged("OnsetDate");
        // Notify Display to refresh too (for grid binding)
        NotifyPropertyChanged("OnsetDateDisplay");
      }
    }

    /// <summary>
    /// Onset Date display string for grid binding
    /// </summary>
    public string OnsetDateDisplay
    {
      get { return OnsetDate != null ? OnsetDate.Display : ""; }
      set
      {
        // Text from the grid is parsed into an IPDate. The OnsetDate setter already raises
        // OnsetDateDisplay, so this second notification repeats it.
        OnsetDate = IPDate.ToIPDate(value);

        // dont call back to base
        // because property updated above
        NotifyPropertyChanged("OnsetDateDisplay");

      }
    }

  
    /// <summary>
    /// OpenWindowCommand - opens a blank window
    /// </summary>
    public ICommand OpenWindowCommand
    {
      get
      {
        return GetCommand("OpenWindowCommand",
          _ => { new Window().ShowDialog(); },
          _ => true);
      }
    }

    public List<QualifierRecord> PEpisodicities
    {
      get { return _pEpisodicities; }
    }

    /// <summary>
    /// PickList Action (Replace Diagnosis)
    /// </summary>
    public ICommand PickListCommand
    {
      get
      {
        return GetCommand("PickListCommand", 
          _ =>
          {
            try
            {
              if (GetPickList())
              {
                // After a successful replace, add mode switches to edit and the current view is
                // closed with a null result.
                if (InAddMode)
                {
                  InEditMode = true;
                  ChangeToEdit = true;
                  CloseCallback(null);
                }
              }
              DoEvents();
            }
            catch (Exception ex)
            {
              BaseViewModel.ShowMessage(ex.Message, "PickListCommand Error");
            }
          },
        _ => true);
      }
    }

    /// <summary>
    /// Execute the query picklist proccess
    /// </summary>
    /// <returns></returns>
    /// <remarks>abstracted so it can be used by more than one caller</remarks>
    private bool GetPickList()
    {
      var context = PickListViewModel.Get();
      context.Init("PickList Selection", true, MVM.ProblemRecords);

      // If any, build selected PickList problem
      ProblemRecord prob = null;
      bool ret = false;

      var dlg = new PickListView {Context = context};
      // Runs while the dialog is still open, before ShowDialog returns. prob is captured here and
      // read after the dialog closes.
      context.CloseCallback = pickLists =>
                                  {
                                    // close the pick list view
                                    dlg.Close();
                                    // if picklists returned
                                    if (pickLists == null)
                                      return;

                                    // When the visit is not established, prob stays null and
                                    // GetPickList returns false without processing.
                                    if (!EstablishedVisit())
                                      return;

                                    // get the first item in the list
                                    var datalist = pickLists.FirstOrDefault();
                                    if (datalist != null)
                                    {
                                      // Build new gui problem from this pick list context item / database record
                                      prob = new ProblemRecord
                                      {
                                        SNOMEDDescID = datalist.SNOMEDDescID,
                                        SNOMEDConceptID = datalist.SNOMEDConceptID,
                                        SNOMEDDesc = datalist.SNOMEDDesc,
                                        ICD = datalist.MappedICD ?? string.Empty,
                                        Status = ProblemStatus.FromCode(datalist.Status),
                                        RequireLaterality = datalist.RequireLaterality
                                        // do not populste explicit begdate - let system determine
                                        // do not populate laterality - method maps literal to system id - below Problem.Laterality
                                      };

                                      // Laterality text from the pick list is mapped to a concept
                                      // id through LateralityRecord before SetLaterality applies
                                      // it.
                                      var tempLat = new LateralityRecord(datalist.Laterality);
                                      prob.Laterality = tempLat.SNOMEDConceptID;

                                      prob.SetLaterality(datalist.Laterality);

                                      // *** CARDINAL RULE #9  Setting the laterality description of the problem  should be done by Laterality getter

                                      if (prob.ICD != null)
                                      {
                                        IsAsthmaRelated = ProblemRepos.IsAsthmaCode(prob.ICD, prob.SNOMEDDescID);
                                      }
                                    }   // if (datalist != null)
                                  };     //context.CloseCallback

      dlg.ShowDialog();

      if (prob != null)
      {
        string str;
        LatDupRecord dup = ChosenProblem(prob, out str, false);
        ret = ProcessChosenProblem(prob, dup, str);
      }

      return ret;
    }

    /// <summary>
    /// Property to indicate laterality user needs to set
    /// </summary>
    public bool PickListSaveAsProblem
    {
        get { return _pickListSaveAsProblem; }
        set { _pickListSaveAsProblem = value; }
    }

    /// <summary>
    /// Setter for the PIP property
    /// </summary>
    public String PIP
    {
      get { return Problem.PIP; }
      set { Problem.PIP = value; }
    }

    public String POVProviderText
    {
      get
      {
        return _povProviderText;
      }
      set
      {
        // A null value leaves the stored text unchanged, but change is still notified.
        if (value != null)
        {
          _povProviderText = value.Trim();
        }
        NotifyPropertyChanged("POVProviderText");
      }
    }

    public long POVUpdatedSequence { get; set; }

    /// <summary>
    /// Priority property
    ///   reflects original CSS prioritization mechanism (1-9, 10) null = 999
    /// </summary>
    public int? Priority
    {
      get
      {
        
        int? nullable = Problem.Priority;
        int? num = new int?(999);
        
        // Problem.Priority stores 999 for "no priority"; the getter maps a stored 999 back to
        // null, so bindings see null. A stored 7 is returned as 7, and a stored null is returned
        // as null.
        return nullable.GetValueOrDefault() == num.GetValueOrDefault() & nullable.HasValue == num.HasValue ? new int?() : Problem.Priority;
      }
      set
      {
        int? nullable = value;
        int? priority = Problem.Priority;
  
        // Nullable equality written out by hand: values are equal only when both are null or both
        // hold the same number. Setting the same value again returns early and raises no
        // notification.
        if (nullable.GetValueOrDefault() == priority.GetValueOrDefault() & nullable.HasValue == priority.HasValue)
          return;

        NORVOTRO.Model.ProblemRecord problem = Problem;
        priority = value;

        int? nullable2;
        // Null is persisted as 999 rather than null, so clearing the priority stores 999 and the
        // getter reports it back as null.
        nullable2 = new int?(priority.HasValue ? priority.GetValueOrDefault() : 999);

        problem.Priority = nullable2;
    
        NotifyPropertyChanged("Priority");
      }
    }

    /// <summary>
    /// Accessor for the Problem Record
    /// </summary>
    public ProblemRecord Problem
    {
      get { return _problem; }
      set
      {
        _problem = value;
        // make sure the whole object gets re-evaluated
        NotifyPropertyChanged("Problem");
      }
    }

    /// <summary>
    /// Getter and setter for the ProblemID property on the Problem
    /// </summary>
    public string ProblemID
    {
      get { return Problem.ProblemID; }
      set
      {
        if (value == Problem.ProblemID) { return; }
        Problem.ProblemID = value;
        NotifyPropertyChanged("ProblemID");
      }
    }

    /// <summary>
    /// Holds the list of statuses that have been associated with this problem VM in this encounter
    /// </summary>
    public IList<ProblemStatus> ProblemStatusList
    {
      // Built fresh on each get from ProblemStatus.ToList(); nothing here records statuses per
      // encounter.
      get { return ProblemStatus.ToList(); }
    }

    /// <summary>
    ///  ProviderAllActiveInfos are all active provider information for the problem
    /// </summary>
    public List<ProviderAllActiveUnitInfo> ProviderAllActiveInfos
    {
      get
      {
        // Cached only when non-empty. A problem with no authors rebuilds the list on every access.
        if (_providerAllActiveInfos != null &&
            _providerAllActiveInfos.Any())
        {
          return _providerAllActiveInfos;
        }

        _providerAllActiveInfos = new List<ProviderAllActiveUnitInfo>();

        var cpAuthors = CarePlans.Select(p => new StringId(p.Author, p.IEN)).ToList();
        var gAuthors = GoalNotes.Select(g => new StringId(g.Author, g.IEN)).ToList();
        var vAuthors = VisitInstructions.Select(v => new StringId(v.ProviderName, v.IEN)).ToList();
        var ordAuthors = Services.Select(s => new StringId(s.ProviderName, s.ProviderIEN)).ToList();

        var allAuthors = new List<List<StringId>>();
        allAuthors.Add(cpAuthors);
        allAuthors.Add(gAuthors);
        allAuthors.Add(vAuthors);
        allAuthors.Add(ordAuthors);

        // Grab all of the unique providers
        //       (grouping is confused by Debug.ToString() for some reason.  left join changes results.  using linq to objects
        //           - keeping the unique grouping in the middle, so seems easier)
        var distinctItems = allAuthors
          .SelectMany(s => s)
          .GroupBy(s => s.Str)
          .Select(grp => grp.FirstOrDefault());

        // set up the list for all providers, (dev note: had a distinct problem,
        // all of list refs were referencing last Str items,  so dstring type made common object,
        // by simply creating one)
        foreach (var provider in distinctItems)
        {
          var info = new ProviderAllActiveUnitInfo {InfoID = provider.SIEN, Owner = provider.Str};
          
          // Order the inUnit Visit Instructions with latest entered date at the top
          // VisitInstructions are in one container for now
          //   (possibly separate same as the rest)
          var visitInstructions = VisitInstructions.Where(v => v.ProviderName == provider.Str).ToList();
          // The comparer is reversed (y against x), so entries sort newest first. List.Sort is not
          // stable, so entries with equal dates may come out in any order.
          visitInstructions.Sort((x, y) => y.EnteredDate.CompareTo(x.EnteredDate));

          info.InUnitVisitInstructions = new ObservableCollection<VisitInstruction>(visitInstructions);

          // Order the inunit goals notes with latest entered date at the top
          var goalNotes = GoalNotes.Where(p => p.Author == provider.Str && p.RecStatus == "A").ToList();
          goalNotes.Sort((x, y) => y.EnteredDate.CompareTo(x.EnteredDate));

          info.InUnitGoalNotes = new ObservableCollection<PlanningInstruction>(goalNotes);

          // Order the inunit care plans with latest entered date at the top
          var carePlans = CarePlans.Where(cp => cp.Author == provider.Str && cp.RecStatus == "A").ToList();
          carePlans.Sort((x, y) => y.EnteredDate.CompareTo(x.EnteredDate));
          info.InUnitCarePlans = new ObservableCollection<PlanningInstruction>(carePlans);

          // Order the inunit Services with latest entered date at the top
          var services = Services.Where(s => s.ProviderName == provider.Str && s.Status == "A").ToList();
          services.Sort((x, y) => y.ConsultDate.CompareTo(x.ConsultDate));
          info.InUnitServices = new ObservableCollection<Service>(services);

          _providerAllActiveInfos.Add(info);
        }
        return _providerAllActiveInfos;
      }
    }

    /// <summary>
    /// ProviderCanDelete flag used for highlighting data for delete
    /// </summary>
    public bool ProviderCanDelete { get; set; }
    #endregion

 
  }
}
