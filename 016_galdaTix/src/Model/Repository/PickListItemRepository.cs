/*
 * Caches the pick-list data (symptoms, EKG findings, medication reasons, providers and protocols),
 * each fetched over RPC as caret-delimited rows and parsed into static dictionaries or lists. Init
 * must run first to store the RPC client and build the XPar repository, then Load fills every
 * cache in turn. The single instance from Get reads those shared statics. Symptoms and EKG
 * findings are refetched on each list request. Reasons, providers and protocols are read only from
 * what Load stored, so they stay null until Load runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TorneRex.Interface.Rpc;
using TorneRex.VueCentric.Rpc;
using Symptom = TorneRex.Model.Symptom;

namespace galdaTix.Model.Repository
{
	public class PickListItemRepository
	{
		/// <summary>
		/// Keyed by SNOMED code; LoadSymptoms replaces the whole dictionary rather than updating it
		/// in place.
		/// </summary>
		private static Dictionary<string, Symptom> _symptoms;
		private static Dictionary<string, Reason> _reasons;
		private static Dictionary<string, EKGFinding> _ekgFindings;
		/// <summary>
		/// Keyed by each provider's IEN as parsed by StringId.
		/// </summary>
		private static Dictionary<string, StringId> _providers;
		private static IXParRepository _xparRepo;
		private static IRpcClient _rpcClient;
		private static readonly PickListItemRepository Instance;
		private static IList<string> _protocols;

		static PickListItemRepository()
		{
			Instance = new PickListItemRepository();
		}

		private PickListItemRepository()
		{
		}

		public static void Init(IRpcClient rpcClient)
		{
			_rpcClient = rpcClient;
			_xparRepo = new XParRepository(rpcClient);
		}

		public static void Load()
		{
			LoadEKGFindings();
			LoadSymptoms();
			LoadReasons();
			LoadProviders();
			LoadProtocols();
		}

		public static PickListItemRepository Get()
		{
			return Instance;
		}

		public IList<Symptom> GetSymptoms()
		{
			// Refetches over RPC on every call, so each call costs a round trip and reflects the
			// server's current subset.
			LoadSymptoms();
			return _symptoms.Values.ToList();
		}

		public Symptom GetSymptom(string code)
		{
			if (_symptoms.ContainsKey(code))
				return _symptoms[code];
			return null;
		}

		public string GetReasonSnomed(string name)
		{
			// Exact, case-sensitive match on the term; returns the first matching reason's code,
			// or null when none match.
			return GetReasons().Where(x => x.ReasonTerm == name).Select(x => x.SNOMEDCode).FirstOrDefault();
		}

		public string GetReasonPreferredTerm(string code)
		{
			return GetReasons().Where(x => x.SNOMEDCode == code).Select(x => x.ReasonTerm).FirstOrDefault();
		}

		public IList<Reason> GetReasons()
		{
			return _reasons.Values.ToList();
		}

		public static IList<EKGFinding> GetEKGFindings()
		{
			LoadEKGFindings();
			return _ekgFindings.Values.ToList();
		}

		public EKGFinding GetEKGFinding(string code)
		{
			if (_ekgFindings.ContainsKey(code))
				return _ekgFindings[code];
			return null;
		}

		public static IList<StringId> GetProviders(string startFrom, int direction, int maxRows)
		{
			var list = new List<StringId>();
			try
			{
				// Pages through the list from startFrom; a maxRows of -1 sends an empty count,
				// while 50 sends "50".
				IList<string> providers = _rpcClient.CallList("BEHOPTPL LISTSEL", "1", startFrom, direction, maxRows == -1 ? "" : maxRows.ToString());
				// A blank entry always heads the returned list, ahead of any fetched rows.
				list.Add(new StringId("",""));
				foreach (string provider in providers)
				{
					var temp = new StringId(provider.Split('^'));
					list.Add(temp);
				}
			}
			catch (Exception ex)
			{
				// On failure the error is shown and the list holds whatever was added before the
				// exception, possibly just the blank entry.
				MessageBox.Show("GetProviders error " + ex.Message, "GetProviders Error");
			}
			return list;
		}

		
		public StringId GetProvider(string providerId)
		{
			if (_providers.ContainsKey(providerId))
				return _providers[providerId];
			return null;
		}

		
		public IList<string> GetProtocols()
		{
			return _protocols;
		}

		//========================================================
		private static void LoadSymptoms()
		{
			var symptoms = new Dictionary<string, Symptom>();
			IList<string> symptomList = _rpcClient.CallList("BGOSNLK SUBSET", "EHR V AMI CHEST PAIN");
			foreach (string chest in symptomList)
			{
				string[] s = chest.Split('^');
				// Rows are parsed by position: for "A^B^C^D" the term is A, the description ID B,
				// the SNOMED code C and the ICD code D, and the entry is keyed by C.
				var tempSymptom = new Symptom {PreferredTerm = s[0], DescriptionID = s[1], SNOMEDCode = s[2], ICDCode = s[3]};
				// Dictionary.Add throws on a repeated SNOMED code; with no catch here the
				// exception propagates and the previous cache stays in place.
				symptoms.Add(tempSymptom.SNOMEDCode, tempSymptom);
			}
			_symptoms = symptoms;
		}

		private static void LoadReasons()
		{
			var tempDict = new Dictionary<string, Reason>();
			try
			{

				IList<string> reasonList = _rpcClient.CallList("BGOREF GETREA" , "Medication/Drug");
				foreach (string reason in reasonList)
				{
					string[] r = reason.Split('^');
					var tempReason = new Reason {SNOMEDCode = r[0], ReasonTerm = r[1]};
					tempDict.Add(tempReason.SNOMEDCode, tempReason);
				}

			}
			catch (Exception ex)
			{
				// Failures here are shown and swallowed, and the partly built dictionary still
				// replaces the cache below.
				MessageBox.Show(ex.Message);
			}
			_reasons = tempDict;
		}

		private static void LoadEKGFindings()
		{
			var findings = new Dictionary<string, EKGFinding>();
			IList<string> findingList = _rpcClient.CallList("BGOSNLK SUBSET", "EHR V AMI EKG FINDINGS");
			foreach (string finding in findingList)
			{
				string[] s = finding.Split('^');
				var tempFinding = new EKGFinding {Description = s[0], DescriptionCode = s[1], SNOMEDCode = s[2], ICDCode = s[3]};
				findings.Add(tempFinding.SNOMEDCode, tempFinding);
			}
			_ekgFindings = findings;
		}

		private static void LoadProviders()
		{
			var tempList = new Dictionary<string, StringId>();
			IList<string> providers = _rpcClient.CallList("BEHOPTPL LISTSEL", "1");
			foreach (string provider in providers)
			{
				var temp = new StringId(provider.Split('^'));
				tempList.Add(temp.IEN, temp);
			}
			_providers = tempList;
		}

		private static void LoadProtocols()
		{
			var list = new List<string>();
			IList<string> protocols = _xparRepo.GetList("FENBEBEX V AMI PROTOCOLS", "ALL");
			foreach (string protocol in protocols)
			{
				string[] vals = protocol.Split('^');
				// Keeps only the second caret field of each protocol row; for "X^Y" that is Y.
				list.Add(vals[1]);
			}
			_protocols = list;
		}

	}
}
