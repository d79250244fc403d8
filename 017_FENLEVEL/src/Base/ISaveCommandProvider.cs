/*
 * Contract for view models that expose a command for saving.
 */
using System.Windows.Input;

namespace FENLEVEL.Base {
	public interface ISaveCommandProvider {
		ICommand SaveCommand { get; }
	}
}
