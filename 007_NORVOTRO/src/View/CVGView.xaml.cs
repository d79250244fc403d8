/*
 * Code-behind for a WPF dialog that builds three template context menus and keeps an education
 * checklist in step with the view model's problem. On Loaded it asks the repository for VISIT,
 * GOAL and CARE templates and fills the matching menus. On ContentRendered it links each listed
 * topic to its row checkbox, ticks topics the problem already has, adds IEN 0 placeholders for the
 * rest, and focuses the text box named by SelectedColumn. Checkbox clicks then add or remove
 * records in Problem.Educations through the _educationValues map and rebuild the summary list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Text.RegularExpressions;
using NORVOTRO.Base;
using NORVOTRO.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;


namespace NORVOTRO.View
{

	public partial class CVGView : BaseDialogView
	{
		/// <summary>
		/// Set in both Loaded and ContentRendered from DataContext, so either handler can run
		/// first.
		/// </summary>
		private CVGViewModel _vm;

		/// <summary>
		/// Both maps are keyed by upper-cased topic so lookups ignore case.
		/// </summary>
		private readonly Dictionary<string, CheckBox> _eduCheckBoxes = new Dictionary<string, CheckBox>();
		/// <summary>
		/// Holds the problem's own record for topics it already has, keeping the IEN, or a
		/// placeholder with IEN 0 for the rest.
		/// </summary>
		private readonly Dictionary<string, EducationRecord> _educationValues = new Dictionary<string, EducationRecord>();

		public CVGView()
		{
			InitializeComponent();
		}

		private void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
		{
			_vm = (CVGViewModel)DataContext;

			var visitTemplates = ProblemRepos.GetTemplates("VISIT");
			LoadContextMenu(VIContext, visitTemplates);

			var goalTemplates = ProblemRepos.GetTemplates("GOAL");
			LoadContextMenu(GNContext, goalTemplates);

			var careTemplates = ProblemRepos.GetTemplates("CARE");
			LoadContextMenu(CPContext, careTemplates);
		}


		private void LoadContextMenu(ContextMenu contextMenu, List<string> templates)
		{
			var backgroundColor = Background;
			var templateHeader = new MenuItem { Header = @"Templates", Background = backgroundColor };
			contextMenu.Items.Add(templateHeader);

			foreach (var template in templates)
			{
				// A failure on one template shows a message and moves on to the next, so the menu
				// may be partly filled.
				try
				{
					// For template "A^B" in VIContext the parameter becomes "A^B^VI", so the
					// command can tell which column picked it.
					var myMenuItem = new MenuItem { DataContext = _vm, CommandParameter = template + "^" + contextMenu.Name.Substring(0, 2), Header = template.Piece("^", 2) };
					myMenuItem.Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/NORVOTRO;component/Images/List.ico")), Width = 15, Height = 25 };
					// The binding resolves TemplateSelectionCommand against _vm through the item's
					// DataContext.
					myMenuItem.SetBinding(MenuItem.CommandProperty, new System.Windows.Data.Binding("TemplateSelectionCommand")); 
					contextMenu.Items.Add(myMenuItem);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, @"Load Context Menu error");
				}
			}
			var cancelHeader = new MenuItem { Header = @"Cancel", Background = backgroundColor };
			contextMenu.Items.Add(cancelHeader);
		}


		/// <summary>
		/// Walks each row's template to find its checkbox. If no caption matches the topic it
		/// returns a new, unattached CheckBox, and if several match, the last one wins.
		/// </summary>
		private CheckBox GetParticularEducationCheckBox(EducationRecord er)
		{
			var backCheck = new CheckBox();
			
			foreach (EducationRecord item in LbEducation.Items) 
			{
				//find the CheckBox which text is er.Topic 
				var container = LbEducation.ItemContainerGenerator.ContainerFromItem(item);
				var myContentPresenter = FindVisualChild<ContentPresenter>(container);
				var myCheckBox = (CheckBox)myContentPresenter.ContentTemplate.FindName("EducationCheckBox", myContentPresenter);
				if (myCheckBox.Content.ToString().ToUpper() == er.Topic.ToUpper())
					backCheck = myCheckBox;
			}

			return backCheck;
		}

		private void BaseDialogView_ContentRendered(object sender, EventArgs e)
		{
			_vm = (CVGViewModel)DataContext;


			// Dictionary.Add throws if two list items have topics that differ only in case.
			foreach (EducationRecord item in LbEducation.Items)
				_eduCheckBoxes.Add(item.Topic.ToUpper(), GetParticularEducationCheckBox(item));


			foreach (var item in _eduCheckBoxes.Values)
			{
				var topic = item.Content.ToString().ToUpper();

				if (_vm.Problem.Educations.Select(ed => ed.Topic.ToUpper()).Contains(topic))
				{
					_educationValues.Add(topic, _vm.Problem.Educations.FirstOrDefault(ed => ed.Topic.ToUpper() == topic));
					item.IsChecked = true;
				}

			}
			_vm.ProblemHasEducations = _vm.Problem.Educations.Count > 0;


			// Unticked topics get an upper-cased placeholder with IEN 0, so every listed topic has
			// an entry before any click.
			foreach (EducationRecord er in LbEducation.Items)
			{
				var topic = er.Topic.ToUpper();
				if (!_educationValues.Select(ev => ev.Key).Contains(topic))
				{
					var ed = new EducationRecord { Topic = topic, IEN = 0 };
					_educationValues.Add(topic, ed);
				}
			}


			// The codes match the two-letter menu suffixes. Any other value leaves focus
			// unchanged. Each case moves the caret to the end of the text.
			switch (_vm.SelectedColumn)
			{
				case "GN":
					TxtGN.Focus();
					TxtGN.CaretIndex = TxtGN.Text.Length;
					break;
				case "CP":
					TxtCP.Focus();
					TxtCP.CaretIndex = TxtCP.Text.Length;
					break;
				case "VI":
					TxtVI.Focus();
					TxtVI.CaretIndex = TxtVI.Text.Length;
					break;
				case "OB":
					TxtOB.Focus();
					TxtOB.CaretIndex = TxtOB.Text.Length;
					break;
			}
		}

		/// <summary>
		/// Depth-first search returning the first descendant of the requested type, or null when
		/// there is none.
		/// </summary>
		private TChildItem FindVisualChild<TChildItem>(DependencyObject obj) where TChildItem : DependencyObject
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				var child = VisualTreeHelper.GetChild(obj, i);
				if (child is TChildItem)
					return (TChildItem)child;
				var childOfChild = FindVisualChild<TChildItem>(child);
				if (childOfChild != null)
					return childOfChild;
			}
			return null;

		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			var selectedItems = LbEducation.SelectedItems;
			CbGrid.Visibility = selectedItems.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

			_vm.SelectedEdSubtopics = LbEducation.SelectedItems.Cast<EducationRecord>().ToList();

			var checkBox = (CheckBox)sender;
			if (checkBox == null)
				return;
			var newKey = checkBox.Content.ToString().ToUpper();
			// Clicks do nothing until ContentRendered has filled _educationValues. A null
			// IsChecked is also ignored.
			if (checkBox.IsChecked != null && (checkBox.IsChecked.Value && _educationValues.Count > 0))
			{
				// The check prevents adding the same topic twice.
				if (!_vm.Problem.Educations.Select(ed => ed.Topic.ToUpper()).Contains(newKey))
					_vm.Problem.Educations.Add(_educationValues[newKey]);
			}
			else if (checkBox.IsChecked != null && (!checkBox.IsChecked.Value && _educationValues.Count > 0))
			{
				_vm.Problem.Educations.Remove(_vm.Problem.Educations.FirstOrDefault(ed => ed.Topic.ToUpper() == newKey));
				// A record with a nonzero IEN is deleted through the repository and replaced by a
				// placeholder, so ticking it again adds a fresh record.
				if (_educationValues[newKey].IEN != 0)
				{
					ProblemRepos.DeleteVisitEducation(_educationValues[newKey].IEN);
					_educationValues[newKey] = new EducationRecord { Topic = newKey, IEN = 0 };
				}
			}

			// This overrides the visibility set from the selection count above.
			CbGrid.Visibility = _vm.Problem.Educations.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

			// ItemsSource is cleared first because Items cannot be changed while a source is
			// bound.
			EducationListView.ItemsSource = null;
			EducationListView.Items.Clear();
			foreach (var er in _vm.Problem.Educations)
			{
				EducationListView.Items.Add("Had " + er.NormalizedTopic + " Education.");
			}
		}

		private void VIText_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		private void OBText_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		private void GNText_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		private void CPText_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		private void EducationDuration_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Input is refused when the typed text contains any non-digit character.
			var regEx = new Regex("[^0-9]+");
			e.Handled = regEx.IsMatch(e.Text);
		}

		private void btnVI_Click(object sender, RoutedEventArgs e)
		{
			// The menu opens relative to the dialog, not the button.
			VIContext.PlacementTarget = this;
			VIContext.IsOpen = true;
		}

		private void btnGN_Click(object sender, RoutedEventArgs e)
		{
			GNContext.PlacementTarget = this;
			GNContext.IsOpen = true;
		}

		private void btnCP_Click(object sender, RoutedEventArgs e)
		{
			CPContext.PlacementTarget = this;
			CPContext.IsOpen = true;
		}
	}
}
