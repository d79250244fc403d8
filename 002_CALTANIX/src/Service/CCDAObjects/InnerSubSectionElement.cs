/*
 * Wraps one XML node as a narrative element: its plain text, plus markup that can be written back
 * out. Remove and the node id are left for callers to set.
 */
using System.Xml;

namespace CALTANIX.Service.CCDAObjects
{
    public class InnerSubSectionElement
    {
        public string Text { get; set; }
        public string InnerSubSectionElementXml { get; set; }
        public bool Remove { get; set; }
        public string InnerSubSectionElementNodeId { get; set; }

        #region InnerSubSectionElement

        /// <summary>
        /// InnerSubSectionElement
        /// </summary>
        /// <param name="node"></param>
        public InnerSubSectionElement(XmlNode node)
        {
            Text = node.InnerText;
            // Element siblings have a null Value, so only a following text-like node, such as the
            // value after a label, is appended.
            if (node.NextSibling != null && !string.IsNullOrEmpty(node.NextSibling.Value))
            {
                InnerSubSectionElementXml = node.OuterXml + node.NextSibling.Value;
            }
            else
            {
                InnerSubSectionElementXml = node.OuterXml;
            }
        }

        #endregion

    }
}
