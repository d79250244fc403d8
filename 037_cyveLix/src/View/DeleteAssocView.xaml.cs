namespace cyveLix.View
{
    /// <summary>Chooses which of the visit entries of an item to delete (DeleteAssocViewModel).</summary>
    public partial class DeleteAssocView
    {
        public DeleteAssocView()
        {
            InitializeComponent();
        }
    }
}
