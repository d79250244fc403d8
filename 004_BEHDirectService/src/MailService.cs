/*
 * Exposes a COM-callable way to send a DIRECT email. SendEMail checks the recipient address, reads
 * the server, port and SSL setting through VCInit RPC parameter calls, confirms the machine is
 * online and the server answers a ping, then opens DirectEmailForm as a modal dialog and reports
 * whether it closed with OK. Both SendEMail overloads follow the same order; the second also hands
 * a list of AttachEx entries to the form. The helper checks (web request, address parse, ping, TCP
 * connect) turn the failures they catch into false, most after showing a message box.
 * SendCompleteCallBack handles an asynchronous send's completion, warning on cancel or error and
 * otherwise firing an INFO event to the local session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using System.Runtime.InteropServices;

using FENLEVEL.VC.Common;

using BEHDirectService.Views;

namespace BEHDirectService
{
    #region MAILSERVICE - EMAIL WEB SERVICE

    /// <summary>
    /// The ProgId and Guid let COM clients create this class by name, and its public members are
    /// what those clients can call.
    /// </summary>
    [ProgId("BEHDIRECT.MAILSERVICE")]
    [ComVisible(true)]
    [Guid("F9422D5A-D582-4A77-BFB6-1FD1254237C5")]
    public class MailService
    {
        /// <summary>
        /// Method to shwo the mail dialog and send the email.
        /// </summary>
        /// <param name="EmailAddress"></param>
        /// <param name="Subject"></param>
        /// <param name="silentMode"></param>
        /// <param name="balloonTime"></param>
        /// <returns></returns>
        public bool SendEMail
            (string EmailAddress = "",
            string Subject = "Enter a subject",
            bool silentMode = false, int balloonTime = 10 )
        {
            string strDirectEmailServerAddress, strPort;
            Boolean useSSL, SendMailResult;

            DirectEmailForm dialog;

            //embed regexp function to verify email
            if( !EmailIsValid(EmailAddress) )
            {
                // The default EmailAddress is empty, which EmailIsValid rejects, so a call with no
                // address always ends here with a warning and false.
                Utility.ShowWarning("The EMail address is incorrectly formatted."
                                     , "DIRECT E-mail Service");
                   return false;
            }

            //addresses
            strDirectEmailServerAddress = VCInit.CallRPCStr( "CIAVMRPC GETPAR" , "BEHOCCD DIRECT EMAIL ADDRESS" );

            //port usually 587
            strPort = VCInit.CallRPCStr( "CIAVMRPC GETPAR" , "BEHOCCD DIRECT PORT" );

            //get ssl property
            useSSL = VCInit.CallRPCBool( "CIAVMRPC GETPAR" , "BEHOCCD DIRECT USE SSL?" );

            SendMailResult = false;

            // The online check runs first, and because of the short-circuit, the ping is skipped
            // when it fails. InternetAvailable may already have shown its own error box, so the
            // user can see two messages before this one.
            if( !InternetAvailable(InternetCheckUrl) || !SmtpServerReady(strDirectEmailServerAddress))
            {
                Utility.ShowWarning(
                    String.Format("Email Server {0} is not available.  \nPlease try again later.", strDirectEmailServerAddress)
                    , "DIRECT E-mail Service");

                return false;
            }

            VCInit.StatusText("Preparing DIRECT dialog...");

            //show the dialog
            dialog = new DirectEmailForm();

            dialog.StrTo = EmailAddress;
            dialog.StrDirectEmailServerAddress = strDirectEmailServerAddress;
            dialog.StrPort = strPort;
            dialog.StrSubject = Subject;
            dialog.UseSSL = useSSL;
            dialog.SilentMode = silentMode;
            dialog.BalloonTime = balloonTime;

            // The status text is cleared before ShowDialog, so the status line is empty while the
            // dialog is open.
            VCInit.StatusText( "" );

            // ShowDialog blocks until the user closes the form. Any result other than OK,
            // including closing the window, makes this method return false.
            dialog.ShowDialog();

            SendMailResult = dialog.DialogResult == DialogResult.OK;

            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // after its result has been read.
            dialog.Dispose();

            return SendMailResult;

        }

        /// <summary>
        /// This method sends an email and accepts attachments.
        /// </summary>
        /// <param name="attachments"></param>
        /// <param name="EmailAddress"></param>
        /// <param name="Subject"></param>
        /// <param name="silentMode"></param>
        /// <param name="balloonTime"></param>
        /// <returns></returns>
        public bool SendEMail
            (List<AttachEx> attachments,
            string EmailAddress = "",
            string Subject = "Enter a subject",
            bool silentMode = false, int balloonTime = 10)
        {
            string strDirectEmailServerAddress, strPort;
            Boolean useSSL, SendMailResult;
            DirectEmailForm dialog;

            //embed regexp function to verify email
            if (!EmailIsValid(EmailAddress))
            {
                Utility.ShowWarning("The EMail address is incorrectly formatted."
                                     , "DIRECT E-mail Service");
                return false;
            }

            //addresses
            strDirectEmailServerAddress = VCInit.CallRPCStr("CIAVMRPC GETPAR", "BEHOCCD DIRECT EMAIL ADDRESS");

            //port usually 587
            strPort = VCInit.CallRPCStr("CIAVMRPC GETPAR", "BEHOCCD DIRECT PORT");

            //get ssl property
            useSSL = VCInit.CallRPCBool("CIAVMRPC GETPAR", "BEHOCCD DIRECT USE SSL?");

            SendMailResult = false;

            if (!InternetAvailable(InternetCheckUrl) || !SmtpServerReady(strDirectEmailServerAddress))
            {
                Utility.ShowWarning(
                    String.Format("Email Server {0} is not available.  \nPlease try again later.", strDirectEmailServerAddress)
                    , "DIRECT E-mail Service");

                return false;
            }

            VCInit.StatusText("Preparing DIRECT dialog...");

            //show the dialog
            dialog = new DirectEmailForm();
            // The list is a reference, so the form works on the caller's list rather than on a
            // copy.
            dialog.atList = attachments;

            dialog.StrTo = EmailAddress;
            dialog.StrDirectEmailServerAddress = strDirectEmailServerAddress;
            dialog.StrPort = strPort;
            dialog.StrSubject = Subject;
            dialog.UseSSL = useSSL;
            dialog.SilentMode = silentMode;
            dialog.BalloonTime = balloonTime;

            VCInit.StatusText("");

            dialog.ShowDialog();

            SendMailResult = dialog.DialogResult == DialogResult.OK;
            dialog.Dispose();

            return SendMailResult;

        }

        /// <summary>
        /// The site the online check asks: the setting (environment variable)
        /// BEHDIRECT_INTERNET_CHECK_URL when given, else the public site.
        /// </summary>
        public static string InternetCheckUrl
        {
            // The fallback applies only when the variable is unset. A variable that is set but
            // empty is returned unchanged.
            get { return Environment.GetEnvironmentVariable("BEHDIRECT_INTERNET_CHECK_URL") ?? "http://www.google.com"; }
        }

        /// <summary>
        /// Method to verify if the client computer is online.
        /// </summary>
        /// <param name="sUrl"></param>
        /// <returns></returns>
        public bool InternetAvailable(string sUrl = "http://www.google.com")
        {
            // Create and the cast run outside the try, so an exception from either goes to the
            // caller rather than becoming false.
            System.Net.HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sUrl);
            bool result = false;

            // The request gives up after 5000 ms, which is 5 seconds. The current Windows
            // credentials are offered in case a proxy or server asks for them.
            request.Timeout = 5000;
            request.Credentials = CredentialCache.DefaultNetworkCredentials;

            try
            {
                System.Net.HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Only status 200 counts as online. Error statuses make GetResponse throw, which
                // the handlers below catch.
                result = response.StatusCode == HttpStatusCode.OK;
                response.Close();
            }
            catch (System.TimeoutException)
            {
                Utility.ShowError("An attempt to contact the Direct Email server has been unsuccessful\nand the request has timed out.  Please try again.\n\nIf the problem persists, please contact your IT department."
                    , "Communication Problem");
            }
            catch (Exception ex)
            {
                // Any other failure shows its message and leaves result false.
                Utility.ShowError(ex.Message

                    , "Communication Problem");
            }

            return result;
        }

        /// <summary>
        /// Custom method to verify the validity of an email address.
        /// </summary>
        /// <param name="emailaddress"></param>
        /// <returns></returns>
        public bool EmailIsValid( string emailaddress )
        {
            bool result;

            // Null and empty are rejected before parsing, because MailAddress throws
            // ArgumentException for them, which the catch below does not handle.
            if( String.IsNullOrEmpty( emailaddress ) )
                return false;

            try
            {
                MailAddress mailaddress = new System.Net.Mail.MailAddress(emailaddress);

                result = true;
            }
            catch ( System.FormatException )
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Called when email task is completed.  Will notify the user and local admin session.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void SendCompleteCallBack(Object sender
            , AsyncCompletedEventArgs e)
        {

            //get the messageid
            String messageId = (String)e.UserState;

            // Cancellation is checked before Error, and both paths return without firing the
            // session event.
            if (e.Cancelled)
            {
                Utility.ShowWarning( String.Format("Message send canceled.")
                        , "DIRECT E-mail Service");

                return;
            }

            if (e.Error != null)
            {
                // Formatting e.Error with {0} inserts the exception's ToString, which includes its
                // type and stack trace, not just its message.
                Utility.ShowWarning( String.Format("Error sending message: {0}", e.Error)
                    , "DIRECT E-mail Service");

                return;
            }

            // This point is reached only after a successful send. The session is fetched outside
            // the try, so a failure here goes to the caller.
            SELNONEX.ICSS_Session adminSession = VCInit.VCSession();

            // Any failure while firing the event is swallowed, so the callback never throws back
            // into the sender.
            try
            {
                //send event fire to the local admin session.
                adminSession.EventFireLocal("INFO"
                    ,
                    String.Format(@"^^|DIRECT E-mail Service|I|^Your DIRECT email has been sent.")
                    );
            }
            catch (Exception)
            {
                //do nothing
            }
        }


        /// <summary>
        /// Method to determine if the SMTP server can be reached.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public bool SmtpServerReady(string server)
        {
            // The options are a TTL of 128 with don't-fragment set, the payload is 32 zero bytes,
            // and the reply wait below is 1000 ms.
            PingOptions po = new PingOptions(128, true);
            Ping pingSender = new Ping();
            byte[] data = new byte[32];

            try
            {
                // This overload tests ICMP reachability only, so a host that blocks ping is
                // reported as not ready even if its mail port is open. A null server throws inside
                // the try and is shown as a ping error.
                PingReply reply = pingSender.Send(server.Trim(), 1000, data, po);

                if (reply != null)
                {
                    // Every status other than Success, such as TimedOut, returns false. A null
                    // reply falls through to the final return false.
                    return (reply.Status == IPStatus.Success ?  true : false);
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError( @"Ping error: " + ex.Message
                    + @"  " + server + @"  " + "\n\n" + "" + ex.StackTrace
                    , "DIRECT E-mail Service");
            }

            return false;
        }

        /// <summary>
        /// Will try to open a TCPClient on the email server on the port specified.  If 
        /// it can't then return false.
        /// </summary>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool SmtpServerReady(string server, int port)
        {
            TcpClient tcpClient = new TcpClient();

            // The result starts as true, and only a SocketException turns it false.
            Boolean result = true;

            try
            {
                // Connect has no timeout of its own here, so an unreachable host can block until
                // the operating system gives up.
                tcpClient.Connect(server, port);
            }
            catch (SocketException)
            {
                result = false;
            }
            finally
            {
                // The client is closed on every path. Exceptions other than SocketException, such
                // as a null server or an out-of-range port, still reach the caller after this
                // runs.
                tcpClient.Close();
            }

            return result;
        }


        /// <summary>
        /// AttachEx bundles an Attachment, its FileInfo and a path string as three independent
        /// settable properties. Nothing here keeps them consistent with each other.
        /// </summary>
        public class AttachEx
        {
            private Attachment attachment;
            private FileInfo fileinfo;
            private String filepathname;

            public Attachment Attachment
            {
                get { return attachment; }
                set { attachment = value; }
            }

            public FileInfo Fileinfo
            {
                get { return fileinfo; }
                set { fileinfo = value; }
            }

            public String FilePathName
            {
                get { return filepathname; }
                set { filepathname = value; }
            }
        }
    }
    #endregion
}
