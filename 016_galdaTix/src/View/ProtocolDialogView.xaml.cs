/*
 * Dialog view whose code does nothing beyond loading the content declared in its XAML.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using NORVOTRO.Base;

namespace galdaTix.View
{
    /// <summary>
    /// Interaction logic for ProtocolDialogView.xaml
    /// </summary>
    public partial class ProtocolDialogView : BaseDialogView
    {
        public ProtocolDialogView()
        {
            // Builds the element tree declared in XAML so named elements exist after construction.
            InitializeComponent();
        }
    }
}
