using System;
using System.Windows.Input;
using NORVOTRO.Base;
using TorneRex.Interface.Model;
using TorneRex.Interface.ViewModel;
using TorneRex.Model;

namespace TorneRex.ViewModel
{
    /// <summary>
    /// The reason for deleting a stroke record. CloseCallback gets true when the delete is
    /// confirmed, false on cancel.
    /// </summary>
    public class StrokeDeleteViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public Action<bool> CloseCallback { get; set; }
        public StrokeRecord Record { get; set; }
        public StrokeDeleteReason? Reason { get; set; }
        public string ReasonIfOther { get; set; }
        public bool IsClosing { get; private set; }

        public StrokeDeleteViewModel()
        {
            Title = "Delete Stroke Record";
        }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    IsClosing = true;
                    if (CloseCallback != null) CloseCallback(false);
                },
                _ => true);
            }
        }

        /// <summary>Enabled once a reason is chosen; Other also needs its text.</summary>
        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {
                    if (CloseCallback != null) CloseCallback(true);
                },
                _ => Reason.HasValue && (Reason != StrokeDeleteReason.Other || !string.IsNullOrEmpty(ReasonIfOther)));
            }
        }
    }
}
