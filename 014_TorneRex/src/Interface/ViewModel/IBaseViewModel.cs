/*
 * Contracts that view models share. IBaseViewModel adds a title, a parent and the progress flag to
 * change notification. IBaseViewModel<TModel> wraps one model object and lets callers raise
 * notifications. The list interfaces hold an observable collection plus the selected item. The
 * close and save provider interfaces each expose one command that a dialog view binds to.
 */
using TorneRex.Interface.Util;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace TorneRex.Interface.ViewModel
{
    public interface IBaseViewModel : INotifyPropertyChanged, IProgressAnimationNotifier
    {
        string Title { get; set; }
        /// <summary>
        /// Parent is typed as object, so any owner can be stored.
        /// </summary>
        object Parent { get; set; }
    }

    public interface IBaseViewModel<TModel> : INotifyPropertyChanged
    {
        TModel Model { get; set; }
        void NotifyPropertyChanged(string property_name);
    }

    /// <summary>
    /// Extends the same-named interface from NORVOTRO and adds the bindable close command.
    /// </summary>
    public interface ICloseCommandProvider : NORVOTRO.Interface.ViewModel.ICloseCommandProvider
    {
        ICommand CloseCommand { get; }
    }

    public interface IListViewModel<T> : IBaseViewModel
    {
        event EventHandler SelectedItemChanged;

        System.Collections.ObjectModel.ObservableCollection<T> Items { get; }

        T SelectedItem { get; set; }

        /// <summary>
        /// The notify flag lets a caller choose whether change notification is raised for the
        /// addition.
        /// </summary>
        void Add(T item, bool notify);

        void AddRange(System.Collections.Generic.IList<T> items, bool notify);

        void Clear();

        void ClearSelection();
    }

    /// <summary>
    /// Here Items and SelectedItem hold TViewModel, while Add and AddRange take TModel objects.
    /// </summary>
    public interface IListViewModel<TViewModel, TModel> : IBaseViewModel
    {
        event EventHandler SelectedItemChanged;

        System.Collections.ObjectModel.ObservableCollection<TViewModel> Items { get; }

        TViewModel SelectedItem { get; set; }

        void Add(TModel item, bool notify);

        void AddRange(System.Collections.Generic.IList<TModel> items, bool notify);

        void Clear();

        void ClearSelection();
    }

    /// <summary>
    /// Extends the same-named interface from NORVOTRO and adds the bindable save command.
    /// </summary>
    public interface ISaveCommandProvider : NORVOTRO.Interface.ViewModel.ISaveCommandProvider
    {
        ICommand SaveCommand { get; }
    }
}
