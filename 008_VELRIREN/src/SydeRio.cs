using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELNONEX;
using System.Runtime.InteropServices;

namespace VELRIREN
{
    [ProgId("VELRIREN.SydeRio")]
    [Guid("263D1CEE-9661-490e-96DD-6313A67BA502")]
    [ProvideProperty("SydeRio 1.0", "SydeRio")]
    [ComVisible(true)]
    public class SydeRio : FENLEVEL.VC.ActiveForms.TvcButton
    {
        private const string MODULE_NAME = "SydeRio";
        internal VELRIRENComp actionForm;
        public ICSS_Session gSession;
        internal string configSiteUrl = string.Empty;
        
        /// <summary>
        /// Asks a new CSS_ServerClass for its Session and keeps only the session. The server object
        /// is released right away, and construction fails with ApplicationException if no session
        /// comes back.
        /// </summary>
        public SydeRio() : base()
        {
            ICSS_Server gServer = new CSS_ServerClass();
            gSession = gServer.Session;
            if (Marshal.IsComObject(gServer)) Marshal.ReleaseComObject(gServer);
            if (gSession == null)
                throw new ApplicationException("Unable to access Session object.");

            BorderStyle = BorderStyle.Fixed3D;
            // Clicks are handled on the inner Button, so the window opens from that child control.
            Button.Click += new System.EventHandler(SydeRio_Click);
        }

        protected void SydeRio_Click(object sender, EventArgs e)
        {
            // On the first click the form is built, given SetDone as its callback and the current
            // SiteUrl, and shown. Every click, the first included, then falls through to the steps
            // below.
            if (actionForm == null)
            {
                // The window is built only on the first click; later clicks reuse it and call
                // VELRIRENComp_Begin again with the current SiteUrl.
                actionForm = new VELRIRENComp(OpModeType.RESULT_ENT_OPMODE, configSiteUrl, gSession, string.Empty, SetDone);
                actionForm.Show();
            }
            // Setting both fields on each click means a SiteUrl changed after the first click
            // reaches the open form. For example, setting SiteUrl to "A" and clicking shows "A";
            // changing it to "B" and clicking again retitles the same form to "B" and restarts it.
            actionForm.siteUrl = configSiteUrl;
            actionForm.Text = configSiteUrl;
            actionForm.VELRIRENComp_Begin();
        }
        protected void SetDone()
        {

        }

        /// <summary>
        /// The value is only stored here; it reaches the form at the next click.
        /// </summary>
        public string SiteUrl
        {
            get { return configSiteUrl; }
            set { configSiteUrl = value; }
        }
        public string CAPTION
        {
            // Reads and writes pass straight through to the inner button's label.
            get { return Button.Text; }
            set { Button.Text = value; }
        }

        /// <summary>
        /// There is one flag per Dispose(bool) path, so each path runs at most once and neither
        /// blocks the other.
        /// </summary>
        internal bool disposedT = false;
        internal bool disposedF = false;

        private Color normalResultCellColor = Color.White;

        /// <summary>
        /// Works in Win32 COLORREF form (0x00BBGGRR). Color.White reads back as 16777215
        /// (0xFFFFFF), and setting 255 gives pure red, which also becomes the control's BackColor.
        /// </summary>
        public int BACKGROUNDCOLOR
        {
            get { return System.Drawing.ColorTranslator.ToWin32(normalResultCellColor); }
            set
            {
                normalResultCellColor = System.Drawing.ColorTranslator.FromWin32(value);
                BackColor = normalResultCellColor;
            }
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Name = MODULE_NAME;
            this.Size = new System.Drawing.Size(75, 52);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Hides the base Dispose so that callers using this type go through Dispose(true) and then
        /// suppress finalization.
        /// </summary>
        new public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            //Check to see if Dispose has already been called.
            if (disposing)
            {
                if (disposedT)
                    return;
                disposedT = true;
            } else
            {
                // When disposing is false, only the flag is set; no resource cleanup runs on that
                // path.
                if (disposedF)
                    return;
                disposedF = true;
            }
            // If this is a call to Dispose,
            // dispose all managed resources.
            if (disposing)
            {
                try
                {
                    if (gSession != null)
                    {
                        string s1 = gSession.SessionID.ToString(); // for code inspection
                    }
                    if (actionForm != null)
                    {
                        try
                        {
                            // The form is closed and then disposed. Any failure is reported in a
                            // message box rather than rethrown, and the finally block drops the
                            // reference either way.
                            this.actionForm.Close();
                            this.actionForm.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            string s = "SydeRio:actionForm.Close: " + ex.Message;
                            MessageBox.Show(s, "SydeRio Dispose Exception",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        finally
                        {
                            actionForm = null;
                        }
                    }

                    if (gSession != null)
                    {
                        try
                        {
                            // The COM session obtained in the constructor is released here, and
                            // the field is cleared even if the release throws.
                            if (Marshal.IsComObject(gSession)) Marshal.ReleaseComObject(gSession);
                        }
                        catch (System.Exception ex)
                        {
                            string s = "SydeRio:Marshal.ReleaseComObject:Session: " + ex.Message;
                            MessageBox.Show(s, "SydeRio Dispose Exception",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        finally
                        {
                            gSession = null;
                        }
                    }
                } catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "SydeRio Dispose Exception",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs whether or not the steps above threw, so base cleanup always happens
                    // once the managed path is entered.
                    base.Dispose(disposing);
                    gSession = null;
                }
                
            }
        }
    }
}
