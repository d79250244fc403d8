using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

using FENLEVEL.VC.Common;

namespace BEHDirectService.Views
{
    /// <summary>
    /// The DIRECT message dialog: shows the address, subject and attachments the service hands it,
    /// takes the sender and the message text, and sends the mail to the DIRECT mail server. It closes
    /// with OK once the server has taken the message.
    /// </summary>
    public partial class DirectEmailForm : Form
    {
        /// <summary>Largest attachment and largest sum of the attachments, in bytes.</summary>
        private const long MAX_ATTACHMENT_SIZE = 10 * 1024 * 1024;
        private const long MAX_TOTAL_SIZE = 20 * 1024 * 1024;

        private SmtpClient client;

        public string StrTo { get; set; }
        public string StrDirectEmailServerAddress { get; set; }
        public string StrPort { get; set; }
        public string StrSubject { get; set; }
        public bool UseSSL { get; set; }
        public bool SilentMode { get; set; }
        /// <summary>Seconds the sending balloon stays up (none in silent mode).</summary>
        public int BalloonTime { get; set; }
        public List<MailService.AttachEx> atList;

        public DirectEmailForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            txtTo.Text = StrTo;
            cboSubject.Text = StrSubject;
            if (atList != null)
                foreach (MailService.AttachEx at in atList)
                    lstAttachments.Items.Add(at.Attachment.Name);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            MailMessage message;
            long total = 0;

            if (atList != null)
                foreach (MailService.AttachEx at in atList)
                {
                    if (at.Attachment.ContentStream.Length > MAX_ATTACHMENT_SIZE)
                    {
                        Utility.ShowWarning(Constants.UserMessages.ATTACHMENT_EXCEEDSSIZELIMIT, Constants.UserMessages.DIRECT_SERVICE);
                        return;
                    }
                    total += at.Attachment.ContentStream.Length;
                }

            if (total > MAX_TOTAL_SIZE)
            {
                Utility.ShowWarning(Constants.UserMessages.ATTACHMENT_TOTALSIZETOLARGE, Constants.UserMessages.DIRECT_SERVICE);
                return;
            }

            try
            {
                message = new MailMessage(txtFrom.Text, StrTo, cboSubject.Text,
                    txtMessage.Text + Constants.UserMessages.CONFIDENTIALITY_BLURB);
                if (atList != null)
                    foreach (MailService.AttachEx at in atList)
                        message.Attachments.Add(at.Attachment);

                client = new SmtpClient(StrDirectEmailServerAddress.Trim(), Convert.ToInt32(StrPort));
                client.EnableSsl = UseSSL;
                if (txtPassword.Text != "")
                    client.Credentials = new NetworkCredential(txtFrom.Text, txtPassword.Text);

                // The service's callback tells the user and the session; ours then closes the dialog.
                client.SendCompleted += MailService.SendCompleteCallBack;
                client.SendCompleted += SendCompleted;
                client.SendAsync(message, Guid.NewGuid().ToString());
            }
            catch (Exception ex)
            {
                client = null;
                Utility.ShowWarning(Constants.UserMessages.ERROR_SENDING_MESSAGE + ex.Message, Constants.UserMessages.DIRECT_SERVICE);
                return;
            }

            btnSend.Enabled = false;
            if (!SilentMode)
                toolTip.Show("Sending to " + StrTo + "...", btnSend, BalloonTime * 1000);
        }

        private void SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            client.Dispose();
            client = null;
            btnSend.Enabled = true;

            if (e.Error == null && !e.Cancelled)
                DialogResult = DialogResult.OK;
        }

        /// <summary>Stops a send under way; else closes the dialog unsent.</summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (client != null)
                client.SendAsyncCancel();
            else
                DialogResult = DialogResult.Cancel;
        }
    }
}
