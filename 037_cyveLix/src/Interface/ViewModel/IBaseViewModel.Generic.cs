using System.ComponentModel;

namespace cyveLix.Interface.ViewModel
{
    /// <summary>
    /// InotifyPropertyChanged interface which is typed.
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    public interface IBaseViewModel<TModel> : INotifyPropertyChanged
    {
        /// <summary>
        /// The model object this view model wraps.
        /// </summary>
        TModel Model { get; set; }

        /// <summary>
        /// Raises PropertyChanged for the named property, so bindings to that property refresh.
        /// </summary>
        void NotifyPropertyChanged(string propertyName);
    }
}
