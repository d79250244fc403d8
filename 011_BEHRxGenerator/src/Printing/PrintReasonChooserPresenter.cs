/*
 * Drives a print-reason dialog through its observer callbacks. The constructor loads the reasons,
 * disables OK and registers itself, and Execute then stores the callback and runs the dialog.
 * Selecting or clearing a reason toggles OK, and comment edits are kept as they arrive. OK closes
 * the dialog and passes the chosen reason and comments to the callback, while Cancel closes
 * without calling it.
 */
using System;

namespace BEHRxGenerator.Printing
{
    internal class PrintReasonChooserPresenter : IPrintReasonChooserDialogObserver
    {
        private Action<PrintReason> _cb;
        private PrintReasonItem _reason;
        private string _comments;
        private readonly IPrintReasonChooserDialog _dlg;

        /// <summary>
        /// OK is enabled only after a reason is selected, so _reason is normally set here. _cb must
        /// already have been stored by Execute.
        /// </summary>
        public void OkActivated()
        {
            _dlg.Close();

            // _comments stays null if the user never edited the comments.
            _cb(new PrintReason(_reason) { Comment = _comments });
         }

        public void CancelActivated()
        {
            _dlg.Close();
        }

        public void ReasonSelected(PrintReasonItem reason)
        {
            _reason = reason;

            _dlg.SetOkSensitivity(true);
        }

        public void ReasonUnselected()
        {
            _reason = null;

            _dlg.SetOkSensitivity(false);
        }

        public void CommentsChanged(string comments)
        {
            _comments = comments;
        }

        public void Execute(Action<PrintReason> callback)
        {
            if(callback == null) throw new ArgumentNullException("callback");

            _cb = callback;
            _dlg.Run();
        }

        public PrintReasonChooserPresenter(IPrintReasonChooserDialog dialog, IPrintReasonRepository reasonRepository)
        {
            _dlg = dialog;

            _dlg.SetReasons(reasonRepository.GetReasons());

            // OK starts disabled until ReasonSelected enables it.
            _dlg.SetOkSensitivity(false);
            _dlg.SetObserver(this);
        }
    }
}
