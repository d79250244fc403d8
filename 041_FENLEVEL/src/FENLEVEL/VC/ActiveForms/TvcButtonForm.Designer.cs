using System.Windows.Forms;
using System.Drawing;

namespace FENLEVEL.VC.ActiveForms
{
    //Required by the .NET.
    partial class TvcButtonForm
    {
        ////******** variables manage by the designer ******//
        protected BorderStyle FBorderStyle;
        public System.Windows.Forms.Panel pnlButton;
        ////******** ******//
        
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlButton = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.pnlButton.AccessibleDescription = "Main Button";
            this.pnlButton.AccessibleName = "";
            this.pnlButton.BackColor = System.Drawing.SystemColors.Control;
            this.pnlButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButton.Location = new System.Drawing.Point(0, 0);
            this.pnlButton.Name = "pnlButton";
            this.pnlButton.Padding = new System.Windows.Forms.Padding(10);
            this.pnlButton.Size = new System.Drawing.Size(200, 104);
            this.pnlButton.TabIndex = 0;
            this.pnlButton.TabStop = true;
            this.pnlButton.Click += new System.EventHandler(pnlButton_Click);
            this.pnlButton.MouseDown += new MouseEventHandler(pnlButton_MouseDown);
            this.pnlButton.MouseMove += new MouseEventHandler(pnlButton_MouseMove);
            this.pnlButton.Paint += new PaintEventHandler(pnlButton_Paint);
            this.pnlButton.MouseUp += new MouseEventHandler(pnlButton_MouseUp);

            this.Controls.Add(this.pnlButton);

            this.HelpFile = "";
            this.Name = MODULE_NAME;
            this.Size = new System.Drawing.Size(200, 104);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
