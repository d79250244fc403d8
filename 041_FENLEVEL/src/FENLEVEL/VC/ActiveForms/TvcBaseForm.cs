using System;
using System.ComponentModel;
using System.Windows.Forms;
using vcActiveForms;

namespace FENLEVEL.VC.ActiveForms
{
  /// <summary>
  /// The base of every component the container hosts: a user control with a help file.
  /// </summary>
  [
  System.Runtime.InteropServices.Guid("3C0B7C7E-2E0A-4F57-9A8F-5B1D2A64C101"),
  System.Runtime.InteropServices.ProgId("FENLEVEL.VC.ActiveForms.vcBaseForm"),
  ]
  public class TvcBaseForm : UserControl, IvcBaseForm
  {
    private string FHelpFile = "";

    public TvcBaseForm()
    {
    }

    [Category("VC Component"), Description("Help file name.")]
    public string HelpFile
    {
      get { return FHelpFile; }
      set { FHelpFile = value; }
    }
  }
}
