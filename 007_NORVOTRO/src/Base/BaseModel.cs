/*
 * Base class for models that raise PropertyChanged by property name; nothing happens when no
 * handler is attached.
 */
using System.Diagnostics;
using System.ComponentModel;

namespace NORVOTRO.Base
{
    public class BaseModel
        : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // INotifyPropertyChanged Members

        #region Debugging Aides

        /// <summary>
        /// Its body is empty, and with the Conditional attribute, calls to it are compiled only in
        /// DEBUG builds.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
        }

        #endregion // Debugging Aides
    }
}
