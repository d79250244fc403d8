/*
 * View model for a merge dialog in which the user picks a source (FromPickList) and a target
 * (ToPickList), each from its own collection. It returns both through CloseCallback. SaveCommand
 * passes the two chosen records. CloseCommand sets IsClosing and passes two nulls.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel.PickList
{
    class PickListMergeViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// The first argument is the source and the second the target. Both are null when the
        /// dialog is cancelled.
        /// </summary>
        public Action<PickListRecord, PickListRecord> CloseCallback { get; set; }

        public ObservableCollection<PickListRecord> FromPickLists { get; set; }
        public ObservableCollection<PickListRecord> ToPickLists { get; set; }
       
        private PickListRecord _fromPickList;
        public PickListRecord FromPickList
        {
            get
            {
                return _fromPickList;
            }
            set
            {             
                _fromPickList = value; 
                NotifyPropertyChanged("FromPickList");                
            }
        }

        private PickListRecord _toPickList;
        public PickListRecord ToPickList
        {
            get
            {
                return _toPickList;
            }
            set
            {                                
                _toPickList = value;              
                NotifyPropertyChanged("ToPickList");                
            }
        }

        #region CloseCommand
        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    IsClosing = true;
                    // Two nulls tell the caller that no merge should take place.
                    if (CloseCallback != null)
                        CloseCallback(null, null);
                },
                _ =>
                {
                    return true;
                });
            }
        }
        #endregion CloseCommand

        #region SaveCommand
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {     
                    if (CloseCallback != null)
                        CloseCallback(FromPickList,ToPickList);
                },
                _ =>
                {
                    // Save is enabled only when both pick lists are chosen and FromPickList !=
                    // ToPickList. This keeps a pick list from being merged into itself.
                    return (FromPickList != null && ToPickList != null && FromPickList != ToPickList);
                });
            }
        }
        #endregion SaveCommand
    }
}
