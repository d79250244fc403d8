using NORVOTRO.Base;

namespace TorneRex.View
{
  /// <summary>
  /// Interaction logic for ProtocolDialogView.xaml
  /// </summary>
  public partial class ProtocolDialogView : BaseDialogView
  {
    /// <summary>
    /// The protocol list binds to Protocols on the data context.
    /// </summary>
    public ProtocolDialogView()
    {
      InitializeComponent();
    }
  }
}
