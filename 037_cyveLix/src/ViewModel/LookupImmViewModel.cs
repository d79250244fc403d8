/*
 * Runs a vaccine search dialog. RunQuery combines the uppercased search text with a screen string
 * chosen from a site parameter and three display flags, and SearchCommand puts the result in
 * Items. The constructor stores the search text, turns on ShowAll and runs the first search
 * immediately. Save passes SelectedItem to CloseCallback, and Close passes null.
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
    public class LookupImmViewModel : BaseViewModel, ICloseCommandProvider
    {
        private bool _showOnlyActiveWLot;
        private bool _showAllActive;
        private bool _showAll;

        public LookupImmViewModel(string searchValue)
        {
            SearchValue = searchValue;
            // With the other two flags still false, this makes the first query use the empty
            // screen, unless the site parameter forces the lot screen.
            ShowAll = true;
            SearchCommand.Execute(searchValue);
        }


        public ICommand SearchCommand
        {
            get
            {
                return GetCommand(
                    "SearchCommand",
                    pr =>
                    {
                        using (new BusyCursor(Cursors.Wait))
                        {
                            Items = RunQuery(SearchValue);
                        }
                    },
                     param => true
                    );
            }
        }

        /// <summary>
        /// Null search text becomes "". The flags are checked in a fixed order: the "Imm-LookupOpt"
        /// parameter equal to "1" wins and also turns ShowOnlyActiveWLot on, then ShowAllActive,
        /// then ShowOnlyActiveWLot, then ShowAll. If none is set, the screen stays empty.
        /// </summary>
        public ObservableCollection<VaccineRecord> RunQuery(string searchValue)
        {
            string SearchText = searchValue != null ? searchValue.ToUpper() : "";
            string VisitCode = "";
            if (SuperBillRepository.GetParam("Imm-LookupOpt", "0") == "1")
            {
                // Setting the flag here keeps the displayed option in step with the forced screen,
                // whatever the user last chose.
                ShowOnlyActiveWLot = true;
                VisitCode = "I $D(~AUTTIML(\"C\",Y)),$P($G(~AUTTIMM(Y,0)),U,7)'=1";
            }
            else if (ShowAllActive)
            {
                VisitCode = ".07'=1";
            }
            else if (ShowOnlyActiveWLot)
            {
                VisitCode = "I $D(~AUTTIML(\"C\",Y)),$P($G(~AUTTIMM(Y,0)),U,7)'=1";
            }
            else if (ShowAll)
            {
                VisitCode = "";
            }
            ObservableCollection<VaccineRecord> placesOfService = SuperBillRepository.GetVaccines(SearchText, VisitCode);
            return placesOfService;
        }

        private bool _searchFailed;

        public bool ShowOnlyActiveWLot
        {
            get { return _showOnlyActiveWLot; }
            set
            {
                _showOnlyActiveWLot = value;
                NotifyPropertyChanged("ShowOnlyActiveWLot");
            }
        }

        public bool ShowAllActive
        {
            get { return _showAllActive; }
            set
            {
                _showAllActive = value;
                NotifyPropertyChanged("ShowAllActive");
            }
        }

        public bool ShowAll
        {
            get { return _showAll; }
            set
            {
                _showAll = value;
                NotifyPropertyChanged("ShowAll");
            }
        }

        private ObservableCollection<VaccineRecord> _items;
        public ObservableCollection<VaccineRecord> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // Marks a failed search when the query returns no rows for a non-null search
                // value.
                SearchFailed = _items.Count == 0 && SearchValue != null;
                NotifyPropertyChanged("Items");
            }
        }

        private VaccineRecord _selectedItem;
        public VaccineRecord SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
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

        private string _searchValue = "";
        public string SearchValue
        {
            get { return _searchValue; }
            set
            {
                _searchValue = value;
                NotifyPropertyChanged("SearchValue");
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
                        // IsClosing is set before the callback, which receives null as a cancel.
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
                    _ =>
                    {
                        if (CloseCallback != null)
                            CloseCallback(SelectedItem);
                    },
                    _ => (SelectedItem != null)
                    );
            }
        }
        public System.Action<VaccineRecord> CloseCallback { get; set; }
    }
}
