/*
 * Backs a search-and-pick dialog over a list of StringId entries that a paged data handler works
 * with. Search selects the first entry whose text starts with the search value, ignoring case. It
 * then falls back to a contains match when the handler holds the whole list, or to the handler's
 * own search otherwise. Selecting an entry copies its text into SearchValue, and Save or Close
 * hand the selection, or null, to CloseCallback. Get returns one shared instance built with the
 * parameterless constructor, which sets no handler or items.
 */
using System;
using galdaTix.Model;
using System.Collections.ObjectModel;
using System.Windows.Input;
using TorneRex.Interface.ViewModel;
using System.Linq;
using galdaTix.Util;
using PagedDataHandler;

namespace galdaTix.ViewModel
{
    internal class GetInputViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private static GetInputViewModel _instance;
        private bool _searchFailed;
        private ObservableCollection<StringId> _items;
        private StringId _selectedItem;
        private string _searchValue = "";

        public Action<StringId> CloseCallback { get; set; }

		public GetInputViewModel() { }

		static GetInputViewModel()
		{
			_instance = new GetInputViewModel();
		}

		public static GetInputViewModel Get()
		{
			return _instance;
		}

		public GetInputViewModel(string header, ListViewPagedDataHandlerClass pagedDataHandler, string searchValue)
		{
			try
			{
				this.Title = header;
				// The handler receives this same collection before InitializeItems runs.
				this.Items = new ObservableCollection<StringId>();
				PagedDataHandler = pagedDataHandler;
				this.PagedDataHandler.Items = this.Items;
				this.PagedDataHandler.InitializeItems();

				if (!string.IsNullOrEmpty(searchValue))
				{
					this.SearchValue = searchValue;
					this.Search(searchValue);
				}
			}
			finally
			{
			}
		}

		public ICommand SearchCommand
		{
			get
			{
				return GetCommand("SearchCommand",
				                  param =>
				                  	{
				                  		using (new BusyCursor(Cursors.Wait))
				                  			this.Search(this.SearchValue);
				                  	}, 
				param=> true);
			}
		}

		public void Search(string searchValue)
        {
			// Clearing first also blanks SearchValue through the setter; the search uses the
			// parameter, so it is unaffected.
			SelectedItem = null;
	        if (Items != null)
		        if (Items.Count > 0)
					SelectedItem = Items.FirstOrDefault(item => item.Str.ToUpper().StartsWith(searchValue.ToUpper()));
			if (SelectedItem == null)
			{
				// Searching "ones" finds no prefix match; a fully cached list then finds JONES by
				// substring, and otherwise the handler is asked with the upper-cased value.
				if (PagedDataHandler.EntireListCached)
					SelectedItem = Items.FirstOrDefault(item => item.Str.ToUpper().Contains(searchValue.ToUpper()));
				else
					SelectedItem = PagedDataHandler.SearchForItem(searchValue.ToUpper());
			}
			NotifyPropertyChanged("SelectedItem");
			// SearchFailed is true exactly when every step came up empty.
			this.SearchFailed = SelectedItem == null;

        }
		public ObservableCollection<StringId> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;

                // Replacing the list resets any earlier search failure.
                this.SearchFailed = false;
                NotifyPropertyChanged("Items");
            }
        }

        public StringId SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");

                // Every selection change overwrites the typed search text with the selected
                // entry's text, or with an empty string on deselect.
                this.SearchValue = _selectedItem == null ? "" : _selectedItem.Str;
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


        public bool SearchFailed
        {
            get
            {
                return _searchFailed;
            }
            set
            {
                _searchFailed = value;
                NotifyPropertyChanged("SearchFailed");
            }
        }
        public ListViewPagedDataHandlerClass PagedDataHandler { get; private set; }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                                  _ =>
                                  {
                                      // IsClosing is set before the callback runs and is never
                                      // reset here; Close passes null as the result.
                                      IsClosing = true;
                                      if (CloseCallback != null)
                                      {
                                          CloseCallback(null);
                                      }
                                  },
                                  _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                                Param =>
                                {
                                    if (CloseCallback != null)
                                    {
                                        CloseCallback(SelectedItem);
                                    }
                                },
                                _ => this.SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.Str));
            }
        }
    }
}
