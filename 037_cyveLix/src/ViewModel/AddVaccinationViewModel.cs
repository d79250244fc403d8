/*
 * Supports a dialog that adds an immunization for the current patient, starting from a single
 * association record. The constructor builds a fresh ImmRecord from the association's value and
 * description, with VImmIEN zero, loads refusal reasons, turns on CurrentOnly and then runs
 * Executed. Executed fills the reaction, dose-override and eligibility lists, switches the view
 * into the current-event layout, preselects a VFC eligibility, and for a nonzero IEN loads
 * patient-specific defaults through LoadVaccination before choosing current or historical mode
 * from the active encounter. Three event commands toggle the same set of section-visibility flags
 * and the title, and two lookup commands fill Location and AdministeredBy. Save hands the Vaccine
 * record to CloseCallback, while Close hands it null.
 */
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Repository;
using FENLEVEL.VC.Common;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel
{
    public class AddVaccinationViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        private StringId _administeredBy;
        private string _administeredByText;
        private string _adminNotes;
        private bool _adminNotesSection;
        private bool _counselled;
        private bool _currentOnly;
        private bool _currentSection;
        /// <summary>
        /// Field initializers run when the object is created, before the constructor body, so these
        /// dates capture the encounter and session times at that moment; LoadVaccination may later
        /// replace the VIS date.
        /// </summary>
        private DateTime? _dateEvent = VCInit.VCEncounter().DateTime;
        private DateTime? _dateGiven = VCInit.VCSession().HostDateTime;
        private IENTextRecord _doseOverride;
        private ObservableCollection<IENTextRecord> _doseOverrides;
        private bool _editSection;
        private bool _eligibilitySection;
        private string _facility;
        private bool _historicalSection;
        private bool _historicalSectionEnabled;
        private bool _isCurrentEnabled;
        /// <summary>
        /// The Is...Event flags record which kind of event is selected, and the Is...Enabled flags
        /// say which kinds may still be chosen; Executed sets both from the encounter state.
        /// </summary>
        private bool _isCurrentEvent;
        private bool _isHistoricalEnabled;
        private bool _isHistoricalEvent;
        private bool _isNotDoneEnabled;
        private bool _isNotDoneEvent;
        private bool _locationSection;
        /// <summary>
        /// An empty string means no visit is attached; Executed sets this to the encounter handle
        /// when an active encounter is available.
        /// </summary>
        private string _visitIEN = "";
        private ObservableCollection<LotRecord> _lots;
        /// <summary>
        /// Starts as a real object so Executed can assign Str and SIEN on it directly without
        /// creating one first.
        /// </summary>
        private StringId _location = new StringId();
        private ReactionRecord _reaction;
        private ObservableCollection<ReactionRecord> _reactions;
        private ObservableCollection<StringId> _reasons;
        private bool _reasonSection;
        private EligibilityRecord _selectedEligibility;
        private string _selectedInjectionSite;
        private LotRecord _selectedLot;
        private StringId _selectedReason;
        private SuperBillRecord _selectedSuperBill;
        /// <summary>
        /// Never null at start, so SaveCommand's can-execute check can read Name and IEN straight
        /// away.
        /// </summary>
        private VaccineRecord _vaccine = new VaccineRecord();
        private bool _vaccineEnabled;
        private DateTime? _vacDateVis = VCInit.VCEncounter().DateTime;
        private ObservableCollection<EligibilityRecord> _vacEligibilitys;
        private double _volume;
        public AddVaccinationViewModel(AssociationRecord assoc)
        {
            // Imm must exist before Executed runs, because Executed and LoadVaccination read its
            // IEN, VImmIEN, Name and Inactive values.
            Imm = new ImmRecord();
            Reasons = SuperBillRepository.GetImmRefusalReasons();

            // Set minimum vaccination properties
            Imm.IEN = assoc.ValueID;
            Imm.Name = assoc.Description;
            Imm.VImmIEN = 0;
            // With CurrentOnly set, Executed forces the current-event layout and disables changing
            // the vaccine.
            CurrentOnly = true;

            // Implement initial view behavior
            Executed();
        }
        public Action<VaccineRecord> CloseCallback { get; set; }
        public string AdminNotes
        {
            get { return _adminNotes; }
            set
            {
                _adminNotes = value;
                NotifyPropertyChanged("AdminNotes");
            }
        }
        public bool AdminNotesSection
        {
            get { return _adminNotesSection; }
            set
            {
                _adminNotesSection = value;
                NotifyPropertyChanged("AdminNotesSection");
            }
        }
        public string Comment { get; set; }
        public bool Counselled
        {
            get { return _counselled; }
            set
            {
                _counselled = value;
                NotifyPropertyChanged("Counselled");
            }
        }
        public bool CurrentOnly
        {
            get { return _currentOnly; }
            set
            {
                _currentOnly = value;
                NotifyPropertyChanged("CurrentOnly");
            }
        }
        public bool CurrentSection
        {
            get { return _currentSection; }
            set
            {
                _currentSection = value;
                NotifyPropertyChanged("CurrentSection");
            }
        }
        public DateTime? DateEvent
        {
            get { return _dateEvent; }
            set
            {
                _dateEvent = value;
                NotifyPropertyChanged("DateEvent");
            }
        }
        public DateTime? DateGiven
        {
            get { return _dateGiven; }
            set
            {
                _dateGiven = value;
                NotifyPropertyChanged("DateGiven");
            }
        }
        public IENTextRecord DoseOverride
        {
            get { return _doseOverride; }
            set
            {
                _doseOverride = value;
                NotifyPropertyChanged("DoseOverride");
            }
        }
        public ObservableCollection<IENTextRecord> DoseOverrides
        {
            get { return _doseOverrides; }
            set
            {
                _doseOverrides = value;
                NotifyPropertyChanged("DoseOverrides");
            }
        }
        public bool EditSection
        {
            get { return _editSection; }
            set
            {
                _editSection = value;
                NotifyPropertyChanged("EditSection");
            }
        }
        public bool EligibilitySection
        {
            get { return _eligibilitySection; }
            set
            {
                _eligibilitySection = value;
                NotifyPropertyChanged("EligibilitySection");
            }
        }
        public string Facility
        {
            get { return _facility; }
            set
            {
                _facility = value;
                NotifyPropertyChanged("Facility");
            }
        }
        public bool HistoricalSection
        {
            get { return _historicalSection; }
            set
            {
                _historicalSection = value;
                NotifyPropertyChanged("HistoricalSection");
            }
        }
        // Value Passed in on attempt to load view
        public ImmRecord Imm { get; private set; }
        /// <summary>
        /// Read by Executed when the immunization IEN is zero; during construction it still has its
        /// default false, because Executed runs before any caller can set it.
        /// </summary>
        public bool ImmLookup { get; set; }
        public bool IsCurrentEnabled
        {
            get { return _isCurrentEnabled; }
            set
            {
                _isCurrentEnabled = value;
                NotifyPropertyChanged("IsCurrentEnabled");
            }
        }
        public bool IsCurrentEvent
        {
            get { return _isCurrentEvent; }
            set
            {
                _isCurrentEvent = value;
                NotifyPropertyChanged("IsCurrentEvent");
            }
        }
        public bool IsHistoricalEnabled
        {
            get { return _isHistoricalEnabled; }
            set
            {
                _isHistoricalEnabled = value;
                NotifyPropertyChanged("IsHistoricalEnabled");
            }
        }
        public bool IsHistoricalEvent
        {
            get { return _isHistoricalEvent; }
            set
            {
                _isHistoricalEvent = value;
                NotifyPropertyChanged("IsHistoricalEvent");
            }
        }
        public bool IsNotDoneEnabled
        {
            get { return _isNotDoneEnabled; }
            set
            {
                _isNotDoneEnabled = value;
                NotifyPropertyChanged("IsNotDoneEnabled");
            }
        }
        public bool IsNotDoneEvent
        {
            get { return _isNotDoneEvent; }
            set
            {
                _isNotDoneEvent = value;
                NotifyPropertyChanged("IsNotDoneEvent");
            }
        }
        public string Loc { get; set; }
        public StringId Location
        {
            get { return _location; }
            set
            {
                _location = value;
                NotifyPropertyChanged("Location");
            }
        }
        public bool LocationSection
        {
            get { return _locationSection; }
            set
            {
                _locationSection = value;
                NotifyPropertyChanged("LocationSection");
            }
        }
        public string LocIEN { get; set; }
        public string LocName { get; set; }
        /// <summary>
        /// Computed on read, true only when Lots is non-null and has at least one entry, for
        /// example false while Lots is still unset or after LoadVaccination runs with an IEN of
        /// zero.
        /// </summary>
        public bool LotsEnabled { get { return Lots != null && Lots.Count > 0; } }
        public ObservableCollection<LotRecord> Lots
        {
            get { return _lots; }
            set
            {
                _lots = value;
                NotifyPropertyChanged("Lots");
            }
        }
        public ReactionRecord Reaction
        {
            get { return _reaction; }
            set
            {
                _reaction = value;
                NotifyPropertyChanged("Reaction");
            }
        }
        public ObservableCollection<ReactionRecord> Reactions
        {
            get { return _reactions; }
            set
            {
                _reactions = value;
                NotifyPropertyChanged("Reactions");
            }
        }
        public ObservableCollection<StringId> Reasons
        {
            get { return _reasons; }
            set
            {
                _reasons = value;
                NotifyPropertyChanged("Reasons");
            }
        }
        public bool ReasonSection
        {
            get { return _reasonSection; }
            set
            {
                _reasonSection = value;
                NotifyPropertyChanged("ReasonSection");
            }
        }
        public EligibilityRecord SelectedEligibility
        {
            get { return _selectedEligibility; }
            set
            {
                _selectedEligibility = value;
                NotifyPropertyChanged("SelectedEligibility");
            }
        }
        public string SelectedInjectionSite
        {
            get { return _selectedInjectionSite; }
            set
            {
                _selectedInjectionSite = value;
                NotifyPropertyChanged("SelectedInjectionSite");
            }
        }
        public LotRecord SelectedLot
        {
            get { return _selectedLot; }
            set
            {
                _selectedLot = value;
                NotifyPropertyChanged("SelectedLot");
            }
        }
        public StringId SelectedReason
        {
            get { return _selectedReason; }
            set
            {
                _selectedReason = value;
                NotifyPropertyChanged("SelectedReason");
            }
        }
        public VaccineRecord Vaccine
        {
            get { return _vaccine; }
            set
            {
                _vaccine = value;
                NotifyPropertyChanged("Vaccine");
            }
        }
        public bool VaccineEnabled
        {
            get { return _vaccineEnabled; }
            set
            {
                _vaccineEnabled = value;
                NotifyPropertyChanged("VaccineEnabled");
            }
        }
        public DateTime? VacDateVis
        {
            get { return _vacDateVis; }
            set
            {
                _vacDateVis = value;
                NotifyPropertyChanged("VacDateVis");
            }
        }
        public ObservableCollection<EligibilityRecord> VacEligibilitys
        {
            get { return _vacEligibilitys; }
            set
            {
                _vacEligibilitys = value;
                NotifyPropertyChanged("VacEligibilitys");
            }
        }
        public double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                NotifyPropertyChanged("Volume");
            }
        }
        // Window events to toggle appropriate view and load related view data
        public ICommand CurrentEventCommand
        {
            get
            {
                // Current-event layout, in which EditSection is shown only for an existing
                // immunization (nonzero VImmIEN); LocationSection is left as it was. Example:
                // VImmIEN 0 gives the title "Add Immunization".
                return GetCommand(nameof(CurrentEventCommand), param =>
                {
                    // Set section visibility
                    CurrentSection = true;
                    HistoricalSection = false;
                    EditSection = (Imm.VImmIEN != 0);
                    ReasonSection = false;
                    AdminNotesSection = true;

                    // Set other common Current Event properties
                    Title = (Imm.VImmIEN == 0 ? "Add " : "Edit ") + "Immunization";
                    AdministeredByText = "Administered By";
                }, param => true);
            }
        }
        public ICommand HistoricalEventCommand
        {
            get
            {
                // Historical layout, which shows the location section and relabels the provider
                // field as "Documented By"; the title reads "Add Historical Immunization" while
                // VImmIEN is zero.
                return GetCommand(nameof(HistoricalEventCommand), param =>
                {
                    // Set section visibility
                    CurrentSection = false;
                    HistoricalSection = true;
                    LocationSection = true;
                    EditSection = false;
                    ReasonSection = false;
                    AdminNotesSection = true;

                    // Set other common Current Event properties
                    Title = (Imm.VImmIEN == 0 ? "Add " : "Edit ") + "Historical Immunization";
                    AdministeredByText = "Documented By";
                }, param => true);
            }
        }
        public ICommand NotDoneEventCommand
        {
            get
            {
                // Not-done layout, which reuses the historical section but hides location and
                // admin notes and shows the refusal reason section, whose list the constructor
                // loaded.
                return GetCommand(nameof(NotDoneEventCommand), param =>
                {
                    // Set section visibility
                    CurrentSection = false;
                    HistoricalSection = true;
                    LocationSection = false;
                    EditSection = false;
                    ReasonSection = true;
                    AdminNotesSection = false;

                    // Set other common Current Event properties
                    Title = (Imm.VImmIEN == 0 ? "Add " : "Edit ") + "Immunization Not Provided / Refused";
                    AdministeredByText = "Documented By";
                }, param => true);
            }
        }
        public string AdministeredByText
        {
            get { return _administeredByText; }
            set
            {
                _administeredByText = value;
                NotifyPropertyChanged("AdministeredByText");
            }
        }
        public StringId AdministeredBy
        {
            get { return _administeredBy; }
            set
            {
                _administeredBy = value;
                NotifyPropertyChanged("AdministeredBy");
            }
        }

        public ICommand GetLocationCommand
        {
            get
            {
                return GetCommand(nameof(GetLocationCommand), param =>
               {
                   StringId result;
                   // The command parameter is cast to string, so it must be a string or null;
                   // Location is replaced only when ExecuteCommand reports success, and otherwise
                   // the previous value is kept.
                   if (GetInputViewEventHandlers.ExecuteCommand(null, "Location",
                       GetInputViewEventHandlers.HospitalLocationsDataHandler, 44, (string)param, out result))
                   {
                       Location = result;
                   }
               }, param => true);
            }
        }
        public ICommand GetClinicStopCommand
        {
            get
            {
                return GetCommand(nameof(GetClinicStopCommand), param =>
                {
                    throw new NotImplementedException("Clinic Lookup is not implemented for adding a vaccination");
                }, param => true);
            }
        }
        // Get Provider for "Administered By" and "Documented By"
        public ICommand GetProviderCommand
        {
            get
            {
                return GetCommand(nameof(GetProviderCommand), param =>
               {
                   StringId result;
                   // The same provider lookup serves both the "Administered By" and the
                   // "Documented By" labels, since both write to AdministeredBy; a failed lookup
                   // leaves the previous provider in place.
                   if (GetInputViewEventHandlers.ExecuteCommand(null, "Provider",
                       GetInputViewEventHandlers.ProvidersDataHandler, 44, (string)param, out result))
                   {
                       AdministeredBy = result;
                   }
               }, param => true);
            }
        }
        public ICommand GetProviderClassCommand
        {
            get
            {
                return GetCommand(nameof(GetProviderClassCommand), param =>
                {
                    throw new NotImplementedException("Provider Class lookup is no implemented for adding a Vaccination");
                }, param => true);
            }
        }

        // Defined on ICloseCommandProvider
        public bool IsClosing { get; private set; }
        public ICommand CloseCommand
        {
            get
            {
                return GetCommand(nameof(CloseCommand),
                    _ =>
                    {
                        // IsClosing is set before the callback, and passing null tells the owner
                        // that no vaccine was produced.
                        IsClosing = true;
                        if (CloseCallback != null) CloseCallback(null);
                    },
                    _ => true);
            }
        }

        // Defined on ISaveCommandProvider
        public ICommand SaveCommand
        {
            get
            {
                // Save passes the Vaccine object itself, not a copy; it is enabled unless Name is
                // empty and IEN is zero at the same time, for example Name "" with IEN 0 disables
                // it.
                return GetCommand(nameof(SaveCommand),
                    _ => { if (CloseCallback != null) CloseCallback(Vaccine); },
                    _ => Vaccine.Name != "" || Vaccine.IEN != 0);
            }
        }

        private void Executed()
        {
            // The facility caption is read through GetParam with a parameter name and a second
            // text argument.
            Facility = SuperBillRepository.GetParam("Caption-Facility", "Facility");

            // Reset values for immunization
            ResetImm();
            // Always true when coming from the constructor, so the current-event layout is applied
            // first and may be adjusted later from the encounter state.
            if (CurrentOnly)
            {
                // If only CCOW Context Immunizations are to be shown, force Current Event Command to Execute
                CurrentEventCommand.Execute("");
                IsCurrentEvent = true;
                VaccineEnabled = false;
            }

            // Load data elements available for a new vaccination
            VFCRecord vfc = SuperBillRepository.GetVacInfo(VCInit.VCPatient().Handle);
            // The eligibility section is visible only when the patient's VFC info has IsGARRALIN
            // set.
            EligibilitySection = vfc.IsGARRALIN;

            // If new Vaccination and Default for VFC exists, select this value if Eligibility section is visible
            if (vfc.IsGARRALIN)
            {
                // Cleared first so that an older or ineligible patient ends with no selection.
                // Example: Age 18 selects the first eligibility whose name equals DefaultVFC
                // ignoring letter case, or null if none matches, while Age 19 leaves it null.
                SelectedEligibility = null;
                if (vfc.Age < 19)
                    SelectedEligibility = VacEligibilitys.FirstOrDefault(e => e.Eligibility.ToUpper() == vfc.DefaultVFC.ToUpper());
            }

            // Load data elements related to selection of an Immunization
            if (Imm.VImmIEN == 0)
            {
                // New Immunization
                SelectedLot = null;
                // New immunization: the lot, site and counselling choices start empty before
                // defaults are loaded.
                SelectedInjectionSite = "";
                Counselled = false;
                // A nonzero IEN means the association named a specific vaccine, so its name and
                // IEN are copied into Vaccine, which also enables Save.
                if (Imm.IEN != 0)
                {
                    // IEN has a value - a set of vaccinations was passed in
                    Vaccine.Name = Imm.Name;
                    Vaccine.IEN = Imm.IEN;
                    // LoadVaccination returns false when the user declines the contraindication
                    // prompt, and returning here skips encounter selection, leaving the event
                    // flags as the current-event layout set them.
                    if (!LoadVaccination(VCInit.VCPatient().Handle, Imm.IEN))
                        return;
                }
                else
                {
                    // Forcing a vaccination lookup has been set or a single vac was passed in without an IEN - nothing else to do in this method
                    if (!ImmLookup)
                        return;
                }
                // Load in encounter data
                if (!VCInit.VCEncounter().Prepare(CSS_Encounter.TxOptionFlags.SelCreate | CSS_Encounter.TxOptionFlags.SelMRU)) //if we didn't get an active enc selected
                {
                    // No active encounter could be prepared, so there is no visit to attach to and
                    // only a historical entry is allowed.
                    _visitIEN = "";
                    IsHistoricalEvent = true;
                    IsCurrentEnabled = false;
                }
                else //we have an active encounter to continue with
                {
                    // Visit category "E" is treated as historical, so current entry is disabled
                    // and the location defaults to the site.
                    if (VCInit.VCEncounter().VisitCategory == "E") //it's historical
                    {
                        _visitIEN = VCInit.VCEncounter().Handle.ToString();
                        IsCurrentEvent = false;
                        IsCurrentEnabled = false;
                        IsHistoricalEvent = true;

                        // Str and SIEN are written onto the existing Location object, and Loc
                        // keeps a plain copy of the site name.
                        Location.Str = VCInit.VCSite().LongName;
                        Loc = Location.Str;
                        Location.SIEN = VCInit.VCSite().Handle.ToString();
                    }
                    else
                    {
                        _visitIEN = VCInit.VCEncounter().Handle.ToString(); //get ien of current enc
                        IsCurrentEvent = true;
                        // An inactive immunization on a current encounter is also marked
                        // historical, and current entry is turned off.
                        if (Imm.Inactive)
                        {
                            IsHistoricalEvent = true;
                            IsCurrentEnabled = false;
                        }
                    }
                }
            }
            else
            {
                // Load data for an existing vaccination and set read-only values appropriately
                if (_visitIEN == "")
                {
                    IsNotDoneEvent = true;
                }
                else if (VCInit.VCEncounter().VisitCategory == "E")
                {
                    IsHistoricalEvent = true;
                    HistoricalSection = false;
                }
                else
                {
                    IsCurrentEvent = true;
                }
                IsCurrentEnabled = IsCurrentEvent;
                IsHistoricalEnabled = IsHistoricalEvent;
                IsNotDoneEnabled = IsNotDoneEvent;

                // Location properties
                Location.Str = LocName;
                Location.SIEN = LocIEN;

                // Vaccine properties
                Vaccine.Name = Imm.Name;
                Vaccine.IEN = Imm.IEN;

                if (!LoadVaccination(VCInit.VCPatient().Handle, Imm.IEN))
                    return;

                // Comment property
                Comment = LocName;
            }
        }
        // Loads information for a patient-specific immunization or a new immunization value into view
        private bool LoadVaccination(int patientIEN, long immIEN)
        {
            // Fetches the patient-specific data for this immunization, which supplies
            // contraindications, default volume, default VIS date and nothing else used here.
            PatientImmRecord pImm = SuperBillRepository.GetPatientImm(patientIEN, immIEN);
            string msg;
            // Only a new immunization prompts about contraindications; an empty contraindication
            // string skips the prompt, and a refusal returns false so Executed stops.
            if (Imm.VImmIEN == 0)
            {
                // New Immunization for Patient
                if (pImm.Contraindications != "" && !ConfirmMessage("ALERT: Contraindications Exist",
                        "The patient has the following contraindications for " + Vaccine.Name + " of: " + "\r\n\r\n" + pImm.Contraindications,
                        "Do you wish to continue?", out msg, false))
                    return false;  // Prompt user if contraindications are present on this new vaccination for the patient
            }

            // Default Volume
            double dVol;
            // Volume is reset to 0 before parsing, so "0.5" gives 0.5 and unparseable text gives
            // 0; an empty default leaves Volume unchanged.
            if (pImm.DefaultVolume != "")
            {
                Volume = 0;
                if (Double.TryParse(pImm.DefaultVolume, out dVol))
                    Volume = dVol;
            }

            // VIS Date
            DateTime dateVis;
            // The VIS date is replaced only when the default parses, and otherwise keeps the
            // encounter date set by the field initializer.
            if (DateTime.TryParse(pImm.DefaultVISDate, out dateVis))
                VacDateVis = dateVis;

            // List of Lots
            if (Imm.IEN != 0)
            {
                // Lots are loaded only for a nonzero IEN; otherwise Lots keeps its previous value,
                // which leaves LotsEnabled false when nothing was loaded.
                Lots = SuperBillRepository.GetLots(Imm.IEN);
            }

            // Selected Injection site
            if (Imm.Name.Contains(" ORAL") || Imm.Name.StartsWith("OPV"))
                SelectedInjectionSite = "ORAL";
            else if (Imm.Name.Contains(" INTRANASAL"))
                SelectedInjectionSite = "INTRANASAL";

            // Reaching here means the user either had no contraindication prompt or chose to
            // continue.
            return true;
        }
        // Loads default action values for grids present on view (Reactions, Dose Overrides, VacEligibilitys)
        private void ResetImm()
        {
            // Get Reaction types
            Reactions = SuperBillRepository.GetReactions();

            // Get Dose Overrides
            DoseOverrides = SuperBillRepository.GetDoseOverrides();

            // Get VFC eligibilities
            VacEligibilitys = SuperBillRepository.GetVacEligibilitys(VCInit.VCPatient().Handle);
        }
    }
}
