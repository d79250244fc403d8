namespace CALTANIX.ClinicalDocumentService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="POCD_MT000040.ObservationMedia", Namespace="urn:hl7-org:v3")]
    public partial class POCD_MT000040ObservationMedia : object, System.ComponentModel.INotifyPropertyChanged {
        
        private CS[] realmCodeField;
        
        private POCD_MT000040InfrastructureRoottypeId typeIdField;
        
        private II[] templateIdField;
        
        private II[] idField;
        
        private CS languageCodeField;
        
        private ED valueField;
        
        private POCD_MT000040Subject subjectField;
        
        private POCD_MT000040Specimen[] specimenField;
        
        private POCD_MT000040Performer2[] performerField;
        
        private POCD_MT000040Author[] authorField;
        
        private POCD_MT000040Informant12[] informantField;
        
        private POCD_MT000040Participant2[] participantField;
        
        private POCD_MT000040EntryRelationship[] entryRelationshipField;
        
        private POCD_MT000040Reference[] referenceField;
        
        private POCD_MT000040Precondition[] preconditionField;
        
        private string idField1;
        
        private string nullFlavorField;
        
        private string classCodeField;
        
        private string moodCodeField;

        [XmlElementAttribute("realmCode", Order=0, IsNullable=true)]
        public CS[] realmCode {
            get {
                return this.realmCodeField;
            }
            set {
                this.realmCodeField = value;
                RaisePropertyChanged("realmCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public POCD_MT000040InfrastructureRoottypeId typeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
                RaisePropertyChanged("typeId");
            }
        }
        
        [XmlElementAttribute("templateId", Order=2, IsNullable=true)]
        public II[] templateId {
            get {
                return this.templateIdField;
            }
            set {
                this.templateIdField = value;
                RaisePropertyChanged("templateId");
            }
        }
        
        [XmlElementAttribute("id", Order=3, IsNullable=true)]
        public II[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
                RaisePropertyChanged("id");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public CS languageCode {
            get {
                return this.languageCodeField;
            }
            set {
                this.languageCodeField = value;
                RaisePropertyChanged("languageCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ED value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                RaisePropertyChanged("value");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public POCD_MT000040Subject subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
                RaisePropertyChanged("subject");
            }
        }
        
        [XmlElementAttribute("specimen", Order=7, IsNullable=true)]
        public POCD_MT000040Specimen[] specimen {
            get {
                return this.specimenField;
            }
            set {
                this.specimenField = value;
                RaisePropertyChanged("specimen");
            }
        }
        
        [XmlElementAttribute("performer", Order=8, IsNullable=true)]
        public POCD_MT000040Performer2[] performer {
            get {
                return this.performerField;
            }
            set {
                this.performerField = value;
                RaisePropertyChanged("performer");
            }
        }
        
        [XmlElementAttribute("author", Order=9, IsNullable=true)]
        public POCD_MT000040Author[] author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
                RaisePropertyChanged("author");
            }
        }
        
        [XmlElementAttribute("informant", Order=10, IsNullable=true)]
        public POCD_MT000040Informant12[] informant {
            get {
                return this.informantField;
            }
            set {
                this.informantField = value;
                RaisePropertyChanged("informant");
            }
        }
        
        [XmlElementAttribute("participant", Order=11, IsNullable=true)]
        public POCD_MT000040Participant2[] participant {
            get {
                return this.participantField;
            }
            set {
                this.participantField = value;
                RaisePropertyChanged("participant");
            }
        }
        
        [XmlElementAttribute("entryRelationship", Order=12, IsNullable=true)]
        public POCD_MT000040EntryRelationship[] entryRelationship {
            get {
                return this.entryRelationshipField;
            }
            set {
                this.entryRelationshipField = value;
                RaisePropertyChanged("entryRelationship");
            }
        }
        
        [XmlElementAttribute("reference", Order=13, IsNullable=true)]
        public POCD_MT000040Reference[] reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
                RaisePropertyChanged("reference");
            }
        }
        
        [XmlElementAttribute("precondition", Order=14, IsNullable=true)]
        public POCD_MT000040Precondition[] precondition {
            get {
                return this.preconditionField;
            }
            set {
                this.preconditionField = value;
                RaisePropertyChanged("precondition");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID {
            get {
                return this.idField1;
            }
            set {
                this.idField1 = value;
                RaisePropertyChanged("ID");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nullFlavor {
            get {
                return this.nullFlavorField;
            }
            set {
                this.nullFlavorField = value;
                RaisePropertyChanged("nullFlavor");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
                RaisePropertyChanged("classCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string moodCode {
            get {
                return this.moodCodeField;
            }
            set {
                this.moodCodeField = value;
                RaisePropertyChanged("moodCode");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
