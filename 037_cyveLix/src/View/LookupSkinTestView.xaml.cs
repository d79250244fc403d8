/*
 * Code-behind that only builds the skin test lookup from its XAML.
 */
namespace cyveLix.View
{
    /// <summary>Skin test lookup (LookupSkinTestViewModel).</summary>
    public partial class LookupSkinTestView
    {
        public LookupSkinTestView()
        {
            InitializeComponent();
        }
    }
}
