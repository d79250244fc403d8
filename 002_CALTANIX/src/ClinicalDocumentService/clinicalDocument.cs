namespace CALTANIX.ClinicalDocumentService
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:hl7-org:v3")]
    public class PN : EN {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:hl7-org:v3")]
    public class AD : ANY {
        
        private adxpdelimiter[] delimiterField;
        
        private adxpcountry[] countryField;
        
        private adxpstate[] stateField;
        
        private adxpcounty[] countyField;
        
        private adxpcity[] cityField;
        
        private adxppostalCode[] postalCodeField;
        
        private adxpstreetAddressLine[] streetAddressLineField;
        
        private adxphouseNumber[] houseNumberField;
        
        private adxphouseNumberNumeric[] houseNumberNumericField;
        
        private adxpdirection[] directionField;
        
        private adxpstreetName[] streetNameField;
        
        private adxpstreetNameBase[] streetNameBaseField;
        
        private adxpstreetNameType[] streetNameTypeField;
        
        private adxpadditionalLocator[] additionalLocatorField;
        
        private adxpunitID[] unitIDField;
        
        private adxpunitType[] unitTypeField;
        
        private adxpcareOf[] careOfField;
        
        private adxpcensusTract[] censusTractField;
        
        private adxpdeliveryAddressLine[] deliveryAddressLineField;
        
        private adxpdeliveryInstallationType[] deliveryInstallationTypeField;
        
        private adxpdeliveryInstallationArea[] deliveryInstallationAreaField;
        
        private adxpdeliveryInstallationQualifier[] deliveryInstallationQualifierField;
        
        private adxpdeliveryMode[] deliveryModeField;
        
        private adxpdeliveryModeIdentifier[] deliveryModeIdentifierField;
        
        private adxpbuildingNumberSuffix[] buildingNumberSuffixField;
        
        private adxppostBox[] postBoxField;
        
        private adxpprecinct[] precinctField;
        
        private SXCM_TS[] useablePeriodField;
        
        private string useField;
        
        private bool isNotOrderedField;
        
        private bool isNotOrderedFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("delimiter", IsNullable=true, Order=0)]
        public adxpdelimiter[] delimiter {
            get {
                return this.delimiterField;
            }
            set {
                this.delimiterField = value;
                this.RaisePropertyChanged("delimiter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("country", IsNullable=true, Order=1)]
        public adxpcountry[] country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("state", IsNullable=true, Order=2)]
        public adxpstate[] state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
                this.RaisePropertyChanged("state");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("county", IsNullable=true, Order=3)]
        public adxpcounty[] county {
            get {
                return this.countyField;
            }
            set {
                this.countyField = value;
                this.RaisePropertyChanged("county");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("city", IsNullable=true, Order=4)]
        public adxpcity[] city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("postalCode", IsNullable=true, Order=5)]
        public adxppostalCode[] postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("streetAddressLine", IsNullable=true, Order=6)]
        public adxpstreetAddressLine[] streetAddressLine {
            get {
                return this.streetAddressLineField;
            }
            set {
                this.streetAddressLineField = value;
                this.RaisePropertyChanged("streetAddressLine");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("houseNumber", IsNullable=true, Order=7)]
        public adxphouseNumber[] houseNumber {
            get {
                return this.houseNumberField;
            }
            set {
                this.houseNumberField = value;
                this.RaisePropertyChanged("houseNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("houseNumberNumeric", IsNullable=true, Order=8)]
        public adxphouseNumberNumeric[] houseNumberNumeric {
            get {
                return this.houseNumberNumericField;
            }
            set {
                this.houseNumberNumericField = value;
                this.RaisePropertyChanged("houseNumberNumeric");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("direction", IsNullable=true, Order=9)]
        public adxpdirection[] direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
                this.RaisePropertyChanged("direction");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("streetName", IsNullable=true, Order=10)]
        public adxpstreetName[] streetName {
            get {
                return this.streetNameField;
            }
            set {
                this.streetNameField = value;
                this.RaisePropertyChanged("streetName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("streetNameBase", IsNullable=true, Order=11)]
        public adxpstreetNameBase[] streetNameBase {
            get {
                return this.streetNameBaseField;
            }
            set {
                this.streetNameBaseField = value;
                this.RaisePropertyChanged("streetNameBase");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("streetNameType", IsNullable=true, Order=12)]
        public adxpstreetNameType[] streetNameType {
            get {
                return this.streetNameTypeField;
            }
            set {
                this.streetNameTypeField = value;
                this.RaisePropertyChanged("streetNameType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("additionalLocator", IsNullable=true, Order=13)]
        public adxpadditionalLocator[] additionalLocator {
            get {
                return this.additionalLocatorField;
            }
            set {
                this.additionalLocatorField = value;
                this.RaisePropertyChanged("additionalLocator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("unitID", IsNullable=true, Order=14)]
        public adxpunitID[] unitID {
            get {
                return this.unitIDField;
            }
            set {
                this.unitIDField = value;
                this.RaisePropertyChanged("unitID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("unitType", IsNullable=true, Order=15)]
        public adxpunitType[] unitType {
            get {
                return this.unitTypeField;
            }
            set {
                this.unitTypeField = value;
                this.RaisePropertyChanged("unitType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("careOf", IsNullable=true, Order=16)]
        public adxpcareOf[] careOf {
            get {
                return this.careOfField;
            }
            set {
                this.careOfField = value;
                this.RaisePropertyChanged("careOf");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("censusTract", IsNullable=true, Order=17)]
        public adxpcensusTract[] censusTract {
            get {
                return this.censusTractField;
            }
            set {
                this.censusTractField = value;
                this.RaisePropertyChanged("censusTract");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deliveryAddressLine", IsNullable=true, Order=18)]
        public adxpdeliveryAddressLine[] deliveryAddressLine {
            get {
                return this.deliveryAddressLineField;
            }
            set {
                this.deliveryAddressLineField = value;
                this.RaisePropertyChanged("deliveryAddressLine");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deliveryInstallationType", IsNullable=true, Order=19)]
        public adxpdeliveryInstallationType[] deliveryInstallationType {
            get {
                return this.deliveryInstallationTypeField;
            }
            set {
                this.deliveryInstallationTypeField = value;
                this.RaisePropertyChanged("deliveryInstallationType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deliveryInstallationArea", IsNullable=true, Order=20)]
        public adxpdeliveryInstallationArea[] deliveryInstallationArea {
            get {
                return this.deliveryInstallationAreaField;
            }
            set {
                this.deliveryInstallationAreaField = value;
                this.RaisePropertyChanged("deliveryInstallationArea");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deliveryInstallationQualifier", IsNullable=true, Order=21)]
        public adxpdeliveryInstallationQualifier[] deliveryInstallationQualifier {
            get {
                return this.deliveryInstallationQualifierField;
            }
            set {
                this.deliveryInstallationQualifierField = value;
                this.RaisePropertyChanged("deliveryInstallationQualifier");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deliveryMode", IsNullable=true, Order=22)]
        public adxpdeliveryMode[] deliveryMode {
            get {
                return this.deliveryModeField;
            }
            set {
                this.deliveryModeField = value;
                this.RaisePropertyChanged("deliveryMode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deliveryModeIdentifier", IsNullable=true, Order=23)]
        public adxpdeliveryModeIdentifier[] deliveryModeIdentifier {
            get {
                return this.deliveryModeIdentifierField;
            }
            set {
                this.deliveryModeIdentifierField = value;
                this.RaisePropertyChanged("deliveryModeIdentifier");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("buildingNumberSuffix", IsNullable=true, Order=24)]
        public adxpbuildingNumberSuffix[] buildingNumberSuffix {
            get {
                return this.buildingNumberSuffixField;
            }
            set {
                this.buildingNumberSuffixField = value;
                this.RaisePropertyChanged("buildingNumberSuffix");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("postBox", IsNullable=true, Order=25)]
        public adxppostBox[] postBox {
            get {
                return this.postBoxField;
            }
            set {
                this.postBoxField = value;
                this.RaisePropertyChanged("postBox");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("precinct", IsNullable=true, Order=26)]
        public adxpprecinct[] precinct {
            get {
                return this.precinctField;
            }
            set {
                this.precinctField = value;
                this.RaisePropertyChanged("precinct");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("useablePeriod", IsNullable=true, Order=27)]
        public SXCM_TS[] useablePeriod {
            get {
                return this.useablePeriodField;
            }
            set {
                this.useablePeriodField = value;
                this.RaisePropertyChanged("useablePeriod");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string use {
            get {
                return this.useField;
            }
            set {
                this.useField = value;
                this.RaisePropertyChanged("use");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public bool isNotOrdered {
            get {
                return this.isNotOrderedField;
            }
            set {
                this.isNotOrderedField = value;
                this.RaisePropertyChanged("isNotOrdered");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isNotOrderedSpecified {
            get {
                return this.isNotOrderedFieldSpecified;
            }
            set {
                this.isNotOrderedFieldSpecified = value;
                this.RaisePropertyChanged("isNotOrderedSpecified");
            }
        }
    }
}
