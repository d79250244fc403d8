/*
 * A COM-visible user control with a single image button. A click opens the stroke popup, which is
 * modal. After the popup closes, the control fires a local "REFRESH" event on the session.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using FENLEVEL.VC.Common;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection.Emit;
using System.Resources;

namespace TorneRex.Component
{
	[ComVisible(true), ProgId("TorneRex.LaunchStrokeButton"), 
	Guid("A4C211E2-ED8C-45CE-8CF2-55A317C0DBF1")]

	public class StrokeLaunchButton : UserControl
	{
		private System.Windows.Forms.Button btn_LaunchStroke;
		public StrokeLaunchButton()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
            this.btn_LaunchStroke = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_LaunchStroke
            // 
            this.btn_LaunchStroke.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_LaunchStroke.Image = global::TorneRex.Component.Properties.Resources.strokesmall1;
            this.btn_LaunchStroke.Location = new System.Drawing.Point(0, 0);
            this.btn_LaunchStroke.Name = "btn_LaunchStroke";
            this.btn_LaunchStroke.Size = new System.Drawing.Size(45, 46);
            this.btn_LaunchStroke.TabIndex = 0;
            this.btn_LaunchStroke.UseVisualStyleBackColor = true;
            this.btn_LaunchStroke.Click += new System.EventHandler(this.LaunchStrokePopup);
            // 
            // StrokeLaunchButton
            // 
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.btn_LaunchStroke);
            this.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.Name = "StrokeLaunchButton";
            this.Size = new System.Drawing.Size(46, 47);
            this.ResumeLayout(false);

		}

		private void LaunchStrokePopup(object sender, EventArgs e)
		{	
			new StrokePopup();

			// This runs only after the popup's constructor returns, which happens once its modal
			// dialog has closed.
			VCInit.VCSession().EventFireLocal("REFRESH", "");
		}
	}
}
