/*
 * Backs a dialog for picking a date and a time of day, bound to itself through property-change
 * notifications. Value holds the combined result, Hour and Minute keep the time separately, and
 * TimeValue is its HH:mm text. Picking a date keeps the current time, while Now, Midnight and OK
 * set Value from the session host clock. Mouse-capture handling lets clicks reach other controls
 * while the calendar holds the mouse.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FENLEVEL.VC.Common;

namespace galdaTix.View
{
    /// <summary>
    /// Interaction logic for DateTimeDialog.xaml
    /// </summary>
    public partial class DateTimeDialog : Window, INotifyPropertyChanged
    {
        private int _hour, _minute;
        private DateTime _value;
        private string _timeValue;

        /// <summary>
        /// DataContext is set before InitializeComponent so the bindings resolve against this
        /// dialog, and DisplayDateEnd keeps the calendar from showing dates after today.
        /// </summary>
        public DateTimeDialog()
        {
            DataContext = this;
            InitializeComponent();
            Calendar.DisplayDateEnd = DateTime.Today;
            this.PreviewMouseUp += new MouseButtonEventHandler(DateTimeDialog_PreviewMouseUp);
        }

        /// <summary>
        /// Releasing capture held by a CalendarItem lets the next click go to other controls
        /// instead of the calendar.
        /// </summary>
        void DateTimeDialog_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        public DateTime Value
        {
            get { return _value; }
            set
            {
                // A time of exactly 00:00 is read as a date only, so the stored Hour and Minute
                // are kept: picking a calendar day while Hour is 14 and Minute is 30 gives that
                // day at 14:30. Any other time replaces Hour and Minute.
                if (value.Hour == 0 && value.Minute == 0)
                {
                    _value = new DateTime(value.Year, value.Month, value.Day, Hour, Minute, 0);
                }
                else
                {
                    _value = value;
                    _hour = value.Hour;
                    _minute = value.Minute;
                }
                TimeValue = string.Format("{0:HH:mm}", Value);
                NotifyPropertyChanged("Value");
                NotifyPropertyChanged("Hour");
                NotifyPropertyChanged("Minute");
                if (Calendar != null)
                {
                    // Calendar is checked for null because Value can be set before the control
                    // exists.
                    Calendar.DisplayDate = Value;
                }
            }
        }

        public int Hour
        {
            get { return _hour; }
            set
            {
                _hour = value;
                NotifyPropertyChanged("Hour");
                // The hour is stored before Value is rebuilt, so a rebuilt time of 00:00 takes the
                // midnight branch with the new hour. An hour outside 0 to 23 makes the DateTime
                // constructor throw.
                Value = new DateTime(Value.Year, Value.Month, Value.Day, value, Minute, 0);
                TimeValue = string.Format("{0:HH:mm}", Value);
            }
        }

        public int Minute
        {
            get { return _minute; }
            set
            {
                _minute = value;
                NotifyPropertyChanged("Minute");
                // The minute is stored before Value is rebuilt, for the same reason as in Hour.
                Value = new DateTime(Value.Year, Value.Month, Value.Day, Hour, value, 0);
                TimeValue = string.Format("{0:HH:mm}", Value);
            }
        }

        public string TimeValue
        {
            get { return _timeValue; }
            set
            {
                _timeValue = value;
                NotifyPropertyChanged("TimeValue");
            }
        }
       
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Typed shortcuts are read case-insensitively: "T" sets the host date and time and
            // "T-3" goes back three days, while "N" sets the host time and "N-30" goes back thirty
            // minutes. Any other text, such as "14:30", is not parsed, and the dialog closes with
            // Value as it stands.
            string timeValue = TimeValue.Trim().ToUpperInvariant();
            if (timeValue.StartsWith("N") || timeValue.StartsWith("T"))
            {
                string[] values = timeValue.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (timeValue.Length > 0)
                {
                    values[0] = values[0].Trim();
                    // Text beginning with T or N whose first part is more than that letter, such
                    // as "TODAY", leaves Value unchanged.
                    if (values[0] == "T")
                    {
                        Value = VCInit.VCSession().HostDateTime;
                        int days;
                        if (values.Length > 1 && Int32.TryParse(values[1].Trim(), out days))
                        {
                            Value = Value.AddDays(-days);
                        }
                    }
                    else if (values[0] == "N")
                    {
                        Value = VCInit.VCSession().HostDateTime;
                        int minutes;
                        if (values.Length > 1 && Int32.TryParse(values[1].Trim(), out minutes))
                        {
                            Value = Value.AddMinutes(-minutes);
                        }
                    }
                }
            }
            this.DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        /// <summary>
        /// The fields are set first so that a host time of exactly 00:00 still gives the current
        /// time through the midnight branch; seconds are dropped.
        /// </summary>
        private void Now_Click(object sender, RoutedEventArgs e)
        {
            DateTime now = VCInit.VCSession().HostDateTime;
            _hour = now.Hour;
            _minute = now.Minute;
            Value = new DateTime(now.Year, now.Month, now.Day, Hour, Minute, 0);
        }

        /// <summary>
        /// Hour and Minute are cleared first because the Value setter keeps the stored time for a
        /// 00:00 value.
        /// </summary>
        private void Midnight_Click(object sender, RoutedEventArgs e)
        {
            DateTime today = VCInit.VCSession().HostDateTime;
            _hour = 0;
            _minute = 0;
            Value = new DateTime(today.Year, today.Month, today.Day, Hour, Minute, 0);
        }

        private void NotifyPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Moving the calendar's displayed date also moves Value to that date, keeping the current
        /// time when the new date is at midnight.
        /// </summary>
        private void Calendar_DisplayDateChanged(object sender, CalendarDateChangedEventArgs e)
        {
            if (e.AddedDate.HasValue)
                Value = e.AddedDate.Value;
        }

        /// <summary>
        /// While a CalendarItem holds capture, a click elsewhere would be lost, so capture is
        /// released and a Click event is raised on the element under the mouse, making a button
        /// pressed straight after using the calendar respond.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
                FrameworkElement fe = e.OriginalSource as FrameworkElement;
                if (fe != null)
                    fe.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }
    }
}
