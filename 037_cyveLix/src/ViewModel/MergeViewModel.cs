/*
 * Holds two category choices, made from lists the owner supplies, and reports them through
 * CloseCallback. Save is enabled only when both choices are set and differ. The != comparison is
 * by reference unless SuperBillRecord overloads the operator. Close sets IsClosing and reports two
 * nulls.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// Chooses the category whose items are copied and the category they go into. The callback
    /// receives both, or two nulls when the user cancels.
    /// </summary>
    public class MergeViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private SuperBillRecord _fromSuperBill;
        private SuperBillRecord _toSuperBill;

        public Action<SuperBillRecord, SuperBillRecord> CloseCallback { get; set; }

        /// <summary>
        /// These lists raise no change notification, so they have to be assigned before the view
        /// reads them.
        /// </summary>
        public ObservableCollection<SuperBillRecord> FromSuperBills { get; set; }
        public ObservableCollection<SuperBillRecord> ToSuperBills { get; set; }

        public SuperBillRecord FromSuperBill
        {
            get { return _fromSuperBill; }
            set
            {
                _fromSuperBill = value;
                NotifyPropertyChanged("FromSuperBill");
            }
        }

        public SuperBillRecord ToSuperBill
        {
            get { return _toSuperBill; }
            set
            {
                _toSuperBill = value;
                NotifyPropertyChanged("ToSuperBill");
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
                    if (CloseCallback != null) CloseCallback(null, null);
                }, _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {
                    if (CloseCallback != null) CloseCallback(FromSuperBill, ToSuperBill);
                }, _ => FromSuperBill != null && ToSuperBill != null && FromSuperBill != ToSuperBill);
            }
        }
    }
}
