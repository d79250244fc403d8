/*
 * Splits a CCDA document string into a raw header, a raw footer and a list of Section objects, and
 * reads the document id along the way. The constructor does all parsing in one forward pass. The
 * header and footer are cut by plain string search around the structured body tags, while the id
 * and sections come from an XmlReader over the same string. Two helpers search rendered HTML: one
 * finds a section's anchor id and one finds the visit-date text.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CALTANIX.Service.CCDAObjects
{
    public class CcdaDocument
    {
        public string Header { get; set; }
        public string Footer { get; set; }
        public string DocumentId { get; set; }
        public string CurrentSection { get; set; }
        /// <summary>
        /// Filled by the constructor in document order, one entry per section element met at its
        /// level.
        /// </summary>
        public readonly List<Section> Sections = new List<Section>();

        #region CcdaDocument

        /// <summary>
        /// CcdaDocument
        /// </summary>
        /// <param name="xml"></param>
        public CcdaDocument(string xml)
        {
            // pull the document header
            var startBodyIndex = xml.IndexOf(Keys.CcdaXmlTags.StructuredBodyStart);
            // Header stays null when the start tag is missing or sits at position 0. Otherwise it
            // holds everything up to and including that tag.
            if (startBodyIndex > 0)
            {
                Header = xml.Substring(0, startBodyIndex + Keys.CcdaXmlTags.StructuredBodyStart.Length);
            }

            //grab the document footer
            var endBodyIndex = xml.IndexOf(Keys.CcdaXmlTags.StructuredBodyEnd);
            if (endBodyIndex > 0)
            {
                // Footer runs from the start of the end tag to the end of the string, so it
                // includes the tag.
                Footer = xml.Substring(endBodyIndex, (xml.Length - endBodyIndex));
            }

            var xmlDoc = new XmlDocument();
            // DTDs are accepted in the input but ignored, and with a null resolver no external
            // entity or DTD is fetched.
            var settings = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

            using (var reader = XmlReader.Create(new StringReader(xml), settings))
            {
                while (reader.Read())
                {
                    if (reader.Name == Keys.CcdaXmlNodes.ClinicalDocument)
                    {
                        // grab the query id from the clinicalDocument element
                        reader.ReadToDescendant(Keys.CcdaXmlNodes.id);
                        // Only the id element's first attribute is checked, so the id is taken
                        // only when that attribute is root.
                        reader.MoveToFirstAttribute();
                        if (reader.Name == Keys.CcdaXmlNodes.root)
                        {
                            DocumentId = reader.Value;
                        }
                    }

                    if (reader.Name.Equals(Keys.CcdaXmlNodes.section) && reader.NodeType == XmlNodeType.Element)
                    {
                        // move to the section element
                        reader.MoveToContent();
                        // ReadNode consumes the whole section subtree, so sections nested inside
                        // it stay inside this Section and are not added to Sections on their own.
                        var sectionNode = xmlDoc.ReadNode(reader);

                        Sections.Add(new Section(sectionNode));
                    }
                }
            }
        }

        /// <summary>
        /// get section id from html - used with remove sections function
        /// </summary>
        /// <param name="htmlBody"></param>
        /// <param name="currentSelectedSection"></param>
        /// <returns></returns>
        public string GetSectionAnchorText(string htmlBody, string currentSelectedSection)
        {
            // Example: for <A href="#sec1">Allergies</A> and "Allergies", the match starts just
            // after the closing angle bracket. The substring runs from after '#' and stops three
            // characters before the match, which drops the quote and the bracket and leaves
            // "sec1".
            var anchorTagFirstIndexI = htmlBody.IndexOf(currentSelectedSection + "</A>", System.StringComparison.CurrentCultureIgnoreCase);
            if (anchorTagFirstIndexI < 0)
            {
                // An empty string means the section name was not found as anchor text.
                return "";
            }
            var anchor = htmlBody.LastIndexOf("#", anchorTagFirstIndexI, System.StringComparison.Ordinal);
            return (anchor < anchorTagFirstIndexI)
                ? htmlBody.Substring(anchor + 1, (anchorTagFirstIndexI - 3) - anchor)
                : "";
        }

        /// <summary>
        /// retrieve visit date from document
        /// </summary>
        /// <param name="htmlBody"></param>
        /// <returns></returns>
        public string GetVisitDate(string htmlBody)
        {
            var documentService = htmlBody.IndexOf("Visit Date:", System.StringComparison.OrdinalIgnoreCase);
            if (documentService < 0)
            {
                return "";
            }
            var indexOf1 = htmlBody.IndexOf("<br", documentService, System.StringComparison.OrdinalIgnoreCase);
            if (indexOf1 < 0)
            {
                return "";
            }
            // The result keeps the "Visit Date:" label and any markup up to the next <br. Only
            // </SPAN> is stripped, and that replace is case-sensitive.
            var visitDate = htmlBody.Substring(documentService, indexOf1 - documentService);
            visitDate = visitDate.Replace("</SPAN>", "");
            return visitDate;
        }

        #endregion
    }
}
