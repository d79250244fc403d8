/*
 * View model for a dialog that edits one group name; Groups holds the names to choose from. Save
 * asks for confirmation, worded as clearing when Group is empty and as setting otherwise, and
 * calls CloseCallback with Group only if the user confirms. Close calls it with null, so the
 * caller can tell a cancel (null) from a clear ("").
 */
using System;
using System.Collections.Generic;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Util;

namespace NORVOTRO.ViewModel.PickList
{
    class GroupEditViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        #region Properties

        public Action<string> CloseCallback { get; set; }
        public string Group { get; set; }

        List<string> _groups;
        public List<string> Groups
        {
            // Every read sorts the backing list in place, so the list the caller assigned is
            // reordered too.
            get { _groups.Sort(); return _groups; }
            set { _groups = value; }
        }

        #endregion Properties
        #region Construction

        public GroupEditViewModel()
        {
            // Group starts as "", so an unchanged dialog offers to clear the group when saved.
            Group = "";
        }

        #endregion Construction

        #region ISaveCommandProvider Members

        public bool IsClosing { get; private set; }

        #region CloseCommand

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                                 o =>
                                 {
                                     IsClosing = true;
                                     if (CloseCallback != null)
                                         CloseCallback(null);
                                 },
                                 o => true);
            }
        }
        #endregion

        #region SaveCommand

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                                 o =>
                                 {
                                     if (CloseCallback != null)
                                     {
                                         string msg;
                                         // Every text depends on whether Group is empty. With
                                         // Group "" the title and text are "Clear Group" and the
                                         // question asks to clear; with Group "A" the title is
                                         // "Set Group", the text "Group: A", and the question asks
                                         // to save.
                                         var proceedSave = BaseViewModel.ConfirmMessage((Group == "") ? "Clear Group" : "Set Group", (Group == "") ? "Clear Group" : "Group: " + Group,
                                             "Are you sure you want to " + ((Group == "") ? "clear" : "save") + " the Group?"
                                                 , out msg, false);
                                         // When the user declines, nothing is passed back and the
                                         // dialog stays open.
                                         if (proceedSave)
                                             CloseCallback(Group);
                                     }
                                 },
                                 o => true);
            }
        }
        #endregion

        #endregion ISaveCommandProvider Members
    }
}
