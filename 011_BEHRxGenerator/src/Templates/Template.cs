using System.Collections.Generic;

namespace BEHRxGenerator.Templates
{
    /// <summary>A print layout: page and margins in inches, the font, and the fields by line and column.</summary>
    public class Template
    {
        public float PageWidth { get; set; }
        public float PageHeight { get; set; }
        public float TopMargin { get; set; }
        public float LeftMargin { get; set; }
        public float BottomMargin { get; set; }
        public float RightMargin { get; set; }
        public string FontFamily { get; set; }
        public float FontEmSize { get; set; }
        public List<FieldConfiguration> Items { get; private set; }

        public Template()
        {
            FontFamily = "Courier New";
            FontEmSize = 10;
            Items = new List<FieldConfiguration>();
        }
    }

    /// <summary>Where a field goes: its label is printed before its text at the line and column.</summary>
    public class FieldConfiguration
    {
        public string TemplateItemID { get; set; }
        public string Label { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
    }

    public interface IFieldInstance
    {
        string FieldId { get; }
        string Text { get; }
    }

    public class FieldInstance : IFieldInstance
    {
        public string FieldId { get; private set; }
        public string Text { get; private set; }

        public FieldInstance(string fieldId, string text)
        {
            FieldId = fieldId;
            Text = text;
        }
    }

    public interface ITemplateRepository
    {
        IEnumerable<TemplateEntry> GetAll(Target target);
        Template Get(TemplateEntry entry);
        /// <summary>Returns the entry as stored.</summary>
        TemplateEntry Save(TemplateEntry entry, Template template);
    }

    /// <summary>The fields a template can hold, each with a sample text.</summary>
    public interface IFieldRepository
    {
        IEnumerable<IFieldInstance> GetAll();
    }

    public interface ISampleRepository
    {
        IPrintable Get();
    }

    public interface IPreviewer
    {
        void Preview(Template template);
    }

    public interface IPreviewView
    {
        void ShowPreview(IPrintable printable, Template template);
    }
}
