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
    [XmlType(TypeName = "POCD_MT000040.Encounter", Namespace = "urn:hl7-org:v3")]
    public class POCD_MT000040Encounter : INotifyPropertyChanged
    {
        private CS[] realmCodeField;

        private POCD_MT000040InfrastructureRoottypeId typeIdField;

        private II[] templateIdField;

        private II[] idField;

        private CD codeField;

        private ED textField;

        private CS statusCodeField;

        private IVL_TS effectiveTimeField;

        private CE dischargeDispositionCodeField;

        private CE priorityCodeField;

        private POCD_MT000040Subject subjectField;

        private POCD_MT000040Specimen[] specimenField;

        private POCD_MT000040Performer2[] performerField;

        private POCD_MT000040Author[] authorField;

        private POCD_MT000040Informant12[] informantField;

        private POCD_MT000040Participant2[] participantField;

        private POCD_MT000040EntryRelationship[] entryRelationshipField;

        private POCD_MT000040Reference[] referenceField;

        private POCD_MT000040Precondition[] preconditionField;

        private string nullFlavorField;

        private string classCodeField;

        private xDocumentEncounterMood moodCodeField;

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

        [XmlElement("id", IsNullable = true, Order = 3)]
        public II[] id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("id");
            }
        }

        [XmlElement(Order = 4)]
        public CD code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
                this.RaisePropertyChanged("code");
            }
        }

        [XmlElement(Order = 5)]
        public ED text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
                this.RaisePropertyChanged("text");
            }
        }

        [XmlElement(Order = 6)]
        public CS statusCode
        {
            get
            {
                return this.statusCodeField;
            }
            set
            {
                this.statusCodeField = value;
                this.RaisePropertyChanged("statusCode");
            }
        }

        [XmlElement(Order = 7)]
        public IVL_TS effectiveTime
        {
            get
            {
                return this.effectiveTimeField;
            }
            set
            {
                this.effectiveTimeField = value;
                this.RaisePropertyChanged("effectiveTime");
            }
        }

        [XmlElement(Namespace = "urn:hl7-org:sdtc", Order = 8)]
        public CE dischargeDispositionCode
        {
            get
            {
                return this.dischargeDispositionCodeField;
            }
            set
            {
                this.dischargeDispositionCodeField = value;
                this.RaisePropertyChanged("dischargeDispositionCode");
            }
        }

        [XmlElement(Order = 9)]
        public CE priorityCode
        {
            get
            {
                return this.priorityCodeField;
            }
            set
            {
                this.priorityCodeField = value;
                this.RaisePropertyChanged("priorityCode");
            }
        }

        [XmlElement(Order = 10)]
        public POCD_MT000040Subject subject
        {
            get
            {
                return this.subjectField;
            }
            set
            {
                this.subjectField = value;
                this.RaisePropertyChanged("subject");
            }
        }

        [XmlElement("specimen", IsNullable = true, Order = 11)]
        public POCD_MT000040Specimen[] specimen
        {
            get
            {
                return this.specimenField;
            }
            set
            {
                this.specimenField = value;
                this.RaisePropertyChanged("specimen");
            }
        }

        [XmlElement("performer", IsNullable = true, Order = 12)]
        public POCD_MT000040Performer2[] performer
        {
            get
            {
                return this.performerField;
            }
            set
            {
                this.performerField = value;
                this.RaisePropertyChanged("performer");
            }
        }

        [XmlElement("author", IsNullable = true, Order = 13)]
        public POCD_MT000040Author[] author
        {
            get
            {
                return this.authorField;
            }
            set
            {
                this.authorField = value;
                this.RaisePropertyChanged("author");
            }
        }

        [XmlElement("informant", IsNullable = true, Order = 14)]
        public POCD_MT000040Informant12[] informant
        {
            get
            {
                return this.informantField;
            }
            set
            {
                this.informantField = value;
                this.RaisePropertyChanged("informant");
            }
        }

        [XmlElement("participant", IsNullable = true, Order = 15)]
        public POCD_MT000040Participant2[] participant
        {
            get
            {
                return this.participantField;
            }
            set
            {
                this.participantField = value;
                this.RaisePropertyChanged("participant");
            }
        }

        [XmlElement("entryRelationship", IsNullable = true, Order = 16)]
        public POCD_MT000040EntryRelationship[] entryRelationship
        {
            get
            {
                return this.entryRelationshipField;
            }
            set
            {
                this.entryRelationshipField = value;
                this.RaisePropertyChanged("entryRelationship");
            }
        }

        [XmlElement("reference", IsNullable = true, Order = 17)]
        public POCD_MT000040Reference[] reference
        {
            get
            {
                return this.referenceField;
            }
            set
            {
                this.referenceField = value;
                this.RaisePropertyChanged("reference");
            }
        }

        [XmlElement("precondition", IsNullable = true, Order = 18)]
        public POCD_MT000040Precondition[] precondition
        {
            get
            {
                return this.preconditionField;
            }
            set
            {
                this.preconditionField = value;
                this.RaisePropertyChanged("precondition");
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
        public string classCode
        {
            get
            {
                return this.classCodeField;
            }
            set
            {
                this.classCodeField = value;
                this.RaisePropertyChanged("classCode");
            }
        }

        [XmlAttribute]
        public xDocumentEncounterMood moodCode
        {
            get
            {
                return this.moodCodeField;
            }
            set
            {
                this.moodCodeField = value;
                this.RaisePropertyChanged("moodCode");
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
