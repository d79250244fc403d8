/*
 * A TextBox placed inside a TvcComboBox that tells the combo's edit panel when the text box gains
 * or loses focus. On Enter and Leave it walks up its parent chain to the nearest TvcComboBox and,
 * when that combo has check boxes and an edit panel, sets the panel's FFocused flag and repaints
 * the panel.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace FENLEVEL.VC.Controls {
    [DesignTimeVisible(false)]
    public class TvcComboEdit : TextBox {

        private System.ComponentModel.IContainer components = null;

        public bool AutoSelect;

        public TvcComboEdit() {
            InitializeComponent();
            AutoSelect = false;
        }

        protected override CreateParams CreateParams {
            get {
                // Demands unmanaged-code permission, which throws a SecurityException when it is
                // missing, then sets bit 0x04000000 in the window style of the base TextBox.
                new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Demand();
                CreateParams createParams = base.CreateParams;
                createParams.Style |= 0x04000000;
                return createParams;
            }
        }

        /// <summary>
        /// Returns null when no ancestor is a TvcComboBox, for example before the box has a parent.
        /// </summary>
        private TvcComboBox FindCombo() {
            Control c = Parent;
            while (c != null && !(c is TvcComboBox)) c = c.Parent;
            return c as TvcComboBox;
        }

        /// <summary>
        /// Only an owning TvcComboBox with check boxes and an edit panel gets its panel marked
        /// focused and redrawn.
        /// </summary>
        private void vcComboEdit_Enter(object sender, EventArgs e) {
            TvcComboBox combo = FindCombo();
            if (combo != null) {
                if (combo.CheckBoxes && combo.EditPanel != null) {
                    combo.EditPanel.FFocused = true;
                    combo.EditPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// The panel keeps its focused look while the combo has a drop button; it is cleared only
        /// when DropBtn is null.
        /// </summary>
        private void vcComboEdit_Leave(object sender, EventArgs e) {
            TvcComboBox combo = FindCombo();
            if (combo != null) {
                if ((combo.CheckBoxes) && (combo.EditPanel != null) && (combo.DropBtn == null)) {
                    combo.EditPanel.FFocused = false;
                    combo.EditPanel.Invalidate();
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // vcComboEdit
            // 
            this.WordWrap = false;
            this.Enter += new System.EventHandler(this.vcComboEdit_Enter);
            this.Leave += new System.EventHandler(this.vcComboEdit_Leave);
            this.ResumeLayout(false);
        }
    }
}
