/*
 * Code-behind that only loads this dialog's XAML layout on construction.
 */
using NORVOTRO.Base;

namespace NORVOTRO.View.PickList
{
    public partial class PickListEditView : BaseDialogView
    {
        public PickListEditView()
        {
            InitializeComponent();
        }
    }
}
