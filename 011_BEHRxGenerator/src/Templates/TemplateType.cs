/*
 * Holds a Target together with a name; the constructor sets both once, and outside code can only
 * read them.
 */
using System;

namespace BEHRxGenerator.Templates
{
    public class TemplateType
    {
        public Target Target { get; private set; }
        public String Name { get; private set; }

        public TemplateType(Target target, string name)
        {
            this.Target = target;
            this.Name = name;
        }
    }
}
