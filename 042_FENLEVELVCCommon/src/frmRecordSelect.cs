/*
 * Lists candidate records in a single-selection details view and returns the chosen record's IEN
 * through public fields. Double-click and OK share one handler.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEVEL.VC.Common
{
    /// <summary>
    /// Picks one of several records that match a lookup. Each entry holds the IEN and the NAME;
    /// OK keeps the chosen IEN in SelectedIEN, Cancel sets Cancelled.
    /// </summary>
    public class frmRecordSelect : Form
    {
        public ListView lvRecords;
        public Button btnOK;
        public Button btnCancel;

        public string SelectedIEN = "";
        public bool Cancelled = true;

        public frmRecordSelect(StringCollection[] records)
        {
            InitializeComponent();
            foreach (StringCollection record in records)
            {
                // Each record gives its second string to the Name column and its first to the IEN
                // column, so a record {"120","X"} shows X with 120. Missing strings show as empty.
                ListViewItem item = lvRecords.Items.Add(record.Count > 1 ? record[1] : "");
                item.SubItems.Add(record.Count > 0 ? record[0] : "");
            }
        }

        private void InitializeComponent()
        {
            lvRecords = new ListView();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lvRecords.Columns.Add("Name", 300);
            lvRecords.Columns.Add("IEN", 80);
            lvRecords.FullRowSelect = true;
            lvRecords.HideSelection = false;
            lvRecords.Location = new Point(8, 8);
            lvRecords.MultiSelect = false;
            lvRecords.Name = "lvRecords";
            lvRecords.Size = new Size(400, 220);
            lvRecords.View = View.Details;
            lvRecords.DoubleClick += new EventHandler(btnOK_Click);
            btnOK.Location = new Point(252, 236);
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(333, 236);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(416, 268);
            Controls.Add(lvRecords);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmRecordSelect";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select a Record";
            ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With nothing selected, OK does nothing and the dialog stays open, leaving Cancelled
            // true.
            if (lvRecords.SelectedItems.Count == 0)
                return;
            SelectedIEN = lvRecords.SelectedItems[0].SubItems[1].Text;
            Cancelled = false;
            DialogResult = DialogResult.OK;
        }
    }
}
