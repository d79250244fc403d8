/*
 * Backs a dialog that shows existing provider text and takes a replacement. Save passes the
 * trimmed new text to CloseCallback and is enabled only while that text is non-empty. Close passes
 * null, so null means the dialog was cancelled.
 */
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel
{
    public class ReplaceProviderTextViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Window position for the view; nothing in this class reads Left or Top.
        /// </summary>
        public Double Left { get; set; }
        public Double Top { get; set; }

        private string _oldText = "";
        public string OldText 
        {
            get
            {
                return _oldText;
            }

            set
            {
                // Stored as given, without trimming, so the existing text is shown exactly.
                _oldText = value;
                NotifyPropertyChanged("OldText");
            }
        }

        private string _newText = "";
        public string NewText
        {
            get
            {
                return _newText;
            }

            set
            {
                // Trimmed on write, so whitespace-only input keeps Save disabled, e.g. "  abc " is
                // stored as "abc". A null value throws.
                _newText = value.Trim();
                NotifyPropertyChanged("NewText");
            }
        }

        public Action<string> CloseCallback { get; set; }

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        // Sets IsClosing before calling back; if CloseCallback is unset, only the
                        // flag changes.
                        IsClosing = true;
                        if (CloseCallback != null)
                            CloseCallback(null);
                    },
                    _ => true);
            }
        }

        public bool IsClosing { get; set; }

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        if (CloseCallback != null)
                        {
                            CloseCallback(NewText);
                        }
                    },
                    _ => NewText.Length > 0);
            }
        }
    }
}
