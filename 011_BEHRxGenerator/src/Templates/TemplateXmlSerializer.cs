/*
 * Stores a template as XML. Serialize maps it to a TemplateDto with TemplateToTemplateDtoMapper
 * and writes that with an XmlSerializer; Deserialize reads the DTO back and maps it with
 * TemplateDtoToTemplateMapper. Only the page size, margins, font and field placements travel, so a
 * round trip yields a new template with new field objects.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Serialization;

namespace BEHRxGenerator.Templates
{
    /// <summary>A template as the XML of its TemplateDto.</summary>
    public class TemplateXmlSerializer : ISerializer<Template>
    {
        /// <summary>
        /// Built once for TemplateDto and shared by every instance.
        /// </summary>
        private static readonly XmlSerializer Xml = new XmlSerializer(typeof(TemplateDto));
        private readonly IMapper<Template, TemplateDto> _toDto;
        private readonly IMapper<TemplateDto, Template> _fromDto;

        public TemplateXmlSerializer(IMapper<Template, TemplateDto> toDto, IMapper<TemplateDto, Template> fromDto)
        {
            _toDto = toDto;
            _fromDto = fromDto;
        }

        public Template Deserialize(string str)
        {
            // Null or empty text gives null rather than an exception.
            if (string.IsNullOrEmpty(str)) return null;
            // With DTDs prohibited, the reader throws on a document that has one, and with no
            // resolver it fetches nothing from outside the string.
            using (var reader = XmlReader.Create(new StringReader(str), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                return _fromDto.Map((TemplateDto)Xml.Deserialize(reader));
        }

        public string Serialize(Template t)
        {
            var sw = new StringWriter();
            // No XML declaration is written, so the text starts with the root element.
            using (var writer = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
                Xml.Serialize(writer, _toDto.Map(t));
            // Read after the writer is disposed, which flushes it into sw.
            return sw.ToString();
        }
    }

    public class TemplateToTemplateDtoMapper : IMapper<Template, TemplateDto>
    {
        public TemplateDto Map(Template input)
        {
            return new TemplateDto
            {
                PageSize = new PageSizeDto { Width = input.PageWidth, Height = input.PageHeight },
                PageMargins = new PageMarginsDto { Left = input.LeftMargin, Top = input.TopMargin, Right = input.RightMargin, Bottom = input.BottomMargin },
                Font = new FontDto { Name = input.FontFamily, EmSize = input.FontEmSize },
                Fields = input.Items.Select(i => new FieldConfigDto { Id = i.TemplateItemID, Label = i.Label, Line = i.Line, Column = i.Column }).ToList()
            };
        }
    }

    public class TemplateDtoToTemplateMapper : IMapper<TemplateDto, Template>
    {
        /// <summary>A template without a font keeps the default one.</summary>
        public Template Map(TemplateDto input)
        {
            var t = new Template();
            // A missing section leaves the new template's defaults for those values.
            if (input.PageSize != null)
            {
                t.PageWidth = input.PageSize.Width;
                t.PageHeight = input.PageSize.Height;
            }
            if (input.PageMargins != null)
            {
                t.LeftMargin = input.PageMargins.Left;
                t.TopMargin = input.PageMargins.Top;
                t.RightMargin = input.PageMargins.Right;
                t.BottomMargin = input.PageMargins.Bottom;
            }
            // Name and size are taken together: a DTO whose font name is empty keeps the default
            // size too, whatever its EmSize.
            if (!string.IsNullOrEmpty(input.Font.Name))
            {
                t.FontFamily = input.Font.Name;
                t.FontEmSize = input.Font.EmSize;
            }
            t.Items.AddRange(input.Fields.Select(f => new FieldConfiguration { TemplateItemID = f.Id, Label = f.Label, Line = f.Line, Column = f.Column }));
            return t;
        }
    }
}
