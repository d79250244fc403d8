/*
 * Code-behind that only builds the CPT lookup from its XAML.
 */
namespace cyveLix.View
{
    /// <summary>CPT lookup (LookupProcedureViewModel).</summary>
    public partial class LookupProcedureView
    {
        public LookupProcedureView()
        {
            InitializeComponent();
        }
    }
}
