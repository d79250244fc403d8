/*
 * Drives the dialog for deleting an AMI record, in which the user picks a deletion reason from the
 * AMIDeleteReason values. Both commands report back only through CloseCallback, with false for
 * close and true for save, and the caller then reads Reason and ReasonIfOther. Save is enabled
 * only once the reason is complete.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using galdaTix.Interface.Model;
using TorneRex.Interface.ViewModel;
using galdaTix.Model;
using galdaTix.Util;

namespace galdaTix.ViewModel
{
    /// <summary>
    /// A view model representing an AMIRecord that contains info regarding the reason for deletion.. 
    /// </summary>
    public class AMIDeleteViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public Action<bool> CloseCallback { get; set; }
        public AMIRecord Record { get; set; }
        public AMIDeleteReason? Reason { get; set; }
        public IList<AMIDeleteReason> Reasons { get; private set; }
        public string ReasonIfOther { get; set; }

        public AMIDeleteViewModel()
        {
            Title = "Delete AMI Record";
            // The choices come from every value of the AMIDeleteReason enumeration.
            Reasons = EnumHelpers.GetEnumList<AMIDeleteReason>();
        }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    if (CloseCallback != null) CloseCallback(false);
                },
                _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Save needs a chosen reason, and when that reason is Other it also needs
                // non-empty text in ReasonIfOther.
                return GetCommand("SaveCommand", _ =>
                {
                    if (CloseCallback != null) CloseCallback(true);
                },
                _ => Reason.HasValue && 
                     (Reason != AMIDeleteReason.Other ||
                      !string.IsNullOrEmpty(ReasonIfOther)));
            }
        }
    }
}
