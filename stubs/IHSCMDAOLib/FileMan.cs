// STAND-IN: the FileMan database that IHSCMDAOLib reads and writes on the server. A small
// in-memory store loaded from the run's data file: "[file NAME|NUMBER]" sections holding records
// by IEN, fields by number, multiples, pointers, sets of codes and cross references (README,
// "Data file"). Writes made through MFile.Update change it and are printed as "FILEMAN ..." lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HostStandIn;

namespace IHSCMDAOLib
{
    /// <summary>One entry of a file or of a multiple: its field values and the multiples under it.</summary>
    public class FmEntry
    {
        public string Ien;
        public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        public readonly Dictionary<string, SortedDictionary<string, FmEntry>> Multiples = new Dictionary<string, SortedDictionary<string, FmEntry>>();

        public string Get(string field)
        {
            string v;
            return Fields.TryGetValue(field, out v) ? v : "";
        }

        public SortedDictionary<string, FmEntry> Multiple(string field)
        {
            SortedDictionary<string, FmEntry> m;
            if (!Multiples.TryGetValue(field, out m))
                Multiples[field] = m = FileMan.NewEntries();
            return m;
        }
    }

    /// <summary>A file: its records (IEN order), cross references (name = field) and field definitions.</summary>
    public class FmFile
    {
        public string Name;
        public string Number;
        public SortedDictionary<string, FmEntry> Records = FileMan.NewEntries();
        public readonly Dictionary<string, string> XRefs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "B", ".01" } };
        /// <summary>Field path ("1101!.01") = "P:file" (pointer) or "S:code:text;code:text" (set of codes).</summary>
        public readonly Dictionary<string, string> Defs = new Dictionary<string, string>();

        public FmEntry Record(string ien)
        {
            FmEntry e;
            return ien != null && Records.TryGetValue(ien, out e) ? e : null;
        }
    }

    public static class FileMan
    {
        private static List<FmFile> files = new List<FmFile>();
        private static List<DataSection> loadedFrom;

        /// <summary>FileMan collation: numbers first, in numeric order, then strings.</summary>
        public static readonly Comparer<string> Collation = Comparer<string>.Create((a, b) =>
        {
            double x, y;
            bool nx = Num(a, out x), ny = Num(b, out y);
            if (nx && ny) return x.CompareTo(y);
            if (nx != ny) return nx ? -1 : 1;
            return string.CompareOrdinal(a, b);
        });

        public static bool Num(string s, out double d)
        {
            return double.TryParse(s, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out d);
        }

        public static SortedDictionary<string, FmEntry> NewEntries()
        {
            return new SortedDictionary<string, FmEntry>(Collation);
        }

        /// <summary>The next IEN of a file or multiple: one above the highest.</summary>
        public static string NextIen(SortedDictionary<string, FmEntry> entries)
        {
            double max = 0, d;
            foreach (string k in entries.Keys)
                if (Num(k, out d) && d > max) max = d;
            return ((long)Math.Floor(max) + 1).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The files of the loaded data file (read again when another data file is loaded).</summary>
        public static List<FmFile> Files
        {
            get
            {
                if (loadedFrom != RpcServer.Sections) Load();
                return files;
            }
        }

        public static FmFile Find(string nameOrNumber)
        {
            if (nameOrNumber == null) return null;
            string key = nameOrNumber.Trim();
            return Files.FirstOrDefault(f => string.Equals(f.Name, key, StringComparison.OrdinalIgnoreCase) || f.Number == key);
        }

        /// <summary>
        /// Reads the "[file NAME|NUMBER]" sections. A line is "xref NAME=FIELD", "def FIELD=P:FILE",
        /// "def FIELD=S:code:text;code:text", or a record: "IEN[,FIELD:IEN...]|field=value|...".
        /// </summary>
        private static void Load()
        {
            loadedFrom = RpcServer.Sections;
            files = new List<FmFile>();
            foreach (DataSection s in loadedFrom.Where(x => x.Kind == "file"))
            {
                string[] key = s.Key.Split('|');
                // A file given again in a later section gets the lines of that section too.
                var file = files.FirstOrDefault(f => f.Name == key[0].Trim()) ?? new FmFile { Name = key[0].Trim(), Number = key.Length > 1 ? key[1].Trim() : "" };
                foreach (string line in s.Lines)
                {
                    if (line.StartsWith("xref "))
                    {
                        string[] p = line.Substring(5).Split(new[] { '=' }, 2);
                        file.XRefs[p[0].Trim()] = p[1].Trim();
                    }
                    else if (line.StartsWith("def "))
                    {
                        string[] p = line.Substring(4).Split(new[] { '=' }, 2);
                        file.Defs[p[0].Trim()] = p[1];
                    }
                    else if (line.Trim().Length > 0)
                    {
                        string[] parts = line.Split('|');
                        FmEntry entry = null;
                        var level = file.Records;
                        foreach (string step in parts[0].Split(','))
                        {
                            string[] fi = step.Split(':');
                            if (fi.Length == 2) level = entry.Multiple(fi[0].Trim());
                            string ien = fi[fi.Length - 1].Trim();
                            if (!level.TryGetValue(ien, out entry)) level[ien] = entry = new FmEntry { Ien = ien };
                        }
                        foreach (string fv in parts.Skip(1))
                        {
                            int eq = fv.IndexOf('=');
                            if (eq > 0) entry.Fields[fv.Substring(0, eq).Trim()] = fv.Substring(eq + 1);
                        }
                    }
                }
                if (!files.Contains(file)) files.Add(file);
            }
        }

        public static void Log(string text)
        {
            if (RpcServer.Log != null) RpcServer.Log.WriteLine("FILEMAN " + text);
        }
    }
}
