/*
 * Generic view-model base that holds a model object and raises INotifyPropertyChanged events on
 * request.
 */
using TorneRex.Interface.ViewModel;
using System.ComponentModel;
using System.Diagnostics;

namespace TorneRex.ViewModel
{
    public abstract class BaseViewModel<TModel> : IBaseViewModel<TModel>, INotifyPropertyChanged
    {
        public TModel Model { get; set; }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The Conditional attribute removes calls to this empty method from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed after the null check
            // cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // INotifyPropertyChanged Members
    }
}
