using System.ComponentModel;
using cyveLix.Interface.Util;

namespace cyveLix.Interface.ViewModel
{
    /// <summary>
    /// Provides the base view model features.
    /// </summary>
    public interface IBaseViewModel : INotifyPropertyChanged, IProgressAnimationNotifier
    {
        /// <summary>
        /// Text the view shows as its caption.
        /// </summary>
        string Title { get; set; }

        object Parent { get; set; }
    }
}
