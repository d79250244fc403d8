/*
 * Code-behind that only loads this dialog's XAML layout on construction.
 */
using NORVOTRO.Base;

namespace NORVOTRO.View
{
    public partial class DuplicateLatView : BaseDialogView
    {
        public DuplicateLatView()
        {
            InitializeComponent();
        }
    }
}
