namespace cyveLix.View
{
    /// <summary>Chooses two categories to merge (MergeViewModel).</summary>
    public partial class MergeView
    {
        public MergeView()
        {
            InitializeComponent();
        }
    }
}
