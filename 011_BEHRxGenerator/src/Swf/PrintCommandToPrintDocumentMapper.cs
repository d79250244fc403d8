/*
 * Turns a print command into a PrintDocument ready to print. Paper size and margins come from the
 * first item's template, and the PrintPage handler walks the items in order through a shared
 * index. Several items go on one page when the command allows it and the next item fits. Each page
 * gets the header only for its first item, and an item's footer is drawn only when it ends its
 * page. The printed callback runs after a real print but not after a preview.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using BEHRxGenerator.Mapping;

namespace BEHRxGenerator.Swf
{
    internal class PrintCommandToPrintDocumentMapper : IMapper<PrintCommand, PrintDocument>
    {
        public PrintDocument Map(PrintCommand input)
        {
            // Template sizes are in inches and PaperSize uses hundredths of an inch. For example,
            // a PageHeight of 11 gives 1100. An empty command or a non-positive size falls back to
            // 8.5 by 11 inches.
            var doc = new PrintDocument()
            {
                PrinterSettings = new PrinterSettings()
                {
                    PrinterName = input.Printer.Name
                },
                DefaultPageSettings = new PageSettings()
                {
                    PaperSize = new PaperSize()
                    {
                        Height = input.Items.Any() && 
                                    input.Items.First().Template.PageHeight > 0f
                                 ? (int)Math.Round(100 * input.Items.First().Template.PageHeight)
                                 : 1100, // 11 inches
                        Width = input.Items.Any() &&
                                    input.Items.First().Template.PageWidth > 0f
                                ? (int)Math.Round(100 * input.Items.First().Template.PageWidth)
                                : 850 // 8.5 inches
                    }
                }
            };

            PageSettings @default = doc.DefaultPageSettings;

            if(input.Items.Any() && input.Items.First().Template != null)
            {
                var t = input.Items.First().Template;

                // Margins take left, right, top and bottom in hundredths of an inch. For example,
                // a LeftMargin of 1.25 gives 125, and 0 falls back to 150.
                @default.Margins = new Margins(t.LeftMargin > 0f ? (int)Math.Round(100 * t.LeftMargin) : 150,
                                               t.RightMargin > 0f ? (int)Math.Round(100 * t.RightMargin) : 100,
                                               t.TopMargin > 0f ? (int)Math.Round(100 * t.TopMargin) : 150,
                                               t.BottomMargin > 0f ? (int)Math.Round(100 * t.BottomMargin) : 100);
            }
            else
            {
                @default.Margins = new Margins(150, 100, 150, 100);
            }

            // The items are copied to an array once, so both handlers index into the same fixed
            // sequence.
            var items = input.Items.ToArray();

            // With no items, no page handler is attached.
            if (items.Length == 0) return doc;

            int index = 0;

            // index is shared by the handlers and persists across PrintPage calls. BeginPrint
            // resets it so that printing the document again, after a preview for example, starts
            // at the first item.
            doc.BeginPrint += (o, e) => index = 0;

            doc.PrintPage += (o, e) =>
                {
                    Rectangle area = e.MarginBounds;
                    // Only the first item on each page gets the header, because the flag is
                    // cleared after every item.
                    var headerPrinted = true;

                    bool multiplePerPage;
                    
                    do
                    {
                        var item = items[index];

                        // For an item with a footer, the code first works out whether it ends the
                        // page. It measures the item without a footer, shrinks the area by that
                        // height and checks whether the next item fits. If stacking is off or the
                        // next item does not fit, the footer is drawn.
                        if(items[index].Item.Footer != null)
                        {
                            bool isLastOnPage;
                            int usedHeight;

                            if(index + 1 < items.Length)
                            {
                                usedHeight =
                                    (int)
                                    Math.Ceiling(_renderer.DetermineHeight(e.Graphics, item.Item, item.Template,
                                                                           headerPrinted, false));
                                Rectangle next = new Rectangle(area.X, area.Y + usedHeight, area.Width,
                                                      area.Height - usedHeight);

                                isLastOnPage = !(input.MultiplePerPage && index < items.Length) || 
                                                !NextItemFitsOnPage(e.Graphics, items, index + 1, next); 
                            }
                            else isLastOnPage = true;

                            _renderer.Render(e.Graphics, area, item.Item, item.Template, headerPrinted, isLastOnPage);

                            // The item is measured again with the real footer flag, so the
                            // remaining area also loses the footer's height when one was drawn.
                            usedHeight = (int)Math.Ceiling(_renderer.DetermineHeight(e.Graphics, item.Item, item.Template, headerPrinted, isLastOnPage));

                            area = new Rectangle(area.X, area.Y + usedHeight, area.Width, area.Height - usedHeight);
                        }
                        else
                        {
                            _renderer.Render(e.Graphics, area, item.Item, item.Template, headerPrinted, false);

                            int usedHeight = (int) Math.Ceiling(_renderer.DetermineHeight(e.Graphics, item.Item,
                                                                                          item.Template, headerPrinted,
                                                                                          false));

                            area = new Rectangle(area.X, area.Y + usedHeight, area.Width, area.Height - usedHeight);
                        }

                        index++;
                        headerPrinted = false;

                        // The loop continues only while stacking is on, items remain and the next
                        // item, measured without header or footer, fits. For example, with 500
                        // units left and 520 needed, a new page begins.
                        multiplePerPage = input.MultiplePerPage && index < items.Length &&
                                          NextItemFitsOnPage(e.Graphics, items, index, area);

                    } while (multiplePerPage);

                    // Setting HasMorePages makes the printing system call this handler again, and
                    // index carries over to the next item.
                    e.HasMorePages = index < items.Length;
                };

            var cb = input.PrintedCallback;

            if (cb != null)
            {
                doc.EndPrint += (o, e) =>
				{
					// A preview also raises EndPrint, so the callback fires only for real
					// printing.
					if (doc.PrintController.IsPreview) return;
                    cb();
				};
            }

            return doc;
        }

        /// <summary>
        /// Measures the item as a non-first, footerless item, which is how it would be drawn when
        /// stacked.
        /// </summary>
        private bool NextItemFitsOnPage(Graphics g, PrintItem[] items, int index, Rectangle area)
        {
            var neededHeight = _renderer.DetermineHeight(g, items[index].Item, items[index].Template, false, false);

            return neededHeight <= area.Height;
        }

        /// <summary>
        /// One renderer serves both measuring and drawing, so the heights used for pagination match
        /// what is drawn.
        /// </summary>
        private readonly PrintableRenderer _renderer = new PrintableRenderer();
    }
}
