/*
 * Builds the sample data that a preview fills a template with, and shows it. SampleRepository
 * turns every field from the field repository into an XML element named by the field ID and
 * holding its sample text, all under one Sample root, and wraps that root as a printable.
 * Previewer passes a freshly built sample and the given template to the preview view.
 * CurrentDateTimeFieldInstanceFactory makes a field instance whose text is the clock's current
 * time in DateFunctions' default format.
 */
using System.Xml;
using Medsphere.FMDateTime;
using FENLEVEL.VC.Common;

namespace BEHRxGenerator.Templates
{
    /// <summary>A printable holding every field with its sample text.</summary>
    public class SampleRepository : ISampleRepository
    {
        private readonly IFieldRepository _fieldRepo;

        public SampleRepository(IFieldRepository fieldRepo)
        {
            _fieldRepo = fieldRepo;
        }

        public IPrintable Get()
        {
            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("Sample"));
            foreach (var f in _fieldRepo.GetAll())
                root.AppendChild(doc.CreateElement(f.FieldId)).InnerText = f.Text;
            return new XmlNodePrintable(root, "DrugName", null);
        }
    }

    /// <summary>Shows a template filled with the sample printable.</summary>
    public class Previewer : IPreviewer
    {
        private readonly IPreviewView _view;
        private readonly ISampleRepository _sampleRepo;

        public Previewer(IPreviewView view, ISampleRepository sampleRepo)
        {
            _view = view;
            _sampleRepo = sampleRepo;
        }

        public void Preview(Template template)
        {
            _view.ShowPreview(_sampleRepo.Get(), template);
        }
    }

    /// <summary>Makes the field that holds the date and time of printing.</summary>
    public class CurrentDateTimeFieldInstanceFactory
    {
        private readonly string _fieldId;
        private readonly ICurrentDateTime _now;

        public CurrentDateTimeFieldInstanceFactory(string fieldId, ICurrentDateTime now)
        {
            _fieldId = fieldId;
            _now = now;
        }

        public IFieldInstance Create()
        {
            return new FieldInstance(_fieldId, DateFunctions.DefaultDateFormat(_now.Now));
        }
    }
}
