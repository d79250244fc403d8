/*
 * Holds one stroke documentation record and converts it to and from caret-delimited rows, where
 * the first piece of each row is a short key that selects the row's layout. The static constructor
 * registers every layout with KeyedRecords. FromRecords splits each incoming row, turns it into a
 * field-name-to-value map and fills the record, attaching comment rows to the most recent scale,
 * protocol or symptom row before them. Clone makes a working copy that shares the child items and
 * remembers the source collections. ToRecords compares the copy against those remembered
 * collections so that children removed from the copy are still written, carrying an "@" marker.
 * The setters keep the three fibrinolytic status flags linked to one another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneRex.Interface.Util;
using System.Collections.ObjectModel;
using FENLEVEL.VC.Common;
using NORVOTRO.Base;
using TorneRex.Model.Repository;

namespace TorneRex.Model {
	public class StrokeRecord : BaseModel {

		static private TorneRex.Interface.Util.ILogger _logger;
		/// <summary>
		/// Picklist lookups for providers, symptoms and did-not-initiate reasons, shared by
		/// FromRecords and ToRecords.
		/// </summary>
		static private PickListItemRepository _plRepo;

		/// <summary>
		/// A single layout table shared by all instances, filled once by the static constructor
		/// before any row is parsed.
		/// </summary>
		private static KeyedRecords _kRecs;
		#region Record Instance
		/// <summary>
		/// Reads a compact date string whose first three digits plus 1700 give the year, followed
		/// by two-digit month and day, a separator at position 7, then optional two-digit hour,
		/// minute and second pieces.
		/// </summary>
		public static DateTime FMStringToDate(string s) {
			DateTime? d;
			try {
				if (s.EndsWith(".24")) {
					// A time of ".24" is rolled into the next day at midnight. For
					// example, 3240115.24 becomes 3240116.
					return new DateTime(Convert.ToInt32(s.Substring(0, 3)) + 1700, Convert.ToInt32(s.Substring(3, 2)), Convert.ToInt32(s.Substring(5, 2))).AddDays(1);
				}
				d = new DateTime(Convert.ToInt32(s.Substring(0, 3)) + 1700, Convert.ToInt32(s.Substring(3, 2)), Convert.ToInt32(s.Substring(5, 2)));
				// A length of nine or eleven means the last time piece has one digit. Appending
				// "0" makes ".1" read as hour 10 rather than hour 1, and ".103" read as 10:30.
				if (s.Length == 9 || s.Length == 11)
					s += 0;
				// A time piece is added only when the string is long enough to hold it, so a
				// seven-character date alone gives midnight.
				if (s.Length >= 10)
					d = ((DateTime)d).AddHours(Convert.ToDouble(s.Substring(8, 2)));
				if (s.Length >= 12)
					d = ((DateTime)d).AddMinutes(Convert.ToDouble(s.Substring(10, 2)));
				if (s.Length >= 14)
					d = ((DateTime)d).AddSeconds(Convert.ToDouble(s.Substring(12, 2)));
			} catch {
				d = null;
			}
			return (DateTime)d;
		}

		/// <summary>
		/// The three _original fields are set only by Clone and hold the source record's
		/// collections. ToRecords compares against them to find children that were removed from the
		/// copy.
		/// </summary>
		private ObservableCollection<StrokeScaleRecord> _originalStrokeScaleRecords;
		private ObservableCollection<ProtocolRecord> _originalProtocolStandingOrders;
		private ObservableCollection<StrokeSymptom> _originalSymptoms;
		/// <summary>
		/// Each layout lists field names after the key, and a name's position in the layout is its
		/// index in a split row. For example, in "WT^WEIGHT" the weight is piece 1. Registering the
		/// same key twice would throw from Dictionary.Add.
		/// </summary>
		static StrokeRecord() {
			_plRepo = PickListItemRepository.Get();
			_logger = VueCentric.Logging.Logger.Get();
			_kRecs = new KeyedRecords();
			_kRecs.AddKeyedRecord("A^ArrivalDateTime^PatientName^Visit^Handedness^Clinic^EncounterProvider^EventDateTime");
			_kRecs.AddKeyedRecord("AT^COMMENTS");
			_kRecs.AddKeyedRecord("DY^Dysarthria Comment");
			_kRecs.AddKeyedRecord("F^FibrinolyticTherapyInitiated^FibDateEntered^FibEnteredBy^DidNotInit^DidnotInitDateTime^DidnotInitEnteredBy^DidnotInitReason");
			_kRecs.AddKeyedRecord("FT^COMMENTS");
			_kRecs.AddKeyedRecord("N^IEN^NihStrokeScale^EventDateTime^EnteredBy^LOC^LOCquestions^LOCcommands^StrokeScale2BestGaze^Visual^StrokeScaleFacialPalsy^MotorArmLeft^MotorArmRight^MotorLegRight^MotorLegLeft^LimbAtaxia^Sensory^BestLanguage^Dysarthria^ExtinctionInattention^TotalStrokeScore");
			_kRecs.AddKeyedRecord("MA^Motor Arm Left Comment^Motor Arm Right Comment");
			_kRecs.AddKeyedRecord("ML^Motor Leg Right Comment^Motor Leg Left Comment");
			_kRecs.AddKeyedRecord("LA^Limb Ataxia Comment");
			_kRecs.AddKeyedRecord("P^IEN^ProtocolStandingOrders^EventDateTime^Date/Time Entered^Entered By");
			_kRecs.AddKeyedRecord("PT^IEN^COMMENTS");
			_kRecs.AddKeyedRecord("SS^IEN^ConceptID^SnomedPreferredTerm^DescriptionID^ProviderText^DateTimeEntered^EnteredBy^Witnessed?^WitnessedBy^DateTimeWitnessed^BaselineStateLoinc^BaselineStateDateTime");
			_kRecs.AddKeyedRecord("ST^IEN^COMMENTS");
			// FromRecords has no case for HS, so rows with this key pass the lookup below and are
			// then ignored.
			_kRecs.AddKeyedRecord("HS^IEN^HandednessSnomedCode^HandednessPreferredTerm");
			_kRecs.AddKeyedRecord("WT^WEIGHT");

		}

		/// <summary>
		/// Rows are processed in order, and that order matters. DY, MA, ML and LA rows modify the
		/// last N row read before them, PT rows modify the last P row, and ST rows modify the last
		/// SS row.
		/// </summary>
		internal static StrokeRecord FromRecords(
			string strokeIen, bool isLocked, StringId patient, IEnumerable<string> recRows) {

			var sr = new StrokeRecord();
			sr.Ien = strokeIen;
			sr.IsLocked = isLocked;
			Dictionary<string, string> parts;
			StrokeScaleRecord latest;
			// These counters number symptoms and protocols 0, 1, 2 and so on in arrival order.
			// ToRecords uses the numbers to put deleted items back in their original position.
			int symIndex = 0;
			int protIndex = 0;
			foreach (string recRow in recRows) {
				string[] splits = recRow.Split('^');
				// The lookup runs for every row before the switch. A key that was never registered
				// throws KeyNotFoundException, and a row with fewer pieces than its layout throws
				// IndexOutOfRangeException.
				parts = _kRecs.GetKeyedValues(splits);
				switch (splits[0]) {
					case "A": {
						sr.ArrivalDateTime = string.IsNullOrEmpty(parts["ArrivalDateTime"]) ? (DateTime?)null : DateFunctions.FMStringToDate(parts["ArrivalDateTime"]);
						sr.Patient = patient;
						// Visit must be assigned before Clinic and EncounterProvider, because
						// those two properties read and write through Visit.
						sr.Visit = new Visit(){ Ien = parts["Visit"] };
						sr.Handedness = Handedness.FromCode(parts["Handedness"]);
						sr.Clinic = new StringId("", parts["Clinic"]);
						// Uses the picklist provider when one is found, and otherwise wraps the
						// raw piece in a new StringId.
						sr.EncounterProvider = _plRepo.GetProvider(parts["EncounterProvider"]) ?? new StringId("", parts["EncounterProvider"]);
						sr.EventDateTime = string.IsNullOrEmpty(parts["EventDateTime"]) ? (DateTime?)null : DateFunctions.FMStringToDate(parts["EventDateTime"]);
						break;
					}
					case "AT": {
						sr.ArrivalDateTimeComments.AddRow(parts["COMMENTS"]);
						break;
					}
					case "DY": {
						// Last throws InvalidOperationException if no N row has been read yet.
						latest = sr.StrokeScaleRecords.Last();
						latest["Dysarthria"].AnswerComments = parts["Dysarthria Comment"];
						break;
					}
					case "F": {
						// The chained assignment runs the Initiated setter first and then the
						// Declined setter, which leaves Initiated true and None true. Each branch
						// below then sets the final flags.
						sr.IsFibrinolyticTherapyDeclined = sr.IsFibrinolyticTherapyInitiated = false;
						// A non-empty reason marks the therapy as declined even when the initiated
						// pieces are also filled. The status time then comes from the DidNotInit
						// piece.
						if (!string.IsNullOrEmpty(parts["DidnotInitReason"])) {
							sr.IsFibrinolyticTherapyDeclined = true;
							sr.FibrinolyticTherapyStatusDateTime = DateFunctions.FMStringToDate(parts["DidNotInit"]);
							sr.DidNotInitFibrinolyticTherapyReason = _plRepo.getReasonPreferredTerm(parts["DidnotInitReason"]);
						} else {
							if (!string.IsNullOrEmpty(parts["FibrinolyticTherapyInitiated"]) ||
								 !string.IsNullOrEmpty(parts["FibDateEntered"])) {
								sr.IsFibrinolyticTherapyInitiated = true;
								// The status time prefers the FibrinolyticTherapyInitiated piece
								// and falls back to FibDateEntered.
								if (string.IsNullOrEmpty(parts["FibrinolyticTherapyInitiated"].ToString())) {
									sr.FibrinolyticTherapyStatusDateTime = DateFunctions.FMStringToDate(parts["FibDateEntered"]);
								} else {
									sr.FibrinolyticTherapyStatusDateTime = DateFunctions.FMStringToDate(parts["FibrinolyticTherapyInitiated"]);
								}
							} else {
								//None
								sr.IsFibrinolyticTherapyInitiated = false;
								// The field is written directly because the Initiated setter,
								// given false, has just set Declined to true. The end state is
								// None true with both other flags false.
								sr._isFibrinolyticTherapyDeclined = false;
								if (string.IsNullOrEmpty(parts["FibrinolyticTherapyInitiated"])) {
									sr.FibrinolyticTherapyStatusDateTime = null;
								} else {
									sr.FibrinolyticTherapyStatusDateTime = DateFunctions.FMStringToDate(parts["FibrinolyticTherapyInitiated"]);
								}
							}
						}
						break;
					}
					case "FT": {
						sr.FibrinolyticTherapyComments.AddRow(parts["COMMENTS"]);
						break;
					}
					case "N": {
						latest = new StrokeScaleRecord();
						latest.Ien = parts["IEN"];
						latest.NihStrokeScale = parts["NihStrokeScale"];
						// An N row must carry an event time, because this line parses it without
						// an emptiness check.
						latest.EventDateTime = DateFunctions.FMStringToDate(parts["EventDateTime"]);

						// Each item's answer is looked up from its score text through that item's
						// own question.
						latest["LOC"].Answer = latest["LOC"].Question.GetAnswerFromScore(parts["LOC"]);
						latest["LOCquestions"].Answer = latest["LOCquestions"].Question.GetAnswerFromScore(parts["LOCquestions"]);
						latest["LOCcommands"].Answer = latest["LOCcommands"].Question.GetAnswerFromScore(parts["LOCcommands"]);
						latest["StrokeScale2BestGaze"].Answer = latest["StrokeScale2BestGaze"].Question.GetAnswerFromScore(parts["StrokeScale2BestGaze"]);
						latest["Visual"].Answer = latest["Visual"].Question.GetAnswerFromScore(parts["Visual"]);
						latest["StrokeScaleFacialPalsy"].Answer = latest["StrokeScaleFacialPalsy"].Question.GetAnswerFromScore(parts["StrokeScaleFacialPalsy"]);
						latest["MotorArmLeft"].Answer = latest["MotorArmLeft"].Question.GetAnswerFromScore(parts["MotorArmLeft"]);
						latest["MotorArmRight"].Answer = latest["MotorArmRight"].Question.GetAnswerFromScore(parts["MotorArmRight"]);
						latest["MotorLegRight"].Answer = latest["MotorLegRight"].Question.GetAnswerFromScore(parts["MotorLegRight"]);
						latest["MotorLegLeft"].Answer = latest["MotorLegLeft"].Question.GetAnswerFromScore(parts["MotorLegLeft"]);
						latest["LimbAtaxia"].Answer = latest["LimbAtaxia"].Question.GetAnswerFromScore(parts["LimbAtaxia"]);
						latest["Sensory"].Answer = latest["Sensory"].Question.GetAnswerFromScore(parts["Sensory"]);
						latest["BestLanguage"].Answer = latest["BestLanguage"].Question.GetAnswerFromScore(parts["BestLanguage"]);
						latest["Dysarthria"].Answer = latest["Dysarthria"].Question.GetAnswerFromScore(parts["Dysarthria"]);
						latest["ExtinctionInattention"].Answer = latest["ExtinctionInattention"].Question.GetAnswerFromScore(parts["ExtinctionInattention"]);
						// An empty total piece makes Convert.ToInt32 throw FormatException.
						latest.TotalStrokeScore = Convert.ToInt32(parts["TotalStrokeScore"]);
						sr.StrokeScaleRecords.Add(latest);
						break;
					}
					case "MA": {
						latest = sr.StrokeScaleRecords.Last();
						latest["MotorArmLeft"].AnswerComments = parts["Motor Arm Left Comment"];
						latest["MotorArmRight"].AnswerComments = parts["Motor Arm Right Comment"];
						break;
					}
					case "ML": {
						latest = sr.StrokeScaleRecords.Last();
						latest["MotorLegLeft"].AnswerComments = parts["Motor Leg Left Comment"];
						latest["MotorLegRight"].AnswerComments = parts["Motor Leg Right Comment"];
						break;
					}
					case "LA": {
						latest = sr.StrokeScaleRecords.Last();
						latest["LimbAtaxia"].AnswerComments = parts["Limb Ataxia Comment"];
						break;
					}
					case "P": {
						// Index comes from arrival order, not from the IEN piece.
						ProtocolRecord prot = new ProtocolRecord() { Index = protIndex++ };
						prot.Ien = parts["IEN"];
						prot.ProtocolStandingOrders = parts["ProtocolStandingOrders"];
						if (!string.IsNullOrEmpty(parts["EventDateTime"])) {
							prot.EventDateTime = DateFunctions.FMStringToDate(parts["EventDateTime"]);
						}
						sr.ProtocolStandingOrders.Add(prot);
						break;
					}
					case "PT": {
						// Indexing at Count - 1 throws ArgumentOutOfRangeException if no P row has
						// been read yet.
						WordProcessingField proto = sr.ProtocolStandingOrders[sr.ProtocolStandingOrders.Count - 1].StandingOrderComment;
						proto.Ien = parts["IEN"];
						proto.AddRow(parts["COMMENTS"]);
						break;
					}
					case "SS": {
						// Uses the picklist symptom for the concept when one is found, and
						// otherwise builds one from the concept and preferred-term pieces.
						var symptom = _plRepo.GetSymptom(parts["ConceptID"]) ?? new Symptom(parts["ConceptID"], parts["SnomedPreferredTerm"]);
						var sSym = new StrokeSymptom() { Index = symIndex++, Symptom = symptom };
						sSym.Ien = parts["IEN"];
						// Only the exact piece "1" counts as witnessed. The witness name and time
						// are read only in that case.
						sSym.Witnessed = parts["Witnessed?"] == "1";
						if (sSym.Witnessed) {
							sSym.WitnessedBy = parts["WitnessedBy"];
							sSym.WitnessedDateTime = DateFunctions.FMStringToDate(parts["DateTimeWitnessed"]);
						}
						sSym.BaselineState = parts["BaselineStateLoinc"];
						if (!string.IsNullOrEmpty(parts["BaselineStateDateTime"])) {
							sSym.BaselineStateDateTime = DateFunctions.FMStringToDate(parts["BaselineStateDateTime"]);
						}
						sr.Symptoms.Add(sSym);
						break;
					}
					case "ST": {
						// Last throws InvalidOperationException if no SS row has been read yet.
						WordProcessingField symp = sr.Symptoms.Last().SymtomsComments;
						symp.Ien = parts["IEN"];
						symp.AddRow(parts["COMMENTS"]);
						break;
					}
					case "WT": {
						sr.Weight = parts["WEIGHT"];
						break;
					}
					// Reached only for registered keys that have no case here, such as HS, since
					// unregistered keys have already thrown above.
					default: break;
				}
			}
			return sr;
		}

		/// <summary>
		/// Maps each record key to a map from field name to piece index, so rows can be read by
		/// name instead of by position.
		/// </summary>
		private class KeyedRecords
		{
			private Dictionary<string, Dictionary<string, int>> _indexes =
				new Dictionary<string, Dictionary<string, int>>();

			/// <summary>
			/// Builds a name-to-value map for one split row. For example, the pieces "WT" and "150"
			/// give WEIGHT → "150". Pieces beyond the layout are ignored.
			/// </summary>
			public Dictionary<string, string> GetKeyedValues(string[] parts) {
				string key = parts[0];
				var vals = new Dictionary<string, string>();
				var idxs = _indexes[key];
				foreach (var kv in idxs) {
					vals.Add(kv.Key, parts[kv.Value]);
				}
				return vals;
			}

			/// <summary>
			/// Piece 0 becomes the key and pieces 1 onward become field names at their own indexes.
			/// A repeated field name in one layout would throw.
			/// </summary>
			public void AddKeyedRecord(string s) {
				string[] parts = s.Split('^');
				string key = parts[0];
				var keyMap = new Dictionary<string, int>();
				_indexes.Add(key, keyMap);
				for (int i = 1; i < parts.Length; i++) {
					keyMap.Add(parts[i], i);
				}
			}
		}

		/// <summary>
		/// With only a key given, the joined row is just that key, for example "AT", which is how
		/// empty sections are written.
		/// </summary>
		private static void AddRecRow(IList<string> recRows, params string[] rowData) {
			var row = string.Join("^", rowData);
			recRows.Add(row);

		}
		/// <summary>
		/// A missing date becomes an empty piece instead of a formatted date.
		/// </summary>
		private static string DateToFMDate(DateTime? date) {
			if (!date.HasValue) { return ""; }
			string fm_date = DateToFMDate(date.Value);
			return fm_date;
		}
		private static string DateToFMDate(DateTime date) {
			return DateFunctions.DateToFMDateStr(date);
		}

		/// <summary>
		/// Besides building rows, this method changes its input. It rewrites the Ien of removed
		/// original children and inserts those children back into the record's collections.
		/// </summary>
		internal static IList<string> ToRecords(StrokeRecord record) {
			var records = new List<string>();
			string fmStrokeArrivalDateTime = DateToFMDate(record.ArrivalDateTime);
			string fmStrokeEventDateTime = DateToFMDate(record.EventDateTime);
			// The A row written here carries arrival, handedness code, visit, clinic, provider and
			// event pieces in that order, with no patient name piece.
			AddRecRow(records, "A", fmStrokeArrivalDateTime, record.Handedness.Code,
				record.Visit.Ien, record.Clinic.Ien, record.EncounterProvider.Ien, fmStrokeEventDateTime);

			var rows = record.ArrivalDateTimeComments.GetRows();
			// Each comment line becomes its own AT row. When there are no lines, a bare AT row is
			// written instead.
			if (rows.Length > 0) {
				foreach (string c in record.ArrivalDateTimeComments.GetRows()) {
					AddRecRow(records, "AT", c);
				}
			} else {
				AddRecRow(records, "AT");
			}
			// Only one branch is taken, so Initiated wins over Declined. If no flag is set, no F
			// row is written at all.
			if (record.IsFibrinolyticTherapyInitiated) {
				AddRecRow(records, "F", DateToFMDate(record.FibrinolyticTherapyStatusDateTime), "", "");
			} else if (record.IsFibrinolyticTherapyDeclined) {
				AddRecRow(records, "F", "", DateToFMDate(record.FibrinolyticTherapyStatusDateTime), _plRepo.GetReasonSnomed(record.DidNotInitFibrinolyticTherapyReason));
			} else if (record.None) {
				AddRecRow(records, "F", "", "", "");
			}

			rows = record.FibrinolyticTherapyComments.GetRows();
			if (rows.Length > 0) {
				foreach (string c in record.FibrinolyticTherapyComments.GetRows()) {
					AddRecRow(records, "FT", c);
				}
			} else {
				AddRecRow(records, "FT");
			}

			{
				var sterm = record.StrokeScaleRecords;

				// Stroke scale items are matched by Ien. An original item missing from the copy is
				// marked by prefixing "@" and appended so that it is still written.
				if (record._originalStrokeScaleRecords != null) {
					foreach (var ss in record._originalStrokeScaleRecords) {
						if (!sterm.Any(nss => { return nss.Ien == ss.Ien; })) {
							ss.Ien = "@" + ss.Ien;
							record.StrokeScaleRecords.Add(ss);
						}
					}
				}
				// An Ien such as "@12" splits into "" and "12". The row then gets "12" as its IEN
				// piece and "@" in its fourth piece, which marks it as deleted.
				foreach (var requis in record.StrokeScaleRecords) {

					string[] iens = new string[2];
					if (!string.IsNullOrEmpty(requis.Ien) && requis.Ien.Contains('@')) {
						var iparts = requis.Ien.Split('@');
						iens[0] = iparts[1];
						iens[1] = "@";
					} else {
						iens[0] = requis.Ien;
						iens[1] = string.Empty;
					}

					// FormatStrokeScore is applied only to the motor, limb ataxia and dysarthria
					// scores. The other scores are written as they are.
					AddRecRow(records, "N", iens[0], requis.NihStrokeScale, DateToFMDate(requis.EventDateTime), iens[1],
						requis["LOC"].Answer.Score, requis["LOCquestions"].Answer.Score, requis["LOCcommands"].Answer.Score,
						requis["StrokeScale2BestGaze"].Answer.Score, requis["Visual"].Answer.Score, requis["StrokeScaleFacialPalsy"].Answer.Score,
						FormatStrokeScore(requis["MotorArmLeft"].Answer.Score), FormatStrokeScore(requis["MotorArmRight"].Answer.Score), 
						FormatStrokeScore(requis["MotorLegRight"].Answer.Score), FormatStrokeScore(requis["MotorLegLeft"].Answer.Score), 
						FormatStrokeScore(requis["LimbAtaxia"].Answer.Score),
						requis["Sensory"].Answer.Score, requis["BestLanguage"].Answer.Score, FormatStrokeScore(requis["Dysarthria"].Answer.Score),
						requis["ExtinctionInattention"].Answer.Score);
					//empty answer comments
					if (!string.IsNullOrEmpty(requis["MotorArmLeft"].AnswerComments) || !string.IsNullOrEmpty(requis["MotorArmRight"].AnswerComments)) {
						// If either motor arm comment is present, both are written after an empty
						// second piece. Otherwise a bare MA row is written.
						AddRecRow(records, "MA", string.Empty, requis["MotorArmLeft"].AnswerComments, requis["MotorArmRight"].AnswerComments);
					} else {
						AddRecRow(records, "MA");
					}

					if (!string.IsNullOrEmpty(requis["MotorLegRight"].AnswerComments) || !string.IsNullOrEmpty(requis["MotorLegLeft"].AnswerComments)) {
						// The leg comments are written right first, then left.
						AddRecRow(records, "ML", string.Empty, requis["MotorLegRight"].AnswerComments, requis["MotorLegLeft"].AnswerComments);
					} else {
						AddRecRow(records, "ML");
					}

					if (!string.IsNullOrEmpty(requis["LimbAtaxia"].AnswerComments)) {
						AddRecRow(records, "LA", string.Empty, requis["LimbAtaxia"].AnswerComments);
					} else {
						// Adding the bare key directly gives the same row as AddRecRow with no
						// data pieces.
						records.Add("LA");
					}

					if (!string.IsNullOrEmpty(requis["Dysarthria"].AnswerComments)) {
						AddRecRow(records, "DY", string.Empty, requis["Dysarthria"].AnswerComments);
					} else {
						records.Add("DY");
					}
				}

				var oldRecs = record.ProtocolStandingOrders;

				// Protocols are matched by Index. A removed original gets "@" appended to its Ien
				// and is reinserted either at the front or just after the item whose Index is one
				// lower.
				if (record._originalProtocolStandingOrders != null) {
					foreach (var op in record._originalProtocolStandingOrders) {
						if (!oldRecs.Any(np => { return np.Index == op.Index; })) {
							op.Ien += "@";
							if (op.Index == 0) {
								record.ProtocolStandingOrders.Insert(0, op);
								continue;
							} else {
								// For example, with originals 0, 1 and 2 and a current list of 0
								// and 2, original 1 goes right after item 0. First throws
								// InvalidOperationException if that predecessor is also absent.
								var tp = record.ProtocolStandingOrders.First(prevProt => { return prevProt.Index == op.Index - 1; });
								record.ProtocolStandingOrders.Insert(record.ProtocolStandingOrders.IndexOf(tp) + 1, op);
							}
						}
					}
				}
				// Deleted is true when the Ien ends with the "@" added above, and such protocols
				// still get their P row.
				foreach (var nw in from prot in record.ProtocolStandingOrders select new { deleted = !string.IsNullOrEmpty(prot.Ien) && prot.Ien.EndsWith("@"), prot }) {
					var prot = nw.prot;
					AddRecRow(records, "P", prot.Ien, prot.ProtocolStandingOrders, DateToFMDate(prot.EventDateTime));

					var scommIen = prot.StandingOrderComment.Ien;
					//dont add comments for deleted items
					if (!nw.deleted) {
						// Only protocols that are not deleted get PT comment rows, and a bare PT
						// row is written when there are no comment lines.
						rows = prot.StandingOrderComment.GetRows();

						if (rows.Length > 0) {
							foreach (string s in prot.StandingOrderComment.GetRows()) {
								AddRecRow(records, "PT", scommIen, s);
							}
						} else {
							AddRecRow(records, "PT");
						}
					}
				}
				var symOriginals = record.Symptoms;

				// Symptoms use the same Index-based deletion and reinsertion as protocols, with
				// the "@" appended to Ien.
				if (record._originalSymptoms != null) {
					foreach (var ss in record._originalSymptoms) {
						if (!symOriginals.Any(nss => { return nss.Index == ss.Index; })) {
							ss.Ien += "@";
							if (ss.Index == 0) {
								record.Symptoms.Insert(0, ss);
								continue;
							} else {
								var tss = record.Symptoms.First(prevSym => { return prevSym.Index == ss.Index - 1; });
								record.Symptoms.Insert(record.Symptoms.IndexOf(tss) + 1, ss);
							}
						}
					}
				}
				// The SS row carries Ien, description ID, SNOMED code, preferred term, the
				// witnessed flag as 1 or 0, witness, witness time, baseline state and baseline
				// time.
				foreach (var nw in from i in record.Symptoms
										 select new { deleted = !string.IsNullOrEmpty(i.Ien) && i.Ien.EndsWith("@"), symptom = i }) {
					var symptom = nw.symptom;
					AddRecRow(records, "SS", symptom.Ien, symptom.Symptom.DescriptionID,
						symptom.Symptom.SNOMEDCode, symptom.Symptom.PreferredTerm, symptom.Witnessed ? "1" : "0",
						symptom.WitnessedBy, DateToFMDate(symptom.WitnessedDateTime), symptom.BaselineState, DateToFMDate(symptom.BaselineStateDateTime));

					//dont add comments for deleted items
					if (!nw.deleted) {

						// Comment rows carry the comment field's own Ien. They are skipped for
						// deleted symptoms.
						var scommIen = symptom.SymtomsComments.Ien;
						rows = symptom.SymtomsComments.GetRows();
						if (rows.Length > 0) {
							foreach (string s in symptom.SymtomsComments.GetRows()) {
								AddRecRow(records, "ST", scommIen, s);
							}
						} else {
							AddRecRow(records, "ST");
						}
					}

				}
				return records;
			}
		}

		/// <summary>
		/// Converts the "UN" score to an empty piece and leaves every other value unchanged.
		/// </summary>
		static private string FormatStrokeScore(string p) {
			return p == "UN" ? string.Empty : p;
		}

		#endregion

		public string Ien {
			get;
			set;
		}

		public bool IsLocked {
			get;
			set;
		}
		public StringId Patient {
			get;
			set;
		}

		public Visit Visit {
			get;
			set;
		}

		private DateTime? _onsetArrivalDate;
		/// <summary>
		/// Raises a change notification on each set so bound views refresh.
		/// </summary>
		public DateTime? ArrivalDateTime {
			get {
				return _onsetArrivalDate;
			}
			set {
				_onsetArrivalDate = value;
				NotifyPropertyChanged("ArrivalDateTime");
			}
		}

		public WordProcessingField ArrivalDateTimeComments {
			get;
			private set;
		}
		public Handedness Handedness {
			get;
			set;
		}
		/// <summary>
		/// Clinic and EncounterProvider have no storage of their own. They throw
		/// NullReferenceException if Visit is null, and the constructor does not create a Visit.
		/// </summary>
		public StringId Clinic {
			get { return Visit.Location; }
			set { Visit.Location = value; }
		}
		public StringId EncounterProvider {
			get { return Visit.Provider; }
			set { Visit.Provider = value; }
		}
		private DateTime? _eventDateTime;
		public DateTime? EventDateTime {
			get {
				return _eventDateTime;
			}
			set {
				_eventDateTime = value;
				NotifyPropertyChanged("EventDateTime");
			}
		}
		//section F
		private Boolean _isFibrinolyticTherapyInitiated;
		/// <summary>
		/// Setting true makes Initiated the only active status. Setting false turns both Declined
		/// and None on.
		/// </summary>
		public bool IsFibrinolyticTherapyInitiated {
			get {
				return _isFibrinolyticTherapyInitiated;
			}
			set {
				_isFibrinolyticTherapyInitiated = value;
				_isFibrinolyticTherapyDeclined = !value;
				_none = !value;
				NotifyPropertyChanged("IsFibrinolyticTherapyInitiated");
				NotifyPropertyChanged("IsFibrinolyticTherapyDeclined");
				NotifyPropertyChanged("None");
			}
		}
		private Boolean _isFibrinolyticTherapyDeclined;
		/// <summary>
		/// Mirrors the Initiated setter: true clears the other two flags, and false sets both of
		/// them.
		/// </summary>
		public bool IsFibrinolyticTherapyDeclined {
			get {
				return _isFibrinolyticTherapyDeclined;
			}
			set {
				_isFibrinolyticTherapyDeclined = value;
				_isFibrinolyticTherapyInitiated = !value;
				_none = !value;
				NotifyPropertyChanged("IsFibrinolyticTherapyDeclined");
				NotifyPropertyChanged("IsFibrinolyticTherapyInitiated");
				NotifyPropertyChanged("None");
			}
		}
		private bool _none;
		/// <summary>
		/// Setting true also clears the status time, the reason and the comment text. Both other
		/// flags are always set to the opposite of the value.
		/// </summary>
		public bool None {
			get {
				return _none;
			}
			set {
				_none = value;
				if (value) {
					//Clear them out if None
					FibrinolyticTherapyStatusDateTime = null;
					DidNotInitFibrinolyticTherapyReason = null;
					FibrinolyticTherapyComments.Value = string.Empty;
				}
				_isFibrinolyticTherapyDeclined = !value;
				_isFibrinolyticTherapyInitiated = !value;
				NotifyPropertyChanged("None");
				NotifyPropertyChanged("IsFibrinolyticTherapyDeclined");
				NotifyPropertyChanged("IsFibrinolyticTherapyInitiated");
				NotifyPropertyChanged("FibrinolyticTherapyComments");
			}
		}
		private DateTime? _fibrinolyticTherapyStatusDateTime;
		public DateTime? FibrinolyticTherapyStatusDateTime {
			get {
				return _fibrinolyticTherapyStatusDateTime;
			}
			set {
				_fibrinolyticTherapyStatusDateTime = value;
				NotifyPropertyChanged("FibrinolyticTherapyStatusDateTime");
			}
		}

		private string _didNotInitFibrinolyticTherapyReason;
		public string DidNotInitFibrinolyticTherapyReason {
			get {
				return _didNotInitFibrinolyticTherapyReason;
			}
			set {
				_didNotInitFibrinolyticTherapyReason = value;
				NotifyPropertyChanged("DidNotInitFibrinolyticTherapyReason");
			}
		}
		public WordProcessingField FibrinolyticTherapyComments {
			get;
			private set;
		}
		public ObservableCollection<StrokeScaleRecord> StrokeScaleRecords {
			get;
			private set;
		}
		public ObservableCollection<ProtocolRecord> ProtocolStandingOrders {
			get;
			private set;
		}
		public ObservableCollection<StrokeSymptom> Symptoms {
			get;
			private set;
		}

		public string Weight {
			get;
			set;
		}

		/// <summary>
		/// FibrinolyticTherapyComments must exist before None = true runs, because the None setter
		/// clears that field's Value.
		/// </summary>
		public StrokeRecord() {
			ArrivalDateTimeComments = new WordProcessingField();
			FibrinolyticTherapyComments = new WordProcessingField();
			StrokeScaleRecords = new ObservableCollection<StrokeScaleRecord>();
			ProtocolStandingOrders = new ObservableCollection<ProtocolRecord>();
			Symptoms = new ObservableCollection<StrokeSymptom>();
			Handedness = Handedness.Unknown;
			None = true;
		}

		/// <summary>
		/// A shallow copy: it shares Visit and every child item, puts the children into new
		/// collections, and records the source collections so ToRecords can detect removals.
		/// </summary>
		public StrokeRecord Clone() {
			// The nested initializers fill the comment fields that the constructor created. The
			// flag fields are set directly so the linked setters cannot reset each other, and
			// Visit is set before Clinic because Clinic writes through Visit.
			var newSr = new StrokeRecord() {
				Ien = Ien,
				IsLocked = IsLocked,
				Patient = Patient,
				Visit = Visit,
				Clinic = Clinic,
				ArrivalDateTime = ArrivalDateTime,
				ArrivalDateTimeComments =  {
					Value = ArrivalDateTimeComments.Value,
					Ien = ArrivalDateTimeComments.Ien
				},
				Handedness = Handedness,
				EncounterProvider = EncounterProvider,
				EventDateTime = EventDateTime,
				_isFibrinolyticTherapyInitiated = IsFibrinolyticTherapyInitiated,
				_isFibrinolyticTherapyDeclined = IsFibrinolyticTherapyDeclined,
				_none = None,
				FibrinolyticTherapyStatusDateTime = FibrinolyticTherapyStatusDateTime,
				DidNotInitFibrinolyticTherapyReason = DidNotInitFibrinolyticTherapyReason,
				FibrinolyticTherapyComments = 
				{
					Ien = FibrinolyticTherapyComments.Ien,
					Value = FibrinolyticTherapyComments.Value
				}
			};

			foreach (var ss in StrokeScaleRecords) {
				newSr.StrokeScaleRecords.Add(ss);
			}
			// The source collection itself is kept, so later changes to the source remain visible
			// through this reference.
			newSr._originalStrokeScaleRecords = StrokeScaleRecords;
			foreach (var ss in ProtocolStandingOrders) {
				newSr.ProtocolStandingOrders.Add(ss);
			}
			newSr._originalProtocolStandingOrders = ProtocolStandingOrders;
			foreach (var ss in Symptoms) {
				newSr.Symptoms.Add(ss);
				// Marks each shared symptom's picklist entry as checked, which also affects the
				// source record since the objects are shared.
				ss.Symptom.IsChecked = true;
			}
			newSr._originalSymptoms = Symptoms;
			newSr.Weight = Weight;
			return newSr;
		}
	}
}
