/*
 * Shows a fixed dialog with a prompt and a multiline box limited to maxLength characters, and
 * reports the entry through public fields rather than a return value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEVEL.VC.Common
{
    /// <summary>Asks for one free-text entry: OK keeps the text in UserInput, Cancel sets Cancelled.</summary>
    public class frmInputFreeText : Form
    {
        public Label lblPrompt;
        public TextBox txtInput;
        public Button btnOK;
        public Button btnCancel;

        public string UserInput;
        public bool Cancelled = true;

        /// <param name="text">text the box starts with</param>
        /// <param name="prompt">prompt above the box</param>
        /// <param name="caption">window caption</param>
        /// <param name="maxLength">longest entry allowed</param>
        public frmInputFreeText(string text, string prompt, string caption, int maxLength)
        {
            InitializeComponent();
            Text = caption;
            lblPrompt.Text = prompt;
            txtInput.MaxLength = maxLength;
            txtInput.Text = text;
            // UserInput starts as the given text and Cancelled starts true, so closing by Cancel,
            // Escape or the close box leaves the original text with Cancelled set.
            UserInput = text;
        }

        private void InitializeComponent()
        {
            lblPrompt = new Label();
            txtInput = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblPrompt.Location = new Point(8, 8);
            lblPrompt.Name = "lblPrompt";
            lblPrompt.Size = new Size(380, 20);
            txtInput.Location = new Point(8, 30);
            txtInput.Multiline = true;
            txtInput.Name = "txtInput";
            txtInput.ScrollBars = ScrollBars.Vertical;
            txtInput.Size = new Size(380, 90);
            btnOK.Location = new Point(232, 128);
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(313, 128);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(396, 160);
            Controls.Add(lblPrompt);
            Controls.Add(txtInput);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmInputFreeText";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            UserInput = txtInput.Text;
            Cancelled = false;
            // btnOK has no DialogResult of its own, so setting the form's result here is what
            // closes a modal dialog once the fields are filled.
            DialogResult = DialogResult.OK;
        }
    }
}
