/*
 * Code-behind that only loads the modifier lookup's controls from its XAML.
 */
namespace cyveLix.View
{
    /// <summary>CPT modifier lookup (LookupCPTModViewModel).</summary>
    public partial class LookupCPTModView
    {
        public LookupCPTModView()
        {
            InitializeComponent();
        }
    }
}
