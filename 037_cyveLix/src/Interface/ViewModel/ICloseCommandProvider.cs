using System.Windows.Input;

namespace cyveLix.Interface.ViewModel
{
    /// <summary>
    /// Interface for closing with command.
    /// </summary>
    public interface ICloseCommandProvider
    {
        ICommand CloseCommand { get; }

        /// <summary>
        /// True while a close is already under way.
        /// </summary>
        bool IsClosing { get; }
    }
}
