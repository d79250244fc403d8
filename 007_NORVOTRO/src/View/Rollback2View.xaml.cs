using NORVOTRO.Base;

namespace NORVOTRO.View
{
    public partial class Rollback2View : BaseDialogView
    {
        public Rollback2View()
        {
            InitializeComponent();
        }
    }
}
