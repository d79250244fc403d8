/*
 * Dialog for replacing an instruction: on load it seeds the replacement box from the original text
 * with line breaks flattened and builds a template context menu chosen by the view model's
 * CellName. "Goal", "CarePlan" and "Visit" load the "GOAL", "CARE" and "VISIT" template lists from
 * ProblemRepos. Each template becomes a menu item bound to TemplateSelectionCommand. A button
 * opens the menu over the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using NORVOTRO.Base;
using NORVOTRO.ViewModel;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;

namespace NORVOTRO.View
{
	/// <summary>
	/// Interaction logic for ReplaceInstructionView.xaml
	/// </summary>
	public partial class ReplaceInstructionView : BaseDialogView
	{
		/// <summary>
		/// Set in the Loaded handler before LoadContextMenu runs, which reads it for each item's
		/// DataContext and Command.
		/// </summary>
		ReplaceInstructionViewModel _vm;

		public ReplaceInstructionView()
		{
			InitializeComponent();
			Loaded += ReplaceInstructionView_Loaded;  
		}

		void ReplaceInstructionView_Loaded(object sender, RoutedEventArgs e)
		{
			// "\r\n" pairs become spaces, so "a\r\nb" is shown as "a b".
			ReplacingTextBox.Text = OriginalTextBox.Text.Replace("\r\n", " ");
			ReplacingTextBox.Focus();
			ReplacingTextBox.CaretIndex = ReplacingTextBox.Text.Length+1;
			_vm = (ReplaceInstructionViewModel)DataContext;
			// Any other CellName adds no items at all to the context menu.
			if(_vm.CellName == "Goal")
			{
				var goalTemplates = ProblemRepos.GetTemplates("GOAL");
				LoadContextMenu(InstContext, goalTemplates);
			}
			else if(_vm.CellName == "CarePlan")
			{
				List<string> careTemplates = ProblemRepos.GetTemplates("CARE");
				LoadContextMenu(InstContext, careTemplates);
			}
			else if(_vm.CellName == "Visit")
			{
				List<string> visitTemplates = ProblemRepos.GetTemplates("VISIT");
				LoadContextMenu(InstContext, visitTemplates);
			}
		}

		private void LoadContextMenu(ContextMenu contextMenu, List<string> templates)
		{
			var bg = Background;
			// Added first, with no command, as a heading above the template entries; "Cancel" is
			// added last.
			var templateMenu = new MenuItem { Header = "Templates", Background = bg };
			contextMenu.Items.Add(templateMenu);
			foreach(string template in templates)
			{
				try
				{
					// CommandParameter is the full template string plus "^" and the first two
					// characters of the menu's Name, while the header shows the template's second
					// "^" piece; if building an item throws, for example when Name is shorter than
					// two characters, a message box appears and the loop moves on to the next
					// template.
					var miTemplate = new MenuItem
					{
						DataContext = _vm,
						CommandParameter = template
											+ "^"
											+ contextMenu.Name.Substring(0, 2),
						                 Header = template.Piece("^", 2),
						                 Icon = new Image
						                 {
							                 Source = new BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/List.ico")),
							                 Width = 15,
							                 Height = 25,
						                 },
						                 Command = _vm.TemplateSelectionCommand
					                 };
					contextMenu.Items.Add(miTemplate);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, "Load Context Menu error");
				}
			}
			// No command is attached to this item.
			var miCancel = new MenuItem { Header = "Cancel", Background = bg };
			contextMenu.Items.Add(miCancel);
		}

		#region View Events
		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			// The target is set before opening so the menu is placed relative to the window.
			InstContext.PlacementTarget = this;
			InstContext.IsOpen = true;
		}
		#endregion
	}
}
