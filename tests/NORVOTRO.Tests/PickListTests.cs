/*
 * Follows the pick list from its security check, through item selection, to the duplicate check of
 * each chosen item. Data is shared with QuickPickManagerTests: it answers BGOUTL CHKSEC and gives
 * every BGOPROB2 DUPCHK the same Add row. Last returns the latest call with a given name. The view
 * model comes from PickListViewModel.Get; the test sets its items by hand and runs its commands
 * directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using HostStandIn;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.ViewModel.PickList;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The pick list (007). Its view and PickListRepos' RPC methods (each names the WPF MessageBox) do
    /// not load under Mono: the view model's rules and the duplicate check it leads to are followed.
    /// </summary>
    public class PickListTests
    {
        internal static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=44;3261214.103;A", "VisitID=5001", "Location=44",
            "[user]", "Handle=5", "Name=PROVIDER,ONE", "[site]", "Handle=1",
            "[rpc BGOUTL CHKSEC]", "1|1|0|0^0~",
            "[rpc BGOPROB2 DUPCHK]", "Add^0^30989003^80366016^Knee pain, left^719.46^7771000^0^1",
        };

        internal static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        [Fact]
        public void Pick_list_checks_security_and_hands_back_the_chosen_items_with_their_laterality()
        {
            Host.Container.StartWith(Data);
            PickListViewModel vm = PickListViewModel.Get();
            // An empty string back means nothing is blocked. The two keys passed go after the
            // fixed key list: the second is joined to the list by |, and the first follows a
            // caret.
            Assert.Equal("", vm.InitSecurity("FENBEBEX DISABLE POV EDITING", "BGOZ VPOV EDIT"));
            Assert.Equal(new[] { "PROVIDER|BGOZ CAC|BGOZ VIEW ONLY|BGOZ VPOV EDIT^FENBEBEX DISABLE POV EDITING" }, Last("BGOUTL CHKSEC").Args);
            Assert.True(PickListRepos.HasCACKey);

            // Items as BGOSNOPR GETITEMS gives them.
            var knee = new ItemRecord { IEN = 2, SNOMEDDesc = "Knee pain", SNOMEDConceptID = "30989003", SNOMEDDescID = "80366016", RequireLaterality = true };
            var asthma = new ItemRecord { IEN = 1, SNOMEDDesc = "Asthma", SNOMEDConceptID = "195967001", SNOMEDDescID = "301485011" };
            vm.PickListItems = new ObservableCollection<ItemRecord> { asthma, knee };
            // Save needs at least one selected item.
            Assert.False(vm.SaveCommand.CanExecute(null));
            asthma.IsSelected = true;
            knee.IsSelected = true;
            // The knee item requires laterality, so selecting it keeps Save off until its
            // Laterality is set.
            Assert.False(vm.SaveCommand.CanExecute(null));
            knee.Laterality = "7771000";
            Assert.True(vm.SaveCommand.CanExecute(null));

            List<ItemRecord> chosen = null;
            vm.CloseCallback = items => chosen = items;
            // SaveAsPOV hands the selected items to CloseCallback in list order and marks each one
            // SetToPOV.
            vm.SaveAsPOVCommand.Execute(null);
            Assert.Equal(new[] { asthma, knee }, chosen);
            Assert.True(chosen.All(i => i.SetToPOV));

            // MainViewModel.ProcessPickListItems checks each chosen item for duplicates with its laterality.
            foreach (ItemRecord pl in chosen)
            {
                var temp = new ProblemRecord { SNOMEDConceptID = pl.SNOMEDConceptID, Laterality = pl.Laterality };
                temp.SetLaterality(pl.Laterality);
                Assert.Equal("Add", ProblemRepos.CheckForDuplication(temp).Single().Action);
            }
            // Each first arg is the patient handle, the concept and the laterality, which is left
            // empty for asthma.
            Assert.Equal(new[] { "8^195967001^^", "8^30989003^7771000^" },
                RpcServer.Calls.Where(c => c.Name == "BGOPROB2 DUPCHK").Select(c => c.Args[0]));
        }
    }
}
