namespace cyveLix.View
{
    /// <summary>Adds or edits a category (AddSuperBillViewModel).</summary>
    public partial class AddSuperBillView
    {
        public AddSuperBillView()
        {
            InitializeComponent();
        }
    }
}
