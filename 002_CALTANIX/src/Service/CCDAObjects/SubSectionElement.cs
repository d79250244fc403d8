/*
 * Holds one subsection's text and XML, cut out according to the section name that SectionElement
 * passes in. Care team, problems and vital signs sections keep the text or XML that was given.
 * Plan-of-care sections find their item or slice. Allergy, medication and immunization items
 * collect the other content nodes as InnerSubSectionElement children. Any other name, PROCEDURES
 * included, falls through and uses the whole node's XML and inner text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CALTANIX.Service.CCDAObjects
{
    public class SubSectionElement
    {
        public string Text { get; set; }
        public string SubSectionElementXml { get; set; }

        /// <summary>
        /// Set only from an item's mscid attribute in the plan-of-care list case.
        /// </summary>
        private string SubSectionElementId { get; set; }

        public bool Remove { get; set; }
        public String SubSectionElementNodeId { get; set; }

        public readonly List<InnerSubSectionElement> InnerSubSectionElements = new List<InnerSubSectionElement>();
        public SubSectionElement(XmlNode node, string subSectionText="", string subSectionXml="", string sectionName="")
        {
            SubSectionElementXml = "";
            Text = subSectionText;
            if (sectionName.ToUpper() == "CARE TEAM")
            {
                SubSectionElementXml =subSectionText;
                return;
            }
            if (sectionName == "TODAY'S INSTRUCTIONS AND PATIENT DECISION AIDS" ||
                sectionName.ToUpper() == "PLAN OF CARE" 
                )
            {
                // For a list, the XML comes from the first item whose text equals Text, ignoring
                // case. If no item matches, the XML stays empty.
                if (node.Name == Keys.CcdaXmlNodes.list)
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        if (node1.Name == Keys.CcdaXmlNodes.item && node1.InnerText.ToUpper() == Text.ToUpper())
                        {
                            if (node1.Attributes != null && node1.Attributes["mscid"] != null)
                            {
                                var fenlevelId = node1.Attributes["mscid"].Value;
                                if (fenlevelId != null) SubSectionElementId = fenlevelId;
                            }
                            SubSectionElementXml = node1.OuterXml;
                            return;
                        }
                    }
                    return;
                }
                // Otherwise the node's XML, with hl7org stripped, is located in the given section
                // XML. The slice runs to the next "<content" or, failing that, to "</text>"; if
                // the node is not found, the XML stays empty.
                var index = subSectionXml.IndexOf(node.OuterXml.Replace(Keys.RemoveTag.hl7org, ""), StringComparison.Ordinal);
                if (index<0) return;
                var endIndex = subSectionXml.IndexOf("<content", index + 1, StringComparison.Ordinal);
                if (endIndex > index)
                {
                    SubSectionElementXml =subSectionXml.Substring(index, endIndex-index) ;
                    return;
                }
                if (endIndex<0)
                {
                    endIndex = subSectionXml.IndexOf("</text>", index + 1, StringComparison.Ordinal);
                    if (endIndex > index)
                    {
                        SubSectionElementXml = subSectionXml.Substring(index, endIndex - index);


                    }
                }
// ReSharper disable once RedundantJumpStatement
                return;

            }
            if (sectionName == "ALLERGIES, ADVERSE REACTIONS, ALERTS" ||
                sectionName == "MEDICATIONS" || sectionName == "IMMUNIZATIONS" )
            {
                // A content child matching Text makes the whole item the XML. Every other content
                // child becomes an inner subsection.
                foreach (var node1 in node.ChildNodes.Cast<XmlNode>().Where(node1 => node1.Name == Keys.CcdaXmlNodes.content))
                {
                    if (node1.InnerText.ToUpper() == Text.ToUpper())
                    {
                        SubSectionElementXml = node.OuterXml;
                    }
                    else
                    {
                        InnerSubSectionElements.Add(new InnerSubSectionElement(node1));
                    }
                }
                // An item whose text contains NONE and whose first child is plain text takes the
                // given XML instead.
                if (String.IsNullOrEmpty(SubSectionElementXml) && subSectionText.ToUpper().Contains("NONE"))
                {
                    if (node.FirstChild.Name == Keys.CcdaXmlNodes.poundText)
                    {
                        SubSectionElementXml = subSectionXml;
                    }
                }
                return;
            } 
            if (sectionName == "PROBLEMS/ENCOUNTER DIAGNOSES")
            {
                SubSectionElementXml = subSectionXml;
                return;
            }
            if (sectionName == "VITAL SIGNS")
            {
                SubSectionElementXml = subSectionXml;
                return;
            }
            // The default path replaces the given text with the node's full inner text.
            SubSectionElementXml = node.OuterXml;
            Text = node.InnerText;
        }
    }
}
