using NORVOTRO.Base;

namespace TorneRex.View
{
  /// <summary>
  /// Interaction logic for StrokeSymptomDialogView.xaml: pick symptoms, or edit one symptom's details.
  /// </summary>
  public partial class StrokeSymptomDialogView : BaseDialogView
  {
    public StrokeSymptomDialogView()
    {
      InitializeComponent();
    }
  }
}
