/*
 * Fills a list with the current patient's designated providers and shows it modally. When no
 * patient is selected (handle 0) no call is made and the empty list still opens. An error line
 * starting with '-' that ErrorCheck confirms ends it before anything is shown. The list is cleared
 * first, so the same form can be reused.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using FENLEVEL.VC.Common;

namespace BEHPCP
{
    /// <summary>
    /// Shows the patient's designated providers (BEHOPTPC GETBDP) in a window of their own.
    /// </summary>
    public class frmDisplayPCPs : Form
    {
        private ListView lvPCPs;
        private ColumnHeader colCategory;
        private ColumnHeader colProvider;
        private ColumnHeader colUpdated;
        private Button btnClose;

        public frmDisplayPCPs()
        {
            InitializeComponent();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            lvPCPs = new ListView();
            colCategory = new ColumnHeader();
            colProvider = new ColumnHeader();
            colUpdated = new ColumnHeader();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lvPCPs
            // 
            lvPCPs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvPCPs.Columns.AddRange(new ColumnHeader[] { colCategory, colProvider, colUpdated });
            lvPCPs.FullRowSelect = true;
            lvPCPs.Location = new Point(8, 8);
            lvPCPs.Name = "lvPCPs";
            lvPCPs.Size = new Size(476, 200);
            lvPCPs.TabIndex = 0;
            lvPCPs.View = View.Details;
            colCategory.Text = "Category";
            colCategory.Width = 220;
            colProvider.Text = "Provider";
            colProvider.Width = 150;
            colUpdated.Text = "Date Updated";
            colUpdated.Width = 90;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(409, 216);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 1;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // frmDisplayPCPs
            // 
            CancelButton = btnClose;
            ClientSize = new Size(492, 247);
            Controls.Add(lvPCPs);
            Controls.Add(btnClose);
            MinimizeBox = false;
            Name = "frmDisplayPCPs";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Designated Providers";
            ResumeLayout(false);
        }
        #endregion

        /// <summary>Loads the current patient's designated providers and shows them.</summary>
        public void DisplayPCPs()
        {
            lvPCPs.Items.Clear();
            ArrayList Msgs = new ArrayList();
            if (VCInit.VCPatient().Handle != 0)
                VCInit.CallRPCList("BEHOPTPC GETBDP", Msgs, VCInit.VCPatient().Handle.ToString());
            if (Msgs.Count > 0 && Msgs[0].ToString().StartsWith("-") && ModShared.ErrorCheck(Msgs[0].ToString(), "Error Result"))
                return;

            // The lines are read as the panel reads them: piece 1 category, piece 2 provider,
            // piece 5 date updated (FileMan).
            foreach (object msg in Msgs)
            {
                ListViewItem item = lvPCPs.Items.Add(MFunctions.Piece(msg.ToString(), MFunctions.U, 1));
                item.SubItems.Add(MFunctions.Piece(msg.ToString(), MFunctions.U, 2));
                // The FileMan date is converted to a DateTime, turned into text and cut at the
                // first space, keeping the date and dropping the time of day.
                item.SubItems.Add(MFunctions.Piece(DateFunctions.FMDateStrToDate(MFunctions.Piece(msg.ToString(), MFunctions.U, 5)).ToString(), " "));
            }

            Text = "Designated Providers - " + VCInit.VCPatient().Name;
            ShowDialog();
        }
    }
}
