using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using FENLEVEL.VC.Common;

namespace NORVOTRO.Model
{
    /// <summary>
    /// Holds one visit instruction for binding: EnteredDate is a dependency property, while every
    /// other notifying member raises PropertyChanged by hand through NotifyPropertyChanged.
    /// </summary>
    [ComVisible(false)]
    public class VisitInstruction : DependencyObject, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Defaults to DateTime.MinValue, which the SignedDate setter treats as "not signed".
        /// </summary>
        private DateTime _signedDate;
        #endregion

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers the event is null, so the change is simply not announced.
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Object initializers run in the order written, so Status and StatusName, copied after
        /// IsLocked and SignedDate, decide the final Status and StatusName of the copy.
        /// </summary>
        public VisitInstruction Clone()
        {
            // Texts gets a fresh WordProcessingField holding the same string, so later AddRow
            // calls on the copy do not change the original's text; this also means Texts must be
            // non-null when Clone runs.
            return new VisitInstruction
            {
                ContextVisit = ContextVisit,
                EnteredDate = EnteredDate,
                Facility = Facility,
                IsLocked = IsLocked,
                IsSelected = IsSelected,
                Location = Location,
                PatientIEN = PatientIEN,
                IEN = IEN,
                ProblemIEN = ProblemIEN,
                ProviderIEN = ProviderIEN,
                ProviderName = ProviderName,
                SignedDate = SignedDate,
                VisitCategory = VisitCategory,
                VisitDate = VisitDate,
                VisitIEN = VisitIEN,
                Status = Status,
                StatusName = StatusName,
                Texts = new WordProcessingField
                {
                    Value = Texts.Value
                }
            };
        }

        /// <summary>
        /// The default date is read once, when the static field is initialised, and is then shared
        /// by every instance that never sets EnteredDate.
        /// </summary>
        public static readonly DependencyProperty EnteredDateProperty = DependencyProperty.Register("EnteredDate", typeof(DateTime), typeof(VisitInstruction), new PropertyMetadata(VCInit.VCSession().HostDateTime.Date));

        public DateTime EnteredDate
        {
            get { return (DateTime)GetValue(EnteredDateProperty); }
            set { SetValue(EnteredDateProperty, value); }
        }
        public long IEN { get; set; }
        public long ProblemIEN { get; set; }
        public DateTime VisitDate { get; set; }

        public string VisitDateStr { get { return "Visit Date: " + VisitDate.ToShortDateString(); } }
        public string Facility { get; set; }
        public long ProviderIEN { get; set; }
        public string Location { get; set; }
        public bool IsSelected { get; set; }
        public long VisitIEN { get; set; }
        public VisitContext ContextVisit { get; set; }
        public string VisitCategory { get; set; }

        private bool _isLocked = false;
        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                _isLocked = value;
                // Only true changes the status; setting false leaves Status and StatusName as they
                // were, and a later SignedDate or IsSigned assignment replaces "L" with "S" or
                // "U".
                if (_isLocked)
                {
                    Status = "L";
                    StatusName = "Locked";
                }
                NotifyPropertyChanged("IsLocked");
            }
        }

        public string ProviderName { get; set; }

        private bool _isSigned = false;
        public bool IsUnSigned { get { return !IsSigned; } }

        public bool IsSigned
        {
            get
            {
                return _isSigned;
            }
            set
            {
                _isSigned = value;
                // Each assignment raises Status and StatusName notifications before IsSigned's
                // own.
                if (_isSigned)
                {
                    Status = "S";
                    StatusName = "Signed";
                }
                else
                {
                    Status = "U";
                    StatusName = "Unsigned";
                }
                NotifyPropertyChanged("IsSigned");

            }
        }
        public DateTime SignedDate
        {
            get
            {
                return _signedDate;
            }
            set
            {
                _signedDate = value;
                // Any date other than MinValue counts as signed: assigning default(DateTime) gives
                // IsSigned false, so Status "U" and StatusName "Unsigned".
                IsSigned = (_signedDate != DateTime.MinValue);
                NotifyPropertyChanged("SignedDate");
            }
        }
        /// <summary>
        /// The starting "U"/"Unsigned" pair matches _isSigned being false.
        /// </summary>
        private string _status = "U";
        public string Status { get { return _status; } set { _status = value; NotifyPropertyChanged("Status"); } }

        private string _statusName = "Unsigned";
        public string StatusName { get { return _statusName; } set { _statusName = value; NotifyPropertyChanged("StatusName"); } }

        private WordProcessingField _texts = new WordProcessingField();
        public WordProcessingField Texts { get { return _texts; } set { _texts = value; NotifyPropertyChanged("Texts"); } }

        public long PatientIEN { get; set; }

        private bool _isCurrentVisit = false;
        /// <summary>
        /// Clone does not copy this flag, so a copy always starts with false.
        /// </summary>
        public bool IsCurrentVisit
        {
            get { return _isCurrentVisit; }
            set { _isCurrentVisit = value; NotifyPropertyChanged("IsCurrentVisit"); }
        }

        #endregion
    }

    /// <summary>
    /// Text wrapper around a StringBuilder: Value replaces the whole text, AddRow appends a line,
    /// GetRows splits it back into lines.
    /// </summary>
    [ComVisible(false)]
    public class WordProcessingField
    {
        private readonly StringBuilder _stringBuilder = new StringBuilder();
        public override string ToString()
        {
            return Value;
        }
        public string Value
        {
            get
            {
                return _stringBuilder.ToString();
            }
            set
            {
                // The buffer is cleared before appending; Append of a null string adds nothing, so
                // assigning null leaves Value empty.
                _stringBuilder.Remove(0, _stringBuilder.Length);
                _stringBuilder.Append(value);
            }
        }

        public void AddRow(string row)
        {
            // Each row ends with Environment.NewLine, so the text always ends in a line break
            // after AddRow.
            _stringBuilder.AppendLine(row);
        }

        /// <summary>
        /// Held in an array because this Split overload takes string separators.
        /// </summary>
        private static readonly string[] NewLine = {Environment.NewLine};

        public string[] GetRows()
        {

            // Empty entries are kept: after AddRow("a") and AddRow("b"), the result is "a", "b"
            // and a trailing "", and an empty Value gives one empty string.
            return Value.Split(NewLine, StringSplitOptions.None);
        }

    }
}
