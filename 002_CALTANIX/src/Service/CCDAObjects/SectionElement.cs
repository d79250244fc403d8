/*
 * Builds one section of a CCDA narrative from an XML node plus optional text and XML fragment, and
 * splits it into SubSectionElement children. The constructor first balances the fragment's text
 * tags. It then picks a parsing branch by section name; each named branch returns, so only unnamed
 * sections reach the generic text extraction at the end. The plan-of-care branch uses
 * IsSubSectionElement to spot subheadings and GetUnstructuredSectionXml to cut the section's own
 * slice out of the narrative. The care team branch checks names against the provider list from
 * StaticRpcCalls.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CALTANIX.Service.CCDAObjects
{
    public class SectionElement
    {
        public String Text { get; set; }
        public string SectionElementXml { get; set; }
        public bool Remove { get; set; }
        public String SectionElementNodeId { get; set; }

        /// <summary>
        /// Set only by the care team branch. A new instance always starts with it null, so the
        /// provider list is fetched once for each care team section built.
        /// </summary>
        private readonly List<ViewModel.ProviderViewModel> _providers;

        private string SectionName { get; set; }
        /// <summary>
        /// Filled by the constructor. It stays empty for reason for referral, reason for visit,
        /// social history and unnamed sections.
        /// </summary>
        public readonly List<SubSectionElement> SubSectionElements = new List<SubSectionElement>();
        public SectionElement(XmlNode xml, string sectionElementText = "", string sectionElementXml = "", string sectionName="")
        {
            SectionName = sectionName;
            // Balances a partial fragment so it is wrapped in the text tags. If it only has the
            // closing tag, the opening tag is prefixed; if it only has the opening tag, the
            // closing tag is appended.
            if (!String.IsNullOrEmpty(sectionElementXml))
            {
                if (sectionElementXml.EndsWith(Keys.CcdaXmlTags.TextEnd))
                {
                    if (!sectionElementXml.StartsWith(Keys.CcdaXmlTags.TextStartOpen))
                    {
                        sectionElementXml = Keys.CcdaXmlTags.TextStart + sectionElementXml;
                    }
                }
                else if (sectionElementXml.StartsWith(Keys.CcdaXmlTags.TextStartOpen) && !sectionElementXml.EndsWith(Keys.CcdaXmlTags.TextStart))
                {
                    sectionElementXml += Keys.CcdaXmlTags.TextEnd;
                }
            }
            // An empty or null fragment falls back to the whole node's XML, so later slicing
            // always has a string to search.
            SectionElementXml = String.IsNullOrEmpty(sectionElementXml) ? xml.OuterXml : sectionElementXml;
            Text = sectionElementText;
            string section = "";
            var lookForSubsections = false;

            // Reason for referral keeps only the text and XML set above and gets no subsections.
            if (sectionName == "REASON FOR REFERRAL")
            {
                return;
            }
            if (sectionName == "RECENT LAB RESULTS")
            {
                // Each child of every tbody child of the node becomes one subsection, carrying its
                // own inner text and XML.
                foreach (XmlNode node in xml.ChildNodes)
                {
                    if (node.Name == Keys.CcdaXmlNodes.tbody)
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                                SubSectionElements.Add(new SubSectionElement(node1, node1.InnerText, node1.OuterXml, sectionName));
                        }
                    }
                }
                return;
            }
            if (sectionName == "CARE TEAM")
            {
                if (_providers == null)
                {
                    _providers = StaticRpcCalls.GetAllProviders();
                }
                // The provider name is whatever follows the first ContentEnd marker, up to the end
                // of the fragment, trimmed. A marker at index 0 is not accepted.
                var startIndex = SectionElementXml.IndexOf(Keys.CcdaXmlTags.ContentEnd, StringComparison.OrdinalIgnoreCase);
                if (startIndex > 0)
                {
                    var foundProvider = false;
                    var providerName = SectionElementXml.Substring(startIndex + Keys.CcdaXmlTags.ContentEnd.Length, SectionElementXml.Length-(startIndex+Keys.CcdaXmlTags.ContentEnd.Length)).Trim();
                    var names = providerName.Split(' ');
                    // At least two space-separated words are needed; only the first two are used
                    // as first and last name.
                    if (names.Length > 1)
                    {
                        var firstName = names[0];
                        var lastName = names[1];
                        foreach (var pvm in _providers)
                        {
                            // Provider names are upper-cased before Contains, so a name from the
                            // XML matches only if it is written in upper case.
                            if (pvm.FirstName.ToUpper().Contains(firstName) && pvm.LastName.ToUpper().Contains(lastName))
                            {
                                foundProvider = true;
                                SubSectionElements.Add(
                                    new SubSectionElement(xml, providerName, SectionElementXml, sectionName));
                                break;
                            }

                        }
                        if (!foundProvider)
                        {
                            SubSectionElements.Add(
                                new SubSectionElement(xml, providerName, SectionElementXml, sectionName));
                        }
                    }
                }
                return;

            }
            if (sectionName == "TODAY'S INSTRUCTIONS AND PATIENT DECISION AIDS" ||
                sectionName == "PLAN OF CARE")
            {
                // Walks the content and list children of each text child. A content whose text
                // equals Text (ignoring case) opens this section and takes its XML slice.
                // Following Bold Italics content nodes become subsections until the first content
                // that is not one.
                foreach (XmlNode node1 in xml.ChildNodes)
                {
                    if (node1.Name == Keys.CcdaXmlNodes.text)
                    {
                        foreach (XmlNode node in node1.ChildNodes)
                        {
                            if (node.Name == Keys.CcdaXmlNodes.content)
                            {
                                if (node.InnerText.ToUpper() == Text.ToUpper())
                                {
                                    SectionElementXml = GetUnstructuredSectionXml(node1.OuterXml,
                                        node.OuterXml);
                                    lookForSubsections = true;
                                }
                                else if (lookForSubsections)
                                {
                                    if (!IsSubSectionElement(node))
                                    {
                                        lookForSubsections = false;
                                    }
                                    else
                                    {
                                        SubSectionElements.Add(new SubSectionElement(node,
                                            node.InnerText, node1.OuterXml, sectionName));
                                    }
                                }
                            }
                            if (node.Name == Keys.CcdaXmlNodes.list)
                            {
                                // Lists are taken only while the section is open. The list node
                                // goes to each subsection together with its item's text, so
                                // SubSectionElement can find the matching item.
                                if (lookForSubsections)
                                {
                                    //this is section -- subsection -- bulleted list
                                    foreach (XmlNode node2 in node.ChildNodes)
                                    {
                                        if (node2.Name == Keys.CcdaXmlNodes.item)
                                        {
                                            SubSectionElements.Add(new SubSectionElement(node, node2.InnerText,
                                                node1.OuterXml, sectionName));
                                        }
                                    }
                                }
                            }
                        }
// ReSharper disable once RedundantJumpStatement
                        continue;
                    }

                }
                return;
            } 

            // Contains means any name that includes SOCIAL HISTORY takes this branch and keeps the
            // whole node's XML without subsections.
            if (sectionName == "REASON FOR VISIT" ||
                sectionName.Contains("SOCIAL HISTORY") || 
                sectionName.Contains("SOCIAL HISTORY (SMOKING STATUS)"))
            {
                SectionElementXml = xml.OuterXml;
                return;
            } 
            
            
            if (sectionName == "ALLERGIES, ADVERSE REACTIONS, ALERTS" ||
                sectionName == "MEDICATIONS" || 
                sectionName == "IMMUNIZATIONS" || 
                sectionName == "PROCEDURES" )
            {
                SectionElementXml = xml.OuterXml;
                // The node's item children each become one subsection. The text comes from the
                // item's first content or #text child, and the whole item is passed as the node.
                foreach (XmlNode node1 in xml.ChildNodes)
                {
                    if (node1.Name == Keys.CcdaXmlNodes.item)
                    {
                        foreach (XmlNode node in node1.ChildNodes)
                        {
                            if (node.Name == Keys.CcdaXmlNodes.content || node.Name == Keys.CcdaXmlNodes.poundText)
                            {
                                SubSectionElements.Add(new SubSectionElement(node1, node.InnerText, node1.OuterXml, sectionName));
                                break;
                            }
                        }

                    }
                }
                return;
            }

            if (sectionName == "PROBLEMS/ENCOUNTER DIAGNOSES" )
            {
                foreach (XmlNode node1 in xml.ChildNodes)
                {
                    if (node1.Name == Keys.CcdaXmlNodes.text)
                    {
                        // Each #text child sets the current heading, with CRLF removed and
                        // trimmed. The items in lists that follow it are added only while that
                        // heading equals Text, ignoring case. For example, under the heading
                        // "Active Problems" with Text "ACTIVE PROBLEMS", every item is added.
                        foreach (XmlNode node in node1.ChildNodes)
                        {
                            if (node.Name == Keys.CcdaXmlNodes.poundText)
                            {
                                section = node.InnerText.Replace(Keys.CcdaXmlTags.Crlf, "").Trim();
                            }
                            if (node.Name == Keys.CcdaXmlNodes.list)
                            {
                                foreach (XmlNode node2 in node.ChildNodes)
                                {
                                    if (node2.Name == Keys.CcdaXmlNodes.item && section.ToUpper() == Text.ToUpper())
                                    {
                                        SubSectionElements.Add(new SubSectionElement(xml, node2.InnerText, node2.OuterXml,
                                            "PROBLEMS/ENCOUNTER DIAGNOSES"));
                                    }

                                }
                            }
                        }
                    }
                }
                return;
            }
            if (sectionName == "VITAL SIGNS")
            {
                var startIndex = SectionElementXml.IndexOf("<content ID", StringComparison.Ordinal);
                string sectionElementXml0 = "";
                // The slice is taken from the property, starting at the index found in the
                // property.
                if (startIndex > 0)
                {
                     // The tail from the first "<content ID" onwards holds one ';'-separated piece
                     // per vital sign value.
                     sectionElementXml0 = SectionElementXml.Substring(startIndex, SectionElementXml.Length - startIndex);
                }
                else
                {
                    // Without content IDs, the label is the text between the last '>' before the
                    // first "<br" and the "<br" itself. For example, "<td>Height<br/>" gives
                    // "Height".
                    startIndex = SectionElementXml.IndexOf("<br", StringComparison.Ordinal);
                    if (startIndex>0)
                    {
                        var lastOpenCaratIdx = SectionElementXml.LastIndexOf(">", startIndex, StringComparison.Ordinal);
                        var label = SectionElementXml.Substring(lastOpenCaratIdx + 1, startIndex - (lastOpenCaratIdx + 1));
                        if (lastOpenCaratIdx < startIndex)  //Believe these checks are unnecessary, would have to be wrong xml from server.  Will leave just in case though.
                        {
                            var sse2 = new SubSectionElement(xml, label,
                                sectionElementXml, "VITAL SIGNS");
                            SubSectionElements.Add(sse2);
                        }
                    }
                    // Drops everything from the first '^' in Text, provided the '^' is not at
                    // index 0.
                    var caratIdx = Text.IndexOf("^", StringComparison.Ordinal);
                    if (caratIdx > 0)
                    {
                        Text = Text.Substring(0, caratIdx);
                    }

                    return;
                }
                
                // Pairs the values by position. For example, text "Vitals^120/80;72" sets Text to
                // "Vitals" and gives the values "120/80" and "72". Two XML pieces then yield two
                // subsections, value i with piece i. A count mismatch or a missing '^' adds
                // nothing.
                var textSplit = sectionElementXml0.Split(';');
                var valueSplit = sectionElementText.Split('^');
                Text = valueSplit[0];
                if (valueSplit.Length < 2) return;                 
                var valueSplit2 = valueSplit[1].Split(';');
                if (valueSplit2.Length != textSplit.Length) return;       
                var index1 = 0;
                foreach (var text in valueSplit2)
                {
                    var sse1 = new SubSectionElement(xml, text,
                        textSplit[index1], "VITAL SIGNS");
                    SubSectionElements.Add(sse1);
                    index1++;
                }
                return;
            }

            // Generic path for unnamed sections: the node's full inner text wins whenever it is
            // non-empty.
            if (!String.IsNullOrEmpty(xml.InnerText))
            {
                Text = xml.InnerText;
                return;
            }
            // Reached only when the node has no inner text. Text then comes from the first fitting
            // text child; for content nodes, colons are removed.
            if (xml.Name == Keys.CcdaXmlNodes.content)
            {
                foreach (XmlNode node in xml.ChildNodes)
                {
                    if (node.Name == Keys.CcdaXmlNodes.poundText)
                    {
                        Text = node.InnerText.Replace(":","");
                        return;
                    }
                }

            }
            else
            {
                foreach (XmlNode node in xml.ChildNodes)
                {
                    if (node.Name == Keys.CcdaXmlNodes.td ||
                        node.Name == Keys.CcdaXmlNodes.th ||
                        node.Name == Keys.CcdaXmlNodes.content)
                    {
                        foreach (XmlNode reference in node.ChildNodes)
                        {
                            if (reference.Name == Keys.CcdaXmlNodes.poundText || reference.Name == Keys.CcdaXmlNodes.text)
                            {
                                Text = reference.InnerText;
                                return;
                            }
                        }
// ReSharper disable once RedundantJumpStatement
                        continue;
                    }
                    if (node.Name == Keys.CcdaXmlNodes.poundText)
                    {
                        Text = node.InnerText;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// True only for elements whose styleCode attribute is exactly "Bold Italics". Nodes
        /// without attributes, such as text nodes, give false.
        /// </summary>
        private bool IsSubSectionElement(XmlNode contentNode)
        {
            if (contentNode.Attributes == null) return false;
            var styleCode = contentNode.Attributes["styleCode"];
            if (styleCode != null && styleCode.Value == "Bold Italics")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the XML from the matching heading content up to the next heading. The hl7org tag
        /// is stripped from both strings first so the content's XML can be found inside the text
        /// section's XML.
        /// </summary>
        private string GetUnstructuredSectionXml(string textSection, string contentSection)
        {
            string xml;
            textSection = textSection.Replace(Keys.RemoveTag.hl7org, "");
            contentSection = contentSection.Replace(Keys.RemoveTag.hl7org, "");
            var indexContent = textSection.IndexOf(contentSection, StringComparison.Ordinal);
            // The search starts 30 characters past the heading's start, which steps over the
            // heading's own attribute. The exact quoted "Bold" value does not match "Bold
            // Italics", so only the next plain-bold heading is found.
            var indexStyle = textSection.IndexOf("styleCode=\"Bold\"", indexContent + 30, StringComparison.Ordinal);
            if (indexStyle < 0)
            {
                // With no later heading, the slice ends at the next ContentStartOpen marker, or at
                // the end of the text. A closing text tag without its opening tag is then removed.
                var subIndexContent = textSection.IndexOf(Keys.CcdaXmlTags.ContentStartOpen, indexContent + 1, StringComparison.Ordinal);
                if (subIndexContent > indexContent)
                {
                    xml = textSection.Substring(indexContent, subIndexContent - indexContent);
                }
                else
                {
                    xml = textSection.Substring(indexContent,
                        textSection.Length - indexContent);
                }
                if (xml.Contains(Keys.CcdaXmlTags.TextEnd) && !xml.Contains(Keys.CcdaXmlTags.TextStart))
                {
                    xml = xml.Replace(Keys.CcdaXmlTags.TextEnd, "");
                }

                return xml;
            }
            if (indexStyle > indexContent)
            {
                if (indexStyle > 0)
                {
                    // Ends the slice at the ContentStartOpen marker that opens the next heading's
                    // element, found by searching backwards from its bold attribute.
                    var contentXmlEndIndex = textSection.LastIndexOf(Keys.CcdaXmlTags.ContentStartOpen, indexStyle,
                        StringComparison.Ordinal);
                    if (contentXmlEndIndex < indexStyle && contentXmlEndIndex > indexContent)
                    {
                        xml = textSection.Substring(indexContent,
                            contentXmlEndIndex - indexContent);

                        return xml;
                    }
                }
            }
            // Returned when the next heading's opening marker does not lie between the two
            // indexes.
            return "";
        }
    }
}
