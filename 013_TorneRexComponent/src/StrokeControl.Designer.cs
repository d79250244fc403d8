namespace TorneRex.Component
{
    partial class StrokeControl
	{
		private void InitializeComponent()
		{
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost
            // 
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(862, 429);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost";
            this.elementHost.Child = null;
            // 
            // StrokeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost);
            this.Name = "StrokeControl";
            this.Size = new System.Drawing.Size(862, 429);
            this.Load += new System.EventHandler(this.StrokeControl_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.StrokeControl_HelpRequested);
            this.ResumeLayout(false);

		}
	}
}
