/*
 * View model for renaming a category item: it edits a copy of the narrative and returns the new
 * text through CloseCallback, leaving the original item untouched.
 */
using System;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// Renames an item of a category. Save hands CloseCallback a record carrying the new name (the
    /// caller stores it); Close hands null.
    /// </summary>
    public class EditItemViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private ItemRecord _item;
        private string _narrative;

        public Action<ItemRecord> CloseCallback { get; set; }

        public SuperBillRecord SuperBill { get; set; }

        public ItemRecord Item
        {
            get { return _item; }
            // Copies the item's Narrative into the editable text; value must not be null, or
            // reading Narrative throws.
            set
            {
                _item = value;
                Narrative = value.Narrative;
                NotifyPropertyChanged("Item");
            }
        }

        public string Narrative
        {
            get { return _narrative; }
            set
            {
                _narrative = value;
                NotifyPropertyChanged("Narrative");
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
                    // Only Narrative is set on the new record, so the caller must merge it into
                    // the item it holds. Save is enabled only for non-empty text and does not set
                    // IsClosing.
                    if (CloseCallback != null) CloseCallback(new ItemRecord { Narrative = Narrative });
                }, _ => !string.IsNullOrEmpty(Narrative));
            }
        }
    }
}
