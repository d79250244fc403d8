namespace cyveLix.Component
{
  partial class EHRComponent
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Integration.ElementHost elementHost;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.elementHost = new System.Windows.Forms.Integration.ElementHost();
      this.SuspendLayout();
      // 
      // elementHost
      // 
      this.elementHost.BackColor = System.Drawing.SystemColors.Control;
      this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementHost.Location = new System.Drawing.Point(0, 0);
      this.elementHost.Name = "elementHost";
      this.elementHost.Size = new System.Drawing.Size(542, 193);
      this.elementHost.TabIndex = 0;
      this.elementHost.Text = "elementHost";
      this.elementHost.Child = null;
      // 
      // EHRComponent
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.elementHost);
      this.HelpFile = "FenlaDex.chm";
      this.Name = "EHRComponent";
      this.Size = new System.Drawing.Size(542, 193);
      this.VisibleChanged += new System.EventHandler(this.elementHost_VisibleChanged);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EHRComponent_HelpRequested);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
