using System.Windows.Input;

namespace NORVOTRO.Interface.ViewModel
{
    /// <summary>
    /// Command to close view.
    /// </summary>
    public interface ICloseCommandProvider
    {
        /// <summary>
        /// BaseDialogView runs this when the window closes and cancels the close when CanExecute
        /// returns false.
        /// </summary>
        ICommand CloseCommand { get; }
        bool IsClosing { get; }
    }
}
