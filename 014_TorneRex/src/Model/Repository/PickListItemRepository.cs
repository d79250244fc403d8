/*
 * Keeps process-wide pick-list data (symptoms, providers, medication reasons, stroke protocols and
 * score questions) in static fields and hands it out through a single shared instance. Init must
 * run first because it stores the RPC client and builds the XParRepository that the loaders use.
 * Load then fills every collection, four from RPC calls and the questions from an XML resource.
 * The getters only read that static state, so the dictionary-based getters throw a
 * NullReferenceException if called before Load, and GetProtocols and GetQuestions return null.
 */
using TorneRex.Interface.Rpc;
using TorneRex.VueCentric.Rpc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Linq;

namespace TorneRex.Model.Repository
{
    public class PickListItemRepository
    {
        /// <summary>
        /// Keyed by SNOMED code, so a repeated code in the RPC result makes Add throw during
        /// LoadSymptoms.
        /// </summary>
        private static Dictionary<string, Symptom> _symptoms;
        private static Dictionary<string, Reason> _reasons;
        private static Dictionary<string, StringId> _providers;
        private static IRpcClient _rpcClient;
        /// <summary>
        /// Every field is static, so all callers of Get share the same loaded data and one Load
        /// refreshes it for everyone.
        /// </summary>
        private static readonly PickListItemRepository _instance = new PickListItemRepository();
        private static List<ScoreQuestion> _questions;
        private static List<String> _protocols;
        private static XParRepository _xparRepo;

        private PickListItemRepository() { }

        /// <summary>
        /// Must precede Load, since every loader except LoadQuestions dereferences _rpcClient or
        /// _xparRepo.
        /// </summary>
        public static void Init(IRpcClient rpcClient)
        {
            _rpcClient = rpcClient;
            _xparRepo = new XParRepository(rpcClient);
        }

        /// <summary>
        /// Each loader replaces its collection wholesale. Only LoadReasons catches its own
        /// exceptions, so a failure in any other loader stops the loaders after it and leaves their
        /// collections unchanged.
        /// </summary>
        public static void Load()
        {
            LoadSymptoms();
            LoadProviders();
            LoadReasons();
            LoadQuestions();
            LoadProtocols();
        }

        public static PickListItemRepository Get()
        {
            return _instance;
        }

        public IList<Symptom> GetSymptoms()
        {
            // ToList builds a new list on each call, so callers can change it without touching the
            // cache. Dictionary value order is not guaranteed.
            List<Symptom> lst = _symptoms.Values.ToList();
            return lst;
        }

        public IList<Reason> GetReasons()
        {
            List<Reason> lst = _reasons.Values.ToList();
            return lst;
        }

        /// <summary>
        /// Linear, case-sensitive scan on the term that returns the first match's code, or null
        /// when nothing matches.
        /// </summary>
        public string GetReasonSnomed(string name)
        {
            string sno = null;
            foreach (Reason r in GetReasons())
            {
                if (r.ReasonTerm == name)
                {
                    sno = r.SNOMEDCode;
                    break;
                }
            }
            return sno;
        }

        /// <summary>
        /// Because the dictionary key is the SNOMED code, this scan finds the same entry as a key
        /// lookup would. It returns null when the code is absent.
        /// </summary>
        public string getReasonPreferredTerm(string code)
        {
            string pt = null;
            foreach (Reason r in GetReasons())
            {
                if (r.SNOMEDCode == code)
                {
                    pt = r.ReasonTerm;
                    break;
                }
            }
            return pt;
        }

        /// <summary>
        /// Returns null for an unknown code. A null code makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public Symptom GetSymptom(string code)
        {
            Symptom s = null;
            if (_symptoms.ContainsKey(code))
            {
                s = _symptoms[code];
            }
            return s;
        }

        public IList<StringId> GetProviders()
        {
            List<StringId> lst = null;
            lst = _providers.Values.ToList();
            return lst;
        }

        public StringId GetProvider(string providerId)
        {
            StringId p = null;
            if (_providers.ContainsKey(providerId))
            {
                p = _providers[providerId];
            }
            return p;
        }

        /// <summary>
        /// Returns the cached list itself, so a caller that modifies it changes what every other
        /// caller sees.
        /// </summary>
        public IList<string> GetProtocols()
        {
            return _protocols;
        }

        public IList<ScoreQuestion> GetQuestions()
        {
            return _questions;
        }

        private static void LoadProtocols()
        {
            List<string> protocols = new List<string>();
            IList<string> lines = _xparRepo.GetList("FENBEBEX V STROKE PROTOCOLS", "ALL");

            foreach (string line in lines)
            {
                // Lines are caret-delimited and the second piece is kept, so "x^Protocol A" yields
                // "Protocol A". A line with no caret throws IndexOutOfRangeException.
                String[] pieces = line.Split('^');
                protocols.Add(pieces[1]);
            }
            _protocols = protocols;
        }

        private static void LoadSymptoms()
        {
            Dictionary<string, Symptom> symptoms = new Dictionary<string, Symptom>();
            Symptom s;
            IList<string> lines = _rpcClient.CallList("BGOSNLK SUBSET", "EHR V STROKE NEURO SYMPTOMS");

            foreach (string line in lines)
            {
                var pieces = line.Split('^');
                s = new Symptom();
                // Pieces are read by position in the order term, description id, SNOMED code, ICD
                // code, and a line with fewer than four pieces throws.
                s.PreferredTerm = pieces[0];
                s.DescriptionID = pieces[1];
                s.SNOMEDCode = pieces[2];
                s.ICDCode = pieces[3];
                symptoms.Add(s.SNOMEDCode, s);
            }
            _symptoms = symptoms;
        }

        private static void LoadReasons()
        {
            var reasons = new Dictionary<string, Reason>();
            Reason r;
            try
            {
                IList<string> lines = _rpcClient.CallList("BGOREF GETREA", "Medication/Drug");

                foreach (string line in lines)
                {
                    var pieces = line.Split('^');
                    r = new Reason();
                    r.SNOMEDCode = pieces[0];
                    r.ReasonTerm = pieces[1];
                    // A repeated SNOMED code throws here, and the catch below handles it.
                    reasons.Add(r.SNOMEDCode, r);
                }
            }
            catch (Exception ex)
            {
                // After an error the message is shown and the reasons added before the failure are
                // still stored below, so the list can be partial rather than missing.
                MessageBox.Show(ex.Message);
            }
            _reasons = reasons;
        }

        private static void LoadProviders()
        {
            Dictionary<string, StringId> providers = new Dictionary<string, StringId>();
            StringId p;
            IList<string> lines = _rpcClient.CallList("BEHOPTPL LISTSEL", "1");

            foreach (string line in lines)
            {
                p = new StringId(line.Split('^'));
                // Providers are keyed by the Ien of the StringId built from the split line, and a
                // repeated Ien throws.
                providers.Add(p.Ien, p);
            }
            _providers = providers;
        }

        private static void LoadQuestions()
        {
            List<ScoreQuestion> questions = new List<ScoreQuestion>();
            // Pack URI for a resource compiled into the TorneRex.Wpf assembly, read through the
            // WPF Application resource API.
            System.Uri resourceUri = new System.Uri(@"pack://application:,,,/TorneRex.Wpf;component/Resources/Data/questions.xml", UriKind.Absolute);

            StreamResourceInfo xml = Application.GetResourceStream(resourceUri);
            XDocument doc = XDocument.Load(new System.IO.StreamReader(xml.Stream));

            XElement xquestions = doc.Root;
            ScoreQuestion sq;
            ScoreAnswer sa;

            // questions
            foreach (XElement qelem in xquestions.Elements())
            {
                // Each child of the root is one question and must carry name, no, title and desc
                // attributes. A missing attribute gives a null XAttribute, and reading its Value
                // throws.
                sq = new ScoreQuestion(qelem.Attribute("name").Value);
                sq.Number = qelem.Attribute("no").Value;
                sq.Title = qelem.Attribute("title").Value;
                sq.Description = qelem.Attribute("desc").Value;

                foreach (XElement aelem in qelem.Elements())
                {
                    sa = new ScoreAnswer();
                    // Each child of a question becomes one answer, and answers keep their document
                    // order.
                    sa.Score = aelem.Attribute("score").Value;
                    sa.Description = aelem.Attribute("desc").Value;
                    sq.Answers.Add(sa);
                }
                questions.Add(sq);
            }
            _questions = questions;
        }
    }
}
