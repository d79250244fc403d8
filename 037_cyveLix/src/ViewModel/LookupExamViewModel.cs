/*
 * Runs an exam-type search as soon as it is built and lets the user pick one result. The
 * constructor stores the search text and then executes SearchCommand, whose action ignores its
 * parameter and searches with SearchValue, replacing Items. The Items setter recomputes
 * SearchFailed from the new list. Save passes SelectedItem to CloseCallback and is enabled only
 * while something is selected; Close sets IsClosing and passes null. CloseCallback can only be
 * assigned after construction, so the first search has already run by then.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Util;
using cyveLix.Model;
using cyveLix.Repository;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// Lookup of exam types (BGOVEXAM GETTYPES, matched by SearchValue). The result goes back
    /// through CloseCallback: the chosen exam on Save, null on Close.
    /// </summary>
    public class LookupExamViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private ObservableCollection<IENTextRecord> _items;
        private string _searchValue = "";
        private bool _searchFailed;
        private IENTextRecord _selectedItem;

        public LookupExamViewModel(string searchValue)
        {
            // SearchValue must be set before the command runs, because the command's action reads
            // SearchValue, not its parameter.
            SearchValue = searchValue;
            SearchCommand.Execute(searchValue);
        }

        public System.Action<IENTextRecord> CloseCallback { get; set; }

        public ICommand SearchCommand
        {
            get
            {
                return GetCommand("SearchCommand", param =>
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        // The busy cursor is scoped by the using block to this repository call
                        // only.
                        Items = SuperBillRepository.GetExamTypes(SearchValue);
                    }
                }, param => true);
            }
        }

        public ObservableCollection<IENTextRecord> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // SearchFailed is true only when a non-empty search finds nothing. For example, ""
                // with zero hits gives false, and "abc" with zero hits gives true. It is updated
                // before the Items notification is raised.
                SearchFailed = _items.Count == 0 && !string.IsNullOrEmpty(SearchValue);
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

        public string SearchValue
        {
            get { return _searchValue; }
            set
            {
                _searchValue = value;
                NotifyPropertyChanged("SearchValue");
            }
        }

        public IENTextRecord SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    // IsClosing is already true when the callback runs; Save never sets it.
                    IsClosing = true;
                    if (CloseCallback != null) CloseCallback(null);
                }, _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {
                    // Save is enabled only while SelectedItem is not null, so on Save the callback
                    // receives a real record.
                    if (CloseCallback != null) CloseCallback(SelectedItem);
                }, _ => SelectedItem != null);
            }
        }
    }
}
