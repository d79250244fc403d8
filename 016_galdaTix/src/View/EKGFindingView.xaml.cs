using NORVOTRO.Base;

namespace galdaTix.View
{
    /// <summary>
    /// Interaction logic for EKGFindingView.xaml: add or edit one EKG finding.
    /// </summary>
    public partial class EKGFindingView : BaseDialogView
    {
        public EKGFindingView()
        {
            InitializeComponent();
        }
    }
}
