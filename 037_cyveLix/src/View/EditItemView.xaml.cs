namespace cyveLix.View
{
    /// <summary>Renames an item of a pick list (EditItemViewModel).</summary>
    public partial class EditItemView
    {
        public EditItemView()
        {
            InitializeComponent();
        }
    }
}
