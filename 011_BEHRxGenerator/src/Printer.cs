/*
 * Holds a printer's name and display name; ToString returns the display name so list controls show
 * it.
 */
namespace BEHRxGenerator
{
    public struct Printer
    {
        public string Name { get; private set; }
        public string DisplayName { get; private set; }

        public Printer(string name, string displayName) : this()
        {
            Name = name;
            DisplayName = displayName;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
