/*
 * Receives the OK and Cancel actions of a dialog.
 */
namespace BEHRxGenerator.UI
{
    public interface IDialogObserver
    {
        void OkActivated();
        void CancelActivated();
    }
}
