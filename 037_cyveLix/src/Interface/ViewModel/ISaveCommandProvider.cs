using System.Windows.Input;

namespace cyveLix.Interface.ViewModel
{
    /// <summary>
    /// Interface providing save command.
    /// </summary>
    public interface ISaveCommandProvider
    {
        /// <summary>
        /// Command the view binds to for saving.
        /// </summary>
        ICommand SaveCommand { get; }
    }
}
