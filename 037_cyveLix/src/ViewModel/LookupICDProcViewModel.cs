/*
 * Runs an ICD procedure search dialog. The constructor stores the search text and runs
 * SearchCommand at once, so results are present when the view opens. Each search replaces Items
 * from SuperBillRepository and recomputes SearchFailed. Save passes SelectedItem to CloseCallback
 * and Close passes null. The last instance is reachable through Get().
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.Util;
using NORVOTRO.Util;

namespace cyveLix.ViewModel
{
    internal class LookupICDProcViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private static LookupICDProcViewModel _instance;
        private ObservableCollection<IENCodeTextRecord> _items;
        private string _searchValue = "";
        private bool _searchFailed;
        private IENCodeTextRecord _selectedItem;

        public LookupICDProcViewModel(string searchValue)
        {
            // SearchValue must be set before the search runs, because SearchCommand queries with
            // the property rather than its parameter.
            SearchValue = searchValue;
            _instance = this;
            SearchCommand.Execute(searchValue);
        }

        public static LookupICDProcViewModel Get()
        {
            return _instance;
        }

        public System.Action<IENCodeTextRecord> CloseCallback { get; set; }

        public ICommand SearchCommand
        {
            get
            {
                return GetCommand(
                    "SearchCommand",
                    param =>
                    {
                        using (new BusyCursor(Cursors.Wait))
                        {
                            // Assigning through the Items setter, rather than the field, also
                            // updates SearchFailed and raises change notification.
                            Items = SuperBillRepository.GetICDProcedures(SearchValue);
                        }
                    },
                    param => (SearchValue != null)
                    );
            }
        }

        public ObservableCollection<IENCodeTextRecord> Items
        {
            // If Items is read before any search, it loads with the current SearchValue and caches
            // the result without touching SearchFailed.
            get { return _items ?? (_items = SuperBillRepository.GetICDProcedures(SearchValue)); }
            set
            {
                _items = value;
                // A search counts as failed only when it returns no rows for a non-null search
                // value.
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

        public bool IsClosing { get; private set; }
        public ICommand CloseCommand
        {
            get
            {
                return GetCommand(
                    "CloseCommand",
                    _ =>
                        {
                            // IsClosing is set before the callback, which receives null to mean
                            // nothing was chosen.
                            IsClosing = true;
                            if (CloseCallback != null) CloseCallback(null);
                        },
                    _ => true
                    );
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand(
                    "SaveCommand",
                    param =>
                        {
                            if (CloseCallback != null)
                                CloseCallback(SelectedItem);
                        },
                    _ => (SelectedItem != null)
                    );
            }
        }
    }
}
