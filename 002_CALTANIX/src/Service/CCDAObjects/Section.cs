/*
 * Reads one CCDA section node into its title, its template id and code markup, and a list of
 * SectionElement objects cut from its narrative text. The narrative is split by rules chosen from
 * the upper-cased title. The SectionXml getter depends on Remove: while Remove is false it returns
 * the section's own markup, and when Remove is set it builds a stub section. The stub reuses the
 * stored templateId, code and title markup with placeholder text, so the parts stored by the
 * constructor must be set before Remove is used.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CALTANIX.Service.CCDAObjects
{
    public class Section
    {
        #region Variables

        /// <summary>
        /// Full section markup with the hl7org text removed; returned only while Remove is false.
        /// </summary>
        private string _sectionXml;
        public readonly List<SectionElement> SectionElements;
        private readonly SectionElement _sectionElement;
        private readonly string _allergyId;

        #endregion

        #region Properties

        public string Title { get; set; }
        public string SectionNodeId { get; set; }

        public string SectionXml
        {
            get
            {
                // The stub keeps the section's identity, meaning its templateIds, code and title,
                // but swaps the narrative for a placeholder picked by upper-cased title. Here
                // "Immunizations" matches the IMMUNIZATIONS case.
                if (Remove)
                {
                    switch (Title.ToUpper())
                    {
                        case "SOCIAL HISTORY (SMOKING STATUS)":
                        case "IMMUNIZATIONS":
                            return Keys.CcdaXmlTags.SectionStart + TemplateIdTag + CodeTag + Keys.CcdaXmlTags.TitleStart + Title + Keys.CcdaXmlTags.TitleEnd + Keys.CcdaXmlTags.SocHistImmEmptyTextTag + EntryTag + Keys.CcdaXmlTags.SectionEnd;

                        case "CARE TEAM":
                            return Keys.CcdaXmlTags.SectionStart + TemplateIdTag + CodeTag + Keys.CcdaXmlTags.TitleStart + Title + Keys.CcdaXmlTags.TitleEnd + Keys.CcdaXmlTags.CareTeamEmtpyTextTag + EntryTag + Keys.CcdaXmlTags.SectionEnd;

                        default:
                            return Keys.CcdaXmlTags.SectionStart + TemplateIdTag + CodeTag + Keys.CcdaXmlTags.TitleStart + Title + Keys.CcdaXmlTags.TitleEnd + Keys.CcdaXmlTags.EmptyTextTag + EntryTag + Keys.CcdaXmlTags.SectionEnd;
                    }
                }
                return _sectionXml;
            }
            set { _sectionXml = value; }
        }

        /// <summary>
        /// Root of the first templateId child that has one; later templateIds are ignored here.
        /// </summary>
        private string TemplateId { get; set; }
        /// <summary>
        /// Concatenation of every templateId child's markup, in order.
        /// </summary>
        private string TemplateIdTag { get; set; }
        private string CodeTag { get; set; }
        private string EntryTag { get; set; }

        public bool Remove { get; set; }

        #endregion

        #region Section

        /// <summary>
        /// Reads a section element: its title, template id, code and the elements of its narrative
        /// (text). Each element is cut the way SectionElement reads it for the section's title.
        /// </summary>
        public Section(XmlNode node)
        {
            SectionElements = new List<SectionElement>();
            // Remove is still false at this point, so the getter returns this value unchanged.
            SectionXml = node.OuterXml.Replace(Keys.RemoveTag.hl7org, "");
            TemplateIdTag = "";
            CodeTag = "";
            EntryTag = "";
            Title = "";
            XmlNode text = null;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == Keys.CcdaXmlNodes.templateId)
                {
                    TemplateIdTag += child.OuterXml.Replace(Keys.RemoveTag.hl7org, "");
                    if (TemplateId == null && child.Attributes != null && child.Attributes[Keys.CcdaXmlNodes.root] != null)
                        TemplateId = child.Attributes[Keys.CcdaXmlNodes.root].Value;
                }
                // If a child name repeats, the last code, title or text child wins.
                if (child.Name == Keys.CcdaXmlNodes.code) CodeTag = child.OuterXml.Replace(Keys.RemoveTag.hl7org, "");
                if (child.Name == Keys.CcdaXmlNodes.title) Title = child.InnerText;
                if (child.Name == Keys.CcdaXmlNodes.text) text = child;
            }
            // A redacted problem list keeps the empty problem entry.
            if (Title.ToUpper().StartsWith(Keys.CcdaSectionText.PROBLEMS)) EntryTag = Keys.EmptyEntryNodes.Problems;
            // With no text child, or no text markup found, SectionElements stays empty.
            if (text == null || GetTextSection(SectionXml) == "") return;

            var sectionName = Title.ToUpper();
            var heading = "";
            foreach (XmlNode child in text.ChildNodes)
            {
                var isText = child.Name == Keys.CcdaXmlNodes.poundText;
                var isStyled = child.Name == Keys.CcdaXmlNodes.content && child.Attributes != null && child.Attributes["styleCode"] != null;
                // Blank text nodes and line breaks never become elements.
                if ((isText && child.Value.Trim().Length == 0) || child.Name == "br") continue;

                // Only content nodes styled Bold or Italics start an element here; other nodes are
                // skipped. Each element gets the whole section node.
                if (sectionName == Keys.CcdaSectionText.PLAN_OF_CARE || sectionName == Keys.CcdaSectionText.TODAYS_INSTRUCTIONS)
                {
                    // Each bold heading starts an element; the text up to the next one is its part.
                    if (isStyled && IsSectionElement(child))
                        SectionElements.Add(new SectionElement(node, child.InnerText, "", sectionName));
                }
                else if (sectionName == Keys.CcdaSectionText.PROBLEMS_ENCOUNTERS_DIAGNOSES)
                {
                    // Each heading line ("Active:") starts an element; the lists after it are its items.
                    if (isText)
                        SectionElements.Add(new SectionElement(node, child.Value.Replace(Keys.CcdaXmlTags.Crlf, "").Trim(), "", sectionName));
                }
                else if (sectionName == Keys.CcdaSectionText.CARE_TEAM || sectionName == Keys.CcdaSectionText.VITAL_SIGNS)
                {
                    // A label and the text after it ("Visit Provider: JOHN SMITH", "Pulse: 72").
                    if (child.Name == Keys.CcdaXmlNodes.content)
                    {
                        // Value is the text node right after the label; if that sibling is missing
                        // or is not text, the value is empty.
                        var value = child.NextSibling != null && child.NextSibling.Name == Keys.CcdaXmlNodes.poundText ? child.NextSibling.Value : "";
                        var xml = child.OuterXml.Replace(Keys.RemoveTag.hl7org, "") + value;
                        // Example: label "Pulse:" followed by " 72" gives the text "Pulse:^72",
                        // and the markup gets a closing br.
                        if (sectionName == Keys.CcdaSectionText.VITAL_SIGNS)
                            SectionElements.Add(new SectionElement(child, child.InnerText + "^" + value.Trim(), xml + Keys.CcdaXmlTags.BrClose, sectionName));
                        else
                            SectionElements.Add(new SectionElement(child, child.InnerText, xml, sectionName));
                    }
                }
                else if (child.Name == Keys.CcdaXmlNodes.list || child.Name == Keys.CcdaXmlNodes.table)
                {
                    // A list or table is named by the heading ahead of it, else by the title.
                    SectionElements.Add(new SectionElement(child, heading.Length > 0 ? heading : Title, "", sectionName));
                    // Cleared so a heading names only the first list or table after it.
                    heading = "";
                }
                else if (IsHeading(child))
                {
                    // A node counts as a heading only when IsHeading finds a list or table after
                    // it; it adds no element itself.
                    heading = child.InnerText.Trim();
                }
                else
                {
                    // Any remaining node becomes an element with no name and no markup.
                    SectionElements.Add(new SectionElement(child, "", "", sectionName));
                }
            }
        }

        #endregion

        #region GetTextSection

        /// <summary>
        /// GetTextSection -- returns the text section from the section xml
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        private static string GetTextSection(string xml)
        {
            var xmlTextStart = xml.IndexOf(Keys.CcdaXmlTags.TextStartOpen, StringComparison.Ordinal);
            var xmlTextEnd = xml.IndexOf(Keys.CcdaXmlTags.TextEnd, StringComparison.Ordinal);
            // Runs from the first text start tag through the first text end tag. If the end is not
            // after the start, for example when both are missing (-1 < -1 is false), the result is
            // "".
            return (xmlTextStart < xmlTextEnd) ? xml.Substring(xmlTextStart, (xmlTextEnd + Keys.CcdaXmlTags.TextEnd.Length) - xmlTextStart) : "";
        }

        #endregion

        #region IsHeading

        /// <summary>
        /// True when the next node after this one, line breaks and blanks aside, is a list or table.
        /// </summary>
        private static bool IsHeading(XmlNode node)
        {
            for (var next = node.NextSibling; next != null; next = next.NextSibling)
            {
                // Line breaks and blank text between a heading and its list are skipped, so
                // "Active:<br/><list>" still counts.
                if (next.Name == "br" || (next.Name == Keys.CcdaXmlNodes.poundText && next.Value.Trim().Length == 0)) continue;
                return next.Name == Keys.CcdaXmlNodes.list || next.Name == Keys.CcdaXmlNodes.table;
            }
            return false;
        }

        #endregion

        #region IsSectionElement

        /// <summary>
        /// The styleCode test is case-sensitive and exact, so "bold" or "Bold Italics" return
        /// false.
        /// </summary>
        private bool IsSectionElement(XmlNode contentNode)
        {
            if (contentNode.Attributes != null && contentNode.Attributes["styleCode"] != null)
                return contentNode.Attributes["styleCode"].Value == "Bold" || contentNode.Attributes["styleCode"].Value == "Italics";
            return false;
        }

        #endregion
    }
}
