using System.ComponentModel;

namespace FENLEVEL.Helpers
{
    /// <summary>
    /// Base of the bindable models (FileData).
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
