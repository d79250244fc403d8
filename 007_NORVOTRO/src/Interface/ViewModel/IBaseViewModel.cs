/*
 * Title, Parent, the progress flag and change notification; BaseViewModel implements it.
 */
using System.ComponentModel;
using NORVOTRO.Interface.Util;

namespace NORVOTRO.Interface.ViewModel
{
    public interface IBaseViewModel : INotifyPropertyChanged, IProgressAnimationNotifier
    {
        string Title { get; set; }
        object Parent { get; set; }
    }
}
