/*
 * Exercises the quick-pick manager's dialogs, the paged lookup cache and the REFRESH handling,
 * working through view models, Cache and ProblemRepos rather than through the views. Data extends
 * PickListTests.Data with a BGOSNOP2 UPSTAT reply. Lists builds three pick list records, with the
 * default list at index 0. Lookup answers the cache's page requests from a fixed sorted list and
 * logs each request, so tests can check the order of reads as well as the rows kept. The REFRESH
 * test works in a separate AppDomain and passes its one result back through that domain's data
 * slots.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.ViewModel.PickList;
using PagedDataHandler;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The quick-pick manager (007). Its WPF views and PickListRepos' RPC methods (each names the WPF
    /// MessageBox) do not load under Mono: the dialogs' view models, the paging cache, ProblemRepos'
    /// status reset and the REFRESH handler are followed.
    /// </summary>
    public class QuickPickManagerTests
    {
        /// <summary>
        /// Concat keeps every shared row and only adds the UPSTAT reply, 3.
        /// </summary>
        private static readonly string[] Data = PickListTests.Data.Concat(new[] { "[rpc BGOSNOP2 UPSTAT]", "3" }).ToArray();

        private static ObservableCollection<PickListRecord> Lists()
        {
            // As BGOSNOPR GETCATS gives them, the default list first.
            return new ObservableCollection<PickListRecord>
            {
                new PickListRecord { Record = { Str = "Cardiology *", SIEN = "12" }, Owner = new StringId("PROVIDER,ONE", 5), Index = 0 },
                new PickListRecord { Record = { Str = "Asthma", SIEN = "30" }, Index = 1 },
                new PickListRecord { Record = { Str = "Diabetes", SIEN = "21" }, Index = 2 },
            };
        }

        [Fact]
        public void Default_statuses_are_reset_by_UPSTAT_and_counted()
        {
            Host.Container.StartWith(Data);
            // The default list's IEN, taken from SIEN 12, is the only arg, and the count returned
            // is the reply.
            Assert.Equal(3, ProblemRepos.ResetItemStatuses(Lists()[0].Record.IEN));
            Assert.Equal(new[] { "12" }, PickListTests.Last("BGOSNOP2 UPSTAT").Args);
        }

        [Fact]
        public void Merge_and_query_dialogs_hand_back_the_chosen_lists_and_filters()
        {
            var lists = Lists();
            var merge = new PickListMergeViewModel { FromPickLists = lists, ToPickLists = lists, ToPickList = lists[0], FromPickList = lists[0] };
            // From and to are the same list, so Save stays off.
            Assert.False(merge.SaveCommand.CanExecute(null));
            merge.FromPickList = lists[2];
            PickListRecord from = null, to = null;
            merge.CloseCallback = (f, t) => { from = f; to = t; };
            // The callback gets the from list first, then the to list.
            merge.SaveCommand.Execute(null);
            Assert.Equal(new[] { "21", "12" }, new[] { from.Record.SIEN, to.Record.SIEN });

            var query = new PickListQueryViewModel { PickLists = lists, SelectedPickList = lists[0], MaxHits = 0 };
            // A MaxHits of 0 is replaced by 500.
            Assert.Equal(500, query.MaxHits);
            // Save needs a provider as well as a list.
            Assert.False(query.SaveCommand.CanExecute(null));
            query.Provider = new StringId("PROVIDER,ONE", 5);
            Assert.True(query.SaveCommand.CanExecute(null));
            PickListQueryRecord sent = null;
            query.CloseCallback = q => sent = q;
            query.SaveCommand.Execute(null);
            Assert.Same(lists[0], sent.PickList);
            Assert.Equal("5", sent.Provider.SIEN);
        }

        [Fact]
        public void A_list_not_stored_yet_reads_no_managers_and_needs_a_name()
        {
            Host.Container.StartWith(Data);
            // This record has no SIEN yet, so no managers are read.
            var vm = new PickListEditViewModel(new PickListRecord { Owner = new StringId("PROVIDER,ONE", 5) });
            Assert.Null(vm.Managers);
            Assert.False(vm.AddManagerCommand.CanExecute(null));
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.PickList.Str = "Wound care";
            PickListRecord saved = null;
            vm.CloseCallback = pl => saved = pl;
            vm.SaveCommand.Execute(null);
            // The saved record comes back with SIEN 0, and no RPC was sent on the way.
            Assert.Equal("0", saved.Record.SIEN);
            Assert.Empty(RpcServer.Calls);
        }

        [Fact]
        public void The_header_row_of_an_imported_zgp_file_names_the_columns()
        {
            // The rows ImportFromTabbedFile reads from a file ExportToTabbedFile wrote.
            var rows = new ObservableCollection<ItemRecord>
            {
                new ItemRecord { Group = "Group", SNOMEDDesc = "SNOMED Desc", Status = "Status", SNOMEDConceptID = "SNOMED Concept ID", SNOMEDDescID = "SNOMED Desc ID", IsSelected = true },
                new ItemRecord { Group = "Cardiac", SNOMEDDesc = "Hypertension", Status = "Chronic", SNOMEDConceptID = "38341003", SNOMEDDescID = "64176011", IsSelected = true },
            };
            // The first row holds the column names: it fills the Header properties and is taken
            // out of PickListItems.
            var vm = new PickListImportViewModel { PickListItems = rows };
            Assert.Equal(new[] { "Group", "SNOMED Desc", "Status", "SNOMED Concept ID", "SNOMED Desc ID" },
                new[] { vm.HeaderGroup, vm.HeaderSNOMEDDesc, vm.HeaderStatus, vm.HeaderSNOMEDConceptID, vm.HeaderSNOMEDDescID });
            Assert.Equal("Hypertension", vm.PickListItems.Single().SNOMEDDesc);
            vm.UnselectAllCommand.Execute(null);
            Assert.False(rows[0].IsSelected);
        }

        /// <summary>Answers as PickListRepos' lookups do: a blank row, then the rows from the start text on.</summary>
        private static NeedDataHandler Lookup(List<string> asked, params string[] names)
        {
            return (sender, e) =>
            {
                // Each request is logged as its start text, direction and row count, joined by |.
                asked.Add(e.StartFrom + "|" + e.Direction + "|" + e.MaxRows);
                // Upward requests walk the names backwards from the start text, taking all of them
                // when the start text is empty. Downward requests take the names from the start
                // text on. Both use ordinal comparison.
                var rows = e.Direction == PagedDataConstants.Direction.Up
                    ? Enumerable.Reverse(names).Where(n => e.StartFrom == "" || string.CompareOrdinal(n, e.StartFrom) <= 0)
                    : names.Where(n => string.CompareOrdinal(n, e.StartFrom) >= 0);
                // A blank StringId always leads the answer. Each name's id is its 1-based position
                // in the list, so CARDIOLOGY gets 1.
                return new[] { new StringId() }.Concat(rows.Take(e.MaxRows).Select(n => new StringId(n, Array.IndexOf(names, n) + 1))).ToList();
            };
        }

        [Fact]
        public void Lookups_page_two_pages_at_a_time_and_search_from_just_before_the_text()
        {
            var asked = new List<string>();
            // The cache works with pages of 2.
            var cache = new Cache(new StringIdDataRetriever(Lookup(asked, "CARDIOLOGY", "CLINIC", "DENTAL", "EYE", "WALK-IN")), 2);
            cache.LoadFirstTwoPages();
            // Loading reads one row up and one row down from the blank start, then a page of 2
            // down, then 3 rows down from CLINIC, the last row it already held.
            Assert.Equal(new[] { "|Up|1", "|Down|1", "|Down|2", "CLINIC|Down|3" }, asked);
            // Rows read twice are kept once: CLINIC, and the blank that leads every answer. So
            // five rows are held, and WALK-IN has not been read yet.
            Assert.Equal(new[] { "", "CARDIOLOGY", "CLINIC", "DENTAL", "EYE" }, cache.ItemList.Select(i => i.Str));
            Assert.False(cache.EntireListCached);

            Assert.True(cache.UpdateList("EYE", PagedDataConstants.Direction.Down));
            // Moving down from EYE brings in WALK-IN and drops the rows before CLINIC, leaving
            // four rows.
            Assert.Equal(new[] { "CLINIC", "DENTAL", "EYE", "WALK-IN" }, cache.ItemList.Select(i => i.Str));

            cache.SearchForElement("DE");
            // The search starts from DD~: the last letter of DE is stepped back one and ~ is
            // appended, so the start sorts just before every name beginning with DE.
            Assert.Equal("DD~|Down|2", asked[5]);
            // The list then holds DENTAL and the names after it.
            Assert.Equal(new[] { "DENTAL", "EYE", "WALK-IN" }, cache.ItemList.Select(i => i.Str));
        }

        [Fact]
        public void A_search_near_the_end_scrolls_back_up_and_an_empty_lookup_is_all_cached()
        {
            var cache = new Cache(new StringIdDataRetriever(Lookup(new List<string>(), "CARDIOLOGY", "CLINIC", "DENTAL", "EYE", "WALK-IN")), 2);
            // A search for WA lands on the last name, which leaves no rows below it.
            cache.SearchForElement("WA");
            // Moving up from WALK-IN reads the rows before it back in, EYE among them.
            Assert.True(cache.UpdateList("WALK-IN", PagedDataConstants.Direction.Up));
            Assert.Contains("EYE", cache.ItemList.Select(i => i.Str));

            var empty = new Cache(new StringIdDataRetriever((sender, e) => new List<StringId>()), 2);
            empty.LoadFirstTwoPages();
            // A lookup that returns no rows at all counts as fully cached.
            Assert.True(empty.EntireListCached);
        }

        [Fact]
        public void A_REFRESH_event_clears_the_pick_list_caches()
        {
            // The class joins its REFRESH handler once, on the session it first meets: a new domain starts it afresh.
            AppDomain domain = AppDomain.CreateDomain("refresh", null,
                new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(QuickPickManagerTests).Assembly.Location) });
            try
            {
                // DoCallBack runs FireRefresh inside the new domain. Static fields belong to one
                // domain, so the result comes back through the domain's data.
                domain.DoCallBack(FireRefresh);
                Assert.Equal(true, domain.GetData("cleared"));
            }
            finally
            {
                // Unloading in finally drops the domain's session and static state even when the
                // assert fails.
                AppDomain.Unload(domain);
            }
        }

        private static void FireRefresh()
        {
            // The new domain has none of the outer domain's state, so the canned replies and the
            // session are set up again.
            RpcServer.Parse(Data);
            CSS_SessionClass.Start();
            // PickListItems is a private static cache, reached by reflection so the test can seed
            // an entry for list 12.
            var items = (NORVOTRO.Util.Cache<string, IList<string>>)typeof(PickListRepos)
                .GetField("PickListItems", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            items["12"] = new List<string>();
            // Firing REFRESH locally runs the class's handler, which must remove the seeded entry.
            CSS_SessionClass.Current.EventFireLocal("REFRESH", "");
            // The result is stored as a bool in the domain's data for the outer test to read.
            AppDomain.CurrentDomain.SetData("cleared", !items.ContainsKey("12"));
        }
    }
}
