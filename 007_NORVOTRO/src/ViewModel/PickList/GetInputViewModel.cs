/*
 * Runs a modal pick-list dialog that pages StringId items in from a repository and lets the user
 * search for one and select it. ExecuteCommand wraps the caller's data handler in a Cache and a
 * PagedDataHandlerListView, builds the dialog and a GetInputViewModel over them, and blocks on
 * ShowDialog. Save and Close in the view model both go through CloseCallback, which closes the
 * window; only Save passes an item, and only then is the caller's ref value replaced. The static
 * handlers turn NeedDataEventArgs into PickListRepos calls, one handler per kind of list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View.PickList;
using PagedDataHandler;

namespace NORVOTRO.ViewModel.PickList
{

    // Generic controls for internal

    public static class GetInputViewEventHandlers
    {

        // static method in a class
        public static bool ExecuteCommand(Window owner, string itemName,
            PagedDataHandler.NeedDataHandler needDataHandler,
            int itemsPerPage, ref StringId selectedItem)
        {
            // results and returnedItem are captured by the CloseCallback lambda below, which is
            // how the outcome gets out of the dialog once ShowDialog returns.
            bool results = false;
            StringId returnedItem = null;

            // creating cache to interaction with repository and connected event
            var cache = new Cache(new StringIdDataRetriever(needDataHandler), itemsPerPage);

            // creating list VM which retrieve data from repository method
            var pv = new PagedDataHandlerListView(cache, itemsPerPage);
            // creating view to display pick list
            var view = new GetInputView(owner, pv);

            // A null selection becomes an empty search value, which the view model constructor
            // reads as no initial search. Otherwise the current item's text is searched, so the
            // dialog opens positioned on that item.
            var sv = selectedItem == null ? "" : selectedItem.Str;

            // creating VM, create command and commect with view 
            var vm = new GetInputViewModel("Select a " + itemName, pv, sv)
            {
                CloseCallback = (mgr) =>
                {
                    view.Close();
                    // Close passes null and Save passes SelectedItem, so a null argument leaves
                    // results false.
                    if (mgr != null)
                    {
                        returnedItem = mgr;
                        results = true;
                    }
                }
            };
            // DataContext has to be set before ShowDialog, because ShowDialog does not return
            // until the callback closes the view.
            view.DataContext = vm;
            view.ShowDialog();
            // selectedItem is written only on success, so cancelling keeps the caller's previous
            // value, even when that value was null.
            if (results) selectedItem = returnedItem;
            return results;
        }


    
        // data handlers for cache
        public static List<StringId> ClinicalStopsDataHandler(object sender,
            NeedDataEventArgs eventArgs)
        {
            // Only Direction is converted, cast from its enum to int. StartFrom and MaxRows pass
            // through unchanged, so the repository decides where the page starts and how many rows
            // it returns.
            return PickListRepos.GetClinicStops(eventArgs.StartFrom, (int)eventArgs.Direction, eventArgs.MaxRows);
        }

        /// <summary>
        /// This handler and the ones below have the same shape as ClinicalStopsDataHandler and
        /// differ only in the PickListRepos method they call.
        /// </summary>
        public static List<StringId> HospitalLocationsDataHandler(object sender,
            NeedDataEventArgs eventArgs)
        {
            return PickListRepos.GetHospitalLocations(eventArgs.StartFrom, (int)eventArgs.Direction, eventArgs.MaxRows);
        }

        public static List<StringId> ManagersDataHandler(object sender,
           NeedDataEventArgs eventArgs)
        {
            return PickListRepos.GetManagers(eventArgs.StartFrom, (int)eventArgs.Direction, eventArgs.MaxRows);
        }

        public static List<StringId> ProvidersDataHandler(object sender,
            NeedDataEventArgs eventArgs)
        {
            return PickListRepos.GetProviders(eventArgs.StartFrom, (int)eventArgs.Direction, eventArgs.MaxRows);
        }


        public static List<StringId> ProviderClassesDataHandler(object sender,
         NeedDataEventArgs eventArgs)
        {
            return PickListRepos.GetProviderClasses(eventArgs.StartFrom, (int)eventArgs.Direction, eventArgs.MaxRows);
        }
    }

    // view model for pick list
    public class GetInputViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        #region Fields

        /// <summary>
        /// Built once by the static constructor through the parameterless constructor, so this
        /// shared instance has no Items and no PagedDataHandler. Get returns this same object on
        /// every call.
        /// </summary>
        private static readonly GetInputViewModel Instance;
        private bool _searchFailed;
        private string _headerText;
        private ObservableCollection<StringId> _items;
        private StringId _selectedItem;

        #endregion Fields


        /// <summary>
        /// Leaves Items, PagedDataHandler and CloseCallback null; only the three-argument
        /// constructor sets up paging.
        /// </summary>
        public GetInputViewModel() { }

        #region Construction

        #region Singleton pattern
        static GetInputViewModel()
        {
            Instance = new GetInputViewModel();
        }

        public static GetInputViewModel Get()
        {
            return Instance;
        }
        #endregion

        /// <summary>
        /// The order matters. Items must exist before it is handed to PagedDataHandler, so that
        /// InitializeItems fills the same collection the view binds to. The initial search runs
        /// only after that first load, so it can match within Items.
        /// </summary>
        public GetInputViewModel(string header, PagedDataHandlerListView pagedDataHandler, string searchValue)
        {
            Title = header;
            Items = new ObservableCollection<StringId>();

            PagedDataHandler = pagedDataHandler;
            PagedDataHandler.Items = Items;
            PagedDataHandler.InitializeItems();

            if (!string.IsNullOrEmpty(searchValue))
            {
                SearchValue = searchValue;
                Search(searchValue);
            }
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Receives null from CloseCommand and the selected item from SaveCommand; ExecuteCommand
        /// sets it to close the window and capture the result.
        /// </summary>
        public Action<StringId> CloseCallback { get; set; }

        public ICommand SearchCommand
        {
            get
            {
                return GetCommand("SearchCommand",
                                 param =>
                                 {
                                     // The search runs inside a BusyCursor using block, so the
                                     // wait cursor covers a search that may page data in from the
                                     // repository.
                                     using (new BusyCursor(Cursors.Wait))
                                     {
                                         Search(SearchValue);
                                     }
                                 },
                                 param => true);
            }
        }

        /// <summary>
        /// Tries up to three matches, all case-insensitive through ToUpper. First it looks for a
        /// prefix match in the loaded Items. If none is found and the list is not fully cached, it
        /// asks PagedDataHandler.SearchForItem. If the list is fully cached, it falls back to a
        /// substring match. Example: with Items "ALPHA" and "BETA CLINIC" fully cached, searching
        /// "clinic" finds no prefix match, and Contains then selects "BETA CLINIC".
        /// </summary>
        public void Search(string searchValue)
        {
            // Clearing SelectedItem also resets SearchValue to "" through its setter. The
            // searchValue parameter keeps the text it was passed, so the search still uses the
            // user's input.
            SelectedItem = null;
            //If the list is already loaded, get the object to find in List
            if (Items != null && Items.Count > 0)
            {
                SelectedItem = Items.FirstOrDefault(item => item.Str.ToUpper().StartsWith(searchValue.ToUpper()));
            }
            if (SelectedItem == null)
                if (!PagedDataHandler.EntireListCached )
                    SelectedItem = PagedDataHandler.SearchForItem(searchValue.ToUpper());
                else
                    SelectedItem = Items.FirstOrDefault(item => item.Str.ToUpper().Contains(searchValue.ToUpper()));

            NotifyPropertyChanged("SelectedItem");

            // Lets the view show a no-match state whenever all the lookups above came back empty.
            SearchFailed = SelectedItem == null;
        }

        public ObservableCollection<StringId> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // Replacing the collection clears any earlier failed-search flag.
                SearchFailed = false;
                NotifyPropertyChanged("Items");
            }
        }

        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                NotifyPropertyChanged("HeaderText");

                // Setting HeaderText also sets the window title. The constructor sets Title
                // directly, so HeaderText stays null unless it is assigned.
                Title = value;              //Display the header as the Window Title
            }
        }

        public StringId SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
                // Keeps the search box in step with the selection: selecting an item writes its
                // Str there, and clearing the selection empties it.
                SearchValue = _selectedItem == null ? "" : _selectedItem.Str;
            }
        }

        #region Search Functionality

        private string _searchValue = "";
        private readonly TimerReturnOnDispatcher _searchDelayTimer = new TimerReturnOnDispatcher();
        private readonly TimeSpan _searchDelay = TimeSpan.FromSeconds(1);

        public string SearchValue
        {
            get { return _searchValue; }
            set
            {
                _searchValue = value;
                NotifyPropertyChanged("SearchValue");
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

        #endregion Search Functionality

        public string DataType { get; set; }

        /// <summary>
        /// Assigned only in the three-argument constructor; Search dereferences it when the loaded
        /// items give no prefix match.
        /// </summary>
        public PagedDataHandlerListView PagedDataHandler { get; private set; }
        
        #endregion Properties

        #region ISaveCommandProvider Members

        /// <summary>
        /// Set only by CloseCommand; saving does not mark the view model as closing.
        /// </summary>
        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                                 o =>
                                 {
                                     IsClosing = true;
                                     if (CloseCallback != null)
                                         CloseCallback(null);
                                 },
                                 o => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Save can run only when an item with non-empty text is selected, so the button
                // stays disabled until a search or click picks something.
                return GetCommand("SaveCommand",
                                 param =>
                                 {
                                     if (CloseCallback != null)
                                         CloseCallback(SelectedItem);
                                 },
                                 param => SelectedItem != null && !String.IsNullOrEmpty(SelectedItem.Str));
            }
        }

        #endregion ISaveCommandProvider Members

        #region Search functionality


        private void StartTimer()
        {
            _searchDelayTimer.Stop();
            _searchDelayTimer.Start(_searchDelay, DoSearch);
        }

        private void DoSearch()
        {
            if (string.IsNullOrEmpty(_searchValue))
            {
                SelectedItem = null;
                PagedDataHandler.InitializeItems();
            }
            else
            {
                var searchValue = _searchValue;
                SelectedItem =
                    Items.FirstOrDefault(item => item.Str.ToUpper().StartsWith(searchValue.ToUpper()));

                if (SelectedItem == null)
                    if (PagedDataHandler.EntireListCached == false)
                        SelectedItem = PagedDataHandler.SearchForItem(searchValue.ToUpper());
                    else 
                        SelectedItem =  Items.FirstOrDefault(item => item.Str.ToUpper().Contains(searchValue.ToUpper()));
            }

            NotifyPropertyChanged("SelectedItem");
        }



        #endregion
    }
}
