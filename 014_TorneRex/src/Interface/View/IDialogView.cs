/*
 * Window contract for dialogs: modeless or modal display, closing, and the view models that supply
 * close and save commands.
 */
using TorneRex.Interface.ViewModel;

namespace TorneRex.Interface.View
{
    public interface IDialogView : IView
    {
        ICloseCommandProvider CloseCommandProvider { get; set; }
        ISaveCommandProvider SaveCommandProvider { get; set; }
        /// <summary>
        /// Whether saving should also close the dialog.
        /// </summary>
        bool CloseOnSave { get; set; }
        void Show();
        bool? ShowDialog();

        void Close();
    }
}
