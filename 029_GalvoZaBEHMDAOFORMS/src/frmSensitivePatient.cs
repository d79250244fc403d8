/*
 * Dialog that shows a sensitive-patient message with the site name and a patient header strip, and
 * records whether OK or Cancel was pressed. The constructor stores the message text and type.
 * InitForm then fills the location label, adds a ctlIBHPatientHeader sized against this form,
 * picks the buttons by message type and shows the text. The button handlers set SPWOK and
 * SPWCancel before closing, and those public fields are left for the caller to read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELNONEX;
using CSS_Patient;

namespace GalvoZa.BEH.MDAO.FORMS {
    public class frmSensitivePatient : Form {

        private const string ModuleName = "frmSensitivePatient";
        private Label lblMessageText;
        private Button btnOK;
        private Button btnCancel;
        private System.Windows.Forms.Label lblSPW;
        private System.Windows.Forms.Label lblLocation;
        private Container components = null;
        private ctlIBHPatientHeader ph;
        /// <summary>
        /// Both stay false unless a button is clicked, so a form closed any other way reports
        /// neither OK nor Cancel.
        /// </summary>
        public bool SPWOK;
        public bool SPWCancel;

        public enum SPWMessageType_Enum {
            AccessDenied,
            Long,
            Short
        }

        //********************************************************************************
        //
        //  NAME: Dispose
        //
        //  DESCRIPTION:
        //      This is Microsoft's version of destructor for the form.
        //********************************************************************************
        
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            // base.Dispose also disposes child controls, which includes the header added in
            // InitForm, and that releases the header's server objects.
            base.Dispose(disposing);
            System.GC.Collect();
        }


        //********************************************************************************
        //
        //  NAME: InitializeComponent
        //
        //  DESCRIPTION:    Microsoft's version of the form constructor that is generated
        //                  when someone puts controls on the form.
        //********************************************************************************

        private void InitializeComponent() {
              this.lblMessageText = new System.Windows.Forms.Label();
              this.btnOK = new System.Windows.Forms.Button();
              this.btnCancel = new System.Windows.Forms.Button();
              this.lblSPW = new System.Windows.Forms.Label();
              this.lblLocation = new System.Windows.Forms.Label();
              this.SuspendLayout();
              // 
              // lblMessageText
              // 
              this.lblMessageText.BackColor = System.Drawing.Color.White;
              this.lblMessageText.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
              this.lblMessageText.Location = new System.Drawing.Point(8, 56);
              this.lblMessageText.Name = "lblMessageText";
              this.lblMessageText.Size = new System.Drawing.Size(752, 224);
              this.lblMessageText.TabIndex = 0;
              // 
              // btnOK
              // 
              this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
              this.btnOK.Location = new System.Drawing.Point(280, 296);
              this.btnOK.Name = "btnOK";
              this.btnOK.Size = new System.Drawing.Size(104, 32);
              this.btnOK.TabIndex = 0;
              this.btnOK.Text = "OK";
              this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
              // 
              // btnCancel
              // 
              this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
              this.btnCancel.Location = new System.Drawing.Point(392, 296);
              this.btnCancel.Name = "btnCancel";
              this.btnCancel.Size = new System.Drawing.Size(104, 32);
              this.btnCancel.TabIndex = 1;
              this.btnCancel.Text = "Cancel";
              this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
              // 
              // lblSPW
              // 
              this.lblSPW.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
              this.lblSPW.ForeColor = System.Drawing.Color.Blue;
              this.lblSPW.Location = new System.Drawing.Point(0, 0);
              this.lblSPW.Name = "lblSPW";
              this.lblSPW.Size = new System.Drawing.Size(376, 23);
              this.lblSPW.TabIndex = 2;
              this.lblSPW.Text = "Sensitive Patient Warning";
              this.lblSPW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
              // 
              // lblLocation
              // 
              this.lblLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
              this.lblLocation.ForeColor = System.Drawing.Color.Blue;
              this.lblLocation.Location = new System.Drawing.Point(384, 0);
              this.lblLocation.Name = "lblLocation";
              this.lblLocation.Size = new System.Drawing.Size(384, 23);
              this.lblLocation.TabIndex = 3;
              this.lblLocation.Text = "(Location)";
              this.lblLocation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
              // 
              // frmSensitivePatient
              // 
              this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
              this.ClientSize = new System.Drawing.Size(768, 342);
              this.ControlBox = false;
              this.Controls.Add(this.lblLocation);
              this.Controls.Add(this.lblSPW);
              this.Controls.Add(this.btnCancel);
              this.Controls.Add(this.btnOK);
              this.Controls.Add(this.lblMessageText);
              this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
              this.Name = "frmSensitivePatient";
              this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
              this.Text = "Sensitive Patient";
              this.ResumeLayout(false);

        }

        /// <summary>
        /// InitForm reads the text and type only once, during construction, so setting these
        /// properties later does not change what the form shows.
        /// </summary>
        public string MessageText {
            set { SPWMessageText = value; }
            get { return SPWMessageText; }
        }
        private string SPWMessageText;

        public SPWMessageType_Enum MessageType {
            set { SPWMessageType = value; }
            get { return SPWMessageType; }
        }
        private SPWMessageType_Enum SPWMessageType;

        public frmSensitivePatient(SPWMessageType_Enum MsgType, string strMsg) {
            InitializeComponent();
            try {
                MessageText = strMsg;
                SPWMessageType = MsgType;
                // Runs after both values are stored, because it copies them into the label and the
                // button layout.
                InitForm();
            } catch(Exception ex) {
                string msg = "frmSensitivePatient: frmSensitivePatient: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(msg);
            }
        }

        private void InitForm() {
            try {
                string strLoc = FENLEVEL.VC.Common.Utility.GetSite();
                if (strLoc != null) {
                    lblLocation.Text = strLoc;
                } else {
                    lblLocation.Text = "";
                }
                // Passing this form makes the header measure the dialog; when the header loads,
                // SizeControl replaces this Top and Left with bounds computed from this form's
                // size.
                ph = new ctlIBHPatientHeader(this);
                ph.Top = lblSPW.Bottom + 5;
                ph.Left = lblSPW.Left;
                this.Controls.Add(ph);
                ph.Show();
                switch (SPWMessageType) {
                // AccessDenied and Short show only OK, moved to x = 336. Long shows OK at 280 and
                // Cancel beside it at 392.
                case SPWMessageType_Enum.AccessDenied:
                case SPWMessageType_Enum.Short:
                    btnOK.Visible = true;
                    btnOK.Enabled = true;
                    btnOK.Left = 336;
                    btnOK.Top = 296;
                    btnCancel.Visible = false;
                    btnCancel.Enabled = false;
                    break;
                case SPWMessageType_Enum.Long:
                    btnOK.Visible = true;
                    btnOK.Enabled = true;
                    btnOK.Left = 280;
                    btnOK.Top = 296;
                    btnCancel.Visible = true;
                    btnCancel.Enabled = true;
                    btnCancel.Left = 392;
                    btnCancel.Top = 296;
                    break;
                default:
                    // A value outside the three names, such as one cast from an integer, lands
                    // here. The handler reports it and closes the form, and lblMessageText is left
                    // unset.
                    throw new Exception("Unknown message type!!");
                }
                lblMessageText.Text = SPWMessageText;
            } catch (Exception ex) {
                string errmsg = "frmSensitivePatient: InitForm: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(errmsg);
                Close();
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e) {
            try {
                // Both flags are set on every click, so after either button exactly one of them is
                // true.
                SPWOK = true;
                SPWCancel = false;
                Close();
            } catch (Exception ex) {
                string errmsg = "frmSensitivePatient: btnOK_Click: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(errmsg);
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e) {
            try {
                SPWOK = false;
                SPWCancel = true;
                Close();
            } catch (Exception ex) {
                string errmsg = "frmSensitivePatient: btnCancel_Click: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(errmsg);
            }
        }
    }
}
