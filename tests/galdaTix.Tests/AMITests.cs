/*
 * Tests the AMI records repository, the pick-list repository and the dialog view models against
 * the scripted RPC server. Start seeds the session and wires the RPC client and logger. It then
 * initialises PickListItemRepository and runs its private loaders by reflection, so symptoms, EKG
 * findings, providers and protocols are cached before AMIRecordsRepository is built on the same
 * client. The tests read records from the BGOVAMI GET rows, change clones, and check the row lists
 * recorded for BGOVAMI SET and DEL. In those lists, removed child rows carry '@' after their IEN.
 */
using System;
using System.Linq;
using System.Reflection;
using galdaTix.Interface.Model;
using galdaTix.Model;
using galdaTix.Model.Repository;
using galdaTix.ViewModel;
using galdaTix.VueCentric.Logging;
using galdaTix.VueCentric.Rpc;
using Host;
using HostStandIn;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The AMI records app (016) below its WPF views, which do not run under Mono: the repository,
    /// the records and the dialogs' view models, as MainViewModel calls them.
    /// </summary>
    public class AMITests
    {
        private static readonly string[] Data =
        {
            "[session]", "HostDateTime=2026-12-14 10:30",
            "[patient]", "Handle=8", "Name=DEMO,PATIENT", "[user]", "Handle=5",
            "[rpc BGOSNLK SUBSET|EHR V AMI CHEST PAIN]",
            "Chest pain^49006014^29857009^R07.9", "Dyspnea^82832013^267036007^R06.00",
            "[rpc BGOSNLK SUBSET|EHR V AMI EKG FINDINGS]",
            "ST elevation^2731012^164865005^I21.3", "Q waves^2718016^164861001^",
            "[rpc BEHOPTPL LISTSEL|1]", "5^PROVIDER,ONE", "6^PROVIDER,TWO",
            "[rpc CIAVMRPC GETPARLI|FENBEBEX V AMI PROTOCOLS|ALL]", "1^Aspirin 325 mg", "2^Nitroglycerin",
            "[rpc BGOVAMI GET]", "1", "401^13^0",
            "A^3261214.093^8^5001^5",
            "AT^Walked in",
            "O^3261214.08",
            "OT^Crushing chest pain",
            "E^3261214.095^3261214.096^5^",
            "ET^Sinus rhythm",
            "EF^411^164865005^ST elevation^6^3261214.1",
            "EFT^412^Anterior leads",
            "P^421^Aspirin 325 mg^3261214.1",
            "PT^422^Chewed",
            "F^3261214.11^^^",
            "FT^Door to needle 40 min",
            "S^431^29857009^Chest pain",
            "[rpc BEHOENCX FETCH]", "1^^^^^5002^^0",
        };

        /// <summary>
        /// Handle 8 is the session patient and the first argument of both BGOVAMI GET and BEHOENCX
        /// FETCH.
        /// </summary>
        private static readonly StringId Patient = new StringId("DEMO,PATIENT", "8");

        /// <summary>
        /// Starts a session on the data and sets the repositories up as MainViewModel does. Load()
        /// also reads the reasons through WPF's MessageBox, which Mono lacks: the other loaders run
        /// as Load runs them.
        /// </summary>
        private static AMIRecordsRepository Start(params string[] more)
        {
            // Extra sections passed in are appended after Data.
            Container.StartWith(Data.Concat(more).ToArray());
            var rpc = new RpcClient(CSS_SessionClass.Current);
            Logger.Init(CSS_SessionClass.Current);
            // Init must run before the loaders, which fill the lists that GetSymptom, GetProvider
            // and GetProtocols read later. The loaders are non-public statics, and the order given
            // makes symptoms the last SUBSET call.
            PickListItemRepository.Init(rpc);
            foreach (string loader in new[] { "LoadEKGFindings", "LoadSymptoms", "LoadProviders", "LoadProtocols" })
                typeof(PickListItemRepository).GetMethod(loader, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            return new AMIRecordsRepository(rpc, Logger.Get());
        }

        private static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        private static string[] Rows(RpcCall call)
        {
            // BGOVAMI SET sends all its rows as one argument in parentheses separated by commas,
            // so trimming and splitting recovers them; a comma inside a value would split a row.
            return call.Args[0].Trim('(', ')').Split(',');
        }

        /// <summary>The model's internal Clone, as MainViewModel's edit commands call it.</summary>
        private static T Clone<T>(T item)
        {
            // T must declare a non-public instance Clone, or GetMethod returns null and the call
            // fails.
            return (T)typeof(T).GetMethod("Clone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, null);
        }

        [Fact]
        public void AMI_records_are_read_from_the_BGOVAMI_GET_rows()
        {
            AMIRecord record = Start().GetAMIRecords(Patient).Single();
            Assert.Equal("8", Last("BGOVAMI GET").Args[0]);
            Assert.Equal("401", record.IEN);
            // The arrival and onset values of the A and O rows are turned into DateTime values,
            // and a blank field gives null, as the next test shows.
            Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 0), record.ArrivalDateTime);
            Assert.Equal(new DateTime(2026, 12, 14, 8, 0, 0), record.OnsetSymptomsDate);
            Assert.Equal("Crushing chest pain", record.SymptomsComments.GetRows().Single());
            Assert.True(record.IsEKGDone);
            EKGFindingRecord finding = record.EKGFindingsList.Single();
            Assert.Equal("ST elevation", finding.EKGFinding.Description);
            // The interpreter 6 in the EF row resolves to PROVIDER,TWO through the provider list
            // loaded by Start.
            Assert.Equal("PROVIDER,TWO", finding.InterpretedBy.Str);
            Assert.Equal("Anterior leads", finding.Comments.GetRows().Single());
            Assert.Equal("Chewed", record.ProtocolStandingOrders.Single().StandingOrderComment.GetRows().Single());
            // The F row sets IsFibrinolyticTherapyInitiated.
            Assert.True(record.IsFibrinolyticTherapyInitiated);
            Assert.Equal("Chest pain", record.Symptoms.Single().Symptom.PreferredTerm);
        }

        [Fact]
        public void A_record_without_arrival_or_onset_dates_leaves_them_empty()
        {
            AMIRecordsRepository repository = Start("[rpc BGOVAMI GET]", "1", "402^13^0", "A^^8^5001^5", "O^");
            repository.GetAMIRecords(Patient);
            AMIRecord record = repository.GetAMIRecords(Patient).Single();
            Assert.Null(record.ArrivalDateTime);
            Assert.Null(record.OnsetSymptomsDate);
        }

        [Fact]
        public void A_new_record_gets_its_visit_and_is_saved_as_SET_rows()
        {
            AMIRecordsRepository repository = Start("[rpc BGOVAMI SET]", "1");
            var record = new AMIRecord
            {
                Patient = Patient,
                Visit = new Visit { VisitStr = "44;3261214.093;A", Location = new StringId("EMERGENCY", "44"), Provider = new StringId("PROVIDER,ONE", "5") },
                ArrivalDateTime = new DateTime(2026, 12, 14, 9, 30, 0),
                OnsetSymptomsDate = new DateTime(2026, 12, 14, 8, 0, 0)
            };
            record.Symptoms.Add(new AMISymptom { Symptom = PickListItemRepository.Get().GetSymptom("267036007") });
            Assert.True(repository.AddAMIRecord(record).StatusOk.Value);
            // AddAMIRecord first fetches the visit with patient, visit string, provider and 1, and
            // the reply's 5002 goes into the A row as the visit.
            Assert.Equal(new[] { "8", "44;3261214.093;A", "5", "1" }, Last("BEHOENCX FETCH").Args);
            // The header is an empty IEN with the count of the rows after it, 9 here. Empty parts
            // still send their letter rows with blank fields, and the symptom goes out under its
            // 267036007 key with no IEN.
            Assert.Equal(new[] { "^9", "A^3261214.093^8^5002^5", "AT", "E^^^^^", "ET", "F^^^", "FT",
                "O^3261214.08", "OT", "S^^267036007^Dyspnea" }, Rows(Last("BGOVAMI SET")));
        }

        [Fact]
        public void Edit_works_on_a_clone_and_sends_what_was_removed_marked_deleted()
        {
            AMIRecordsRepository repository = Start("[rpc BGOVAMI SET]", "1");
            AMIRecord shown = repository.GetAMIRecords(Patient).Single();
            // The copy is independent, so clearing its lists leaves the shown record's symptom in
            // place.
            AMIRecord edited = shown.Clone();
            edited.EKGFindingsList.Clear();
            edited.Symptoms.Clear();
            edited.ProtocolStandingOrders.Clear();
            Assert.True(repository.UpdateAMIRecord(edited).StatusOk.Value);
            Assert.Single(shown.Symptoms);
            string[] rows = Rows(Last("BGOVAMI SET"));
            // For an existing record the header is IEN^number of rows after it.
            Assert.Equal("401^" + (rows.Length - 1), rows[0]);
            // Removed rows keep their IEN with '@' after it. The EKG row is rebuilt from the
            // pick-list entry for 164865005, adding its 2731012 and I21.3, while a removed
            // protocol's comment row is left out.
            Assert.Contains("EF^411@^164865005^2731012^ST elevation^I21.3^6^", rows);
            Assert.Contains("P^421@^Aspirin 325 mg^3261214.1", rows);
            Assert.DoesNotContain("PT^422^Chewed", rows);
            Assert.Equal("S^431@^29857009^Chest pain", rows.Last());
        }

        [Fact]
        public void An_edited_protocol_and_EKG_finding_are_sent_under_their_IENs()
        {
            AMIRecordsRepository repository = Start("[rpc BGOVAMI SET]", "1");
            AMIRecord edited = repository.GetAMIRecords(Patient).Single().Clone();
            // Replacing each child with its own internal clone makes it count as edited, not
            // removed.
            ProtocolRecord protocol = Clone(edited.ProtocolStandingOrders[0]);
            protocol.StandingOrderComment.Value = "Given at 10:10";
            edited.ProtocolStandingOrders[0] = protocol;
            edited.EKGFindingsList[0] = Clone(edited.EKGFindingsList[0]);
            Assert.True(repository.UpdateAMIRecord(edited).StatusOk.Value);
            string[] rows = Rows(Last("BGOVAMI SET"));
            // Edited children go out under their IENs 411, 412, 421 and 422 without '@', and the
            // new comment travels in the PT row.
            Assert.Contains("EF^411^164865005^2731012^ST elevation^I21.3^6^", rows);
            Assert.Contains("EFT^412^Anterior leads", rows);
            Assert.Contains("P^421^Aspirin 325 mg^3261214.1", rows);
            Assert.Contains("PT^422^Given at 10:10", rows);
            Assert.DoesNotContain(rows, r => r.Contains("@"));
        }

        [Fact]
        public void A_reply_with_a_caret_is_an_error()
        {
            AMIRecordsRepository repository = Start("[rpc BGOVAMI SET]", "-1^Record is locked");
            OperationResult result = repository.UpdateAMIRecord(repository.GetAMIRecords(Patient).Single().Clone());
            Assert.False(result.StatusOk.Value);
            // The reply fails, and ErrorMessage takes the text after the caret.
            Assert.Equal("Record is locked", result.ErrorMessage);
        }

        [Fact]
        public void Delete_sends_the_chosen_reason_and_comments()
        {
            AMIRecordsRepository repository = Start("[rpc BGOVAMI DEL]", "1");
            var vm = new AMIDeleteViewModel { Record = repository.GetAMIRecords(Patient).Single(), Reason = AMIDeleteReason.Other };
            Assert.Equal(new[] { AMIDeleteReason.Duplicate, AMIDeleteReason.EnteredInError, AMIDeleteReason.Other }, vm.Reasons);
            // Other needs ReasonIfOther before Save is enabled.
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.ReasonIfOther = "Wrong patient";
            Assert.True(vm.SaveCommand.CanExecute(null));
            repository.DeleteAMIRecord(vm.Record, vm.Reason.Value, vm.ReasonIfOther);
            // DEL's single argument is IEN^reason^text, with Other sent as 3.
            Assert.Equal("401^3^Wrong patient", Last("BGOVAMI DEL").Args[0]);
        }

        [Fact]
        public void The_symptom_pick_list_applies_its_ticks_on_Save_only()
        {
            var vm = new PickListViewModel<TorneRex.Model.Symptom>();
            var applied = new System.Collections.Generic.List<bool>();
            vm.CloseCallback = go => applied.Add(go);
            vm.CloseCommand.Execute(null);
            vm.SaveCommand.Execute(null);
            // Close hands false and Save hands true to the same callback, so only Save applies the
            // ticks.
            Assert.Equal(new[] { false, true }, applied);
        }

        [Fact]
        public void Symptoms_come_from_the_chest_pain_subset()
        {
            Start();
            // Each SUBSET reply row becomes one symptom whose preferred term is the first field.
            Assert.Equal(new[] { "Chest pain", "Dyspnea" }, PickListItemRepository.Get().GetSymptoms().Select(s => s.PreferredTerm));
            Assert.Equal("EHR V AMI CHEST PAIN", Last("BGOSNLK SUBSET").Args[0]);
        }

        [Fact]
        public void An_EKG_finding_is_saved_with_a_finding_and_who_interpreted_it()
        {
            Start();
            var vm = new EKGFindingViewModel();
            Assert.Equal(new[] { "ST elevation", "Q waves" }, vm.EKGFindingsList.Select(f => f.Description));
            // Save needs both a finding and an interpreter; the finding list comes from the EKG
            // subset loaded by Start.
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.EKGFindings.EKGFinding = vm.EKGFindingsList[1];
            vm.EKGFindings.InterpretedBy = PickListItemRepository.Get().GetProvider("6");
            Assert.True(vm.SaveCommand.CanExecute(null));
            EKGFindingRecord saved = null;
            vm.CloseCallback = f => saved = f;
            vm.SaveCommand.Execute(null);
            Assert.Equal("PROVIDER,TWO", saved.InterpretedBy.Str);
        }

        [Fact]
        public void Protocols_come_from_their_XPAR_list()
        {
            Start();
            // GetProtocols gives the text after the caret of each row from the protocols list
            // requested with ALL.
            Assert.Equal(new[] { "Aspirin 325 mg", "Nitroglycerin" }, PickListItemRepository.Get().GetProtocols());
        }
    }
}
