// STAND-IN: the host's FileMan data access type library IHSCMDAOLib. Server connects, runs RPCs
// (Execute -> the RPC stand-in) and creates MFile objects; MFile opens a file of the FileMan store
// (FileMan.cs) by IEN, cross reference and range, pages through it, reads fields (internal with
// "-P", pointers external otherwise), multiples and word-processing lines, and adds, edits and
// deletes records and subentries on Update. Called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using HostStandIn;

namespace IHSCMDAOLib
{
    public interface IServer
    {
        bool Connect();
        void Disconnect();
        bool IsOpen { get; }
        string LastError { get; }
        MFile CreateFileObject();
        string Execute(string Command);
    }

    [ComImport, Guid("5B0C6C51-7E2A-4F63-9D0A-3E7C1D2B4A01"), CoClass(typeof(ServerClass))]
    public interface Server : IServer { }

    public class ServerClass : Server
    {
        public bool IsOpen { get; private set; }
        public string LastError { get; private set; } = "";

        public bool Connect()
        {
            IsOpen = true;
            return true;
        }

        public void Disconnect()
        {
            IsOpen = false;
        }

        public MFile CreateFileObject()
        {
            return new MFileClass();
        }

        /// <summary>"RPC NAME^param^param": the RPC stand-in's answer lines joined by CRLF.</summary>
        public string Execute(string Command)
        {
            string[] p = Command.Split('^');
            return string.Join("\r\n", RpcServer.Call(p[0], p.Skip(1).Cast<object>().ToArray()));
        }
    }

    public interface IMFile
    {
        string File { get; set; }
        string IEN { get; set; }
        int Max { get; set; }
        string XRef { get; set; }
        string Start { get; set; }
        string Finish { get; set; }
        string Screen { get; set; }
        bool FieldAttributes { get; set; }
        string LastError { get; }
        int RecordCount { get; }
        bool IsFileOpen { get; }
        bool EOF { get; }
        bool IsMore { get; }
        int BookMark { get; set; }
        int CurrentIndex { get; }
        void set_Field(string Name, string Field);
        string get_Value(string Field, object IENS = null);
        void set_Value(string Field, object Value);
        void set_Value(string Field, object IENS, object Value);
        int get_ValueCount(string Field);
        string get_IENS(string Field);
        string get_FieldDef(string Field);
        int CreateFieldSet(string Field);
        string get_FieldSetIENs(int Index);
        string get_FieldSetVal(int Index);
        bool OpenFile();
        void CloseFile();
        bool GetMore();
        void MoveFirst();
        void MoveNext();
        void MovePrevious();
        void MoveLast();
        void AddNew();
        void CreateNew(string IEN);
        void Edit();
        void Update();
        void Delete();
        void DeleteNode(string Field, string IENS);
    }

    [ComImport, Guid("5B0C6C51-7E2A-4F63-9D0A-3E7C1D2B4A02"), CoClass(typeof(MFileClass))]
    public interface MFile : IMFile { }

    public class MFileClass : MFile
    {
        private const char WPLineBreak = (char)30;
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string[]> pending = new List<string[]>();
        private List<FmEntry> candidates = new List<FmEntry>();
        private List<FmEntry> rows = new List<FmEntry>();
        private List<KeyValuePair<string, string>> fieldSet = new List<KeyValuePair<string, string>>();
        private FmFile file;
        private int fetched, index;
        private bool adding;
        private string newIen;

        public string File { get; set; }
        public string IEN { get; set; }
        public int Max { get; set; }
        public string XRef { get; set; }
        public string Start { get; set; }
        public string Finish { get; set; }
        public string Screen { get; set; }
        public bool FieldAttributes { get; set; }
        public string LastError { get; private set; } = "";
        public bool IsFileOpen { get; private set; }
        public int BookMark { get; set; }
        public int RecordCount { get { return rows.Count; } }
        public bool EOF { get { return index >= rows.Count; } }
        public bool IsMore { get { return fetched < candidates.Count; } }
        public int CurrentIndex { get { return index + 1; } }

        private FmEntry Current { get { return index >= 0 && index < rows.Count ? rows[index] : null; } }

        public void set_Field(string Name, string Field)
        {
            fields[Name] = Field ?? "";
        }

        /// <summary>
        /// Opens the file: one record when IEN is set (true even when there is none, so it can be
        /// created), else the records of the cross reference XRef whose value lies between Start and
        /// Finish (all records without XRef), Max at a time. False with an empty LastError: no match.
        /// </summary>
        public bool OpenFile()
        {
            LastError = "";
            pending.Clear();
            adding = false;
            rows = new List<FmEntry>();
            fetched = index = 0;
            file = FileMan.Find(File);
            if (file == null)
            {
                LastError = "File '" + File + "' not found";
                return false;
            }
            IsFileOpen = true;
            if (!string.IsNullOrEmpty(IEN))
            {
                FmEntry r = file.Record(IEN);
                candidates = r == null ? new List<FmEntry>() : new List<FmEntry> { r };
                NextPage();
                return true;
            }
            IEnumerable<FmEntry> all = file.Records.Values;
            if (!string.IsNullOrEmpty(XRef))
            {
                string f;
                if (!file.XRefs.TryGetValue(XRef, out f))
                {
                    LastError = "Cross reference '" + XRef + "' is not defined for file " + file.Name;
                    return false;
                }
                all = all.Where(e => e.Get(f) != "" && InRange(e.Get(f))).OrderBy(e => e.Get(f), FileMan.Collation);
            }
            Match screen = Regex.Match(Screen ?? "", "^BGUV\\(BGUFILE,([0-9.]+)\\)('?)=\"(.*)\"$");
            if (screen.Success)
                all = all.Where(e => (e.Get(screen.Groups[1].Value) == screen.Groups[3].Value) != (screen.Groups[2].Value == "'"));
            candidates = all.ToList();
            return NextPage();
        }

        private bool InRange(string key)
        {
            return (string.IsNullOrEmpty(Start) || FileMan.Collation.Compare(key, Start) >= 0)
                && (string.IsNullOrEmpty(Finish) || FileMan.Collation.Compare(key, Finish) <= 0);
        }

        private bool NextPage()
        {
            rows = candidates.Skip(fetched).Take(Max > 0 ? Max : int.MaxValue).ToList();
            fetched += rows.Count;
            index = 0;
            return rows.Count > 0;
        }

        /// <summary>The next Max records in place of the current ones; false when there are no more.</summary>
        public bool GetMore()
        {
            return IsMore && NextPage();
        }

        public void CloseFile() { IsFileOpen = false; }
        public void MoveFirst() { index = 0; }
        public void MoveNext() { index++; }
        public void MovePrevious() { index--; }
        public void MoveLast() { index = rows.Count - 1; }

        /// <summary>The defined path of a field name ("-P" asks for the internal value of a pointer).</summary>
        private string PathOf(string name, out bool internalForm)
        {
            internalForm = name.EndsWith("-P", StringComparison.OrdinalIgnoreCase);
            string key = internalForm ? name.Substring(0, name.Length - 2) : name;
            string path;
            return fields.TryGetValue(key, out path) ? path : key;
        }

        /// <summary>The entries that hold the field (IENS "top,sub,..." with each), under top, limited by iens.</summary>
        private List<KeyValuePair<string, FmEntry>> Entries(string path, FmEntry top, string[] iens, out string leaf)
        {
            var list = new List<KeyValuePair<string, FmEntry>>();
            leaf = path;
            if (top == null) return list;
            if (path.StartsWith("F") && path.Contains(":"))
                return Walk(path, top, out leaf).Where(p => iens == null || p.Key == string.Join(",", iens)).ToList();
            string[] parts = path.Split('!');
            leaf = parts[parts.Length - 1];
            list.Add(new KeyValuePair<string, FmEntry>(top.Ien, top));
            for (int k = 0; k < parts.Length - 1; k++)
            {
                var next = new List<KeyValuePair<string, FmEntry>>();
                foreach (var p in list)
                {
                    SortedDictionary<string, FmEntry> m;
                    if (!p.Value.Multiples.TryGetValue(parts[k], out m)) continue;
                    foreach (FmEntry e in m.Values)
                        if (iens == null || iens.Length <= k + 1 || iens[k + 1] == e.Ien)
                            next.Add(new KeyValuePair<string, FmEntry>(p.Key + "," + e.Ien, e));
                }
                list = next;
            }
            return list;
        }

        /// <summary>
        /// A computed field "F90067:.01~"1"~"B"~"ALL"~?:666": a walk down the record's nodes. A quoted
        /// number enters that multiple, a quoted name then value enters a cross reference, "?" takes the
        /// first entry under it, a bare number is the IEN the definition labelled so found. After the
        /// last ":" comes the label of the entry reached or the field path read at the multiple reached.
        /// </summary>
        private List<KeyValuePair<string, FmEntry>> Walk(string spec, FmEntry top, out string leaf)
        {
            var none = new List<KeyValuePair<string, FmEntry>>();
            int colon = spec.LastIndexOf(':'), first = spec.IndexOf(':');
            string target = spec.Substring(colon + 1);
            leaf = target.Split('!').Last();
            FmEntry entry = top;
            string iens = top.Ien, xrefField = null, key = null;
            SortedDictionary<string, FmEntry> level = null;
            foreach (string raw in spec.Substring(first + 1, colon - first - 1).Split('~').Skip(1))
            {
                string tok = raw.Trim('"');
                if (entry != null)
                {
                    entry.Multiples.TryGetValue(tok, out level);
                    entry = null;
                    if (level == null) return none;
                }
                else if (tok == "?")
                {
                    entry = level.Values.FirstOrDefault(e => e.Get(xrefField) == key);
                    if (entry == null) return none;
                    iens += "," + entry.Ien;
                    xrefField = null;
                }
                else if (xrefField != null) key = tok;
                else if (raw.StartsWith("\"")) xrefField = ".01";
                else
                {
                    string label = fields.Values.FirstOrDefault(p => p.EndsWith(":" + tok));
                    string dummy;
                    var found = label == null ? none : Walk(label, top, out dummy);
                    if (found.Count == 0 || !level.TryGetValue(found[0].Value.Ien, out entry)) return none;
                    iens += "," + entry.Ien;
                }
            }
            if (entry != null) return new List<KeyValuePair<string, FmEntry>> { new KeyValuePair<string, FmEntry>(iens, entry) };
            return level.Values.Select(e => new KeyValuePair<string, FmEntry>(iens + "," + e.Ien, e)).ToList();
        }

        private List<KeyValuePair<string, FmEntry>> Entries(string name, object iens, out string leaf, out string path, out bool internalForm)
        {
            path = PathOf(name, out internalForm);
            string[] comps = iens == null || iens.ToString() == "" ? null : iens.ToString().Split(',');
            FmEntry top = comps == null ? Current : file == null ? null : file.Record(comps[0]);
            return Entries(path, top, comps, out leaf);
        }

        /// <summary>A pointer's external value is the .01 of the record it points to.</summary>
        private string External(string path, string value)
        {
            string def;
            if (value == "" || !file.Defs.TryGetValue(path, out def) || !def.StartsWith("P:")) return value;
            FmFile target = FileMan.Find(def.Substring(2));
            FmEntry r = target == null ? null : target.Record(value);
            return r == null ? value : r.Get(".01");
        }

        public string get_Value(string Field, object IENS = null)
        {
            string leaf, path;
            bool internalForm;
            if (PathOf(Field, out internalForm) == "IEN")
                return IENS != null ? IENS.ToString().Split(',').Last() : Current == null ? "" : Current.Ien;
            var found = Entries(Field, IENS, out leaf, out path, out internalForm);
            if (found.Count == 0) return "";
            string v = found[0].Value.Get(leaf);
            return internalForm ? v : External(path, v);
        }

        public int get_ValueCount(string Field)
        {
            string leaf, path;
            bool internalForm;
            return Entries(Field, null, out leaf, out path, out internalForm).Count;
        }

        public string get_IENS(string Field)
        {
            string leaf, path;
            bool internalForm;
            return string.Join("^", Entries(Field, null, out leaf, out path, out internalForm).Select(p => p.Key));
        }

        /// <summary>"NAME^FIELD^TYPE^^^^^CODES": piece 8 holds a set of codes as "code:text;code:text".</summary>
        public string get_FieldDef(string Field)
        {
            bool internalForm;
            string path = PathOf(Field, out internalForm), def;
            if (file == null || !file.Defs.TryGetValue(path, out def)) def = "F";
            bool codes = def.StartsWith("S:");
            return Field + "^" + path + "^" + (codes ? "S" : def.Replace(":", "")) + "^^^^^" + (codes ? def.Substring(2) : "");
        }

        public int CreateFieldSet(string Field)
        {
            string leaf, path;
            bool internalForm;
            var found = Entries(Field, null, out leaf, out path, out internalForm);
            fieldSet = found.Select(p => new KeyValuePair<string, string>(p.Key, internalForm ? p.Value.Get(leaf) : External(path, p.Value.Get(leaf)))).ToList();
            return fieldSet.Count;
        }

        public string get_FieldSetIENs(int Index) { return fieldSet[Index - 1].Key; }
        public string get_FieldSetVal(int Index) { return fieldSet[Index - 1].Value; }

        public void set_Value(string Field, object Value) { set_Value(Field, null, Value); }

        /// <summary>Kept until Update. IENS "top,sub,...": "+n" adds (":ien" gives its IEN), "?+n" finds or adds; "@" deletes the value.</summary>
        public void set_Value(string Field, object IENS, object Value)
        {
            pending.Add(new[] { "SET", Field, IENS == null ? null : IENS.ToString(), Value == null ? "" : Value.ToString() });
        }

        public void AddNew() { adding = true; newIen = string.IsNullOrEmpty(IEN) ? null : IEN; }
        public void CreateNew(string IEN) { adding = true; newIen = IEN; }
        public void Edit() { }
        public void Delete() { pending.Add(new[] { "DELETE", null, null, null }); }
        public void DeleteNode(string Field, string IENS) { pending.Add(new[] { "DELETENODE", Field, IENS, null }); }

        /// <summary>Writes the new record, the values set and the deletions to the store.</summary>
        public void Update()
        {
            LastError = "";
            var map = new Dictionary<string, string>();
            FmEntry added = null;
            try
            {
                if (adding)
                {
                    string ien = newIen ?? FileMan.NextIen(file.Records);
                    if (file.Record(ien) == null) file.Records[ien] = new FmEntry { Ien = ien };
                    added = file.Record(ien);
                    FileMan.Log("ADD " + file.Name + " " + ien);
                }
                foreach (string[] op in pending) Apply(op, map, added);
                if (added != null)
                {
                    rows = new List<FmEntry> { added };
                    index = 0;
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
            }
            pending.Clear();
            adding = false;
        }

        private void Apply(string[] op, Dictionary<string, string> map, FmEntry added)
        {
            if (op[0] == "DELETE")
            {
                file.Records.Remove(Current.Ien);
                FileMan.Log("DELETE " + file.Name + " " + Current.Ien);
                return;
            }
            bool internalForm;
            string path = PathOf(op[1], out internalForm), value = op[3];
            string[] parts = path.Split('!'), comps = op[2] == null ? null : op[2].Split(',');
            FmEntry entry = comps == null ? (added ?? Current) : Top(comps[0], map, added);
            int levels = parts.Length - 1;
            bool lines = op[0] == "SET" && comps != null && levels > 0 && comps.Length == levels;
            SortedDictionary<string, FmEntry> level = null;
            for (int k = 0; k < levels; k++)
            {
                level = entry.Multiple(parts[k]);
                if (lines && k == levels - 1) break;
                string comp = comps != null && k + 1 < comps.Length ? comps[k + 1] : null;
                entry = Sub(level, comp, map, k == levels - 1 && parts[levels] == ".01" ? value : null);
            }
            FmEntry record = added ?? Current;
            string where = file.Name + " " + (op[2] ?? (record == null ? "" : record.Ien)) + " " + path;
            if (op[0] == "DELETENODE")
            {
                level.Remove(entry.Ien);
                FileMan.Log("DELETE " + where);
            }
            else if (lines)
            {
                level.Clear();
                foreach (string line in value.Split(WPLineBreak).Where(l => l != ""))
                {
                    string ien = FileMan.NextIen(level);
                    level[ien] = new FmEntry { Ien = ien };
                    level[ien].Fields[parts[levels]] = line;
                }
                FileMan.Log("SET " + where + "=" + value.Replace(WPLineBreak, '|'));
            }
            else if (value == "@")
            {
                entry.Fields.Remove(parts[levels]);
                FileMan.Log("SET " + where + "=@");
            }
            else
            {
                entry.Fields[parts[levels]] = Internal(path, value);
                FileMan.Log("SET " + where + "=" + entry.Fields[parts[levels]]);
            }
        }

        /// <summary>A pointer given by name is stored as the IEN of the record of that name.</summary>
        private string Internal(string path, string value)
        {
            string def;
            double d;
            if (value == "" || FileMan.Num(value, out d) || !file.Defs.TryGetValue(path, out def) || !def.StartsWith("P:")) return value;
            FmFile target = FileMan.Find(def.Substring(2));
            FmEntry r = target == null ? null : target.Records.Values.FirstOrDefault(e => string.Equals(e.Get(".01"), value, StringComparison.OrdinalIgnoreCase));
            return r == null ? value : r.Ien;
        }

        private FmEntry Top(string comp, Dictionary<string, string> map, FmEntry added)
        {
            if (!comp.Contains("+")) return file.Record(comp);
            string key = comp.TrimStart('?');
            if (!map.ContainsKey(key))
            {
                string ien = added != null && !map.ContainsValue(added.Ien) ? added.Ien : FileMan.NextIen(file.Records);
                if (file.Record(ien) == null) file.Records[ien] = new FmEntry { Ien = ien };
                map[key] = ien;
            }
            return file.Record(map[key]);
        }

        private FmEntry Sub(SortedDictionary<string, FmEntry> level, string comp, Dictionary<string, string> map, string lookup)
        {
            FmEntry e;
            if (comp == null) return level.Values.FirstOrDefault() ?? Sub(level, "+0", map, null);
            if (!comp.Contains("+"))
            {
                if (!level.TryGetValue(comp, out e)) level[comp] = e = new FmEntry { Ien = comp };
                return e;
            }
            string[] p = comp.TrimStart('?').Split(':');
            string ien;
            if (!map.TryGetValue(p[0], out ien))
            {
                e = comp.StartsWith("?") && lookup != null ? level.Values.FirstOrDefault(x => x.Get(".01") == lookup) : null;
                ien = e != null ? e.Ien : p.Length > 1 ? p[1] : FileMan.NextIen(level);
                map[p[0]] = ien;
            }
            if (!level.TryGetValue(ien, out e)) level[ien] = e = new FmEntry { Ien = ien };
            return e;
        }
    }
}
