/*
 * Two abstract list view-model bases share one pattern: an observable Items collection whose
 * changes are reported as an "Items" property change, and a SelectedItem whose changes raise both
 * a "SelectedItem" property change and SelectedItemChanged. The two-parameter form builds each
 * item view model from a model through ItemBuilder, which a subclass must set before Add or
 * AddRange; the one-parameter form stores items as given. Add selects the item it adds, AddRange
 * leaves the selection alone, and Clear empties the list and then clears the selection. Passing
 * notify false detaches the Items notification for just that call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TorneRex.Interface.ViewModel;
using System.Collections.Specialized;


namespace galdaTix.ViewModel
{
    public abstract class BaseListViewModel<TViewModel,TModel> : BaseViewModel,
                                                 IListViewModel<TViewModel,TModel> where TViewModel : class
    {
        private readonly ObservableCollection<TViewModel> _items = new ObservableCollection<TViewModel>();
        private TViewModel _selectedItem;
        /// <summary>
        /// Starts true to match the subscription made in the constructor; the setter relies on the
        /// two staying in step.
        /// </summary>
        bool _notifyCollectionChanged = true;

		#region selected item changed event

		// using EventHandler instead of Action makes it more clear that this view-model does something interesting
		public event EventHandler SelectedItemChanged;

		#endregion

        /// <summary>
        /// Maps each model to the view model stored in Items; Add and AddRange throw
        /// InvalidOperationException while it is unset.
        /// </summary>
        protected Func<TModel, TViewModel> ItemBuilder { get; set; }

        protected bool NotifyCollectionChanged
        {
            get
            {
                return _notifyCollectionChanged;
            }
            set
            {
                // Only a real change touches the subscription, so setting true while already true
                // cannot attach the handler twice.
                if (_notifyCollectionChanged != value)
                {
                    _notifyCollectionChanged = value;
                    if (_notifyCollectionChanged)
                    {
                        this.Items.CollectionChanged += Items_CollectionChanged;
                    }
                    else
                    {
                        this.Items.CollectionChanged -= Items_CollectionChanged;
                    }
                }
            }
        }

        public BaseListViewModel()
        {
            Items.CollectionChanged += Items_CollectionChanged;
        }

        public void Add(TModel item, bool notify)
        {
            if (this.ItemBuilder == null)
            {
                throw new InvalidOperationException("ItemBuilder cannot be null");
            }

            if (null == item)
            {
                throw new ArgumentNullException("item");
            }

            // With notify false the Items notification for this addition is suppressed; it is
            // reattached afterwards whatever was passed.
            this.NotifyCollectionChanged = notify;
            var listViewModel = this.ItemBuilder(item);
            Items.Add(listViewModel);
            // Selecting the new item raises the SelectedItem notifications even when notify is
            // false.
            this.SelectedItem = listViewModel;
            this.NotifyCollectionChanged = true;
        }
        public void AddRange(IList<TModel> items, bool notify)
        {
            if (this.ItemBuilder == null)
            {
                throw new InvalidOperationException("ItemBuilder cannot be null");
            }

            // A null list is ignored, but an unset ItemBuilder throws first even then.
            if (items == null) return;

            this.NotifyCollectionChanged = notify;
            foreach (TModel item in items)
            {
                var listViewModel = this.ItemBuilder(item);
                Items.Add(listViewModel);
            }
            this.NotifyCollectionChanged = true;
        }
        public virtual void Clear()
        {
            // Clearing raises a reset on the collection, reported as an Items change, before the
            // selection is cleared.
            _items.Clear();
            this.ClearSelection();
        }

        public ObservableCollection<TViewModel> Items
        {
            get
            {
                return _items;
            }
        }

        public TViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // The setter passes allowNull false, so assigning null here is ignored;
                // ClearSelection is the way to deselect.
                this.UpdateSelectedItem(value, false);
            }
        }

        public void ClearSelection()
        {
            this.UpdateSelectedItem(default(TViewModel), true);
        }

        private void UpdateSelectedItem(TViewModel value, bool allowNull)
        {
            // Example: with A selected, setting B updates and raises both notifications, while
            // setting A again does nothing. When nothing is selected, even a repeated null from
            // ClearSelection raises both again.
            if ((allowNull || value != null) &&
                (_selectedItem == null || _selectedItem.Equals(value) == false))
            {
                _selectedItem = value;
                this.NotifyPropertyChanged("SelectedItem");

                if (this.SelectedItemChanged != null)
                {
                    this.SelectedItemChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised for each add, remove or reset while subscribed, so AddRange with notify true
        /// raises one Items change per item.
        /// </summary>
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged("Items");
        }
    }

    public abstract class BaseListViewModel<T> : BaseViewModel,
                                                 IListViewModel<T>
    {
        private readonly ObservableCollection<T> _items = new ObservableCollection<T>();
        private T _selectedItem;
        bool _notifyCollectionChanged = true;
		#region selected item changed event

		// using EventHandler instead of Action makes it more clear that this view-model does something interesting
		public event EventHandler SelectedItemChanged;

		#endregion

        public BaseListViewModel()
        {
            Items.CollectionChanged += Items_CollectionChanged;
        }

        protected bool NotifyCollectionChanged
        {
            get
            {
                return _notifyCollectionChanged;
            }
            set
            {
                if (_notifyCollectionChanged != value)
                {
                    _notifyCollectionChanged = value;
                    if (_notifyCollectionChanged)
                    {
                        this.Items.CollectionChanged += Items_CollectionChanged;
                    }
                    else
                    {
                        this.Items.CollectionChanged -= Items_CollectionChanged;
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the two-parameter form, this takes items without any null check and can be
        /// overridden.
        /// </summary>
        public virtual void Add(T item, bool notify)
        {
            this.NotifyCollectionChanged = notify;
            Items.Add(item);
            this.SelectedItem = item;
            this.NotifyCollectionChanged = true;
        }

        public virtual void AddRange(IList<T> items, bool notify)
        {
            if (items != null)
            {
                this.NotifyCollectionChanged = notify;
                foreach (T item in items)
                {
                    Items.Add(item);
                }
                this.NotifyCollectionChanged = true;
            }
        }
        public void Clear()
        {
            _items.Clear();
            this.ClearSelection();
        }

        public ObservableCollection<T> Items
        {
            get
            {
                return _items;
            }
        }

        public virtual T SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                this.UpdateSelectedItem(value);
            }
        }

        public void ClearSelection()
        {
            this.UpdateSelectedItem(default(T));
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged("Items");
        }

        private void UpdateSelectedItem(T value)
        {
            // With no allowNull flag, assigning null deselects, because a non-null current value
            // is not Equal to null. A null current value always takes the update, even null again.
            if (_selectedItem == null ||
                _selectedItem.Equals(value) == false)
            {
                _selectedItem = value;
                this.NotifyPropertyChanged("SelectedItem");

                if (this.SelectedItemChanged != null)
                {
                    this.SelectedItemChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
