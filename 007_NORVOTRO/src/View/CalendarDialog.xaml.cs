using System.Windows.Controls;
using System.Windows.Input;
using NORVOTRO.Base;

namespace NORVOTRO.View
{
    public partial class CalendarDialog : BaseDialogView
    {
        public CalendarDialog()
        {
            InitializeComponent();
        }

        private void AdjustValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter takes a typed date as leaving the box does (the OK button it presses leaves the
            // focus in the box); taking it closes the dialog, so OK is not pressed as well.
            var typed = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
            if (e.Key == Key.Enter && typed.IsDirty)
            {
                typed.UpdateSource();
                e.Handled = true;
            }
        }
    }
}
