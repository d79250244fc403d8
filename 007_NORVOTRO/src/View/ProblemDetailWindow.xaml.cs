/*
 * Window code-behind that only loads its XAML component and holds no other logic.
 */
namespace NORVOTRO.View
{
    /// <summary>
    /// ProblemDetailWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ProblemDetailWindow
    {
        public ProblemDetailWindow()
        {
            InitializeComponent();
        }
    }
}
