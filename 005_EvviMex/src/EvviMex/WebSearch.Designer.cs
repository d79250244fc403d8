using System.Drawing;
using System.Windows.Forms;

namespace EvviMex
{
    partial class WebSearch
    {
        private Label lblSearch;
        private Label lblSites;
        public TextBox txtSearch;
        public ComboBox cboSites;
        public Button btnSearch;
        public Button btnClose;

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
            this.lblSearch = new Label { Name = "lblSearch", Text = "Search for:", Location = new Point(12, 15), AutoSize = true };
            this.txtSearch = new TextBox { Name = "txtSearch", Location = new Point(90, 12), Size = new Size(300, 20) };
            this.lblSites = new Label { Name = "lblSites", Text = "Web site:", Location = new Point(12, 43), AutoSize = true };
            this.cboSites = new ComboBox { Name = "cboSites", Location = new Point(90, 40), Size = new Size(300, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            this.btnSearch = new Button { Name = "btnSearch", Text = "&Search", Location = new Point(234, 72), Size = new Size(75, 23) };
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.btnClose = new Button { Name = "btnClose", Text = "&Close", Location = new Point(315, 72), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            //
            // WebSearch
            //
            this.ClientSize = new Size(402, 107);
            this.Controls.AddRange(new Control[] { this.lblSearch, this.txtSearch, this.lblSites, this.cboSites, this.btnSearch, this.btnClose });
            this.AcceptButton = this.btnSearch;
            this.CancelButton = this.btnClose;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebSearch";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Web Search";
        }
    }
}
