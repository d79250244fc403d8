using System;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace FENLEVEL.ViewModels
{
    /// <summary>
    /// The About dialog's view model: its OK button and the window's own close run CloseCommand,
    /// which hands the result to the opener's CloseCallback.
    /// </summary>
    public class AboutViewModel : BaseViewModel, ICloseCommandProvider
    {
        public Action<bool> CloseCallback { get; set; }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                                                  {
                                                      IsClosing = true;
                                                      if (CloseCallback != null) CloseCallback(true);
                                                  }, _ => true);
            }
        }
    }
}
