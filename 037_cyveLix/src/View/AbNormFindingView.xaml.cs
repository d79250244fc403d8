namespace cyveLix.View
{
    /// <summary>Asks whether the diagnosis is a normal, abnormal or unknown finding (AbNormFindingViewModel).</summary>
    public partial class AbNormFindingView
    {
        public AbNormFindingView()
        {
            InitializeComponent();
        }
    }
}
