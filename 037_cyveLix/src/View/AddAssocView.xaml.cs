namespace cyveLix.View
{
    /// <summary>Chooses the associations added with an item (AddAssocViewModel).</summary>
    public partial class AddAssocView
    {
        public AddAssocView()
        {
            InitializeComponent();
        }
    }
}
