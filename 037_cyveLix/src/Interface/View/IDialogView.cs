/*
 * Dialog view contract adding a settable close command provider and Show, ShowDialog and Close
 * operations.
 */
using cyveLix.Interface.ViewModel;

namespace cyveLix.Interface.View
{
    /// <summary>
    /// Base dialog view.
    /// </summary>
    public interface IDialogView : IView
    {
        ICloseCommandProvider CloseCommandProvider { get; set; }

        void Show();

        bool? ShowDialog();

        void Close();
    }
}
