/*
 * Shows errors as a Windows Forms message box captioned Print, with an error icon and OK button.
 */
using System.Windows.Forms;

namespace BEHRxGenerator.Messages.Swf
{
    public class MessageService : IMessageService
    {
        public void ShowError(string message)
        {
            MessageBox.Show(message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
