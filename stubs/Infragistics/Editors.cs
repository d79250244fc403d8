// STAND-IN: Infragistics.Win.UltraWinEditors.UltraDateTimeEditor on a DateTimePicker.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
    {
        public DateTime DateTime
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public new object Value
        {
            get { return base.Value; }
            // Null throws here, unlike Infragistics, where a null Value leaves the editor empty.
            set { base.Value = (DateTime)value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
