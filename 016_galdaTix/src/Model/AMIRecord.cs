/*
 * Holds one patient's AMI record (arrival and symptom-onset times, EKG status and findings,
 * fibrinolytic therapy status, protocol standing orders and symptoms) as a change-notifying model,
 * and converts it to and from caret-separated record rows. FromRecords builds an instance by
 * dispatching each row on its first field, so some rows depend on the rows before them. ToRecords
 * writes the rows back in a fixed order. Clone gives an editable copy whose collections are new
 * but hold the same items, and it remembers the source collections so that ToRecords can append
 * items removed from the copy, with an '@' suffix on their IEN. The setters keep the three
 * fibrinolytic flags in step, and clearing IsEKGDone clears the EKG data.
 */
namespace galdaTix.Model
{
    using Repository;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Util;
    using VueCentric.Logging;

    using TorneRex.Interface.Util;
    using Symptom = TorneRex.Model.Symptom;
    using WordProcessingField = TorneRex.Model.WordProcessingField;

    ///<summary>
    /// Model class for AMI Records.
    ///</summary>
    public class AMIRecord: BaseModel
    {
        /// <summary>
        /// Shared by every instance and set once in the static constructor. FromRecords and
        /// ToRecords use it to turn stored codes into providers, EKG findings, symptoms and reason
        /// terms, and back again.
        /// </summary>
        private static readonly PickListItemRepository PLRepo;
        private static readonly ILogger Logger;

        /// <summary>
        /// Null unless this record came from Clone, where it holds the source record's Symptoms
        /// collection. ToRecords compares it with the current list to find symptoms removed since
        /// cloning. The two fields below work the same way for EKG findings and protocol standing
        /// orders.
        /// </summary>
        private ObservableCollection<AMISymptom> _originalSymptoms;
        private ObservableCollection<EKGFindingRecord> _originalEKGFingings;
        private ObservableCollection<ProtocolRecord> _originalProtocolStandingOrders;

        /// <summary>
        /// Runs once before the type is first used, so the logger and repository are ready before
        /// the static FromRecords and ToRecords need them.
        /// </summary>
        static AMIRecord()
        {
            Logger = VueCentric.Logging.Logger.Get();
            PLRepo = PickListItemRepository.Get();
        }

        public bool IsLocked { get; set; }

        /// <summary>
        /// Ien
        /// </summary>
        public string IEN { get; set; }

        /// <summary>
        /// Patient SId of this Order.
        /// </summary>
        public StringId Patient { get; set; }

        /// <summary>
        /// Visit of this Order.
        /// </summary>
        public Visit Visit { get; set; }

        /// <summary>
        /// ArrivalDateTime
        /// </summary>
        private DateTime? _onsetArrivalDate;
        public DateTime? ArrivalDateTime
        {
            get
            {
                return _onsetArrivalDate;
            }
            set
            {
                _onsetArrivalDate = value;
                NotifyPropertyChanged("ArrivalDateTime");
            }
        }

        /// <summary>
        /// Clone this instance
        /// </summary>
        /// <returns></returns>
        public AMIRecord Clone()
        {
            // Object initializer assignments run in the listed order, and that order matters here.
            // Visit is set before ClinicSid and EncounterProvider, which write through to it.
            // IsEKGDone runs before EKGDoneDateTime and the EKGComments initializer, so its
            // clearing of those when false does not wipe the copied values. The fibrinolytic flags
            // are copied into their fields directly, bypassing setters that would overwrite each
            // other. The clone holds the same Visit object as this record.
            AMIRecord model = new AMIRecord
            {
                IEN = this.IEN,
                ArrivalDateTime = this.ArrivalDateTime,
                Patient = this.Patient,
                Visit = this.Visit,
                OnsetSymptomsDate = this.OnsetSymptomsDate,
                IsEKGDone = this.IsEKGDone,
                EKGDoneDateTime = this.EKGDoneDateTime,
                EKGEnteredDateTime = this.EKGEnteredDateTime,
                FibrinolyticTherapyStatusDateTime = this.FibrinolyticTherapyStatusDateTime,
                DidNotInitFibrinolyticTherapyReason = this.DidNotInitFibrinolyticTherapyReason,
                EventDateTime = this.EventDateTime,
                OrderingProvider = this.OrderingProvider,
                ClinicSid = this.ClinicSid,
                EncounterProvider = this.EncounterProvider,
                OutsideProviderName = this.OutsideProviderName,
                OrderingLocation = this.OrderingLocation,
                _isFibrinolyticTherapyInitiated = this.IsFibrinolyticTherapyInitiated,
                _isFibrinolyticTherapyDeclined = this.IsFibrinolyticTherapyDeclined,
                _none = this.None,
                FibrinolyticTherapyComments =
                {
                    Value = this.FibrinolyticTherapyComments.Value,
                    Ien = this.FibrinolyticTherapyComments.Ien
                },
                CommentsDateTimeArrival =
                {
                    Value = this.CommentsDateTimeArrival.Value,
                    Ien = this.CommentsDateTimeArrival.Ien
                },
                SymptomsComments =
                {
                    Value = this.SymptomsComments.Value,
                    Ien = this.SymptomsComments.Ien
                },
                EKGComments =
                {
                    Value = this.EKGComments.Value,
                    Ien = this.EKGComments.Ien
                }
            };

            // The copy's collections are new, but each holds the same item objects as this record.
            // Editing an item therefore changes both records, while adding or removing an item
            // changes only the copy.
            foreach (EKGFindingRecord finding in this.EKGFindingsList)
                model.EKGFindingsList.Add(finding);

            foreach (AMISymptom symptom in this.Symptoms)
            {
                model.Symptoms.Add(symptom);
                // Sets IsChecked on the shared Symptom object, so the flag also shows on this
                // record's symptoms.
                symptom.Symptom.IsChecked = true;
            }

            foreach (ProtocolRecord standing in this.ProtocolStandingOrders)
                model.ProtocolStandingOrders.Add(standing);

            // Keeping the source collections lets ToRecords find items removed from the copy. For
            // example, if this record has symptoms with IEN 3 and 4 and the copy drops 4,
            // ToRecords finds 4 missing from the copy's list and writes it with IEN 4@.
            model._originalSymptoms = this.Symptoms;
            model._originalEKGFingings = this.EKGFindingsList;
            model._originalProtocolStandingOrders = this.ProtocolStandingOrders;

            return model;
        }

        /// <summary>
        /// OnsetSymptomsDate
        /// </summary>
        private DateTime? _onsetSymptomsDate;
        public DateTime? OnsetSymptomsDate
        {
            get
            {
                return _onsetSymptomsDate;
            }
            set 
            {
                _onsetSymptomsDate = value;
                NotifyPropertyChanged("OnsetSymptomsDate"); 
            }
        }

        /// <summary>
        /// IsEKGDone
        /// </summary>
        private bool _isEKGDone;
        public bool IsEKGDone
        {
            get { return _isEKGDone; }
            set 
            { 
                _isEKGDone = value;
                // Turning the EKG off drops its findings, done time and comment text, and raises
                // change events for them. Turning it on keeps whatever is already there.
                if (!value)
                {
                    EKGFindingsList.Clear();
                    EKGDoneDateTime = null;
                    NotifyPropertyChanged("EKGDoneDateTime");
                    EKGComments.Value = string.Empty;
                    NotifyPropertyChanged("EKGComments"); 
                }
                NotifyPropertyChanged("IsEKGDone"); 
            }
        }

        /// <summary>
        /// EKGDoneDateTime
        /// </summary>
        public DateTime? EKGDoneDateTime { get; set; }

        /// <summary>
        /// EKGEnteredDateTime
        /// </summary>
        private DateTime? EKGEnteredDateTime { get; set; }

        /// <summary>
        /// IsFibrinolyticTherapyInitiated
        /// </summary>
        private bool _isFibrinolyticTherapyInitiated;
        public bool IsFibrinolyticTherapyInitiated
        {
            get 
            { 
                return _isFibrinolyticTherapyInitiated; 
            }
            set
            {
                // Each of the three fibrinolytic setters writes the negation of its value into the
                // other two flags and raises change events for all three. Setting one to true
                // clears the other two; setting one to false sets both of the others to true.
                _isFibrinolyticTherapyInitiated = value;
                _isFibrinolyticTherapyDeclined = !value;
                _none = !value;

                NotifyPropertyChanged("IsFibrinolyticTherapyInitiated");
                NotifyPropertyChanged("IsFibrinolyticTherapyDeclined");
                NotifyPropertyChanged("None");
            }
        }

        /// <summary>
        /// IsFibrinolyticTherapyDeclined
        /// </summary>
        private bool _isFibrinolyticTherapyDeclined;
        public bool IsFibrinolyticTherapyDeclined
        {
            get 
            { 
                return _isFibrinolyticTherapyDeclined; 
            }
            set 
            {
                _isFibrinolyticTherapyDeclined = value;
                _isFibrinolyticTherapyInitiated = !value;
                _none = !value;

                NotifyPropertyChanged("IsFibrinolyticTherapyInitiated");
                NotifyPropertyChanged("IsFibrinolyticTherapyDeclined");
                NotifyPropertyChanged("None");
            }
        }

        /// <summary>
        /// FibrinolyticTherapyStatusDateTime
        /// </summary>
        private DateTime? _fibrinolyticTherapyStatusDateTime;
        public DateTime? FibrinolyticTherapyStatusDateTime
        {
            get
            {
                return _fibrinolyticTherapyStatusDateTime;
            }
            set
            {
                _fibrinolyticTherapyStatusDateTime = value;
                NotifyPropertyChanged("FibrinolyticTherapyStatusDateTime");
            }
        }

        /// <summary>
        /// DidNotInitFibrinolyticTherapyReason
        /// </summary>
        private string _didNotInitFibrinolyticTherapyReason;
        public string DidNotInitFibrinolyticTherapyReason
        {
            get 
            { 
                return _didNotInitFibrinolyticTherapyReason; 
            }
            set 
            { 
                _didNotInitFibrinolyticTherapyReason = value;
                NotifyPropertyChanged("DidNotInitFibrinolyticTherapyReason"); 
            }
        }

        private bool _none;
        public bool None
        {
            get 
            {
                return _none;
            }
            set
            {
                _none = value;
                // Besides the flag logic shared with the other two setters, setting None to true
                // also clears the status date and the not-initiated reason through their setters,
                // which raise their own change events.
                if (value)
                {
                    this.FibrinolyticTherapyStatusDateTime = null;
                    this.DidNotInitFibrinolyticTherapyReason = null;
                }
                _isFibrinolyticTherapyDeclined = !value;
                _isFibrinolyticTherapyInitiated = !value;

                NotifyPropertyChanged("None");
                NotifyPropertyChanged("IsFibrinolyticTherapyInitiated");
                NotifyPropertyChanged("IsFibrinolyticTherapyDeclined");
            }
        }

        /// <summary>
        /// FibrinolyticTherapyComments
        /// </summary>
        public WordProcessingField FibrinolyticTherapyComments { get; private set; }

        /// <summary>
        /// CommentsDateTimeArrival
        /// </summary>
        private WordProcessingField CommentsDateTimeArrival { get; set; }

        /// <summary>
        /// SymptomsComments
        /// </summary>
        public WordProcessingField SymptomsComments { get; private set; }

        /// <summary>
        /// EKGComments
        /// </summary>
        public WordProcessingField EKGComments { get; private set; }
       
        /// <summary>
        /// Symptoms
        /// </summary>
        public ObservableCollection<AMISymptom> Symptoms { get; private set; }

        /// <summary>
        /// EventDateTime
        /// </summary>
        private DateTime? EventDateTime { get; set; }

        /// <summary>
        /// OrderingProvider
        /// </summary>
        private StringId OrderingProvider { get; set; }

        /// <summary>
        /// ClinicSid
        /// </summary>
        private StringId ClinicSid
        {
            // ClinicSid reads and writes Visit.Location, so Visit must be set before it is used.
            // In FromRecords that means an 'A' row has to come before the 'E' row.
            get { return this.Visit.Location; }
            set { this.Visit.Location = value; }
        }

        /// <summary>
        /// EncounterProvider
        /// </summary>
        private StringId EncounterProvider
        {
            // Reads and writes Visit.Provider, so it needs Visit set first. The 'A' row in
            // FromRecords creates the Visit before assigning this.
            get { return this.Visit.Provider; }
            set { this.Visit.Provider = value; }
        }

        /// <summary>
        /// OutsideProviderName
        /// </summary>
        private string OutsideProviderName { get; set; }

        /// <summary>
        /// OrderingLocation
        /// </summary>
        private StringId OrderingLocation { get; set; }

        /// <summary>
        /// ProtocolStandingOrders
        /// </summary>
        public ObservableCollection<ProtocolRecord> ProtocolStandingOrders { get; private set; }

        /// <summary>
        /// EKGFindings
        /// </summary>
        public ObservableCollection<EKGFindingRecord> EKGFindingsList { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AMIRecord()
        {
            // Every comment field and collection exists from construction, so the parsing and
            // Clone code can add rows or items without null checks.
            this.CommentsDateTimeArrival = new WordProcessingField();
            this.SymptomsComments = new WordProcessingField();
            this.Symptoms = new ObservableCollection<AMISymptom>();
            this.EKGComments = new WordProcessingField();
            this.FibrinolyticTherapyComments = new WordProcessingField();
            this.ProtocolStandingOrders = new ObservableCollection<ProtocolRecord>();
            this.EKGFindingsList = new ObservableCollection<EKGFindingRecord>();
            // Starts the record with no fibrinolytic status: setting None to true sets Declined
            // and Initiated false and nulls the status date and reason.
            this.None = true;
        }

        /// <summary>
        /// Creates a new AMIRecord from the given data
        /// </summary>
        /// <param name="amiIen">IEN of the AMI Record</param>
        /// <param name="patient">Record's patient</param>
        /// <param name="recRows">RecordRows from the record</param>
        /// <returns>The new instance</returns>
        internal static AMIRecord FromRecords(string amiIen, bool isLocked, StringId patient, IEnumerable<string> recRows)
        {
            // Rows are handled in input order, and each is split on '^', with the first field
            // choosing the case. Unknown row types are skipped. A row must have at least as many
            // fields as its case reads, for example five for 'A' and six for 'EF', or indexing
            // throws.
            AMIRecord model = new AMIRecord{ IEN = amiIen, IsLocked = isLocked };
            // This flag only ever changes from false to true. Once a done time, comment text or
            // finding has been seen, a later 'E', 'ET' or 'EF' row cannot clear the EKG data
            // through the IsEKGDone setter.
            bool isEKGdone = false;

            foreach (string recRow in recRows)
            {
                string[] data = recRow.Split('^');
                switch (data[0]) // Row Type
                {
                    case "A":
                        // This Record
                        model.ArrivalDateTime = String.IsNullOrEmpty(data[1]) ? (DateTime?)null : FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[1]);
                        // Field 2 is where ToRecords writes the patient's IEN, but the patient
                        // passed in is used instead of that field.
                        model.Patient = patient;
                        model.Visit = new Visit {IEN = data[3]};
                        long encprov;
                        // When field 4 is a number, the provider is looked up. If the lookup
                        // returns null, a StringId with an empty name and that number is stored.
                        // If field 4 is not numeric, the encounter provider is left as the new
                        // Visit has it.
                        if (long.TryParse(data[4], out encprov))
                        {
                            model.EncounterProvider = PLRepo.GetProvider(encprov.ToString()) ?? new StringId("", encprov);
                        }
                        break;
                    case "AT":
                        // Record Comments - Arrival/Time Details
                        model.CommentsDateTimeArrival.AddRow(data[1]);
                        break;
                    case "O":
                        // AMI Symptoms
                        model.OnsetSymptomsDate = String.IsNullOrEmpty(data[1]) ? (DateTime?)null : FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[1]);
                        break;
                    case "OT":
                        // AMI Symptom Comments
                        model.SymptomsComments.AddRow(data[1]);
                        break;
                    case "E":
                        // EKG
                        if (!String.IsNullOrEmpty(data[1]))
                        {
                            model.EKGDoneDateTime = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[1]);
                            isEKGdone = true;
                        }
                        // The entered date is always parsed from field 2, even when that field is
                        // empty. It is kept and copied by Clone, but ToRecords writes field 2 as
                        // empty.
                        model.EKGEnteredDateTime = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[2]);
                        long oprov;
                        // -1 marks an unparseable field 3, so no ordering-provider lookup happens
                        // and OrderingProvider stays null. A literal -1 in the field is treated
                        // the same way.
                        if (!long.TryParse(data[3], out oprov)) oprov = -1;
                        if (oprov != -1) model.OrderingProvider = PLRepo.GetProvider(oprov.ToString());
                        model.OutsideProviderName = data[4];
                        // The ordering location is taken from the visit's location, which requires
                        // an earlier 'A' row.
                        model.OrderingLocation = model.ClinicSid;
                        model.IsEKGDone = isEKGdone;
                        break;
                    case "ET":
                        // EKG Comments
                        if (!String.IsNullOrEmpty(data[1])) isEKGdone = true; 
                        model.EKGComments.AddRow(data[1]);
                        model.IsEKGDone = isEKGdone;
                        break;
                    case "EF":
                        // EKG Findings
                        var finding = new EKGFindingRecord { Ien = data[1] };
                        var ekgFinding = PLRepo.GetEKGFinding(data[2]);
                        // An unknown finding code is logged and kept as a bare EKGFinding holding
                        // only its SNOMED code, so the finding still appears and is written back
                        // with that code.
                        if (ekgFinding == null)
                        {
                            Logger.Error(string.Format("EKG Finding not found: {0}", data[2]));
                            ekgFinding = new EKGFinding() { SNOMEDCode = data[2] };
                        }
                        finding.EKGFinding = ekgFinding;
                        finding.ProviderText = data[3];
                        finding.InterpretedBy = PLRepo.GetProvider(data[4]);
                        finding.EventDateTime = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[5]);
                        model.EKGFindingsList.Add(finding);
                        isEKGdone = true;
                        model.IsEKGDone = isEKGdone;
                        break;
                    case "EFT":
                        // EKG Finding comments
                        WordProcessingField comment = model.EKGFindingsList[model.EKGFindingsList.Count - 1].Comments;
                        comment.Ien = data[1];
                        comment.AddRow(data[2]);
                        break;
                    case "P":
                        // Protocol Standing Orders
                        var orders = new ProtocolRecord { Ien = data[1], ProtocolStandingOrders = data[2] };
                        // An empty field 3 leaves the order's EventDateTime unparsed.
                        if (!String.IsNullOrEmpty(data[3]))
                        {
                            orders.EventDateTime = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[3]);
                        }
                        model.ProtocolStandingOrders.Add(orders);
                        break;
                    case "PT":
                        // Protocol Standing Orders Comments
                        WordProcessingField standingOrderComment = model.ProtocolStandingOrders[model.ProtocolStandingOrders.Count - 1].StandingOrderComment;
                        standingOrderComment.Ien = data[1];
                        standingOrderComment.AddRow(data[2]);
                        break;
                    case "F":
                        // Fibrinolytic Therapy
                        model.IsFibrinolyticTherapyDeclined = model.IsFibrinolyticTherapyInitiated = false;
                        // Field 4 holds the not-initiated reason code. When it is present, the
                        // therapy counts as declined, the date comes from field 3, and the code is
                        // turned into its preferred term.
                        if (!String.IsNullOrEmpty(data[4]))
                        {
                            model.IsFibrinolyticTherapyDeclined = true;
                            model.FibrinolyticTherapyStatusDateTime = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[3]);
                            model.DidNotInitFibrinolyticTherapyReason = PLRepo.GetReasonPreferredTerm(data[4]);
                        }
                        else
                        {
                            // Otherwise a date in field 1 or field 2 means the therapy was
                            // initiated, with field 1 preferred. If field 1 is empty and field 2
                            // holds a date, field 2's date is used.
                            if (!String.IsNullOrEmpty(data[1]) || !String.IsNullOrEmpty(data[2]))
                            {
                                model.IsFibrinolyticTherapyInitiated = true;
                                model.FibrinolyticTherapyStatusDateTime = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(String.IsNullOrEmpty(data[1])?data[2]:data[1]);
                            }
                            else
                            {
                                // Setting Initiated to false sets Declined and None to true, so
                                // Declined is reset through its field to leave only None set.
                                model.IsFibrinolyticTherapyInitiated = false;
                                model._isFibrinolyticTherapyDeclined = false;
                                var d = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[1]);
                                // Field 1 is empty in this branch. A parsed date whose year is 1,
                                // the year of DateTime.MinValue, is treated as no date and stored
                                // as null.
                                if(d.Year == 1)
                                {
                                    model.FibrinolyticTherapyStatusDateTime = null;
                                }
                                else
                                {
                                    model.FibrinolyticTherapyStatusDateTime = FENLEVEL.VC.Common.DateFunctions.FMStringToDate(data[1]);
                                }
                            }
                        }
                        break;
                    case "FT":
                        // Fibrinolytic Therapy Comments
                        model.FibrinolyticTherapyComments.AddRow(data[1]);
                        break;
                    case "S":
                        // Patient Symptoms
                        Symptom s = PLRepo.GetSymptom(data[2]) ?? new Symptom(data[2],data[3]);
                        var amiSymptom = new AMISymptom { Symptom = s, IEN = data[1] };
                        model.Symptoms.Add(amiSymptom);
                        break;
                }
            }

            return model;
        }

        /// <summary>
        /// Add a vararg row of raw record data to the Record Row list
        /// </summary>
        /// <param name="recRows">Record Rows collection to add to</param>
        /// <param name="rowData">vararg row data to add</param>
        private static void AddRecRow(IList<string> recRows, params string[] rowData)
        {
            // Fields are joined with '^'. For example, AddRecRow(rows, "AT") gives just "AT", and
            // a null field becomes an empty one, as String.Join does.
            string recRow = String.Join("^", rowData);
            recRows.Add(recRow);
        }

        /// <summary>
        /// Returns a FM Date given a DateTime object
        /// </summary>
        /// <param name="date">The DateTime object to convert</param>
        /// <returns>The FM Date representation of that date</returns>
        private static string DateToFMDate(DateTime? date)
        {
            // A missing date becomes an empty field rather than a date string.
            return date == null ? "" : DateToFMDate(date.Value);
        }

        /// <summary>
        /// Returns a FM Date given a DateTime object
        /// </summary>
        /// <param name="date">The DateTime object to convert</param>
        /// <returns>The FM Date representation of that date</returns>
        private static string DateToFMDate(DateTime date)
        {
            return FENLEVEL.VC.Common.DateFunctions.DateToFMDateStr(date);
        }

        /// <summary>
        /// Translates an AMIRecord into Record rows for updating  
        /// </summary>
        /// <param name="record">the AMIRecord to translate to record rows</param>
        /// <returns>list of record rows updated with the new information</returns>
        internal static IList<string> ToRecords(AMIRecord record)
        {
            // Rows are written in a fixed order: A, AT, E, EF with EFT, ET, F, FT, O, OT, P with
            // PT, then S. Each comment group writes a bare type row when it has no text, except
            // protocol comments, which then write nothing.
            var recRows = new List<string>();

            // The field layout is arrival date, patient IEN, visit IEN and encounter provider IEN,
            // which are the fields FromRecords reads for 'A'. Patient, Visit and EncounterProvider
            // are dereferenced here and must be non-null.
            recRows.Add("A^" + DateToFMDate(record.ArrivalDateTime) + "^" + record.Patient.IEN + "^" + record.Visit.IEN + "^" + record.EncounterProvider.IEN);

            var comments = record.CommentsDateTimeArrival.GetRows();
            if (comments.Length > 0)
            {
                foreach (var row in record.CommentsDateTimeArrival.GetRows())
                {
                    AddRecRow(recRows, "AT", row);
                }
            }
            else
            {
                AddRecRow(recRows, "AT");
            }

            var ekgDoneTime = record.EKGDoneDateTime;
            // An EKG marked done without a time is stamped with the session's host date and time
            // when the rows are built.
            if (record.IsEKGDone && !ekgDoneTime.HasValue) ekgDoneTime = FENLEVEL.VC.Common.VCInit.VCSession().HostDateTime;
            // Field 2 is always written empty. Fields 3 to 5 are the ordering provider IEN, the
            // outside provider name and the ordering location IEN, each empty when missing.
            AddRecRow(recRows, "E",
                DateToFMDate(ekgDoneTime),
                "",
                record.OrderingProvider != null ? record.OrderingProvider.IEN : "",
                record.OutsideProviderName ?? "",
                record.OrderingLocation != null ? record.OrderingLocation.IEN : "");

            var curList = record.EKGFindingsList;
            // Findings that are present in the clone's source but absent from this list by Ien get
            // an '@' suffix and are appended. This changes both the shared item objects and this
            // record's list. A second call does not append them again, because the same object is
            // then in the current list and its Ien matches itself.
            if (record._originalEKGFingings != null)
            {
                foreach (var missing in record._originalEKGFingings)
                {
                    var nm = missing;
                    if (curList.All(np => np.Ien != nm.Ien))
                    {
                        missing.Ien = missing.Ien + "@";
                        curList.Add(missing);
                    }
                }
            }
            foreach (var finding in record.EKGFindingsList)
            {
                // ProviderText is passed through UnCaret only when it is non-empty. An empty or
                // null text, or a null InterpretedBy, becomes an empty field.
                AddRecRow(recRows, "EF", finding.Ien, finding.EKGFinding.SNOMEDCode, finding.EKGFinding.DescriptionCode,
                    String.IsNullOrEmpty(finding.ProviderText) ? null : finding.ProviderText.UnCaret(),
                    finding.EKGFinding.ICDCode,
                    finding.InterpretedBy == null ? null : finding.InterpretedBy.IEN, 
                    String.Empty);

                // Every comment line of a finding carries the comment Ien as its first field after
                // the type.
                var commentids = finding.Comments.Ien;
                comments = finding.Comments.GetRows();
                if (comments.Length > 0)
                {
                    foreach (var row in finding.Comments.GetRows())
                    {
                        AddRecRow(recRows, "EFT", commentids, row);
                    }
                }
                else
                {
                    AddRecRow(recRows, "EFT");
                }
            }

            comments = record.EKGComments.GetRows();
            if (comments.Length > 0)
            {
                foreach (var row in record.EKGComments.GetRows())
                {
                    AddRecRow(recRows, "ET", row);
                }
            }
            else
            {
                AddRecRow(recRows, "ET");
            }

            var fibTher = record.FibrinolyticTherapyStatusDateTime;
            // The host time fills a missing status date only in the initiated case. The declined
            // row uses the stored date, which is empty if there is none.
            if (!fibTher.HasValue) fibTher = FENLEVEL.VC.Common.VCInit.VCSession().HostDateTime;
            // The flags are checked in the order initiated, declined, none, and if all three are
            // false no 'F' row is written. The written layouts are 'F^date^^' for initiated,
            // 'F^^date^reason SNOMED' for declined, and 'F^^^' for none.
            if (record.IsFibrinolyticTherapyInitiated)
            {
                AddRecRow(recRows, "F", DateToFMDate(fibTher), "", "");
            } 
            else if (record.IsFibrinolyticTherapyDeclined)
            {
                AddRecRow(recRows, "F", "", DateToFMDate(record.FibrinolyticTherapyStatusDateTime), PLRepo.GetReasonSnomed(record.DidNotInitFibrinolyticTherapyReason));
            }
            else if(record.None)
            {
                AddRecRow(recRows, "F", "", "", "");
            }
            comments = record.FibrinolyticTherapyComments.GetRows();
            if (comments.Length > 0)
            {
                foreach (var row in record.FibrinolyticTherapyComments.GetRows())
                {
                    AddRecRow(recRows, "FT", row);
                }
            }
            else
            {
                AddRecRow(recRows, "FT");
            }

            // The onset row and its comments follow the fibrinolytic rows. FromRecords only needs
            // the 'O' row to carry the date in field 1.
            AddRecRow(recRows, "O", DateToFMDate(record.OnsetSymptomsDate));
            comments = record.SymptomsComments.GetRows();
            if (comments.Length > 0)
            {
                foreach (var row in record.SymptomsComments.GetRows())
                {
                    AddRecRow(recRows, "OT", row);
                }
            }
            else
            {
                AddRecRow(recRows, "OT");
            }

            var curProt = record.ProtocolStandingOrders;
            // The same removal marking used for findings applies here: protocol orders dropped
            // from a clone are appended with an '@' suffix.
            if (record._originalProtocolStandingOrders != null)
            {
                foreach (var missing in record._originalProtocolStandingOrders)
                {
                    var nm = missing;
                    if (curProt.All(np => np.Ien != nm.Ien))
                    {
                        missing.Ien = missing.Ien + "@";
                        curProt.Add(missing);
                    }
                }
            }
            // An order whose Ien ends with '@' is flagged IsDelete, and its comment rows are not
            // written. Other orders write one 'PT' row per comment line, with the comment Ien
            // first, and no 'PT' rows when there are no lines.
            foreach (var item in curProt.Select(prot => new { IsDelete = !string.IsNullOrEmpty(prot.Ien) && prot.Ien.EndsWith("@"), Item = prot }))
            {
                var protocol = item.Item;
                AddRecRow(recRows, "P", protocol.Ien, protocol.ProtocolStandingOrders, DateToFMDate(protocol.EventDateTime));
                var ordersids = protocol.StandingOrderComment.Ien;

                // ignore setting comments so we don't possibly error saving them
                if (!item.IsDelete)
                {
                    foreach (var comment in protocol.StandingOrderComment.GetRows())
                    {
                        AddRecRow(recRows, "PT", ordersids, comment);
                    }
                }
            }

            var currentList = record.Symptoms;
            // Removed symptoms are marked and appended the same way, compared by IEN instead of
            // Ien.
            if (record._originalSymptoms != null)
            {
                foreach (var missing in record._originalSymptoms)
                {
                    var nm = missing;
                    if (currentList.All(nss => nss.IEN != nm.IEN))
                    {
                        missing.IEN = missing.IEN + "@";
                        currentList.Add(missing);
                    }
                }
            }
            foreach (var symptom in record.Symptoms)
            {
                // Each symptom row holds the IEN, SNOMED code and preferred term, which are the
                // fields FromRecords reads back for 'S'.
                AddRecRow(recRows, "S", symptom.IEN, symptom.Symptom.SNOMEDCode, symptom.Symptom.PreferredTerm);
            }

            return recRows;
        }
    }
}
