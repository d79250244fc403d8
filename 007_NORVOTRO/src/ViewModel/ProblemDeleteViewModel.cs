/*
 * Backs a dialog for deleting a problem record. Three checkboxes act as one choice: checking any
 * box clears the other two through their setters and stores "D", "E" or "O" in DeleteType. Save
 * hands Problem to CloseCallback and close hands it null, so the caller can tell a save from a
 * cancel by null.
 */
using System;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel
{
    public class ProblemDeleteViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        /// <summary>
        /// Holds the code of the last box checked, even after it is unchecked, and stays empty if
        /// no box is ever checked.
        /// </summary>
        public string DeleteType;
        private bool _duplicateIsChecked;
        private bool _enteredInErrorIsChecked;
        private bool _otherIsChecked;
        public Action<ProblemRecord> CloseCallback { get; set; }
        public ProblemRecord Problem { get; set; }

        public ProblemDeleteViewModel()
        {
            OtherReason = "";
            DeleteType = "";
        }

        /// <summary>
        /// Problem must be set before this is read.
        /// </summary>
        public string ProblemDesc => Problem.SNOMEDDesc + " | " + Problem.ProviderText;

        public string OtherReason { get; set; }

        public bool DuplicateIsChecked
        {
            get
            {
                return _duplicateIsChecked;
            }
            set
            {
                _duplicateIsChecked = value;
                // Clearing the other boxes runs their setters with false, which skip their own
                // clearing, so the chain stops after one level.
                if (_duplicateIsChecked)
                {
                    EnteredInErrorIsChecked = false;
                    OtherIsChecked = false;
                    DeleteType = "D";
                }
                NotifyPropertyChanged(nameof(DuplicateIsChecked));
            }
        }
        public bool EnteredInErrorIsChecked
        {
            get
            {
                return _enteredInErrorIsChecked;
            }
            set
            {
                _enteredInErrorIsChecked = value;
                if (_enteredInErrorIsChecked)
                {
                    DuplicateIsChecked = false;
                    OtherIsChecked = false;
                    DeleteType = "E";
                }
                NotifyPropertyChanged(nameof(EnteredInErrorIsChecked));
            }
        }
        public bool OtherIsChecked
        {
            get
            {
                return _otherIsChecked;
            }
            set
            {
                _otherIsChecked = value;
                if (_otherIsChecked)
                {
                    DuplicateIsChecked = false;
                    EnteredInErrorIsChecked = false;
                    DeleteType = "O";
                }
                NotifyPropertyChanged(nameof(OtherIsChecked));
            }
        }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand =>
            GetCommand(nameof(CloseCommand), _ =>
                {
                    // Set only on close, never on save.
                    IsClosing = true;
                    CloseCallback?.Invoke(null);
                }, _ => true
            );

        public ICommand SaveCommand =>
            GetCommand(nameof(SaveCommand), _ =>
            {
                CloseCallback?.Invoke(Problem);
            },
            _ =>
            {
                // Duplicate or entered-in-error alone enables save; other also needs a non-empty
                // OtherReason, so other checked with "" keeps save disabled.
                if (_duplicateIsChecked || _enteredInErrorIsChecked)
                    return true;
                if (_otherIsChecked && OtherReason.Length > 0)
                    return true;

                return false;
            });
    }
}
