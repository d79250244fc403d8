/*
 * Searches skin tests by text and returns the user's pick through CloseCallback. The constructor
 * stores the search text, registers itself as the instance Get returns, and runs the search
 * immediately. A search queries the repository with SearchValue under a wait cursor and stores the
 * rows through the Items setter, which sets SearchFailed and notifies. Save hands back
 * SelectedItem and is enabled only with a selection; close hands back null.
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
   internal class LookupSkinTestViewModel : NORVOTRO.Base.BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
   {
      #region Fields
      
      /// <summary>
      /// Holds the most recently constructed instance; each new one replaces it.
      /// </summary>
      private static LookupSkinTestViewModel _instance;
      
      private ObservableCollection<IENCodeTextRecord> _items;
      private bool _searchFailed;
      private IENCodeTextRecord _selectedItem;

      #endregion

      #region Properties
      
      public System.Action<IENCodeTextRecord> CloseCallback { get; set; }

      #endregion

      public LookupSkinTestViewModel(string searchValue)
      {
         SearchValue = searchValue;
         _instance = this;
         SearchCommand.Execute(searchValue);
      }

      public static LookupSkinTestViewModel Get()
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
                     // The parameter is ignored, and the search uses SearchValue as it stands.
                     using (new BusyCursor(Cursors.Wait)) Items = SuperBillRepository.GetSkinTests(SearchValue);
                  },
                  param => true
               );
         }
      }

      public ObservableCollection<IENCodeTextRecord> Items
      {
         // If nothing is loaded yet, the getter fetches directly into the field. That skips the
         // setter, so SearchFailed is not updated and no notification is raised for this load.
         get {return _items ?? (_items = SuperBillRepository.GetSkinTests(SearchValue));}
         set
         {
            _items = value;
            // An empty result counts as a failed search only while SearchValue is non-null.
            SearchFailed = _items.Count == 0 && SearchValue != null;
            NotifyPropertyChanged("Items");
         }
      }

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
                     // Set only on close and before the callback, so a handler can tell a close
                     // from a save.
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
                  if (CloseCallback != null) CloseCallback(SelectedItem);
               },
               _ => SelectedItem != null
            );
         }
      }
      
      #endregion
   }
}
