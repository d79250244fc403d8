/*
 * Contract for a window shown modeless or modal, whose closing is governed by its close-command
 * provider; BaseDialogView implements it.
 */
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.Interface.View
{
    public interface IDialogView
        : IView
    {
        ICloseCommandProvider CloseCommandProvider { get; set; }
        void Show();
        bool? ShowDialog();
        void Close();
    }
}
