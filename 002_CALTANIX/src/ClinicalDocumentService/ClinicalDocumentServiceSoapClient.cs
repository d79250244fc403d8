using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;

namespace CALTANIX.ClinicalDocumentService
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    public class ClinicalDocumentServiceSoapClient : ClientBase<ClinicalDocumentServiceSoap>, ClinicalDocumentServiceSoap
    {
        #region Constructors
        public ClinicalDocumentServiceSoapClient()
            : base() { }

        public ClinicalDocumentServiceSoapClient(string endpointConfigurationName)
            : base(endpointConfigurationName) { }

        public ClinicalDocumentServiceSoapClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress) { }

        public ClinicalDocumentServiceSoapClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress) { }

        public ClinicalDocumentServiceSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) { }
        #endregion
        public DocumentResponse RetrieveDocument(DocumentRequest DocumentRequest)
        {
            return Channel.RetrieveDocument(DocumentRequest);
        }

    }
}
