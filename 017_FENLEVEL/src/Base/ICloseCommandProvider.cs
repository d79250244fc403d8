/*
 * Contract for view models that expose a close command and a flag saying whether closing is in
 * progress.
 */
using System.Windows.Input;

namespace FENLEVEL.Base {
	public interface ICloseCommandProvider {
		ICommand CloseCommand { get; }

		bool IsClosing { get; }
	}
}
