using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;

namespace CALTANIX.ClinicalDocumentService
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.6.1055.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    [XmlType(TypeName = "POCD_MT000040.EntryRelationship", Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040EntryRelationship : INotifyPropertyChanged
    {
        private CS[] realmCodeField;

        private POCD_MT000040InfrastructureRoottypeId typeIdField;

        private II[] templateIdField;

        private INT sequenceNumberField;

        private BL seperatableIndField;

        private POCD_MT000040Act actField;

        private POCD_MT000040Encounter encounterField;

        private POCD_MT000040Observation observationField;

        private POCD_MT000040ObservationMedia observationMediaField;

        private POCD_MT000040Organizer organizerField;

        private POCD_MT000040Procedure procedureField;

        private POCD_MT000040RegionOfInterest regionOfInterestField;

        private POCD_MT000040SubstanceAdministration substanceAdministrationField;

        private POCD_MT000040Supply supplyField;

        private string nullFlavorField;

        private xActRelationshipEntryRelationship typeCodeField;

        private bool inversionIndField;

        private bool inversionIndFieldSpecified;

        private bool contextConductionIndField;

        private bool contextConductionIndFieldSpecified;

        private bool negationIndField;

        private bool negationIndFieldSpecified;

        private PropertyChangedEventHandler PropertyChangedEvent;

        [XmlElement("realmCode", IsNullable = true, Order = 0)]
        public CS[] realmCode
        {
            get
            {
                return this.realmCodeField;
            }
            set
            {
                this.realmCodeField = value;
                this.RaisePropertyChanged("realmCode");
            }
        }

        [XmlElement(Order = 1)]
        public POCD_MT000040InfrastructureRoottypeId typeId
        {
            get
            {
                return this.typeIdField;
            }
            set
            {
                this.typeIdField = value;
                this.RaisePropertyChanged("typeId");
            }
        }

        [XmlElement("templateId", IsNullable = true, Order = 2)]
        public II[] templateId
        {
            get
            {
                return this.templateIdField;
            }
            set
            {
                this.templateIdField = value;
                this.RaisePropertyChanged("templateId");
            }
        }

        [XmlElement(Order = 3)]
        public INT sequenceNumber
        {
            get
            {
                return this.sequenceNumberField;
            }
            set
            {
                this.sequenceNumberField = value;
                this.RaisePropertyChanged("sequenceNumber");
            }
        }

        [XmlElement(Order = 4)]
        public BL seperatableInd
        {
            get
            {
                return this.seperatableIndField;
            }
            set
            {
                this.seperatableIndField = value;
                this.RaisePropertyChanged("seperatableInd");
            }
        }

        [XmlElement(Order = 5)]
        public POCD_MT000040Act act
        {
            get
            {
                return this.actField;
            }
            set
            {
                this.actField = value;
                this.RaisePropertyChanged("act");
            }
        }

        [XmlElement(Order = 6)]
        public POCD_MT000040Encounter encounter
        {
            get
            {
                return this.encounterField;
            }
            set
            {
                this.encounterField = value;
                this.RaisePropertyChanged("encounter");
            }
        }

        [XmlElement(Order = 7)]
        public POCD_MT000040Observation observation
        {
            get
            {
                return this.observationField;
            }
            set
            {
                this.observationField = value;
                this.RaisePropertyChanged("observation");
            }
        }

        [XmlElement(Order = 8)]
        public POCD_MT000040ObservationMedia observationMedia
        {
            get
            {
                return this.observationMediaField;
            }
            set
            {
                this.observationMediaField = value;
                this.RaisePropertyChanged("observationMedia");
            }
        }

        [XmlElement(Order = 9)]
        public POCD_MT000040Organizer organizer
        {
            get
            {
                return this.organizerField;
            }
            set
            {
                this.organizerField = value;
                this.RaisePropertyChanged("organizer");
            }
        }

        [XmlElement(Order = 10)]
        public POCD_MT000040Procedure procedure
        {
            get
            {
                return this.procedureField;
            }
            set
            {
                this.procedureField = value;
                this.RaisePropertyChanged("procedure");
            }
        }

        [XmlElement(Order = 11)]
        public POCD_MT000040RegionOfInterest regionOfInterest
        {
            get
            {
                return this.regionOfInterestField;
            }
            set
            {
                this.regionOfInterestField = value;
                this.RaisePropertyChanged("regionOfInterest");
            }
        }

        [XmlElement(Order = 12)]
        public POCD_MT000040SubstanceAdministration substanceAdministration
        {
            get
            {
                return this.substanceAdministrationField;
            }
            set
            {
                this.substanceAdministrationField = value;
                this.RaisePropertyChanged("substanceAdministration");
            }
        }

        [XmlElement(Order = 13)]
        public POCD_MT000040Supply supply
        {
            get
            {
                return this.supplyField;
            }
            set
            {
                this.supplyField = value;
                this.RaisePropertyChanged("supply");
            }
        }

        [XmlAttribute]
        public string nullFlavor
        {
            get
            {
                return this.nullFlavorField;
            }
            set
            {
                this.nullFlavorField = value;
                this.RaisePropertyChanged("nullFlavor");
            }
        }

        [XmlAttribute]
        public xActRelationshipEntryRelationship typeCode
        {
            get
            {
                return this.typeCodeField;
            }
            set
            {
                this.typeCodeField = value;
                this.RaisePropertyChanged("typeCode");
            }
        }

        [XmlAttribute]
        public bool inversionInd
        {
            get
            {
                return this.inversionIndField;
            }
            set
            {
                this.inversionIndField = value;
                this.RaisePropertyChanged("inversionInd");
            }
        }

        [XmlIgnore]
        public bool inversionIndSpecified
        {
            get
            {
                return this.inversionIndFieldSpecified;
            }
            set
            {
                this.inversionIndFieldSpecified = value;
                this.RaisePropertyChanged("inversionIndSpecified");
            }
        }

        [XmlAttribute]
        public bool contextConductionInd
        {
            get
            {
                return this.contextConductionIndField;
            }
            set
            {
                this.contextConductionIndField = value;
                this.RaisePropertyChanged("contextConductionInd");
            }
        }

        [XmlIgnore]
        public bool contextConductionIndSpecified
        {
            get
            {
                return this.contextConductionIndFieldSpecified;
            }
            set
            {
                this.contextConductionIndFieldSpecified = value;
                this.RaisePropertyChanged("contextConductionIndSpecified");
            }
        }

        [XmlAttribute]
        public bool negationInd
        {
            get
            {
                return this.negationIndField;
            }
            set
            {
                this.negationIndField = value;
                this.RaisePropertyChanged("negationInd");
            }
        }

        [XmlIgnore]
        public bool negationIndSpecified
        {
            get
            {
                return this.negationIndFieldSpecified;
            }
            set
            {
                this.negationIndFieldSpecified = value;
                this.RaisePropertyChanged("negationIndSpecified");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = Interlocked.CompareExchange(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                }
                while ((object)propertyChangedEventHandler != propertyChangedEventHandler2);
            }
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = Interlocked.CompareExchange(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                }
                while ((object)propertyChangedEventHandler != propertyChangedEventHandler2);
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
