/*
 * Backs a dialog in which the user chooses which association records to process for one item on a
 * superbill. The constructor keeps the superbill, the item and the caller's association
 * collection, sets ProcessAssoc on every record flagged AutoDefault or AutoAdd, and decides from
 * the list whether the dialog needs to be shown at all. Each construction stores the new instance
 * in a static field that Get returns. Close and Save both end the dialog through CloseCallback,
 * passing false or true, so the owner learns whether the choices were accepted.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;

namespace cyveLix.ViewModel
{
    public class AddAssocViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Shared across all instances and overwritten by each constructor call, so Get returns the
        /// most recently built view model, or null if none has been built yet.
        /// </summary>
        private static AddAssocViewModel _instance;
        private ItemRecord _item;
        private AssociationRecord _selectedItem;
        private SuperBillRecord _superBill;
        public Action<bool> CloseCallback { get; set; }
        private ObservableCollection<AssociationRecord> _associations = new ObservableCollection<AssociationRecord>();
        public AddAssocViewModel(SuperBillRecord superBill, ItemRecord item, ObservableCollection<AssociationRecord> associations)
        {
            SuperBill = superBill;
            Item = item;
            Associations = associations;
            // Associations is the same collection the caller passed in, so this loop changes the
            // caller's records directly; records with neither flag keep whatever ProcessAssoc they
            // already had.
            foreach (var assoc in Associations)
            {
                if (assoc.AutoDefault || assoc.AutoAdd)
                    assoc.ProcessAssoc = true;
            }
            // The dialog is needed only when there is a real choice, for example two records with
            // one not AutoAdd gives true, while a single record, or two records that are both
            // AutoAdd, gives false.
            ShowAddAssocDialog = Associations.Count > 1 && Associations.Count(a => !a.AutoAdd) > 0;
            _instance = this;
        }

        public bool ShowAddAssocDialog { get; set; }
        public static AddAssocViewModel Get()
        {
            return _instance;
        }
        public SuperBillRecord SuperBill
        {
            get { return _superBill; }
            set
            {
                // A null superbill is ignored, so the previous value stays and no change
                // notification is raised.
                if (value != null)
                {
                    _superBill = value;
                    NotifyPropertyChanged("SuperBill");
                }
            }
        }
        public ItemRecord Item
        {
            get { return _item; }
            set
            {
                _item = value;
                NotifyPropertyChanged("Item");
            }
        }
        public AssociationRecord SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }
        public ObservableCollection<AssociationRecord> Associations
        {
            get { return _associations; }
            set
            {
                _associations = value;
                NotifyPropertyChanged("Associations");
            }
        }
        // Defined on ICloseCommandProvider
        public bool IsClosing { get; private set; }
        public ICommand CloseCommand
        {
            get
            {
                return GetCommand(nameof(CloseCommand),
                    _ =>
                    {
                        // IsClosing is set before the callback runs, so the owner can read it
                        // while handling the close; a missing callback makes this a no-op apart
                        // from the flag.
                        IsClosing = true;
                        if (CloseCallback != null) CloseCallback(false);
                    },
                    _ => true);
            }
        }
        // Defined on ISaveCommandProvider
        public ICommand SaveCommand
        {
            get
            {
                // Save reports true to the owner; it can execute whenever Associations is
                // non-null, and the Associations setter does accept null.
                return GetCommand(nameof(SaveCommand),
                    param => { if (CloseCallback != null) CloseCallback(true); },
                    _ => (Associations != null));
            }
        }
    }
}
