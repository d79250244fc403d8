/*
 * Typed records built from caret-delimited server rows. Row constructors take the split pieces, or
 * split a row on '^' themselves, and read each position through ItemRecord.Piece, which returns ""
 * for any position past the end of the row. Numeric pieces go through ToLongDef, and flag pieces
 * count as true only when they are exactly "1". Records that a list selects or edits derive from
 * BaseModel and raise NotifyPropertyChanged from their bindable setters. The remaining classes are
 * plain holders for query filters and for values to be recorded.
 */
using System;
using System.Collections.Generic;
using NORVOTRO.Base;
using cyveLix.Util;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.Model
{
    /// <summary>
    /// A server reply: the code (first piece) and message (second piece); StatusOk false for a
    /// negative code.
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// The constructor always passes a plain bool, so StatusOk is never null on objects built
        /// here, even though the property is nullable.
        /// </summary>
        public OperationResult(string code, string message, bool statusOk)
        {
            Code = code;
            Message = message;
            StatusOk = statusOk;
        }

        public string Code { get; private set; }
        public string Message { get; private set; }
        public bool? StatusOk { get; private set; }
    }

    /// <summary>
    /// A pick list category (BGOCPTPR GETCATS row: name^IEN pairs for the category, location,
    /// clinic stop, provider, owner and provider class, as the SNOMED pick lists' GETCATS).
    /// </summary>
    public class SuperBillRecord : BaseModel
    {
        private bool _isSelected;

        /// <summary>
        /// Every StringId starts as a new empty instance, so ToString, which reads Record.Str, and
        /// any binding never meet a null pair on a fresh record.
        /// </summary>
        public SuperBillRecord()
        {
            // No IEN yet: SETCAT adds the category.
            Record = new StringId();
            HospitalLocation = new StringId();
            ClinicStop = new StringId();
            Provider = new StringId();
            Owner = new StringId();
            ProviderClass = new StringId();
        }

        /// <summary>
        /// Runs the parameterless constructor first and then replaces all six pairs. Pieces 0-1,
        /// 2-3, 4-5, 6-7, 8-9 and 10-11 fill them in that order. For a three-piece row, Record
        /// takes pieces 0 and 1, HospitalLocation takes piece 2 and "", and the rest get "" twice.
        /// </summary>
        public SuperBillRecord(string[] pieces) : this()
        {
            Record = Pair(pieces, 0);
            HospitalLocation = Pair(pieces, 2);
            ClinicStop = Pair(pieces, 4);
            Provider = Pair(pieces, 6);
            Owner = Pair(pieces, 8);
            ProviderClass = Pair(pieces, 10);
        }

        /// <summary>
        /// Reads pieces i and i+1 and substitutes "" for either one past the end of the array, so a
        /// short row never throws. A null array throws at Length.
        /// </summary>
        private static StringId Pair(string[] pieces, int i)
        {
            return new StringId(i < pieces.Length ? pieces[i] : "", i + 1 < pieces.Length ? pieces[i + 1] : "");
        }

        public StringId Record { get; set; }
        public StringId HospitalLocation { get; set; }
        public StringId ClinicStop { get; set; }
        public StringId Provider { get; set; }
        public StringId Owner { get; set; }
        public StringId ProviderClass { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Raises the change notification on every set, even when the value is unchanged.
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
        /// Shows the category's first piece wherever the record is turned into text.
        /// </summary>
        public override string ToString()
        {
            return Record.Str;
        }
    }

    /// <summary>
    /// A CPT item of a pick list. BGOCPTPR GETITEMS row:
    /// itemIEN^CPT IEN^CPT code^CPT name^narrative^description^frequency^rank^V CPT IEN^fee.
    /// BGOVCPT CPTLKUP row: CPT IEN^^short text^CPT code^name.
    /// </summary>
    public class ItemRecord : BaseModel
    {
        private bool _isSelected;
        private string _narrative = "";

        /// <summary>
        /// Text fields start as "" so DisplayValue and bound text never show null. Assocs is not
        /// set here and stays null until assigned.
        /// </summary>
        public ItemRecord()
        {
            CPTCode = "";
            CPTName = "";
            Description = "";
            Fee = "";
            Rank = "";
            DisplayValue = "";
        }

        /// <summary>A CPT lookup row.</summary>
        public ItemRecord(string[] pieces) : this()
        {
            // Lookup rows leave piece 1 empty, so it is skipped. Piece 2 is the short text, stored
            // as Description.
            IEN = Piece(pieces, 0).ToLongDef();
            Description = Piece(pieces, 2);
            CPTCode = Piece(pieces, 3);
            // Falls back to the short text when the name piece is empty. For "12^^Office
            // visit^99213^" the result is CPTName "Office visit".
            CPTName = Piece(pieces, 4) == "" ? Description : Piece(pieces, 4);
        }

        /// <summary>A pick list item row; DisplayValue shows rank, code and description as asked.</summary>
        public ItemRecord(string[] pieces, bool showRank, bool showCode, bool showDesc) : this()
        {
            ItemIEN = Piece(pieces, 0).ToLongDef();
            IEN = Piece(pieces, 1).ToLongDef();
            CPTCode = Piece(pieces, 2);
            CPTName = Piece(pieces, 3);
            // Goes through the Narrative setter, so the change notification fires. An empty
            // narrative piece falls back to the CPT name already read at piece 3.
            Narrative = Piece(pieces, 4) == "" ? CPTName : Piece(pieces, 4);
            Description = Piece(pieces, 5);
            // The number comes from ToLongDef and is narrowed to int for Freq.
            Freq = (int)Piece(pieces, 6).ToLongDef();
            Rank = Piece(pieces, 7);
            // The V CPT IEN and the fee come from pieces 8 and 9; a row shorter than that leaves
            // VCPTIEN from ToLongDef("") and Fee "".
            VCPTIEN = Piece(pieces, 8).ToLongDef();
            Fee = Piece(pieces, 9);
            // Example: Rank "2", CPTCode "99213", Narrative "Office visit", Description "Est",
            // with all three flags true, gives "2 99213 Office visit - Est". An empty Rank or
            // Description drops its part even when its flag is set. showCode adds the code and a
            // space even when the code is "".
            DisplayValue = (showRank && Rank != "" ? Rank + " " : "") + (showCode ? CPTCode + " " : "") + Narrative
                           + (showDesc && Description != "" ? " - " + Description : "");
        }

        /// <summary>
        /// The shared bounds-checked reader for every record class in this file. An index past the
        /// end gives "". A negative index or a null array still throws.
        /// </summary>
        internal static string Piece(string[] pieces, int i)
        {
            return i < pieces.Length ? pieces[i] : "";
        }

        public long ItemIEN { get; set; }
        public long IEN { get; set; }
        public string CPTCode { get; set; }
        public string CPTName { get; set; }
        public string Description { get; set; }
        public int Freq { get; set; }
        public string Rank { get; set; }
        public long VCPTIEN { get; set; }
        public string Fee { get; set; }
        public string DisplayValue { get; set; }

        /// <summary>The item's associations as exported: GETASSOC rows, one a line, in double quotes.</summary>
        public string Assocs { get; set; }

        public string Narrative
        {
            get { return _narrative; }
            set
            {
                _narrative = value;
                NotifyPropertyChanged("Narrative");
            }
        }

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
    /// What an item adds to the visit. BGOCPTPR GETASSOC row:
    /// IEN^type^value IEN^description^auto add^auto default^no duplicates^amount^quantity^narrative^ICD code^SNOMED description ID^flag
    /// (the order SETASSOC takes them in, then what the server adds).
    /// </summary>
    public class AssociationRecord : BaseModel
    {
        private bool _processAssoc;

        public AssociationRecord()
        {
            Type = "";
            Description = "";
            RawDescription = "";
            Amount = "";
            Quantity = "";
            ICDCode = "";
            Flag = "";
        }

        /// <summary>
        /// Splits the raw row itself, so a null row throws at Split. Pieces 4 to 6 become flags
        /// only when they are exactly "1"; "0", "" or a missing piece give false.
        /// </summary>
        public AssociationRecord(string row) : this()
        {
            var pieces = row.Split('^');
            IEN = ItemRecord.Piece(pieces, 0).ToLongDef();
            Type = ItemRecord.Piece(pieces, 1);
            ValueID = ItemRecord.Piece(pieces, 2).ToLongDef();
            Description = ItemRecord.Piece(pieces, 3);
            AutoAdd = ItemRecord.Piece(pieces, 4) == "1";
            AutoDefault = ItemRecord.Piece(pieces, 5) == "1";
            NoDups = ItemRecord.Piece(pieces, 6) == "1";
            Amount = ItemRecord.Piece(pieces, 7);
            Quantity = ItemRecord.Piece(pieces, 8);
            // Piece 9 is the narrative as sent. Description keeps piece 3, so the two texts can
            // differ.
            RawDescription = ItemRecord.Piece(pieces, 9);
            ICDCode = ItemRecord.Piece(pieces, 10);
            SNOMEDDescID = ItemRecord.Piece(pieces, 11).ToLongDef();
            Flag = ItemRecord.Piece(pieces, 12);
        }

        public long IEN { get; set; }
        public string Type { get; set; }
        public long ValueID { get; set; }
        public string Description { get; set; }
        public string RawDescription { get; set; }
        public bool AutoAdd { get; set; }
        public bool AutoDefault { get; set; }
        public bool NoDups { get; set; }
        public string Amount { get; set; }
        public string Quantity { get; set; }
        public string ICDCode { get; set; }
        public long SNOMEDDescID { get; set; }
        public string Flag { get; set; }
        /// <summary>
        /// Not read from the row; it stays false until a caller sets it.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>Chosen to be added with the item.</summary>
        public bool ProcessAssoc
        {
            get { return _processAssoc; }
            set
            {
                _processAssoc = value;
                NotifyPropertyChanged("ProcessAssoc");
            }
        }
    }

    /// <summary>
    /// What an item put on this visit. BGOCPTPR VSTASSOC row: visit file number^V file IEN^type name^text.
    /// </summary>
    public class VisitAssocRecord : BaseModel
    {
        private bool _isSelected;

        /// <summary>
        /// Has no parameterless constructor, so every instance comes from a row. IsEnabled starts
        /// true for each one.
        /// </summary>
        public VisitAssocRecord(string[] pieces)
        {
            VFNum = ItemRecord.Piece(pieces, 0);
            VFIEN = ItemRecord.Piece(pieces, 1).ToLongDef();
            TypeName = ItemRecord.Piece(pieces, 2);
            ItemText = ItemRecord.Piece(pieces, 3);
            IsEnabled = true;
        }

        public string VFNum { get; set; }
        public long VFIEN { get; set; }
        public string TypeName { get; set; }
        public string ItemText { get; set; }
        public bool IsEnabled { get; set; }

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

    /// <summary>An entry of a lookup: IEN^text.</summary>
    public class IENTextRecord
    {
        /// <summary>
        /// Delegates to the main constructor with IEN 0 and an empty text.
        /// </summary>
        public IENTextRecord() : this(0, "")
        {
        }

        public IENTextRecord(long ien, string item)
        {
            IEN = ien;
            Item = item;
        }

        /// <summary>
        /// Piece 0 becomes the IEN and piece 1 the text; missing pieces give "" before conversion.
        /// </summary>
        public IENTextRecord(string[] pieces) : this(ItemRecord.Piece(pieces, 0).ToLongDef(), ItemRecord.Piece(pieces, 1))
        {
        }

        public long IEN { get; set; }
        public string Item { get; set; }

        public override string ToString()
        {
            return Item;
        }
    }

    /// <summary>
    /// An entry of a coded lookup. The map names the pieces (from 0) that hold IEN, code and text:
    /// "2^1^0" reads text^code^IEN.
    /// </summary>
    public class IENCodeTextRecord
    {
        /// <summary>
        /// The map picks row positions for IEN, code and text. Example: row "Asthma^J45^12" with
        /// map "2^1^0" gives IEN from "12", Code "J45" and Item "Asthma". A map entry that is not a
        /// number makes int.Parse throw. A map with fewer than three entries throws on indexing. A
        /// position past the row's end reads "".
        /// </summary>
        public IENCodeTextRecord(string row, string map)
        {
            var pieces = row.Split('^');
            var order = map.Split('^');
            IEN = ItemRecord.Piece(pieces, int.Parse(order[0])).ToLongDef();
            Code = ItemRecord.Piece(pieces, int.Parse(order[1]));
            Item = ItemRecord.Piece(pieces, int.Parse(order[2]));
        }

        public long IEN { get; set; }
        public string Code { get; set; }
        public string Item { get; set; }
    }

    /// <summary>An education topic or, Type "C", a category (BGOVPED GETTYPES row: IEN^name^category^type).</summary>
    public class EducationTypeRecord
    {
        public EducationTypeRecord()
        {
            TopicName = "";
            Category = "";
            Type = "";
        }

        /// <summary>
        /// Calls the parameterless constructor first, then overwrites all four fields from pieces 0
        /// to 3.
        /// </summary>
        public EducationTypeRecord(string[] pieces) : this()
        {
            IEN = ItemRecord.Piece(pieces, 0).ToLongDef();
            TopicName = ItemRecord.Piece(pieces, 1);
            Category = ItemRecord.Piece(pieces, 2);
            Type = ItemRecord.Piece(pieces, 3);
        }

        public long IEN { get; set; }
        public string TopicName { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Not filled from the GETTYPES row; they stay 0 until set.
        /// </summary>
        public long CPTIEN { get; set; }
        public long SNOMEDConceptID { get; set; }
    }

    /// <summary>A category of education topics with its topics.</summary>
    public class GroupEd : EducationTypeRecord
    {
        /// <summary>
        /// Null until a caller assigns the list.
        /// </summary>
        public List<EducationTypeRecord> Items { get; set; }
    }

    /// <summary>A health factor (Type "F") or category (Type "C") (BGOVHF GETTYPES row: IEN^name^category^type).</summary>
    public class HealthFactorTypeRecord
    {
        public HealthFactorTypeRecord()
        {
            Topic = "";
            Category = "";
            Type = "";
        }

        /// <summary>
        /// Same layout as the education row: pieces 0 to 3 give IEN, topic, category and type.
        /// </summary>
        public HealthFactorTypeRecord(string[] pieces) : this()
        {
            IEN = ItemRecord.Piece(pieces, 0).ToLongDef();
            Topic = ItemRecord.Piece(pieces, 1);
            Category = ItemRecord.Piece(pieces, 2);
            Type = ItemRecord.Piece(pieces, 3);
        }

        public long IEN { get; set; }
        public string Topic { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
    }

    /// <summary>A category of health factors with its factors.</summary>
    public class GroupHf : HealthFactorTypeRecord
    {
        public List<HealthFactorTypeRecord> Items { get; set; }
    }

    /// <summary>A vaccine (BGOUTL DICLKUP on 9999999.14, fields .01;1.14;.07: IEN^name^full name^inactive).</summary>
    public class VaccineRecord
    {
        public VaccineRecord()
        {
            Name = "";
            Immunization = "";
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, but every string is assigned below
        /// anyway. Name falls back to the immunization name when piece 2 is empty.
        /// </summary>
        public VaccineRecord(string[] pieces)
        {
            IEN = ItemRecord.Piece(pieces, 0).ToLongDef();
            Immunization = ItemRecord.Piece(pieces, 1);
            Name = ItemRecord.Piece(pieces, 2) == "" ? Immunization : ItemRecord.Piece(pieces, 2);
        }

        public long IEN { get; set; }
        public string Name { get; set; }
        public string Immunization { get; set; }
    }

    /// <summary>A lot of a vaccine (BGOVIMM LOT row: IEN^lot^expiration^manufacturer).</summary>
    public class LotRecord
    {
        public LotRecord(long ien, string lot, string expiration, string manufacturer)
        {
            IEN = ien;
            Lot = lot;
            Expiration = expiration;
            Manufacturer = manufacturer;
        }

        /// <summary>
        /// Reads pieces 0 to 3 in order, so a three-piece row gives Manufacturer "".
        /// </summary>
        public LotRecord(string[] pieces)
            : this(ItemRecord.Piece(pieces, 0).ToLongDef(), ItemRecord.Piece(pieces, 1), ItemRecord.Piece(pieces, 2), ItemRecord.Piece(pieces, 3))
        {
        }

        public long IEN { get; set; }
        public string Lot { get; set; }
        public string Expiration { get; set; }
        public string Manufacturer { get; set; }
    }

    /// <summary>A reaction to a vaccine (BGOUTL DICLKUP on 9002084.8: IEN^name^code).</summary>
    public class ReactionRecord
    {
        public ReactionRecord(long ien, string reaction, string code)
        {
            IEN = ien;
            Reaction = reaction;
            Code = code;
        }

        public ReactionRecord(string[] pieces)
            : this(ItemRecord.Piece(pieces, 0).ToLongDef(), ItemRecord.Piece(pieces, 1), ItemRecord.Piece(pieces, 2))
        {
        }

        public long IEN { get; set; }
        public string Reaction { get; set; }
        public string Code { get; set; }
    }

    /// <summary>A VFC eligibility (BGOVIMM2 GETELIG row: eligibility^description).</summary>
    public class EligibilityRecord
    {
        /// <summary>
        /// Piece 0 is the code and piece 1 its description; both stay strings.
        /// </summary>
        public EligibilityRecord(string[] pieces)
        {
            Eligibility = ItemRecord.Piece(pieces, 0);
            Description = ItemRecord.Piece(pieces, 1);
        }

        public string Eligibility { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The patient's VFC facts (BGOVIMM GETVFC: eligibility section shown (1/0)^age^default eligibility).</summary>
    public class VFCRecord
    {
        /// <summary>
        /// The first piece counts as true only when it is exactly "1". Age goes through ToLongDef
        /// and is narrowed to int.
        /// </summary>
        public VFCRecord(string[] pieces)
        {
            IsGARRALIN = ItemRecord.Piece(pieces, 0) == "1";
            Age = (int)ItemRecord.Piece(pieces, 1).ToLongDef();
            DefaultVFC = ItemRecord.Piece(pieces, 2);
        }

        public bool IsGARRALIN { get; set; }
        public int Age { get; set; }
        public string DefaultVFC { get; set; }
    }

    /// <summary>A vaccine's defaults for the patient and the patient's contraindications to it.</summary>
    public class PatientImmRecord
    {
        /// <summary>
        /// Every default starts as "", so an unfilled record shows empty text rather than null.
        /// </summary>
        public PatientImmRecord()
        {
            DefaultLot = "";
            DefaultVolume = "";
            DefaultVISDate = "";
            Contraindications = "";
        }

        public string DefaultLot { get; set; }
        public string DefaultVolume { get; set; }
        public string DefaultVISDate { get; set; }
        public string Contraindications { get; set; }
    }

    /// <summary>The immunization an association adds (VImmIEN 0: a new one).</summary>
    public class ImmRecord
    {
        public ImmRecord()
        {
            Name = "";
        }

        /// <summary>
        /// Zero until set.
        /// </summary>
        public long IEN { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 0 here marks an immunization not yet on the visit, as the class summary says.
        /// </summary>
        public long VImmIEN { get; set; }
        public bool Inactive { get; set; }
    }

    /// <summary>A patient education topic to record.</summary>
    public class TopicRecord
    {
        /// <summary>
        /// Name and CompLevel are left null. Length is nullable, so no length means null rather
        /// than 0.
        /// </summary>
        public TopicRecord()
        {
            Provider = new StringId();
            Type = "";
            CPT = "";
            Comment = "";
            Goal = "";
        }

        public long IEN { get; set; }
        public string Name { get; set; }
        public StringId Provider { get; set; }
        public StringId CompLevel { get; set; }
        public string Type { get; set; }
        public int? Length { get; set; }
        public string CPT { get; set; }
        public string Comment { get; set; }
        public string Goal { get; set; }
    }

    /// <summary>An exam to record.</summary>
    public class DocExamRecord
    {
        /// <summary>
        /// Result starts as the placeholder text "(None selected)" and EventDate as "".
        /// </summary>
        public DocExamRecord()
        {
            Provider = new StringId();
            Result = "(None selected)";
            Comment = "";
            EventDate = "";
        }

        public long IEN { get; set; }
        public string Name { get; set; }
        public StringId Provider { get; set; }
        public string Result { get; set; }
        public string Comment { get; set; }
        public string EventDate { get; set; }
    }

    /// <summary>A problem of the patient (BGOVPED2 GETPROBS row: IEN^narrative^...).</summary>
    public class ProblemRecord
    {
        /// <summary>
        /// Only pieces 0 and 1 are read; any later pieces in the row are ignored.
        /// </summary>
        public ProblemRecord(string[] pieces)
        {
            IEN = ItemRecord.Piece(pieces, 0).ToLongDef();
            Narrative = ItemRecord.Piece(pieces, 1);
        }

        public long IEN { get; set; }
        public string Narrative { get; set; }

        public override string ToString()
        {
            return Narrative;
        }
    }

    /// <summary>A POV of the visit (BGOVPOV GET row: piece 1 the POV IEN, 22 the provider narrative, 24 the problem IEN).</summary>
    public class POVRecord
    {
        /// <summary>
        /// The summary counts pieces from 1, so piece 22 is index 21 and piece 24 is index 23. A
        /// row shorter than 22 pieces gives an empty narrative.
        /// </summary>
        public POVRecord(string[] pieces)
        {
            IEN = ItemRecord.Piece(pieces, 0).ToLongDef();
            ProvNarrative = ItemRecord.Piece(pieces, 21);
            ProblemIEN = ItemRecord.Piece(pieces, 23).ToLongDef();
        }

        public long IEN { get; set; }
        public long ProblemIEN { get; set; }
        public string ProvNarrative { get; set; }
    }

    /// <summary>The filters of a pick list query (BGOCPTPR QUERY).</summary>
    public class QueryRecord
    {
        /// <summary>
        /// The nested SuperBillRecord creates its own six empty pairs. StartDate and EndDate stay
        /// DateTime.MinValue, MaxHits stays 0 and every category flag stays false until set.
        /// </summary>
        public QueryRecord()
        {
            SuperBill = new SuperBillRecord();
            Provider = new StringId();
            ClinicStop = new StringId();
            ProviderClass = new StringId();
            Location = new StringId();
        }

        public SuperBillRecord SuperBill { get; set; }
        public StringId Provider { get; set; }
        public StringId ClinicStop { get; set; }
        public StringId ProviderClass { get; set; }
        public StringId Location { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int MaxHits { get; set; }
        public bool IsMedical { get; set; }
        public bool IsSurgical { get; set; }
        public bool IsAnesthesia { get; set; }
        public bool IsLaboratory { get; set; }
        public bool IsRadiology { get; set; }
        public bool IsSupplies { get; set; }
        public bool IsThirdParty { get; set; }
        public bool IsPCC { get; set; }
        public bool IsCHS { get; set; }
    }

    /// <summary>
    /// Unknown is the first member, so an unset EventType field holds Unknown.
    /// </summary>
    public static class Const
    {
        /// <summary>How an immunization is recorded.</summary>
        public enum EventType
        {
            Unknown,
            Current,
            Historical,
            Refusal
        }
    }
}
