/*
 * Turns one XML element into a printable whose fields are found by ID. The constructor fills
 * FieldDictionary, and the indexer, Fields and BucketName all read from it. Print starts true, and
 * Header and Footer stay null until a caller sets them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BEHRxGenerator.Templates;
using EnumerableFixer;

namespace BEHRxGenerator
{
    /// <summary>
    /// A printable read from one XML element: each child element holding only text is a field
    /// (element name = field ID). The extra field (the print date and time) is added under its own ID.
    /// </summary>
    public class XmlNodePrintable : IPrintable
    {
        private readonly string _bucketFieldId;

        public XmlNodePrintable(XmlNode node, string bucketFieldId, IFieldInstance extraField)
        {
            _bucketFieldId = bucketFieldId;
            FieldDictionary = new Dictionary<string, IFieldInstance>();
            // A name that repeats keeps the text of its last element; two <Drug> elements give the
            // second one's text.
            foreach (XmlElement e in node.ChildNodes.OfType<XmlElement>().Where(e => !e.ChildNodes.OfType<XmlElement>().Any()))
                FieldDictionary[e.Name] = new FieldInstance(e.Name, e.InnerText);
            // A field read from the XML under the same ID is kept instead of the extra field.
            if (extraField != null && !FieldDictionary.ContainsKey(extraField.FieldId))
                FieldDictionary.Add(extraField.FieldId, extraField);
            PrintableCustomValues = new NameValueCollection<string, IPrintableCustomValue>();
            Print = true;
        }

        public IDictionary<string, IFieldInstance> FieldDictionary { get; private set; }
        public bool Print { get; set; }
        public IFormGeneratorEntity PatientRecord { get { return null; } }
        public NameValueCollection<string, IPrintableCustomValue> PrintableCustomValues { get; private set; }
        public IEnumerable<IFieldInstance> Fields { get { return FieldDictionary.Values; } }
        /// <summary>
        /// An ID with no field gives null, from GetOrDefault's default.
        /// </summary>
        public IFieldInstance this[string itemId] { get { return FieldDictionary.GetOrDefault(itemId); } }
        public Header Header { get; set; }
        public Footer Footer { get; set; }

        public string BucketName
        {
            get
            {
                // When the bucket field is missing, BucketName is empty, never null.
                var bucket = this[_bucketFieldId];
                return bucket == null ? string.Empty : bucket.Text;
            }
        }
    }
}
