namespace TorneRex.Model
{
    /// <summary>
    /// A name with its record number, kept as text (a patient, clinic or provider).
    /// </summary>
    public class StringId
    {
        public StringId(string name, string ien)
        {
            Name = name;
            Ien = ien;
        }

        public StringId(string name, long ien) : this(name, ien.ToString())
        {
        }

        /// <summary>A lookup row split on "^": "ien^name".</summary>
        public StringId(string[] pieces) : this(pieces.Length > 1 ? pieces[1] : "", pieces[0])
        {
        }

        public string Name { get; set; }
        public string Ien { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
