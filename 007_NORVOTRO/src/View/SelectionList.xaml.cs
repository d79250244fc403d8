using System.Windows;
using NORVOTRO.Base;
using NORVOTRO.ViewModel;

namespace NORVOTRO.View
{
    /// <summary>
    /// Picks the providers whose care plan tabs are shown; its DataContext is the selected
    /// ProblemViewModel.
    /// </summary>
    public partial class SelectionList : BaseDialogView
    {
        public SelectionList()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            ((ProblemViewModel)DataContext).FilterProviderTabsFromDialogCommand.Execute(null);
            Close();
        }
    }
}
