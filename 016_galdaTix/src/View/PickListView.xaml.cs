/*
 * Code-behind for a WPF dialog view; all layout and behavior come from its XAML markup.
 */
using System.Windows.Controls;
using galdaTix.ViewModel;
using NORVOTRO.Base;

namespace galdaTix.View
{
    /// <summary>
    /// Interaction logic for PickListView.xaml
    /// </summary>
    public partial class PickListView : BaseDialogView
    {
        public PickListView()
        {
            // Loads the XAML-declared elements, so it must run in the constructor before any use.
            InitializeComponent();
        }
    }
}
