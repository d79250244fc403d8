/*
 * Holds one EKG finding entry with its provider text, interpreter, event time and a
 * word-processing comment field, and can copy itself. Only InterpretedBy raises PropertyChanged,
 * so the other setters notify no listeners. Clone builds a new record and copies the comment's
 * Value and Ien into the new record's own comment field rather than replacing that field.
 */
using System;
using System.ComponentModel;
using WordProcessingField = TorneRex.Model.WordProcessingField;

namespace galdaTix.Model
{
    public class EKGFindingRecord : INotifyPropertyChanged
    {
        public EKGFindingRecord()
        {
            // Comments has a private setter, so Clone depends on this instance existing: its
            // nested initializer sets Value and Ien on it and would throw if it were null.
            Comments = new WordProcessingField();
            InterpretedBy = new StringId("", "");
        }

        public EKGFinding EKGFinding { get; set; }

        public string ProviderText { get; set; }

        public StringId InterpretedBy
        {
            get { return _interpretedBy; }
            set
            {
                _interpretedBy = value;
                NotifyPropertyChanged("InterpretedBy");
            }
        }

        public DateTime? EventDateTime { get; set; }

        public WordProcessingField Comments { get; private set; }

        #region Overrides and Interface implementations
        public override string ToString()
        {
            // EKGFinding must be set before this is called, or it throws.
            return EKGFinding.ToString();
        }
        #endregion

        internal EKGFindingRecord Clone()
        {
            var returnValue = new EKGFindingRecord
                                           {
                                               Ien = Ien,
                                               EKGFinding = EKGFinding,
                                               ProviderText = ProviderText,
                                               InterpretedBy = InterpretedBy,
                                               EventDateTime = EventDateTime,
                                               Comments = {Value = Comments.Value, Ien = Comments.Ien}
                                           };
            return returnValue;
        }

        private StringId _interpretedBy;

        #region INotifyPropertyChanged Members
        #region INotifyPropertyChanged Interface
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Debugging and VerifyPropertyName
        /// <summary>
        /// The Conditional attribute removes calls to this method from non-DEBUG builds. In DEBUG
        /// builds it asserts that the name passed to NotifyPropertyChanged matches a real property,
        /// which catches mistyped names.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            System.Diagnostics.Debug.Assert(TypeDescriptor.GetProperties(this)[propertyName] != null,
                                            string.Format("Invalid property name: {0}", propertyName));
        }
        #endregion
        #endregion
        #endregion
        public string Ien { get; set; }
    }
}
