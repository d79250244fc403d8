/*
 * Asks an OK/Cancel question. Save reports true and Close reports false through CloseCallback.
 * Message raises no change notification, so it has to be set before the view binds to it.
 */
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel 
{
    public class OKCancelMessageViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Receives the answer; when it is unset, neither command reports anything.
        /// </summary>
        public Action<bool> CloseCallback { get; set; }
        public string Message { get; set; }

        #region ICloseCommandProvider

        public bool IsClosing { get; private set; }
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    param =>
                    {
                        IsClosing = false;
                        if (CloseCallback != null)
                            CloseCallback(false);
                    },
                    param => true);
            }
        }

        #endregion ICloseCommandProvider

        #region ISaveCommandProvider

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                // Always enabled, since OK needs no input.
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        if (CloseCallback != null)
                        {
                            CloseCallback(true);
                        }
                    },
                    _ => true);
            }
        }

        #endregion ISaveCommandProvider
    }
}
