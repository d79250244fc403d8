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
    [XmlType(TypeName = "POCD_MT000040.Reference", Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Reference : INotifyPropertyChanged
    {
        private CS[] realmCodeField;

        private POCD_MT000040InfrastructureRoottypeId typeIdField;

        private II[] templateIdField;

        private BL seperatableIndField;

        private POCD_MT000040ExternalAct externalActField;

        private POCD_MT000040ExternalObservation externalObservationField;

        private POCD_MT000040ExternalProcedure externalProcedureField;

        private POCD_MT000040ExternalDocument externalDocumentField;

        private string nullFlavorField;

        private xActRelationshipExternalReference typeCodeField;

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

        [XmlElement(Order = 4)]
        public POCD_MT000040ExternalAct externalAct
        {
            get
            {
                return this.externalActField;
            }
            set
            {
                this.externalActField = value;
                this.RaisePropertyChanged("externalAct");
            }
        }

        [XmlElement(Order = 5)]
        public POCD_MT000040ExternalObservation externalObservation
        {
            get
            {
                return this.externalObservationField;
            }
            set
            {
                this.externalObservationField = value;
                this.RaisePropertyChanged("externalObservation");
            }
        }

        [XmlElement(Order = 6)]
        public POCD_MT000040ExternalProcedure externalProcedure
        {
            get
            {
                return this.externalProcedureField;
            }
            set
            {
                this.externalProcedureField = value;
                this.RaisePropertyChanged("externalProcedure");
            }
        }

        [XmlElement(Order = 7)]
        public POCD_MT000040ExternalDocument externalDocument
        {
            get
            {
                return this.externalDocumentField;
            }
            set
            {
                this.externalDocumentField = value;
                this.RaisePropertyChanged("externalDocument");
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
        public xActRelationshipExternalReference typeCode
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
