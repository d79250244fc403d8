/*
 * Backs the schedule ribbon, whose commands mostly publish event-aggregator events carrying the
 * current patient or manifest selection and leave the work to whoever handles them. The selection
 * arrives through three events it subscribes to on the UI thread: patient data updated, workspace
 * patient selected and workspace manifest selected. The setters for SelectedPatient and
 * SelectedManifest make the ribbon re-query command enablement. Each manifest command is enabled
 * by the LEDI flag from the shared data access service and by whether the selected manifest has an
 * ActiveManifest. Starting a manifest is the one command that calls the data layer itself, asks
 * for confirmation, and then clears the selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using LA.Infrastructure;
using LA.Infrastructure.Interfaces;
using LA.Infrastructure.Models;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Patient = LA.Infrastructure.Models.PatientModel.Patient;
using ShipConfig = LA.Infrastructure.Models.ShipConfigModel.ShipConfig;

namespace LA.Modules.Ribbon.Schedule
{
    /// <summary>
    /// Its view is handed this model in the constructor. Its state is the two selections plus a
    /// lazily loaded days-to-accession value.
    /// </summary>
    public class SchedulePresentationModel : ISchedulePresentationModel, INotifyPropertyChanged
    {
        readonly IRibbonService ribbonService;
        readonly IEventAggregator eventAggregator;
        readonly IDataAccessServiceCommon dataAccessServiceCommon;

        public event PropertyChangedEventHandler PropertyChanged;

        public DelegateCommand<string> RequestCaseCommand { get; private set; }
        public DelegateCommand<string> RePrintManifestCommand { get; private set; }
        public DelegateCommand<string> RePrintLabelsCommand { get; private set; }
        public DelegateCommand<string> OrderTestStatusCommand { get; private set; }
        public DelegateCommand<string> ChangeDivisionCommand { get; private set; }
        public DelegateCommand<string> LabAccessionCommand { get; private set; }
        public DelegateCommand<string> DeleteAccessionCommand { get; private set; }
        public DelegateCommand<string> BuildManifestCommand { get; private set; }
        public DelegateCommand<string> StartManifestCommand { get; private set; }
        public DelegateCommand<string> AddRemoveManifestCommand { get; private set; }
        public DelegateCommand<string> CloseShipManifestCommand { get; private set; }
        public DelegateCommand<string>  PrintManifestCommand{get;private set;}
        
        public DelegateCommand<string> TimerTickCommand { get; private set; }
        public DelegateCommand<string> RibbonTabChangedCommand { get; private set; }

        string _paneTitle = string.Empty;
        /// <summary>
        /// Null means the value has not been read from the data access service yet. The
        /// DaysToAccession getter fills it on first use.
        /// </summary>
        int? _daysToAccession = null;

        public SchedulePresentationModel(IScheduleView view, IRibbonService ribbonService, IDataAccessServiceCommon dataAccessServiceCommon, IEventAggregator eventAggregator)
        {
            View = view;
            View.Model = this;

            this.ribbonService = ribbonService;
            this.dataAccessServiceCommon = dataAccessServiceCommon;
            this.eventAggregator = eventAggregator;

            RequestCaseCommand = new DelegateCommand<string>(ExecuteRequestCaseCommand, CanExecuteRequestCaseCommand);
            RePrintManifestCommand = new DelegateCommand<string>(ExecuteRePrintManifestCommand, CanExecuteRePrintManifestCommand);
            RePrintLabelsCommand = new DelegateCommand<string>(ExecuteRePrintLabelsCommand, CanExecuteRePrintLabelsCommand);
            OrderTestStatusCommand = new DelegateCommand<string>(ExecuteOrderTestStatusCommand, CanExecuteOrderTestStatusCommand);          
            LabAccessionCommand = new DelegateCommand<string>(ExecuteLabAccessionCommand, CanExecuteLabAccessionCommand);
            DeleteAccessionCommand = new DelegateCommand<string>(ExecuteDeleteAccessionCommand, CanExecuteDeleteAccessionCommand);
            BuildManifestCommand = new DelegateCommand<string>(ExecuteBuildManifestCommand, CanExecuteBuildManifestCommand);
            StartManifestCommand = new DelegateCommand<string>(ExecuteStartManifestCommand, CanExecuteStartManifestCommand);
            AddRemoveManifestCommand = new DelegateCommand<string>(ExecuteAddRemoveManifestCommand, CanExecuteAddRemoveManifestCommand);
            CloseShipManifestCommand = new DelegateCommand<string>(ExecuteCloseShipManifestCommand, CanExecuteCloseShipManifestCommand);
            PrintManifestCommand = new DelegateCommand<string>(ExecutePrintManifestCommand, CanExecutePrintManifestCommand);

            TimerTickCommand = new DelegateCommand<string>(ExecuteTimerTickCommand, CanExecuteTimerTickCommand);
            RibbonTabChangedCommand = new DelegateCommand<string>(ExecuteRibbonTabChangedCommand, CanExecuteRibbonTabChangedCommand);

            // The final false asks the Composite event aggregator to hold a weak reference to the
            // handler, so these subscriptions do not keep the model alive. Dispatch on the UI
            // thread lets the handlers touch the view and command state directly.
            this.eventAggregator.GetEvent<PatientDataUpdatedEvent>().Subscribe(PatientUpdated, ThreadOption.UIThread, false);
            this.eventAggregator.GetEvent<WorkspacePatientSelectedEvent>().Subscribe(WorkspacePatientSelected, ThreadOption.UIThread, false);
            this.eventAggregator.GetEvent<WorkspaceManifestSelectedEvent>().Subscribe(WorkspaceManifestSelected, ThreadOption.UIThread, false);
        }

        /// <summary>
        /// Keeps the patient selected only while it still has orders that are not accessioned. A
        /// null patient or an empty NonAccessionOrders list clears the selection. For example,
        /// after the last order is accessioned, Count is 0 and LabAccession becomes disabled.
        /// </summary>
        public void PatientUpdated(Patient patient)
        {
            if (patient != null && patient.NonAccessionOrders.Count > 0)
            {
                SelectedPatient = patient;
            }
            else
            {
                SelectedPatient = null;
            }
            // The SelectedPatient setter does not raise PropertyChanged, so every caller must
            // raise it.
            OnPropertyChanged("SelectedPatient");
        }

        Patient _selectedPatient = null;
        /// <summary>
        /// Setting the patient re-queries the CanExecute of the seven patient and manifest
        /// commands. RequestCase, RePrint, OrderTestStatus, TimerTick and RibbonTabChanged are not
        /// re-queried here.
        /// </summary>
        public Patient SelectedPatient
        {
            get { return _selectedPatient; }
            set
            {
                _selectedPatient = value;
                LabAccessionCommand.RaiseCanExecuteChanged();
                DeleteAccessionCommand.RaiseCanExecuteChanged();
                BuildManifestCommand.RaiseCanExecuteChanged();
                StartManifestCommand.RaiseCanExecuteChanged();
                AddRemoveManifestCommand.RaiseCanExecuteChanged();
                CloseShipManifestCommand.RaiseCanExecuteChanged();
                PrintManifestCommand.RaiseCanExecuteChanged();
            }
        }

        ShipConfig _selectedManifest = null;
        /// <summary>
        /// Same pattern as SelectedPatient: the setter refreshes command enablement but raises no
        /// PropertyChanged of its own.
        /// </summary>
        public ShipConfig SelectedManifest
        {
            get { return _selectedManifest; }
            set
            {
                _selectedManifest = value;
                LabAccessionCommand.RaiseCanExecuteChanged();
                DeleteAccessionCommand.RaiseCanExecuteChanged();
                BuildManifestCommand.RaiseCanExecuteChanged();
                StartManifestCommand.RaiseCanExecuteChanged();
                AddRemoveManifestCommand.RaiseCanExecuteChanged();
                CloseShipManifestCommand.RaiseCanExecuteChanged();
                PrintManifestCommand.RaiseCanExecuteChanged();
            }
        }

        public int? DaysToAccession
        {
            get 
            {
                // Loads from the service only while the cached value is null. After the first
                // read, later changes made directly on the service are not seen until the setter
                // is used.
                if (!_daysToAccession.HasValue)
                {
                    _daysToAccession = dataAccessServiceCommon.DaysToAccession;
                }
                return _daysToAccession;
            }
            set 
            {
                _daysToAccession = value;
                // Writes through to the shared service. Value.Value throws
                // InvalidOperationException for a null assignment, so callers must pass a number.
                dataAccessServiceCommon.DaysToAccession = value.Value;
                OnPropertyChanged("DaysToAccession");
            }
        }

        public IScheduleView View { get; private set; }

        /// <summary>
        /// A patient chosen in the workspace replaces the selection without the NonAccessionOrders
        /// filter that PatientUpdated applies. It then brings the Tasks tab forward.
        /// </summary>
        public void WorkspacePatientSelected(Patient patient)
        {
            SelectedPatient = patient;
            OnPropertyChanged("SelectedPatient");

            View.SelectTasksTab();
        }

        public void WorkspaceManifestSelected(ShipConfig manifest)
        {
            // because the way lists and threading are, the manifests in the _dataAccessServiceCommon.PendingShipmentList
            // list may have been using their own configmgmt instance of the data model. We should select
            // the approriate manifest out of the _dataAccessServiceCommon.PendingShipmentList instead of just taking the one
            // that is passed in
            bool selected = false;
    
            // Looks up the instance with the same ConfigIEN among the model's history items. For
            // example, if a manifest with ConfigIEN 12 is passed in and the history list holds its
            // own ConfigIEN 12 object, that list object becomes SelectedManifest.
            if (manifest != null && manifest.Model != null)
            {
                IList<ShipConfig> manifests = manifest.Model.GetHistoryItems();
                foreach (ShipConfig mfest in manifests)
                {
                    if (mfest.ConfigIEN == manifest.ConfigIEN)
                    {
                        SelectedManifest = mfest;
                        selected = true;
                        break;
                    }
                }
            }

            // Falls back to the passed-in object when it is null, has no Model, or has no matching
            // ConfigIEN. A null argument therefore clears the selection.
            if(!selected)
            {
                SelectedManifest = manifest;
            }

            OnPropertyChanged("SelectedManifest");
            
            // The Manage tab is brought forward even when the selection was just cleared.
            View.SelectManageTab();
        }

        private void ExecuteRequestCaseCommand(string cmd)
        {
            // The payload is the TaskSelectReportPatientEvent instance itself, not patient data;
            // the patient selection dialog event is what gets raised.
            TaskSelectReportPatientEvent eventToPublish = eventAggregator.GetEvent<TaskSelectReportPatientEvent>();
            eventAggregator.GetEvent<LaunchPatientSelectionDialogEvent>().Publish(eventToPublish);
        }
        public bool CanExecuteRequestCaseCommand(string cmd)
        {
            return true;
        }

        void ExecuteLabAccessionCommand(string cmd)
        {
            // Publishes whatever patient is selected. CanExecuteLabAccessionCommand keeps this
            // from running with null.
            eventAggregator.GetEvent<DisplayLabAccessionEvent>().Publish(SelectedPatient);
        }

        void ExecuteDeleteAccessionCommand(string cmd)
        {
            // Can run with no patient selected, so subscribers may receive null.
            eventAggregator.GetEvent<DisplayDeleteAccessionEvent>().Publish(SelectedPatient);
        }

        void ExecuteBuildManifestCommand(string cmd)
        {
            eventAggregator.GetEvent<DisplayBuildManifestEvent>().Publish(SelectedManifest);
        }

        /// <summary>
        /// Answering No does nothing, and answering Yes with no selected manifest also does
        /// nothing.
        /// </summary>
        void ExecuteStartManifestCommand(string cmd)
        {
            // Display a dialog box here asking if the user wishes to create (Start) a new manifest
            bool createNewManifest = MessageBox.Show("Do you wish to start a new manifest", "Start New Manifest",
              System.Windows.MessageBoxButton.YesNo) == MessageBoxResult.Yes;

            if (createNewManifest)
            {
                // if the use chose left over patients we will have a manifest
                if (SelectedManifest != null)
                {
                    ShipConfigModel manifest = new ShipConfigModel(this.dataAccessServiceCommon.UnityContainer, false);
                    // The result is a string dictionary. An "Error" key carries the message, in
                    // which case the selection and patient data are left as they were.
                    var ret = manifest.DataAccessServiceManifest.StartManifest(SelectedManifest);
                    if (ret.ContainsKey("Error"))
                    {
                        MessageBox.Show(ret["Error"], "Could Not Start A Manifest", MessageBoxButton.OK);
                        return;
                    }
                    // the SelectedManifest was deleted when the creation took place and we lost the link to it
                    // publish a null event so that any sections that are interested can update their displays etc
                    WorkspaceManifestSelected(null);
                    // This model is itself subscribed to PatientDataUpdatedEvent, so the null
                    // payload also reaches PatientUpdated and clears SelectedPatient.
                    eventAggregator.GetEvent<PatientDataUpdatedEvent>().Publish(null);

                }
            }
        }

        void ExecuteAddRemoveManifestCommand(string cmd)
        {
            eventAggregator.GetEvent<DisplayAddRemoveManifestEvent>().Publish(SelectedManifest);
        }

        void ExecuteCloseShipManifestCommand(string cmd)
        {
            eventAggregator.GetEvent<DisplayCloseShipManifestEvent>().Publish(SelectedManifest);
        }

        void ExecutePrintManifestCommand(string cmd)
        {
            eventAggregator.GetEvent<DisplayPrintManifestEvent>().Publish(SelectedManifest);
        }

        void ExecuteRePrintManifestCommand(string cmd)
        {
            // The payload is null; no selection is passed for reprinting manifests or labels.
            eventAggregator.GetEvent<DisplayRePrintManifestEvent>().Publish(null);
        }

        void ExecuteRePrintLabelsCommand(string cmd)
        {
            eventAggregator.GetEvent<DisplayRePrintLabelsEvent>().Publish(null);
        }


        void ExecuteOrderTestStatusCommand(string cmd)
        {
            // Same pattern as RequestCase, with DisplayOrderTestStatusEvent as the event handed to
            // the patient selection dialog.
            DisplayOrderTestStatusEvent eventToPublish = eventAggregator.GetEvent<DisplayOrderTestStatusEvent>();
            eventAggregator.GetEvent<LaunchPatientSelectionDialogEvent>().Publish(eventToPublish);
        }

        public bool CanExecuteLabAccessionCommand(string cmd)
        {
            return (SelectedPatient != null);
        }

        public bool CanExecuteDeleteAccessionCommand(string cmd)
        {
            return (true);
        }

        /// <summary>
        /// Build and Start share this condition: a selected manifest that is not yet active.
        /// Add/Remove and Close require an active one, so with LEDI on, a manifest enables one
        /// group or the other.
        /// </summary>
        public bool CanExecuteBuildManifestCommand(string cmd)
        {
            // must be using Ledi and having a manifest
            return (dataAccessServiceCommon.IsUsingLEDI && SelectedManifest != null && SelectedManifest.ActiveManifest == null);
        }

        public bool CanExecuteStartManifestCommand(string cmd)
        {
            // must be using Ledi and having a selected manifest that is not yet active
            return (dataAccessServiceCommon.IsUsingLEDI && SelectedManifest != null && SelectedManifest.ActiveManifest == null);
        }
               
        public bool CanExecuteAddRemoveManifestCommand(string cmd)
        {
            // must be using Ledi and the selected manifest must be active
            return (dataAccessServiceCommon.IsUsingLEDI && SelectedManifest != null && SelectedManifest.ActiveManifest != null);
        }

        public bool CanExecuteCloseShipManifestCommand(string cmd)
        {
            // must be using Ledi and the selected manifest must be active
            return (dataAccessServiceCommon.IsUsingLEDI && SelectedManifest != null && SelectedManifest.ActiveManifest != null);
        }

        /// <summary>
        /// With LEDI off, every manifest command except RePrintManifest is disabled whatever is
        /// selected.
        /// </summary>
        public bool CanExecutePrintManifestCommand(string cmd)
        {
            // can print all manifests, active or inactive
            return (dataAccessServiceCommon.IsUsingLEDI && SelectedManifest != null);
        }

        public bool CanExecuteRePrintManifestCommand(string cmd)
        {
            // can only reprint a manifest if not using LEDI
            return IsNotUsingLEDI;
        }

        public bool CanExecuteRePrintLabelsCommand(string cmd)
        {
            return true;
        }

        public bool CanExecuteOrderTestStatusCommand(string cmd)
        {
            return true;
        }

        /// <summary>
        /// Passes the string parameter through unchanged as the TaskTimerTickEvent payload.
        /// </summary>
        public void ExecuteTimerTickCommand(string dummy)
        {
            eventAggregator.GetEvent<TaskTimerTickEvent>().Publish(dummy);
        }

        public bool CanExecuteTimerTickCommand(string dummy)
        {
            return true;
        }

        public void ExecuteRibbonTabChangedCommand(string tab)
        {
            // The tab identifier from the ribbon is republished as RibbonTabSelectEvent for other
            // modules.
            eventAggregator.GetEvent<RibbonTabSelectEvent>().Publish(tab);
        }

        public bool CanExecuteRibbonTabChangedCommand(string dummy)
        {
            return true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber that detaches between the
            // null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler propChanged = PropertyChanged;
            if (propChanged != null)
            {
                propChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region ISchedulePresentationModel Members

        public string PaneTitle
        {
            get { return _paneTitle; }
            // The setter does not raise PropertyChanged, so bindings see a new title only if they
            // read it again.
            set { _paneTitle = value; }
        }

        public bool IsUsingLEDI
        {
            // Read from the service on every access rather than cached, so the command checks
            // always see the current flag.
            get { return dataAccessServiceCommon.IsUsingLEDI; }
        }

        public bool IsNotUsingLEDI
        {
            get { return !IsUsingLEDI; }
        }
               
        IList<Patient> patientList;
        public IList<Patient> PatientList
        {
            get { return patientList; }
            // Raises PropertyChanged only when the reference actually changes.
            private set { if (patientList == value) return; patientList = value; OnPropertyChanged("PatientList"); }
        }

        #endregion
    }
}
