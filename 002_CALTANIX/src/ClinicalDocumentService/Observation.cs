namespace CALTANIX.ClinicalDocumentService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="POCD_MT000040.Observation", Namespace="urn:hl7-org:v3")]
    public partial class POCD_MT000040Observation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private CS[] realmCodeField;
        
        private POCD_MT000040InfrastructureRoottypeId typeIdField;
        
        private II[] templateIdField;
        
        private II[] idField;
        
        private CD codeField;
        
        private ST derivationExprField;
        
        private ED textField;
        
        private CS statusCodeField;
        
        private IVL_TS effectiveTimeField;
        
        private CE priorityCodeField;
        
        private IVL_INT repeatNumberField;
        
        private CS languageCodeField;
        
        private ANY[] valueField;
        
        private CE[] interpretationCodeField;
        
        private CE[] methodCodeField;
        
        private CD[] targetSiteCodeField;
        
        private POCD_MT000040Subject subjectField;
        
        private POCD_MT000040Specimen[] specimenField;
        
        private POCD_MT000040Performer2[] performerField;
        
        private POCD_MT000040Author[] authorField;
        
        private POCD_MT000040Informant12[] informantField;
        
        private POCD_MT000040Participant2[] participantField;
        
        private POCD_MT000040EntryRelationship[] entryRelationshipField;
        
        private POCD_MT000040Reference[] referenceField;
        
        private POCD_MT000040Precondition[] preconditionField;
        
        private POCD_MT000040ReferenceRange[] referenceRangeField;
        
        private string nullFlavorField;
        
        private string classCodeField;
        
        private xActMoodDocumentObservation moodCodeField;
        
        private bool negationIndField;
        
        private bool negationIndFieldSpecified;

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
        public CD code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
                RaisePropertyChanged("code");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ST derivationExpr {
            get {
                return this.derivationExprField;
            }
            set {
                this.derivationExprField = value;
                RaisePropertyChanged("derivationExpr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public ED text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
                RaisePropertyChanged("text");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public CS statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
                RaisePropertyChanged("statusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public IVL_TS effectiveTime {
            get {
                return this.effectiveTimeField;
            }
            set {
                this.effectiveTimeField = value;
                RaisePropertyChanged("effectiveTime");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public CE priorityCode {
            get {
                return this.priorityCodeField;
            }
            set {
                this.priorityCodeField = value;
                RaisePropertyChanged("priorityCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public IVL_INT repeatNumber {
            get {
                return this.repeatNumberField;
            }
            set {
                this.repeatNumberField = value;
                RaisePropertyChanged("repeatNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public CS languageCode {
            get {
                return this.languageCodeField;
            }
            set {
                this.languageCodeField = value;
                RaisePropertyChanged("languageCode");
            }
        }
        
        [XmlElementAttribute("value", Order=12, IsNullable=true)]
        public ANY[] value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                RaisePropertyChanged("value");
            }
        }
        
        [XmlElementAttribute("interpretationCode", Order=13, IsNullable=true)]
        public CE[] interpretationCode {
            get {
                return this.interpretationCodeField;
            }
            set {
                this.interpretationCodeField = value;
                RaisePropertyChanged("interpretationCode");
            }
        }
        
        [XmlElementAttribute("methodCode", Order=14, IsNullable=true)]
        public CE[] methodCode {
            get {
                return this.methodCodeField;
            }
            set {
                this.methodCodeField = value;
                RaisePropertyChanged("methodCode");
            }
        }
        
        [XmlElementAttribute("targetSiteCode", Order=15, IsNullable=true)]
        public CD[] targetSiteCode {
            get {
                return this.targetSiteCodeField;
            }
            set {
                this.targetSiteCodeField = value;
                RaisePropertyChanged("targetSiteCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public POCD_MT000040Subject subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
                RaisePropertyChanged("subject");
            }
        }
        
        [XmlElementAttribute("specimen", Order=17, IsNullable=true)]
        public POCD_MT000040Specimen[] specimen {
            get {
                return this.specimenField;
            }
            set {
                this.specimenField = value;
                RaisePropertyChanged("specimen");
            }
        }
        
        [XmlElementAttribute("performer", Order=18, IsNullable=true)]
        public POCD_MT000040Performer2[] performer {
            get {
                return this.performerField;
            }
            set {
                this.performerField = value;
                RaisePropertyChanged("performer");
            }
        }
        
        [XmlElementAttribute("author", Order=19, IsNullable=true)]
        public POCD_MT000040Author[] author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
                RaisePropertyChanged("author");
            }
        }
        
        [XmlElementAttribute("informant", Order=20, IsNullable=true)]
        public POCD_MT000040Informant12[] informant {
            get {
                return this.informantField;
            }
            set {
                this.informantField = value;
                RaisePropertyChanged("informant");
            }
        }
        
        [XmlElementAttribute("participant", Order=21, IsNullable=true)]
        public POCD_MT000040Participant2[] participant {
            get {
                return this.participantField;
            }
            set {
                this.participantField = value;
                RaisePropertyChanged("participant");
            }
        }
        
        [XmlElementAttribute("entryRelationship", Order=22, IsNullable=true)]
        public POCD_MT000040EntryRelationship[] entryRelationship {
            get {
                return this.entryRelationshipField;
            }
            set {
                this.entryRelationshipField = value;
                RaisePropertyChanged("entryRelationship");
            }
        }
        
        [XmlElementAttribute("reference", Order=23, IsNullable=true)]
        public POCD_MT000040Reference[] reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
                RaisePropertyChanged("reference");
            }
        }
        
        [XmlElementAttribute("precondition", Order=24, IsNullable=true)]
        public POCD_MT000040Precondition[] precondition {
            get {
                return this.preconditionField;
            }
            set {
                this.preconditionField = value;
                RaisePropertyChanged("precondition");
            }
        }
        
        [XmlElementAttribute("referenceRange", Order=25, IsNullable=true)]
        public POCD_MT000040ReferenceRange[] referenceRange {
            get {
                return this.referenceRangeField;
            }
            set {
                this.referenceRangeField = value;
                RaisePropertyChanged("referenceRange");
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
        public xActMoodDocumentObservation moodCode {
            get {
                return this.moodCodeField;
            }
            set {
                this.moodCodeField = value;
                RaisePropertyChanged("moodCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool negationInd {
            get {
                return this.negationIndField;
            }
            set {
                this.negationIndField = value;
                RaisePropertyChanged("negationInd");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool negationIndSpecified {
            get {
                return this.negationIndFieldSpecified;
            }
            set {
                this.negationIndFieldSpecified = value;
                RaisePropertyChanged("negationIndSpecified");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="POCD_MT000040.ReferenceRange", Namespace="urn:hl7-org:v3")]
    public partial class POCD_MT000040ReferenceRange : object, System.ComponentModel.INotifyPropertyChanged {
        
        private CS[] realmCodeField;
        
        private POCD_MT000040InfrastructureRoottypeId typeIdField;
        
        private II[] templateIdField;
        
        private POCD_MT000040ObservationRange observationRangeField;
        
        private string nullFlavorField;
        
        private string typeCodeField;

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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public POCD_MT000040ObservationRange observationRange {
            get {
                return this.observationRangeField;
            }
            set {
                this.observationRangeField = value;
                RaisePropertyChanged("observationRange");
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
        public string typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
                RaisePropertyChanged("typeCode");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="POCD_MT000040.ObservationRange", Namespace="urn:hl7-org:v3")]
    public partial class POCD_MT000040ObservationRange : object, System.ComponentModel.INotifyPropertyChanged {
        
        private CS[] realmCodeField;
        
        private POCD_MT000040InfrastructureRoottypeId typeIdField;
        
        private II[] templateIdField;
        
        private CD codeField;
        
        private ED textField;
        
        private ANY valueField;
        
        private CE interpretationCodeField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public CD code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
                RaisePropertyChanged("code");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ED text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
                RaisePropertyChanged("text");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ANY value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                RaisePropertyChanged("value");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public CE interpretationCode {
            get {
                return this.interpretationCodeField;
            }
            set {
                this.interpretationCodeField = value;
                RaisePropertyChanged("interpretationCode");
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
