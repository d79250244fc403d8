/*
 * Builds a user control with a gradient caption bar docked along the top and a fill panel beneath
 * it, where descendants place their content. Each style property stores its value in a private
 * field and then either calls AdjustView (caption style) or invalidates the surface that paints
 * with it, so the setters can be called in any order. The caption bar's own Paint handler shades
 * its background and redraws the text. OnPaint draws a 3D border around the whole control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using vcActiveForms;

namespace FENLEVEL.VC.ActiveForms
{
  /// <summary>
  /// A component with a caption bar (pnlCaptionBar) above its frame (gboxCaptionFrame), which
  /// holds the content of the descendants.
  /// </summary>
  [
  System.Runtime.InteropServices.Guid("3C0B7C7E-2E0A-4F57-9A8F-5B1D2A64C102"),
  System.Runtime.InteropServices.ProgId("FENLEVEL.VC.ActiveForms.vcCaptionedForm"),
  ]
  public class TvcCaptionedForm : TvcBaseForm, IvcCaptionedForm
  {
    private TXCaptionStyle FCaptionStyle = TXCaptionStyle.Title;
    private Border3DStyle FBorderStyler = Border3DStyle.Flat;
    private Color FCaptionColor1 = SystemColors.ActiveCaption;
    private Color FCaptionColor2 = SystemColors.GradientActiveCaption;

    public Label pnlCaptionBar;
    public Panel gboxCaptionFrame;

    public TvcCaptionedForm()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      this.pnlCaptionBar = new System.Windows.Forms.Label();
      this.gboxCaptionFrame = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      //
      this.pnlCaptionBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlCaptionBar.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.pnlCaptionBar.Name = "pnlCaptionBar";
      this.pnlCaptionBar.Size = new System.Drawing.Size(592, 23);
      this.pnlCaptionBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.pnlCaptionBar.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCaptionBar_Paint);
      //
      this.gboxCaptionFrame.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gboxCaptionFrame.Name = "gboxCaptionFrame";
      this.gboxCaptionFrame.Size = new System.Drawing.Size(592, 389);
      //
      this.Controls.Add(this.gboxCaptionFrame);
      this.Controls.Add(this.pnlCaptionBar);
      this.Name = "vcCaptionedForm";
      this.Size = new System.Drawing.Size(592, 412);
      this.ResumeLayout(false);
    }

    /// <summary>Fits the frame to the caption style; descendants add their own layout.</summary>
    public virtual void AdjustView()
    {
      // None hides the bar. Title and Frame both fall to the default left alignment below, and
      // Frame differs only in giving the frame a single border.
      pnlCaptionBar.Visible = FCaptionStyle != TXCaptionStyle.None;
      switch (FCaptionStyle)
      {
        case TXCaptionStyle.Right:
          pnlCaptionBar.TextAlign = ContentAlignment.MiddleRight;
          break;
        case TXCaptionStyle.Center:
          pnlCaptionBar.TextAlign = ContentAlignment.MiddleCenter;
          break;
        default:
          pnlCaptionBar.TextAlign = ContentAlignment.MiddleLeft;
          break;
      }
      gboxCaptionFrame.BorderStyle = FCaptionStyle == TXCaptionStyle.Frame ? BorderStyle.FixedSingle : BorderStyle.None;
    }

    [Category("VC Component"), Description("The view caption.")]
    public string Caption
    {
      get { return pnlCaptionBar.Text; }
      set { pnlCaptionBar.Text = value; }
    }

    [Category("VC Component"), Description("The style of the caption bar.")]
    public TXCaptionStyle CaptionStyle
    {
      get { return FCaptionStyle; }
      set
      {
        FCaptionStyle = value;
        AdjustView();
      }
    }

    [Category("VC Component"), Description("Low intensity color of the caption background.")]
    public int CaptionColor1
    {
      // Colors pass through ColorTranslator as OLE integers. The setter repaints only the caption
      // bar, the one place these fields are used.
      get { return ColorTranslator.ToOle(FCaptionColor1); }
      set
      {
        FCaptionColor1 = ColorTranslator.FromOle(value);
        pnlCaptionBar.Invalidate();
      }
    }

    [Category("VC Component"), Description("High intensity color of the caption background.")]
    public int CaptionColor2
    {
      get { return ColorTranslator.ToOle(FCaptionColor2); }
      set
      {
        FCaptionColor2 = ColorTranslator.FromOle(value);
        pnlCaptionBar.Invalidate();
      }
    }

    [Category("VC Component"), Description("The style of the border.")]
    public Border3DStyle BorderStyler
    {
      get { return FBorderStyler; }
      set
      {
        FBorderStyler = value;
        Invalidate();
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, FBorderStyler);
    }

    /// <summary>The caption bar is shaded from CaptionColor1 to CaptionColor2.</summary>
    private void pnlCaptionBar_Paint(object sender, PaintEventArgs e)
    {
      Rectangle r = pnlCaptionBar.ClientRectangle;
      // A gradient brush cannot be built from an empty rectangle, so a bar with no width or height
      // is not painted.
      if (r.Width <= 0 || r.Height <= 0) return;
      // Angle 0 shades left to right from CaptionColor1 to CaptionColor2. The fill covers the
      // whole bar, so the text is drawn again on top, with flags mapped from the TextAlign that
      // AdjustView set.
      using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(r, FCaptionColor1, FCaptionColor2, 0F))
        e.Graphics.FillRectangle(brush, r);
      TextRenderer.DrawText(e.Graphics, pnlCaptionBar.Text, pnlCaptionBar.Font, r, pnlCaptionBar.ForeColor,
        TextFormatFlags.VerticalCenter | (pnlCaptionBar.TextAlign == ContentAlignment.MiddleRight ? TextFormatFlags.Right :
        pnlCaptionBar.TextAlign == ContentAlignment.MiddleCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left));
    }
  }
}
