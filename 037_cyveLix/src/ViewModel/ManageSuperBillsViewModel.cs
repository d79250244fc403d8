/*
 * Maintains a list of categories and, for the selected category, its managers. Selecting a
 * category reloads Managers from the repository, so every path that changes SelectedSuperBill also
 * refreshes the manager list. Add and Edit open AddSuperBillView modally over an
 * AddSuperBillViewModel. Delete asks for confirmation, deletes through the repository and then
 * selects the first remaining category. The manager commands call the repository and then always
 * reload Managers. SuperBills starts empty and is filled by the owner. Save hands the selected
 * category to CloseCallback; Close hands null.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FENLEVEL.VC.Common;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.View;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// Adds, edits and deletes categories (BGOCPTPR SETCAT) and their managers (GETMGRS, SETMGR).
    /// Save hands the selected category to CloseCallback; Close hands null.
    /// </summary>
    public class ManageSuperBillsViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private ObservableCollection<SuperBillRecord> _superBills = new ObservableCollection<SuperBillRecord>();
        private SuperBillRecord _selectedSuperBill;
        private ObservableCollection<StringId> _managers;
        private StringId _selectedManager;

        /// <summary>
        /// Reads the current user through VCInit on every access; AddCommand builds a new
        /// category's Owner from its Name and Handle.
        /// </summary>
        public static CSS_User.ICSS_User Provider
        {
            get { return VCInit.VCUser(); }
        }

        public Action<SuperBillRecord> CloseCallback { get; set; }

        public ObservableCollection<SuperBillRecord> SuperBills
        {
            get { return _superBills; }
            set
            {
                _superBills = value;
                NotifyPropertyChanged("SuperBills");
            }
        }

        /// <summary>Choosing a category reads its managers.</summary>
        public SuperBillRecord SelectedSuperBill
        {
            get { return _selectedSuperBill; }
            set
            {
                _selectedSuperBill = value;
                // Managers is reloaded before the selection is announced, so a view reacting to
                // SelectedSuperBill already sees the matching list. This also runs when the value
                // is null, for example after the last category is deleted.
                Managers = SuperBillRepository.GetSuperBillManagers(value);
                NotifyPropertyChanged("SelectedSuperBill");
            }
        }

        public ObservableCollection<StringId> Managers
        {
            get { return _managers; }
            set
            {
                _managers = value;
                NotifyPropertyChanged("Managers");
            }
        }

        public StringId SelectedManager
        {
            get { return _selectedManager; }
            set
            {
                _selectedManager = value;
                NotifyPropertyChanged("SelectedManager");
            }
        }

        /// <summary>A new category is owned by the user and joins the list selected.</summary>
        public ICommand AddCommand
        {
            get
            {
                return GetCommand("AddCommand", _ =>
                {
                    var vm = new AddSuperBillViewModel
                    {
                        Title = "Add Category",
                        NewSuperBill = new SuperBillRecord { Owner = new StringId(Provider.Name, Provider.Handle) }
                    };
                    var dlg = new AddSuperBillView { Context = vm };
                    // The callback is assigned before ShowDialog, which blocks until the dialog
                    // closes. The callback closes the dialog itself. A non-null result is appended
                    // and selected, and selecting it loads its managers.
                    vm.CloseCallback = sb =>
                    {
                        dlg.Close();
                        if (sb != null)
                        {
                            SuperBills.Add(sb);
                            SelectedSuperBill = sb;
                        }
                    };
                    dlg.ShowDialog();
                }, _ => true);
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return GetCommand("EditCommand", _ =>
                {
                    // The dialog is given the selected record itself as NewSuperBill. Its callback
                    // ignores the argument and only closes the dialog, so the list and the
                    // selection are left as they are.
                    var vm = new AddSuperBillViewModel { Title = "Edit Category", NewSuperBill = SelectedSuperBill };
                    var dlg = new AddSuperBillView { Context = vm };
                    vm.CloseCallback = sb => dlg.Close();
                    dlg.ShowDialog();
                }, _ => SelectedSuperBill != null);
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return GetCommand("DeleteCommand", _ =>
                {
                    string comment;
                    // The prompt shows the category's Record.Str. Declining returns before
                    // anything is deleted; the comment text is not used afterwards.
                    if (!ConfirmMessage("Delete Category", SelectedSuperBill.Record.Str,
                        "Are you sure that you want to delete this category and its items?", out comment, false))
                        return;
                    OperationResult results = SuperBillRepository.DeleteSuperBill(SelectedSuperBill);
                    // When the repository reports failure, the list and the selection stay as they
                    // were.
                    if (results.StatusOk == false)
                    {
                        ShowMessage(results.Message, "Delete Category Error");
                        return;
                    }
                    // The category leaves the list only after the repository succeeds. The first
                    // remaining category, or null when none are left, then becomes selected, which
                    // reloads Managers.
                    SuperBills.Remove(SelectedSuperBill);
                    SelectedSuperBill = SuperBills.FirstOrDefault();
                }, _ => SelectedSuperBill != null);
            }
        }

        public ICommand AddManagerCommand
        {
            get
            {
                return GetCommand("AddManagerCommand", _ =>
                {
                    StringId manager;
                    // The prompt starts empty. Cancelling it returns with nothing changed.
                    if (!GetInputViewEventHandlers.ExecuteCommand(null, "Manager", GetInputViewEventHandlers.ManagersDataHandler, 44, "", out manager))
                        return;
                    OperationResult results = SuperBillRepository.AddManager(SelectedSuperBill, manager);
                    if (results.StatusOk == false)
                        ShowMessage(results.Message, "Add Manager Error");
                    // Managers is reloaded after both success and failure, so the list always
                    // shows what the repository now holds.
                    Managers = SuperBillRepository.GetSuperBillManagers(SelectedSuperBill);
                }, _ => SelectedSuperBill != null);
            }
        }

        public ICommand DeleteManagerCommand
        {
            get
            {
                return GetCommand("DeleteManagerCommand", _ =>
                {
                    OperationResult results = SuperBillRepository.DeleteManager(SelectedSuperBill, SelectedManager);
                    if (results.StatusOk == false)
                        ShowMessage(results.Message, "Remove Manager Error");
                    Managers = SuperBillRepository.GetSuperBillManagers(SelectedSuperBill);
                }, _ => SelectedSuperBill != null && SelectedManager != null);
            }
        }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    // Only Close sets IsClosing; Save leaves it false.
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
                    // Save is enabled only while a category is selected.
                    if (CloseCallback != null) CloseCallback(SelectedSuperBill);
                }, _ => SelectedSuperBill != null);
            }
        }
    }
}
