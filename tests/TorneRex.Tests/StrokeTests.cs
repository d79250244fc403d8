/*
 * Tests the stroke records app through its repository, records and dialog view models instead of
 * its views. Start seeds the container with canned RPC replies, prepares the RPC client, logger,
 * pick lists and score questions the way the main view model does, and returns a StrokeRepository.
 * Each test then reads or writes records through that repository, or drives a dialog view model.
 * Assertions check either the objects built from the replies or the arguments the stubbed server
 * recorded for BGOVSTR SET, DEL and BEHOENCX FETCH.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Host;
using HostStandIn;
using SELNONEX;
using TorneRex.Interface.Model;
using TorneRex.Model;
using TorneRex.Model.Repository;
using TorneRex.ViewModel;
using TorneRex.VueCentric.Logging;
using TorneRex.VueCentric.Rpc;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The stroke records app (014) below its WPF views, which do not run under Mono: the repository,
    /// the records and the dialogs' view models, as MainViewModel calls them.
    /// </summary>
    public class StrokeTests
    {
        /// <summary>
        /// Each rpc section is keyed by RPC name, with its arguments after the bar. The BGOVSTR GET
        /// reply gives a record count, then a header with IEN 301, then rows tagged A, AT, F, FT,
        /// N, MA, ML, LA, DY, P, PT, SS, ST and WT that fill the record's parts. The symptom subset
        /// rows carry a term and its codes, and the symptoms are matched later by SNOMED code.
        /// </summary>
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "Name=DEMO,PATIENT", "[user]", "Handle=5",
            "[rpc BGOSNLK SUBSET|EHR V STROKE NEURO SYMPTOMS]",
            "Muscle weakness^43915011^26544005^R53.1", "Slurred speech^93014016^289195008^R47.81",
            "[rpc BEHOPTPL LISTSEL|1]", "5^PROVIDER,ONE", "6^PROVIDER,TWO",
            "[rpc CIAVMRPC GETPARLI|FENBEBEX V STROKE PROTOCOLS|ALL]", "1^tPA protocol", "2^Stroke unit admission",
            "[rpc BGOVSTR GET]", "1", "301^15^0",
            "A^3261214.093^DEMO,PATIENT^5001^R^44^5^3261214.0815",
            "AT^Arrived by ambulance",
            "F^3261214.1^^^^^^",
            "FT^Consent given",
            "N^71^1^3261214.09^5^1^0^0^1^0^1^^2^0^1^0^1^0^1^0^8",
            "MA^Amputated^", "ML^^", "LA^", "DY^",
            "P^81^tPA protocol^3261214.1005^^",
            "PT^82^Given at 10:05",
            "SS^91^26544005^Muscle weakness^43915011^^3261214.093^5^1^SPOUSE^3261214.08^^",
            "ST^92^Left side",
            "WT^80",
            "[rpc BEHOENCX FETCH]", "1^^^^^5002^^0",
        };

        /// <summary>
        /// Name and IEN of the patient; the IEN "8" is what BGOVSTR GET and BEHOENCX FETCH receive.
        /// </summary>
        private static readonly StringId Patient = new StringId("DEMO,PATIENT", "8");

        /// <summary>
        /// Starts a session on the data and sets the repositories up as MainViewModel does. Load()
        /// also reads the reasons and the questions through WPF (MessageBox, pack URI), which Mono
        /// lacks: the other loaders run as Load runs them, and questions.xml is read from the app's WPF
        /// resources as LoadQuestions reads it.
        /// </summary>
        private static StrokeRepository Start(params string[] more)
        {
            Container.StartWith(Data.Concat(more).ToArray());
            var rpc = new RpcClient(CSS_SessionClass.Current);
            Logger.Init(CSS_SessionClass.Current);
            PickListItemRepository.Init(rpc);
            // The loaders are private and static, so they are found and run by reflection with no
            // arguments, in the same order every time.
            foreach (string loader in new[] { "LoadSymptoms", "LoadProviders", "LoadProtocols" })
                typeof(PickListItemRepository).GetMethod(loader, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            XDocument questions;
            // The compiled WPF resources are opened as a ResourceSet from the model's assembly,
            // and questions.xml is read from it as a stream.
            using (var wpfResources = new ResourceSet(typeof(StrokeRecord).Assembly.GetManifestResourceStream("TorneRex.Wpf.g.resources")))
                questions = XDocument.Load((Stream)wpfResources.GetObject("resources/data/questions.xml"));
            foreach (XElement q in questions.Root.Elements())
            {
                // Each question element becomes a ScoreQuestion, and each child element becomes an
                // answer with the XML's score and desc. The score tests look these scores up,
                // including "UN".
                var question = new ScoreQuestion(q.Attribute("name").Value) { Title = q.Attribute("title").Value };
                foreach (XElement a in q.Elements())
                    question.Answers.Add(new ScoreAnswer { Score = a.Attribute("score").Value, Description = a.Attribute("desc").Value });
            }
            return new StrokeRepository(rpc, Logger.Get());
        }

        /// <summary>
        /// Returns the latest recorded call with that name, so a test reads the arguments of its
        /// own most recent save or delete.
        /// </summary>
        private static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        private static string[] Rows(RpcCall call)
        {
            // BGOSTR SET sends its rows as one parenthesized, comma-separated argument, so
            // "(^6,A^...)" splits into "^6", "A^...", and so on.
            return call.Args[0].Trim('(', ')').Split(',');
        }

        [Fact]
        public void Stroke_records_are_read_from_the_BGOVSTR_GET_rows()
        {
            StrokeRecord record = Start().GetStrokeRecords(Patient).Single();
            Assert.Equal("8", Last("BGOVSTR GET").Args[0]);
            Assert.Equal("301", record.Ien);
            Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 0), record.ArrivalDateTime);
            Assert.Equal(new DateTime(2026, 12, 14, 8, 15, 0), record.EventDateTime);
            Assert.Equal("Arrived by ambulance", record.ArrivalDateTimeComments.GetRows().Single());
            // The R in the A row becomes Handedness.Right, and provider IEN 5 resolves to a name
            // through the provider pick list.
            Assert.Same(Handedness.Right, record.Handedness);
            Assert.Equal("PROVIDER,ONE", record.EncounterProvider.Name);
            Assert.True(record.IsFibrinolyticTherapyInitiated);
            StrokeScaleRecord score = record.StrokeScaleRecords.Single();
            Assert.Equal(8, score.TotalStrokeScore);
            Assert.Equal("1", score["LOC"].Answer.Score);
            // MotorArmLeft reads as UN, and the MA row's text becomes its answer comment.
            Assert.Equal("UN", score["MotorArmLeft"].Answer.Score);
            Assert.Equal("Amputated", score["MotorArmLeft"].AnswerComments);
            Assert.Equal("Given at 10:05", record.ProtocolStandingOrders.Single().StandingOrderComment.GetRows().Single());
            StrokeSymptom symptom = record.Symptoms.Single();
            Assert.Equal("Muscle weakness", symptom.Symptom.PreferredTerm);
            Assert.Equal("SPOUSE", symptom.WitnessedBy);
            Assert.Equal("Left side", symptom.SymtomsComments.GetRows().Single());
        }

        [Fact]
        public void A_new_record_gets_its_visit_and_is_saved_as_SET_rows()
        {
            // A SET reply of "1" is read as success.
            StrokeRepository repository = Start("[rpc BGOVSTR SET]", "1");
            var record = new StrokeRecord
            {
                Patient = Patient,
                Visit = new Visit { VisitStr = "44;3261214.093;A", Location = new StringId("EMERGENCY", "44"), Provider = new StringId("PROVIDER,ONE", "5") },
                ArrivalDateTime = new DateTime(2026, 12, 14, 9, 30, 0),
                EventDateTime = new DateTime(2026, 12, 14, 8, 15, 0),
                Handedness = Handedness.Left
            };
            record.Symptoms.Add(new StrokeSymptom { Symptom = PickListItemRepository.Get().GetSymptom("289195008") });
            Assert.True(repository.AddStrokeRecord(record).StatusOk.Value);
            // A record without an IEN first fetches its visit with patient, visit string, provider
            // and "1"; the reply's 5002 then appears in the A row that is sent.
            Assert.Equal(new[] { "8", "44;3261214.093;A", "5", "1" }, Last("BEHOENCX FETCH").Args);
            // The header is the IEN, empty for a new record, then the count of rows after it: six
            // here. The AT, F, FT and ST rows are sent even when they carry no values.
            Assert.Equal(new[] { "^6", "A^3261214.093^L^5002^44^5^3261214.0815", "AT", "F^^^", "FT",
                "SS^^93014016^289195008^Slurred speech^0^^^^", "ST" }, Rows(Last("BGOVSTR SET")));
        }

        [Fact]
        public void Edit_works_on_a_clone_and_sends_what_was_removed_marked_deleted()
        {
            StrokeRepository repository = Start("[rpc BGOVSTR SET]", "1");
            StrokeRecord shown = repository.GetStrokeRecords(Patient).Single();
            // The edit goes to a clone, so the shown record still holds its symptom afterwards.
            StrokeRecord edited = shown.Clone();
            edited.StrokeScaleRecords.Clear();
            edited.Symptoms.Clear();
            edited.ProtocolStandingOrders[0].StandingOrderComment.Value = "Given at 10:10";
            Assert.True(repository.UpdateStrokeRecord(edited).StatusOk.Value);
            Assert.Single(shown.Symptoms);
            string[] rows = Rows(Last("BGOVSTR SET"));
            // For an existing record the header holds IEN 301 and the row count, excluding the
            // header itself.
            Assert.Equal("301^" + (rows.Length - 1), rows[0]);
            Assert.Contains("F^3261214.1^^", rows);
            // The removed scale record is sent with "@" in place of its value, and the read row's
            // trailing total is not sent back.
            Assert.Contains("N^71^1^3261214.09^@^1^0^0^1^0^1^^2^0^1^0^1^0^1^0", rows);
            // The MA comment read as "MA^Amputated^" is sent one piece further right.
            Assert.Contains("MA^^Amputated^", rows);
            Assert.Contains("PT^82^Given at 10:10", rows);
            // The removed symptom is sent last, with "@" after its IEN 91.
            Assert.Equal("SS^91@^43915011^26544005^Muscle weakness^1^SPOUSE^3261214.08^^", rows.Last());
        }

        [Fact]
        public void An_edited_protocol_comment_is_sent_under_its_IEN()
        {
            StrokeRepository repository = Start("[rpc BGOVSTR SET]", "1");
            StrokeRecord edited = repository.GetStrokeRecords(Patient).Single().Clone();
            ProtocolRecord protocol = edited.ProtocolStandingOrders[0].Clone();
            protocol.StandingOrderComment.Value = "Given at 10:10";
            // A cloned protocol placed back into the list still carries IEN 82, so the comment is
            // saved against the existing entry.
            edited.ProtocolStandingOrders[0] = protocol;
            Assert.True(repository.UpdateStrokeRecord(edited).StatusOk.Value);
            Assert.Contains("PT^82^Given at 10:10", Rows(Last("BGOVSTR SET")));
        }

        [Fact]
        public void A_reply_with_a_caret_is_an_error()
        {
            // A reply holding a caret is a failure, and the text after the caret becomes
            // ErrorMessage.
            StrokeRepository repository = Start("[rpc BGOVSTR SET]", "0^Record is locked");
            OperationResult result = repository.UpdateStrokeRecord(repository.GetStrokeRecords(Patient).Single().Clone());
            Assert.False(result.StatusOk.Value);
            Assert.Equal("Record is locked", result.ErrorMessage);
        }

        [Fact]
        public void Delete_sends_the_chosen_reason()
        {
            StrokeRepository repository = Start("[rpc BGOVSTR DEL]", "1");
            var vm = new StrokeDeleteViewModel { Record = repository.GetStrokeRecords(Patient).Single(), Reason = StrokeDeleteReason.Other };
            // With reason Other chosen, Save stays disabled until ReasonIfOther has text.
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.ReasonIfOther = "Wrong patient";
            bool? confirmed = null;
            vm.CloseCallback = go => confirmed = go;
            vm.SaveCommand.Execute(null);
            Assert.True(confirmed);
            repository.DeleteStrokeRecord(vm.Record, vm.Reason.Value, vm.ReasonIfOther);
            // The delete is sent as IEN, then 3 for Other, then the typed reason.
            Assert.Equal("301^3^Wrong patient", Last("BGOVSTR DEL").Args[0]);
        }

        [Fact]
        public void A_score_is_saved_only_with_every_question_answered_and_a_comment_on_each_UN()
        {
            Start();
            var vm = new StrokeScoreViewModel { StrokeScaleRecord = new StrokeScaleRecord() };
            // A new scale record has no answers, so Save starts disabled.
            Assert.False(vm.SaveCommand.CanExecute(null));
            foreach (ScoreQuestionResponse response in vm.StrokeScaleRecord.Responses)
                response.Answer = response.Question.Answers.First();
            Assert.True(vm.SaveCommand.CanExecute(null));
            ScoreQuestionResponse ataxia = vm.StrokeScaleRecord["LimbAtaxia"];
            ataxia.Answer = ataxia.Question.GetAnswerFromScore("UN");
            // Any UN answer disables Save until that response has a comment.
            Assert.False(vm.SaveCommand.CanExecute(null));
            ataxia.AnswerComments = "Joint fusion";
            Assert.True(vm.SaveCommand.CanExecute(null));
        }

        [Fact]
        public void Symptoms_come_from_their_subset_and_the_dialog_returns_the_checked_ones()
        {
            Start();
            var vm = new StrokeSymptomViewModel();
            foreach (Symptom s in PickListItemRepository.Get().GetSymptoms()) vm.Symptoms.Add(s);
            Assert.Equal(2, vm.Symptoms.Count);
            vm.Symptoms.Single(s => s.SNOMEDCode == "289195008").IsChecked = true;
            IList<StrokeSymptom> picked = null;
            vm.CloseCallback = list => picked = list;
            vm.SaveCommand.Execute(null);
            // A newly checked symptom has no IEN. The unchecked one still comes back, with Ien
            // "@", the deletion mark the SET rows carry.
            Assert.Null(picked.Single(s => s.Symptom.SNOMEDCode == "289195008").Ien);
            Assert.Equal("@", picked.Single(s => s.Symptom.SNOMEDCode == "26544005").Ien);
        }

        [Fact]
        public void Protocols_come_from_their_XPAR_list()
        {
            Start();
            var vm = new ProtocolViewModel { Protocol = new ProtocolRecord() };
            foreach (string p in PickListItemRepository.Get().GetProtocols()) vm.Protocols.Add(p);
            Assert.Equal(new[] { "tPA protocol", "Stroke unit admission" }, vm.Protocols);
            // Save needs a protocol chosen from the XPAR list; the list keeps the reply's order.
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.Protocol.ProtocolStandingOrders = vm.Protocols[1];
            Assert.True(vm.SaveCommand.CanExecute(null));
        }
    }
}
