/*
 * Holds what a confirmation dialog shows: a message, an item description and an optional comment,
 * with GetComment telling the view whether to ask for that comment. The answer returns as a bool
 * through CloseCallback: Save sends true and Close sends false. The comment is not part of the
 * callback, so a caller that wants it reads Comment from this object.
 */
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel 
{
    /// <summary>Message to be displayed with an OK and CANCEL button</summary>
    public class ConfirmDialogViewModel : NORVOTRO.Base.BaseViewModel, NORVOTRO.Interface.ViewModel.ICloseCommandProvider, NORVOTRO.Interface.ViewModel.ISaveCommandProvider
    {
        private string _message;
        private string _itemDesc;
        private string _comment;
        private bool _getComment;
        /// <summary>
        /// Receives true on confirm and false on cancel. If it is unset, neither command reports
        /// anything.
        /// </summary>
        public Action<bool> CloseCallback { get; set; }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                NotifyPropertyChanged("Message");
            }
        }

        public string ItemDesc
        {
            get { return _itemDesc; }
            set
            {
                _itemDesc = value;
                NotifyPropertyChanged("ItemDesc");
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                NotifyPropertyChanged("Comment");
            }
        }

        public bool GetComment
        {
            get { return _getComment; }
            // Each setter in this class notifies even when the value is unchanged.
            set { _getComment = value;
            NotifyPropertyChanged("GetComment");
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
                        // Only the cancel path sets IsClosing; confirming leaves it false.
                        IsClosing = true;
                        if (CloseCallback != null)
                            CloseCallback(false);
                    },
                    _ => true);
            }
        }
        #endregion ICloseCommandProvider

        #region ISaveCommandProvider
        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                // Always enabled, even when GetComment is true and no comment has been entered.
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
