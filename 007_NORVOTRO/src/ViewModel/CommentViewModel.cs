/*
 * Edits a comment of at most 160 characters for a CommentRecord supplied by the caller, with a
 * live "Chars left" counter. Save writes the narrative into that record and hands it back through
 * CloseCallback; Close hands back null.
 */
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel 
{
    public class CommentViewModel : BaseViewModel, ICloseCommandProvider
    {
        private string _narrative = "";

        private string _charsLeft;
        public CommentRecord Comment { get; set; }

        public string Narrative 
        {
            get
            {
                return _narrative;
            }

            set
            {
                // Longer values are dropped silently and the previous text stays, so the limit
                // holds without truncating anything.
                if (value.Length > 160) return;

                _narrative = value; 
                // A 150-character narrative gives "Chars left: 10". CharsLeft stays null until the
                // first write to Narrative.
                CharsLeft = "Chars left: " + (160 - _narrative.Length);
            }
        }

        public string CharsLeft
        {
            get
            {
                return _charsLeft;
            }
            set
            {
                // Skips the notification when the text is unchanged.
                if (value == _charsLeft) return;
                _charsLeft = value;
                NotifyPropertyChanged("CharsLeft");
            }
        }

        public Action<CommentRecord> CloseCallback { get; set; }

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

        #region ISaveCommandProvider

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                // Save is enabled only once the narrative has four or more characters.
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        if (CloseCallback != null)
                        {
                            // Comment must be set before Save or this line throws. The record is
                            // changed in place, so the caller's own reference to it also carries
                            // the new narrative.
                            Comment.Narrative = Narrative;
                            CloseCallback(Comment);
                        }
                    },
                    _ => Narrative.Length > 3);
            }
        }

        #endregion ISaveCommandProvider
    }
}
