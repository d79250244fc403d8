/*
 * Page size and margins as XML-serializable values. TemplateToTemplateDtoMapper fills them from a
 * template, and TemplateDtoToTemplateMapper reads them back.
 */
using System;

namespace BEHRxGenerator.Templates
{
    [Serializable]
    public class PageSizeDto
    {
        public float Width { get; set; }
        public float Height { get; set; }
    }

    [Serializable]
    public class PageMarginsDto
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }
}
