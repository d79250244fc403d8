using System.Collections.Generic;
using System.Linq;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.ViewModel.PickList;
using Xunit;

namespace Tests
{
    /// <summary>The pick list (007): its view model and repository; the WPF view does not run under Mono.</summary>
    public class PickListTests
    {
        internal static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=44;3261214.103;A", "VisitID=5001", "Location=44",
            "[user]", "Handle=5", "Name=PROVIDER,ONE", "[site]", "Handle=1",
            "[rpc BGOUTL CHKSEC]", "1|1|0|0^0~",
            // name^IEN^location^IEN^clinic^IEN^provider^IEN^owner^IEN^class^IEN^subfile^PIP^POV^default
            "[rpc BGOSNOPR GETCATS]",
            "Cardiology^12^CLINIC^44^^^PROVIDER,ONE^5^PROVIDER,ONE^5^^^^0^Y^1",
            "Diabetes^21^^^^^^^^^^^^0^^0",
            "Asthma^30^^^^^^^^^^^^0^^0",
            // IEN^desc^desc id^concept^status^freq^narrative^rank^qualifiers^group^preferred^ICD^laterality
            "[rpc BGOSNOPR GETITEMS]",
            "1^Asthma^301485011^195967001^A^3^^^^Respiratory^^493.90^0",
            "2^Knee pain^80366016^30989003^E^0^^^^Musculoskeletal^^719.46;M25.569^1",
            "3^Hypertension^64176011^38341003^A^5^^^^Cardiac^^401.9^0",
            "[rpc BGOPROB2 DUPCHK]", "Add^0^30989003^80366016^Knee pain, left^719.46^7771000^0^1",
        };

        internal static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        [Fact]
        public void Pick_list_reads_security_lists_and_items_and_hands_back_the_chosen_ones()
        {
            Host.Container.StartWith(Data);
            PickListViewModel vm = PickListViewModel.Get();
            Assert.Equal("", vm.InitSecurity("FENBEBEX DISABLE POV EDITING", "BGOZ VPOV EDIT"));
            Assert.Equal(new[] { "PROVIDER|BGOZ CAC|BGOZ VIEW ONLY|BGOZ VPOV EDIT^FENBEBEX DISABLE POV EDITING" }, Last("BGOUTL CHKSEC").Args);
            Assert.True(PickListRepos.HasCACKey);

            var lists = PickListRepos.LoadPickLists(44, 5, 0, false);
            Assert.Equal(new[] { "^44^5^^0^" }, Last("BGOSNOPR GETCATS").Args);
            Assert.Equal(new[] { "Cardiology *", "Asthma", "Diabetes" }, lists.Select(l => l.Record.Str));

            vm.PickListItems = PickListRepos.LoadPickListItems(lists[0].Record.SIEN);
            Assert.Equal(new[] { "12^^^" }, Last("BGOSNOPR GETITEMS").Args);
            Assert.Equal(new[] { "Hypertension", "Knee pain", "Asthma" }, vm.PickListItems.Select(i => i.SNOMEDDesc));
            ItemRecord knee = vm.PickListItems[1];
            Assert.Equal("Episodic", knee.Status);
            Assert.Equal("719.46|M25.569", knee.MappedICD);

            // An item that needs a laterality is not taken until one is chosen.
            knee.IsSelected = true;
            Assert.False(vm.SaveCommand.CanExecute(null));
            knee.Laterality = "7771000";
            Assert.True(vm.SaveCommand.CanExecute(null));

            List<ItemRecord> chosen = null;
            vm.CloseCallback = items => chosen = items;
            vm.SaveAsPOVCommand.Execute(null);
            Assert.Same(knee, chosen.Single());
            Assert.True(knee.SetToPOV);

            // MainViewModel.ProcessPickListItems checks each chosen item for duplicates with its laterality.
            var dups = ProblemRepos.CheckForDuplication(new ProblemRecord { SNOMEDConceptID = knee.SNOMEDConceptID, Laterality = knee.Laterality });
            Assert.Equal("8^30989003^7771000^", Last("BGOPROB2 DUPCHK").Args[0]);
            Assert.Equal("Add", dups.Single().Action);
        }
    }
}
