/*
 * Maps HL7 v3 values onto XmlSerializer shapes. Fields marked XmlAttribute become attributes,
 * fields marked XmlText become element text, and unmarked public fields such as IVL_TS.low become
 * child elements. Every class derives from ANY. The chains CD, CE, CS and ED, ST and TS, SXCM_TS,
 * IVL_TS let a field typed as a base type hold a narrower kind.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace CALTANIX.ClinicalDocumentService
{
    // The HL7 v3 data types and vocabularies that the generated document classes name, in their
    // plainest form: the type, its base and its value attributes.

    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ANY : INotifyPropertyChanged
    {
        /// <summary>
        /// XmlSerializer leaves a null attribute field out of the output, so nullFlavor appears
        /// only when it is set.
        /// </summary>
        [XmlAttribute] public string nullFlavor;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class II : ANY
    {
        [XmlAttribute] public string root;
        [XmlAttribute] public string extension;
    }

    /// <summary>
    /// Gives the XML type the dotted HL7 name, which C# cannot use as an identifier, while keeping
    /// II's root and extension attributes.
    /// </summary>
    [XmlType(TypeName = "POCD_MT000040.InfrastructureRoot.typeId", Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040InfrastructureRoottypeId : II { }

    public class CD : ANY
    {
        [XmlAttribute] public string code;
        [XmlAttribute] public string codeSystem;
        [XmlAttribute] public string codeSystemName;
        [XmlAttribute] public string displayName;
    }

    public class CE : CD { }

    public class CS : CE { }

    public class ED : ANY
    {
        /// <summary>
        /// The array's strings are written one after another as the element's text.
        /// </summary>
        [XmlText] public string[] Text;
    }

    public class ST : ED { }

    public class INT : ANY
    {
        [XmlAttribute] public string value;
    }

    public class TS : ANY
    {
        /// <summary>
        /// Kept as the text written in the document; nothing here parses the timestamp.
        /// </summary>
        [XmlAttribute] public string value;
    }

    public class SXCM_TS : TS { }

    public class IVL_TS : SXCM_TS
    {
        public TS low;
        public TS high;
    }

    public class EN : ANY
    {
        [XmlText] public string[] Text;
    }

    /// <summary>
    /// Each address part only renames ST, so all carry the same text content and differ only by
    /// their type.
    /// </summary>
    public class adxpdelimiter : ST { }
    public class adxpcountry : ST { }
    public class adxpstate : ST { }
    public class adxpcounty : ST { }
    public class adxpcity : ST { }
    public class adxppostalCode : ST { }
    public class adxpstreetAddressLine : ST { }
    public class adxphouseNumber : ST { }
    public class adxphouseNumberNumeric : ST { }
    public class adxpdirection : ST { }
    public class adxpstreetName : ST { }
    public class adxpstreetNameBase : ST { }
    public class adxpstreetNameType : ST { }
    public class adxpadditionalLocator : ST { }
    public class adxpunitID : ST { }
    public class adxpunitType : ST { }
    public class adxpcareOf : ST { }
    public class adxpcensusTract : ST { }
    public class adxpdeliveryAddressLine : ST { }
    public class adxpdeliveryInstallationType : ST { }
    public class adxpdeliveryInstallationArea : ST { }
    public class adxpdeliveryInstallationQualifier : ST { }
    public class adxpdeliveryMode : ST { }
    public class adxpdeliveryModeIdentifier : ST { }
    public class adxpbuildingNumberSuffix : ST { }
    public class adxppostBox : ST { }
    public class adxpprecinct : ST { }

    public enum ActClinicalDocument
    {
        DOCCLIN,
        CDALVLONE
    }

    /// <summary>
    /// Enums are read and written by member name, so DOCCLIN appears as the text "DOCCLIN"; an
    /// attribute value that matches no member makes deserialization fail.
    /// </summary>
    public enum xActRelationshipDocument
    {
        RPLC,
        APND,
        XFRM
    }
}
