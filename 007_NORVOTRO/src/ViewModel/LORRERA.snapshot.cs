/*
 * Two dialog view models share the BaseViewModel helpers GetCommand and NotifyPropertyChanged.
 * CalendarVM keeps a DateTime selection and an IPDate value in step and reports dates through
 * CloseCallback. It accepts typed text, either a date or a "T" form counted back from today.
 * CarePlanDeleteViewModel offers three mutually exclusive delete reasons and enables its save
 * command only once the chosen reason is complete. Each dialog reports its outcome through its own
 * CloseCallback, where a null argument signals closing without a result.
 */
using System;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel
{
    #region Calendar ViewModel

    public class CalendarVM : BaseViewModel
    {
        private DateTime _selectedDate;
        private DateTime _displayDate;
        public Action<IPDate> CloseCallback { get; set; }
        private IPDate _impDate = new IPDate();
        private string _adjustValue = "";
        /// <summary>
        /// CloseCallback is still null here, so the SelectedDate assignments fill ImpDate without
        /// reporting anything.
        /// </summary>
        public CalendarVM()
        {
            SelectedDate = DateTime.Today;
            SelectedDate = DateTime.Today;
            DisplayDateEnd = DateTime.Today;
            DisplayDate = DateTime.Today;
        }

        public DateTime DisplayDateEnd { get; set; }

        /// <summary>
        /// Every assignment, including those made indirectly by SelectedDate and AdjustValue,
        /// passes the new value to CloseCallback, so an attached callback hears about each change
        /// and not only SaveCommand.
        /// </summary>
        public IPDate ImpDate
        {
            get { return _impDate; }
            set
            {
                _impDate = value;
                NotifyPropertyChanged("ImpDate");
                if (CloseCallback != null)
                    CloseCallback(_impDate);
            }
        }

        /// <summary>
        /// The text is upper-cased and trimmed before parsing. Text starting with "T" is relative
        /// to today; any other text goes to IPDate.ToIPDate.
        /// </summary>
        public string AdjustValue
        {
            get { return _adjustValue; }
            set
            {
                _adjustValue = value;
                var str = _adjustValue.ToUpper().Trim();
                if (str.StartsWith("T"))
                {
                    var parts = str.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    if (str.Length > 0)
                    {
                        // The split is on '-' only, so inner spaces survive: "T - 3" gives "T "
                        // and " 3", and both parts are trimmed before use.
                        parts[0] = parts[0].Trim();
                        if (parts[0] == "T")
                        {
                            // A bare "T" stops after this line, so ImpDate becomes today while
                            // SelectedDate and DisplayDate keep their old values.
                            ImpDate = IPDate.ToIPDate(DateTime.Now.ToShortDateString());
                            int value1;
                            if (parts.Length > 1 && int.TryParse(parts[1].Trim(), out value1))
                            {
                                // The number is subtracted, so "T-3" traces to today minus three
                                // days. Because empty entries are removed, "T--3" gives the same
                                // result.
                                ImpDate = ImpDate.IPAddDays(-1 * value1);
                                // This assignment re-enters this setter with the display text of
                                // the computed date, so NotifyPropertyChanged for AdjustValue runs
                                // once per pass.
                                AdjustValue = ImpDate.Display;
                                // Setting SelectedDate rebuilds ImpDate from the date again, so
                                // CloseCallback can fire several times for one edit.
                                SelectedDate = ImpDate.DateTime;
                                DisplayDate = ImpDate.DateTime;
                            }
                        }
                    }
                    else
                    {
                        ImpDate = ImpDate.IPAddDays(0);
                        AdjustValue = DateTime.Today.ToShortDateString();
                        SelectedDate = DateTime.Today;
                        DisplayDate = DateTime.Today;
                    }
                }
                else
                {
                    ImpDate = IPDate.ToIPDate(str);
                }

                NotifyPropertyChanged("AdjustValue");
            }
        }

        public DateTime DisplayDate
        {
            get { return _displayDate; }
            set
            {
                _displayDate = value;
                NotifyPropertyChanged("DisplayDate");
            }
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                // Only the date part is used, written as a short date string, so any time of day
                // is dropped before ToIPDate parses it.
                ImpDate = IPDate.ToIPDate(value.Date.ToShortDateString());
                NotifyPropertyChanged("SelectedDate");
            }
        }

        #region Manage Command

        /// <summary>
        /// Going through SelectedDate keeps ImpDate in step, but DisplayDate is not moved.
        /// </summary>
        public ICommand TodayCommand
        {
            get
            {
                return GetCommand("TodayCommand", _ =>
                {
                    SelectedDate = DateTime.Today;
                }, _ => true);
            }
        }

        /// <summary>
        /// Passes the current ImpDate, whereas CloseCommand passes null so the receiver can tell
        /// saving from closing.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {
                    if (CloseCallback != null)
                        CloseCallback(ImpDate);
                }, _ => true);
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    if (CloseCallback != null)
                        CloseCallback(null);
                }, _ => true);
            }
        }

        #endregion Manage Command
    }

    #endregion Calendar ViewModel

    #region Delete Task ViewModel

    public class CarePlanDeleteViewModel : BaseViewModel,ICloseCommandProvider,ISaveCommandProvider
    {
        /// <summary>
        /// Holds "D", "E" or "O" for the option checked most recently; unchecking an option leaves
        /// the last code in place.
        /// </summary>
        public string DeleteType;
        private bool _duplicateIsChecked;
        private bool _enteredInErrorIsChecked;
        private bool _otherIsChecked;

        public CarePlanDeleteViewModel()
        {
            OtherReason = "";
            DeleteType = "";
            QueryText = "Reason for deleting ";
            // With LogicalDelete true, save stays disabled until a reason is picked.
            LogicalDelete = true;
        }
        public Action<string> CloseCallback { get; set; }

        public string QueryText { get; set; }

        public bool LogicalDelete { get; set; }
        public string ItemText { get; set; }
        public string OtherReason { get; set; }
        /// <summary>
        /// Checking one option clears the other two. The nested false assignments do not cascade,
        /// because only a true value triggers clearing.
        /// </summary>
        public bool DuplicateIsChecked
        {
            get { return _duplicateIsChecked; }
            set
            {
                _duplicateIsChecked = value;
                if (_duplicateIsChecked)
                {
                    EnteredInErrorIsChecked = false;
                    OtherIsChecked = false;
                    DeleteType = "D";
                }
                NotifyPropertyChanged("DuplicateIsChecked");
            }
        }

        public bool EnteredInErrorIsChecked
        {
            get { return _enteredInErrorIsChecked; }
            set
            {
                _enteredInErrorIsChecked = value;
                if (_enteredInErrorIsChecked)
                {
                    DuplicateIsChecked = false;
                    OtherIsChecked = false;
                    DeleteType = "E";
                }
                NotifyPropertyChanged("EnteredInErrorIsChecked");
            }
        }

        public bool OtherIsChecked
        {
            get { return _otherIsChecked; }
            set
            {
                _otherIsChecked = value;
                if (_otherIsChecked)
                {
                    DuplicateIsChecked = false;
                    EnteredInErrorIsChecked = false;
                    DeleteType = "O";
                }
                NotifyPropertyChanged("OtherIsChecked");
            }
        }

        #region Commands

        /// <summary>
        /// Only CloseCommand sets this, and nothing resets it.
        /// </summary>
        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    IsClosing = true;
                    if (CloseCallback != null)
                        CloseCallback(null);
                }, _ => true);
            }
        }

        /// <summary>
        /// The callback receives the string "Delete". The command is always enabled when
        /// LogicalDelete is false. Otherwise it needs Duplicate or Entered-in-error checked, or
        /// Other checked with a non-empty OtherReason.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {
                    if (CloseCallback != null)
                        CloseCallback("Delete");
                }, _ =>
                    (LogicalDelete && (_duplicateIsChecked || _enteredInErrorIsChecked ||
                                       (_otherIsChecked && OtherReason.Length > 0))) || (!LogicalDelete)
                );
            }
        }

        #endregion Commands
    }
    #endregion Delete Task ViewModel
}
