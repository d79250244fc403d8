/*
 * Lets the user pair a category with a provider for the current patient. Find runs a lookup on the
 * typed text and lets the user pick when several providers match. The chosen IEN is kept in
 * providerIEN, and editing the provider text afterwards clears it, so OK only saves a provider
 * that came from a lookup. OK checks both fields, sends the patient handle, category and IEN to
 * the server, fires the refresh event with eType and closes the dialog with OK.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using FENLEVEL.VC.Common;

namespace BEHPCP
{
    /// <summary>
    /// Designates a provider for a category. The provider is looked up among the active providers
    /// of file 200 (BGOUTL DICLKUP); OK stores the pair with BEHOPTPC SETBDP and fires
    /// BEHPCP.REFRESH, which reloads the panel.
    /// </summary>
    public class frmAddPCP : Form
    {
        protected Label lblCategory;
        protected TextBox txtCategory;
        protected Label lblProvider;
        protected TextBox txtProvider;
        protected Button btnFind;
        protected Button btnOK;
        protected Button btnCancel;

        // IEN of the chosen provider; empty until a lookup picks one
        protected string providerIEN = "";
        // stub of the BEHPCP.REFRESH event fired after saving
        protected string eType = "Add";

        public frmAddPCP()
        {
            InitializeComponent();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            lblCategory = new Label();
            txtCategory = new TextBox();
            lblProvider = new Label();
            txtProvider = new TextBox();
            btnFind = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblCategory
            // 
            lblCategory.AutoSize = true;
            lblCategory.Location = new Point(8, 11);
            lblCategory.Name = "lblCategory";
            lblCategory.Text = "Category";
            // 
            // txtCategory
            // 
            txtCategory.Location = new Point(70, 8);
            txtCategory.Name = "txtCategory";
            txtCategory.Size = new Size(300, 20);
            txtCategory.TabIndex = 0;
            // 
            // lblProvider
            // 
            lblProvider.AutoSize = true;
            lblProvider.Location = new Point(8, 41);
            lblProvider.Name = "lblProvider";
            lblProvider.Text = "Provider";
            // 
            // txtProvider
            // 
            txtProvider.Location = new Point(70, 38);
            txtProvider.Name = "txtProvider";
            txtProvider.Size = new Size(270, 20);
            txtProvider.TabIndex = 1;
            txtProvider.TextChanged += new EventHandler(txtProvider_TextChanged);
            // 
            // btnFind
            // 
            btnFind.Location = new Point(346, 37);
            btnFind.Name = "btnFind";
            btnFind.Size = new Size(24, 22);
            btnFind.TabIndex = 2;
            btnFind.Text = "...";
            btnFind.UseVisualStyleBackColor = true;
            btnFind.Click += new EventHandler(btnFind_Click);
            // 
            // btnOK
            // 
            btnOK.Location = new Point(214, 72);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(295, 72);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAddPCP
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(380, 104);
            Controls.Add(lblCategory);
            Controls.Add(txtCategory);
            Controls.Add(lblProvider);
            Controls.Add(txtProvider);
            Controls.Add(btnFind);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAddPCP";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add Designated Provider";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void txtProvider_TextChanged(object sender, EventArgs e)
        {
            // Typing over a found provider drops it; a new lookup is needed.
            providerIEN = "";
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            ArrayList Msgs = new ArrayList();
            // The argument is a caret-delimited string whose second piece is the trimmed,
            // uppercased provider text; each result line comes back in Msgs.
            VCInit.CallRPCList("BGOUTL DICLKUP", Msgs, "200^" + txtProvider.Text.Trim().ToUpper() + "^^^^^I $$ACTPRV(Y)^^.01");
            // A first line beginning with '-' is an error result; the lookup stops only when
            // ErrorCheck confirms it.
            if (Msgs.Count > 0 && Msgs[0].ToString().StartsWith("-") && ModShared.ErrorCheck(Msgs[0].ToString(), "Provider Lookup"))
                return;
            if (Msgs.Count == 0)
            {
                Utility.ShowInfo("No active provider matches \"" + txtProvider.Text + "\".", "Provider Lookup");
                return;
            }

            // Each line is IEN^NAME; several matches are offered for picking.
            string line = Msgs[0].ToString();
            // With one match the line is taken as is; with two or more the user picks from
            // IEN/name records.
            if (Msgs.Count > 1)
            {
                StringCollection[] records = new StringCollection[Msgs.Count];
                for (int i = 0; i < Msgs.Count; i++)
                {
                    records[i] = new StringCollection();
                    records[i].Add(MFunctions.Piece(Msgs[i].ToString(), MFunctions.U, 1));
                    records[i].Add(MFunctions.Piece(Msgs[i].ToString(), MFunctions.U, 2));
                }
                frmRecordSelect select = new frmRecordSelect(records);
                if (select.ShowDialog() != DialogResult.OK)
                    return;
                // The picked IEN is matched back to its line. If several lines share it the last
                // one wins, and if none matches the first line stays.
                foreach (object msg in Msgs)
                    if (MFunctions.Piece(msg.ToString(), MFunctions.U, 1) == select.SelectedIEN)
                        line = msg.ToString();
            }

            // The name is written before the IEN on purpose: setting the text raises TextChanged,
            // which clears providerIEN, so the reverse order would lose the IEN.
            txtProvider.Text = MFunctions.Piece(line, MFunctions.U, 2);
            providerIEN = MFunctions.Piece(line, MFunctions.U, 1);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtCategory.Text.Trim() == "")
            {
                Utility.ShowWarning("Enter the category.", Text);
                return;
            }
            if (providerIEN == "")
            {
                Utility.ShowWarning("Look up the provider and select one.", Text);
                return;
            }

            object[] args = new object[3];
            args.SetValue(VCInit.VCPatient().Handle.ToString(), 0);
            args.SetValue(txtCategory.Text.Trim(), 1);
            args.SetValue(providerIEN, 2);

            var Msg = VCInit.CallRPCStr("BEHOPTPC SETBDP", args);
            if (ModShared.ErrorCheck(Msg, txtCategory.Text.Trim()))
                return;

            VCInit.VCSession().EventFireLocal("BEHPCP.REFRESH", eType);
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
