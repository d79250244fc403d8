/*
 * Drives a stroke-record screen. It loads the selected patient's stroke records through a
 * repository, lets the user pick one, and runs add, edit, save, cancel and delete commands on it,
 * plus dialogs for symptoms, protocol/standing orders, stroke scores and a questionnaire. While
 * not editing, SelectedRecord feeds DisplayedRecord; during an edit, DisplayedRecord holds a clone
 * or a new record until SaveCommand writes it or CancelCommand drops it. The enable flags are
 * recomputed when the displayed record's properties change, and command can-execute is re-queried
 * after each update. Patient changes, session REFRESH events and finished saves, deletes and
 * cancels all reload through LoadPatient.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;

using TorneRex.Interface.Events;
using TorneRex.Interface.Rpc;
using TorneRex.Interface.Util;
using TorneRex.Model;
using TorneRex.Model.Repository;
using TorneRex.Util;
using TorneRex.View;

using SELNONEX;

using FENLEVEL.VC.Common;
using NORVOTRO.Base;

namespace TorneRex.ViewModel
{
   /// <summary>
   /// Implements the session events interface so that REFRESH callbacks subscribed in the
   /// constructor reach EventCallback. It is disposable because it holds the RPC client, the
   /// patient and visit contexts, the logger and the session object.
   /// </summary>
   public class MainViewModel: BaseViewModel, IDisposable, ICSS_SessionEvents
   {
      #region private properties
      /// <summary>
      /// Built over the session in the constructor and handed to the pick-list and stroke
      /// repositories, so every server call in this class goes through this one client until
      /// Dispose releases it.
      /// </summary>
      private IRpcClient _rpcClient           = null;
      private ICSS_Session _session           = null;
      private ILogger _logger                 = null;
      private BackgroundExecutorOnDispatcher _bgroundExe = null;
      /// <summary>
      /// Written only by the visit and patient selection handlers: true when a visit is selected
      /// and not locked, false after a patient change. Add, Edit and Delete all require it, so no
      /// record can be changed before a usable visit is chosen.
      /// </summary>
      private bool _canAddRecord              = false;

      /// <summary>
      /// Pick-list source for symptoms, protocols, questions and reasons. It is obtained from the
      /// static Get after PickListItemRepository.Init has been called with the RPC client.
      /// </summary>
      private PickListItemRepository _plRepo   = null;
      private PatientContext    _ptContext     = null;
      private VisitContext      _visitContext  = null;
      private StrokeRepository  _strokeRepo    = null;
      #endregion

      #region public properties
      /// <summary>
      /// List bound to the view. The setter is private and the same collection instance is kept;
      /// LoadPatient empties it through Clear and refills it, so bindings stay attached across
      /// reloads.
      /// </summary>
      public ObservableCollection<StrokeRecord> StrokeRecords
      {
         get;
         private set;
      }

      /// <summary>
      /// True only when the displayed record has both an arrival and an event date. It raises no
      /// change notification and is read only by SaveCommand's can-execute, so every writer is
      /// paired with a command re-query.
      /// </summary>
      public bool DatesFilledIn
      {
         get;
         set;
      }

      private string _currentActionText;
      /// <summary>
      /// Caption for the current action: "Add a New Record" while adding, "Editing a Record" while
      /// editing, and null after Clear.
      /// </summary>
      public string CurrentActionText
      {
         get { return _currentActionText; }
         set
         {
            _currentActionText = value;
            NotifyPropertyChanged("CurrentActionText");
         }
      }

      /// <summary>
      /// Kept apart from the selection so that an edit can work on a clone or a new record while
      /// the list still points at the stored instance.
      /// </summary>
      private StrokeRecord _displayedRecord;
      private StrokeRecord _selectedRecord;
      /// <summary>
      /// Selection flows into DisplayedRecord only outside edit mode. Clicking another row during
      /// an edit therefore cannot replace the record being edited.
      /// </summary>
      public StrokeRecord SelectedRecord
      {
         get { return _selectedRecord; }
         set
         {
            _selectedRecord = value;
            NotifyPropertyChanged("SelectedRecord");
            if (!IsInEditMode)
            {
               DisplayedRecord = value;
            }
         }
      }

      /// <summary>
      /// The detail pane follows this value, and only the displayed record's changes drive the
      /// enable flags through DisplayedRecord_PropertyChanged.
      /// </summary>
      public StrokeRecord DisplayedRecord
      {
         get { return _displayedRecord; }
         set
         {
            // A non-null record shows the detail pane and is subscribed, so its date and therapy
            // changes recompute the flags.
            if (value != null)
            {
               ShowDetail = true;
               value.PropertyChanged += DisplayedRecord_PropertyChanged;
            }
            else
            {
               // Null hides the detail pane and unsubscribes the previously shown record before
               // the field is overwritten.
               ShowDetail = false;
               if (_displayedRecord != null)
               {
                  _displayedRecord.PropertyChanged -= DisplayedRecord_PropertyChanged;
               }
            }
            _displayedRecord = value;
            NotifyPropertyChanged("DisplayedRecord");
         }
      }

      private bool _isInEditMode;
      /// <summary>
      /// Set true by Add and Edit and set false only by Clear, which runs on every reload. Most
      /// commands check it, which splits them into browse-mode and edit-mode groups.
      /// </summary>
      public bool IsInEditMode
      {
         get
         {
            return _isInEditMode;
         }
         set
         {
            _isInEditMode = value;
            NotifyPropertyChanged("IsInEditMode");
         }
      }

      /// <summary>
      /// Enables the fibrinolytic fields: true when data entry is enabled and therapy is marked
      /// initiated or declined.
      /// </summary>
      private bool _isFibronolyticDataEnabled;
      public bool IsFibronolyticDataEnabled
      {
         get
         {
            return _isFibronolyticDataEnabled;
         }
         set
         {
            _isFibronolyticDataEnabled = value;
            NotifyPropertyChanged("IsFibronolyticDataEnabled");
         }
      }

      private bool _cangivereason;
      /// <summary>
      /// Enables the reason for not starting fibrinolytic therapy. Edit and the property handler
      /// each recompute it from the displayed record's therapy flags and status date.
      /// </summary>
      public bool CanGiveReason
      {
         get
         {
            return _cangivereason;
         }
         set
         {
            _cangivereason = value;
            NotifyPropertyChanged("CanGiveReason");
         }
      }

      private bool _isDataEnabled;
      /// <summary>
      /// True while editing and the displayed record has an event date. Adding symptoms, protocols
      /// and scores requires it, so these lists stay read-only until the event time is entered.
      /// </summary>
      public bool IsDataEnabled
      {
         get
         {
            return _isDataEnabled;
         }
         set
         {
            _isDataEnabled = value;
            NotifyPropertyChanged("IsDataEnabled");
         }
      }

      private bool _showDetail;
      public bool ShowDetail
      {
         get
         {
            return _showDetail;
         }
         set
         {
            _showDetail = value;
            NotifyPropertyChanged("ShowDetail");
         }
      }

      /// <summary>
      /// Writes the displayed record and then reloads. Nothing is sent unless a visit can be
      /// ensured first, because records are stored against the open visit.
      /// </summary>
      public ICommand SaveCommand
      {
         get
         {
            return GetCommand("SaveCommand",
                             (_) =>
                             {
                                //ensure an open visit
                                bool isOK = _visitContext.EnsureVisit();
                                if (!isOK)
                                {
                                   return;
                                }
                                OperationResult result = null;
                                // An empty Ien marks a record that was never stored, such as one
                                // from AddCommand, so it is added. Clones made by EditCommand keep
                                // their Ien and are updated.
                                if (string.IsNullOrEmpty(DisplayedRecord.Ien))
                                {
                                   result = _strokeRepo.AddStrokeRecord(DisplayedRecord);
                                 }
                                else
                                {
                                   result = _strokeRepo.UpdateStrokeRecord(DisplayedRecord);
                                }

                                // A failed save is reported and edit mode is kept. The reload
                                // after a save ends edit mode.
                                if (!result.StatusOk.Value)
                                {
                                   MessageBox.Show(result.ErrorMessage);
                                   return;
                                }
                                // LoadPatient clears edit mode and the displayed record, then
                                // rereads the list, so the grid shows the stored result rather
                                // than the edited copy.
                                this.LoadPatient();
                             },
                             (_) =>
                             {
                                // Save needs edit mode and both dates. If therapy is initiated, a
                                // status date is also required; if declined, a status date and a
                                // reason are required; with neither flag set, nothing more is
                                // checked. Example: declined with a date but an empty reason gives
                                // false; initiated with a date gives true.
                                return IsInEditMode && DatesFilledIn &&
                                      ((DisplayedRecord.IsFibrinolyticTherapyInitiated || DisplayedRecord.IsFibrinolyticTherapyDeclined) ?
                                            ((DisplayedRecord.IsFibrinolyticTherapyInitiated && DisplayedRecord.FibrinolyticTherapyStatusDateTime.HasValue) ||
                                             (DisplayedRecord.IsFibrinolyticTherapyDeclined && DisplayedRecord.FibrinolyticTherapyStatusDateTime.HasValue &&
                                              !string.IsNullOrEmpty(DisplayedRecord.DidNotInitFibrinolyticTherapyReason))) : true);
                             });
         }
      }

      /// <summary>
      /// Discards edits by reloading: the clone or new record in DisplayedRecord is never put into
      /// StrokeRecords, so LoadPatient drops it.
      /// </summary>
      public ICommand CancelCommand
      {
         get
         {
            return GetCommand("CancelCommand",
                              (_) =>
                              {
                                 LoadPatient();
                              },
                              (_) =>
                              {
                                 return IsInEditMode;
                              });
         }
      }

      /// <summary>
      /// Starts a new record for the current patient and visit, after a warning if a record for
      /// today's visit already seems to exist.
      /// </summary>
      public ICommand AddCommand
      {
         get
         {
            return GetCommand("AddCommand",
                              (_) =>
                              {
                                 //ensure an open visit
                                 bool isOK = _visitContext.EnsureVisit();
                                 if (!isOK)
                                 {
                                    return;
                                 }
                                 // The visit string is split on ';' and its second field is
                                 // converted with DateFunctions.FMStringToDate to the visit date
                                 // used in the duplicate check.
                                 string[] vsts = _visitContext.Visit.VisitStr.Split(';');
                                 DateTime arvl = DateFunctions.FMStringToDate(vsts[1]);
                                 // The warning appears only when the visit date is the host's
                                 // current date and an existing record arrived on that same day.
                                 // OK continues to the new record, any other answer aborts, and
                                 // break keeps the warning to a single prompt. Example: a visit
                                 // dated today plus a record that arrived today gives one prompt.
                                 foreach (StrokeRecord sr in StrokeRecords)
                                 {
                                    if (arvl.Date == VCInit.VCSession().HostDateTime.Date &&
                                        sr.ArrivalDateTime.Value.Date == arvl.Date)
                                    {
                                       MessageBoxResult answer = MessageBox.Show("Warning - A Stroke protocol has already been added to this encounter",
                                                                                 "Warning",
                                                                                 MessageBoxButton.OKCancel,
                                                                                 MessageBoxImage.Warning);
                                       if (answer != MessageBoxResult.OK)
                                       {
                                          return;
                                       }
                                       break;
                                    }
                                 }
                                 // The new record has no Ien, so SaveCommand will add it.
                                 // IsDataEnabled stays false until its EventDateTime is set and
                                 // the property handler runs.
                                 DisplayedRecord = new StrokeRecord();
                                 DisplayedRecord.Patient = _ptContext.Patient;
                                 DisplayedRecord.Visit = _visitContext.Visit;
                                 IsInEditMode = true;
                                 CurrentActionText = "Add a New Record";
                              },
                              (_) =>
                              {
                                 // Adding is allowed only outside edit mode and with a selected,
                                 // unlocked visit.
                                 return !IsInEditMode && _canAddRecord;
                              });
         }
      }

      /// <summary>
      /// Puts a copy of the displayed record into edit mode after ensuring a visit.
      /// </summary>
      public ICommand EditCommand
      {
         get
         {
            return GetCommand("EditCommand",
                              (_) =>
                              {
                                 //ensure an open visit
                                 bool isOK = _visitContext.EnsureVisit();
                                 if (!isOK)
                                 {
                                    return;
                                 }
                                 // Editing a clone leaves the instance in StrokeRecords untouched
                                 // until save. Assigning through the setter subscribes the clone
                                 // to the property handler.
                                 DisplayedRecord = DisplayedRecord.Clone();
                                 IsInEditMode = true;
                                 // The property handler only runs on changes, so the flags are
                                 // computed here once from the clone's current values.
                                 IsDataEnabled = IsInEditMode && DisplayedRecord.EventDateTime.HasValue;
                                 IsFibronolyticDataEnabled = IsDataEnabled && (DisplayedRecord.IsFibrinolyticTherapyInitiated || DisplayedRecord.IsFibrinolyticTherapyDeclined);
                                 CanGiveReason = IsFibronolyticDataEnabled && DisplayedRecord.FibrinolyticTherapyStatusDateTime.HasValue;
                                 DatesFilledIn = DisplayedRecord.ArrivalDateTime.HasValue && DisplayedRecord.EventDateTime.HasValue;
                                 // DatesFilledIn has no notification, so command states are
                                 // re-queried explicitly after the flags change.
                                 System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                                CurrentActionText = "Editing a Record";
                              },
                              (_) =>
                              {
                                 // Edit and delete need a displayed record that is not locked,
                                 // browse mode and a usable visit.
                                 return DisplayedRecord != null && !IsInEditMode && _canAddRecord && !DisplayedRecord.IsLocked;
                              });
         }
      }

      /// <summary>
      /// Deletes the selected record after a modal dialog collects the delete reason.
      /// </summary>
      public ICommand DeleteCommand
      {
         get
         {
            return GetCommand("DeleteCommand",
                              (_) =>
                              {
                                 StrokeDeleteReasonDialog dlg = new StrokeDeleteReasonDialog();
                                 StrokeDeleteViewModel vm = new StrokeDeleteViewModel();
                                 dlg.Context = vm;
                                 // Outside edit mode, SelectedRecord and DisplayedRecord are the
                                 // same instance, because the selection setter copies one into the
                                 // other.
                                 vm.Record = SelectedRecord;
                                 // The callback receives whether to go ahead. It deletes with the
                                 // dialog's reason and free-text reason only when confirmed, but
                                 // closes and reloads either way.
                                 vm.CloseCallback = (go) =>
                                 {
                                    if (go)
                                    {
                                       _strokeRepo.DeleteStrokeRecord(vm.Record, vm.Reason.Value, vm.ReasonIfOther);
                                    }
                                    dlg.Close();
                                    LoadPatient();
                                 };
                                 dlg.ShowDialog();
                              },
                              (_) =>
                              {
                                 return DisplayedRecord != null && !IsInEditMode && _canAddRecord && !DisplayedRecord.IsLocked;
                              });
         }
      }

      /// <summary>
      /// Opens a modal pick dialog for symptoms and merges the result into the displayed record's
      /// symptom list.
      /// </summary>
      public ICommand AddSymptomCommand
      {
         get
         {
            return GetCommand("AddSymptomCommand",
                              (_) =>
                              {
                                 StrokeSymptomViewModel context = new StrokeSymptomViewModel();
                                 IList<Symptom> symptoms = _plRepo.GetSymptoms();
                                 context.Title = "Add Stroke Symptom";
                                 foreach (Symptom r in symptoms)
                                 {
                                    context.Symptoms.Add(r);
                                 }
                                 StrokeSymptomDialogView dlg = new StrokeSymptomDialogView();
                                 dlg.Context = context;
                                 // A null or empty result leaves the record's symptoms unchanged.
                                 context.CloseCallback = (slist) =>
                                 {
                                    dlg.Close();
                                    if ((slist != null) && (slist.Count > 0))
                                    {
                                       // The merge is keyed by Symptom and seeded with the
                                       // record's current symptoms, so the existing symptoms must
                                       // have distinct Symptom values or Add throws.
                                       Dictionary<Symptom, StrokeSymptom> sdict = new Dictionary<Symptom, StrokeSymptom>();
                                       foreach (StrokeSymptom s in DisplayedRecord.Symptoms)
                                       {
                                          sdict.Add(s.Symptom, s);
                                       }
                                       // Returned items are processed in the order of their text
                                       // form.
                                       List<StrokeSymptom> lss = slist.OrderBy(r => r.ToString()).ToList<StrokeSymptom>();
                                       foreach (StrokeSymptom fss in lss)
                                       {
                                          // A returned symptom not yet present is added only when
                                          // it has no Ien. One already present is removed when its
                                          // Ien contains "@". Example: current {A}, returned {B
                                          // with no Ien, A with an Ien containing "@"} gives {B}.
                                          if (!sdict.ContainsKey(fss.Symptom))
                                          {
                                             if(string.IsNullOrEmpty(fss.Ien))
                                             {
                                                sdict.Add(fss.Symptom, fss);
                                             }
                                          }
                                          else
                                          {
                                             if (!string.IsNullOrEmpty(fss.Ien) && fss.Ien.Contains("@"))
                                             {
                                                sdict.Remove(fss.Symptom);
                                             }
                                          }
                                       }
                                       // The list is rebuilt from the merged dictionary, and each
                                       // kept symptom is marked checked so the pick list shows it
                                       // as chosen next time.
                                       DisplayedRecord.Symptoms.Clear();
                                       foreach (KeyValuePair<Symptom, StrokeSymptom> kvp in sdict)
                                       {
                                          DisplayedRecord.Symptoms.Add(kvp.Value);
                                          kvp.Value.Symptom.IsChecked = true;
                                       }
                                    }
                                 };
                                 dlg.ShowDialog();
                              },
                              (_) =>
                              {
                                 return IsDataEnabled;
                              });
         }
      }

      /// <summary>
      /// Removes a symptom while editing and unchecks its pick-list entry so it can be chosen
      /// again.
      /// </summary>
      public ICommand DeleteStrokeSymptomCommand
      {
         get
         {
            return GetCommand("DeleteStrokeSymptomCommand",
                              (ss) =>
                              {
                                 DisplayedRecord.Symptoms.Remove((StrokeSymptom)ss);
                                 // Indicate that the Symptom is reset, i.e not Selected
                                 ((StrokeSymptom)ss).Symptom.IsChecked = false;
                              },
                              (_) =>
                              {
                                 return IsInEditMode;
                              });
         }
      }
      /// <summary>
      /// Edits a clone of one symptom in a modal dialog. The original stays in the list unless the
      /// dialog returns the clone.
      /// </summary>
      public ICommand EditStrokeSymptomCommand
      {
         get
         {
            return GetCommand("EditStrokeSymptomCommand",
                              (sso) =>
                              {
                                 StrokeSymptom ss = ((StrokeSymptom)sso).Clone();
                                 StrokeSymptomViewModel context = new StrokeSymptomViewModel(ss);
                                 IList<Symptom> symptoms = _plRepo.GetSymptoms();
                                 context.SelectedSymptoms.Clear();
                                 // The dialog opens with only this symptom preselected.
                                 context.SelectedSymptoms.Add(ss.Symptom);
                                 context.Title = "Edit Stroke Symptom";
                                 foreach (Symptom r in symptoms)
                                 {
                                    context.Symptoms.Add(r);
                                 }
                                 StrokeSymptomDialogView dlg = new StrokeSymptomDialogView();
                                 dlg.Context = context;
                                 context.CloseCallback = (slist) =>
                                 {
                                    dlg.Close();
                                    if ((slist != null) && (slist.Count > 0))
                                    {
                                       foreach (StrokeSymptom s in slist)
                                       {
                                          // Only an item that equals the clone under == replaces
                                          // the original. Other returned items are ignored.
                                          if (s == ss)
                                          {
                                             // The position is looked up with the original object
                                             // passed to the command, so the edited copy keeps the
                                             // same place in the list.
                                             int idx = DisplayedRecord.Symptoms.IndexOf((StrokeSymptom)sso);
                                             DisplayedRecord.Symptoms.RemoveAt(idx);
                                             DisplayedRecord.Symptoms.Insert(idx, s);
                                          }
                                       }
                                    }
                                 };

                                 dlg.ShowDialog();
                              },
                              (_) =>
                              {
                                 return IsInEditMode;
                              });
         }
      }
      /// <summary>
      /// Collects a new protocol/standing order in a modal dialog. The callback's null result means
      /// the dialog added nothing.
      /// </summary>
      public ICommand AddProtocolStandingOrderCommand
      {
         get
         {
            return GetCommand("AddProtocolStandingOrderCommand",
                              (_) =>
                              {
                                 ProtocolViewModel context = new ProtocolViewModel();
                                 context.Title = "Add Protocol/Standing Orders";
                                 foreach (string p in _plRepo.GetProtocols())
                                 {
                                    context.Protocols.Add(p);
                                 }
                                 ProtocolRecord pr = new ProtocolRecord();
                                 context.Protocol = pr;
                                 ProtocolDialogView dlg = new ProtocolDialogView();
                                 dlg.Context = context;
                                 context.CloseCallback = (npRec) =>
                                 {
                                    dlg.Close();
                                    if (npRec != null)
                                    {
                                       DisplayedRecord.ProtocolStandingOrders.Add(npRec);
                                    }
                                 };
                                 dlg.ShowDialog();
                              },
                              (_) =>
                              {
                                 return IsDataEnabled;
                              });
         }
      }


      /// <summary>
      /// Removes the protocol record passed as the command parameter from the displayed record
      /// while editing.
      /// </summary>
      public ICommand DeleteProtocolStandingOrderCommand
      {
         get
         {
            return GetCommand("DeleteProtocolStandingOrderCommand",
                              (pso) =>
                              {
                                 DisplayedRecord.ProtocolStandingOrders.Remove((ProtocolRecord)pso);
                              },
                              (_) =>
                              {
                                 return IsInEditMode;
                              });
         }
      }

      /// <summary>
      /// Edits a clone of a protocol record. A non-null result replaces the original at the same
      /// index, so a cancelled dialog leaves the original in place.
      /// </summary>
      public ICommand EditProtocolStandingOrderCommand
      {
         get
         {
            return GetCommand("EditProtocolStandingOrderCommand",
                              (pso) =>
                              {
                                 ProtocolViewModel context = new ProtocolViewModel();
                                 context.Title = "Edit Protocol/Standing Orders";
                                 foreach (string p in _plRepo.GetProtocols())
                                 {
                                    context.Protocols.Add(p);
                                 }
                                 ProtocolRecord pRec = (ProtocolRecord)pso;
                                 context.Protocol = pRec.Clone();
                                 ProtocolDialogView dlg = new ProtocolDialogView();
                                 dlg.Context = context;
                                 context.CloseCallback = (npRec) =>
                                 {
                                    dlg.Close();
                                    if (npRec != null)
                                    {
                                       int idx = DisplayedRecord.ProtocolStandingOrders.IndexOf(pRec);
                                       DisplayedRecord.ProtocolStandingOrders.RemoveAt(idx);
                                       DisplayedRecord.ProtocolStandingOrders.Insert(idx, npRec);
                                    }
                                 };
                                 dlg.ShowDialog();
                              },
                              (_) =>
                              {
                                 return IsInEditMode;
                              });
         }
      }
      /// <summary>
      /// Shows the questionnaire as a single modeless window. A second call restores and activates
      /// the open one instead of creating another.
      /// </summary>
      public ICommand ViewQuestionnaireCommand
      {
         get
         {
            return GetCommand("ViewQuestionnaireCommand",
                              (_) =>
                              {
                                 if (_strokeQuestionnaireDlg != null)
                                 {
                                    if (_strokeQuestionnaireDlg.WindowState == WindowState.Minimized)
                                    {
                                       _strokeQuestionnaireDlg.WindowState = WindowState.Normal;
                                    }
                                    _strokeQuestionnaireDlg.Activate();
                                    return;
                                 }
                                 StrokeQuestionnaireDialogView dlg = new StrokeQuestionnaireDialogView();
                                 _strokeQuestionnaireDlg = dlg;
                                 dlg.Questions = _plRepo.GetQuestions();
                                 // Clearing the field when the window closes lets the next call
                                 // create a fresh window; Clear also closes it on reload.
                                 dlg.Closed += (sender, e) =>
                                 {
                                    _strokeQuestionnaireDlg = null;
                                 };
                                 dlg.Show();
                              },
                              (_) =>
                              {
                                 // Always available, independent of edit mode or visit.
                                 return true;
                              });
         }
      }

      /// <summary>
      /// Reason terms from the pick list followed by one empty string, rebuilt in the constructor
      /// and in LoadPatient.
      /// </summary>
      public ObservableCollection<string> NotInitializedReasons
      {
         get;
         private set;
      }

      public IList<Handedness> HandednessOptions
      {
         get
         {
            return Handedness.All;
         }
      }

      private StrokeQuestionnaireDialogView _strokeQuestionnaireDlg = null;
      /// <summary>
      /// Collects a stroke score in a single modeless dialog, reusing an open one, and appends the
      /// scored result to the displayed record.
      /// </summary>
      public ICommand AddStrokeScoreCommand
      {
         get
         {
            return GetCommand("AddStrokeScoreCommand",
                              (_) =>
                              {
                                 if (_strokeScoreDlg != null)
                                 {
                                    if (_strokeScoreDlg.WindowState == WindowState.Minimized)
                                    {
                                       _strokeScoreDlg.WindowState = WindowState.Normal;
                                    }
                                    _strokeScoreDlg.Activate();
                                 }
                                 else
                                 {
                                    StrokeScoreViewModel context = new StrokeScoreViewModel();
                                    context.Title = "Add Stroke Score";
                                    context.StrokeScaleRecord = new StrokeScaleRecord();
                                    // A new score starts with the host's current date and time as
                                    // its event time.
                                    context.StrokeScaleRecord.EventDateTime = VCInit.VCSession().HostDateTime;

                                    StrokeScoreDialogView dlg = new StrokeScoreDialogView();
                                    _strokeScoreDlg = dlg;
                                    dlg.Context = context;
                                    ElementHost.EnableModelessKeyboardInterop(dlg);  //ENABLES KEYBOARD USE NORMALLY IN A DIALOG (TAB AND ARROWS)
                                    // Sums the answers whose Score parses as an integer and skips
                                    // the rest. Example: scores "2", "1" and "" give a total of 3.
                                    // The callback then closes the dialog and clears the field
                                    // whether or not a result came back.
                                    context.CloseCallback = (ss) =>
                                    {
                                       if (ss != null)
                                       {
                                          int totalScore = 0;
                                          int iAnswerScore;
                                          foreach (ScoreQuestionResponse sqr in ss.Responses)
                                          {
                                             if (int.TryParse(sqr.Answer.Score, out iAnswerScore))
                                             {
                                                totalScore = totalScore + iAnswerScore; 
                                             }
                                          }
                                          ss.TotalStrokeScore = totalScore;
                                          DisplayedRecord.StrokeScaleRecords.Add(ss);
                                       }
                                       dlg.Close();
                                       _strokeScoreDlg = null;
                                    };
                                    // Shown modelessly, so the main window stays usable while the
                                    // score is entered; the field keeps the window unique.
                                    dlg.Show();  //a modeless dialog
                                 }
                                 
                              },
                              (_) =>
                              {
                                 return IsDataEnabled;
                              });
         }
      }

      /// <summary>
      /// Removes the score record passed as the command parameter while editing.
      /// </summary>
      public ICommand DeleteStrokeScoreCommand
      {
         get
         {
            return GetCommand("DeleteStrokeScoreCommand",
                              (sso) =>
                              {
                                 DisplayedRecord.StrokeScaleRecords.Remove((StrokeScaleRecord)sso);
                              },
                              (_) =>
                              {
                                 return IsInEditMode;
                              });
         }
      }
      /// <summary>
      /// Edits a clone of a score in a modal dialog. It recomputes the total the same way as adding
      /// and replaces the original at its index.
      /// </summary>
      public ICommand EditStrokeScoreCommand
      {
         get
         {
            return GetCommand("EditStrokeScoreCommand",
                              (sso) =>
                              {
                                 StrokeScoreViewModel context = new StrokeScoreViewModel();
                                 context.Title = "Edit Stroke Score";
                                 StrokeScaleRecord ssr = (StrokeScaleRecord)sso;
                                 // Working on a clone means a cancelled dialog, with a null
                                 // result, leaves the stored score untouched.
                                 context.StrokeScaleRecord = ssr.Clone();

                                 StrokeScoreDialogView dlg = new StrokeScoreDialogView();
                                 dlg.Context = context;
                                 context.CloseCallback = (ss) =>
                                 {
                                    if (ss != null)
                                    {
                                       int totalScore = 0;
                                       int iAnswerScore;
                                       foreach (ScoreQuestionResponse sqr in ss.Responses)
                                       {
                                          if (int.TryParse(sqr.Answer.Score, out iAnswerScore))
                                          {
                                             totalScore = totalScore + iAnswerScore;
                                          }
                                       }
                                       ss.TotalStrokeScore = totalScore;
                                       // The index comes from the original score object, so the
                                       // edited copy takes its place.
                                       int idx = DisplayedRecord.StrokeScaleRecords.IndexOf(ssr);
                                       DisplayedRecord.StrokeScaleRecords.RemoveAt(idx);
                                       DisplayedRecord.StrokeScaleRecords.Insert(idx, ss);
                                    }
                                    dlg.Close();
                                 };

                                 dlg.ShowDialog();
                              },
                              (_) =>
                              {
                                 return IsInEditMode;
                              });
         }
      }
      #endregion

      private StrokeScoreDialogView _strokeScoreDlg = null;
      #region constructor

      /// <summary>
      /// The setup order matters. The session comes first, then the REFRESH subscription and the
      /// RPC client built on the session, then logging. PickListItemRepository is initialized with
      /// the client before Get and Load. The patient and visit contexts are created and hooked up,
      /// and then the first LoadPatient runs.
      /// </summary>
      public MainViewModel()
      {
         StrokeRecords = new ObservableCollection<StrokeRecord>();
         _session = VCInit.VCSession();
         _session.EventSubscribe("REFRESH", this);
         _rpcClient = new VueCentric.Rpc.RpcClient(_session);

         VueCentric.Logging.Logger.Init(_session);
         _logger = VueCentric.Logging.Logger.Get();

         PickListItemRepository.Init(_rpcClient);
         _bgroundExe = new BackgroundExecutorOnDispatcher();
         _canAddRecord = false;
         // Starts the base view model's progress animation.
         ShowProgressAnimation = true;
         
         _plRepo = PickListItemRepository.Get();
         _strokeRepo = new StrokeRepository(_rpcClient, _logger);
         _ptContext = new PatientContext(_session, VCInit.VCPatient(), _logger);
         _ptContext.PatientSelectionChanged += PatientContext_PatientSelectionChanged;

         _visitContext = new VisitContext(_session, VCInit.VCEncounter(), _plRepo);
         _visitContext.VisitSelectionChanged += VisitContext_VisitSelectionChanged;

         // Pick lists are loaded before the reason list below reads reasons from them.
         PickListItemRepository.Load();
         try
         {
            NotInitializedReasons = new ObservableCollection<string>();
            foreach (Reason r in _plRepo.GetReasons())
            {
               this.NotInitializedReasons.Add(r.ReasonTerm);
            }
            // The trailing empty string gives the reason list a blank choice.
            this.NotInitializedReasons.Add(string.Empty);
         }
         catch (Exception ex)
         {
            // A failure here is shown to the user and construction goes on with whatever reasons
            // were added.
            MessageBox.Show(ex.Message);
         }
         LoadPatient();
         _visitContext.Committed();      // So VC is looking for a visit, can ‘’save’’ without selecting one
      }

      /// <summary>
      /// Keeps the enable flags in step with the displayed record. Each branch re-queries commands
      /// first, because Save and the list commands depend on these values.
      /// </summary>
      private void DisplayedRecord_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // A new event time turns data entry on or off and decides whether both dates are filled.
         // The fibrinolytic flag is recomputed because it depends on IsDataEnabled.
         if (e.PropertyName == "EventDateTime")
         {
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            IsDataEnabled = IsInEditMode && DisplayedRecord.EventDateTime.HasValue;
            IsFibronolyticDataEnabled = IsDataEnabled && (DisplayedRecord.IsFibrinolyticTherapyInitiated || DisplayedRecord.IsFibrinolyticTherapyDeclined);
            if ((DisplayedRecord.EventDateTime != null) && (DisplayedRecord.ArrivalDateTime != null))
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
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            if ((DisplayedRecord.EventDateTime != null) && (DisplayedRecord.ArrivalDateTime != null))
            {
               DatesFilledIn = true;
            }
            else
            {
               DatesFilledIn = false;
            }
         }
         else if (e.PropertyName == "IsFibrinolyticTherapyInitiated" || e.PropertyName == "IsFibrinolyticTherapyDeclined")
         {
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            IsFibronolyticDataEnabled = IsDataEnabled && (DisplayedRecord.IsFibrinolyticTherapyInitiated || DisplayedRecord.IsFibrinolyticTherapyDeclined);
            CanGiveReason = IsDataEnabled && DisplayedRecord.IsFibrinolyticTherapyDeclined && DisplayedRecord.FibrinolyticTherapyStatusDateTime.HasValue;
            if (!DisplayedRecord.IsFibrinolyticTherapyDeclined)
            {
               DisplayedRecord.DidNotInitFibrinolyticTherapyReason = string.Empty;
            }
         }
         else
         {
            // Any other property change, such as the status date or reason, only re-derives
            // CanGiveReason. Example: declined, then a status date entered while data is enabled,
            // gives true.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            CanGiveReason = IsDataEnabled && DisplayedRecord.IsFibrinolyticTherapyDeclined && DisplayedRecord.FibrinolyticTherapyStatusDateTime.HasValue;
         }
      }

      /// <summary>
      /// A new patient disables adding until the visit selection handler sees a usable visit, then
      /// reloads that patient's records.
      /// </summary>
      private void PatientContext_PatientSelectionChanged(object sender, PatientSelectionChangedEventArgs e)
      {
         _canAddRecord = false;
         LoadPatient();
      }

      private void VisitContext_VisitSelectionChanged(object sender, VisitSelectionChangedEventArgs e)
      {
         // A null or locked visit blocks add, edit and delete, and the re-query refreshes those
         // buttons.
         _canAddRecord = (e.NewSelection != null && !e.NewSelection.IsLocked);
         System.Windows.Input.CommandManager.InvalidateRequerySuggested();
      }

      /// <summary>
      /// Resets the screen through Clear and, if a patient is selected, refills StrokeRecords from
      /// the repository and rebuilds the reason list. With no patient, the list stays empty.
      /// </summary>
      public void LoadPatient()
      {
         Clear();
         if (_ptContext.Patient != null)
         {
            IList<StrokeRecord> vitals = _strokeRepo.GetStrokeRecords(_ptContext.Patient);
            foreach (StrokeRecord vr in vitals)
            {
               StrokeRecords.Add(vr);
            }
            try
            {
               NotInitializedReasons = new ObservableCollection<string>();
               foreach (Reason r in _plRepo.GetReasons())
               {
                  this.NotInitializedReasons.Add(r.ReasonTerm);
               }
               this.NotInitializedReasons.Add(string.Empty);
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.Message);
            }
         }
      }

      /// <summary>
      /// Returns the view to browse mode: it empties the list, drops the displayed record, resets
      /// every flag, closes any modeless questionnaire or score window and re-queries commands.
      /// </summary>
      private void Clear()
      {
         // Symptoms of the displayed record are unchecked first, since their pick-list entries
         // were marked checked while the record was shown or edited.
         if (DisplayedRecord != null)
         {
            foreach (StrokeSymptom ss in DisplayedRecord.Symptoms)
            {
               ss.Symptom.IsChecked = false;
            }
         }
         StrokeRecords.Clear();
         DisplayedRecord = null;
         IsInEditMode = false;
         IsDataEnabled = false;
         IsFibronolyticDataEnabled = false;
         CanGiveReason = false;
         DatesFilledIn = false;
         if (_strokeQuestionnaireDlg != null)
         {
            _strokeQuestionnaireDlg.Close();
            _strokeQuestionnaireDlg = null;
         }
         if (_strokeScoreDlg != null)
         {
            _strokeScoreDlg.Close();
            _strokeScoreDlg = null;
         }
         CurrentActionText = null;
         System.Windows.Input.CommandManager.InvalidateRequerySuggested();
      }

      #endregion

      #region IDisposable implementation

      /// <summary>
      /// Releases owned resources, each only if still held, and nulls every field, so a second call
      /// does nothing.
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
            // The session is released with ReleaseComObject only when it really is a COM object.
            if (System.Runtime.InteropServices.Marshal.IsComObject(_session)) System.Runtime.InteropServices.Marshal.ReleaseComObject(_session);
            _session = null;
         }
      }
      #endregion

      #region ICSS_SessionEvents implementation

      /// <summary>
      /// Handles session events. Nothing happens until the encounter reports Prepared; a REFRESH
      /// then reloads the current patient.
      /// </summary>
      public void EventCallback(string EventType, string EventStub)
      {
         // Only do anything if a ptient is selected.
         if (!VCInit.VCEncounter().Prepared)
         {
            return;
         }
         switch (EventType)
         {
            case "REFRESH":
               this.LoadPatient();
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Required by the session events interface; RPC callbacks take no action here.
      /// </summary>
      public void RPCCallback(int Handle, string Data)
      {
      }

      /// <summary>
      /// Required by the session events interface; RPC error callbacks take no action here.
      /// </summary>
      public void RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
      {
      }

      #endregion
   }
}
