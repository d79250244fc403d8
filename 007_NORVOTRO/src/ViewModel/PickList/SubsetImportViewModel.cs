/*
 * Backs a dialog that picks a subset to import into the pick lists and the name to import it
 * under. Choosing a subset proposes a name, and each name change checks the existing pick lists
 * and sets a Warning for the view. Save hands the subset and name to CloseCallback; Close hands
 * two nulls.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;

namespace NORVOTRO.ViewModel.PickList
{
    class SubsetImportViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private ObservableCollection<string> _subsets;
        private readonly ObservableCollection<PickListRecord> _pickLists;
        private string _selectedSubset;
        private string _newName;
        private string _warning;

        public Action<string, string> CloseCallback { get; set; }

        public SubsetImportViewModel(ObservableCollection<PickListRecord> pickLists)
		{
            // Subsets come from the repository for the "PICK" argument. The pick-list collection
            // is kept by reference, so later changes to it are seen by the duplicate-name check.
            Subsets = PickListRepos.GetSubSets("PICK");
            _pickLists = pickLists;
		}

        public string SelectedSubset
        {
            get { return _selectedSubset; }
            set
            {
                _selectedSubset = value;
                // Strips a leading "PICK", matched case-insensitively, together with the character
                // after it, so "PICK LABS" proposes "LABS"; other names are proposed unchanged.
                // Setting NewName here also runs its duplicate check.
                NewName = _selectedSubset.ToUpper().StartsWith("PICK")
                              ? _selectedSubset.Substring(5)
                              : _selectedSubset;
                NotifyPropertyChanged("SelectedSubset");
            }
        }

        public ObservableCollection<string> Subsets
        {
            get { return _subsets; }
            set
            {
                _subsets = value;
                NotifyPropertyChanged("Subsets");
            }
        }

        public string NewName
        {
            get { return _newName; }
            set
            {
                // The name is stored before the check, so the comparison sees the new value. A
                // match on the name itself or on the name plus " *" sets the warning; for example,
                // "LABS" matches "LABS *". Any other name clears the warning.
                _newName = value;
                // Check for == _newName or name + " *"
                if (_pickLists.Any(pl => pl.Record.Str == _newName || pl.Record.Str == NewName + " *")) 
                    Warning = "Name already exists and will add new items or previously deleted items.";
                else
                    Warning = "";
                NotifyPropertyChanged("NewName");
            }
        }

        public string Warning
        {
            get { return _warning; }
            set 
            { 
                _warning = value;
                NotifyPropertyChanged("Warning");
            }
        }

        public bool IsClosing { get; private set; }

        #region CloseCommand

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand(
                    "CloseCommand",
                    o =>
                    {
                        IsClosing = true;
                        if (CloseCallback != null)
                        {
                            CloseCallback(null, null);
                        }
                    },
                    o => true);
            }
        }

        #endregion

        #region SaveCommand

        public ICommand SaveCommand
        {
            get
            {
                // The warning does not block saving; Save only requires a selected subset and a
                // non-empty name.
                return GetCommand(
                    "SaveCommand",
                    o =>
                    {
                        if (CloseCallback != null)
                        {
                            CloseCallback(SelectedSubset, NewName);
                        }
                    },
                    o => !string.IsNullOrEmpty(SelectedSubset) && !string.IsNullOrEmpty(NewName));
            }
        }

        #endregion
    }
}
