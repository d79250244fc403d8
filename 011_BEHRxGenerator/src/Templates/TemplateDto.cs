/*
 * Defines the XML-serializable form of a print template: page size, margins, font and fields
 * placed by line and column. XmlType sets the type names "Template" and "Field" that XmlSerializer
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BEHRxGenerator.Templates
{
  [Serializable]
  [XmlType("Template")]
  public class TemplateDto
  {
    public PageSizeDto PageSize { get; set; }
    public PageMarginsDto PageMargins { get; set; }
    public FontDto Font { get; set; }
    public List<FieldConfigDto> Fields { get; set; }

    public TemplateDto()
    {
      // A new template starts with an empty field list rather than null.
      Fields = new List<FieldConfigDto>();
    }
  }

  [Serializable]
  public struct FontDto
  {
    public string Name { get; set; }
    public float EmSize { get; set; }

    /// <summary>
    /// Empty is the default struct, with a null name and a size of zero.
    /// </summary>
    public static FontDto Empty => new FontDto();
  }

  [Serializable]
  [XmlType("Field")]
  public class FieldConfigDto
  {
    public string Id { get; set; }
    public string Label { get; set; }
    public int Line { get; set; }
    public int Column { get; set; }
  }
}
