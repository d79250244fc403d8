/*
 * Shows a scrollable on-screen preview of a printable laid out by a template. Load stores both
 * objects and converts the template's page size and margins to pixels with the screen DPI. It then
 * invalidates the control, so OnPaint hands drawing to a PrintableRenderer. Until Load has
 * supplied a non-null printable and template, painting draws only the base background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BEHRxGenerator.Swf;

namespace BEHRxGenerator.Templates.Swf {
    public class PreviewBox : ScrollableControl {
        /// <summary>
        /// There are 72 points per inch in PDF
        /// </summary>
        public const double POINTS_PER_INCH = 72;

        private readonly PrintableRenderer _renderer = new PrintableRenderer();
        private Graphics previewGraphics;
        
        private IPrintable _printable;
        private Template _template;

        public PreviewBox() {
            InitializeComponent();

            this.BackColor = System.Drawing.SystemColors.Window;
            this.AutoScroll = true;
            // These pixel defaults stay in effect when Load receives a template without a positive
            // page width and height, or without four positive margins.
            this.AutoScrollMinSize = new Size(816, 1056);
            this.Padding = new Padding(144, 144, 96, 96);
            // Kept only so Load can read DpiX and DpiY, which turn the template's inch-based sizes
            // into pixels.
            this.previewGraphics = this.CreateGraphics();
        }

        public void Load(IPrintable printable, Template template) {
            this._printable = printable;
            this._template = template;
            if (this._template.PageHeight > 0 && template.PageWidth > 0) {
                // For example, at 96 DPI a PageHeight of 11 gives Math.Round(1056.0) = 1056 pixels
                // of scroll height.
                int height = (int)Math.Round(previewGraphics.DpiY * this._template.PageHeight);
                int width = (int)Math.Round(previewGraphics.DpiX * this._template.PageWidth);
                this.AutoScrollMinSize = new System.Drawing.Size(width, height);
                
                // Padding is replaced only when all four margins are positive. A single zero
                // margin leaves the previous padding unchanged, even though the page size has
                // already been updated.
                if(this._template.TopMargin > 0 && this._template.LeftMargin > 0 && this._template.BottomMargin > 0 && this._template.RightMargin > 0) {
                    // Horizontal margins use DpiX and vertical margins use DpiY, because the two
                    // axes can have different resolutions. At 96 DPI a 0.5 margin becomes 48
                    // pixels.
                    int left = (int)Math.Round(previewGraphics.DpiX * this._template.LeftMargin);
                    int right = (int)Math.Round(previewGraphics.DpiX * this._template.RightMargin);
                    int top = (int)Math.Round(previewGraphics.DpiY * this._template.TopMargin);
                    int bottom = (int)Math.Round(previewGraphics.DpiY * this._template.BottomMargin);
                    this.Padding = new Padding(left, top, right, bottom);
                }               
            }

            // Requests a repaint so OnPaint draws the newly loaded content. Without this call, the
            // old preview stays on screen until something else triggers painting.
            this.Invalidate();
        }

        /// <summary>
        /// Draws the preview box.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe) {
            base.OnPaint(pe);

            if (this._printable == null || this._template == null) {
                return;
            }
            // DisplayRectangle follows the current scroll offset, so the rendered page moves as
            // the user scrolls.
            this._renderer.Render(pe.Graphics, this.DisplayRectangle, this._printable, this._template, true, true);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
