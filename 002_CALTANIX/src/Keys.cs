/*
 * Holds the fixed text the program uses to find, build and rewrite clinical-document XML, the SOAP
 * request that fetches it and the HTML produced from it. The values are grouped into nested static
 * classes. Most are literal strings: tag fragments matched or spliced by plain text search, node
 * names for DOM lookups, section titles, menu and window labels, remote-call names, resource names
 * and user messages. Two groups, XmlDocumentManagement and EncounterManagement, hold process-wide
 * state in settable static properties. The only code is a digit check in StringExtensions.
 */
using System;
using System.Windows;
using System.Linq;
using System.Web;

namespace CALTANIX
{
    /// <summary>
    /// A static container only; nothing here is instantiated. The members are reached as
    /// Keys.Group.Member, for example Keys.CcdaXmlTags.TextEnd.
    /// </summary>
    public static class Keys
    {
        /// <summary>
        /// Each value is a complete xml-stylesheet processing instruction. A viewer that honors it
        /// renders the saved XML through the named XSL file, which must then be found beside the
        /// XML file because the href is relative.
        /// </summary>
        public static class StyleSheetHeaders
        {
            public static string Cda = "<?xml-stylesheet type=\"text/xsl\" href=\"CDA.xsl\"?>";
            public static string Ccd = "<?xml-stylesheet type=\"text/xsl\" href=\"CCD.xsl\"?>";
            public static string Ccr = "<?xml-stylesheet type=\"text/xsl\" href=\"CCR.xsl\"?>";
        }

        /// <summary>
        /// A pair of HTML meta tags naming the page character set, iso-8859-1 in the first and
        /// UTF-8 in the second.
        /// </summary>
        public static class XmlCharacterEncoding
        {
            /// <summary>
            /// The two values differ in tag case (META against meta) and in the space after the
            /// semicolon. A literal, case-sensitive search for one will not find text written in
            /// the form of the other.
            /// </summary>
            public static string OldEncoding = "<META http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">";
            public static string NewEncoding = "<meta http-equiv=\"Content-Type\" content=\"text/html;charset=UTF-8\">";
        }

        /// <summary>
        /// Pieces of an XML prolog. The XML declaration is only legal as the very first text of a
        /// document, and a stylesheet instruction must come before the root element. A prolog built
        /// from these must keep that order.
        /// </summary>
        public static class XmlElements
        {
            /// <summary>
            /// Declares ISO-8859-1 explicitly, whereas XmlHeader has no encoding attribute, which
            /// an XML parser reads as UTF-8 or UTF-16.
            /// </summary>
            public static string XmlHeaderEncodingIso = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>";
            public static string XmlHeader = "<?xml version=\"1.0\"?>";
            /// <summary>
            /// Identical text to StyleSheetHeaders.Cda, so a search or replace using either finds
            /// the same instruction.
            /// </summary>
            public static string CdaStyleSheetTag = "<?xml-stylesheet type=\"text/xsl\" href=\"CDA.xsl\"?>";
        }

        /// <summary>
        /// Process-wide document state. As static properties, each value is shared by every caller
        /// in the process and stays null until something assigns it.
        /// </summary>
        public static class XmlDocumentManagement
        {
            /// <summary>
            /// Three separate slots, so one version of the document can be kept while another is
            /// edited. Writing one does not touch the others.
            /// </summary>
            public static string OriginalXmlFileContents { get; set; }

            public static string CustomizedXmlFileContents { get; set; }

            public static string BaseXmlFileFromDocService { get; set; }
        }

        public static class EncounterManagement
        {
            /// <summary>
            /// A single shared value with no locking. A second assignment replaces the first for
            /// every reader.
            /// </summary>
            public static string CurrentVisitString { get; set; }
        }

        /// <summary>
        /// Contains CCDA XML Node/Attibute names
        /// </summary>
        public static class CcdaXmlNodes
        {
            /// <summary>
            /// Plain local element and attribute names with no namespace prefix, spelled exactly as
            /// they appear in the document. Lookups are case-sensitive, so ClinicalDocument cannot
            /// be changed to lower case.
            /// </summary>
            public static string ClinicalDocument = "ClinicalDocument";
            public static string component = "component";
            public static string structuredBody = "structuredBody";
            public static string section = "section";
            public static string recordTarget = "recordTarget";
            public static string patientRole = "patientRole";
            public static string patient = "patient";
            public static string name = "name";
            public static string given = "given";
            public static string family = "family";
            public static string id = "id";
            public static string title = "title";
            public static string entry = "entry";
            public static string typeCode = "typeCode";
            public static string text = "text";
            /// <summary>
            /// In System.Xml, "#text" is the Name reported by text nodes. Comparing XmlNode.Name
            /// with this value picks out character data rather than an element called text.
            /// </summary>
            public static string poundText = "#text";
            public static string table = "table";
            public static string tbody = "tbody";
            public static string thead = "thead";
            public static string tr = "tr";
            public static string td = "td";
            public static string th = "th";
            public static string templateId = "templateId";
            public static string root = "root";
            public static string list = "list";
            public static string item = "item";
            public static string content = "content";
            public static string paragraph = "paragraph";
            public static string code = "code";
        }

        /// <summary>
        /// Contains CCDA XML Tags
        /// </summary>
        public static class CcdaXmlTags
        {
            // used to find the structured Body
            public static string StructuredBodyStart = "<structuredBody>";
            /// <summary>
            /// Used with StructuredBodyStart to bracket the body by text search. Because the
            /// opening form has no attributes, it only matches a bare structuredBody start tag.
            /// </summary>
            public static string StructuredBodyEnd = "</structuredBody>";
            public static string ComponentStart = "<component>";
            public static string ComponentEnd = "</component>";
            public static string SectionStart = "<section>";
            public static string SectionEnd = "</section>";

            /// <summary>
            /// Closes, in order, the structuredBody, component and ClinicalDocument elements.
            /// Appended to a body that is still open, it ends the document, so nesting must match
            /// that order exactly.
            /// </summary>
            public static string Footer = "</structuredBody></component></ClinicalDocument>";

            public static string TitleStart = "<title>";
            public static string TitleEnd = "</title>";

            /// <summary>
            /// Same text as tHeadEnd further down, so either can be used.
            /// </summary>
            public static string HeadEnd = "</thead>";

            public static string TableEnd = "</table>";
            /// <summary>
            /// The "Open" variants omit the closing angle bracket. They therefore also match start
            /// tags that carry attributes, such as a table tag with an ID, which the full forms
            /// like TextStart would miss.
            /// </summary>
            public static string TableStartOpen = "<table";

            public static string TextStart = "<text>";
            public static string TextStartOpen = "<text";
            public static string TextEnd = "</text>";

            public static string TrStart = "<tr>";
            public static string TrEnd = "</tr>";

            public static string TdStart = "<td>";
            public static string TdEnd = "</td>";

            public static string ListStart = "<list>";
            public static string ListEnd = "</list>";

            public static string ItemStart = "<item>";
            public static string ItemStartOpen = "<item";
            public static string ItemEnd = "</item>";

            public static string ContentStart = "<content>";
            public static string ContentEnd = "</content>";
            /// <summary>
            /// ContentStart only finds a bare content tag. ContentStartOpen also finds styled ones
            /// such as ContentStyleCodeBold.
            /// </summary>
            public static string ContentStartOpen = "<content";
            public static string ContentStyleCodeBold = "<content styleCode=\"Bold\">";

            /// <summary>
            /// Three spellings of a line break. Text may contain any of the self-closed, end-tag or
            /// bare forms, so each one has to be searched for on its own.
            /// </summary>
            public static string BrClose = "<br />";
            public static string BrClose2 = "</br>";
            public static string BrTag = "<br>";
            /// <summary>
            /// Ends with a carriage return only, not \r\n. The semicolon variant differs only by
            /// the leading ';'.
            /// </summary>
            public static string HtmlLineBreak = "<br>\r";
            public static string HtmlSemiColonLineBreak = ";<br>\r";
            /// <summary>
            /// Crlf and Lf are separate because Windows text uses \r\n while other sources may use
            /// \n alone. Removing Crlf first and then Lf leaves no stray \r behind.
            /// </summary>
            public static string Crlf = "\r\n";
            public static string Lf = "\n";

            /// <summary>
            /// Open form without '&gt;', so it also matches h1 tags that carry attributes.
            /// </summary>
            public static string H1Start = "<h1";
            public static string H1End = "</h1>";

            /// <summary>
            /// Also an open form, so it matches realmCode whether it has attributes or is
            /// self-closed.
            /// </summary>
            public static string RealmCode = "<realmCode";

            /// <summary>
            /// Three complete text blocks that each read Redacted. They differ only in the wrapper
            /// (paragraph, list with item, or content), so the replacement keeps the structure of
            /// the section it replaces.
            /// </summary>
            public static string EmptyTextTag = "<text><paragraph>Redacted</paragraph></text>";
            public static string SocHistImmEmptyTextTag = "<text><list><item>Redacted</item></list></text>";
            public static string CareTeamEmtpyTextTag = "<text><content>Redacted</content></text>";


            /// <summary>
            /// Start and end pairs for tbody and thead. tHeadEnd repeats HeadEnd.
            /// </summary>
            public static string tBodyStart = "<tbody>";
            public static string tBodyEnd = "</tbody>";

            public static string tHeadStart = "<thead>";
            public static string tHeadEnd = "</thead>";
        }

        /// <summary>
        /// Contains CCDA XML Comments
        /// </summary>
        public static class CcdaXmlComponentComments
        {
            /// <summary>
            /// Each entry is a whole XML comment whose run of asterisks varies in length. A text
            /// search succeeds only if the value matches the document character for character, so
            /// edit these by copying, not by retyping.
            /// </summary>
            public static string AdvanceDirectives = "<!-- ******************** ADVANCE DIRECTIVES************************************************* -->";
            public static string AllergiesAdverseReactionsAlerts = "<!-- ******************** Allergies, Adverse Reactions, Alerts ****************************** -->";
            public static string Assessment = "<!-- ******************** ASSESSMENT ******************************************************** -->";
            public static string Encounters = "<!-- ******************** ENCOUNTERS ******************************************************** -->";
            public static string FamilyHistory = "<!-- ******************** FAMILY HISTORY **************************************************** -->";
            public static string FunctionalStatus = "<!-- ******************** FUNCTIONAL STATUS ************************************************* -->";
            public static string Immunizations = "<!-- ******************** IMMUNIZATIONS ***************************************************** -->";
            public static string InterventionsProvided = "<!-- ******************** INTERVENTIONS ***************************************************** -->";
            public static string MedicalEquipment = "<!-- ******************** MEDICAL EQUIPMENT ************************************************* -->";
            public static string Medications = "<!-- ******************** MEDICATIONS ******************************************************* -->";
            /// <summary>
            /// The text reads PAYERS although the field is named InsuranceProviders.
            /// </summary>
            public static string InsuranceProviders = "<!-- ******************** PAYERS ************************************************************ -->";
            public static string PlanOfCare = "<!-- ******************** PLAN OF CARE ****************************************************** -->";
            public static string Problems = "<!-- ******************** PROBLEM LIST ****************************************************** -->";
            public static string Procedures = "<!-- ******************** PROCEDURES ******************************************************** -->";
            public static string Results = "<!-- ******************** RESULTS *********************************************************** -->";
            public static string SocialHistory = "<!-- ******************** SOCIAL HISTORY **************************************************** -->";
            public static string VitalSigns = "<!-- ******************** VITAL SIGNS ******************************************************* -->";
        }

        public static class RemoveTag
        {
            /// <summary>
            /// Includes the leading space. Deleting this text from an opening tag written as
            /// ClinicalDocument plus this namespace attribute leaves a bare ClinicalDocument tag
            /// with no trailing blank. Once the default namespace is gone, the elements can be
            /// found by their unprefixed names.
            /// </summary>
            public static string hl7org = " xmlns=\"urn:hl7-org:v3\"";
        }

        /// <summary>
        /// Fragments of a SOAP 1.1 request and the markers used to cut the reply apart. A request
        /// built from them must close each element in the reverse order it was opened.
        /// </summary>
        public static class CcdaDocumentService
        {
            public static string ClinicalDocumentServiceBindingName = "ClinicalDocumentServiceSoap";

            /// <summary>
            /// No '&gt;' at the end, so the marker also matches a DocumentResponse start tag that
            /// carries attributes.
            /// </summary>
            public static string DocumentResponseStart = "<DocumentResponse";
            public static string DocumentResponseEnd = "</DocumentResponse>";

            /// <summary>
            /// Opens the envelope and binds the s0 prefix to the HL7 v3 namespace. Every s0:
            /// element below depends on this declaration being in scope, so they must sit inside
            /// this envelope.
            /// </summary>
            public static string SoapEnvelopeStart = @"<soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:s=""http://www.w3.org/2001/XMLSchema"" xmlns:s0=""urn:hl7-org:v3"">"; 
            /// <summary>
            /// The body nests Envelope, Body, RetrieveDocument and then DocumentRequest. The
            /// matching end tags come in the reverse order: DocumentRequestEnd,
            /// RetrieveDocumentEnd, SoapBodyEnd, SoapEnvelopeEnd.
            /// </summary>
            public static string SoapBodyStart = "<soap:Body>";
            public static string RetrieveDocumentStart = "<s0:RetrieveDocument>";
            public static string DocumentRequestStart = "<s0:DocumentRequest>";

            public static string SoapEnvelopeEnd = "</soap:Envelope>";
            public static string SoapBodyEnd = "</soap:Body>";
            public static string RetrieveDocumentEnd = "</s0:RetrieveDocument>";
            public static string DocumentRequestEnd = "</s0:DocumentRequest>";

            /// <summary>
            /// Holds the whole header line, name included, in the "Name: value" form. That suits
            /// APIs that take a complete header string, such as WebHeaderCollection.Add(string),
            /// rather than a value-only setter.
            /// </summary>
            public static string SoapAction = "SOAPAction: urn:hl7-org:v3/BCCD.Prod.Services.ClinicalDocumentService.RetrieveDocument";
            /// <summary>
            /// The media type SOAP 1.1 uses for its envelope, with UTF-8 as the declared charset.
            /// </summary>
            public static string ContentType = "text/xml; charset=utf-8";

            /// <summary>
            /// The open start marker matches ClinicalDocument even when it carries attributes. The
            /// end tag marks the last character to keep when the document is cut out of the reply.
            /// </summary>
            public static string ClinicalDocumentStartTag = "<ClinicalDocument";
            public static string ClinicalDocumentEndTag = "</ClinicalDocument>";

            /// <summary>
            /// Unlike ClinicalDocumentStartTag, this ends with '&gt;', so it only matches the
            /// element written without attributes.
            /// </summary>
            public static string ClinicalDocumentResponseStartTag = "<ClinicalDocumentResponse>";

            /// <summary>
            /// Start and end pairs for the request fields. Each value is placed between its pair.
            /// VisitIdItem pairs nest inside VisitId, so several visits can be listed in one
            /// request.
            /// </summary>
            public static string DocumentTypeStart = "<s0:DocumentType>"; 
            public static string DocumentTypeEnd = "</s0:DocumentType>";
            public static string RequestorDuzStart = "<s0:RequestorDUZ>"; 
            public static string RequestorDuzEnd = "</s0:RequestorDUZ>";
            public static string PatientIdStart = "<s0:PatientId>"; 
            public static string PatientIdEnd = "</s0:PatientId>";
            public static string VisitIdStart = "<s0:VisitId>";
            public static string VisitIdEnd = "</s0:VisitId>";
            public static string VisitIdItemStart = "<s0:VisitIdItem>";
            public static string VisitIdItemEnd = "</s0:VisitIdItem>";
            /// <summary>
            /// HTTP method name for the request.
            /// </summary>
            public static string Post = "POST";

            /// <summary>
            /// Header nesting is Header, Security, UsernameToken, then Username and Password. They
            /// close in reverse: UserNameTokenEnd, SecurityEnd, SoapHeaderEnd.
            /// </summary>
            public static string SoapHeaderStart = @"<soap:Header>";
            public static string SecurityStart = "<wsse:Security xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\">";
            /// <summary>
            /// Declares the wsu prefix on the same element that uses it for Id, so the element is
            /// well formed on its own.
            /// </summary>
            public static string UserNameTokenStart = "<wsse:UsernameToken wsu:Id=\"UsernameToken-4/\" xmlns:wsu=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd\">";
            public static string UserNameStart = @"<wsse:Username>"; 
            public static string UserNameEnd = "</wsse:Username>";
            /// <summary>
            /// The Type attribute selects the PasswordText form of the WS-Security username token
            /// profile. The password is placed between this tag and PasswordEnd.
            /// </summary>
            public static string PasswordStart = "<wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText\">"; 
            public static string PasswordEnd = "</wsse:Password>";
            public static string UserNameTokenEnd = "</wsse:UsernameToken>";
            public static string SecurityEnd = "</wsse:Security>";
            public static string SoapHeaderEnd = "</soap:Header>";
        }

        /// <summary>
        /// For each section there is a table-of-contents list item linking to a fragment, and a
        /// matching named anchor that links back to #toc. The fragment in each Href must equal the
        /// name in its Anchor, or the link and its target no longer meet.
        /// </summary>
        public static class CcdaXslAAnchors
        {

            public static string AdvanceDirectivesHref = "<li><a href=\"#ID0ETDAC\">ADVANCE DIRECTIVES</a></li>";
            /// <summary>
            /// Just the fragment part of AdvanceDirectivesHref, for searches that need only the
            /// identifier.
            /// </summary>
            public static string AdvanceDirectivesTag = "#ID0ETDAC";
            public static string AdvanceDirectivesAnchor = "<a name=\"ID0ETDAC\" href=\"#toc\">ADVANCE DIRECTIVES</a>";

            public static string AllergiesAdverseReactionsAlertsHref = "<li><a href=\"#ID0E1GAC\">ALLERGIES, ADVERSE REACTIONS, ALERTS</a></li>";
            public static string AllergiesAdverseReactionsAlertsAnchor = "<a name=\"ID0E1GAC\" href=\"#toc\">ALLERGIES, ADVERSE REACTIONS, ALERTS</a>";

            public static string AssessmentHref = "<li><a href=\"#ID0EVIAE\">ASSESSMENT</a></li>";
            public static string AssessmentAnchor = "<a name=\"ID0EVIAE\" href=\"#toc\">ASSESSMENT</a>";

            public static string EncountersHref = "<li><a href=\"#ID0EMJAE\">ENCOUNTERS</a></li>";
            /// <summary>
            /// This value also includes a closing h3 tag, so it only matches where that tag
            /// directly follows the anchor.
            /// </summary>
            public static string EncountersAnchor = "<a name=\"ID0EMJAE\" href=\"#toc\">ENCOUNTERS</a></h3>";

            public static string FamilyHistoryHref = "<li><a href=\"#ID0E6MAE\">FAMILY HISTORY</a></li>";
            public static string FamilyHistoryAnchor = "<a name=\"ID0E6MAE\" href=\"#toc\">FAMILY HISTORY</a>";

            /// <summary>
            /// Uses mixed case where the other entries are upper case. A case-sensitive search must
            /// use it exactly as written.
            /// </summary>
            public static string FunctionalStatusHref = "<li><a href=\"#ID0EESAE\">Functional Status</a></li>";
            public static string FunctionalStatusAnchor = "<a name=\"ID0EESAE\" href=\"#toc\">Functional Status</a>";

            public static string ImmunizationsHref = "<li><a href=\"#ID0EH6AE\">IMMUNIZATIONS</a></li>";
            public static string ImmunicationsAnchor = "<a name=\"ID0EH6AE\" href=\"#toc\">IMMUNIZATIONS</a>";

            public static string InterventionsProvidedHref = "<li><a href=\"#ID0E6LAG\">INTERVENTIONS PROVIDED</a></li>";
            public static string InterventionsProvidedAnchor = "<a name=\"ID0E6LAG\" href=\"#toc\">INTERVENTIONS PROVIDED</a>";

            public static string MedicalEquipmentHref = "<li><a href=\"#ID0EOMAG\">MEDICAL EQUIPMENT</a></li>";
            public static string MedicalEquipmentAnchors = "<a name=\"ID0EOMAG\" href=\"#toc\">MEDICAL EQUIPMENT</a>";

            public static string MedicationsHref = "<li><a href=\"#ID0E1QAG\">MEDICATIONS</a></li>";
            public static string MedicationsAnchor = "<a name=\"ID0E1QAG\" href=\"#toc\">MEDICATIONS</a>";

            public static string InsuranceProvidersHref = "<li><a href=\"#ID0ER2AG\">INSURANCE PROVIDERS</a></li>";
            public static string InsuranceProvidersAnchor = "<a name=\"ID0ER2AG\" href=\"#toc\">INSURANCE PROVIDERS</a>";

            public static string PlanOfCareHref = "<li><a href=\"#ID0EJCBG\">PLAN OF CARE</a></li>";
            public static string PlanOfCareAnchor = "<a name=\"ID0EJCBG\" href=\"#toc\">PLAN OF CARE</a>";

            public static string ProblemsHref = "<li><a href=\"#ID0ESFBG\">PROBLEMS</a></li>";
            public static string ProblemsAnchor = "<a name=\"ID0ESFBG\" href=\"#toc\">PROBLEMS</a>";

            public static string ProceduresHref = "<li><a href=\"#ID0EEOBG\">PROCEDURES</a></li>";
            public static string ProceduresAnchor = "<a name=\"ID0EEOBG\" href=\"#toc\">PROCEDURES</a>";

            public static string ResultsHref = "<li><a href=\"#ID0EPWBG\">RESULTS</a></li>";
            public static string ResultsAnchor = "<a name=\"ID0EPWBG\" href=\"#toc\">RESULTS</a>";

            public static string SocialHistoryHref = "<li><a href=\"#ID0EY3BG\">SOCIAL HISTORY</a></li>";
            public static string SocialHistoryAnchor = "<a name=\"ID0EY3BG\" href=\"#toc\">SOCIAL HISTORY</a>";

            public static string VitalSignsHref = "<li><a href=\"#ID0ELBAI\">VITAL SIGNS</a></li>";
            public static string VitalSignsAnchor = "<a name=\"ID0ELBAI\" href=\"#toc\">VITAL SIGNS</a>";
        }

        /// <summary>
        /// IsNumber takes the string as an ordinary parameter, not with 'this'. It is therefore
        /// called as Keys.StringExtensions.IsNumber(s), not as s.IsNumber().
        /// </summary>
        public static class StringExtensions
        {
            /// <summary>
            /// Checks for any character for which Char.IsDigit is false. "123" gives true and
            /// "12a", "-5" and "1.5" give false. An empty string gives true, since it has no
            /// non-digit character. A null value throws NullReferenceException at ToCharArray.
            /// There is no length limit, so a 25-digit string passes even though it overflows int.
            /// Char.IsDigit also accepts Unicode decimal digits outside 0–9.
            /// </summary>
            public static bool IsNumber(String value)
            {
                // Return true if string contains only digits
                return !value.ToCharArray().Where(x => !Char.IsDigit(x)).Any();
            }
        }

        public static class EmptyEntryNodes
        {
            /// <summary>
            /// A complete entry element for a problem list that states there are no known problems.
            /// Both the act and the observation carry negationInd="true". It declares the HL7 v3
            /// default namespace itself, and the xsi prefix on value, so it stays well formed and
            /// keeps that namespace when parsed as a standalone fragment.
            /// </summary>
            public static string Problems = "<entry xmlns=\"urn:hl7-org:v3\"><act classCode=\"ACT\" moodCode=\"EVN\" negationInd=\"true\"><templateId root=\"2.16.840.1.113883.10.20.22.4.3\"></templateId>" +
                                            "<id nullFlavor=\"NA\"></id><code code=\"CONC\" codeSystem=\"2.16.840.1.113883.5.6\" codeSystemName=\"HL7ActClass\" displayName=\"Concern\"></code><text>No known problems</text>" +
                                            "<statusCode code=\"completed\"></statusCode><effectiveTime><low nullFlavor=\"NA\"></low></effectiveTime>" +
                                            "<entryRelationship typeCode=\"SUBJ\"><observation classCode=\"OBS\" moodCode=\"EVN\" negationInd=\"true\">" +
                                            "<templateId root=\"2.16.840.1.113883.10.20.22.4.4\"></templateId><id nullFlavor=\"NA\"></id>" +
                                            "<code code=\"ASSERTION\" codeSystem=\"2.16.840.1.113883.5.4\" codeSystemName=\"HL7ActCode\"></code>" +
                                            "<statusCode code=\"completed\"></statusCode><value xsi:type=\"CD\" code=\"55607006\" codeSystem=\"2.16.840.1.113883.6.96\" codeSystemName=\"SNOMED CT\" displayName=\"Problem\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                                            "</value></observation></entryRelationship></act></entry>";
        }

        /// <summary>
        /// The CareTeamSectionHeaders class contains the care team section headers.
        /// </summary>
        public static class CareTeamSectionHeaders
        {
            /// <summary>
            /// Header labels matched in care-team text. CASE MANAGER, DIABETES and OB CARE are
            /// upper case while the others are mixed, and ordinal matching respects that.
            /// </summary>
            public const string VISIT_PROVIDER = "Visit Provider:";
            public const string PRIMARY_CARE_PROVIDER = "Primary Care Provider:";
            public const string CASE_MANAGER = "CASE MANAGER:";
            public const string DIABETES = "DIABETES:";
            public const string OB_CARE = "OB CARE:";
            public const string SECONDARY_PROVIDER = "Secondary Provider:";
            /// <summary>
            /// The same labels wrapped in an italic tag, for text that has already been turned into
            /// HTML.
            /// </summary>
            public const string TRANSFORMED_VISIT_PROVIDER = "<i>Visit Provider:</i>";
            public const string TRANSFORMED_SECONDARY_PROVIDER = "<i>Secondary Provider:</i>";
            /// <summary>
            /// Each redacted form is its label plus one space plus "Redacted", so it can replace
            /// the header and its value in one step.
            /// </summary>
            public const string SECONDARY_PROVIDER_REDACTED = "Secondary Provider: Redacted";
            public const string VISIT_PROVIDER_REDACTED = "Visit Provider: Redacted";
            /// <summary>
            /// Bounded by '!' so the marker is unlikely to collide with ordinary label text and can
            /// be found by a plain search.
            /// </summary>
            public const string PROVIDER_REMOVED = "!PROVIDER_REMOVED!";
        }

        /// <summary>
        /// The CcdaButtonContextMenuItems class contain strings for element names within the Health Summary App
        /// </summary>
        public static class CcdaButtonContextMenuItems
        {
            /// <summary>
            /// Menu captions. Any code that tells items apart by caption must compare against these
            /// exact strings.
            /// </summary>
            public const string DO_NOT_GENERATE_SUMMARY_HAS_ACTIVE_PHR = "DO NOT GENERATE Summary, Patient has active PHR";
            public const string DO_NOT_GENERATE_SUMMARY_PATIENT_DECLINES = "DO NOT GENERATE Summary, Patient declines";
            /// <summary>
            /// The three spaces after 'Clinical Summary' pad it to the width of 'Transition of
            /// Care' plus one space. 18 characters plus 3 spaces and 20 plus 1 both give 21, so
            /// "for" lines up in the menu. Changing the padding breaks caption matches.
            /// </summary>
            public const string GENERATE_CLINICAL_SUMMARY_FOR_ONE_VISIT = "GENERATE 'Clinical Summary'   for current selected visit";
            public const string GENERATE_CLINICAL_SUMMARY_FOR_ALL_VISITS_ON_ONE_DATE = "GENERATE 'Clinical Summary'   for current date of service visits";
            public const string GENERATE_TRANSITION_OF_CARE_FOR_ONE_VISIT = "GENERATE 'Transition of Care' for current selected visit";
            public const string GENERATE_TRANSITION_OF_CARE_FOR_ALL_VISITS_ON_ONE_DATE = "GENERATE 'Transition of Care' for current date of service visits";
            public const string GENERATE_CCD_AFOR_MULTIPLE_VISITS = "GENERATE CCDA for Visits/Referrals";
            public const string PRINT = "Print";
            public const string SAVE = "Save";
            public const string REVIEW_CUSTOMIZE = "Review/Customize";
            public const string SUBMIT = "Submit";
        }

        /// <summary>
        /// The CcdaDocumentType class contain strings for the CCDA document type required for the web service
        /// </summary>
        public static class CcdaDocumentType
        {
            /// <summary>
            /// Values for the document type used by the web service, spelled in PascalCase with no
            /// spaces.
            /// </summary>
            public const string CLINICAL_SUMMARY = "ClinicalSummary";
            public const string TRANSITION_OF_CARE = "TransitionOfCare";
        }

        /// <summary>
        /// The CCDASectionText class contain strings for the CCDA xsl Section Text
        /// </summary>
        public static class CcdaSectionText
        {
            /// <summary>
            /// Section titles as they appear in the rendered document. Several contain others:
            /// SOCIAL HISTORY is inside SOCIAL HISTORY (SMOKING STATUS), VITAL SIGNS inside RECENT
            /// VITAL SIGNS, and PROBLEMS inside PROBLEMS/ENCOUNTER DIAGNOSES. A Contains test for
            /// the shorter title also hits the longer one, so the longer title should be tested
            /// first.
            /// </summary>
            public const string ADVANCE_DIRECTIVES = "ADVANCE DIRECTIVES";
            public const string ALLERGIES_ADVERSE_REACTIONS_ALERTS = "ALLERGIES, ADVERSE REACTIONS, ALERTS";
            public const string ASSESSMENT = "ASSESSMENT";
            public const string ENCOUNTERS = "ENCOUNTERS";
            public const string FAMILY_HISTORY = "FAMILY HISTORY";
            /// <summary>
            /// Does not occur inside FUNCTION_COGNITIVE_STATUS, because that value has a slash
            /// where this one has a space.
            /// </summary>
            public const string FUNCTIONAL_STATUS = "FUNCTIONAL STATUS";
            public const string IMMUNIZATIONS = "IMMUNIZATIONS";
            public const string INTERVENTIONS_PROVIDED = "INTERVENTIONS PROVIDED";
            public const string MEDICAL_EQUIPMENT = "MEDICAL EQUIPMENT";
            public const string MEDICATIONS = "MEDICATIONS";
            public const string INSURANCE_PROVIDERS = "INSURANCE PROVIDERS";
            public const string PLAN_OF_CARE = "PLAN OF CARE";
            public const string PROBLEMS = "PROBLEMS";
            public const string ENCOUNTER_DIAGNOSES = "ENCOUNTER DIAGNOSES";
            public const string PROCEDURES = "PROCEDURES";
            public const string RESULTS = "RESULTS";
            public const string SOCIAL_HISTORY = "SOCIAL HISTORY";
            public const string SOCIAL_HISTORY_SMOKING_STATUS = "SOCIAL HISTORY (SMOKING STATUS)";
            public const string VITAL_SIGNS = "VITAL SIGNS";
            public const string RECENT_VITAL_SIGNS = "RECENT VITAL SIGNS";
            public const string PROBLEMS_ENCOUNTERS_DIAGNOSES = "PROBLEMS/ENCOUNTER DIAGNOSES";
            public const string REASON_FOR_VISIT = "REASON FOR VISIT";
            public const string TODAYS_INSTRUCTIONS = "TODAY'S INSTRUCTIONS AND PATIENT DECISION AIDS";
            public const string CARE_TEAM = "CARE TEAM";
            public const string REASON_FOR_REFERRAL = "REASON FOR REFERRAL";
            public const string FUNCTION_COGNITIVE_STATUS = "FUNCTIONAL/COGNITIVE STATUS";
            public const string RECENT_LAB_RESULTS = "RECENT LAB RESULTS";
            public const string TOBACCO_USE_AND_CESSATION = "TOBACCO USE AND CESSATION";
            /// <summary>
            /// The three warning parts are meant to be joined in order. The first two end in a
            /// self-closed br, so the result shows as three lines. WARNING1 also starts with
            /// TOBACCO_USE_AND_CESSATION.
            /// </summary>
            public const string TOBACCO_USE_AND_CESSATION_WARNING1 = "TOBACCO USE AND CESSATION<br />";
            public const string TOBACCO_USE_AND_CESSATION_WARNING2 = "Talk to your health care provider or smoking cessation program about ways that you can quit using tobacco.<br />";
            public const string TOBACCO_USE_AND_CESSATION_WARNING3 = "For additional support, call your tobacco quit line at 1-800-784-8669";
        }

        /// <summary>
        /// The ContentNodes class contains strings for element names within the Health Summary App
        /// </summary>
        public static class ContentNodes
        {
            /// <summary>
            /// Only the attribute text, with its closing quote. It matches ContentStyleCodeBold,
            /// but not SUB_SECTION_ELEMENT_NODE, where Bold is followed by " Italics" before the
            /// quote.
            /// </summary>
            public const string SECTION_ELEMENT_NODE = "styleCode=\"Bold\"";
            public const string SUB_SECTION_ELEMENT_NODE = "<content styleCode=\"Bold Italics\">";
            /// <summary>
            /// Same text as PlanOfCareSectionHeaders.REFERRALS_TO_OTHER_PROVIDERS.
            /// </summary>
            public const string REFERRAL_CONTENT = "Referrals to Other Providers";
            public const string INSTRUCTIONS_PATIENT_DECISION_AIDS = "See also Instructions and Patient Decision Aids";
        }

        /// <summary>
        /// The CustomAttrbute class contains key-value pair strings for custom XML tag attributes.
        /// </summary>
        public static class CustomAttrbute
        {
            /// <summary>
            /// The attribute name written as given, used for a custom attribute on XML tags.
            /// </summary>
            public const string FENLEVEL_ID = "mscid";
        }

        /// <summary>
        /// The Delimiters class contains string constants for delimiting unique data values.
        /// </summary>
        public static class Delimiters
        {
            /// <summary>
            /// Chars rather than strings, so they fit String.Split(char) directly. For example,
            /// splitting MagImportActiveX.EXCEPTION_HANDLER on CARROT gives two parts.
            /// </summary>
            public const Char CARROT = '^';
            public const Char SEMI_COLON = ';';

        }

        /// <summary>
        /// The DocNavigation class holds universal navigation string constants.
        /// </summary>
        public static class DocNavigation
        {
            /// <summary>
            /// Upper-case command words. An ordinal comparison against "Next" would not match.
            /// </summary>
            public const string FIRST = "FIRST";
            public const string PREVIOUS = "PREVIOUS";
            public const string NEXT = "NEXT";
            public const string LAST = "LAST";
        }

        /// <summary>
        /// The EmbeddedResourceName class contains a list of names of resources expected to be embedded in the assembly.
        /// </summary>
        public static class EmbeddedResourceNames
        {
            /// <summary>
            /// Manifest resource names take the form default namespace, folder path and file name
            /// joined by dots. If a file is moved or renamed, Assembly.GetManifestResourceStream
            /// returns null for the old name.
            /// </summary>
            public const string CDA_XSL = "CALTANIX.Resources.CDA.xslt";
            public const string CCD_XSL = "CALTANIX.Resources.CCD.xslt";
            public const string CCR_XSL = "CALTANIX.Resources.CCR.xslt";
            /// <summary>
            /// Follows the same naming rule, with Assemblies as a subfolder of Resources.
            /// </summary>
            public const string MICROSOFT_MSHTML_DLL = "CALTANIX.Resources.Assemblies.Microsoft.mshtml.dll"; 
        }

        /// <summary>
        /// The HelpFileTopic class contains HelpMessage for various sections of the code where they are expecting help files
        /// </summary>
        public static class HelpFileTopics
        {
            /// <summary>
            /// HELP_MESSAGE is display text. The other entries are help topic file names in which
            /// underscores stand in for the spaces of the matching menu captions.
            /// </summary>
            public const string HELP_MESSAGE = "For help on this subject press F1.";
            public const string GENERATE_CLINICAL_SUMMARY_FOR_CURRENT_SELECTED_VISIT = "Generate_Clinical_Summary_for_Current_Selected_Visit.htm";
            public const string GENERATE_CLINICAL_SUMMARY_FOR_CURRENT_DATE_OF_SERVICE_VISITS = "Generate_Clinical_Summary_for_Current_Date_of_Service_Visits.htm";
            public const string GENERATE_TRANSITION_OF_CARE_FOR_CURRENT_SELECTED_VISIT = "Generate_Transition_of_Care_for_Current_Selected_Visit.htm";
            public const string GENERATE_TRANSITION_OF_CARE_FOR_CURRENT_DATE_OF_SERVICE_VISITS = "Generate_Transition_of_Care_for_Current_Date_of_Service_Visits.htm";
            public const string GENERATE_CCDA_FOR_VISITS_REFERRALS = "Generate_CCDA_for_Visits_Referrals.htm";
        }

        /// <summary>
        /// The MagImportActiveX class contains Keys used to communicate with VistA.
        /// </summary>
        public static class MagImportActiveX
        {
            /// <summary>
            /// Fixed strings for that interface. EXCEPTION_HANDLER contains the '^' delimiter.
            /// </summary>
            public const string INDEX_TYPE = "CCD-SUMMARY";
            public const string EXCEPTION_HANDLER = "CALLBK^BEHOCCD";
        }

        /// <summary>
        /// The class MedicationsSectionElements contains keywords for section headers within the CCDA xsl file
        /// </summary>
        public static class MedicationSectionElements
        {
            /// <summary>
            /// Subsection labels found in medication text, each ending in a colon.
            /// </summary>
            public const string GIVEN_DURING_VISIT = "Given during visit:";
            public const string RECENTLY_EXPIRED_OUTPATIENT_MEDICATIONS = "Recently Expired Outpatient Medications:";
            /// <summary>
            /// Occurs inside RECENTLY_EXPIRED_OUTPATIENT_MEDICATIONS, so a search for it also finds
            /// that label unless the longer one is handled first.
            /// </summary>
            public const string OUTPATIENT_MEDICATIONS = "Outpatient Medications:";
            public const string OUTSIDE_MEDICATIONS = "Outside Medications:";
            public const string INPATIENT_MEDICATIONS = "Inpatient Medications:";
            /// <summary>
            /// Differs in case from the longer Recently Expired label, so an ordinal search for one
            /// never matches the other.
            /// </summary>
            public const string RECENTLY_EXPIRED = "Recently expired:";
            /// <summary>
            /// A fixed token with no meaning of its own. As a marker it only works while that exact
            /// text does not also occur in the document.
            /// </summary>
            public const string SECTION_PLACE_HOLDER = "E3C32A2EA0E645DEB0C34AD4F67ECE35";
        }
        

        public static class PlanOfCareSectionHeaders
        {
            /// <summary>
            /// Subheadings in the plan-of-care section. REFERRALS_TO_OTHER_PROVIDERS duplicates
            /// ContentNodes.REFERRAL_CONTENT.
            /// </summary>
            public const string DIAGNOTIC_TESTS_AWAITING_RESULTS = "Diagnostic Tests awaiting results";
            public const string FUTURE_SCHEDULED_TESTS = "Future Scheduled Tests";
            public const string REFERRALS_TO_OTHER_PROVIDERS = "Referrals to Other Providers";
            public const string FUTURE_APPOINTMENTS = "Future Appointments";
        }

        /// <summary>
        /// The class ProblemSubSectionHeaders contains strings for the commonly used problem list decriptors.
        /// </summary>
        public static class ProblemSubSectionHeaders
        {
            /// <summary>
            /// Problem-list subheadings, each ending in a colon.
            /// </summary>
            public const string ACTIVE = "Active:";
            public const string INACTIVE_PERSONAL_HISTORY = "Inactive (personal history):";
            /// <summary>
            /// Both forms begin with '*'. The second lacks the colon, so searching for it finds the
            /// heading with or without the colon.
            /// </summary>
            public const string REASON_FOR_TODAYS_VISIT = "*Reasons for today's visit:";
            public const string REASONS_FOR_TODAYS_VISIT2 = "*Reasons for today's visit";
        }

        /// <summary>
        /// The ProceduresSectionElements contains keyword elements for the Procedures Section along with its sub sections.
        /// </summary>
        public static class ProceduresSectionElements
        {
            /// <summary>
            /// Subheadings in the procedures section, each ending in a colon.
            /// </summary>
            public const string CURRENT_FACILITY = "Current Facility:";
            public const string HISTORICAL_OTHER_FACILITIES = "Historical/Other Facilities:";
        }

        /// <summary>
        /// The ProgramIDs class contains ActiveX COM program IDs.
        /// </summary>
        public static class ProgramIDs
        {
            /// <summary>
            /// COM program IDs. A ProgID like these can be resolved with Type.GetTypeFromProgID,
            /// which needs the component to be registered on the machine.
            /// </summary>
            public const string PATIENT = "CSS_Patient.Patient";
            public const string ENCOUNTER = "CSS_Encounter.Encounter";
        }
            
        /// <summary>
        /// The RecentVitalSignSectionHeaders class contains strings for each of the
        /// Vital Sign Sections.  The Panorama String Literal is the value the CCDA GENERATOR 
        /// got from Vista.  It needs to be unique.
        /// The objective is to translate the Panorama Strings into the common way of
        /// Clinicians view Vital Signs. *  (WEIGHT, BLOOD PRESSURE, BMI, etc...)
        /// </summary>
        public static class RecentVitalSignSectionHeaders
        {
            /// <summary>
            /// Vital-sign labels, each ending in a colon. NONE is a whole sentence shown when there
            /// are no readings.
            /// </summary>
            public const string HEIGHT = "Height:";
            public const string WEIGHT = "Weight:";
            public const string BLOOD_PRESSURE = "Blood Pressure:";
            public const string BMI = "BMI:";
            public const string NONE = "No Vital Sign Information for the extraction criteria";
        }

        /// <summary>
        /// The RpcCalls class contains string constants for all RPC call used by the app.
        /// </summary>
        public static class RpcCalls
        {
            /// <summary>
            /// Names of remote procedures sent to the server. They must match the server's names
            /// exactly, spaces included.
            /// </summary>
            public const string VISIT_LIST = "BEHOENCX VISITLST";

            public const string HAS_ACTIVE_PHR = "BEHOCCD PHR";
            public const string GET_REFERRALS = "BEHOCCD GETREF";
            public const string STORE_SN = "BEHOCCD STORESN";
            public const string CCDA_URL = "BEHOCCD URL";
            /// <summary>
            /// XPAR_GET_PARAMETER and WEB_SERVICE_END_POINT hold the same call name, and
            /// WEB_SERVICE_END_POINT_PARAM matches CCDA_URL. Changing one of a pair without the
            /// other makes them differ.
            /// </summary>
            public const string XPAR_GET_PARAMETER = "CIAVMRPC GETPAR";

            /// <summary>
            /// These are parameter names passed to a parameter lookup call, not procedure names
            /// themselves. The trailing '?' in the SSL entry is part of the name.
            /// </summary>
            public const string BEHOCCD_DIRECT_EMAIL_ADDRESS_PARAM = "BEHOCCD DIRECT EMAIL ADDRESS";
            public const string BEHOCCD_DIRECT_PORT_PARAM = "BEHOCCD DIRECT PORT";
            public const string BEHOCCD_DIRECT_USE_SSL = "BEHOCCD DIRECT USE SSL?";

            public const string SEND_ALERT = "BEHOCCD SNDALRT";

            public const string GET_PROVIDERS = "BEHOENCX GETPRV";

            public const string GET_PRIMARY_PROVIDERS = "BEHOPTPC GETBDP";

            public const string USER_INFO = "BEHOUSCX USERINFO";

            public const string WEB_SERVICE_END_POINT = "CIAVMRPC GETPAR";
            public const string WEB_SERVICE_END_POINT_PARAM = "BEHOCCD URL";

            public const string DBG_SERVER = "debug-server.example";

            public const string VISTA_IMAGING_ACCESS_INFO = "BEHOCCD ACCESS";
            public const string VISTA_IMAGING_IP_AND_PORT = "BEHOCCD XWB SERVERIP_PORT";
            public const string VISTA_IMAGING_ACCESS_INFO_MAG_USER = "BEHOCCD MAG USER";

            /// <summary>
            /// The same parameter name appears in UserMessages.VISIT_OUTSIDE_ALLOWABLE_RANGE.
            /// </summary>
            public const string SEARCH_RANGE_START = "BEHOENCX SEARCH RANGE START";

            public const string CCDA_SAVE_LOCATION = "BEHOCCD SAVE";
        }

        /// <summary>
        /// The File Extensions needed for the SaveFileDialog
        /// </summary>
        public static class SaveAsFileExtenstions
        {
            /// <summary>
            /// Extensions without a leading dot, the form SaveFileDialog.DefaultExt expects.
            /// </summary>
            public const string XML = "xml";
            public const string PDF = "pdf";
            /// <summary>
            /// Description|pattern pairs joined by '|'. FilterIndex is 1-based, so 1 selects XML
            /// and 2 selects PDF.
            /// </summary>
            public const string FILTER = "XML File (.xml)|*.xml|PDF Image (.pdf)|*.pdf";
        }

        /// <summary>
        /// The SelectVisitXmlNodes class contains string literals for each of the XML nodes used in SelectVisit.cs when analyzing the XML gathered from VistARPC.CoreVisitlst.
        /// </summary>
        public static class SelectVisitXmlNodes
        {
            /// <summary>
            /// Element names read from the visit list XML, matched case-sensitively.
            /// </summary>
            public const string VISITS = "Visits";
            public const string VISIT = "Visit";
            public const string PARTIAL_DATE = "_";
            public const string TIME = "Time";
            public const string LOCATION = "Location";
            public const string STATUS = "Status";
            public const string VISIT_STRING = "VisitString";
            public const string REFERRALS = "Referrals";
        }

        /// <summary>
        /// Control names, spelled as written.
        /// </summary>
        public static class TabNames
        {
            public const string TAB_REFERALS = "TabReferals";
            public const string TAB_VISITS = "TabVisits";
        }
        
        /// <summary>
        /// The TodaysInstructionsSectionHeaders class contains strings for two of the
        /// subsections under TODAYS_INSTRUCTIONS. The Panorama String Literal is the value the CCDA GENERATOR 
        /// got from Vista.  It needs to be unique.
        /// The objective is to translate the Panorama Strings into a string literal to match the CCDA XSL file.
        /// </summary>
        public static class TodaysInstructionsSectionHeaders
        {
            /// <summary>
            /// Subsection labels under today's instructions, each ending in a colon.
            /// </summary>
            public const string INSTRUCTIONS = "Instructions:";
            public const string PATIENT_DECISION_AIDS = "Patient decision aids:";
            public const string CARE_PLANNING_ACTIVITIES = "Care planning activities:";
        }

        /// <summary>
        /// The UserMessages class contains message strings that are intended for the user.
        /// </summary>
        public static class UserMessages
        {
            /// <summary>
            /// Messages shown to the user, kept here so the wording lives in one place.
            /// </summary>
            public const string SELECT_PATIENT = "Please select a patient.";
            public const string SELECT_VISIT = "Please select a visit.";
            public const string SELECT_REFERRAL = "Please select a referral.";
            /// <summary>
            /// NO_REFERRALS and NO_REFERRALS2 are two separate wordings of the same condition.
            /// </summary>
            public const string NO_REFERRALS = "Sorry, there are no referrals for the selected visit... please select another visit.";
            public const string UNABLE_TO_SUBMIT_DO_NOT_GENERATE_SUMMARY_PATIENT_HAS_ACTIVE_PHR = "Unable to submit request to not generate summary because Patient has active PHR";
            public const string UNABLE_TO_SUBMIT_DO_NOT_GENERATE_SUMMARY_PATIENT_DECLINES = "Unable to submit request to not generate summary because Patient declines";
            public const string REFERRALS_DISABLED = "Please select a visit to view referrals.";
            public const string NO_REFERRALS2 = "There are no referrals associated with this visit.";
            public const string FAX_SENT_TO_VI = "Image sent to VistA Imaging for faxing.  Medical records department has been notified.";
            public const string FAX_SENT_TO_VI_TITLE = "Fax Notification";
            public const string CLINICAL_DOCUMENT_SERVICE_ERROR = "CCDA Generator is not responding.  Please contact your administrator.";
            /// <summary>
            /// Names the parameter held in RpcCalls.SEARCH_RANGE_START.
            /// </summary>
            public const string VISIT_OUTSIDE_ALLOWABLE_RANGE = "Visit is outside of the allowable range.  Allowable range is set in BEHOENCX SEARCH RANGE START";
            public const string DIRECT_EMAIL_DOWN = "Unable to Connect to the Direct Email Service";
            public const string UNABLE_TO_CONNECT_TO_VISTA_IMAGING = "Unable to Connect and Store to VistA Imaging";
            public const string MESSAGE_SENT_CANCELLED = "Message send canceled.";
            /// <summary>
            /// Ends in ": " so error detail can be appended directly.
            /// </summary>
            public const string ERROR_SENDING_MESSAGE = "Error sending message: ";
            public const string MESSAGE_SENT = "Message Sent.";
            public const string EMAIL_SUBJECT = "Transition of Care for Patient Referral";
            /// <summary>
            /// Both begin with a space so they can follow a title directly. The HTML form uses the
            /// &amp;ndash; entity. The XML form uses a plain hyphen because &amp;ndash; is not one
            /// of the five entities XML predefines, and an undeclared entity makes the XML invalid.
            /// </summary>
            public const string REDACTED_WARNING = " &ndash; Some information may have been redacted at patients request or legal requirement.";
            public const string REDACTED_WARNING_XML = " - Some information may have been redacted at patients request or legal requirement.";
            /// <summary>
            /// Same word as inside the CcdaXmlTags empty-text blocks and the care-team redacted
            /// labels.
            /// </summary>
            public const string REDACTED = "Redacted";
            
        }

        /// <summary>
        /// The WindowName class contains names for the programmatic windows included in the CCDA project
        /// </summary>
        public static class WindowName
        {
            /// <summary>
            /// Window names used to tell windows apart.
            /// </summary>
            public const string HEALTH_SUMMARY = "HealthSummary";
            public const string SELECT_VISIT = "SelectVisit";
        }

        /// <summary>
        /// The SelectDocument class contains strings used in the titles for HealthSummary.cs
        /// </summary>
        public static class WindowTitles
        {
            /// <summary>
            /// Same text as CcdaButtonContextMenuItems.GENERATE_CCD_AFOR_MULTIPLE_VISITS.
            /// </summary>
            public const string SELECT_DOCUMENT = "GENERATE CCDA for Visits/Referrals";
            public const string CCDA_SELECTION = "CCDA Selection";
            public const string CCDA_TITLE_CLINICAL_SUMMARY = "CCDA - Clinical Summary";
            public const string CCDA_TITLE_TRANSITION_OF_CARE = "CCDA - Transition of Care";
        }

        /// <summary>
        /// The XmlFileNames class contains names for XML files that might be considered in a default or expected location... 
        /// a fall back name if the configuration parameter is not set.
        /// </summary>
        public static class XmlFileNames
        {
            /// <summary>
            /// Embedded resource names, built by the same dotted rule as EmbeddedResourceNames.
            /// </summary>
            public const string CLINICAL_SUMMARY_CDA_XML = "CALTANIX.Resources.CS_CCDA.xml";
            public const string TRANSITION_OF_CARE_CDA_XML = "CALTANIX.Resources.TOC_CCDA.xml";
        }

        /// <summary>
        /// The XmlFiles class contains XML Files location paths.
        /// </summary>
        public static class XmlFiles
        {
            /// <summary>
            /// Absolute Windows paths with escaped backslashes. Writing to them through System.IO
            /// throws DirectoryNotFoundException if the folder does not exist.
            /// </summary>
            public const string CCDA_XML_FILE = "c:\\temp\\CCD1.xml";
            public const string CS_CCDA_XML = "c:\\temp\\CS_CCDA.xml";
            public const string TOC_CCDA_XML = "c:\\temp\\TOC_CCDA.xml";
        }

        /// <summary>
        /// The XmlTextLength class contains lengths for special strings used in transforming CCDA XML to HTML.
        /// </summary>
        public static class XmlTextLength
        {
            /// <summary>
            /// A const int, so its value is compiled into every place that reads it.
            /// </summary>
            public const int CCDA_TOC_DESCRIPTION_LENGTH = 50;
        }
    }
}
