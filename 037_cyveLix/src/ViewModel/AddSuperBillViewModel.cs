/*
 * View model behind the category dialog. It binds each field straight through to NewSuperBill, so
 * the record being edited is the one that gets saved. Four commands open pickers for location,
 * clinic stop, provider and provider class, and each replaces its field only when the picker
 * returns a choice. Save writes the record through SuperBillRepository and, on success, fills in a
 * new category's IEN before handing the same instance to CloseCallback. On failure the dialog
 * stays open. Close sets IsClosing and hands null.
 */
using System;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// Adds or edits a category: its name and the location, clinic, provider and provider class it
    /// is offered for. Save stores it (BGOCPTPR SETCAT) and hands it to CloseCallback, a new one
    /// with the IEN the server gave it; Close hands null.
    /// </summary>
    public class AddSuperBillViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Starts as a blank record so a new category can be entered; editing replaces it through
        /// NewSuperBill.
        /// </summary>
        private SuperBillRecord _newSuperBill = new SuperBillRecord();

        public Action<SuperBillRecord> CloseCallback { get; set; }

        public SuperBillRecord NewSuperBill
        {
            get { return _newSuperBill; }
            // Notifies only NewSuperBill; the wrapper properties read through to whatever record
            // is set here.
            set
            {
                _newSuperBill = value;
                NotifyPropertyChanged("NewSuperBill");
            }
        }

        /// <summary>
        /// Name is the record's Str; Save is enabled only while it is non-empty.
        /// </summary>
        public string Name
        {
            get { return NewSuperBill.Record.Str; }
            set
            {
                NewSuperBill.Record.Str = value;
                NotifyPropertyChanged("Name");
            }
        }

        public StringId HospitalLocation
        {
            get { return NewSuperBill.HospitalLocation; }
            set
            {
                NewSuperBill.HospitalLocation = value;
                NotifyPropertyChanged("HospitalLocation");
            }
        }

        public StringId ClinicStop
        {
            get { return NewSuperBill.ClinicStop; }
            set
            {
                NewSuperBill.ClinicStop = value;
                NotifyPropertyChanged("ClinicStop");
            }
        }

        public StringId Provider
        {
            get { return NewSuperBill.Provider; }
            set
            {
                NewSuperBill.Provider = value;
                NotifyPropertyChanged("Provider");
            }
        }

        public StringId ProviderClass
        {
            get { return NewSuperBill.ProviderClass; }
            set
            {
                NewSuperBill.ProviderClass = value;
                NotifyPropertyChanged("ProviderClass");
            }
        }

        public ICommand GetHospitalLocationCommand
        {
            get
            {
                return GetCommand("GetHospitalLocationCommand", param =>
                {
                    StringId result;
                    // The picker starts from the current Str and assigns only when ExecuteCommand
                    // returns true, so cancelling keeps the old location; the other three pickers
                    // follow the same pattern.
                    if (GetInputViewEventHandlers.ExecuteCommand(null, "Location", GetInputViewEventHandlers.HospitalLocationsDataHandler, 44, HospitalLocation.Str, out result))
                        HospitalLocation = result;
                }, param => true);
            }
        }

        public ICommand GetClinicStopCommand
        {
            get
            {
                return GetCommand("GetClinicStopCommand", param =>
                {
                    StringId result;
                    if (GetInputViewEventHandlers.ExecuteCommand(null, "Clinic", GetInputViewEventHandlers.ClinicalStopsDataHandler, 44, ClinicStop.Str, out result))
                        ClinicStop = result;
                }, param => true);
            }
        }

        public ICommand GetProviderCommand
        {
            get
            {
                return GetCommand("GetProviderCommand", param =>
                {
                    StringId result;
                    if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider", GetInputViewEventHandlers.ProvidersDataHandler, 44, Provider.Str, out result))
                        Provider = result;
                }, param => true);
            }
        }

        public ICommand GetProviderClassCommand
        {
            get
            {
                return GetCommand("GetProviderClassCommand", param =>
                {
                    StringId result;
                    if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider Class", GetInputViewEventHandlers.ProviderClassesDataHandler, 44, ProviderClass.Str, out result))
                        ProviderClass = result;
                }, param => true);
            }
        }

        /// <summary>
        /// Set only by CloseCommand; a successful Save calls back without setting it.
        /// </summary>
        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    IsClosing = true;
                    // Null tells the caller nothing was saved.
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
                    OperationResult results = SuperBillRepository.SaveSuperBill(NewSuperBill);
                    // On failure the message is shown and CloseCallback is not called, so the
                    // edits stay in the dialog.
                    if (results.StatusOk == false)
                    {
                        ShowMessage(results.Message, "Save Category Error");
                        return;
                    }
                    // SETCAT answers the IEN of the category it stored.
                    if (string.IsNullOrEmpty(NewSuperBill.Record.SIEN))
                        NewSuperBill.Record.SIEN = results.Code;
                    // The caller receives the same NewSuperBill instance. A new category carries
                    // the IEN from results.Code, for example "57" when SIEN was empty, while an
                    // edited one keeps its own.
                    if (CloseCallback != null) CloseCallback(NewSuperBill);
                }, _ => !string.IsNullOrEmpty(Name));
            }
        }
    }
}
