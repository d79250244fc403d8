using NORVOTRO.Base;

namespace galdaTix.View
{
    /// <summary>
    /// Interaction logic for AMIDeleteReasonDialog.xaml: the reason for deleting an AMI record.
    /// </summary>
    public partial class AMIDeleteReasonDialog : BaseDialogView
    {
        public AMIDeleteReasonDialog()
        {
            InitializeComponent();
        }
    }
}
