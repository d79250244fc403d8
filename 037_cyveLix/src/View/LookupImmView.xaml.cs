/*
 * Code-behind that only builds the vaccine lookup from its XAML.
 */
namespace cyveLix.View
{
    /// <summary>Vaccine lookup (LookupImmViewModel).</summary>
    public partial class LookupImmView
    {
        public LookupImmView()
        {
            InitializeComponent();
        }
    }
}
