using Xunit;
namespace Tests {
public class Probe {
  [Fact] public void Load() {
    var vm = new FENLEVEL.ViewModels.MainViewModel();
    Assert.NotNull(vm);
  }
}}
