using System;
using System.Collections.Generic;
using System.Xml;

namespace CALTANIX.Service.CCDAObjects
{
    public class Section
    {
        #region Variables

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
                // A removed section is rebuilt from its stored template id, code and entry tags
                // with an empty text block, so the section skeleton remains.
                if (Remove)
                {
                    // These titles match after upper-casing and use their own empty text tags.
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

        private string TemplateId { get; set; }
        private string TemplateIdTag { get; set; }
        private string CodeTag { get; set; }
        private string EntryTag { get; set; }

        public bool Remove { get; set; }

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
            // The result runs from the text open tag through the end of the closing tag; it is
            // empty when either tag is missing or they appear out of order.
            return (xmlTextStart < xmlTextEnd) ? xml.Substring(xmlTextStart, (xmlTextEnd + Keys.CcdaXmlTags.TextEnd.Length) - xmlTextStart) : "";
        }

        #endregion

        #region IsSectionElement

        private bool IsSectionElement(XmlNode contentNode)
        {
            // Only Bold or Italics styleCode values mark a section element.
            if (contentNode.Attributes != null)
                return contentNode.Attributes["styleCode"].Value == "Bold" || contentNode.Attributes["styleCode"].Value == "Italics";
            return false;
        }

        #endregion
    }
}
