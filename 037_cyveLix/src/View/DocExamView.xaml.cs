/*
 * Code-behind whose only work is building the controls its markup declares.
 */
namespace cyveLix.View
{
    /// <summary>Records an exam (DocExamViewModel).</summary>
    public partial class DocExamView
    {
        public DocExamView()
        {
            InitializeComponent();
        }
    }
}
