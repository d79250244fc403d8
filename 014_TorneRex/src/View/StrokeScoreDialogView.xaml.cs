using NORVOTRO.Base;

namespace TorneRex.View
{
  /// <summary>
  /// Interaction logic for StrokeScoreDialogView.xaml: the NIH stroke scale answers of one score.
  /// </summary>
  public partial class StrokeScoreDialogView : BaseDialogView
  {
    public StrokeScoreDialogView()
    {
      InitializeComponent();
    }
  }
}
