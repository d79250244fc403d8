/*
 * Contract for a view model that wraps a model of type TModel and exposes NotifyPropertyChanged
 * publicly.
 */
using System.ComponentModel;

namespace NORVOTRO.Interface.ViewModel
{
    public interface IBaseViewModel<TModel>
        : INotifyPropertyChanged
    {
        TModel Model { get; set; }
        void NotifyPropertyChanged(string propertyName);
    }
}
