using System.Drawing;
using System.Windows.Forms;

namespace BEHDirectService.Views
{
    partial class DirectEmailForm
    {
        private Label lblTo;
        private Label lblFrom;
        private Label lblPassword;
        private Label lblSubject;
        private Label lblAttachments;
        public TextBox txtTo;
        public TextBox txtFrom;
        public TextBox txtPassword;
        public ComboBox cboSubject;
        public ListBox lstAttachments;
        public TextBox txtMessage;
        public Button btnSend;
        public Button btnCancel;
        private ToolTip toolTip;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTo = new Label { Name = "lblTo", Text = "To:", Location = new Point(12, 15), AutoSize = true };
            this.txtTo = new TextBox { Name = "txtTo", Location = new Point(90, 12), Size = new Size(380, 20), ReadOnly = true };
            this.lblFrom = new Label { Name = "lblFrom", Text = "From:", Location = new Point(12, 41), AutoSize = true };
            this.txtFrom = new TextBox { Name = "txtFrom", Location = new Point(90, 38), Size = new Size(380, 20) };
            this.lblPassword = new Label { Name = "lblPassword", Text = "Password:", Location = new Point(12, 67), AutoSize = true };
            this.txtPassword = new TextBox { Name = "txtPassword", Location = new Point(90, 64), Size = new Size(180, 20), UseSystemPasswordChar = true };
            this.lblSubject = new Label { Name = "lblSubject", Text = "Subject:", Location = new Point(12, 93), AutoSize = true };
            this.cboSubject = new ComboBox { Name = "cboSubject", Location = new Point(90, 90), Size = new Size(380, 21) };
            this.cboSubject.Items.AddRange(new object[] {
                BEHDirectService.Constants.UserMessages.TOC_EMAIL_SUBJECT,
                BEHDirectService.Constants.UserMessages.PT_EMAIL_SUBJECT });
            this.lblAttachments = new Label { Name = "lblAttachments", Text = "Attachments:", Location = new Point(12, 119), AutoSize = true };
            this.lstAttachments = new ListBox { Name = "lstAttachments", Location = new Point(90, 117), Size = new Size(380, 43) };
            this.txtMessage = new TextBox { Name = "txtMessage", Location = new Point(12, 168), Size = new Size(458, 180), Multiline = true, ScrollBars = ScrollBars.Vertical };
            this.btnSend = new Button { Name = "btnSend", Text = "&Send", Location = new Point(314, 356), Size = new Size(75, 23) };
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            this.btnCancel = new Button { Name = "btnCancel", Text = "&Cancel", Location = new Point(395, 356), Size = new Size(75, 23) };
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.toolTip = new ToolTip(this.components) { IsBalloon = true, ToolTipTitle = BEHDirectService.Constants.UserMessages.DIRECT_MESSAGE };
            //
            // DirectEmailForm
            //
            this.ClientSize = new Size(482, 391);
            this.Controls.AddRange(new Control[] { this.lblTo, this.txtTo, this.lblFrom, this.txtFrom, this.lblPassword, this.txtPassword,
                this.lblSubject, this.cboSubject, this.lblAttachments, this.lstAttachments, this.txtMessage, this.btnSend, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DirectEmailForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = BEHDirectService.Constants.UserMessages.DIRECT_MESSAGE;
        }
    }
}
