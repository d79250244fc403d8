/*
 * Fetches a CCDA clinical document for a patient and visit from a SOAP document service, rewrites
 * parts of its XML, and stores finished documents through the MagImportX imaging control.
 * CreateCcdaDocument2 posts a hand-built SOAP envelope, while CreateCcdaDocument uses a generated
 * WCF client. Both cut the ClinicalDocument out of the reply with ParseSoapResponseInToCcda and
 * then apply section-specific string and DOM rewrites. InjectNodeIDs tags section entries with
 * mscid attributes, and RemoveMscidAttributes and CareTeamProvisions strip them again.
 * InitializeViControl creates and logs in the control that the Dfn property, PatientHasPhoto,
 * GetOriginList, AddImage and StoreDocInVi all use, so it has to run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Web;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Xml;
using System.Xml.Serialization;
using CALTANIX.ClinicalDocumentService;
using CALTANIX.ViewModel;
using SELNONEX;
using MagImportXControl1;
using FENLEVEL.VC.Common;

namespace CALTANIX.Service
{
    public class CcdaDocumentService
    {
        /// <summary>
        /// Null until InitializeViControl creates it. Every imaging call and the Dfn property go
        /// through this one instance, so they throw NullReferenceException if used before that
        /// method runs.
        /// </summary>
        private MagImportXClass _objVista;
        /// <summary>
        /// Broker helper shared by every request. It supplies the service endpoint, the requestor
        /// DUZ, two sets of access and verify values, and the imaging server address and port.
        /// </summary>
        private readonly RpcCall _rpcCall = new RpcCall();

        #region Properties

        /// <summary>
        /// Temp file path set by the latest AddImage call, so that the catch block there can delete
        /// the file it just wrote.
        /// </summary>
        private string CcdFileName { get; set; }

        /// <summary>
        /// Passes straight through to the control, so a value set here is what later control calls
        /// see as the patient.
        /// </summary>
        public string Dfn
        {
            get { return _objVista.DFN; }
            set { _objVista.DFN = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Identifies the patient by the VCInit patient handle, formatted with the invariant
        /// culture so the digits do not depend on the user's locale. Error details come back in the
        /// EXCEPINFO passed by reference, and exceptions are shown in a message box.
        /// </summary>
        public bool PatientHasPhoto()
        {
            stdole.EXCEPINFO strError = new stdole.EXCEPINFO();
            try
            {
                _objVista.GetPatientHasPhoto(VCInit.VCPatient().Handle.ToString(CultureInfo.InvariantCulture), ref strError);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Patient Has Photo");
            }

            return true;
        }

        /// <summary>
        /// Replaces any earlier control with a fresh instance, then returns ConnectToServer's login
        /// result. It returns false only when creating the control or connecting throws.
        /// </summary>
        public bool InitializeViControl()
        {
            try
            {
                _objVista = new MagImportXClass();
                return ConnectToServer();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace, "CCDA: Initialize Vista Imaging Control");
            }

            return false;
        }

        // Retrieve a SOAP message from the VELRATO web service and parse the CCDA from the envelope.
        public string CreateCcdaDocument2(string docType, string patientId, string visitId, CSS_Session session)
        {
            // The envelope is plain string concatenation: XML header, envelope start, a security
            // header carrying the access and verify values, then a body with document type,
            // requestor DUZ, patient ID and one visit ID.
            try
            {
                // Any docType other than exactly "ClinicalSummary" requests a Toc document,
                // including null or differently cased input.
                DocumentRequestDocumentType type = (docType == "ClinicalSummary")
                    ? DocumentRequestDocumentType.ClinicalSummary
                    : DocumentRequestDocumentType.Toc;

                //build query for passing in parameters
                string xml = Keys.XmlElements.XmlHeader;
                // The Start and End constants are appended in matching pairs, so moving or
                // dropping one line breaks the nesting of the message text.
                xml += Keys.CcdaDocumentService.SoapEnvelopeStart;

                //get access and verify information from broker
                string access = "";
                string verify = "";
                // Both strings are filled by reference from the broker and stay empty if it
                // supplies nothing.
                _rpcCall.GetVistaImagingAccessAndVerifyInfo(ref access, ref verify);

                //encode special characters 
                access = HtmlEncode(access).Replace("'", "&#39;");
                // The values are escaped before they go into the XML. HtmlEncode turns markup
                // characters and any character above 127 into references, and the Replace then
                // writes apostrophes as &#39;. Because no non-ASCII character is left, the
                // credentials also survive the ASCII writer used below.
                verify = HtmlEncode(verify).Replace("'", "&#39;");

                //SOAP HEADER
                xml += Keys.CcdaDocumentService.SoapHeaderStart;
                xml += Keys.CcdaDocumentService.SecurityStart;
                xml += Keys.CcdaDocumentService.UserNameTokenStart;
                xml += Keys.CcdaDocumentService.UserNameStart;
                xml += access;
                xml += Keys.CcdaDocumentService.UserNameEnd;
                xml += Keys.CcdaDocumentService.PasswordStart;
                xml += verify;
                xml += Keys.CcdaDocumentService.PasswordEnd;
                xml += Keys.CcdaDocumentService.UserNameTokenEnd;
                xml += Keys.CcdaDocumentService.SecurityEnd;
                xml += Keys.CcdaDocumentService.SoapHeaderEnd;

                //SOAP BODY
                xml += Keys.CcdaDocumentService.SoapBodyStart;
                xml += Keys.CcdaDocumentService.RetrieveDocumentStart;
                xml += Keys.CcdaDocumentService.DocumentRequestStart;
                // The enum is concatenated through ToString, so the element holds the member name,
                // ClinicalSummary or Toc.
                xml += Keys.CcdaDocumentService.DocumentTypeStart + type + Keys.CcdaDocumentService.DocumentTypeEnd;
                xml += Keys.CcdaDocumentService.RequestorDuzStart + _rpcCall.GetRequestorDuz(session) + Keys.CcdaDocumentService.RequestorDuzEnd;
                // patientId and visitId are inserted exactly as given, with no escaping.
                xml += Keys.CcdaDocumentService.PatientIdStart + patientId + Keys.CcdaDocumentService.PatientIdEnd;

                xml += Keys.CcdaDocumentService.VisitIdStart;
                // A single visit ID is sent, as the only item inside the VisitId wrapper.
                xml += Keys.CcdaDocumentService.VisitIdItemStart + visitId + Keys.CcdaDocumentService.VisitIdItemEnd;
                xml += Keys.CcdaDocumentService.VisitIdEnd;

                xml += Keys.CcdaDocumentService.DocumentRequestEnd;
                xml += Keys.CcdaDocumentService.RetrieveDocumentEnd;
                xml += Keys.CcdaDocumentService.SoapBodyEnd;

                xml += Keys.CcdaDocumentService.SoapEnvelopeEnd;

                //query VELRATO Web Service EndPoint for CCD XML - accepts parameters
                string velraToEndPoint = _rpcCall.GetVELRATOWebServiceEndPoint(session);

                //create WEB Request Object and build request manually
                WebRequest request = WebRequest.Create(velraToEndPoint);
                // The cast needs an HTTP or HTTPS endpoint. WebRequest.Create returns another
                // request type for other schemes, the cast then throws, and the outer catch
                // reports it.
                var http = (HttpWebRequest)request;
                http.Method = Keys.CcdaDocumentService.Post;
                http.ContentType = Keys.CcdaDocumentService.ContentType;
                http.Headers.Add(Keys.CcdaDocumentService.SoapAction);
                http.ProtocolVersion = HttpVersion.Version11;
                // Adds the process's Windows credentials at transport level, on top of the
                // username token in the SOAP header.
                http.Credentials = CredentialCache.DefaultCredentials;

                Stream stream = http.GetRequestStream();
                var writer = new StreamWriter(stream, Encoding.ASCII);
                writer.Write(xml);
                // Closing the writer also closes the request stream, which completes the body
                // before GetResponse sends it.
                writer.Close();

                // GetResponse throws WebException for error HTTP statuses. A fault returned with
                // such a status therefore ends in the catch block, not in the <Error> text check
                // below.
                var response = (HttpWebResponse)http.GetResponse();
                var reader = new StreamReader(response.GetResponseStream());
                string strResponse = reader.ReadToEnd();
                response.Close();

                //special case: the SOAP response has errors
                if (strResponse.Contains("<Error>"))
                {
                    string strHeader;
                    // When a <Special> element is present, its trimmed text becomes the message
                    // box heading; otherwise a fixed heading is used.
                    if (strResponse.Contains("<Special>"))
                    {
                        strHeader = MFunctions.Piece(strResponse, "<Special>", 2);
                        strHeader = MFunctions.Piece(strHeader, "</Special>", 1).Trim();
                    }
                    else
                    {
                        strHeader = "Clinical Document Response";
                    }

                    string mstrErrorCode = "";
                    if (strResponse.Contains("<ErrorCode>"))
                    {
                        // Each field is taken with two Piece calls, the first splitting on the
                        // opening tag and the second on the closing tag, then trimmed. Fields
                        // whose tag is absent stay empty.
                        mstrErrorCode = MFunctions.Piece(strResponse, "<ErrorCode>", 2);
                        mstrErrorCode = MFunctions.Piece(mstrErrorCode, "</ErrorCode>").Trim();
                    }

                    string mstrErrorText = "";
                    if (strResponse.Contains("<ErrorText>"))
                    {
                        mstrErrorText = MFunctions.Piece(strResponse, "<ErrorText>", 2);
                        mstrErrorText = MFunctions.Piece(mstrErrorText, "</ErrorText>").Trim();
                    }

                    string mstrText = "";
                    if (strResponse.Contains("<Text>"))
                    {
                        mstrText = MFunctions.Piece(strResponse, "<Text>", 2);
                        mstrText = MFunctions.Piece(mstrText, "</Text>").Trim();
                    }

                    string mstrErr = "";
                    if (strResponse.Contains("<Error>"))
                    {
                        mstrErr = MFunctions.Piece(strResponse, "<Error>", 2);
                        mstrErr = MFunctions.Piece(mstrErr, "</Error>").Trim();
                    }

                    // Empty fields are left out of the message. For a reply with only ErrorCode 12
                    // and an Error text, the box shows the heading, a blank line, "ErrorCode: 12",
                    // a blank line and the Error text.
                    MessageBox.Show(strHeader + "\n\n"
                        + (mstrErrorCode != "" ? "ErrorCode: " + mstrErrorCode + "\n" : "")
                        + (mstrErrorText != "" ? "ErrorText: " + mstrErrorText + "\n" : "")
                        + (mstrText != "" ? "Text: " + mstrText + "\n" : "")
                        + "\n" + mstrErr + "\n\nUnable to retrieve TOC Document.", "CCDA");
                    // An empty string is the only failure signal callers get; the details exist
                    // only in the message box.
                    return "";
                }

                // Yields an empty string when the expected response or ClinicalDocument tags are
                // missing.
                string strSoapResultsInCdaClass = ParseSoapResponseInToCcda(strResponse);

                // The DOM-based rewrites are skipped for an empty result, because LoadXml throws
                // on an empty string.
                if (!string.IsNullOrEmpty(strSoapResultsInCdaClass))
                {
                    // IDs are injected first, so the content node that RemoveUneededNodes cuts out
                    // carries a unique mscid value. Its serialized text can then match only one
                    // place in the string.
                    strSoapResultsInCdaClass = InjectNodeIDs(strSoapResultsInCdaClass);
                    strSoapResultsInCdaClass = RemoveUneededNodes(strSoapResultsInCdaClass);
                }

                // Store this unmodified xml doc for later comparison with the xml once the user adds additional information.
                Keys.XmlDocumentManagement.BaseXmlFileFromDocService = strSoapResultsInCdaClass;

                // The base copy saved just above already has the mscid attributes but not the two
                // care plan rewrites applied here.
                strSoapResultsInCdaClass = FixCarePlanSection(strSoapResultsInCdaClass);
                // Runs on the line-based output of FixCarePlanSection, so duplicate renaming sees
                // the already relabeled provider lines.
                strSoapResultsInCdaClass = FixCarePlanSection2(strSoapResultsInCdaClass);

                return strSoapResultsInCdaClass;
            }
            catch (Exception exc)
            {
                // Any failure, including network, parse and cast errors, is shown with its stack
                // trace and turned into an empty result.
                MessageBox.Show("Error: " + exc.Message + "\n\n" + exc.StackTrace, "Create CCDA Document");
            }

            return "";
        }

        /// <summary>
        /// Walks every section's direct children in document order, and in text elements that
        /// follow a "CARE TEAM" title, makes repeated provider names distinct by appending dots. It
        /// returns the reserialized document, or an empty string after showing a message when the
        /// input fails to parse.
        /// </summary>
        private string FixCarePlanSection2(string sXml)
        {
            try
            {

                // Names seen so far. The list spans all Care Team text elements in the document,
                // so a name in a later section still counts as a repeat.
                var strProvs = new List<string>();
                bool foundCareTeam = false;

                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(sXml);

                foreach (XmlNode node1 in xmlDoc.ChildNodes)
                {
                    if (node1.Name != Keys.CcdaXmlNodes.ClinicalDocument)
                    {
                        continue;
                    }

                    var nodes = from node2 in node1.ChildNodes.Cast<XmlNode>()
                                where node2.Name == Keys.CcdaXmlNodes.component
                                from node3 in node2.ChildNodes.Cast<XmlNode>()
                                where node3.Name == Keys.CcdaXmlNodes.structuredBody
                                from node4 in node3.ChildNodes.Cast<XmlNode>()
                                where node4.Name == Keys.CcdaXmlNodes.component
                                from sectionNode in node4.ChildNodes.Cast<XmlNode>()
                                where sectionNode.Name == Keys.CcdaXmlNodes.section
                                from textNode in sectionNode.ChildNodes.Cast<XmlNode>()
                                select textNode;

                    foreach (XmlNode tvNode in nodes)
                    {
                        if (tvNode.Name == Keys.CcdaXmlNodes.title)
                        {
                            string sText = tvNode.InnerText;
                            // Re-evaluated at every title, so only text elements after a title
                            // whose whole text is "CARE TEAM", in any case, are processed, until
                            // the next title appears.
                            foundCareTeam = sText.ToUpper() == "CARE TEAM";
                        }


                        if (foundCareTeam && tvNode.Name == Keys.CcdaXmlNodes.text)
                        {
                            int instance = 0;
                            foreach (XmlNode contentNode in tvNode.ChildNodes)
                            {
                                // Only content elements followed by a text node qualify, because
                                // element siblings have a null Value. The provider name is that
                                // text up to the first semicolon, trimmed.
                                if (contentNode.Name == Keys.CcdaXmlNodes.content && contentNode.NextSibling != null && contentNode.NextSibling.Value != null)
                                {
                                    string fullProv = contentNode.NextSibling.Value;
                                    var fullprovSplit = fullProv.Split(';');
                                    string provider = fullprovSplit[0].Trim();

                                    // Example within one text element: the first "PROVIDER A; ..."
                                    // is kept, the second becomes "PROVIDER A.", and a third
                                    // becomes "PROVIDER A..", because instance grows with each
                                    // repeat.
                                    if (strProvs.Any(provider2 => provider2 == provider))
                                    {
                                        string newProv = provider;
                                        instance++;
                                        for (int i = 0; i < instance; i++)
                                        {
                                            newProv += ".";
                                        }
                                        // Replace changes every occurrence of the name inside that
                                        // sibling text, not just the first.
                                        contentNode.NextSibling.Value = contentNode.NextSibling.Value.Replace(provider, newProv);
                                        provider = newProv;
                                    }
                                    // The name is recorded after any renaming, so later entries
                                    // are compared against the dotted form as well.
                                    strProvs.Add(provider);
                                }
                            }
                        }
                    }
                }
                string sUpdatedXml = xmlDoc.OuterXml;
                return sUpdatedXml;
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error: " + exc.Message + "\n\n" + exc.StackTrace, "Fix CarePlan Section 2");
            }

            return "";
        }

        /// <summary>
        /// Relabels "Visit Provider:" as "Secondary Provider:" on any line that contains both the
        /// last and first name of some provider whose ProviderType does not contain "Visit
        /// Provider:". The provider list is fetched through StaticRpcCalls on every call.
        /// </summary>
        private string FixCarePlanSection(string ccda)
        {
            List<ProviderViewModel> provs = StaticRpcCalls.GetAllProviders();
            string[] lines = ccda.Split('\n');
            string updatedCCDA = "";

            foreach (string s in lines)
            {
                string updatedLine = s;
                if (updatedLine.Contains("Visit Provider:"))
                {
                    foreach (ProviderViewModel p in provs)
                    {
                        // The name checks are case-sensitive substring matches against the whole
                        // line. One qualifying provider is enough to relabel it, and repeating the
                        // Replace on a line already relabeled changes nothing.
                        if (updatedLine.Contains(p.LastName) && updatedLine.Contains(p.FirstName) && !p.ProviderType.Contains("Visit Provider:"))
                        {
                            updatedLine = updatedLine.Replace("Visit Provider:", "Secondary Provider:");
                        }
                    }
                }

                updatedCCDA += updatedLine;
            }

            return updatedCCDA;
        }

        // Injects a generated ID inside each CONTENT or ITEM tag so activities in the temp data table
        // can be correlated with the links users have clicked
        private string InjectNodeIDs(string sXml)
        {
            // No catch here: malformed XML throws to the caller, whose handler reports it.
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sXml);

            // Only the direct children of each section's text element are visited. Content nested
            // deeper, for example inside list items or paragraphs, gets no mscid.
            foreach (XmlNode node5 in from node1 in xmlDoc.ChildNodes.Cast<XmlNode>() where node1.Name == Keys.CcdaXmlNodes.ClinicalDocument from node2 in node1.ChildNodes.Cast<XmlNode>() where node2.Name == Keys.CcdaXmlNodes.component from node3 in node2.ChildNodes.Cast<XmlNode>() where node3.Name == Keys.CcdaXmlNodes.structuredBody from node4 in node3.ChildNodes.Cast<XmlNode>() where node4.Name == Keys.CcdaXmlNodes.component from sectionNode in node4.ChildNodes.Cast<XmlNode>() where sectionNode.Name == Keys.CcdaXmlNodes.section from textNode in sectionNode.ChildNodes.Cast<XmlNode>() where textNode.Name == Keys.CcdaXmlNodes.text from tvNode in textNode.ChildNodes.Cast<XmlNode>() select tvNode)
            {
                if (node5.Name == Keys.CcdaXmlNodes.content)
                {
                    // Add an mscid attribute to this content node
                    var newChild = (XmlElement)node5;
                    // The default GUID string has 36 characters, and removing its four dashes
                    // leaves 32 hex digits. Every tagged node receives its own new value.
                    newChild.SetAttribute("mscid", Guid.NewGuid().ToString().Replace("-", ""));
                    if (node5.Attributes != null)
                        node5.Attributes.Append(newChild.Attributes["mscid"]);
                }

                // For lists, only the item elements directly under the list are tagged, not the
                // list element itself.
                if (node5.Name == Keys.CcdaXmlNodes.list)
                {
                    foreach (XmlNode node6 in node5.ChildNodes)
                    {
                        if (node6.Name != Keys.CcdaXmlNodes.item)
                        {
                            continue;
                        }

                        // Add an mscid attribute to this list item
                        var newChild = (XmlElement)node6;
                        newChild.SetAttribute("mscid", Guid.NewGuid().ToString().Replace("-", ""));
                        if (node6.Attributes != null)
                            node6.Attributes.Append(newChild.Attributes["mscid"]);
                    }
                }
            }

            string sUpdatedXml = xmlDoc.OuterXml;
            return sUpdatedXml;
        }

        /// <summary>
        /// Uses the generated WCF client and the same docType rule as CreateCcdaDocument2. The
        /// result goes only through ParseSoapResponseInToCcda and FixAllergySection, with no mscid
        /// injection, node removal or care plan rewrites.
        /// </summary>
        public string CreateCcdaDocument(string docType, string patientId, string visitId, CSS_Session session)
        {
            try
            {
                //initialize binding and EndpointAddress object used to pass parameters to the VELRATO Web Service
                var binding = new BasicHttpBinding();

                // Set Specific Binding Params.
                binding.Name = Keys.CcdaDocumentService.ClinicalDocumentServiceBindingName;
                // Opening, closing and sending are each limited to one minute, while waiting for
                // the reply may take up to ten.
                binding.CloseTimeout = TimeSpan.FromMinutes(1);
                binding.OpenTimeout = TimeSpan.FromMinutes(1);
                binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                binding.SendTimeout = TimeSpan.FromMinutes(1);
                binding.AllowCookies = false;
                binding.BypassProxyOnLocal = true;
                binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                // In buffered transfer mode, WCF requires MaxBufferSize to equal
                // MaxReceivedMessageSize, so these two values must change together.
                binding.MaxBufferSize = 1000000000;
                binding.MaxReceivedMessageSize = 1000000000;
                binding.MaxBufferPoolSize = 1000000000;
                // MTOM encoding has to match what the service endpoint expects, or the reply
                // cannot be read.
                binding.MessageEncoding = WSMessageEncoding.Mtom;
                binding.TextEncoding = Encoding.UTF8;
                binding.TransferMode = TransferMode.Buffered;
                binding.UseDefaultWebProxy = true;
                // The reader quotas are raised together so that deep or long CCDA content does not
                // trip WCF's default limits while the reply is deserialized.
                binding.ReaderQuotas.MaxDepth = 19999999;
                binding.ReaderQuotas.MaxStringContentLength = 19999999;
                binding.ReaderQuotas.MaxArrayLength = 19999999;
                binding.ReaderQuotas.MaxBytesPerRead = 19999999;
                binding.ReaderQuotas.MaxNameTableCharCount = 19999999;

                binding.Security.Mode = BasicHttpSecurityMode.None;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
                binding.Security.Transport.Realm = "";

                binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
                binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;

                //create EndpointAddress object with an endpoint address created from the above binding and the base address retreieved from our middle tier broker
                var endpoint = new EndpointAddress(_rpcCall.GetVELRATOWebServiceEndPoint(session));

                //create the Client proxy object for calling the Clinical Document Service Proxy
                var proxyDocumentRetrieve = new ClinicalDocumentServiceSoapClient(binding, endpoint);
                // The request accepts an array of visits, but this method always sends a
                // one-element array.
                string[] visitObj = { visitId };
                var request = new DocumentRequest
                {
                    VisitId = visitObj,
                    DocumentType = (docType == "ClinicalSummary") ? DocumentRequestDocumentType.ClinicalSummary : DocumentRequestDocumentType.Toc,
                    PatientId = patientId,
                    RequestorDUZ = _rpcCall.GetRequestorDuz(session)
                };
                // The client is opened and closed around a single call. If RetrieveDocument
                // throws, Close is skipped and the outer catch shows the error.
                proxyDocumentRetrieve.Open();
                var response = proxyDocumentRetrieve.RetrieveDocument(request);
                proxyDocumentRetrieve.Close();
                // A non-null Error is shown through its ToString, and an empty string is returned
                // as the failure signal.
                if (response.Error != null)
                {
                    MessageBox.Show(response.Error.ToString(), "CCDA");
                    return "";
                }

                //convert classed results into a xml string and begin translating into an NIST valid document
                var sw = new StringWriter();
                // The whole response object is serialized back to XML text, so the same tag-based
                // extraction used for the raw SOAP reply can be applied.
                var xmlSerializer = new XmlSerializer(response.GetType());
                xmlSerializer.Serialize(sw, response);
                string result = sw.ToString();

                //remove tags not needed as well as do other xml transformations to meet NIST valid conformance standards
                string strSoapResultsInCdaClass = ParseSoapResponseInToCcda(result);
                strSoapResultsInCdaClass = FixAllergySection(strSoapResultsInCdaClass);

                return strSoapResultsInCdaClass;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace, "Create CCDA Document");
            }

            return "";
        }

        /// <summary>
        /// Cuts the ClinicalDocument element out of a larger reply by text search and turns it into
        /// a standalone document with an XML header and a stylesheet instruction in front.
        /// </summary>
        private string ParseSoapResponseInToCcda(string sXml)
        {
            int start = sXml.IndexOf(Keys.CcdaDocumentService.ClinicalDocumentResponseStartTag, StringComparison.Ordinal);
            // The search for the document tag starts just after the response tag, so a
            // ClinicalDocument tag appearing earlier in the reply is ignored.
            int end = sXml.IndexOf(Keys.CcdaDocumentService.ClinicalDocumentStartTag, start + 1, StringComparison.Ordinal);

            // Returns an empty string when either tag is missing, and callers treat that as "no
            // document".
            if (start == -1 || end == -1)
            {
                return "";
            }

            // Example: with the response tag at 100 and the document tag at 250, sResult starts at
            // 250. If the end tag is then found at 900 within sResult, characters 0 through 900
            // plus the end tag's length are kept.
            string sResult = sXml.Substring(end, (sXml.Length - end));

            int endCda = sResult.IndexOf(Keys.CcdaDocumentService.ClinicalDocumentEndTag, StringComparison.Ordinal);

            sResult = sResult.Substring(0, endCda + Keys.CcdaDocumentService.ClinicalDocumentEndTag.Length);

            sResult = Keys.XmlElements.XmlHeader + Keys.XmlElements.CdaStyleSheetTag + sResult;

            // A fixed run of three character references is replaced by an apostrophe wherever it
            // occurs in the extracted text.
            sResult = sResult.Replace("&#226;&#128;&#153;", "'");

            return sResult;
        }

        /// <summary>
        /// The control returns its result through the description field of the EXCEPINFO passed by
        /// reference. The field starts empty, so an empty string comes back if the call throws or
        /// sets nothing.
        /// </summary>
        public string GetOriginList()
        {
            var strError = new stdole.EXCEPINFO();
            strError.bstrDescription = "";
            try
            {
                _objVista.GetOriginList(ref strError);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace, "Get Origin List");
            }

            return strError.bstrDescription;
        }

        // Save CCDA xml documents to Vista Imaging
        public bool AddImage(string strXml)
        {
            // Writes the XML to a temp file named after the patient handle and a dash-free GUID,
            // for example "<temp>\42_<32 hex digits>.xml", then passes that path to the control.
            try
            {
                string strPathAddition = Path.GetTempPath();
                Guid newGuid = Guid.NewGuid();
                string randomGuid = newGuid.ToString().Replace("-", "");

                // The GUID part keeps repeated calls for the same patient from overwriting one
                // another's files.
                CcdFileName = strPathAddition + VCInit.VCPatient().Handle.ToString(CultureInfo.InvariantCulture) + "_" + randomGuid + ".xml";

                //FIRST THING I NEED TO DO IS WRITE OUT THE XML TO A FILE
                using (var sw = new StreamWriter(CcdFileName)) { sw.Write(strXml); }

                _objVista.ImageAdd(CcdFileName);

                return true;
            }
            catch (Exception exc)
            {
                // File.Delete does not throw when the file was never created, so failures before
                // or during the write still reach the message box.
                File.Delete(CcdFileName);
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace, "Add Image");
            }

            return false;
        }

        /// <summary>
        /// Fills the control's indexing properties for the current patient and site, then calls
        /// SaveDirect. The result is whatever SaveDirect writes into storeData by reference, and it
        /// stays false if anything throws.
        /// </summary>
        public bool StoreDocInVi()
        {
            bool storeData = false;
            string dfn = VCInit.VCPatient().Handle.ToString(CultureInfo.InvariantCulture);
            try
            {
                _objVista.DFN = VCInit.VCPatient().Handle.ToString(CultureInfo.InvariantCulture);
                _objVista.ExcpHandler = "CALLBK^BEHOCCD";
                // Evaluates to "CCD-SUMMARY".
                _objVista.IndexType = "CCD-" + "SUMMARY".ToUpper();
                _objVista.AcqLocation = "1";

                // The FileMan-style number is split at its decimal point. For 1234567.89, left is
                // "1234567" and right is "89", giving a TrkID such as "CCD;42_7_1234567_89". A
                // whole number has no fractional part, so fm[1] throws and the catch reports it.
                double fileManNow = VCInit.FMNow();
                string[] fm = fileManNow.ToString(CultureInfo.InvariantCulture).Split('.');
                string left = fm[0];
                string right = fm[1];
                _objVista.TrkID = "CCD" + ";" + dfn + "_" + VCInit.VCSite().Handle + "_" + left + "_" + right;

                _objVista.AcqSite = VCInit.VCSite().Handle.ToString(CultureInfo.InvariantCulture);
                _objVista.AcqDev = Environment.MachineName;
                _objVista.IndexOrigin = "NON-VA";
                _objVista.DeleteFlag = true; //Deletes file on client.
                object args = new object[] { 0, 1 };
                // The argument array is boxed into a single object because the control takes it by
                // reference.
                _objVista.SaveDirect(ref storeData, ref args);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace, "Store Doc In Vi");
            }

            return storeData;
        }

        /// <summary>
        /// Gets the imaging server address, port and the ActiveX-specific access and verify values
        /// from the broker, then lets VistaInit log in. loggedIn and filePath come back by
        /// reference.
        /// </summary>
        private bool ConnectToServer()
        {
            string server = "";
            string port = "";
            string access = "";
            string verify = "";

            // These broker calls sit outside the try block, so their exceptions propagate to
            // InitializeViControl's handler.
            _rpcCall.GetVistaImagingIpAndPort(ref server, ref port);

            _rpcCall.GetVistaImagingAccessAndVerifyInfoForActiveX(ref access, ref verify);

            var loggedIn = false;
            string filePath = "";

            try
            {
                _objVista.VistaInit(ref loggedIn, ref filePath, ref server, ref port, access, verify);
                if (!loggedIn)
                {
                    // On a failed login, the filePath value the control returned is shown together
                    // with the server and port that were tried.
                    MessageBox.Show(filePath + "  Server: " + server + "  Port: " + port, "CCDA: Connect to Server");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace, "Connect To Server");
            }

            return loggedIn;
        }
        #endregion Methods

        // Edit CCDA XML so all allergies instead of just active ones are displayed.
        #region Private Methods
        private string FixAllergySection(string xml)
        {
            //FIRST - Replace the dynamic created section portion of the xml document with static text
            string beforeSectionText;
            string afterSectionText;
            //Get position of "ALLERGIES, ADVERSE REACTIONS, ALERTS" and find previous tag "<text>" and next tag "</text> to cut out"
            int index = xml.IndexOf("ALLERGIES, ADVERSE REACTIONS, ALERTS", StringComparison.OrdinalIgnoreCase);
            int sectionStartTag;
            int sectionEndTag;
            if (index > 0)
            {
                // Both the opening and closing text tags are searched from the title onward. The
                // splice happens only when the closing tag comes after the opening one.
                sectionStartTag = xml.IndexOf(Keys.CcdaXmlTags.TextStartOpen, index, StringComparison.OrdinalIgnoreCase);
                sectionEndTag = xml.IndexOf(Keys.CcdaXmlTags.TextEnd, index, StringComparison.OrdinalIgnoreCase);

                if (sectionEndTag > sectionStartTag)
                {
                    beforeSectionText = xml.Substring(0, sectionStartTag);
                    // afterSectionText starts just past the closing tag, so the whole original
                    // text element, tags included, is dropped from the output.
                    afterSectionText = xml.Substring(sectionEndTag + (Keys.CcdaXmlTags.TextEnd.Length), (xml.Length - (sectionEndTag + Keys.CcdaXmlTags.TextEnd.Length)));
                }
                else
                {
                    return xml;
                }
            }
            else
            {
                return xml;
            }

            string strID = "";

            //NOW PARSE THROUGH THE SECTION BETWEEN THE BEGINING AND ENDING TAGS CAPTURING ANY ID's
            var xml2 = new XmlDocument();
            try
            {
                // The full document is parsed only to read the allergy entries. The splice still
                // uses the string positions found above.
                xml2.LoadXml(xml);
                

                foreach (XmlNode node1 in xml2.ChildNodes)
                {
                    if (node1.Name != Keys.CcdaXmlNodes.ClinicalDocument) continue;

                    foreach (XmlNode node2 in node1.ChildNodes)
                    {
                        if (node2.Name != Keys.CcdaXmlNodes.component) continue;

                        foreach (XmlNode node3 in node2.ChildNodes)
                        {
                            if (node3.Name != Keys.CcdaXmlNodes.structuredBody) continue;

                            foreach (XmlNode node4 in node3.ChildNodes)
                            {
                                if (node4.Name != Keys.CcdaXmlNodes.component) continue;

                                foreach (XmlNode node5 in node4.ChildNodes)
                                {
                                    string sectionXml = node5.OuterXml;
                                    // The title test runs on the whole section's serialized text,
                                    // so a section is treated as the allergy section wherever the
                                    // phrase appears inside it.
                                    bool isAllergiesSection = sectionXml.ToUpper().Contains("ALLERGIES, ADVERSE REACTIONS, ALERTS");

                                    if (node5.Name != Keys.CcdaXmlNodes.section) continue;

                                    foreach (XmlNode node6 in node5.ChildNodes)
                                    {
                                        // Only the first text element of the matching section is
                                        // rebuilt, because the method returns from inside this
                                        // loop.
                                        if (node6.Name != Keys.CcdaXmlNodes.text) continue;

                                        //SPECIAL SOLUTION ONLY FOR THE ALLERGY SECTION BEG 
                                        if (isAllergiesSection)
                                        {
                                            //CREATE A NEW ALLERGENS SECTION - FAIRLY EASY I JUST PULL INTO A LIST WHERE THE ATTRIBUTE OF EACH ITEM CONTAINS "S" OR OF TYPE SAM FOR SUB ADVERSE EVENT TYPE
                                            //I CONCATANATE ALL OF THE INNER TEXT FOR RACTIONS ALLERGY WHICH INCLUDE ADDITIONAL INFORMATION LIKE REACTION AND COMMENTS
                                            var strAllergyListXml = Keys.CcdaXmlTags.TextStart;
                                            strAllergyListXml += "&#160;&#160;&#160;Active allergies:";
                                            strAllergyListXml += Keys.CcdaXmlTags.ListStart;

                                            int numItems = 0;

                                            foreach (XmlNode contentNode in node6.ChildNodes)
                                            {
                                                if (contentNode.Name != Keys.CcdaXmlNodes.content) continue;

                                                string innerXml = contentNode.OuterXml;

                                                if (contentNode.Attributes != null)
                                                {
                                                    // A content element without an ID attribute throws
                                                    // here, and the catch below then returns the input
                                                    // unchanged. strID keeps the last character of the
                                                    // most recent ID.
                                                    string attr = contentNode.Attributes["ID"].Value;
                                                    strID = attr.Substring(attr.Length - 1, 1);
                                                }

                                                // An ID ending in S starts a new list item. Content
                                                // whose serialized text contains "_R" is appended to
                                                // the current item with a trailing ", ".
                                                if (strID == "S")
                                                {
                                                    if (numItems > 0)
                                                    {
                                                        // Before a new item opens, the last two characters,
                                                        // either " - " trimmed to " " or ", ", are cut and
                                                        // the previous item is closed. Example: entries S1,
                                                        // R1, S2, R2 produce "<item>S1 - R1</item><item>S2 -
                                                        // R2</item>" once the final trim runs after the
                                                        // loop.
                                                        strAllergyListXml = strAllergyListXml.Substring(0, strAllergyListXml.Length - 2);
                                                        strAllergyListXml += Keys.CcdaXmlTags.ItemEnd;
                                                    }

                                                    strAllergyListXml += Keys.CcdaXmlTags.ItemStart + contentNode.OuterXml + " - ";
                                                }

                                                if (innerXml.Contains("_R"))
                                                {
                                                    strAllergyListXml += contentNode.OuterXml + ", ";
                                                }

                                                // numItems counts every content element, not only S
                                                // entries. The trims run whenever at least one
                                                // content element was seen.
                                                numItems++;
                                            }

                                            //TREAT THE LAST 2 CHARACTERS LIKE A COMITA (IE ",")
                                            if (numItems > 0)
                                            {
                                                strAllergyListXml = strAllergyListXml.Substring(0, (strAllergyListXml.Length - 2));
                                                strAllergyListXml = strAllergyListXml + Keys.CcdaXmlTags.ItemEnd;
                                            }
                                            strAllergyListXml = strAllergyListXml + Keys.CcdaXmlTags.ListEnd;

                                            // The inactive allergies paragraph is fixed text; no
                                            // data from the document goes into it.
                                            strAllergyListXml += "&#160;&#160;&#160;Inactive allergies:<br/>&#160;&#160;&#160;&#160;&#160;&#160;None reported<br/>";

                                            strAllergyListXml += Keys.CcdaXmlTags.TextEnd;

                                            // The rebuilt text is placed between the pieces cut
                                            // around the first title match found by string search,
                                            // not at the DOM node's position.
                                            return beforeSectionText + strAllergyListXml + afterSectionText;
                                        }

                                        //SPECIAL SOLUTION ONLY FOR THE ALLERGY SECTION END
                                    }
                                }
                            }
                        }
                    }
                }

                // When no section in the parsed document matches, the original text is returned
                // unchanged.
                return xml;
            }
            catch (Exception)
            {
                // Parse or lookup failures return the input unchanged without any message.
                return xml;
            }
        }
        #endregion Private Methods

        #region Private Methods

        // Remove tags that are not needed in the CCDA XML document
        private string RemoveUneededNodes(string sXml)
        {
            // Removes at most one content element: the first "See also Instructions and Patient
            // Decision Aids" entry that follows a "Referrals to Other Providers" entry in Plan of
            // Care text. Matching ignores case and compares the whole inner text.
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sXml);

            bool foundCareTeam = false;
            string title = "";

            foreach (XmlNode node1 in xmlDoc.ChildNodes)
            {
                if (node1.Name != Keys.CcdaXmlNodes.ClinicalDocument)
                {
                    continue;
                }

                var nodes = from node2 in node1.ChildNodes.Cast<XmlNode>()
                            where node2.Name == Keys.CcdaXmlNodes.component
                            from node3 in node2.ChildNodes.Cast<XmlNode>()
                            where node3.Name == Keys.CcdaXmlNodes.structuredBody
                            from node4 in node3.ChildNodes.Cast<XmlNode>()
                            where node4.Name == Keys.CcdaXmlNodes.component
                            from sectionNode in node4.ChildNodes.Cast<XmlNode>()
                            where sectionNode.Name == Keys.CcdaXmlNodes.section
                            from textNode in sectionNode.ChildNodes.Cast<XmlNode>()
                            select textNode;

                foreach (XmlNode tvNode in nodes)
                {
                    // title holds the most recent title seen among the section children and is
                    // carried into later sections until another title replaces it.
                    if (tvNode.Name == Keys.CcdaXmlNodes.title)
                    {
                        title = tvNode.InnerText;
                    }

                    if (tvNode.Name != Keys.CcdaXmlNodes.text) continue;

                    if (title.ToUpper() != "PLAN OF CARE") continue;

                    IEnumerable<XmlNode> contentNodes = from XmlNode contentNode in tvNode.ChildNodes
                                                        where contentNode.Name == Keys.CcdaXmlNodes.content
                                                        select contentNode;

                    foreach (XmlNode contentNode in contentNodes)
                    {
                        if (contentNode.InnerText.ToUpper() == "Referrals to Other Providers".ToUpper())
                        {
                            // Once set, foundCareTeam stays true for the rest of the document,
                            // including later Plan of Care text elements.
                            foundCareTeam = true;
                        }

                        if (!foundCareTeam || contentNode.InnerText.ToUpper() != "See also Instructions and Patient Decision Aids".ToUpper())
                        {
                            continue;
                        }

                        string nodeRemove = contentNode.OuterXml;
                        // The removal works on the raw string. Keys.RemoveTag.hl7org is stripped
                        // from the node's serialized text before Replace searches sXml for it.
                        nodeRemove = nodeRemove.Replace(Keys.RemoveTag.hl7org, "");
                        sXml = sXml.Replace(nodeRemove, "");
                        string newXml = sXml;
                        // Returns right after the first removal, so later matching entries stay in
                        // the document.
                        return newXml;
                    }
                }
            }

            return sXml;
        }

        #endregion Private Methods

        #region Private Methods

        /// <summary>
        /// HTML-encodes the text, then replaces any remaining character above 127 with a decimal
        /// reference. For example, "é" (233) becomes "&amp;#233;", so the result contains only
        /// ASCII characters.
        /// </summary>
        private string HtmlEncode(string text)
        {
            char[] chars = HttpUtility.HtmlEncode(text).ToCharArray();
            // The capacity is a size hint, the input length plus 10%. The builder grows past it
            // when the encoding adds more.
            var encodedString = new StringBuilder(text.Length + (int)(text.Length * 0.1));
            foreach (char c in chars)
            {
                int value = Convert.ToInt32(c);
                if (value > 127)
                    encodedString.AppendFormat("&#{0};", value);
                else
                    encodedString.Append(c);
            }
            return encodedString.ToString();
        }

        #endregion Private Methods

        /// <summary>
        /// Follows exactly the same path as InjectNodeIDs, so it removes mscid only from the direct
        /// content and item nodes that method tagged. Attributes elsewhere in the document are left
        /// alone.
        /// </summary>
        public string RemoveMscidAttributes(string sXml)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sXml);

            foreach (XmlNode node5 in from node1 in xmlDoc.ChildNodes.Cast<XmlNode>() where node1.Name == Keys.CcdaXmlNodes.ClinicalDocument from node2 in node1.ChildNodes.Cast<XmlNode>() where node2.Name == Keys.CcdaXmlNodes.component from node3 in node2.ChildNodes.Cast<XmlNode>() where node3.Name == Keys.CcdaXmlNodes.structuredBody from node4 in node3.ChildNodes.Cast<XmlNode>() where node4.Name == Keys.CcdaXmlNodes.component from sectionNode in node4.ChildNodes.Cast<XmlNode>() where sectionNode.Name == Keys.CcdaXmlNodes.section from textNode in sectionNode.ChildNodes.Cast<XmlNode>() where textNode.Name == Keys.CcdaXmlNodes.text from tvNode in textNode.ChildNodes.Cast<XmlNode>() select tvNode)
            {
                if (node5.Name == Keys.CcdaXmlNodes.content)
                {
                    // Remove the mscid attribute from this content node
                    var newChild = (XmlElement)node5;
                    if (node5.Attributes != null)
                        node5.Attributes.Remove(newChild.Attributes["mscid"]);
                }

                if (node5.Name == Keys.CcdaXmlNodes.list)
                {
                    foreach (XmlNode node6 in node5.ChildNodes)
                    {
                        if (node6.Name != Keys.CcdaXmlNodes.item)
                        {
                            continue;
                        }

                        // Remove the mscid attribute from this list item
                        var newChild = (XmlElement)node6;
                        if (node6.Attributes != null)
                            node6.Attributes.Remove(newChild.Attributes["mscid"]);
                    }
                }
            }

            string sUpdatedXml = xmlDoc.OuterXml;
            return sUpdatedXml;
        }

        /// <summary>
        /// Despite its name, this does the same traversal and mscid removal as
        /// RemoveMscidAttributes and returns the reserialized document.
        /// </summary>
        public string CareTeamProvisions(string sXml)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sXml);

            foreach (XmlNode node5 in from node1 in xmlDoc.ChildNodes.Cast<XmlNode>() where node1.Name == Keys.CcdaXmlNodes.ClinicalDocument from node2 in node1.ChildNodes.Cast<XmlNode>() where node2.Name == Keys.CcdaXmlNodes.component from node3 in node2.ChildNodes.Cast<XmlNode>() where node3.Name == Keys.CcdaXmlNodes.structuredBody from node4 in node3.ChildNodes.Cast<XmlNode>() where node4.Name == Keys.CcdaXmlNodes.component from sectionNode in node4.ChildNodes.Cast<XmlNode>() where sectionNode.Name == Keys.CcdaXmlNodes.section from textNode in sectionNode.ChildNodes.Cast<XmlNode>() where textNode.Name == Keys.CcdaXmlNodes.text from tvNode in textNode.ChildNodes.Cast<XmlNode>() select tvNode)
            {
                if (node5.Name == Keys.CcdaXmlNodes.content)
                {
                    // Remove the mscid attribute from this content node
                    var newChild = (XmlElement)node5;
                    if (node5.Attributes != null)
                        node5.Attributes.Remove(newChild.Attributes["mscid"]);
                }

                if (node5.Name == Keys.CcdaXmlNodes.list)
                {
                    foreach (XmlNode node6 in node5.ChildNodes)
                    {
                        if (node6.Name != Keys.CcdaXmlNodes.item)
                        {
                            continue;
                        }

                        // Remove the mscid attribute from this list item
                        var newChild = (XmlElement)node6;
                        if (node6.Attributes != null)
                            node6.Attributes.Remove(newChild.Attributes["mscid"]);
                    }
                }
            }

            string sUpdatedXml = xmlDoc.OuterXml;
            return sUpdatedXml;
        }
    }
}
