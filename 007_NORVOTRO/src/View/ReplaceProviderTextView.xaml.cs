/*
 * On load, takes OldText from the ReplaceProviderTextViewModel, shows it as the original, copies
 * it into the replacement box with "\r\n" replaced by spaces, then focuses that box.
 */
using System;
using System.Windows;
using NORVOTRO.Base;
using NORVOTRO.ViewModel;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;

namespace NORVOTRO.View
{
	/// <summary>
	/// Interaction logic for ReplaceProviderTextView.xaml
	/// </summary>
	public partial class ReplaceProviderTextView : BaseDialogView
	{
		ReplaceProviderTextViewModel _rvm;	

		public ReplaceProviderTextView()
		{
			InitializeComponent();

		}

		void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
		{
			_rvm = (ReplaceProviderTextViewModel)DataContext;
			OriginalTextBox.Text = _rvm.OldText;
			ReplacingTextBox.Text = OriginalTextBox.Text.Replace("\r\n", " ");
			ReplacingTextBox.Focus();
			// A zero-length selection at the text's length puts the caret after the last character
			// without selecting anything.
			ReplacingTextBox.Select(ReplacingTextBox.Text.Length, 0);
		}
	}
}
