/*
 * A TvcSpeedButton that starts at 15 by 15 pixels.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace FENLEVEL.VC.Controls {
    [DesignTimeVisible(false)]
    public class TvcDropBtn : TvcSpeedButton {
        private System.ComponentModel.IContainer components = null;

        public TvcDropBtn()
            : base() {
            InitializeComponent();
            // Set after InitializeComponent, so it replaces the 127 × 16 size set there.
            Width = 15;
            Height = 15;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            SuspendLayout();
            // 
            // SpeedButton
            // 
            Size = new System.Drawing.Size(127, 16);
            ResumeLayout(false);
        }
        #endregion
    }
}
