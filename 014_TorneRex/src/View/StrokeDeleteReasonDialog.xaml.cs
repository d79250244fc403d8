/*
 * Turns on the free-text reason box only while the chosen delete reason is Other, by casting the
 * selected enum member wrapper's Value back to the reason enum.
 */
using System.Windows.Controls;
using NORVOTRO.Base;
using TorneRex.Interface.Model;

namespace TorneRex.View
{
  /// <summary>
  /// Interaction logic for StrokeDeleteReasonDialog.xaml
  /// </summary>
  public partial class StrokeDeleteReasonDialog : BaseDialogView
  {
    public StrokeDeleteReasonDialog()
    {
      InitializeComponent();
    }

    private void Reasons_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // An empty selection leaves the box disabled.
      ReasonifOther.IsEnabled = e.AddedItems.Count > 0 && (StrokeDeleteReason)((EnumListMarkupExtension.EnumMember)e.AddedItems[0]).Value == StrokeDeleteReason.Other;
    }
  }
}
