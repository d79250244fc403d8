namespace cyveLix.View
{
    /// <summary>Imports the items of a .zgs file into a new category (ImportViewModel).</summary>
    public partial class ImportView
    {
        public ImportView()
        {
            InitializeComponent();
        }
    }
}
