using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Util;
using cyveLix.Model;
using cyveLix.Repository;
using TorneRex.Util;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// CPT lookup (BGOVCPT CPTLKUP). Each CPT's name is its short text or its full name, in upper or
    /// mixed case, as chosen. OptReturnSearchText asks the caller to name the item with the search
    /// text instead. The chosen CPT goes back through CloseCallback on Save, null on Close.
    /// </summary>
    public class LookupProcedureViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private ObservableCollection<ItemRecord> _items = new ObservableCollection<ItemRecord>();
        private string _searchValue = "";
        private bool _searchFailed;
        private ItemRecord _selectedItem;

        /// <summary>An empty search waits for the user: the CPT file is not listed whole.</summary>
        public LookupProcedureViewModel(string searchValue)
        {
            Title = "Lookup CPT";
            OptUpperCase = true;
            SearchValue = searchValue;
            if (!string.IsNullOrEmpty(searchValue))
                SearchCommand.Execute(searchValue);
        }

        public System.Action<ItemRecord> CloseCallback { get; set; }

        public bool OptUpperCase { get; set; }
        public bool OptShortText { get; set; }
        public bool OptReturnSearchText { get; set; }

        public ICommand SearchCommand
        {
            get
            {
                return GetCommand("SearchCommand", param =>
                {
                    using (new BusyCursor(Cursors.Wait))
                    {
                        // The lookup takes the FileMan lookup's pieces: file (none), search text,
                        // start, direction and the most rows.
                        Items = SuperBillRepository.GetCPTs(SuperBillRepository.Params("", SearchValue.ToUpper().UnCaret(), "", "", "250"), OptUpperCase, OptShortText);
                    }
                }, param => !string.IsNullOrEmpty(SearchValue));
            }
        }

        public ObservableCollection<ItemRecord> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                SearchFailed = _items.Count == 0;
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

        public ItemRecord SelectedItem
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
                    if (CloseCallback != null) CloseCallback(SelectedItem);
                }, _ => SelectedItem != null);
            }
        }
    }
}
