/*
 * Code-behind for the problem dialog: each handler casts DataContext to ProblemViewModel and
 * pushes UI state into it, such as which grid was last used, the selected comments, tooltip text
 * for qualifier selections and whether the current provider may delete the selected row. Pressing
 * Enter in the hint boxes runs view model commands. On resize the window raises its minimum height
 * when the problem has a concept ID and shifts Top and Left by half the size change, so it stays
 * centered where it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.ViewModel;
using ProblemViewModel = NORVOTRO.ViewModel.ProblemViewModel;
using CSS_User;
using FENLEVEL.VC.Common;

namespace NORVOTRO.View
{
	/// <summary>
	/// Interaction logic for ProblemView.xaml
	/// </summary>
	public partial class ProblemView : BaseDialogView
	{
		/// <summary>
		/// MinHeight as set by the XAML; it stays fixed so SizeChanged can double it from a stable
		/// base instead of compounding.
		/// </summary>
		readonly double _origMinHeight;
		/// <summary>
		/// Re-evaluated on every access by calling VCInit.VCUser(); only its Handle is used, for
		/// the delete-permission checks.
		/// </summary>
		private ICSS_User Provider { get { return VCInit.VCUser(); } }

		public ProblemView()
		{
			InitializeComponent();
			// Must come after InitializeComponent so the XAML value has been applied.
			_origMinHeight = MinHeight;
		}

		private void BaseDialogView_Loaded(object sender, RoutedEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			// In edit mode keyboard focus is not forced into the hint box.
			if(vm.InEditMode)
				return;

			Keyboard.Focus(TextHint);
		}

		/// <summary>
		/// On each edit, re-reads the bound source value back into the TextBox, so the shown text
		/// matches whatever the source holds after the change.
		/// </summary>
		void ProviderText_TextChanged(object sender, TextChangedEventArgs e)
		{
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
		}

		private void BaseDialogView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			// Always derived from the original value, so repeated resizes give, for example, 300 →
			// 600 while a concept ID is present and back to 300 without one, never 1200.
			MinHeight = vm.Problem.HasSNOMEDConceptID 
				            ? _origMinHeight * 2 
				            : _origMinHeight;

			// dialogs like problem spin before synching with the parent.
			// and in these conditions we don't want any adjustment because it
			// will introduce problems.
			if(e.PreviousSize.Height.Equals(0))
				return;

			// Moving by half the difference keeps the center fixed: growing from 400 to 500 high
			// moves Top up by 50.
			if(e.HeightChanged)
				Top += (e.PreviousSize.Height - e.NewSize.Height) / 2;

			if(e.WidthChanged)
				Left += (e.PreviousSize.Width - e.NewSize.Width) / 2;

			Focus(); // gets focus of problem when it's opened on a new page
		}

		private void FindingSite_ToolTipOpening(object sender, ToolTipEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			// With a null or empty list, SelectedFindingSites keeps its previous text.
			if(vm.FindingSites != null && vm.FindingSites.Count > 0)
			{
				// Builds the tooltip as a header line followed by one selected term per line, or
				// "None selected" when the list has no selected item.
				List<QualifierRecord> fs = vm.FindingSites.FindAll(qr => qr.IsSelected);
				string findingSite;
				if(fs.Count > 0)
				{
					findingSite = "__Finding Site__";
					foreach(QualifierRecord qr in fs) findingSite += "\r\n" + qr.Term;
				}
				else
					findingSite = "None selected";
				// Rebuilt each time the tooltip opens, so it reflects the selections at that
				// moment.
				vm.SelectedFindingSites = findingSite;
			}
		}

		private void ClinicalCourse_ToolTipOpening(object sender, ToolTipEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			// Same pattern as the finding-site tooltip, filling SelectedClinicalCourses.
			if(vm.ClinicalCourses != null && vm.ClinicalCourses.Count > 0)
			{
				List<QualifierRecord> cc = vm.ClinicalCourses.FindAll(qr => qr.IsSelected);
				string clinCourse;
				if(cc.Count > 0)
				{
					clinCourse = "#__Clinical Course__#";
					foreach(QualifierRecord qr in cc) clinCourse += "\r\n" + qr.Term;
				}
				else
					clinCourse = "None selected";
				vm.SelectedClinicalCourses = clinCourse;
			}
		}

		/*
		 * Any time a grid is right clicked, the selected grid is updated
		 * so the bindings can point to the selected grid.
		 */
		private void GoalNotesGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			vm.SelectedGridColumn = "GN";
		}

		private void CarePlansGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			vm.SelectedGridColumn = "CP";
		}

		private void VisitInstructionsGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			vm.SelectedGridColumn = "VI";
		}

		private void GoalNotesGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			/*
			 * Blocks the row from getting deselected.
			 */
			e.Handled = true;
		}

		private void CarePlansGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		private void VisitInstructionsGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		private void GoalNotesGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			vm.SelectedGridColumn = "GN";
			// Reset first so that, with no goal note selected or if the lookup throws, delete
			// stays disabled instead of keeping the previous row's value.
			vm.ProviderCanDelete = false;
			// The repository decides deletion from the instruction type, the row's IEN and the
			// current provider's Handle.
			if(vm.SelectedGoalNote != null)
				vm.ProviderCanDelete = ProblemRepos.ProviderCanDelete(InstructionType.GoalNote, vm.SelectedGoalNote.IEN,
					Provider.Handle);
		}

		private void CarePlansGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			vm.SelectedGridColumn = "CP";
			// Same reset-then-check sequence as the goal-note grid, using the CarePlan type.
			vm.ProviderCanDelete = false;
			if(vm.SelectedCarePlan != null)
				vm.ProviderCanDelete = ProblemRepos.ProviderCanDelete(InstructionType.CarePlan, vm.SelectedCarePlan.IEN,
					Provider.Handle);
		}

		private void VisitInstructionsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = (ProblemViewModel)DataContext;
			vm.SelectedGridColumn = "VI";
			// Same reset-then-check sequence, using the VisitIns type.
			vm.ProviderCanDelete = false;
			if(vm.SelectedVisitInstruction != null)
				vm.ProviderCanDelete = ProblemRepos.ProviderCanDelete(InstructionType.VisitIns,
					vm.SelectedVisitInstruction.IEN, Provider.Handle);
		}

		private void InjuryHintText_KeyDown(object sender, KeyEventArgs e)
		{
			// Passes the TextBox's current text directly as the command parameter, not a bound
			// view model value.
			if(e.Key == Key.Enter)
				BtnInjuryResolve.Command.Execute(InjuryHintText.Text);
		}

		private void CommentGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A new list of every selected comment replaces the view model's list on each
			// selection change.
			var selRows = CommentGrid.SelectedItems.Cast<CommentRecord>().ToList();
			var vm = (ProblemViewModel)DataContext;
			vm.SelectedComments = selRows;
		}

		private void TextHint_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Key == Key.Enter)
			{
				var vm = (ProblemViewModel)DataContext;
				// Unlike the injury box, the parameter is the view model's HintText rather than
				// TextHint's text.
				vm.GetSNOMEDCommand.Execute(vm.HintText);
			}
		}

		private void BaseDialogView_Activated(object sender, EventArgs e)
		{
			// Focus is pulled back to the window each time it is activated.
			Focus();
		}

		#region RowFocus

		/// <summary>
		/// Handle row focus to select the row
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
		{
			((ListBoxItem)sender).IsSelected = true;
		}

		#endregion
	}
}
