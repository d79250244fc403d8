/*
 * Submits a CCDA document for a referral visit and routes it by the contact data in the visit
 * descriptor: email when a valid address is present, otherwise fax when a fax number is present,
 * otherwise printing. Submit first tries to store the document in VistA Imaging through
 * CcdaDocumentService, then records the chosen route with RpcCall.CallStoreSn. For email, the
 * customized XML and the CDA stylesheet from CXml are written to temporary files, attached and
 * sent through MailService. InternetAvailable is a standalone connectivity check.
 */
using CALTANIX.Service.CCDAObjects;
using CALTANIX.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Timers;
using System.Windows.Forms;
using System.Xml.XPath;
using SELNONEX;
using Timer = System.Timers.Timer;

using BEHDirectService;
using FENLEVEL.VC.Common;

namespace CALTANIX.Service
{


    public class Direct
    {
        /// <summary>
        /// Service objects are created once per Direct instance and reused by every Submit call.
        /// </summary>
        readonly CcdaDocumentService _objVista = new CcdaDocumentService();
        readonly RpcCall _rpcCall = new RpcCall();
        private readonly CXml _cXml = new CXml();


        /// <summary>
        /// Returns true only when a request to sUrl answers with HTTP 200 within 5000 ms. Any
        /// exception shows a message box and yields false.
        /// </summary>
        public bool InternetAvailable(string sUrl = "http://www.google.com")
        {
            bool result = false;
            var webRequest = (HttpWebRequest)WebRequest.Create(sUrl);
            webRequest.Timeout = 5000;
            webRequest.Credentials = CredentialCache.DefaultNetworkCredentials;

            try
            {
                using (var response = (HttpWebResponse)webRequest.GetResponse())
                {
                    result = response.StatusCode == HttpStatusCode.OK;
                }
            }

            catch (TimeoutException)
            {
                MessageBox.Show("An attempt to contact the Email server has been unsuccessful\n" +
                                "and the request has timed out. Please try again.\n\n" +
                                "If the problem persists, please contact your IT department.", "Communication Problem");
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Communication Problem");
            }

            return result;
        }


        /// <summary>
        /// Returns false only for an empty strXml; every other path returns true, even when VistA
        /// Imaging storage failed. The ref flag print is set false for email, set true when neither
        /// email nor fax is found, and left as passed for fax.
        /// </summary>
        public bool Submit(ReferralTabViewModel visitViewModel, string strXml, string docType, ref bool print,
            bool dbg = false)
        {
            // The calls short-circuit: AddImage runs only after a successful initialize, and
            // StoreDocInVi only after AddImage succeeds. A failure just shows a message, and
            // processing continues.
            if (!_objVista.InitializeViControl() || !_objVista.AddImage(strXml) || !_objVista.StoreDocInVi())
            {
                MessageBox.Show(@"Unable to Connect and Store to VistA Imaging", @"CCDA");
            }


            // doc supplies the DocumentId passed to each CallStoreSn call below.
            var doc = new CcdaDocument(strXml);


            if (strXml.Length == 0)
            {
                return false;
            }





            bool emailFound = false;
            bool faxFound = false;

            // The descriptor is ';'-separated, with the email in field 4 and the fax in field 5.
            // Field 4 is always read, so at least five fields are needed, and six when no email is
            // found.
            string[] theString = visitViewModel.VisitDescriptor.Split(';');

            string strEmail = "";

            string strFax = "";

            // 'Email: ' is stripped and the rest trimmed. A field without 'Email:' leaves strEmail
            // empty, which sends the flow on to the fax check.
            if (theString[4].Contains("Email:"))
            {
                strEmail = theString[4].Replace("Email: ", "").Trim();
            }


            if (!string.IsNullOrEmpty(strEmail) && EmailIsValid(strEmail))
            {
                emailFound = true;
            }



            if (!emailFound)
            {
                // Example: 'Fax: (12)345' becomes '12345'. Any non-empty remainder counts as a fax
                // number, with no further format check.
                strFax = theString[5].Replace("Fax: ", "").Trim();

                strFax = strFax.Replace("(", "");
                strFax = strFax.Replace(")", "");
            }


            if (!string.IsNullOrEmpty(strFax))
            {
                faxFound = true;
            }


            if (emailFound)
            {
                print = false;

                                        // email to include CDA.XML + Source.XML
                _rpcCall.CallStoreSn(VCInit.VCSession() as CSS_Session, VCInit.VCPatient(), "E", docType,
                    visitViewModel.VisitId.ToString(), visitViewModel.ReferralIen, doc.DocumentId);

                // Falls back to a small placeholder XML document when no customized contents are
                // available.
                var resultantXml = Keys.XmlDocumentManagement.CustomizedXmlFileContents;
                if (resultantXml == null)
                    resultantXml = "<Source>\n<Text>Unable to Connect and Store to VistA Imaging</Text>\n</Source>";


                // Save the customized xml file to a temporary location on disk
                string tempCustomXmlPath = Path.GetTempPath();
                string xmlTmpfileName = Guid.NewGuid() + ".xml";
                tempCustomXmlPath = tempCustomXmlPath + xmlTmpfileName;
                // The attachment text is read back from the temporary file just written, and that
                // path is also stored in AttachEx.
                File.WriteAllText(tempCustomXmlPath, resultantXml);


                var attach = Attachment.CreateAttachmentFromString(File.ReadAllText(tempCustomXmlPath), "CCDA.xml");

                attach.ContentDisposition.FileName = "CCDA.xml";


                // Both attachments are sent as text/xml under fixed names, so the recipient gets
                // CCDA.xml alongside the stylesheet CDA.xsl.
                attach.ContentType.MediaType = "text/xml";

                // Save the XSLT file to System's Temporary list
                string tempXsltPath = Path.GetTempPath();
                string xsltTmpfileName = Guid.NewGuid() + ".xsl";

                string xsltXslFile = tempXsltPath + xsltTmpfileName;
                File.WriteAllText(xsltXslFile, _cXml.GetCdaXsl2());

                var attach2 = Attachment.CreateAttachmentFromString(File.ReadAllText(xsltXslFile), "CDA.xsl");
                attach2.ContentDisposition.FileName = "CDA.xsl";

                attach2.ContentType.MediaType = "text/xml";

                var ms = new MailService();

                var listFiles = new List<MailService.AttachEx>();

                // Each AttachEx pairs an attachment with the temporary file it came from.
                MailService.AttachEx myEx = new MailService.AttachEx();
                myEx.Attachment = attach;
                myEx.FilePathName = tempCustomXmlPath;
                listFiles.Add(myEx);

                MailService.AttachEx myEx2 = new MailService.AttachEx();
                myEx2.Attachment = attach2;
                myEx2.FilePathName = xsltXslFile;
                listFiles.Add(myEx2);


                string strMsgBody =
                    "Transition of Care for Patient Referral";

                ms.SendEMail(listFiles, strEmail
                    , strMsgBody, false, 10);

// Don't Reset it to null as the caller needs the Xml to embed
                File.Delete(tempCustomXmlPath);
                // Both temporary files are removed after SendEMail returns.
                File.Delete(xsltXslFile);
            }
            else if (faxFound)
            {
                // The alert receives the whole split descriptor. CallStoreSn gets route code 'F'
                // here, against 'E' for email and 'N' for print.
                _rpcCall.SendAlert(theString);
                //  fax to include CDA.XML only
                _rpcCall.CallStoreSn(VCInit.VCSession() as CSS_Session, VCInit.VCPatient(), "F", docType,
                    visitViewModel.VisitId.ToString(), visitViewModel.ReferralIen, doc.DocumentId);


                MessageBox.Show(
                    "Image sent to VistA Imaging for faxing.  Medical records department has been notified.",
                    "Fax Notification");
            }
            else
            {
                // NO EMAIL/FAX Print everything
                _rpcCall.CallStoreSn(VCInit.VCSession() as CSS_Session, VCInit.VCPatient(), "N", docType,
                    visitViewModel.VisitId.ToString(), visitViewModel.ReferralIen, doc.DocumentId);
                // print is set so the caller prints the document when no usable email or fax was
                // found.
                print = true;
            }

            return true;
        }


        /// <summary>
        /// Parses the address with MailAddress to test it. Only FormatException is caught, and
        /// Submit checks for an empty string first.
        /// </summary>
        bool EmailIsValid(string emailaddress)
        {
            try
            {
                var _ = new MailAddress(emailaddress);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }


    }


}
