/*
 * View model for a dialog that lists pick lists and lets the current user add, edit, delete or
 * import one, then hands a chosen pick list back through CloseCallback. Add and edit open a
 * PickListEditView and pass it the record to edit. When that dialog closes, its view model's
 * callback saves through PickListRepos and reloads PickLists. It then restores the selection by
 * matching SIEN, or by matching Str for imports. Selecting a pick list loads its managers, which
 * the edit and delete guards check along with the owner handle and the CAC key flag. A successful
 * add or import ends by running SaveCommand, which passes the selection to CloseCallback.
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
using NORVOTRO.View.PickList;
using FENLEVEL.VC.Common;

namespace NORVOTRO.ViewModel.PickList
{
    class PickListManagerViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Calls VCInit.VCUser() on each access. Its Name and Handle identify the current user for
        /// ownership and for manager checks.
        /// </summary>
        private CSS_User.ICSS_User Provider { get { return VCInit.VCUser(); } }
        /// <summary>
        /// Receives the selected pick list from SaveCommand, or null from CloseCommand.
        /// </summary>
        public Action<PickListRecord> CloseCallback { get; set; }

        private PickListRecord _selectedPickList;
        public PickListRecord SelectedPickList
        {
            get
            {
                return _selectedPickList;
            }
            set
            {
                // A null value is ignored, so the previous selection stays in place when a lookup
                // such as FirstOrDefault finds nothing.
                if (value != null)
                {
                    _selectedPickList = value;
                    // Managers are fetched only when SIEN is not "0". Otherwise Managers keeps
                    // whatever it held for the previous selection.
                    if (_selectedPickList.Record.SIEN != "0")
                        Managers = PickListRepos.GetPickListManagers(_selectedPickList);
                    NotifyPropertyChanged("SelectedPickList");                
                }
            }
        }

        private ObservableCollection<StringId> _managers;
        public ObservableCollection<StringId> Managers {
            get
            {
                return _managers;
            }
            set
            {
                _managers = value;
                NotifyPropertyChanged("Managers");
            }         
        }

        private ObservableCollection<PickListRecord> _pickLists = new ObservableCollection<PickListRecord>();
        public ObservableCollection<PickListRecord> PickLists 
        {
            get
            {
                return _pickLists;
            }
            set
            {
                _pickLists = value;
                NotifyPropertyChanged("PickLists");
            }
        }
      
        public ICommand AddCommand
        {
            get
            {
                return GetCommand("AddCommand", param =>
                {                    
                    // Assigning through the property runs the setter, so the new record becomes
                    // the selection before the dialog opens. The current user is then set as its
                    // owner.
                    SelectedPickList = new PickListRecord();
                    var user = new StringId(Provider.Name, Provider.Handle);
                    SelectedPickList.Owner = user;
                    var vm = new PickListEditViewModel(SelectedPickList) { Title = "Add PickList" };
                    var dlg = new PickListEditView() { Context = vm };
                    bool success = false;
                    // Runs when the edit dialog closes. A null argument means the user cancelled,
                    // so nothing is saved.
                    vm.CloseCallback = (newpicklist) =>
                    {                        
                        dlg.Close();
                      
                        if (newpicklist != null)
                        {                            
                            //Add new PickList
                            var result = PickListRepos.SavePickList(newpicklist);
                            // StatusOk is nullable and only an explicit false aborts. A null
                            // status is treated as success and falls through to the manager step.
                            if (result.StatusOk != null)
                                if (result.StatusOk == false)
                                {
                                    ShowMessage("AddCommand error: " + result.Message, "SavePickList error");
                                    return;
                                }
                            // The Code returned by the save becomes the record's SIEN. AddManager
                            // and the later reselection both rely on that value.
                            newpicklist.Record.SIEN = result.Code.ToString();
                            //Add current user 
                            result = PickListRepos.AddManager(newpicklist, user);
                            if (result.StatusOk != null)
                               if (result.StatusOk == false)
                               {
                                   // A failed AddManager is only reported. The reload still runs
                                   // and success is still set, so the dialog closes with the new
                                   // pick list.
                                   ShowMessage("AddCommand error: " + result.Message, "AddManager error");                           
                               }
                              
                            // The reload replaces the PickLists collection, so the new record has
                            // to be found again by SIEN in the fresh list.
                            LoadAllPickLists();
                            PickListRecord newSelection = null;
                            if (PickLists != null)
                                newSelection = PickLists.FirstOrDefault(pl => pl.Record.SIEN == newpicklist.Record.SIEN);
                            if (newSelection != null)
                              SelectedPickList = newSelection;                            
                            success = true;                            
                        }
                    };                    
                    // ShowDialog blocks until the dialog closes, so the callback has already set
                    // success by the time it is read below.
                    dlg.ShowDialog();
                    //If save successful execute save command
                    if (success)
                        this.SaveCommand.Execute(null);
                },
                param =>
                {
                    return true;                      
                });
            }
        }
    
        public ICommand EditCommand
        {
            get
            {
                return GetCommand("EditCommand", param =>
                {
                    // The edit dialog works on the selected record itself, not on a copy made
                    // here.
                    var vm = new PickListEditViewModel(SelectedPickList) { Title = "Edit PickList" };
                    var dlg = new PickListEditView() { Context = vm };
                    vm.CloseCallback = (pl) =>
                    {
                        dlg.Close();
                        if (pl != null)
                        {                            
                            var result = PickListRepos.SavePickList(pl);
                            // Unlike AddCommand, only an explicit true counts as success. A null
                            // or false status both fall through to the error message.
                            if (result.StatusOk != null)
                                if (result.StatusOk == true)
                                {
                                    LoadAllPickLists();

                                    //select the edited picklist
                                    SelectedPickList = PickLists.FirstOrDefault(p => p.Record.SIEN == pl.Record.SIEN);
                                    // Returning skips the error message below once the save
                                    // succeeded and the edited record is reselected.
                                    return;
                                }
                            ShowMessage("EditCommand error: " + result.Message, "Save PickList error");
                        }
           
                    };                    
                    dlg.ShowDialog();                    
                },
                param =>
                {
                    // Editing needs a selection plus one of three things: the CAC key, the current
                    // user among Managers, or the owner's SIEN equal to the user's handle as text.
                    // Evaluation short-circuits, so IsValidManager runs only without the CAC key.
                    return SelectedPickList != null && (PickListRepos.HasCACKey || IsValidManager() || SelectedPickList.Owner.SIEN == Provider.Handle.ToString());
                });
            }
        }

        private bool IsValidManager()
        {
            // Matches each manager's SIEN against the current user's handle converted to a string.
            return Managers.Any(m => m.SIEN == Provider.Handle.ToString());
        }

        public ICommand DeleteCommand
        {
            get
            {
                return GetCommand("DeleteCommand", param =>
                {
                    string reason;
                    // Shows the pick list's Str and deletes only after the user confirms.
                    if (ConfirmMessage("Delete PickList", SelectedPickList.Record.Str, "Are you sure that you want to delete the selected PickList?", out reason, false))
                    {
                        var result = PickListRepos.DeletePickList(SelectedPickList);
                        if (result.StatusOk != null)
                            if (result.StatusOk == true)
                            {
                                // After a successful delete the list is reloaded and its first
                                // entry is offered as the new selection. The setter ignores null,
                                // so an empty list leaves the previous selection.
                                LoadAllPickLists();
                                if (PickLists != null)
                                    SelectedPickList = PickLists.FirstOrDefault();                                                    
                                
                                return;
                            }
                        // Reached when StatusOk is null or false.
                        ShowMessage("DeleteCommand error: " + result.Message, "Delete PickList error");          
                    }
                }, param =>
                {
                    return SelectedPickList != null && (PickListRepos.HasCACKey || IsValidManager() || SelectedPickList.Owner.SIEN == Provider.Handle.ToString());
                });
            }
        }

        public ICommand SubsetImportCommand
        {
            get
            {
                return GetCommand("SubsetImportCommand", param =>
                {
                    // The import dialog receives the current PickLists collection.
                    var vm = new SubsetImportViewModel(PickLists) { Title = "Import Subset" };
                    var dlg = new SubsetImportView() { Context = vm };
                    vm.CloseCallback = (selectedSubset, newName) =>
                    {
                        dlg.Close();
                        // Both a subset and a new name are required; anything else is treated as a
                        // cancel.
                        if (newName != null && selectedSubset != null)
                        {                         
                            PickListRepos.SubsetImport(selectedSubset, newName);
                            LoadAllPickLists();
                            PickListRecord imported = null;
                            if (PickLists != null)
                                imported = PickLists.FirstOrDefault(pl => pl.Record.Str == newName);
                            if (imported != null)
                            {
                                SelectedPickList = imported;
                                // Runs SaveCommand, which hands the imported pick list to
                                // CloseCallback.
                                this.SaveCommand.Execute(null);
                            }
                        }
                    };       
                    dlg.ShowDialog();
                },
                param =>
                {
                    return true;
                });
            }
        }

        private void LoadAllPickLists()
        {
            using (new BusyCursor(System.Windows.Input.Cursors.Wait))
            {
                // Loads pick lists for the current user's handle and passes the CAC key flag. A
                // wait cursor is shown while the call runs.
                PickLists = PickListRepos.LoadPickLists(0,0,Provider.Handle, PickListRepos.HasCACKey, 0,false);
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
                    // Marks the view model as closing before the callback receives null.
                    IsClosing = true;
                    if (CloseCallback != null)
                        CloseCallback(null);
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
                    // Passes the current selection, which is still null if nothing was ever
                    // selected.
                    if (CloseCallback != null)
                        CloseCallback(SelectedPickList);
                },
                _ =>
                {
                    return true;
                });
            }
        }
        #endregion SaveCommand
    }
}
