/*
 * Accumulates multi-line text in a StringBuilder, passing each piece through UnCaret on the way
 * in, and splits it back into rows on demand.
 */
using System;
using System.Text;
using TorneRex.Util;

namespace TorneRex.Model
{
    public class WordProcessingField
    {
        #region Private Fields & Methods
        private static readonly string[] _newLine = { Environment.NewLine };

        private readonly StringBuilder _stringBuilder = new StringBuilder();
        #endregion // Private Fields & Methods

        #region Public Methods
        public override string ToString()
        {
            return Value;
        }
        #endregion // Public Methods

        #region Public Properties
        public string Value
        {
            get { return _stringBuilder.ToString(); }
            set
            {
                // Assigning Value replaces all accumulated text, including rows added with AddRow.
                _stringBuilder.Remove(0, _stringBuilder.Length);
                _stringBuilder.Append(value.UnCaret());
            }
        }
        public string Ien { get; set; }
        #endregion // Public Properties

        #region Public Methods
        public void AddRow(string row)
        {
            _stringBuilder.AppendLine(row.UnCaret());
        }

        public string[] GetRows()
        {
            // Splits on Environment.NewLine and drops empty entries, so blank rows added through
            // AddRow are not returned.
            return Value.Split(_newLine, StringSplitOptions.RemoveEmptyEntries);
        }
        #endregion // Public Methods
    }
}
