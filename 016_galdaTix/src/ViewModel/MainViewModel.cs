/*
 * Runs the AMI records screen for the current patient and encounter. The constructor sets up a
 * session, RPC client, logger, repositories and patient and visit contexts, loads the reason list,
 * then calls LoadPatient to fill AMIRecords. Selecting a record shows it. Add and Edit put a new
 * or cloned record in DisplayedRecord and set IsInEditMode. Save, Cancel and Delete end in
 * LoadPatient, which resets every flag and reloads the list. While a record is shown, its property
 * changes drive the enable flags that gate the editing commands. Patient changes and REFRESH
 * session events also reload.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using galdaTix.Model;
using galdaTix.Model.Repository;
using galdaTix.View;
using galdaTix.VueCentric.Logging;
using galdaTix.VueCentric.Rpc;
using SELNONEX;
using FENLEVEL.VC.Common;
using Symptom = TorneRex.Model.Symptom;

namespace galdaTix.ViewModel
{
  /// <summary>
  /// Implementing ICSS_SessionEvents lets the session call EventCallback, and the constructor
  /// subscribes this object to REFRESH events.
  /// </summary>
  public class MainViewModel : BaseViewModel, IDisposable, ICSS_SessionEvents
  {
    private readonly AMIRecordsRepository _amiRepo;
    private readonly PickListItemRepository _plRepo;

    public ObservableCollection<AMIRecord> AMIRecords { get; private set; }

    private TorneRex.Interface.Rpc.IRpcClient _rpcClient;
    private TorneRex.Interface.Util.ILogger _logger;
    private PatientContext _ptContext;
    private ICSS_Session _session;
    /// <summary>
    /// The list selection, kept apart from _displayedRecord, which holds the record the detail pane
    /// shows and, during editing, a new or cloned record.
    /// </summary>
    private AMIRecord _selectedRecord;
    private AMIRecord _displayedRecord;
    private bool _isInEditMode;
    /// <summary>
    /// Part of SaveCommand's can-execute test. EditCommand and DisplayedRecord_PropertyChanged set
    /// it true only when OnsetSymptomsDate and ArrivalDateTime are both non-null, and Clear resets
    /// it. It raises no change event.
    /// </summary>
    public bool DatesFilledIn { get; set; }

    private VisitContext _visitContext;
    /// <summary>
    /// Gates Add, Edit and Delete. It is true only after VisitSelectionChanged reports a non-null,
    /// unlocked visit, and it is reset to false on a patient change.
    /// </summary>
    private bool _canAddRecord;

    private string _currentActionText;
    public string CurrentActionText
    {
      get { return _currentActionText; }
      set
      {
        _currentActionText = value;
        NotifyPropertyChanged("CurrentActionText");
      }
    }

    public AMIRecord SelectedRecord
    {
      get { return _selectedRecord; }
      set
      {
        _selectedRecord = value;
        NotifyPropertyChanged("SelectedRecord");

        // While editing, a new list selection does not replace the record being edited, so unsaved
        // edits stay on screen.
        if (!IsInEditMode)
        {
          DisplayedRecord = value;
        }
      }
    }

    public AMIRecord DisplayedRecord
    {
      get { return _displayedRecord; }
      set
      {
        if (value != null)
        {
          ShowDetail = true;

          // The subscription lets DisplayedRecord_PropertyChanged recompute the enable flags as
          // the user edits this record.
          value.PropertyChanged += DisplayedRecord_PropertyChanged;
        }
        else
        {
          ShowDetail = false;

          // When clearing to null, the handler is detached from the outgoing record before the
          // field is overwritten below.
          if (_displayedRecord != null)
            _displayedRecord.PropertyChanged -= DisplayedRecord_PropertyChanged;
        }

        _displayedRecord = value;

        NotifyPropertyChanged("DisplayedRecord");
      }
    }

    private bool _showDetail;
    public bool ShowDetail
    {
      get { return _showDetail; }
      set
      {
        _showDetail = value;
        NotifyPropertyChanged("ShowDetail");
      }
    }

    public bool IsInEditMode
    {
      get { return _isInEditMode; }
      set
      {
        _isInEditMode = value;
        NotifyPropertyChanged("IsInEditMode");
      }
    }
    private bool _isFibronolyticDataEnabled;
    public bool IsFibronolyticDataEnabled
    {
      get { return _isFibronolyticDataEnabled; }
      set
      {
        _isFibronolyticDataEnabled = value;
        NotifyPropertyChanged("IsFibronolyticDataEnabled");
      }
    }

    private bool _cangivereason;
    public bool CanGiveReason
    {
      get { return _cangivereason; }
      set
      {
        _cangivereason = value;
        NotifyPropertyChanged("CanGiveReason");
      }
    }

    private bool _isEKGFindingDataEnabled;
    public bool IsEKGFindingDataEnabled
    {
      get { return _isEKGFindingDataEnabled; }
      set
      {
        _isEKGFindingDataEnabled = value;
        NotifyPropertyChanged("IsEKGFindingDataEnabled");
      }
    }
    
    private bool _isDataEnabled;
    public bool IsDataEnabled
    {
      get { return _isDataEnabled; }
      set
      {
        _isDataEnabled = value;
        NotifyPropertyChanged("IsDataEnabled");
      }
    }
    public ICommand SaveCommand
    {
      get
      {
        // Save can execute only in edit mode with both dates set, with an EKG time if IsEKGDone,
        // and with fibrinolytic therapy either unset, initiated with a status time, or declined
        // with both a status time and a reason. Example: declined with a time but an empty reason
        // keeps Save disabled.
        return GetCommand(
          "SaveCommand",
          _ =>
            {
              bool isCurrent = _visitContext.EnsureVisit();
              if (!isCurrent) { return; }

              // An empty IEN marks a record not yet stored, so it is added. A record with any
              // other IEN is updated.
              var opResult = string.IsNullOrEmpty(DisplayedRecord.IEN)
                ? _amiRepo.AddAMIRecord(DisplayedRecord)
                : _amiRepo.UpdateAMIRecord(DisplayedRecord);
              // StatusOk is nullable, and only an explicit false counts as failure. Null or true
              // both reach the reload.
              if (opResult.StatusOk.HasValue && !opResult.StatusOk.Value)
              {
                MessageBox.Show(opResult.ErrorMessage);
                return;
              }
              // Reloads unless the save explicitly failed. This leaves edit mode and drops the
              // displayed record.
              LoadPatient();
            },
          _ =>
          ( 
            IsInEditMode
            && DatesFilledIn
            && (!DisplayedRecord.IsEKGDone || (DisplayedRecord.IsEKGDone && DisplayedRecord.EKGDoneDateTime != null))
            && ((DisplayedRecord.IsFibrinolyticTherapyInitiated && DisplayedRecord.FibrinolyticTherapyStatusDateTime != null) ||
             (DisplayedRecord.IsFibrinolyticTherapyDeclined && DisplayedRecord.FibrinolyticTherapyStatusDateTime != null &&
             !string.IsNullOrEmpty(DisplayedRecord.DidNotInitFibrinolyticTherapyReason)) || (!DisplayedRecord.IsFibrinolyticTherapyInitiated && !DisplayedRecord.IsFibrinolyticTherapyDeclined))
          ));
      }
    }

    public ICommand CancelCommand
    {
      get
      {
        // Cancel discards edits by reloading, so the new or cloned record in DisplayedRecord is
        // dropped unsaved.
        return GetCommand(
          "CancelCommand",
          _ =>
            {
              bool isCurrent = _visitContext.EnsureVisit();
              if (!isCurrent) { return; }

              LoadPatient();
            },
          _ => IsInEditMode);
      }
    }

    public ICommand AddCommand
    {
      get
      {
        return GetCommand(
          "AddCommand",
          _ =>
            {
              bool isCurrent = _visitContext.EnsureVisit();
              if (!isCurrent) { return; }

              // The second semicolon-separated field of VisitStr is parsed with FMStringToDate as
              // the visit's arrival date.
              string[]  splitPatient = _visitContext.Visit.VisitStr.Split(';');
              DateTime arrivalDateTime = splitPatient[1].FMStringToDate();

              foreach (AMIRecord rec in AMIRecords)
              {
                
                // The duplicate warning fires only when the visit arrived on the session host's
                // current date and an existing record has an arrival on that same date. Example: a
                // visit today plus a record arriving today prompts the user. OK goes on to a blank
                // record, and Cancel changes nothing.
                if ( arrivalDateTime.Date == VCInit.VCSession().HostDateTime.Date)
                {
                  if (rec.ArrivalDateTime.HasValue && rec.ArrivalDateTime.Value.Date == arrivalDateTime.Date)
                  {
                    var result = MessageBox.Show(
                      @"Warning - An AMI protocol has already been added to this encounter",
                      @"Warning",
                      MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);

                    if (result == MessageBoxResult.OK)
                    {
                      DisplayedRecord = new AMIRecord { Patient = _ptContext.Patient, Visit = _visitContext.Visit };
                      IsInEditMode = true;
                      CurrentActionText = "Add a New Record";
                      return;
                    }
                    else
                    {
                      return;
                    }
                  }
                }
                
              }
              
              // No same-day record was found, so a blank record bound to the current patient and
              // visit is opened for editing.
              DisplayedRecord = new AMIRecord { Patient = _ptContext.Patient, Visit = _visitContext.Visit };
              
              IsInEditMode = true;

              CurrentActionText = "Add a New Record";
            },
          _ => !IsInEditMode && _canAddRecord);
      }
    }

    public ICommand EditCommand
    {
      get
      {
        return GetCommand(
          "EditCommand",
          _ =>
            {
              bool isCurrent = _visitContext.EnsureVisit();
              if (!isCurrent) { return; }

              // DisplayedRecord is swapped for the result of Clone before edit mode starts, so
              // edits go to that result and not to the list item. Setting it also subscribes the
              // change handler to it.
              DisplayedRecord = DisplayedRecord.Clone();
              IsInEditMode = true;
              // The handler only reacts to later changes, so these flags are seeded here with the
              // same rules it uses. Example: onset date set and EKG not done gives IsDataEnabled
              // true and IsEKGFindingDataEnabled false.
              IsDataEnabled = IsInEditMode && DisplayedRecord.OnsetSymptomsDate != null;
              IsFibronolyticDataEnabled = IsDataEnabled && (DisplayedRecord.IsFibrinolyticTherapyInitiated || DisplayedRecord.IsFibrinolyticTherapyDeclined);
              IsEKGFindingDataEnabled = IsDataEnabled && DisplayedRecord.IsEKGDone;
              DatesFilledIn = DisplayedRecord.ArrivalDateTime != null && DisplayedRecord.OnsetSymptomsDate != null;
              CanGiveReason = IsDataEnabled && DisplayedRecord.IsFibrinolyticTherapyDeclined && DisplayedRecord.FibrinolyticTherapyStatusDateTime != null;
              // Asks WPF's CommandManager to raise RequerySuggested so commands re-check
              // can-execute against the new flags, since DatesFilledIn raises no event.
              CommandManager.InvalidateRequerySuggested();
              CurrentActionText = "Editing a Record";
            },
          _ => DisplayedRecord != null && !IsInEditMode && _canAddRecord && !DisplayedRecord.IsLocked);
      }
    }

    public ICommand DeleteCommand
    {
      get
      {
        return GetCommand(
          "DeleteCommand",
          _ =>
            {
              var dlg = new AMIDeleteReasonDialog();
              var vm = new AMIDeleteViewModel();

              dlg.Context = vm;
              // The record deleted is SelectedRecord, taken when the dialog opens. The dialog
              // reports back through CloseCallback.
              vm.Record = SelectedRecord;
              vm.CloseCallback = go =>
                {
                  if (go)
                  {
                    // With no reason chosen nothing is deleted, but the dialog still closes and
                    // the list reloads.
                    if ( vm.Reason != null)_amiRepo.DeleteAMIRecord(vm.Record, vm.Reason.Value, vm.ReasonIfOther);
                  }
                  dlg.Close();
                  LoadPatient();
                };
              dlg.ShowDialog();
            },
          _ => DisplayedRecord != null && !IsInEditMode && _canAddRecord && !DisplayedRecord.IsLocked);
      }
    }


    public ICommand EditSymptomsCommand
    {
      get
      {
        return GetCommand(
          "EditSymptomsCommand",
          _ =>
            {
              var vm = new PickListViewModel<Symptom> {Title = "Select Symptoms"};
              var symptoms = _plRepo.GetSymptoms();
              // Every symptom from the repository is offered, sorted by its ToString text.
              // Symptoms already on the record start selected, matched with Equals.
              var symptomsList = symptoms
                  .OrderBy(r => r.ToString())
                  .ToList();

              foreach (Symptom s in symptomsList)
              {
                // populate pick list with data selection info
                var x = new PickListItemViewModel<Symptom>
                          {
                            Model = s,
                            IsSelected = DisplayedRecord.Symptoms.Any(amiS => amiS.Symptom.Equals(s))
                          };
                vm.Add(x, false);
              }

              var dlg = new PickListView();

              ((NORVOTRO.Interface.View.IView)dlg).Context = vm;

              vm.CloseCallback = go =>
                {
                  dlg.Close();
                  if (!go) return;

                  // get current list of symptom orders
                  var currentRecordSymptoms = new System.Collections.Generic.Dictionary<Symptom, AMISymptom>();

                  foreach (var symptomOrder in DisplayedRecord.Symptoms)
                  {
                    currentRecordSymptoms.Add(symptomOrder.Symptom, symptomOrder);
                  }

                  // delete all current symptom orders as we have a full list of what we need to end up with
                  DisplayedRecord.Symptoms.Clear();

                  // populate with newly selected symptoms from the pick list
                  foreach (var s in vm.Items)
                  {
                    // Unselected items are simply dropped, because the list was cleared above.
                    if (!s.IsSelected) { continue; }

                    if (currentRecordSymptoms.ContainsKey(s.Model))
                    {
                      DisplayedRecord.Symptoms.Add(currentRecordSymptoms[s.Model]);
                    }
                    else
                    {
                      // Only symptoms newly chosen in the pick list get a fresh AMISymptom.
                      DisplayedRecord.Symptoms.Add(new AMISymptom { Symptom = s.Model });
                    }
                  }
                };
              dlg.ShowDialog();
            },
          _ => IsDataEnabled);
      }
    }
    
    public ICommand DeleteSymptomOrderCommand
    {
      get { return GetCommand(
        "DeleteSymptomOrderCommand",
        s =>
            {
              // Besides removing the entry, IsChecked is cleared on the removed entry's Symptom.
              DisplayedRecord.Symptoms.Remove((AMISymptom)s);
              ((AMISymptom) s).Symptom.IsChecked = false;
            },
        _ => IsInEditMode); }
    }
  
    public ICommand EditEKGFindingsCommand
    {
      get
      {
        return GetCommand(
        "EditEKGFindingsCommand",
        param =>
              {
                var ekgf = (EKGFindingRecord)param;
                // The dialog works on a clone, and the original stays in the list until the
                // callback swaps it.
                var vm = new EKGFindingViewModel {EKGFindings = ekgf.Clone()};

                var dlg = new EKGFindingView { Title = "Edit EKG Finding", Context = vm };
                vm.CloseCallback = newEkgf =>
                {
                  dlg.Close();

                  if (newEkgf != null)
                  {
                    // A null from the dialog means nothing changes. Otherwise the original is
                    // located by IndexOf and replaced at the same position, keeping the list
                    // order.
                    int ind = DisplayedRecord.EKGFindingsList.IndexOf(ekgf);
                    DisplayedRecord.EKGFindingsList.RemoveAt(ind);
                    DisplayedRecord.EKGFindingsList.Insert(ind, newEkgf);
                  }
                };
                dlg.ShowDialog();
              },
        _ => IsInEditMode);
      }
    }

    public ICommand DeleteEKGFindingsCommand
    {
      // Removes the finding passed as the command parameter. Unlike Add, which needs
      // IsEKGFindingDataEnabled, this is allowed whenever editing.
      get { return GetCommand(
        "DeleteEKGFindingsCommand",
        ekgf => { DisplayedRecord.EKGFindingsList.Remove((EKGFindingRecord)ekgf); },
        _ => IsInEditMode); }
    }

    public ICommand AddEKGFindingsCommand
    {
      get
      {
        return GetCommand(
          "AddEKGFindingsCommand",
          _ =>
          {
            var vm = new EKGFindingViewModel ();

            var dlg = new EKGFindingView { Title = "Add EKG Finding", Context = vm };
            vm.CloseCallback = newEKGf =>
            {
              dlg.Close();

              if (newEKGf != null)
              {
                // A null from the dialog means cancel. Otherwise the new finding is appended to
                // the end of the list.
                DisplayedRecord.EKGFindingsList.Add(newEKGf);
              }
            };
            dlg.ShowDialog();
          },
          _ => IsEKGFindingDataEnabled);
      }
    }

    public ICommand AddProtocolStandingOrderCommand
    {
      get
      {
        return GetCommand(
          "AddProtocolStandingOrderCommand",
          _ =>
          {
            var vm = new ProtocolViewModel { Title = "Add Protocol/Standing Orders" };
            var protocols = _plRepo.GetProtocols();
            var protocolsList = protocols
                .OrderBy(r => r.ToString())
                .ToList();

            foreach (var prot in protocolsList)
            {
              // populate pick list with data selection info
              vm.Protocols.Add(prot);
            }
            // A blank ProtocolRecord is handed to the dialog, and the callback receives the record
            // to append, or null on cancel.
            var pRec = new ProtocolRecord();

            vm.Protocol = pRec;

            var dlg = new ProtocolDialogView { Context = vm };
            vm.CloseCallback = npRec =>
            {
              dlg.Close();

              if (npRec != null)
              {
                DisplayedRecord.ProtocolStandingOrders.Add(npRec);
              }
            };
            dlg.ShowDialog();
          },
          _ => IsDataEnabled);
      }}

    public ICommand EditProtocolStandingOrderCommand
    {
      get
      {
        return GetCommand(
          "EditProtocolStandingOrderCommand",
          pso =>
          {
            var vm = new ProtocolViewModel { Title = "Edit Protocol/Standing Orders" };
            var protocols = _plRepo.GetProtocols();
            var protocolsList = protocols
                .OrderBy(r => r.ToString())
                .ToList();

            foreach (var prot in protocolsList)
            {
              // populate pick list with data selection info
              vm.Protocols.Add(prot);
            }

            var pRec = (ProtocolRecord)pso;

            // The dialog edits a clone. On a non-null result the original is replaced at its
            // IndexOf position, so order is kept.
            vm.Protocol = pRec.Clone();

            var dlg = new ProtocolDialogView { Context = vm };
            vm.CloseCallback = npRec =>
              {
                dlg.Close();

                if (npRec != null)
                {
                  int ind = DisplayedRecord.ProtocolStandingOrders.IndexOf(pRec);
                  DisplayedRecord.ProtocolStandingOrders.RemoveAt(ind);
                  DisplayedRecord.ProtocolStandingOrders.Insert(ind, npRec);
                }
              };
            dlg.ShowDialog();
          },
          _ => IsInEditMode);
      }
    }

    public ICommand DeleteProtocolStandingOrderCommand
    {
      get {
        // Removes the protocol record passed as the command parameter, and only while editing.
        return GetCommand(
        "DeleteProtocolStandingOrderCommand",
        pso => { DisplayedRecord.ProtocolStandingOrders.Remove((ProtocolRecord)pso); },
        _ => IsInEditMode); }
    }

    /// <summary>
    /// Reason terms from the pick-list repository, with an empty string appended last. Filled once
    /// in the constructor.
    /// </summary>
    private ObservableCollection<string> _NotInitializedReasons;
    public ObservableCollection<string> NotInitializedReasons
    {
      get { return _NotInitializedReasons; }
      private set { _NotInitializedReasons = value; }
    }


    //Constructor.
    public MainViewModel()
    {
      AMIRecords = new ObservableCollection<AMIRecord>();
      
      _session = VCInit.VCSession();

      // The subscription is what makes the session deliver REFRESH events to EventCallback.
      _session.EventSubscribe("REFRESH", this);

      _rpcClient = new RpcClient(_session);

      // Init receives the session before Get is called on the next line.
      Logger.Init(_session);

      _logger = Logger.Get();

      _amiRepo = new AMIRecordsRepository(_rpcClient, _logger);

      // Init receives the RPC client before Get and Load are called on the repository below.
      PickListItemRepository.Init(_rpcClient);

      _canAddRecord = false;

      ShowProgressAnimation = true;
      DatesFilledIn = false;
      _plRepo = PickListItemRepository.Get();

      _ptContext = new PatientContext(_session, VCInit.VCPatient(), _logger);
      // The contexts are built and their change events hooked before the first LoadPatient, so
      // later selections trigger reloads.
      _ptContext.PatientSelectionChanged += PatientContext_PatientSelectionChanged;

      _visitContext = new VisitContext(_session, VCInit.VCEncounter(), _plRepo);
      _visitContext.VisitSelectionChanged += VisitContext_VisitSelectionChanged;

      PickListItemRepository.Load();

      // If reading the reasons fails, the error is shown in a message box and construction carries
      // on with whatever was added.
      try
      { 
        NotInitializedReasons = new ObservableCollection<string>();
        foreach (Reason reason in _plRepo.GetReasons())
             {
          NotInitializedReasons.Add(reason.ReasonTerm);
        }
        NotInitializedReasons.Add(string.Empty);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
      // The first load runs only after the reasons are loaded and both contexts are hooked up.
      LoadPatient();
      _visitContext.Committed();
    }

    /// <summary>
    /// Requires a displayed record, and empties its EKG findings list.
    /// </summary>
    public void ClearEKG()
    {
      DisplayedRecord.EKGFindingsList.Clear();
    }

    /// <summary>
    /// Each owned resource is released and its field nulled, so a second Dispose skips it. The
    /// session goes through Marshal.ReleaseComObject only when it is a COM object.
    /// </summary>
    public void Dispose()
    {
      if (_rpcClient != null)
      {
        _rpcClient.Dispose();
        _rpcClient = null;
      }

      if (_ptContext != null)
      {
        _ptContext.Dispose();
        _ptContext = null;
      }

      if (_visitContext != null)
      {
        _visitContext.Dispose();
        _visitContext = null;
      }

      if (_logger != null)
      {
        _logger.Dispose();
        _logger = null;
      }

      if (_session != null)
      {
        if (System.Runtime.InteropServices.Marshal.IsComObject(_session)) System.Runtime.InteropServices.Marshal.ReleaseComObject(_session);
        _session = null;
      }
    }

    /// <summary>
    /// Recomputes the enable flags from whichever DisplayedRecord property changed. IsDataEnabled
    /// feeds the other flags, so in the onset branch it is updated first.
    /// </summary>
    private void DisplayedRecord_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "OnsetSymptomsDate")
      {
        CommandManager.InvalidateRequerySuggested();

        IsDataEnabled = IsInEditMode &&
                            DisplayedRecord.OnsetSymptomsDate != null;
        IsFibronolyticDataEnabled = IsDataEnabled &&
                                    (DisplayedRecord.IsFibrinolyticTherapyInitiated ||
                                    DisplayedRecord.IsFibrinolyticTherapyDeclined);
        // Example: onset set and arrival still null gives DatesFilledIn false, and Save stays
        // disabled.
        if (DisplayedRecord.OnsetSymptomsDate != null && DisplayedRecord.ArrivalDateTime != null)
        {
          DatesFilledIn = true;
        }
        else
        {
          DatesFilledIn = false;
        }
      }
      else if (e.PropertyName == "ArrivalDateTime")
      {
        CommandManager.InvalidateRequerySuggested();
        if (DisplayedRecord.OnsetSymptomsDate != null && DisplayedRecord.ArrivalDateTime != null)
        {
          DatesFilledIn = true;
        }
        else
        {
          DatesFilledIn = false;
        }
      }
      else if (e.PropertyName == "IsFibrinolyticTherapyInitiated" 
        || e.PropertyName == "IsFibrinolyticTherapyDeclined")
      {
        CommandManager.InvalidateRequerySuggested();
        IsFibronolyticDataEnabled = IsDataEnabled &&
                                    (DisplayedRecord.IsFibrinolyticTherapyInitiated ||
                                    DisplayedRecord.IsFibrinolyticTherapyDeclined);
        CanGiveReason = IsDataEnabled &&
                                    (DisplayedRecord.IsFibrinolyticTherapyDeclined && DisplayedRecord.FibrinolyticTherapyStatusDateTime != null);
        // When therapy is not declined, any typed reason is cleared, so no stale reason is saved
        // with an initiated or unset status.
        if (!DisplayedRecord.IsFibrinolyticTherapyDeclined)
          DisplayedRecord.DidNotInitFibrinolyticTherapyReason = string.Empty;

      }
      else if (e.PropertyName == "IsEKGDone")
      {
        // Example: with IsDataEnabled false, checking IsEKGDone still leaves findings disabled.
        IsEKGFindingDataEnabled = IsDataEnabled && DisplayedRecord.IsEKGDone;
      }
    else
      {
        // Any other property, such as FibrinolyticTherapyStatusDateTime, recomputes CanGiveReason.
        // Example: declined, with a status time and data enabled, gives true.
        CanGiveReason = IsDataEnabled &&
                                    (DisplayedRecord.IsFibrinolyticTherapyDeclined && DisplayedRecord.FibrinolyticTherapyStatusDateTime != null); 
      }

    }
    
    private void PatientContext_PatientSelectionChanged(object sender, Interface.Events.PatientSelectionChangedEventArgs e)
    {
      // A new patient disables adding until the visit context reports an unlocked visit.
      _canAddRecord = false;

      LoadPatient();
    }

    private void VisitContext_VisitSelectionChanged(object sender, Interface.Events.VisitSelectionChangedEventArgs e)
    {
      // Add, Edit and Delete are allowed only for a selected, unlocked visit.
      _canAddRecord = e.NewSelection != null && !e.NewSelection.IsLocked;

      CommandManager.InvalidateRequerySuggested();
    }

    private void LoadPatient()
    {
      // Clear resets every flag and empties the list before the reload, so nothing from the
      // previous patient remains.
      Clear();

      CurrentActionText = null;

      // With no patient selected, the list stays empty.
      if (_ptContext.Patient != null)
      {
        var amiRecords = _amiRepo.GetAMIRecords(_ptContext.Patient);

        foreach (var rec in amiRecords)
        {
          AMIRecords.Add(rec);
        }
      }
    }

    private void Clear()
    {
      // IsChecked is cleared on each symptom of the outgoing record before it is dropped.
      if (DisplayedRecord != null) foreach (var amiSymp in DisplayedRecord.Symptoms)
                                                   {
                                                     amiSymp.Symptom.IsChecked = false;
                                                   }
      DatesFilledIn = false;
      CanGiveReason = false;
      AMIRecords.Clear();
      // Setting null hides the detail pane and detaches the change handler from the old record.
      DisplayedRecord = null;
      IsInEditMode = false;
      IsDataEnabled = false;
      IsFibronolyticDataEnabled = false;
      IsEKGFindingDataEnabled = false;
      CommandManager.InvalidateRequerySuggested();
    }
    public void EventCallback(string eventType, string eventStub)
    {
      // Events are ignored until the encounter object reports Prepared, and only REFRESH causes a
      // reload.
      if (!VCInit.VCEncounter().Prepared) return;
      if (eventType == "REFRESH")
      {
        LoadPatient();
      }
    }

    /// <summary>
    /// RPC callbacks and RPC errors are received here and ignored.
    /// </summary>
    public void RPCCallback(int handle, string data)
    {
    }

    public void RPCCallbackError(int handle, int errorCode, string errorText)
    {
    }
  }
}
