namespace cyveLix.View
{
    /// <summary>Adds, edits and deletes categories and their managers (ManageSuperBillsViewModel).</summary>
    public partial class ManageSuperBillsView
    {
        public ManageSuperBillsView()
        {
            InitializeComponent();
        }
    }
}
