using System;
using System.Collections.Generic;
using BEHRxGenerator.Templates;

namespace BEHRxGenerator
{
    /// <summary>One printable with the template and target it is printed with.</summary>
    public class PrintItem
    {
        public IPrintable Item { get; private set; }
        public Template Template { get; private set; }
        public Target Target { get; private set; }

        public PrintItem(IPrintable item, Template template, Target target)
        {
            Item = item;
            Template = template;
            Target = target;
        }
    }

    /// <summary>Items to print on one printer; PrintedCallback runs once they have been printed.</summary>
    public class PrintCommand
    {
        public Printer Printer { get; private set; }
        public IEnumerable<PrintItem> Items { get; private set; }
        public bool MultiplePerPage { get; set; }
        public Action PrintedCallback { get; set; }

        public PrintCommand(Printer printer, IEnumerable<PrintItem> items)
        {
            Printer = printer;
            Items = items;
        }
    }
}
