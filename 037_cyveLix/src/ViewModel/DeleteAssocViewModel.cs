/*
 * Backs a dialog for choosing which visit associations of a superbill item to delete; it returns
 * true through CloseCallback on save and false on close. The constructor fixes the first visit
 * association as selected and locked, stores the superbill and item, and records itself in a
 * static field that Get returns, so other code can reach the most recently built instance.
 * Selection state lives on the VisitAssocRecord objects the caller passed in, so the caller reads
 * the choices from its own collection after the dialog closes.
 */
using System;
using System.Collections.ObjectModel;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;

namespace cyveLix.ViewModel
{
   internal class DeleteAssocViewModel : NORVOTRO.Base.BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
   {
      #region Fields

      private ObservableCollection<AssociationRecord> _associations =
         new ObservableCollection<AssociationRecord>();
      /// <summary>
      /// Holds the most recently constructed instance; each constructor call overwrites it.
      /// </summary>
      private static DeleteAssocViewModel _instance;
      private ItemRecord _item;
      private AssociationRecord _selectedItem;
      private SuperBillRecord _superBill;
      private bool _showAddAssocDialog;
      private ObservableCollection<VisitAssocRecord> _visitAssocs;

      #endregion

      #region Properties

      public Action<bool> CloseCallback { get; set; }

      public DeleteAssocViewModel(SuperBillRecord superBill,
                                        ItemRecord item,
                                        ObservableCollection<VisitAssocRecord> visitAssocs)
      {
         SuperBill = superBill;
         Item = item;
         // The first entry is forced on and locked, so the collection must hold at least one
         // record or indexing throws. SelectAll relies on this and skips that entry.
         visitAssocs[0].IsSelected = true;
         visitAssocs[0].IsEnabled = false;
         VisitAssocs = visitAssocs;
         _instance = this;
      }

      public static DeleteAssocViewModel Get()
      {
         return _instance;
      }

      public ObservableCollection<VisitAssocRecord> VisitAssocs
      {
         get { return _visitAssocs; }
         set
         {
            _visitAssocs = value;
            NotifyPropertyChanged("VisitAssocs");
         }
      }

      #endregion

      #region Properties

      #region SuperBill

      public SuperBillRecord SuperBill
      {
         get { return _superBill; }
         set
         {
            // A null superbill is ignored, which keeps the previous value and raises no
            // notification.
            if (value != null)
            {
               _superBill = value;
               NotifyPropertyChanged("SuperBill");
            }
         }
      }

      #endregion
      #region Item

      public ItemRecord Item
      {
         get { return _item; }
         set
         {
            _item = value;
            NotifyPropertyChanged("Item");
         }
      }

      #endregion
      #region SelectedItem

      public AssociationRecord SelectedItem
      {
         get { return _selectedItem; }
         set
         {
            _selectedItem = value;
            NotifyPropertyChanged("SelectedItem");
         }
      }

      #endregion
      #region Associations

      public ObservableCollection<AssociationRecord> Associations
      {
         get { return _associations; }
         set
         {
            _associations = value;
            NotifyPropertyChanged("Associations");
         }
      }

      #endregion

      #endregion

      #region Commands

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
                        CloseCallback(false);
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
                  param =>
                  {
                     if (CloseCallback != null)
                        CloseCallback(true);
                  },
                  _ => Associations != null
               );
         }
      }

      #endregion
      #region SelectAllCommand

      public System.Windows.Input.ICommand SelectAllCommand
      {
         get
         {
            return GetCommand
               (
                  "SelectAllCommand",
                  param =>
                  {
                     // selectMe is true only on the first pass, so the loop skips the locked first
                     // entry and selects the rest. Entries already selected stay so, and nothing
                     // is cleared. For example, with three entries only the second and third are
                     // set true.
                     bool selectMe = true;
                     foreach(VisitAssocRecord visitAssoc in VisitAssocs)
                     {
                        if (selectMe == false) visitAssoc.IsSelected = true;
                        selectMe = false;
                     }
                  },
                  _ => Associations != null
               );
         }
      }

      #endregion

      #endregion
   }
}
