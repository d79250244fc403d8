/*
 * Generic view-model base that holds a model of type TModel and raises PropertyChanged, checking
 * property names against the runtime type in debug builds.
 */
using System.ComponentModel;
using System.Diagnostics;
using TorneRex.Interface.ViewModel;
using TorneRex.Interface.Util;
using System.Windows;
namespace galdaTix.ViewModel
{
    public abstract class BaseViewModel<TModel> : IBaseViewModel<TModel>, INotifyPropertyChanged
    {
        private TModel _model;

        public TModel Model
        {
            get { return _model; }
            // Assigning Model raises no change notification, so bindings to Model are not
            // refreshed when it is replaced.
            set { _model = value; }
        }
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {

            Debug.Assert(TypeDescriptor.GetProperties(this)[propertyName] != null, string.Format("Invalid property name: {0}", propertyName));
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public here, unlike the protected version in the non-generic base, so code outside the
        /// class can raise notifications on these view models.
        /// </summary>
        public virtual void NotifyPropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
