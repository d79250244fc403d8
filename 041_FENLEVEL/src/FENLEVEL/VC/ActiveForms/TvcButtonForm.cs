/*
 * A push button built on a panel that fills the control, draws the caption centred and shows a
 * sunken border while a left-button press is held over it. Mouse down starts a press and captures
 * the mouse; while captured, moves switch the pressed look as the pointer leaves or re-enters.
 * Mouse up ends the press and replays the move logic. Outside a press, hover changes take or
 * release capture so that leaving the panel is still seen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using vcActiveForms;

namespace FENLEVEL.VC.ActiveForms
{
    [ProgId("FENLEVEL.VC.ActiveForms.vcButtonForm")]
    [Guid("F1258DC2-5591-4203-9D18-F35DB3ABFE3F")]
    [ProvideProperty("ButtonForm vcActiveForms Component", "vcButtonForm")]
    public partial class TvcButtonForm : TvcBaseForm, IvcBaseForm, IvcButtonForm
    {
        /// <summary>
        /// Also used as the control's Name in InitializeComponent.
        /// </summary>
        private const string MODULE_NAME = "TvcButtonForm";
        //******** variables of properties ******//
        private bool FCaptured;
        private bool FDown;
        /// <summary>
        /// Hover flag used only when no press is active; cleared whenever Down changes, so the next
        /// move re-checks hover.
        /// </summary>
        private bool FOverButton;
        //******** ******//

        public TvcButtonForm()
        {
            InitializeComponent();
        }

        //******** events ******//
        private void pnlButton_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
            if(FCaptured)
            {
                FCaptured = false;
                pnlButton.Capture = false;
                Down = false;
                // The release over the panel clicks it through pnlButton_Click.
                // With FCaptured now false and FOverButton cleared, this re-detects hover and
                // retakes capture if the pointer is still inside.
                pnlButton_MouseMove(sender, e);
            }
        }

        private void pnlButton_Paint(object sender, PaintEventArgs e)
        {
            // The caption is drawn in the middle of the panel.
            TextRenderer.DrawText(e.Graphics, Caption, Font, pnlButton.ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private void pnlButton_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
            // ClientRectangle and e.X/e.Y are both panel coordinates, so a captured move to (-3,
            // 10) past the left edge counts as outside.
            bool OverButton = pnlButton.ClientRectangle.Contains(new Point(e.X, e.Y));
            if(!FCaptured)
            {
                if(OverButton != FOverButton)
                {
                    FOverButton = OverButton;
                    pnlButton.Invalidate();
                    // Holding capture while hovering keeps moves arriving after the pointer
                    // leaves, so the exit is seen and capture dropped.
                    if(FOverButton) pnlButton.Capture = true; else pnlButton.Capture = false;
                }
            }
            else
            {
                // During a press, leaving sets Down false and coming back sets it true.
                if(FDown != OverButton) Down = !FDown;
            }
        }

        private void pnlButton_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
            // Other buttons only raise OnMouseDown and start no press.
            if(e.Button == MouseButtons.Left)
            {
                FOverButton = false;
                FCaptured = true;
                Down = true;
                pnlButton.Capture = true;
            }
        }

        private void pnlButton_Click(object sender, EventArgs e)
        {
            // Click is raised only while the panel is enabled.
            if(pnlButton.Enabled) OnClick(e);
        }
        //******** ******//

        //******** properties ******//
        public String Caption
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        private bool Down
        {
            get
            {
                return FDown;
            }
            set
            {
                if(FDown != value)
                {
                    FDown = value;
                    FOverButton = false;
                    // Fixed3D marks the pressed look and None the released one; the invalidate
                    // repaints the caption.
                    if(FDown) pnlButton.BorderStyle = BorderStyle.Fixed3D;
                    else pnlButton.BorderStyle = BorderStyle.None;
                    pnlButton.Invalidate();
                }
            }
        }
        //******** ******//
    }
}
