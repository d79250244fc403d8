/*
 * A Label that draws its own text offset from the top-left by HorzOffset and VertOffset, keeping
 * the text in its own field rather than the base Text. Changing the text, either offset, word wrap
 * or the font resizes the control to the measured text plus the offsets. Paint fills the
 * background or lets it be painted as usual, then draws the text, grey when disabled. Transparent
 * is the inverse of the Opaque control style.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using FENLEVEL.VC.Common;
using System.Diagnostics;

namespace FENLEVEL.VC.Controls
{
    [ToolboxBitmap(typeof(TvcOffsetLabel), "vcControls.Resources.vcOffsetLabel")]
    public class TvcOffsetLabel : Label
    {
        private int FHorzOffset;
        private int FVertOffset;
        private bool FWordWrap;
        private string FText;
        private System.Windows.Forms.AccessibleObject accessibleObject;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Writes every embedded resource name of the assembly to trace output, then starts opaque
        /// with 2-pixel offsets.
        /// </summary>
        public TvcOffsetLabel()
        {
            this.InitializeComponent();
            string[] test = this.GetType().Assembly.GetManifestResourceNames();
            foreach (string s in test)
                Trace.WriteLine(s);
            Transparent = false;
            HorzOffset = 2;
            VertOffset = 2;
            accessibleObject = new System.Windows.Forms.AccessibleObject();
        }

        [DefaultValue(2)]
        [Category("Fenlevel")]
        public int HorzOffset
        {
            get { return FHorzOffset; }
            set { SetHorzOffset(value); }
        }
        
        /// <summary>
        /// Reads and writes only FText; setting a different value resizes the label.
        /// </summary>
        [Category("Fenlevel")]
        [DefaultValue("")]
        public override string Text
        {
            get { return FText; }
            set { SetText(value); }
        }

        [Category("Text Style")]
        [DefaultValue(false)]
        public bool Transparent
        {
            get { return GetTransparent(); }
            set { SetTransparent(value); }
        }

        [DefaultValue(2)]
        [Category("Fenlevel")]
        public int VertOffset
        {
            get { return FVertOffset; }
            set { SetVertOffset(value); }
        }
        
        [Category("Text Style")]
        [DefaultValue(false)]
        public bool WordWrap
        {
            get { return FWordWrap; }
            set { SetWordWrap(value); }
        }

        private void vcOffsetLabel_FontChanged(object sender, EventArgs e)
        {
            AdjustSizeOfSelf();
        }

        /// <summary>
        /// Returns without change when there is no text or the accessible object reports Busy. The
        /// size is measured without a width limit, so wrapping does not narrow it. For example,
        /// text measuring 40 by 13 with offsets of 2 gives a 47 by 20 control. The text is also
        /// drawn once over the client area before the resize.
        /// </summary>
        private void AdjustSizeOfSelf()
        {
            if ((object)Text == null) return;
            if (accessibleObject.State == AccessibleStates.Busy) return;
            Graphics graphics;
            graphics = this.CreateGraphics();
            Rectangle clientRect = this.ClientRectangle;
            Size size = graphics.MeasureString(Text, this.Font).ToSize();
            StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            if (FWordWrap) format.Trimming = StringTrimming.Word; 
            DoDrawText(graphics, Text, clientRect, format);

            this.SetBounds(this.Left, this.Top,
                size.Width + FHorzOffset + 5,
                size.Height + FVertOffset + 5);
            this.Invalidate();
        }

        /// <summary>
        /// Draws in ForeColor, or in grey when the label is disabled.
        /// </summary>
        private void DoDrawText(Graphics graphics, string text, Rectangle rect, StringFormat flags)
        {
            SolidBrush brush = new SolidBrush(ForeColor);
            if (!Enabled) brush.Color = Color.Gray;
            graphics.DrawString(text, Font, brush, rect, flags);
        }

        /// <summary>
        /// Background is filled with BackColor when opaque and repainted as usual when transparent;
        /// text starts at the offsets and wraps only when WordWrap is set.
        /// </summary>
        private void vcOffsetLabel_Paint(object sender, PaintEventArgs e)
        {
            if (!this.Transparent)
            {
                SolidBrush brush = new SolidBrush(BackColor);
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            else
            {
                InvokePaintBackground(this, e);
            }
            Rectangle rect = this.ClientRectangle;
            rect.X += FHorzOffset; rect.Y += FVertOffset;
            StringFormat flags = StringFormat.GenericDefault;
            // HotkeyPrefix None shows an ampersand as itself instead of underlining the next
            // letter.
            flags.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            flags.Alignment = StringAlignment.Near;
            flags.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
            if (!FWordWrap) flags.FormatFlags |= StringFormatFlags.NoWrap; 
            DoDrawText(e.Graphics, Text, rect, flags);
        }

        #region CONTROL METHODS

        /// <summary>
        /// Transparent is reported whenever the Opaque style is off.
        /// </summary>
        public bool GetTransparent()
        {
            return !GetStyle(ControlStyles.Opaque);
        }
        #endregion CONTROL METHODS

        #region CONTROL SETTERS

        /// <summary>
        /// Opaque is set to the opposite of value. While it is set, WinForms skips the control's
        /// own background painting and the Paint handler fills BackColor itself.
        /// </summary>
        private void SetTransparent(bool value)
        {
            if (value != Transparent)
            {
                SetStyle(ControlStyles.Opaque, !value);
                Invalidate();
            }
        }

        /// <summary>
        /// This setter and the three below resize only when their value actually changes.
        /// </summary>
        private void SetVertOffset(int value)
        {
            if (FVertOffset != value)
            {
                FVertOffset = value;
                AdjustSizeOfSelf();
            }
        }

        private void SetHorzOffset(int value)
        {
            if (FHorzOffset != value)
            {
                FHorzOffset = value;
                AdjustSizeOfSelf();
            }
        }

        private  void SetWordWrap(bool value)
        {
            if (FWordWrap != value) 
            {
                FWordWrap = value;
                AdjustSizeOfSelf();
            }
        }

        private void SetText(string value)
        {
            if (FText != value) 
            {
                FText = value;
                AdjustSizeOfSelf();
            }
        }
        #endregion CONTROL SETTERS
        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // vcOffsetLabel
            this.FontChanged += new System.EventHandler(this.vcOffsetLabel_FontChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.vcOffsetLabel_Paint);
            this.ResumeLayout(false);

        }

        #endregion 
    }
}
