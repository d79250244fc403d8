using NORVOTRO.Base;

namespace NORVOTRO.View
{
    public partial class SelectionList : BaseDialogView
    {
        public SelectionList()
        {
            InitializeComponent();
        }
    }
}
