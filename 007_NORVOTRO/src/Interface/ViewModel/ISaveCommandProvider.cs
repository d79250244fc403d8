/*
 * Supplies the command that BaseDialogView binds to ApplicationCommands.Save.
 */
using System.Windows.Input;

namespace NORVOTRO.Interface.ViewModel
{
    public interface ISaveCommandProvider
    {
        ICommand SaveCommand { get; }
    }
}
