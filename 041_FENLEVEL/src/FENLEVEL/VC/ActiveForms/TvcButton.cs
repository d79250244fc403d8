/*
 * A user control holding one Windows Forms button that fills the whole control and exposes the
 * button's text and image as properties. Caption reads and writes the button text directly.
 * ImageFile keeps the path it was given and loads the button image from that file. If the load
 * fails, both the image and the stored path are reset.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using FENLEVEL.VC.Common;
using vcActiveForms;

namespace FENLEVEL.VC.ActiveForms
{
  /// <summary>
  /// Summary description for TvcButton.
  /// </summary>
  [
  System.Runtime.InteropServices.Guid("94C52FBC-701A-4692-B685-579D3AB107B8"),
  ProvideProperty("Button vcActiveForms Component", "vcButton"),
  System.Runtime.InteropServices.ProgId("FENLEVEL.VC.ActiveForms.vcButton"),
  ]
  public class TvcButton : TvcBaseForm, IvcButton
  {
    private const string MODULE_NAME = "TvcButton";

    private string FImageFile;

    public Button Button;

    public TvcButton()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Button = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      this.Button.Dock = DockStyle.Fill;
      this.Button.Location = new System.Drawing.Point(0, 0);
      this.Button.Name = "Button";
      this.Button.Size = new System.Drawing.Size(176, 86);
      this.Button.TabIndex = 0;
      this.Button.Text = "Button";
      
      this.Controls.Add(this.Button);
      this.Name = MODULE_NAME;
      this.Size = new System.Drawing.Size(176, 86);
      this.ResumeLayout(false);
    }
    #endregion

    public string Caption
    {
      set { Button.Text = value; }
      get { return Button.Text; }
    }

    public string ImageFile
    {
      set
      {
        try
        {
          FImageFile = value;
          // A null value stores null but leaves the current image in place. An empty string
          // removes the image. Any other value is loaded from disk.
          if (value != null)
            if (value.Length == 0)
              Button.Image = null;
            else
              Button.Image = Image.FromFile(value);

          FImageFile = value;
        }
        catch
        {
          // If Image.FromFile throws, for example on a missing or unreadable file, the getter
          // returns "" and not the path that failed.
          Button.Image = null;
          FImageFile = "";
        }
      }

      get { return FImageFile; }
    }
  }
}
