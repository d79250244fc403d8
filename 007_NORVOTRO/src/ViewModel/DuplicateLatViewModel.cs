/*
 * Lets the user pick one LatDupRecord from a list supplied by the caller and returns it through
 * CloseCallback; Close returns null instead. Save stays disabled until a row is selected.
 */
using System.Collections.Generic;
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;


namespace NORVOTRO.ViewModel
{
    public class DuplicateLatViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private LatDupRecord _selectedLat;
        public LatDupRecord SelectedLat
        {
            get { return _selectedLat; }
            set
            {
                // Null assignments are ignored, so once a row is chosen the view cannot clear the
                // selection, and Save stays enabled.
                if (value != null)
                {
                    _selectedLat = value;
                    NotifyPropertyChanged("SelectedLat");
                }
            }
        }

        public Action<LatDupRecord> CloseCallback { get; set; }

        private List<LatDupRecord> _latList;

        /// <summary>
        /// Replacing the whole list notifies; adding to or removing from the List itself raises no
        /// notification.
        /// </summary>
        public List<LatDupRecord> LatList
        {
            get { return _latList; }
            set
            {
                _latList = value;
                NotifyPropertyChanged("LatList");
            }
        }

        #region ICloseCommandProvider

        public bool IsClosing { get; private set; }
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        IsClosing = true;
                        if (CloseCallback != null)
                            CloseCallback(null);
                    },
                    _ => true);
            }
        }

        #endregion ICloseCommandProvider

        #region ISaveCommandProvider

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        if (CloseCallback != null)
                        {
                            // SelectedLat is non-null when this runs through the bound control,
                            // because CanExecute below requires a selection.
                            CloseCallback(SelectedLat);
                        }
                    },
                    _ => SelectedLat != null);
            }
        }

        #endregion ISaveCommandProvider
    }
}
