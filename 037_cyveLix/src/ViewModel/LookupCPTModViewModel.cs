/*
 * Searches the CPT modifiers of one CPT item and returns the user's pick through CloseCallback.
 * The constructor stores the CPT record and search text, registers itself as the instance Get
 * returns, and runs the search at once, so Items is filled before any binding reads it. Each
 * search calls the repository with CPTRecord and SearchValue under a wait cursor and stores the
 * result through the Items setter, which also sets SearchFailed. Save returns SelectedItem and is
 * enabled only when something is selected; close returns null.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.Util;
using cyveLix.ViewModel;
using NORVOTRO.Util;

namespace cyveLix.ViewModel
{
   internal class LookupCPTModViewModel : NORVOTRO.Base.BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
   {
      #region Fields

      private static LookupCPTModViewModel _instance;
      private ObservableCollection<IENCodeTextRecord> _items;
      private string _assocType;
      private bool _searchFailed;
      private IENCodeTextRecord _selectedItem;

      #endregion

      #region Properties

      public System.Action<IENCodeTextRecord> CloseCallback { get; set; }

      #endregion

      public LookupCPTModViewModel(ItemRecord cptRecord, string searchValue)
      {
         // Both values must be set before the search below, which reads them rather than its
         // argument.
         CPTRecord = cptRecord;
         SearchValue = searchValue;
         _instance = this;
         SearchCommand.Execute(searchValue);
      }

      public static LookupCPTModViewModel Get()
      {
         return _instance;
      }

      public ICommand SearchCommand
      {
         get
         {
            return GetCommand
               (
                  "SearchCommand",
                  param =>
                  {
                     // The command parameter is not read; the search always uses the current
                     // SearchValue, so a view changes the search by updating SearchValue first.
                     using (new BusyCursor(Cursors.Wait)) Items = SuperBillRepository.GetCPTModifiers(CPTRecord, SearchValue);
                  },
                  param => true
               );
         }
      }

      public ObservableCollection<IENCodeTextRecord> Items
      {
         get
         {
            // This runs only when no search has stored a list yet. The argument passed does not
            // affect the search.
            if (_items == null)
               SearchCommand.Execute(AssocType);

            return _items;
         }
         set
         {
            _items = value;
            // SearchFailed is true only for an empty result with a non-null search text. For
            // example, SearchValue "" with no rows gives true, and a null SearchValue gives false.
            SearchFailed = _items.Count == 0 && SearchValue != null;
            NotifyPropertyChanged("Items");
         }
      }

      public string AssocType
      {
         get { return _assocType; }
         set
         {
            _assocType = value;
            NotifyPropertyChanged("AssocType");
         }
      }

      public ItemRecord CPTRecord { get; set; }

      public bool SearchFailed
      {
         get { return _searchFailed; }
         set
         {
            _searchFailed = value;
            NotifyPropertyChanged("SearchFailed");
         }
      }

      private string _searchValue = string.Empty;
      public string SearchValue
      {
         get { return _searchValue; }
         set
         {
            _searchValue = value;
            NotifyPropertyChanged("SearchValue");
         }
      }

      public IENCodeTextRecord SelectedItem
      {
         get { return _selectedItem; }
         set
         {
            _selectedItem = value;
            NotifyPropertyChanged("SelectedItem");
         }
      }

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
                  param =>
                  {
                     // Sends the current selection; the can-execute check keeps this from running
                     // with null.
                     if (CloseCallback != null)
                        CloseCallback(SelectedItem);
                  },
                  _ => SelectedItem != null
               );
         }
      }

      #endregion
   }
}
