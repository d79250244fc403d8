/*
 * Holds the message for a dialog whose only action is closing it. CloseCommand sets IsClosing and
 * calls CloseCallback with null, the only value this class ever passes.
 */
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel 
{
    /// <summary>Message to be displayed with a continue button</summary>
    public class MessageViewModel : BaseViewModel, ICloseCommandProvider
    {
        private string _message;
        public Action<string> CloseCallback { get; set; }

        public string Message
        {
            get { return _message; }
            set
            {
                // Notifies on every write, even of the same text.
                _message = value;
                NotifyPropertyChanged("Message");
            }
        }

        #region ICloseCommandProvider
        public bool IsClosing { get; private set; }

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        IsClosing = true;
                        if (CloseCallback != null)
                            CloseCallback(null);
                    },
                    _ => true);
            }
        }
        #endregion ICloseCommandProvider
    }
}
