using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.ViewModel.PickList;
using PagedDataHandler;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>The quick-pick manager's jobs (007): dialog view models and repository; the WPF views do not run under Mono.</summary>
    public class QuickPickManagerTests
    {
        private static readonly string[] Data = PickListTests.Data.Concat(new[]
        {
            "[rpc BGOSNOPR SETITEM]", "1",
            "[rpc BGOSNOPR SETFREQ]", "-1^Item not found",
            "[rpc BGOSNOP2 UPSTAT]", "3",
            "[rpc BGOSNOP2 CLONE]", "1",
            "[rpc BGOSNOP2 QUERY]", "7",
            "[rpc BGOSNOPR SETCAT]", "31",
            "[rpc BGOSNOPR GETMGRS]", "PROVIDER,ONE^5",
            "[rpc BGOSNOPR SETMGR]", "1",
            "[rpc BGOSNLK GETSUB]", "PICK Asthma", "PICK CARDIOLOGY",
            "[rpc BGOSNLK IMPORT]", "32",
            "[rpc BGOUTL DICLKUP|44^^^-1^1^^I $$ACTHLOC(Y)^^.01]", "3^WALK-IN",
            "[rpc BGOUTL DICLKUP|44^^^1^1^^I $$ACTHLOC(Y)^^.01]", "1^CARDIOLOGY",
            "[rpc BGOUTL DICLKUP]", "1^CARDIOLOGY", "2^CLINIC", "3^WALK-IN",
        }).ToArray();

        private static void Start()
        {
            Host.Container.StartWith(Data);
        }

        private static RpcCall Last(string rpc)
        {
            return PickListTests.Last(rpc);
        }

        [Fact]
        public void Item_changes_send_their_SETITEM_SETFREQ_and_UPSTAT_records()
        {
            Start();
            ItemRecord asthma = PickListRepos.LoadPickListItems("12").Last();
            asthma.Group = "Lungs";
            asthma.Status = "Sub-Acute";
            Assert.True(PickListRepos.SavePickListItem("12", asthma).StatusOk.Value);
            Assert.Equal(new[] { "12^195967001^301485011^S^3^Lungs^1^0" }, Last("BGOSNOPR SETITEM").Args);
            PickListRepos.DeletePickListItem(12, 1);
            Assert.Equal(new[] { "12^^^^^^1^1" }, Last("BGOSNOPR SETITEM").Args);

            OperationResult freq = PickListRepos.SetFreq(12, asthma, 0);
            Assert.Equal(new[] { "12^1^0^0" }, Last("BGOSNOPR SETFREQ").Args);
            Assert.False(freq.StatusOk.Value);
            Assert.Equal("Item not found", freq.Message);

            Assert.Equal(3, ProblemRepos.ResetItemStatuses(12));
            Assert.Equal(new[] { "12" }, Last("BGOSNOP2 UPSTAT").Args);
        }

        [Fact]
        public void Merge_and_query_send_the_chosen_lists_and_filters()
        {
            Start();
            var lists = PickListRepos.LoadPickLists(0, 0, 5, true);
            var merge = new PickListMergeViewModel { FromPickLists = lists, ToPickLists = lists, ToPickList = lists[0], FromPickList = lists[0] };
            Assert.False(merge.SaveCommand.CanExecute(null));
            merge.FromPickList = lists[2];
            merge.CloseCallback = (from, to) => PickListRepos.MergePickLists(from, to);
            merge.SaveCommand.Execute(null);
            Assert.Equal(new[] { "21^12" }, Last("BGOSNOP2 CLONE").Args);

            var query = new PickListQueryViewModel { PickLists = lists, SelectedPickList = lists[0], MaxHits = 0 };
            Assert.False(query.SaveCommand.CanExecute(null));
            query.Provider = new StringId("PROVIDER,ONE", 5);
            query.StartDate = new DateTime(2026, 1, 1);
            query.EndDate = new DateTime(2026, 12, 31);
            OperationResult result = null;
            query.CloseCallback = q => result = PickListRepos.QueryPickLists(q);
            query.SaveCommand.Execute(null);
            Assert.Equal(new[] { "12^5^^^^3260101^3261231^500" }, Last("BGOSNOP2 QUERY").Args);
            Assert.Equal(7, result.Code);
        }

        [Fact]
        public void Lists_and_their_managers_are_saved_with_SETCAT_and_SETMGR()
        {
            Start();
            PickListRecord cardiology = PickListRepos.LoadPickLists(0, 0, 5, true)[0];
            cardiology.PIP = true;
            Assert.Equal(31, PickListRepos.SavePickList(cardiology).Code);
            Assert.Equal(new[] { "Cardiology^44^0^5^5^12^0^0^^^1^0^Y" }, Last("BGOSNOPR SETCAT").Args);

            // A list not stored yet has no managers to read or add.
            var added = new PickListEditViewModel(new PickListRecord { Owner = new StringId("PROVIDER,ONE", 5) });
            Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "BGOSNOPR GETMGRS");
            Assert.False(added.AddManagerCommand.CanExecute(null));
            added.PickList.Str = "Wound care";
            PickListRepos.SavePickList(added.SelectedPickList);
            Assert.Equal(new[] { "Wound care^0^0^0^5^0^0^0^^^0^0^" }, Last("BGOSNOPR SETCAT").Args);

            var edit = new PickListEditViewModel(cardiology);
            Assert.Equal(new[] { "12" }, Last("BGOSNOPR GETMGRS").Args);
            Assert.Equal("5", edit.Managers.Single().SIEN);
            PickListRepos.AddManager(cardiology, new StringId("PROVIDER,TWO", 6));
            Assert.Equal(new[] { "12^6^1" }, Last("BGOSNOPR SETMGR").Args);
            PickListRepos.DeleteManager(cardiology, new StringId("PROVIDER,TWO", 6));
            Assert.Equal(new[] { "12^6^0" }, Last("BGOSNOPR SETMGR").Args);
        }

        [Fact]
        public void Subset_import_offers_the_PICK_subsets_and_imports_under_the_new_name()
        {
            Start();
            var vm = new SubsetImportViewModel(PickListRepos.LoadPickLists(0, 0, 5, true));
            Assert.Equal(new[] { "PICK" }, Last("BGOSNLK GETSUB").Args);
            Assert.Equal(new[] { "PICK Asthma", "PICK CARDIOLOGY" }, vm.Subsets);
            vm.SelectedSubset = "PICK Asthma";
            Assert.Equal("Asthma", vm.NewName);
            Assert.NotEqual("", vm.Warning);
            vm.NewName = "Asthma 2026";
            Assert.Equal("", vm.Warning);
            vm.CloseCallback = (subset, name) => PickListRepos.SubsetImport(subset, name);
            vm.SaveCommand.Execute(null);
            Assert.Equal(new[] { "PICK Asthma", "Asthma 2026" }, Last("BGOSNLK IMPORT").Args);
        }

        [Fact]
        public void Imported_zgp_rows_make_a_new_list_and_skip_items_it_already_holds()
        {
            Start();
            // The rows of a .zgp file as the manager reads them: the header row first.
            var rows = new ObservableCollection<ItemRecord>
            {
                new ItemRecord { Group = "Group", SNOMEDDesc = "SNOMED Desc", Status = "Status", SNOMEDConceptID = "SNOMED Concept ID", SNOMEDDescID = "SNOMED Desc ID" },
                new ItemRecord { Group = "Cardiac", SNOMEDDesc = "Hypertension", Status = "Chronic", SNOMEDConceptID = "38341003", SNOMEDDescID = "64176011", IsSelected = true },
                new ItemRecord { Group = "Cardiac", SNOMEDDesc = "Angina", Status = "Episodic", SNOMEDConceptID = "194828000", SNOMEDDescID = "301095019", IsSelected = true },
            };
            var list = new PickListRecord { Owner = new StringId("PROVIDER,ONE", 5), Record = { Str = "Cardiology" } };
            var vm = new PickListImportViewModel { PickList = list, PickListItems = rows };
            Assert.Equal("SNOMED Desc", vm.HeaderSNOMEDDesc);
            Assert.Equal(2, rows.Count);

            vm.ImportCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => vm.ImportDone && vm.NotInProgress, 5000));
            Assert.Equal(new[] { "Cardiology^0^0^0^5^0^0^0^^^0^0^" }, Last("BGOSNOPR SETCAT").Args);
            Assert.Equal(new[] { "31^^^" }, Last("BGOSNOPR GETITEMS").Args);
            Assert.Equal(new[] { "31^194828000^301095019^E^0^Cardiac^0^0" }, RpcServer.Calls.Where(c => c.Name == "BGOSNOPR SETITEM").Select(c => c.Args[0]));
            Assert.Equal("Duplicate entry", rows[0].Error);
            Assert.StartsWith("Import operation competed.  Imported 1 items.", vm.ImportText);
        }

        [Fact]
        public void Lookups_page_through_DICLKUP_and_LISTSEL()
        {
            Start();
            var cache = new Cache(new StringIdDataRetriever(GetInputViewEventHandlers.HospitalLocationsDataHandler), 44);
            cache.LoadFirstTwoPages();
            Assert.Equal(new[] { "44^^^-1^1^^I $$ACTHLOC(Y)^^.01", "44^^^1^1^^I $$ACTHLOC(Y)^^.01", "44^^^1^44^^I $$ACTHLOC(Y)^^.01" },
                RpcServer.Calls.Select(c => c.Args[0]));
            Assert.Equal(new[] { "", "CARDIOLOGY", "CLINIC", "WALK-IN" }, cache.ItemList.Select(i => i.Str));
            Assert.True(cache.EntireListCached);

            var search = new NeedDataEventArgs("SMITH", PagedDataConstants.Direction.Down, null, 44);
            GetInputViewEventHandlers.ProvidersDataHandler(null, search);
            Assert.Equal(new[] { "1", "SMITH", "1", "44" }, Last("BEHOPTPL LISTSEL").Args);
            GetInputViewEventHandlers.ManagersDataHandler(null, search);
            GetInputViewEventHandlers.ProviderClassesDataHandler(null, search);
            GetInputViewEventHandlers.ClinicalStopsDataHandler(null, search);
            Assert.Equal(new[] { "200^^SMITH^1^44^^I $$ACTPRV(Y)^^.01", "7^^SMITH^1^44^^^^.01", "40.7^^SMITH^1^44^^^^.01" },
                RpcServer.Calls.Where(c => c.Name == "BGOUTL DICLKUP").Skip(3).Select(c => c.Args[0]));
        }

        [Fact]
        public void A_REFRESH_event_clears_the_pick_list_caches()
        {
            Start();
            // The class joins its REFRESH handler when it is first used; run that again on this test's session.
            typeof(PickListRepos).TypeInitializer.Invoke(null, null);
            var items = (NORVOTRO.Util.Cache<string, IList<string>>)typeof(PickListRepos)
                .GetField("PickListItems", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            items["12"] = new List<string>();
            CSS_SessionClass.Current.EventFireLocal("REFRESH", "");
            Assert.False(items.ContainsKey("12"));
        }
    }
}
