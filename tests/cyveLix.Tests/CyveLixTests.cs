/*
 * Exercises the visit coding pick list code that loads without WPF, all against replies scripted
 * in Data. That covers both RpcClient classes and their callbacks, security and parameter reads,
 * the association and education view models, and SuperBillRepository's calls. Category and Flu are
 * fixed records whose IENs 12 and 102 lead most argument strings. With rebuilds the data with one
 * RPC's reply replaced. The view model tests read results through CloseCallback after SaveCommand
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.ViewModel;
using cyveLix.VueCentric.Rpc;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The visit coding pick lists (036/037). WPF does not run under Mono: EHRComponent (ElementHost),
    /// MainViewModel's constructor (BusyCursor) and the repository methods that name the WPF
    /// MessageBox do not load, so the jobs are followed through the parts that do.
    /// </summary>
    public class CyveLixTests
    {
        /// <summary>
        /// Setting the third bar piece of the CHKSEC reply to 1 makes the user view only in the
        /// test that uses With. The SETASSOC section keyed to exact arguments overrides the plain
        /// one for that save, and its reply wraps code -2 inside 1068.
        /// </summary>
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "Name=DEMO,PATIENT", "Sex=F", "Age=40",
            "[encounter]", "Handle=77", "Prepared=1", "Location=44", "VisitCategory=A",
            "[user]", "Handle=5", "Name=PROVIDER,ONE", "[site]", "Handle=1", "LongName=DEMO HOSPITAL",
            "[rpc BGOUTL CHKSEC]", "1|0|0|1^0~",
            "[rpc BGOUTL GETPARM|CptPL-Cols]", "2",
            "[rpc BGOUTL SETPARM]", "1",
            "[rpc CIAVMRPC GETPARLI|FENBEBEX NORMAL/ABNORMAL]",
            "1^Normal;Finding is normal;17621005", "2^Abnormal;Finding is abnormal;263654008", "3^Unknown;Not known;",
            "[rpc BGOCPTPR VSTASSOC]", "3^88^CPT^90658 FLU VACCINE", "1^301^Immunization^INFLUENZA",
            "[rpc BGOUTL VFDEL]", "1",
            "[rpc BGOCPTPR SETASSOC]", "7",
            "[rpc BGOCPTPR SETASSOC|12^102^SKIN TEST^4^0^^^1^^]", "1068^Filed^-2",
            "[rpc BGOCPTPR DELASSOC]", "1",
        };

        /// <summary>
        /// The second piece, 12, is the category IEN that leads the BGOCPTPR arguments below.
        /// </summary>
        private static readonly SuperBillRecord Category = new SuperBillRecord("OFFICE VISITS^12^PRIMARY CARE^44^^^^^PROVIDER,ONE^5^^".Split('^'));

        /// <summary>
        /// The first piece, 102, is the item IEN that follows the category in those arguments.
        /// </summary>
        private static readonly ItemRecord Flu = new ItemRecord("102^9002^90658^FLU VACCINE^Flu shot^Influenza vaccine^4^2^^20.00".Split('^'), false, true, false);

        /// <summary>The data with another answer for one RPC.</summary>
        private static string[] With(string header, params string[] answer)
        {
            var lines = Data.ToList();
            // The header must be present: IndexOf would give -1 and RemoveRange would throw.
            int at = lines.IndexOf(header);
            int end = lines.FindIndex(at + 1, l => l.StartsWith("["));
            // Removes the header and its reply lines up to the next bracketed line or the end; the
            // header and new answer are then appended last. With("[rpc BGOCPTPR VSTASSOC]",
            // "-1^Visit is locked") drops the two association rows and ends the data with the
            // header and the error line.
            lines.RemoveRange(at, (end < 0 ? lines.Count : end) - at);
            return lines.Concat(new[] { header }).Concat(answer).ToArray();
        }

        private static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        /// <summary>
        /// Two string calls (a reply of two lines, an empty one) and a list call that fails on the
        /// server, answered through the session's callbacks on the UI thread; what each callback got.
        /// </summary>
        private static string[] CallBack(SELNONEX.ICSS_SessionEvents client, Action<Action<string>, string> callString, Action<Action<IList<string>>> callList)
        {
            Container.StartWith(Data.Concat(new[] { "[rpc BGOVPED GETOS]", "Patient understands the need for immunizations.", "Side effects reviewed" }).ToArray());
            var got = new List<string>();
            // The session numbers its calls in turn: the list call is the third after this one.
            int handle = FENLEVEL.VC.Common.VCInit.VCSession().CallRPCAsync("BGOCPTPR GETMGRS", "12", null, false) + 3;
            callString(s => got.Add(s), "BGOVPED GETOS");
            callString(s => got.Add(s), "BGOCPTPR SETNAME");
            callList(l => got.Add(l == null ? "no data" : string.Join("|", l)));
            client.RPCCallbackError(handle, 1, "Category is locked");
            // Replies are delivered on the UI thread; DoEvents lets them reach their callbacks
            // before got is returned.
            Application.DoEvents();
            return got.ToArray();
        }

        [Fact]
        public void Calls_answered_later_get_the_whole_reply_and_a_failed_one_gets_no_data()
        {
            Ui.Do(() =>
            {
                // The failed list call's "no data" is expected first, ahead of the string replies.
                // The two-line GETOS reply is joined with CRLF, and SETNAME, which has no section
                // in Data, yields an empty string.
                var expected = new[] { "no data", "Patient understands the need for immunizations.\r\nSide effects reviewed", "" };
                var client = new RpcClient();
                Assert.Equal(expected, CallBack(client, (s, rpc) => client.CallStringAsync(s, rpc), l => client.CallListAsync(l, "BGOCPTPR GETMGRS", "12")));
                // The Begin/End pair must give the same joined text as the callback, again only
                // after DoEvents.
                IAsyncResult pending = client.BeginCallString("BGOVPED GETOS", new string[0], null, null);
                Application.DoEvents();
                Assert.Equal(expected[1], client.EndCallString(pending));

                // The NORVOTRO client goes through the same steps and must give the same results.
                var shared = new NORVOTRO.VueCentric.Rpc.RpcClient();
                Assert.Equal(expected, CallBack(shared, (s, rpc) => shared.CallStringAsync(s, rpc), l => shared.CallListAsync(l, "BGOCPTPR GETMGRS", "12")));
                pending = shared.BeginCallString("BGOVPED GETOS", new object[0], null, null);
                Application.DoEvents();
                Assert.Equal(expected[1], shared.EndCallString(pending));
            });
        }

        [Fact]
        public void Calls_answered_before_they_return_still_reach_their_callback()
        {
            Container.StartWith(Data);
            var got = new List<string>();
            // Off a UI thread the session answers before the call returns its handle.
            var caller = new System.Threading.Thread(() =>
            {
                var client = new RpcClient();
                client.CallStringAsync(s => got.Add(s), "BGOCPTPR SETASSOC");
                client.CallListAsync(l => got.Add(string.Join("|", l)), "BGOCPTPR VSTASSOC");
                var shared = new NORVOTRO.VueCentric.Rpc.RpcClient();
                shared.CallStringAsync(s => got.Add(s), "BGOCPTPR SETASSOC");
                shared.CallListAsync(l => got.Add(string.Join("|", l)), "BGOCPTPR VSTASSOC");
            });
            // Joining the thread means every callback has run before got is compared; the expected
            // order is the order the four calls were made.
            caller.Start();
            caller.Join();
            var assocs = "3^88^CPT^90658 FLU VACCINE|1^301^Immunization^INFLUENZA";
            Assert.Equal(new[] { "7", assocs, "7", assocs }, got);
        }

        [Fact]
        public void Startup_reads_the_rights_and_keeps_the_parameters_in_the_session()
        {
            Container.StartWith(Data);
            // The key and parameter are appended after the fixed keys in one argument: the key
            // joined with |, the parameter after ^.
            MainViewModel.Security.InitSecurity("FENBEBEX DISABLE CPT EDITING", "BGOZ VCPT EDIT");
            Assert.Equal(new[] { "PROVIDER|BGOZ CAC|BGOZ VIEW ONLY|BGOZ VCPT EDIT^FENBEBEX DISABLE CPT EDITING" }, Last("BGOUTL CHKSEC").Args);
            // Passes here because the plain CHKSEC reply has 0 in the third piece.
            Assert.True(SecurityRecord.CheckSecurity(false));
            Assert.False(SecurityRecord.HasCAC);

            Assert.Equal("2", SuperBillRepository.GetParam("CptPL-Cols", "2"));
            // The second read makes no new GETPARM, so values are cached per name.
            Assert.Equal("2", SuperBillRepository.GetParam("CptPL-Cols", "2"));
            Assert.Single(RpcServer.Calls, c => c.Name == "BGOUTL GETPARM");
            // Disposing an instance leaves the static calls a working client.
            new SuperBillRepository().Dispose();
            // SetParam sends name^value and updates the cached value, so the next read gives 3
            // with still one GETPARM recorded.
            SuperBillRepository.SetParam("CptPL-Cols", 3);
            Assert.Equal(new[] { "CptPL-Cols^3" }, Last("BGOUTL SETPARM").Args);
            Assert.Equal("3", SuperBillRepository.GetParam("CptPL-Cols", "2"));
            Assert.Single(RpcServer.Calls, c => c.Name == "BGOUTL GETPARM");

            var headers = SuperBillRepository.GetFindingHeaders();
            Assert.Equal(new[] { "FENBEBEX NORMAL/ABNORMAL" }, Last("CIAVMRPC GETPARLI").Args);
            Assert.Equal(3, headers.Count);
        }

        [Fact]
        public void An_unset_parameter_gives_its_default()
        {
            Container.StartWith(Data);
            // CptPL-DispOpt has no section in Data; the default comes back, and the call is still
            // made with only the name as argument.
            Assert.Equal("0", SuperBillRepository.GetParam("CptPL-DispOpt", "0"));
            Assert.Equal(new[] { "CptPL-DispOpt" }, Last("BGOUTL GETPARM").Args);
        }

        [Fact]
        public void A_view_only_user_is_told_why_and_may_not_change_the_visit()
        {
            Ui.Do(() =>
            {
                Container.StartWith(With("[rpc BGOUTL CHKSEC]", "1|0|1|1^0~"));
                MainViewModel.Security.InitSecurity("FENBEBEX DISABLE CPT EDITING", "BGOZ VCPT EDIT");
                // With true it refuses without showing anything; with false it shows the view-only
                // message that the queued dump prints.
                Assert.False(SecurityRecord.CheckSecurity(true));
                Assert.Equal("", Ui.Output.ToString());
                Container.Queue("dump", "click OK");
                Assert.False(SecurityRecord.CheckSecurity(false));
                Assert.Contains("message: You have the 'BGOZ VIEW ONLY' security key, thus you cannot make modifications.", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Checking_an_item_asks_only_when_an_association_is_not_added_by_itself()
        {
            Container.StartWith(Data);
            // BGOCPTPR GETASSOC rows: the item's own CPT first.
            var assocs = new ObservableCollection<AssociationRecord>(new[]
            {
                "1^CPT^9002^FLU VACCINE^1^^^^^^^^", "2^IMMUNIZATION^15^INFLUENZA^^1^^^^^^^", "3^EDUCATION TOPIC^210^IMMUNIZATIONS-INFORMATION^^^^^^^^^"
            }.Select(r => new AssociationRecord(r)));
            var vm = new AddAssocViewModel(Category, Flu, assocs);
            // Rows whose fifth or sixth piece is 1 come marked to process; the education topic row
            // has neither, so the dialog must be shown.
            Assert.True(vm.ShowAddAssocDialog);
            Assert.Equal(new[] { true, true, false }, assocs.Select(a => a.ProcessAssoc));
            bool? saved = null;
            vm.CloseCallback = s => saved = s;
            vm.SaveCommand.Execute(null);
            Assert.True(saved);

            var auto = new ObservableCollection<AssociationRecord> { new AssociationRecord("1^CPT^9002^FLU VACCINE^1"), new AssociationRecord("2^HEALTH FACTOR^40^TOBACCO^1") };
            // When every association has 1 in its fifth piece, no dialog is needed.
            Assert.False(new AddAssocViewModel(Category, Flu, auto).ShowAddAssocDialog);
        }

        [Fact]
        public void Education_topic_is_handed_back_with_provider_level_type_and_goal()
        {
            Container.StartWith(Data);
            var vm = new AddPatientEdViewModel(new AssociationRecord("3^EDUCATION TOPIC^210^Immunizations-information"));
            Assert.Equal("IMMUNIZATIONS-INFORMATION", vm.Topic.Name);
            Assert.Equal("5", vm.Provider.SIEN);
            Assert.Equal("I", vm.Topic.Type);
            Assert.Equal("GOOD", vm.SelectedCompLevel.Str);
            Assert.True(vm.SaveCommand.CanExecute(null));
            // A length of 1000 disables Save, and 15 enables it again.
            vm.Topic.Length = 1000;
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.Topic.Length = 15;
            vm.Group = true;
            vm.GoalMet = true;

            TopicRecord topic = null;
            vm.CloseCallback = t => topic = t;
            vm.SaveCommand.Execute(null);
            // Group turns the type into G and GoalMet sets Goal to GM; the default GOOD level
            // comes back with SIEN 3.
            Assert.Equal(210, topic.IEN);
            Assert.Equal("G", topic.Type);
            Assert.Equal("GM", topic.Goal);
            Assert.Equal("3", topic.CompLevel.SIEN);
        }

        [Fact]
        public void Unchecking_an_item_lists_what_it_put_on_the_visit_and_keeps_the_first_chosen()
        {
            Container.StartWith(Data);
            var visitAssocs = SuperBillRepository.GetVisitAssocs(Category, Flu, 77);
            // The arguments are the category, item and visit IENs.
            Assert.Equal(new[] { "12^102^77" }, Last("BGOCPTPR VSTASSOC").Args);
            Assert.Equal(new[] { "CPT", "Immunization" }, visitAssocs.Select(a => a.TypeName));
            // Each row's first piece becomes VFNum (3 for the CPT row), its second VFIEN (88) and
            // its third the type name.
            Assert.Equal(88, visitAssocs[0].VFIEN);

            var vm = new DeleteAssocViewModel(Category, Flu, visitAssocs);
            // The first association comes selected and disabled, so it cannot be unticked; the
            // others stay unticked until SelectAll.
            Assert.True(visitAssocs[0].IsSelected);
            Assert.False(visitAssocs[0].IsEnabled);
            Assert.False(visitAssocs[1].IsSelected);
            vm.SelectAllCommand.Execute(null);
            Assert.True(visitAssocs[1].IsSelected);
            bool? delete = null;
            vm.CloseCallback = d => delete = d;
            vm.SaveCommand.Execute(null);
            Assert.True(delete);

            // A V file entry without a delete of its own goes by its file number.
            Assert.True(SuperBillRepository.RPCDelete("BGOUTL VFDEL", visitAssocs[0].VFNum + "^" + visitAssocs[0].VFIEN).StatusOk);
            Assert.Equal(new[] { "3^88" }, Last("BGOUTL VFDEL").Args);
        }

        [Fact]
        public void A_server_error_while_unchecking_is_shown_and_nothing_is_listed()
        {
            Ui.Do(() =>
            {
                Container.StartWith(With("[rpc BGOCPTPR VSTASSOC]", "-1^Visit is locked"));
                Container.Queue("dump", "click OK");
                // A -1 reply gives an empty list and a message naming both the error text and the
                // RPC.
                Assert.Empty(SuperBillRepository.GetVisitAssocs(Category, Flu, 77));
                Assert.Contains("Visit is locked", Ui.Output.ToString());
                Assert.Contains("BGOCPTPR VSTASSOC", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Managing_an_item_stores_its_name_and_associations()
        {
            Container.StartWith(Data);
            var item = new ItemRecord("102^9002^90658^FLU VACCINE^Flu shot".Split('^'), false, true, false);
            var vm = new EditItemViewModel { SuperBill = Category, Item = item };
            Assert.Equal("Flu shot", vm.Narrative);
            vm.Narrative = "Influenza shot";
            ItemRecord renamed = null;
            vm.CloseCallback = i => renamed = i;
            vm.SaveCommand.Execute(null);
            // The callback's item is copied back by hand before SaveItemName sends category, item
            // and the new name.
            item.Narrative = renamed.Narrative;
            SuperBillRepository.SaveItemName(Category, item);
            Assert.Equal(new[] { "12^102^Influenza shot" }, Last("BGOCPTPR SETNAME").Args);

            var assoc = new AssociationRecord { Type = "Health Factor", ValueID = 40, AutoAdd = true };
            Assert.True(SuperBillRepository.SaveAssociation(Category, Flu, assoc).StatusOk);
            // The type is upper-cased and AutoAdd lands in the sixth piece; in the skin test save
            // below, NoDups lands in the eighth.
            Assert.Equal(new[] { "12^102^HEALTH FACTOR^40^0^1^^^^" }, Last("BGOCPTPR SETASSOC").Args);
            Assert.True(SuperBillRepository.DeleteAssociation(Category, Flu, new AssociationRecord("2^HEALTH FACTOR^40^TOBACCO")).StatusOk);
            // Deleting goes by the association's own first piece, 2, not by its value id 40.
            Assert.Equal(new[] { "12^102^2" }, Last("BGOCPTPR DELASSOC").Args);

            // A reply wrapped in code 1068 is judged by its own code.
            OperationResult wrapped = SuperBillRepository.SaveAssociation(Category, Flu, new AssociationRecord { Type = "Skin Test", ValueID = 4, NoDups = true });
            Assert.False(wrapped.StatusOk);
            // The 1068 wrapper is set aside and the third piece, -2, becomes the code, which
            // StatusOk treats as failure.
            Assert.Equal("-2", wrapped.Code);
        }

        [Fact]
        public void Merge_and_query_hand_back_only_complete_choices()
        {
            Container.StartWith(Data);
            var other = new SuperBillRecord("IMMUNIZATIONS^13".Split('^'));
            var merge = new MergeViewModel { FromSuperBills = new ObservableCollection<SuperBillRecord> { Category, other }, ToSuperBill = Category };
            merge.FromSuperBill = Category;
            // Merging a category into itself is refused; choosing another source enables Save.
            Assert.False(merge.SaveCommand.CanExecute(null));
            merge.FromSuperBill = other;
            Assert.True(merge.SaveCommand.CanExecute(null));

            var query = new QueryViewModel { SelectedSuperBill = Category };
            // MaxHits defaults to 500, and Save waits until a provider is set.
            Assert.Equal(500, query.MaxHits);
            Assert.False(query.SaveCommand.CanExecute(null));
            query.Provider = new NORVOTRO.Model.StringId("PROVIDER,ONE", 5);
            Assert.True(query.SaveCommand.CanExecute(null));
        }
    }
}
