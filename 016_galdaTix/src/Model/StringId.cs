using System;

namespace galdaTix.Model
{
    /// <summary>
    /// A name (Str) with its record number: IEN as text, Id as a number (0 when IEN is not one).
    /// </summary>
    public class StringId : IComparable<StringId>
    {
        public StringId() : this("", "")
        {
        }

        public StringId(string str, string ien)
        {
            Str = str;
            IEN = ien;
        }

        public StringId(string str, long ien) : this(str, ien.ToString())
        {
        }

        /// <summary>A lookup row split on "^": "IEN^Name".</summary>
        public StringId(string[] pieces) : this(pieces.Length > 1 ? pieces[1] : "", pieces[0])
        {
        }

        public string Str { get; set; }
        public string IEN { get; set; }

        public long Id
        {
            get
            {
                long id;
                return long.TryParse(IEN, out id) ? id : 0;
            }
        }

        /// <summary>By name, then by IEN (ordinal).</summary>
        public int CompareTo(StringId other)
        {
            if (other == null) return 1;
            int result = string.CompareOrdinal(Str, other.Str);
            return result != 0 ? result : string.CompareOrdinal(IEN, other.IEN);
        }

        public override string ToString()
        {
            return Str;
        }
    }
}
