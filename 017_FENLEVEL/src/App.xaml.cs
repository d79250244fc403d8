using System.Windows;
using FENLEVEL.ViewModels;

namespace FENLEVEL
{
    /// <summary>
    /// The program's start: opens MainView. The view's Show Extra Files box binds to ShowExtraFiles
    /// here, which hands the value to the main window's view model (and so rescans).
    /// </summary>
    public partial class App : Application
    {
        private bool _showExtraFiles;

        public bool ShowExtraFiles
        {
            get { return _showExtraFiles; }
            set
            {
                _showExtraFiles = value;
                ((MainViewModel)MainWindow.DataContext).ShowExtraFiles = value;
            }
        }
    }
}
