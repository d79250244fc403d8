using System;
using System.Windows.Forms;

using FENLEVEL.VC.Common;
using vcActiveForms;

namespace FENLEVEL.VC.ActiveForms
{
  /// <summary>
  /// Summary description for TvcContainedForm.
  /// </summary>
  [
  System.Runtime.InteropServices.Guid("9056DE4E-57B7-4ae4-8706-CBC6567CFE87"),
  System.Runtime.InteropServices.ProgId("FENLEVEL.VC.ActiveForms.vcContainedForm"),
  System.ComponentModel.ProvideProperty("ContainedForm vcActiveForms Component", "vcContainedForm"),
  ]
  public class TvcContainedForm : TvcCaptionedForm, IvcContainedForm
  {
    private const string MODULE_NAME = "TvcContainedForm";

    private const int WM_SETTEXT = 0x000C;

    private ToolBar tbMenuBar;

    /// <summary>
    /// Null until CreateContainedForm sets it, then never replaced.
    /// </summary>
    private Form FContainedForm;

    public TvcContainedForm()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();
    }

    ~TvcContainedForm()
    {
      if (FContainedForm != null)
        FContainedForm.Close();
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tbMenuBar = new System.Windows.Forms.ToolBar();
      this.SuspendLayout();
      //
      this.gboxCaptionFrame.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.gboxCaptionFrame.BackColor = System.Drawing.SystemColors.Control;
      this.gboxCaptionFrame.Location = new System.Drawing.Point(0, 0);
      this.gboxCaptionFrame.Size = new System.Drawing.Size(621, 412);
      this.pnlCaptionBar.ForeColor = System.Drawing.SystemColors.ControlText;
      this.pnlCaptionBar.Size = new System.Drawing.Size(621, 23);
      this.pnlCaptionBar.Text = "Contained Form";
      //
      this.tbMenuBar.DropDownArrows = true;
      this.tbMenuBar.Location = new System.Drawing.Point(0, 23);
      this.tbMenuBar.Name = "tbMenuBar";
      this.tbMenuBar.Size = new System.Drawing.Size(621, 28);
      this.tbMenuBar.TabIndex = 5;
      //
      this.AutoSize = false;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Caption = "Contained Form";
      this.Controls.Add(this.tbMenuBar);
      this.Name = "vcContainedForm";
      this.Size = new System.Drawing.Size(621, 412);
      this.Controls.SetChildIndex(this.gboxCaptionFrame, 0);
      this.Controls.SetChildIndex(this.pnlCaptionBar, 0);
      this.Controls.SetChildIndex(this.tbMenuBar, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    protected Form ContainedForm
    {
      get { return FContainedForm; }
    }

    public Form CreateContainedForm(ContainedFormClass containedFormClass)
    {
      // Only one form can be hosted; a second call throws and the first form stays in place.
      if (FContainedForm != null)
        throw new Exception("Form already created");

      FContainedForm = containedFormClass;

      // A form must stop being top-level before a control can hold it.
      FContainedForm.TopLevel = false;
      FContainedForm.Dock = DockStyle.Fill;
      FContainedForm.Parent = this;
      // In front of the caption frame, so it is laid out below the caption and toolbar.
      FContainedForm.BringToFront();

      FContainedForm.Text = this.Caption;
      this.HelpFile = HelpFile;

      if (FContainedForm.Menu != null)
      {
        ToolButtonEx tb;

        // Buttons are added in the menu's order, each dropping down that item's menu.
        for (int i = 0; i < FContainedForm.Menu.MenuItems.Count; i++)
        {
          tb = new ToolButtonEx();
          tbMenuBar.Buttons.Add(tb);
          tb.Text = FContainedForm.Menu.MenuItems[i].Text;
          // A drop-down button takes a context menu: it gets a copy of the menu item's items.
          tb.DropDownMenu = new ContextMenu();
          tb.DropDownMenu.MergeMenu(FContainedForm.Menu.MenuItems[i]);
          tb.Style = ToolBarButtonStyle.DropDownButton;
        }

        // The toolbar is shown only when the hosted form has a main menu.
        tbMenuBar.Show();
      }

      FContainedForm.Visible = true;

      return FContainedForm;
    }

    protected override void WndProc(ref Message m)
    {
      // For WM_SETTEXT, LParam points to the new text, which also becomes Caption; base handling
      // still runs afterwards.
      if (m.Msg == WM_SETTEXT)
        Caption = System.Runtime.InteropServices.Marshal.PtrToStringAuto(m.LParam);

      base.WndProc(ref m);
    }

    public string FormLayout
    {
      set { }
      get { return ""; }
    }
  }
}
