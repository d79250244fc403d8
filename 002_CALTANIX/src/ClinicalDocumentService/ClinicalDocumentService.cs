using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

namespace CALTANIX.ClinicalDocumentService
{
    /// <summary>
    /// The service's one operation, as CcdaDocumentService sends it (SOAPAction RetrieveDocument).
    /// </summary>
    [ServiceContract(Namespace = "urn:hl7-org:v3", ConfigurationName = "ClinicalDocumentServiceSoap")]
    public interface ClinicalDocumentServiceSoap
    {
        [OperationContract(Action = "urn:hl7-org:v3/BCCD.Prod.Services.ClinicalDocumentService.RetrieveDocument")]
        [XmlSerializerFormat]
        DocumentResponse RetrieveDocument(DocumentRequest DocumentRequest);
    }

    public enum DocumentRequestDocumentType
    {
        ClinicalSummary,
        Toc
    }

    /// <summary>
    /// What document, for whom: DocumentType, RequestorDUZ, PatientId and the visits (VisitIdItem).
    /// </summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class DocumentRequest
    {
        public DocumentRequestDocumentType DocumentType { get; set; }
        public string RequestorDUZ { get; set; }
        public string PatientId { get; set; }
        [XmlArrayItem("VisitIdItem")]
        public string[] VisitId { get; set; }
    }

    /// <summary>
    /// The answer: the document (ClinicalDocumentResponse holding the ClinicalDocument) or an Error.
    /// </summary>
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class DocumentResponse
    {
        public XmlElement ClinicalDocumentResponse { get; set; }
        public XmlElement Error { get; set; }
    }
}
