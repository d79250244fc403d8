/*
 * Code-behind that only loads this dialog's XAML layout on construction.
 */
using NORVOTRO.Base;

namespace NORVOTRO.View
{
    public partial class CommentView : BaseDialogView
    {
        public CommentView()
        {
            InitializeComponent();
        }
    }
}
