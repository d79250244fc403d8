/*
 * Lays out a printable's fields on a character grid taken from its template. Each field
 * configuration gives a line and a column in units of the font's "M" size. Render draws the
 * header, the fields and the footer. DetermineHeight computes the vertical extent from the same
 * field set, and the mapper uses it to paginate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BEHRxGenerator.Templates;

namespace BEHRxGenerator.Swf
{
    public class PrintableRenderer
    {
        public void Render(Graphics g, Rectangle area, IPrintable printable, Template template, bool printHeader, bool printFooter)
        {
            var font = GetFont(template);
            var emSize = GetEmSize(g, font);

            float x = area.X;
            float y = area.Y;

            // The header pushes the fields down by two em heights, the same amount that
            // GetHeaderHeight adds when measuring.
            if (printHeader && printable.Header != null)
                y += PrintHeader(printable.Header, g, area, font, emSize);

            int footerLine = 0;
            int previousRight;

            // Fields are drawn line by line, and within each line from left to right by column.
            foreach (var line in Enumerate(printable, template).GroupBy(p => p.Item1.Line))
            {
                previousRight = 0;

                foreach (var item in line.OrderBy(p => p.Item1.Column))
                {
                    var instance = item.Item2;
                    var config = item.Item1;
                    var text = config.Label + (instance != null ? instance.Text : string.Empty);

                    // An item starts at its column or one space after the previous text, whichever
                    // is later. For example, an 11-character "Name: Smith" at column 0 sets
                    // previousRight to 12, so an item placed at column 10 moves to 12.
                    int right = Math.Max(previousRight, config.Column);
                    previousRight = right + text.Length + 1;

                    float left = emSize.Width * right + x;
                    float top = emSize.Height * config.Line + y;

                    g.DrawString(text, font, Brushes.Black,
                                 RectangleF.FromLTRB(left, top, area.Right, area.Bottom));

                    // footerLine ends as the highest line used; the footer is placed relative to
                    // it.
                    footerLine = Math.Max(footerLine, config.Line);                    
                }
            }

            if (printFooter && printable.Footer != null)
            {
                x = area.X;
                float footerTop = emSize.Height * (footerLine + 4) + y;

                RectangleF box = RectangleF.FromLTRB(x, footerTop, area.Right, area.Bottom);

                using (var sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    box.Offset(0f, (int)Math.Ceiling(-emSize.Height));
                    g.DrawString(printable.Footer.Text, font, Brushes.Gray, box, sf);
                }
            }
        }

        public float DetermineHeight(Graphics g, IPrintable printable, Template template, bool includeHeader, bool includeFooter)
        {
            var lines = Enumerate(printable, template)
                .Select(t => t.Item1.Line).ToArray();

            SizeF emSize = GetEmSize(g, GetFont(template));
            // With no included fields the height is still one line.
            int height = 1;

            // Add 1 because lines are zero-indexed

            if (lines.Length > 0)
                height += lines.Max();

            float pixels = height * emSize.Height;

            if (includeHeader) 
                pixels += GetHeaderHeight(emSize);
            if (includeFooter)
                pixels += GetFooterHeight(emSize);

            return pixels;
        }

        private float PrintHeader(Header header, Graphics g, Rectangle area, Font font, SizeF emSize)
        {
            using (var sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                // Rectangle is a struct, so this offset moves only the local copy and draws the
                // header one em above the area's top.
                area.Offset(0, (int)Math.Ceiling(-emSize.Height));

                g.DrawString(header.Text, font, Brushes.Gray, area, sf);
            }

            return GetHeaderHeight(emSize);
        }

        private float GetHeaderHeight(SizeF emSize)
        {
            return 2 * emSize.Height;
        }

        private float GetFooterHeight(SizeF emSize)
        {
            return 4 * emSize.Height;
        }

        private SizeF GetEmSize(Graphics g, Font font)
        {
            // The typographic format leaves out GDI+ padding, so the width is close to one glyph.
            return g.MeasureString("M", font, int.MaxValue, StringFormat.GenericTypographic);
        }

        private Font GetFont(Template template)
        {
            return new Font(template.FontFamily, template.FontEmSize);
        }

        private IEnumerable<Tuple<FieldConfiguration, IFieldInstance>> Enumerate(IPrintable printable, Template template)
        {
            foreach (var config in template.Items)
            {
                // SingleOrDefault throws if two field instances share the same id.
                IFieldInstance instance = printable.Fields.SingleOrDefault(s => s.FieldId == config.TemplateItemID);
                if (Include(instance, config))
                {
                    yield return Tuple.Create(config, instance);
                }
            }
        }

        private bool Include(IFieldInstance instance, FieldConfiguration config)
        {
            // Free-text template items are kept even without a field instance, and are then drawn
            // with only their label.
            return instance != null ||
                   (config.TemplateItemID != null &&
                   config.TemplateItemID.Contains("FreeText"));
        }
    }
}
