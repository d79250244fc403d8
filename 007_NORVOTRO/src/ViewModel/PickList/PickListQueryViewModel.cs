/*
 * Collects the criteria for a pick list query into one PickListQueryRecord: the pick list,
 * location, clinic stop, provider, provider class, date range and hit limit. Every criterion
 * property reads and writes straight through to QueryRecord, so the record reflects the form. The
 * four Get commands open a lookup through GetInputViewEventHandlers and store the chosen StringId
 * only when the lookup reports success. SaveCommand hands QueryRecord to CloseCallback once a
 * filter has text, MaxHits is positive and a pick list is selected. CloseCommand passes null
 * instead.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;

namespace NORVOTRO.ViewModel.PickList
{
    class PickListQueryViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Receives QueryRecord on save, or null on close.
        /// </summary>
        public Action<PickListQueryRecord> CloseCallback { get; set; }

        #region GetCommand
        public ICommand GetHospitalLocationCommand
        {
             get
             {
                   return GetCommand("GetHospitalLocationCommand", param =>
                   {
                       // The current value is passed by ref so the lookup can start from it. It is
                       // written back through the property, raising its change notification, only
                       // when ExecuteCommand returns true.
                       var stringId = HospitalLocation;
                       if (GetInputViewEventHandlers.ExecuteCommand(null, "Location", GetInputViewEventHandlers.HospitalLocationsDataHandler, 44, ref stringId))
                           HospitalLocation = stringId;
                   },
                   param =>
                   {
                       return true;
                   });
            }
        }

        public ICommand GetClinicStopCommand
        {
            get
            {
                return GetCommand("GetClinicStopCommand", param =>
                {
                    // Works the same way as the location lookup, but for the clinic stop.
                    var stringId = ClinicStop;
                    if (GetInputViewEventHandlers.ExecuteCommand(null, "Clinic", GetInputViewEventHandlers.ClinicalStopsDataHandler, 44, ref stringId))
                        ClinicStop = stringId;
                },
                param =>
                {
                    return true;
                });                                               
            }
        }

        public ICommand GetProviderCommand
        {
            get
            {
                return GetCommand("GetProviderCommand", param =>
                {
                     // Provider here is this class's StringId property, not the logged-in user.
                     var stringId = Provider;
                     if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider", GetInputViewEventHandlers.ProvidersDataHandler, 44, ref stringId))
                         Provider = stringId;
                },
                param =>
                {
                    return true;
                });                                               
            }
        }

        public ICommand GetProviderClassCommand
        {
            get
            {
                return GetCommand("GetProviderClassCommand", param =>
                {
                    // Works the same way for the provider class. A cancelled lookup leaves the old
                    // value.
                    var stringId = ProviderClass;
                    if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider Class", GetInputViewEventHandlers.ProviderClassesDataHandler, 44, ref stringId))
                        ProviderClass = stringId;
                },
                param =>
                {
                    return true;
                });                                               
            }
        }               
        #endregion GetCommand
     
        /// <summary>
        /// Created up front so that the pass-through getters have a record to read before anything
        /// is assigned.
        /// </summary>
        private PickListQueryRecord _queryRecord = new PickListQueryRecord();
        public PickListQueryRecord QueryRecord 
        {
            get
            {
                return _queryRecord;
            }
            set
            {
                // Notifies only "QueryRecord". The setter raises no notification for the
                // pass-through properties, although their values now come from the new record.
                _queryRecord = value;
                NotifyPropertyChanged("QueryRecord");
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

        public PickListRecord SelectedPickList
        {
            get 
            {
                // The selection lives in QueryRecord.PickList, so it goes back to the caller as
                // part of the query record.
                return QueryRecord.PickList;
            }
            set 
            {
                QueryRecord.PickList = value;
                NotifyPropertyChanged("SelectedPickList");
            }
        }

        public StringId HospitalLocation 
        {
            get
            {
                return QueryRecord.HospitalLocation;
            }
            set
            {
                QueryRecord.HospitalLocation = value;
                NotifyPropertyChanged("HospitalLocation");
            }
        }

        public StringId ClinicStop
        {
            get
            {
                return QueryRecord.ClinicStop;
            }
            set
            {
                QueryRecord.ClinicStop = value;
                NotifyPropertyChanged("ClinicStop");
            }
        }

        public StringId Provider 
        {
            get
            {
                return QueryRecord.Provider;
            }
            set
            {
                QueryRecord.Provider = value;
                NotifyPropertyChanged("Provider");
            }
        }

        public StringId ProviderClass
        {
            get
            {
                return QueryRecord.ProviderClass;
            }
            set
            {
                QueryRecord.ProviderClass = value;
                NotifyPropertyChanged("ProviderClass");

            }
        }
        
        public DateTime StartDate
        {
            get
            {
                return QueryRecord.StartDate;
            }
            set
            {
                QueryRecord.StartDate = value;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime EndDate
        {
            get
            {
                return QueryRecord.EndDate;
            }
            set
            {
                QueryRecord.EndDate = value;
                NotifyPropertyChanged("EndDate");

            }
        }

        public int MaxHits
        {
            get
            {
                return QueryRecord.MaxHits;
            }
            set
            {                
                QueryRecord.MaxHits = value;  
                // The value is stored first and then replaced when it is not positive. For
                // example, entering 0 or -5 leaves 500 in the record, and the notification lets
                // the view show 500.
                if (value <= 0)
                    QueryRecord.MaxHits = 500;
                
                NotifyPropertyChanged("MaxHits");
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
                    if (CloseCallback != null)
                        CloseCallback(QueryRecord);
                },
                _ =>
                {
                    // Save needs any one of the four filters with non-empty Str, a positive
                    // MaxHits and a selected pick list; the dates are not checked. For example,
                    // with only ClinicStop set, MaxHits 500 and a selection, Save is enabled.
                    return (HospitalLocation.Str != "" || Provider.Str != "" || ProviderClass.Str != "" || ClinicStop.Str != "") && (MaxHits > 0)&& (SelectedPickList != null);
                });
            }
        }
        #endregion SaveCommand
    }
}
