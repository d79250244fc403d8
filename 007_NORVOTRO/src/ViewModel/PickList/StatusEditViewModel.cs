/*
 * Backs a dialog that picks one problem status for all selected pick-list items and reports the
 * choice through CloseCallback. Close passes null. Save asks for confirmation first and passes the
 * selected status only if the user agrees.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Util;

namespace NORVOTRO.ViewModel.PickList
{
	class StatusEditViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
	{
		public Action<string> CloseCallback { get; set; }

        public IList<ProblemStatus> Statuses { get; set; }
        public string SelectedStatus { get; set; }

		public StatusEditViewModel()
		{
		    Statuses = new List<ProblemStatus>();
            // The empty list is replaced right away by the full set from ProblemStatus.ToList().
            Statuses = ProblemStatus.ToList();
		}
		
		public bool IsClosing { get; private set; }

		#region CloseCommand

		public ICommand CloseCommand
		{
			get
			{
				return GetCommand(
					"CloseCommand",
					o =>
					{
						IsClosing = true;
						if (CloseCallback != null)
						{
                            CloseCallback(null);
						}
					},
					o => true);
			}
		}

		#endregion

		#region SaveCommand

		public ICommand SaveCommand
		{
			get
			{
				return GetCommand(
					"SaveCommand",
					o =>
					{
					    // The confirmation's out text is not used. A declined confirmation leaves
					    // the dialog open and makes no callback.
					    string dontCare;
					    if (CloseCallback != null
                            && ConfirmMessage("Set Status", "Status: " + SelectedStatus,
                            "Are you sure that you want to set Status " + SelectedStatus + " for all selected PickList items?", out dontCare, false))
					    {
                            CloseCallback(SelectedStatus);
					    }
					},
					o => !string.IsNullOrEmpty(SelectedStatus));
			}
		}

		#endregion
	}
}
