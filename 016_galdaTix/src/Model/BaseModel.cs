/*
 * Adds property-change notification for model classes. NotifyPropertyChanged checks the name
 * against the object's real properties in debug builds, then raises PropertyChanged to any
 * subscribers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace galdaTix.Model
{
  public class BaseModel: INotifyPropertyChanged
  {
    /// <summary>
    /// Because of the Conditional attribute, non-DEBUG builds drop calls to this method, so release
    /// builds do no name check.
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public void VerifyPropertyName(String propertyName)
    {
      Debug.Assert(TypeDescriptor.GetProperties(this)[propertyName] != null,
        String.Format("Invalid property name: {0}", propertyName));
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    protected virtual void NotifyPropertyChanged(string propertyName)
    {
      VerifyPropertyName(propertyName);

      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
