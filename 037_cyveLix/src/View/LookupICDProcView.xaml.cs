/*
 * Code-behind that only builds the procedure lookup from its XAML.
 */
namespace cyveLix.View
{
    /// <summary>ICD procedure lookup (LookupICDProcViewModel).</summary>
    public partial class LookupICDProcView
    {
        public LookupICDProcView()
        {
            InitializeComponent();
        }
    }
}
