/*
 * Data records of the problem list, most of them plain property bags that views bind to. Server
 * rows arrive as "^"-separated text; LatDupRecord, CommentRecord, HealingRecord and
 * LateralityRecord read them piece by piece, and CommentRecord.ToRecords writes one back. Names
 * with ids travel as StringId, whose text id SIEN is parsed into IEN on each read. Classes
 * deriving from BaseModel call NotifyPropertyChanged from their selection or text setters, and
 * their other properties raise nothing. Copies made with MemberwiseClone are shallow, so
 * PlanningInstruction.Clone gives the copy its own Texts.
 */
using System;
using System.Collections.ObjectModel;
using NORVOTRO.Base;
using NORVOTRO.Util;

namespace NORVOTRO.Model
{
    /// <summary>A name (Str) with its record id (SIEN, as text; IEN as a number).</summary>
    public class StringId : IComparable<StringId>
    {
        /// <summary>
        /// An empty name and id; IEN of such an instance reads 0 because "" does not parse.
        /// </summary>
        public StringId() : this("", "")
        {
        }

        public StringId(string str, string sien)
        {
            Str = str;
            SIEN = sien;
        }

        /// <summary>
        /// Keeps the number as its text, so IEN gives it back: 42 becomes "42", which reads as 42.
        /// </summary>
        public StringId(string str, long ien) : this(str, ien.ToString())
        {
        }

        /// <summary>A lookup row split on "^": "IEN^Name".</summary>
        public StringId(string[] pieces) : this(pieces.Length > 1 ? pieces[1] : "", pieces[0])
        {
        }

        public string Str { get; set; }
        public string SIEN { get; set; }
        /// <summary>
        /// Parsed again on every read, never stored: "123" gives 123, while "12A", "" or null give
        /// 0.
        /// </summary>
        public long IEN { get { long ien; return long.TryParse(SIEN, out ien) ? ien : 0; } }

        /// <summary>
        /// Orders by Str, then by SIEN, both ordinal (character codes): "Z" sorts before "a", and
        /// SIEN as text puts "10" before "9". A null other sorts first, so this instance is the
        /// greater one.
        /// </summary>
        public int CompareTo(StringId other)
        {
            if (other == null) return 1;
            int result = string.CompareOrdinal(Str, other.Str);
            return result != 0 ? result : string.CompareOrdinal(SIEN, other.SIEN);
        }

        public override string ToString()
        {
            // Lists and combo boxes that display the object show the name alone.
            return Str;
        }
    }

    /// <summary>The result of a save: the reply's code and message; StatusOk when the code is not negative.</summary>
    public class OperationResult
    {
        /// <summary>
        /// StatusOk is derived from the code: 0 or any positive code is OK, and -1 is not.
        /// </summary>
        public OperationResult(int code, string message) : this(code, message, code >= 0)
        {
        }

        public OperationResult(int code, string message, bool statusOk)
        {
            Code = code;
            Message = message;
            StatusOk = statusOk;
        }

        public int Code { get; private set; }
        public string Message { get; private set; }
        public bool? StatusOk { get; private set; }
    }

    /// <summary>E-signature file types of the problem list's items.</summary>
    public enum RPCExtendedFileTypes
    {
        /// <summary>
        /// The explicit numbers identify the file types, so reordering the members changes nothing,
        /// but changing a number does.
        /// </summary>
        BEHOPVI = 805,
        BEHOPNG = 806,
        BEHOPNP = 807,
        BEHOPOB = 808
    }

    /// <summary>A problem qualifier (episodicity E, severity S, clinical course C, finding site F).</summary>
    public class QualifierRecord : BaseModel
    {
        private bool _isSelected;

        public QualifierRecord()
        {
        }

        public QualifierRecord(string term, string snomedConceptID)
        {
            Term = term;
            SNOMEDConceptID = snomedConceptID;
        }

        public string Type { get; set; }
        public long IEN { get; set; }
        public string SNOMEDConceptID { get; set; }
        public string SNOMEDDescID { get; set; }
        public string Term { get; set; }
        public long EnteredByIEN { get; set; }
        public string EnteredDate { get; set; }
        public string Delete { get; set; }
        public string GroupName { get; set; }

        /// <summary>
        /// Raises the notification on every set, even when the value does not change.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// A shallow copy; every field declared here is a string, number or bool, so changing a
        /// property of the copy leaves the original as it was.
        /// </summary>
        public QualifierRecord DeepCopy()
        {
            return (QualifierRecord)MemberwiseClone();
        }

        public override string ToString()
        {
            return Term;
        }
    }

    /// <summary>A pick list item (or a SNOMED term to add as a problem).</summary>
    public class ItemRecord : BaseModel
    {
        private bool _isSelected;

        /// <summary>
        /// Never null: the setter turns null into "".
        /// </summary>
        private string _laterality = "";

        public ItemRecord()
        {
            // Starts with an empty concept id, matching the empty _laterality.
            LateralityInfo = new LateralityRecord();
        }

        public int IEN { get; set; }
        public string SNOMEDConceptID { get; set; }
        public string SNOMEDDescID { get; set; }
        public string SNOMEDDesc { get; set; }
        public string MappedICD { get; set; }
        public string Status { get; set; }
        public int Freq { get; set; }
        public string UserNarrative { get; set; }
        public string Rank { get; set; }
        public string Qualifiers { get; set; }
        public string Group { get; set; }
        public string PreferredTerm { get; set; }
        public bool RequireLaterality { get; set; }

        /// <summary>The laterality's concept id chosen in the pick list; LateralityInfo follows it.</summary>
        public string Laterality
        {
            get { return _laterality; }
            // Each set rebuilds LateralityInfo from the new text, e.g. "Left" gives concept id
            // "7771000". Assigning LateralityInfo directly does not update Laterality, so after
            // such an assignment the two can disagree.
            set
            {
                _laterality = value ?? "";
                LateralityInfo = new LateralityRecord(_laterality);
            }
        }

        public LateralityRecord LateralityInfo { get; set; }
        public bool SetToPOV { get; set; }
        public bool InUse { get; set; }
        public string Error { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
    }

    /// <summary>A goal note or care plan of a problem.</summary>
    public class PlanningInstruction : BaseModel
    {
        /// <summary>
        /// Starts as a new field, so Texts is not null until a caller assigns null.
        /// </summary>
        private WordProcessingField _texts = new WordProcessingField();

        public InstructionType IType { get; set; }
        /// <summary>
        /// "C" only for CarePlan; every other InstructionType reads "G".
        /// </summary>
        public string TypeCh { get { return IType == InstructionType.CarePlan ? "C" : "G"; } }
        public long IEN { get; set; }
        public long ProblemIEN { get; set; }
        public long PatientIEN { get; set; }
        public long ProviderIEN { get; set; }
        public long EnteredByIEN { get; set; }
        public string Author { get; set; }
        public DateTime EnteredDate { get; set; }
        public DateTime Event { get; set; }
        public string RecStatus { get; set; }
        public DateTime SignedDate { get; set; }
        /// <summary>
        /// DateTime.MinValue is the default of an unset DateTime, so a new instance reads as
        /// unsigned until SignedDate is set.
        /// </summary>
        public bool IsSigned { get { return SignedDate != DateTime.MinValue; } }
        public bool IsUnSigned { get { return !IsSigned; } }
        /// <summary>
        /// Active only when RecStatus is exactly "A"; "a", "" or null read as inactive.
        /// </summary>
        public bool IsActive { get { return RecStatus == "A"; } }
        public bool IsSelected { get; set; }

        public WordProcessingField Texts
        {
            get { return _texts; }
            set
            {
                _texts = value;
                NotifyPropertyChanged("Texts");
            }
        }

        /// <summary>
        /// MemberwiseClone would leave both objects sharing one WordProcessingField; the copy gets
        /// a new one holding the same Value, so editing its text does not change the original. The
        /// backing field is set directly, so no notification is raised.
        /// </summary>
        public PlanningInstruction Clone()
        {
            var copy = (PlanningInstruction)MemberwiseClone();
            copy._texts = new WordProcessingField { Value = Texts.Value };
            return copy;
        }
    }

    /// <summary>A treatment/regimen of a problem at a visit.</summary>
    public class TreatmentRecord
    {
        public long IEN { get; set; }
        public string SNOMEDConceptID { get; set; }
        public string SNOMEDDescID { get; set; }
        public string SNOMEDDesc { get; set; }
        public string ICD { get; set; }
        public string Status { get; set; }
        public string Group { get; set; }
        public long ProblemIEN { get; set; }
        public long PatientIEN { get; set; }
        public long VisitIEN { get; set; }
        public DateTime VisitDate { get; set; }
        public string VisitCategory { get; set; }
        public string Facility { get; set; }
        public string Location { get; set; }
        public long ProviderIEN { get; set; }
        public string ProviderName { get; set; }
        public DateTime EnteredDate { get; set; }
        public bool IsLocked { get; set; }
        public bool IsSelected { get; set; }
        public bool Delete { get; set; }

        public TreatmentRecord DeepCopy()
        {
            // Shallow, but every field is a string, number, DateTime or bool, so the copy can be
            // edited on its own.
            return (TreatmentRecord)MemberwiseClone();
        }
    }

    /// <summary>A patient education given for a problem.</summary>
    public class EducationRecord
    {
        public long IEN { get; set; }
        public long ProblemIEN { get; set; }
        public long VisitIEN { get; set; }
        public long ProviderIEN { get; set; }
        public string ProviderName { get; set; }
        public DateTime EducationDate { get; set; }
        public string Description { get; set; }
        public string Topic { get; set; }
        public string EdMneumonic { get; set; }
        public string EducationType { get; set; }
        public string ComprehensionLevel { get; set; }
        public string ReadinessToLearn { get; set; }
        public int PortionOfDuration { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>The topic in lower case, as a sentence reads it ("Had diet education").</summary>
        public string NormalizedTopic { get { return (Topic ?? "").ToLower(); } }
    }

    /// <summary>
    /// A row of BGOPROB2 DUPCHK ("Action^IEN^SNOMEDConceptID^SNOMEDDescID^Desc^ICD^Laterality^
    /// ExactMatch^Lateralized") or of BGOVPOV1 LATCHK (the same without the action).
    /// </summary>
    public class LatDupRecord
    {
        /// <summary>
        /// A DUPCHK row has the action in piece 1, so every later field sits one piece further on
        /// (p = 1); a LATCHK row starts with the IEN (p = 0). For example, the DUPCHK row
        /// "X^55^123^456^Asthma^J45^7771000^1^0" gives Action "X", IEN 55, Desc "Asthma",
        /// Laterality "7771000", ExactMatch true and Lateralized false.
        /// </summary>
        public LatDupRecord(string row, bool isLateralityCheck)
        {
            int p = isLateralityCheck ? 0 : 1;
            Action = isLateralityCheck ? "" : row.Piece("^", 1);
            IEN = row.Piece("^", p + 1).ToIntDef(0);
            SNOMEDConceptID = row.Piece("^", p + 2);
            SNOMEDDescID = row.Piece("^", p + 3);
            Desc = row.Piece("^", p + 4);
            ICD = row.Piece("^", p + 5);
            Laterality = row.Piece("^", p + 6);
            // Only the exact text "1" counts as true; "Y", "0" or an empty piece read as false.
            ExactMatch = row.Piece("^", p + 7) == "1";
            Lateralized = row.Piece("^", p + 8) == "1";
        }

        public string Action { get; set; }
        public long IEN { get; set; }
        public string SNOMEDConceptID { get; set; }
        public string SNOMEDDescID { get; set; }
        public string Desc { get; set; }
        public string ICD { get; set; }
        public string Laterality { get; set; }
        public bool ExactMatch { get; set; }
        public bool Lateralized { get; set; }

        public override string ToString()
        {
            // Action "X" with Desc "Asthma" shows "X: Asthma"; a LATCHK row, whose Action is "",
            // shows "Asthma" alone.
            return (Action == "" ? "" : Action + ": ") + Desc;
        }
    }

    /// <summary>A purpose of visit (row of BGOVPOV GET).</summary>
    public class POVRecord
    {
        public long POVIEN { get; set; }
        public long ProblemIEN { get; set; }
        public string ICD { get; set; }
        public bool IsPrimaryPOV { get; set; }
        public string POVProviderText { get; set; }
        public string FindingFlag { get; set; }
        public string EpisodicityTerm { get; set; }
        public int AsthmaIEN { get; set; }
        public string AsthmaControl { get; set; }
        public HealingRecord SelectedHealing { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>A comment of a problem ("N" row: N^facility^comment IEN^number^narrative^status^date^author).</summary>
    public class CommentRecord : BaseModel
    {
        private string _narrative;

        public long ProblemIEN { get; set; }
        public long FacilityIEN { get; set; }
        public long CommentIEN { get; set; }
        public string Number { get; set; }
        public string Status { get; set; }
        public DateTime EnteredDate { get; set; }
        public string Author { get; set; }
        public RPCPrepareAction DBFlag { get; set; }

        public string Narrative
        {
            get { return _narrative; }
            set
            {
                _narrative = value;
                NotifyPropertyChanged("Narrative");
            }
        }

        /// <summary>
        /// Piece 1, the row marker, is skipped, and ProblemIEN is not in the row, so it stays 0
        /// until set, which ToRecords needs. An empty date piece becomes the current time; other
        /// text goes through Convert.ToDateTime, which uses the current culture and throws a
        /// FormatException on text it cannot read.
        /// </summary>
        public static CommentRecord FromRecord(string row)
        {
            return new CommentRecord
            {
                FacilityIEN = row.Piece("^", 2).ToIntDef(0),
                CommentIEN = row.Piece("^", 3).ToIntDef(0),
                Number = row.Piece("^", 4),
                Narrative = row.Piece("^", 5),
                Status = row.Piece("^", 6),
                EnteredDate = row.Piece("^", 7) == "" ? DateTime.Now : Convert.ToDateTime(row.Piece("^", 7)),
                Author = row.Piece("^", 8)
            };
        }

        /// <summary>The rows BGOPRBN SET takes: problem IEN^facility^comment IEN^narrative^status.</summary>
        public static System.Collections.Generic.IList<string> ToRecords(CommentRecord record)
        {
            // Always one row. A CommentIEN of 0 is written as an empty piece: ProblemIEN 7,
            // facility 3, comment 0, narrative "ok", status "A" gives "7^3^^ok^A".
            return new[] { string.Join("^", record.ProblemIEN, record.FacilityIEN, record.CommentIEN == 0 ? "" : record.CommentIEN.ToString(), record.Narrative, record.Status) };
        }
    }

    public class ReadinessRecord
    {
        public int IEN { get; set; }
        public string Term { get; set; }

        public override string ToString()
        {
            // Lists show the term alone.
            return Term;
        }
    }

    public class AsthmaClassRecord
    {
        public string Classification { get; set; }
        public int VAsthmaIEN { get; set; }

        public override string ToString()
        {
            // Lists show the classification alone.
            return Classification;
        }
    }

    /// <summary>A fracture healing choice, from "term|SNOMED concept id".</summary>
    public class HealingRecord : BaseModel
    {
        private bool _isSelected;

        public HealingRecord(string item)
        {
            // "Routine healing|123" gives Term "Routine healing" and SNOMEDConceptID "123".
            Term = item.Piece("|", 1);
            SNOMEDConceptID = item.Piece("|", 2);
        }

        public string Term { get; set; }
        public string SNOMEDConceptID { get; set; }
        public string GroupName { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
    }

    public class InjuryRecord
    {
        public DateTime Date { get; set; }
        public IPDate Onset { get; set; }
        public string AssociatedWith { get; set; }
        public string Cause { get; set; }
        public string Code { get; set; }
        public string Place { get; set; }
        public string Episodicity { get; set; }
        public int VisitIEN { get; set; }
    }

    /// <summary>A consult/service ordered for a problem.</summary>
    public class Service
    {
        public string ServiceName { get; set; }
        public DateTime ConsultDate { get; set; }
        public string Status { get; set; }
        public int ProviderIEN { get; set; }
        public string ProviderName { get; set; }
    }

    public class Referral
    {
        public string ReferralName { get; set; }
        public DateTime ReferralDate { get; set; }
        public string Status { get; set; }
        public int ProviderIEN { get; set; }
        public string ProviderName { get; set; }
    }

    /// <summary>A laterality as its SNOMED concept id, from that id, "id|text" or the words Left, Right, Bilateral.</summary>
    public class LateralityRecord
    {
        /// <summary>
        /// An empty concept id.
        /// </summary>
        public LateralityRecord() : this("")
        {
        }

        public LateralityRecord(string laterality)
        {
            // Only the text before the first "|" is used, trimmed, and compared in upper case:
            // "24028007|Right" keeps "24028007", "left" becomes "7771000", and "~" becomes empty.
            // Any other text is kept as it was given.
            string text = (laterality ?? "").Piece("|", 1).Trim();
            switch (text.ToUpper())
            {
                case "~": text = ""; break;
                case "LEFT": text = "7771000"; break;
                case "RIGHT": text = "24028007"; break;
                case "BILATERAL": text = "51440002"; break;
            }
            SNOMEDConceptID = text;
        }

        public string SNOMEDConceptID { get; set; }
    }

    public class ProviderRecord
    {
        public long IEN { get; set; }
        public string Name { get; set; }
    }

    /// <summary>The care planning activities (treatments and education) of a problem.</summary>
    public class ActivityRecord
    {
        public WordProcessingField TreatmentDetail { get; set; }
        public WordProcessingField EducationDetail { get; set; }
    }

    public class RPCActionRecord
    {
    }

    /// <summary>A pick list (BGOSNOPR GETCATS row) and its filters.</summary>
    public class PickListRecord
    {
        /// <summary>
        /// Every StringId member starts non-null, so ToString and bindings can read Record.Str,
        /// Owner and the filters without a null check.
        /// </summary>
        public PickListRecord()
        {
            // "0": a list not stored yet (its managers are not read, SETCAT adds it).
            Record = new StringId("", "0");
            Owner = new StringId();
            HospitalLocation = new StringId();
            ClinicStop = new StringId();
            Provider = new StringId();
            ProviderClass = new StringId();
        }

        public StringId Record { get; set; }
        public StringId Owner { get; set; }
        public StringId HospitalLocation { get; set; }
        public StringId ClinicStop { get; set; }
        public StringId Provider { get; set; }
        public StringId ProviderClass { get; set; }
        public string GroupDescriptor { get; set; }
        public string SNOMEDSubfile { get; set; }
        public bool PIP { get; set; }
        public bool Hide { get; set; }
        public bool CanUseAsPOV { get; set; }
        public bool IsDefault { get; set; }
        public int Index { get; set; }

        public override string ToString()
        {
            // Combo boxes show the list's name.
            return Record.Str;
        }
    }

    /// <summary>The filters of a pick list query (BGOSNOP2 QUERY).</summary>
    public class PickListQueryRecord
    {
        public PickListQueryRecord()
        {
            // A new query starts from a new PickListRecord, whose Record id is "0".
            PickList = new PickListRecord();
            Provider = new StringId();
            ClinicStop = new StringId();
            ProviderClass = new StringId();
            HospitalLocation = new StringId();
        }

        public PickListRecord PickList { get; set; }
        public StringId Provider { get; set; }
        public StringId ClinicStop { get; set; }
        public StringId ProviderClass { get; set; }
        public StringId HospitalLocation { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int MaxHits { get; set; }
    }

    /// <summary>An E&amp;M level of service; selecting one tells its handler.</summary>
    public class EMLevelOfService
    {
        /// <summary>
        /// May be null, in which case selecting tells no one.
        /// </summary>
        private readonly SelectedEMLevelOfServiceChanged _changed;
        private bool _isSelected;

        public EMLevelOfService(EMPatientType patientType, string historyAndExam, string complexity, string approxTime, string cptCode, SelectedEMLevelOfServiceChanged changed)
        {
            PatientType = patientType;
            HistoryAndExam = historyAndExam;
            Complexity = complexity;
            ApproxTime = approxTime;
            CPTCode = cptCode;
            _changed = changed;
        }

        public EMPatientType PatientType { get; set; }
        public string HistoryAndExam { get; set; }
        public string Complexity { get; set; }
        public string ApproxTime { get; set; }
        public string CPTCode { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            // The value is stored before the handler runs, so the handler reads the new state; it
            // is called on every set, including a set to false.
            set
            {
                _isSelected = value;
                if (_changed != null) _changed(this);
            }
        }
    }

    /// <summary>What one owner (the problem's default, all units, or a provider) holds of a problem's instructions.</summary>
    public class ProblemUnitInfo : BaseModel
    {
        private bool _isSelected;

        public ProblemUnitInfo()
        {
            // All six collections are created here, so they are not null unless a caller replaces
            // them through the public setters.
            InUnitCarePlans = new ObservableCollection<PlanningInstruction>();
            InUnitGoalNotes = new ObservableCollection<PlanningInstruction>();
            InUnitVisitInstructions = new ObservableCollection<VisitInstruction>();
            InUnitOBNotes = new ObservableCollection<VisitInstruction>();
            InUnitServices = new ObservableCollection<Service>();
            InUnitCarePlanningActivities = new ObservableCollection<string>();
        }

        public string InfoID { get; set; }
        public string Owner { get; set; }
        public ObservableCollection<PlanningInstruction> InUnitCarePlans { get; set; }
        public ObservableCollection<PlanningInstruction> InUnitGoalNotes { get; set; }
        public ObservableCollection<VisitInstruction> InUnitVisitInstructions { get; set; }
        public ObservableCollection<VisitInstruction> InUnitOBNotes { get; set; }
        public ObservableCollection<Service> InUnitServices { get; set; }
        public ObservableCollection<string> InUnitCarePlanningActivities { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
    }

    /// <summary>
    /// This class and the next three add no members; they differ from ProblemUnitInfo only in their
    /// runtime type.
    /// </summary>
    public class DefaultUnitInfo : ProblemUnitInfo
    {
    }

    public class AllProblemUnitInfo : ProblemUnitInfo
    {
    }

    public class ProviderUnitInfo : ProblemUnitInfo
    {
    }

    public class ProviderAllActiveUnitInfo : ProblemUnitInfo
    {
    }

    /// <summary>A visit instruction with the text it had and the text replacing it (undo list).</summary>
    public class VisitInstructionDTO
    {
        /// <summary>
        /// The instruction is kept with both texts, so an undo can restore PreviousText.
        /// </summary>
        public VisitInstruction VisitInstruction { get; set; }
        public string PreviousText { get; set; }
        public string ReplacingText { get; set; }
    }

    public class PlanninInstructionDTO
    {
        public PlanningInstruction PlanningInstruction { get; set; }
        public string PreviousText { get; set; }
        public string ReplacingText { get; set; }
    }

    public class EducationRecordDTO
    {
        public EducationRecord EducationRecord { get; set; }
        /// <summary>
        /// The value the education record held before the change, kept so an undo can restore it.
        /// </summary>
        public string PreviousValue { get; set; }
    }
}

namespace NORVOTRO.Command
{
    using NORVOTRO.Model;

    /// <summary>What an undo (rollback) command acts on.</summary>
    public class CVGCommandParameter
    {
        /// <summary>
        /// The IENs and the targets name the records the command rolls back.
        /// </summary>
        public long CarePlanIEN { get; set; }
        public long GoalNoteIEN { get; set; }
        public long EducationIEN { get; set; }
        public PlanningInstruction TargetPI { get; set; }
        public VisitInstruction TargetVI { get; set; }
        public VisitInstruction TargetOB { get; set; }
        public EducationRecord TargetEducation { get; set; }
    }
}

namespace NORVOTRO.Model
{
    /// <summary>A treatment group heading with the treatments of that group.</summary>
    public class GroupItem : TreatmentRecord
    {
        /// <summary>
        /// Null until assigned; the constructor creates no list.
        /// </summary>
        public System.Collections.Generic.List<TreatmentRecord> Items { get; set; }
    }

    /// <summary>The problem grids of the main view and the quick-pick managers.</summary>
    public class APDataGrid : System.Windows.Controls.DataGrid
    {
    }
}
