/*
 * Collects the filter for a query into one QueryRecord. Every filter property reads from and
 * writes to a field of that record, so the record handed over on Save always holds what the view
 * shows. Four lookup commands open an input prompt seeded with the current value and store the
 * result only when the prompt is confirmed. Save needs a category, a positive MaxHits and at least
 * one non-empty filter. Close sets IsClosing and hands null.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FENLEVEL.VC.Common;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel
{
    /// <summary>
    /// Builds a QueryRecord: the category to fill, which visits (location, clinic, provider,
    /// provider class, dates, at most MaxHits) and which kinds of CPT. Every bound property reads
    /// from and writes to QueryRecord.
    /// </summary>
    public class QueryViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Created up front, because the constructor's property setters write straight into this
        /// record.
        /// </summary>
        private QueryRecord _queryRecord = new QueryRecord();
        private ObservableCollection<SuperBillRecord> _superBills = new ObservableCollection<SuperBillRecord>();

        /// <summary>The last year of visits, at most 500 of them.</summary>
        public QueryViewModel()
        {
            // EndDate is the host session's date with the time of day removed. StartDate is
            // derived from it on the next line, so EndDate must be set first.
            EndDate = VCInit.VCSession().HostDateTime.Date;
            StartDate = EndDate.AddYears(-1);
            // 500 is only the starting cap; Save stays disabled if the value is not above zero.
            MaxHits = 500;
        }

        public Action<QueryRecord> CloseCallback { get; set; }

        public QueryRecord QueryRecord
        {
            get { return _queryRecord; }
            set
            {
                // Replacing the record raises only "QueryRecord". The wrapped properties, such as
                // StartDate and Provider, start reading the new record without announcing it.
                _queryRecord = value;
                NotifyPropertyChanged("QueryRecord");
            }
        }

        public ObservableCollection<SuperBillRecord> SuperBills
        {
            get { return _superBills; }
            set
            {
                _superBills = value;
                NotifyPropertyChanged("SuperBills");
            }
        }

        public SuperBillRecord SelectedSuperBill
        {
            get { return QueryRecord.SuperBill; }
            set
            {
                QueryRecord.SuperBill = value;
                NotifyPropertyChanged("SelectedSuperBill");
            }
        }

        public StringId HospitalLocation
        {
            get { return QueryRecord.Location; }
            set
            {
                QueryRecord.Location = value;
                NotifyPropertyChanged("HospitalLocation");
            }
        }

        public StringId ClinicStop
        {
            get { return QueryRecord.ClinicStop; }
            set
            {
                QueryRecord.ClinicStop = value;
                NotifyPropertyChanged("ClinicStop");
            }
        }

        public StringId Provider
        {
            get { return QueryRecord.Provider; }
            set
            {
                QueryRecord.Provider = value;
                NotifyPropertyChanged("Provider");
            }
        }

        public StringId ProviderClass
        {
            get { return QueryRecord.ProviderClass; }
            set
            {
                QueryRecord.ProviderClass = value;
                NotifyPropertyChanged("ProviderClass");
            }
        }

        public DateTime StartDate
        {
            get { return QueryRecord.StartDate; }
            set
            {
                QueryRecord.StartDate = value;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime EndDate
        {
            get { return QueryRecord.EndDate; }
            set
            {
                QueryRecord.EndDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        public int MaxHits
        {
            get { return QueryRecord.MaxHits; }
            set
            {
                QueryRecord.MaxHits = value;
                NotifyPropertyChanged("MaxHits");
            }
        }

        public ICommand GetHospitalLocationCommand
        {
            get
            {
                return GetCommand("GetHospitalLocationCommand", param =>
                {
                    StringId result;
                    // The prompt is seeded with the current location's Str. HospitalLocation
                    // changes only when the prompt returns true, so cancelling keeps the old
                    // value.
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
                    // Same pattern as the location lookup, using the clinic-stop list.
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
                    // Same pattern, using the provider list.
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
                    // Same pattern, using the provider-class list.
                    if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider Class", GetInputViewEventHandlers.ProviderClassesDataHandler, 44, ProviderClass.Str, out result))
                        ProviderClass = result;
                }, param => true);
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
                // For example, with a category chosen, MaxHits at 500 and only Provider filled in,
                // Save is enabled. If all four Str values are "", it stays disabled.
                return GetCommand("SaveCommand", _ =>
                {
                    // The callback receives the same QueryRecord instance the view has been
                    // editing.
                    if (CloseCallback != null) CloseCallback(QueryRecord);
                },
                // A category to fill, at least one visit filter and a positive MaxHits.
                _ => SelectedSuperBill != null && MaxHits > 0
                     && (HospitalLocation.Str != "" || ClinicStop.Str != "" || Provider.Str != "" || ProviderClass.Str != ""));
            }
        }
    }
}
