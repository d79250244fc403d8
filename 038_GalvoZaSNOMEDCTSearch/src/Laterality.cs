/*
 * Modal dialog that asks for one of four lateralities. OK copies the text of the checked radio
 * button into LateralityValue and closes with DialogResult.OK. If no button is checked, OK shows a
 * message and the dialog stays open. Cancel closes through the button's DialogResult and leaves
 * the value as it was.
 */
namespace GalvoZa.SNOMEDCTSearch
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Modal prompt for the laterality of a selected concept. OK returns DialogResult.OK with
    /// LateralityValue set to "Left", "Right", "Bilateral" or "Unspecified".
    /// </summary>
    public class Laterality : Form
    {
        private RadioButton radLeft;
        private RadioButton radRight;
        private RadioButton radBilateral;
        private RadioButton radUnspecified;
        private Button btnOK;
        private Button btnCancel;
        private string _strLateralityValue = string.Empty;

        public Laterality()
        {
            this.InitializeComponent();
        }

        public string LateralityValue
        {
            get
            {
                return this._strLateralityValue;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The loop keeps the text of the last checked button. The four buttons share one
            // container, so at most one of them is checked.
            foreach (RadioButton rad in new RadioButton[] { this.radLeft, this.radRight, this.radBilateral, this.radUnspecified })
            {
                if (rad.Checked)
                    this._strLateralityValue = rad.Text;
            }

            // An empty value here means no button was checked.
            if (this._strLateralityValue == string.Empty)
            {
                MessageBox.Show(this, "Please select a laterality.", "Laterality");
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.radLeft = new RadioButton();
            this.radRight = new RadioButton();
            this.radBilateral = new RadioButton();
            this.radUnspecified = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.radLeft.Location = new System.Drawing.Point(20, 15);
            this.radLeft.Name = "radLeft";
            this.radLeft.Text = "Left";
            this.radRight.Location = new System.Drawing.Point(20, 40);
            this.radRight.Name = "radRight";
            this.radRight.Text = "Right";
            this.radBilateral.Location = new System.Drawing.Point(20, 65);
            this.radBilateral.Name = "radBilateral";
            this.radBilateral.Text = "Bilateral";
            this.radUnspecified.Location = new System.Drawing.Point(20, 90);
            this.radUnspecified.Name = "radUnspecified";
            this.radUnspecified.Text = "Unspecified";
            this.btnOK.Location = new System.Drawing.Point(20, 125);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(105, 125);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(200, 160);
            this.Controls.AddRange(new Control[] { this.radLeft, this.radRight, this.radBilateral, this.radUnspecified, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Laterality";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Laterality";
            this.ResumeLayout(false);
        }
    }
}
