using System.Windows;
using NORVOTRO.Base;
using NORVOTRO.ViewModel;

namespace NORVOTRO.View
{
    /// <summary>
    /// The undo list of the POV dialog; its DataContext is the POVViewModel.
    /// </summary>
    public partial class Rollback2View : BaseDialogView
    {
        public Rollback2View()
        {
            InitializeComponent();
        }

        private void Rollback_Click(object sender, RoutedEventArgs e)
        {
            ((POVViewModel)DataContext).RollbackCommand.Execute(true);
            Close();
        }
    }
}
