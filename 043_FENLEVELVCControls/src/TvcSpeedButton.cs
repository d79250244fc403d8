/*
 * A RadioButton drawn with button appearance and centred text, so it looks like a push button
 * while keeping the checked behaviour of a radio button. The second constructor also sets the
 * caption.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace FENLEVEL.VC.Controls {
    public class TvcSpeedButton : RadioButton {
        private System.ComponentModel.IContainer components = null;

        public TvcSpeedButton()
            : base() {
            InitializeComponent();
            Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
        }

        public TvcSpeedButton(string p)
            : base() {
            InitializeComponent();
            Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
            Text = p;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a push-button accessible role and a 127 × 66 size; both constructors run it before
        /// they set the appearance and the alignment.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Name = "SpeedButton";
            this.Size = new System.Drawing.Size(127, 66);
            this.ResumeLayout(false);
        }
    }
}
