/*
 * Code-behind that only builds the exam lookup from its XAML.
 */
namespace cyveLix.View
{
    /// <summary>Exam lookup (LookupExamViewModel).</summary>
    public partial class LookupExamView
    {
        public LookupExamView()
        {
            InitializeComponent();
        }
    }
}
