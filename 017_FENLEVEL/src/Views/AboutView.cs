/*
 * Code-behind for the About dialog, which loads its markup on construction.
 */
using System.Windows;
using NORVOTRO.Base;

namespace FENLEVEL.Views {
	public partial class AboutView : BaseDialogView {
		public AboutView() {
			InitializeComponent();
		}
	}
}
