/*
 * Keeps the dialog centred on the same point while it resizes.
 */
using System.Windows;
using System.Windows.Controls;
using NORVOTRO.Base;

namespace NORVOTRO.View
{
	/// <summary>
	/// Interaction logic for TreatmentSelectView.xaml
	/// </summary>
	public partial class TreatmentSelectView : BaseDialogView
	{
        public TreatmentSelectView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Shifts the window by half the size change, e.g. growing from 300 to 400 high moves Top
        /// up by 50.
        /// </summary>
        private void BaseDialogView_SizeChanged( object sender, SizeChangedEventArgs e )
        {
            if ( e.HeightChanged)
                Top += ( e.PreviousSize.Height - e.NewSize.Height ) / 2;
            if ( e.WidthChanged )
                Left += ( e.PreviousSize.Width - e.NewSize.Width ) / 2;
        }
    }
}
