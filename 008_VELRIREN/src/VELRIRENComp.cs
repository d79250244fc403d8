using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELNONEX;
using CSS_Patient;

namespace VELRIREN
{
    /// <summary>What the window is opened for.</summary>
    public enum OpModeType
    {
        RESULT_ENT_OPMODE
    }

    /// <summary>Called when the user is done with the window.</summary>
    public delegate void DoneHandler();

    /// <summary>
    /// The result entry window: the pages of the site at SiteUrl in a browser, for the patient in
    /// context. The button builds it once and calls VELRIRENComp_Begin on every click; Done, or
    /// closing the window, hides it and reports back through the done handler, so the next click
    /// can show it again.
    /// </summary>
    public class VELRIRENComp : Form
    {
        private const string MODULE_NAME = "VELRIRENComp";
        internal OpModeType opMode;
        internal string siteUrl;
        internal ICSS_Session gSession;
        // a page of the site to open instead of its start page; empty opens SiteUrl itself
        internal string startPage;
        internal DoneHandler doneHandler;

        private Panel pnlTop;
        private Label lblPatient;
        private TextBox txtAddress;
        private Button btnDone;
        private WebBrowser webBrowser;

        public VELRIRENComp(OpModeType mode, string url, ICSS_Session session, string page, DoneHandler done)
        {
            InitializeComponent();
            opMode = mode;
            siteUrl = url;
            gSession = session;
            startPage = page;
            doneHandler = done;
        }

        private void InitializeComponent()
        {
            this.pnlTop = new Panel();
            this.lblPatient = new Label();
            this.txtAddress = new TextBox();
            this.btnDone = new Button();
            this.webBrowser = new WebBrowser();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            //
            this.pnlTop.Controls.Add(this.lblPatient);
            this.pnlTop.Controls.Add(this.txtAddress);
            this.pnlTop.Controls.Add(this.btnDone);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(784, 56);
            //
            this.lblPatient.AutoSize = true;
            this.lblPatient.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.lblPatient.Location = new Point(8, 6);
            this.lblPatient.Name = "lblPatient";
            //
            this.txtAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtAddress.Location = new Point(8, 28);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.ReadOnly = true;
            this.txtAddress.Size = new Size(684, 20);
            //
            this.btnDone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDone.Location = new Point(700, 26);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new Size(75, 23);
            this.btnDone.Text = "Done";
            this.btnDone.Click += new EventHandler(this.btnDone_Click);
            //
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Name = "webBrowser";
            //
            this.ClientSize = new Size(784, 561);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.pnlTop);
            this.Name = MODULE_NAME;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.VELRIRENComp_FormClosing);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Starts (again) on the patient now in context: shows the window and opens the site.
        /// </summary>
        public void VELRIRENComp_Begin()
        {
            ICSS_Patient patient = gSession.FindServiceByProgID("CSS_Patient.Patient") as ICSS_Patient;
            lblPatient.Text = (patient == null || patient.Handle <= 0) ? "No patient selected" : patient.Name;
            if (!Visible)
                Show();
            Activate();
            if (siteUrl == null || siteUrl.Trim().Length == 0)
            {
                MessageBox.Show("The address of the result entry site (SiteUrl) is not set.", MODULE_NAME,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            Uri address = new Uri(siteUrl.Trim());
            if (startPage != null && startPage.Length > 0)
                address = new Uri(address, startPage);
            txtAddress.Text = address.ToString();
            webBrowser.Navigate(address);
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>Closing by the user only hides the window: the button keeps it for the next click.</summary>
        private void VELRIRENComp_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            Finish();
        }

        private void Finish()
        {
            Hide();
            if (doneHandler != null)
                doneHandler();
        }
    }
}
