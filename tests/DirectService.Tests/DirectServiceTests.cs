using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using BEHDirectService;
using FENLEVEL.VC.Common;
using Host;
using HostStandIn;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>The DIRECT mail service (BEHDIRECT.MAILSERVICE) sending to a mail server on this machine.</summary>
    public class DirectServiceTests : IDisposable
    {
        /// <summary>
        /// One sink per test instance, on ports the OS picks, so tests do not collide.
        /// </summary>
        private readonly MailSink server = new MailSink();

        private MailService Service(string onlineCheckUrl)
        {
            Container.StartWith(
                "[rpc CIAVMRPC GETPAR|BEHOCCD DIRECT EMAIL ADDRESS]", "127.0.0.1",
                "[rpc CIAVMRPC GETPAR|BEHOCCD DIRECT PORT]", server.Port.ToString(),
                "[rpc CIAVMRPC GETPAR|BEHOCCD DIRECT USE SSL?]", "0");
            VCInit.ReleaseAll();
            // The service's online check reads this URL. The sink's web page answers 200, and the
            // URL the offline test passes gets no answer.
            Environment.SetEnvironmentVariable("BEHDIRECT_INTERNET_CHECK_URL", onlineCheckUrl);
            return (MailService)Container.Create("BEHDIRECT.MAILSERVICE");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BEHDIRECT_INTERNET_CHECK_URL", null);
            server.Dispose();
        }

        [Fact]
        public void SendEMail_sends_the_message_and_its_attachments_to_the_mail_server()
        {
            Ui.Do(() =>
            {
                MailService service = Service(server.WebUrl);
                var attachments = new List<MailService.AttachEx>
                {
                    new MailService.AttachEx { Attachment = Attachment.CreateAttachmentFromString("<ClinicalDocument/>", "CCDA.xml") },
                    new MailService.AttachEx { Attachment = Attachment.CreateAttachmentFromString("<xsl:stylesheet/>", "CDA.xsl") },
                };
                // Fills in the sender and message and presses Send while SendEMail waits on the
                // dialog.
                Container.Queue("set txtFrom doctor@direct.clinic.test", "set txtMessage Referral for Mr Smith", "click btnSend");
                Assert.True(service.SendEMail(attachments, "specialist@direct.hospital.test", "Transition of Care"));
                // Success is reported as a fired INFO event rather than a message box.
                Assert.Contains("INFO^^^|DIRECT E-mail Service|I|^Your DIRECT email has been sent.", CSS_SessionClass.Current.FiredEvents);
                // Only the three parameter reads reach the server, in this order.
                Assert.Equal(new[] { "BEHOCCD DIRECT EMAIL ADDRESS", "BEHOCCD DIRECT PORT", "BEHOCCD DIRECT USE SSL?" },
                    RpcServer.Calls.Select(c => c.Args[0]));
            });
            string mail = server.Messages.Single();
            Assert.Contains("To: specialist@direct.hospital.test", mail);
            Assert.Contains("Subject: Transition of Care", mail);
            Assert.Contains("Referral for Mr Smith", mail);
            // The disclaimer text is added to the body by the service, not by the test.
            Assert.Contains("This e-mail, and any attachments thereto", mail);
            Assert.Contains("filename=CCDA.xml", mail);
            Assert.Contains("<ClinicalDocument/>", mail);
            Assert.Contains("filename=CDA.xsl", mail);
        }

        [Fact]
        public void A_badly_formed_address_is_refused_before_the_server_is_asked()
        {
            Ui.Do(() =>
            {
                MailService service = Service(server.WebUrl);
                Container.Queue("dump", "click OK");
                // The address lacks an @, so it is refused before any parameter is read, leaving
                // the RPC record empty.
                Assert.False(service.SendEMail("specialist.direct.hospital.test", "Referral"));
                Assert.Contains("message: The EMail address is incorrectly formatted.", Ui.Output.ToString());
                Assert.Empty(RpcServer.Calls);
            });
            Assert.Empty(server.Messages);
        }

        [Fact]
        public void Offline_no_dialog_is_shown_and_nothing_is_sent()
        {
            Ui.Do(() =>
            {
                MailService service = Service("http://127.0.0.1:1/");
                // Two message steps are queued in case a second message follows the first. The
                // test only requires the server-unavailable one.
                Container.Queue("dump", "click OK", "dump", "click OK");
                Assert.False(service.SendEMail("specialist@direct.hospital.test", "Referral"));
                Assert.Contains("message: Email Server 127.0.0.1 is not available.", Ui.Output.ToString());
            });
            Assert.Empty(server.Messages);
        }
    }
}
