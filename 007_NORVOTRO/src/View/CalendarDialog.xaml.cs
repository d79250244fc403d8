using NORVOTRO.Base;

namespace NORVOTRO.View
{
    public partial class CalendarDialog : BaseDialogView
    {
        public CalendarDialog()
        {
            InitializeComponent();
        }
    }
}
