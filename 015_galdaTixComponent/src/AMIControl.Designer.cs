using System.ComponentModel;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Forms;

namespace galdaTix.Component
{
    public partial class AMIControl
    {
        //Required designer variable.
        private IContainer components = null;

        private ElementHost elementHost;

        //Required method for Designer support - do not modify
        //the contents of this method with the code editor.
        private void InitializeComponent()
        {
            elementHost = new ElementHost();
            SuspendLayout();

            //
            // elementHost
            //
            elementHost.Dock = DockStyle.Fill;
            elementHost.Location = new System.Drawing.Point(0, 0);
            elementHost.Name = "elementHost";
            elementHost.Size = new System.Drawing.Size(862, 429);
            elementHost.TabIndex = 0;
            elementHost.Text = "elementHost";
            elementHost.Child = null;

            //
            // AMIControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(elementHost);
            Name = "AMIControl";
            Size = new System.Drawing.Size(862, 429);
            Load += AMIControl_Load;
            HelpRequested += AMIControl_HelpRequested;
            ResumeLayout(false);
        }
    }
}
