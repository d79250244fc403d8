/*
 * Hosts a new AMIControl in a fixed-size modal dialog, built and shown entirely by the
 * constructor; any exception is reported in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galdaTix.Component
{
    public class AMIPopup : Form
    {
        private Panel panel1;

        public AMIPopup()
        {
            InitializeComponent();
            try
            {
                AMIControl ams = new AMIControl();
                panel1.Controls.Add(ams);
                // Blocks inside the constructor, so new AMIPopup() returns only once the dialog
                // closes.
                ShowDialog();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                    "AMI form constructor exception: " + ex.Message,
                    "Unexpected Exception",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Location = new System.Drawing.Point(0, 2);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(862, 422);
            panel1.TabIndex = 0;
            // 
            // AMIPopup
            // 
            ClientSize = new System.Drawing.Size(858, 427);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "AMIPopup";
            Tag = "";
            ResumeLayout(false);
        }
    }
}
