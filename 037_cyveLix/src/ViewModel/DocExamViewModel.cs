/*
 * Records a documented exam for an association. The constructor takes the exam's IEN and name from
 * the association, makes the current user the provider, loads that exam's result choices and
 * selects the first one. The exam can be swapped through a lookup dialog and the provider through
 * a paged pick list. On save the event date is stamped from the session's host time and the exam
 * record goes to CloseCallback; close sends null.
 */
using System;
using System.Collections.ObjectModel;
using FENLEVEL.VC.Common;
using PagedDataHandler;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.View;
using STRING_ID = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel
{
   internal class DocExamViewModel : NORVOTRO.Base.BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
   {
      #region Fields

      private DocExamRecord _exam = new DocExamRecord();
      private bool _currentOnly;
      private ObservableCollection<string> _results;
      private int _selectedIndex;
      private STRING_ID _provider;
      
      #endregion

      #region Properties

      public Action<DocExamRecord> CloseCallback { get; set; }

      #endregion


      public DocExamViewModel(AssociationRecord assoc)
      {
         Exam.IEN = assoc.ValueID;
         Exam.Name = assoc.Description.ToUpper();
         // Provider reads and writes Exam.Provider, so this default lands directly in the record
         // returned on save.
         Provider = new STRING_ID(VCInit.VCUser().Name, (long) VCInit.VCUser().Handle);
         Results = SuperBillRepository.GetResults(Exam.IEN);
         // Each load of Results is followed by a reset to index 0, so the selection points into
         // the new list.
         SelectedIndex = 0;
      }

      public STRING_ID Provider
      {
         get { return Exam.Provider; }

         set
         {
            Exam.Provider = value;
            NotifyPropertyChanged("Provider");
         }
      }

      public int SelectedIndex
      {
         get{ return _selectedIndex;}
         set
         {
            _selectedIndex = value;
            NotifyPropertyChanged("SelectedIndex");
         }
      }

      /// <summary>
      /// The setter raises no change notification, so bindings to Exam or Provider do not refresh
      /// when the record is replaced.
      /// </summary>
      public DocExamRecord Exam
      {
         get { return _exam; }
         set { _exam = value; }
      }

      public ObservableCollection<string> Results
      {
         get { return _results; }
         set
         {
            _results = value;
            NotifyPropertyChanged("Results");
         }
      }

      #region Commands

      #region GetExamCommand

      public System.Windows.Input.ICommand GetExamCommand
      {
         get
         {
            return GetCommand
               (
                  "GetExamCommand",
                  param =>
                  {
                     var vm = new LookupExamViewModel(string.Empty) {Title = "Lookup Exam"};
                     var dlg = new LookupExamView {Context = vm};
                     // The dialog closes first. A null pick leaves the exam unchanged; otherwise
                     // the exam's IEN and name are replaced and its result list is reloaded,
                     // because the results depend on the exam.
                     vm.CloseCallback = pr =>
                        {
                           dlg.Close();
                           if (pr != null)
                           {
                              Exam.IEN = pr.IEN;
                              Exam.Name = pr.Item;
                              Results = SuperBillRepository.GetResults(Exam.IEN);
                              SelectedIndex = 0;
                           }
                        };
                     // Blocks until the callback closes the window.
                     dlg.ShowDialog();
                  },
                  param => true
               );
         }
      }

      #endregion
      #region GetProviderCommand

      public System.Windows.Input.ICommand GetProviderCommand
      {
         get
         {
            return GetCommand
               (
                  "GetProviderCommand",
                  param =>
                  {
                     STRING_ID selectedItem;
                     // The parameter becomes the pick list's search text, and the provider changes
                     // only when the user picked one.
                     bool results = GetInputViewEventHandlers.ExecuteCommand(null,
                                                                             "Provider",
                                                                             GetInputViewEventHandlers.ProvidersDataHandler,
                                                                             44,
                                                                             (string) param,
                                                                             out selectedItem);
                     if (results)
                        Provider = selectedItem;
                  },
                  param => true
               );
         }
      }

      #endregion
      #region Close & Save Commands

      public bool IsClosing { get; private set; }

      public System.Windows.Input.ICommand CloseCommand
      {
         get
         {
            return GetCommand
               (
                  "CloseCommand",
                  _ =>
                  {
                     IsClosing = true;
                     if (CloseCallback != null)
                        CloseCallback(null);
                  },
                  _ => true
               );
         }
      }

      public System.Windows.Input.ICommand SaveCommand
      {
         get
         {
            return GetCommand
               (
                  "SaveCommand",
                  _ =>
                  {
                     // The event date is set only when a callback exists, just before the record
                     // is handed over. It therefore reflects the session's host time at save, in
                     // the format DateToFMDateStr produces.
                     if (CloseCallback != null)
                     {
                        Exam.EventDate = DateFunctions.DateToFMDateStr(VCInit.VCSession().HostDateTime);
                        CloseCallback(Exam);
                     }
                  },
                  _ => Exam.Result != "(None selected)" && Exam.Provider.SIEN != ""
               );
         }
      }
      
      #endregion

      #endregion
   }
}
