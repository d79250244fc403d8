// STAND-IN: the clinical database server behind the host's session. It answers each RPC from
// the run's data file (see README, "Data file") and records every call it receives, so that a
// run or a test can read what the program sent. It is not the real server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace HostStandIn
{
    /// <summary>One section of the data file: "[kind key]" followed by its lines.</summary>
    public class DataSection
    {
        public string Kind;
        public string Key;
        public List<string> Lines = new List<string>();

        /// <summary>Value of a "name=value" line, or null.</summary>
        public string Value(string name)
        {
            foreach (string line in Lines)
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1);
            }
            return null;
        }
    }

    /// <summary>One call received by the server: the RPC name and its parameters as text.</summary>
    public class RpcCall
    {
        public string Name;
        public string[] Args;

        public override string ToString()
        {
            return Args.Length == 0 ? Name : Name + "|" + string.Join("|", Args);
        }
    }

    public static class RpcServer
    {
        private static readonly Dictionary<string, Queue<DataSection>> answers = new Dictionary<string, Queue<DataSection>>();

        /// <summary>Every section of the loaded data file, in file order.</summary>
        public static List<DataSection> Sections = new List<DataSection>();

        /// <summary>Every call received since the last Load or Reset.</summary>
        public static readonly List<RpcCall> Calls = new List<RpcCall>();

        /// <summary>Where each call is also written (stdout for the host stand-in), or null.</summary>
        public static TextWriter Log;

        public static void Load(string path)
        {
            Parse(File.ReadAllLines(path));
        }

        /// <summary>
        /// Reads the data file: "[kind key]" starts a section, "#" starts a comment, a line "\" stands for an
        /// empty answer line. "[rpc NAME]" answers NAME; "[rpc NAME|p1|p2]" answers only those parameters;
        /// the same header given again answers the following calls in turn (the last one repeats).
        /// </summary>
        public static void Parse(IEnumerable<string> lines)
        {
            Sections = new List<DataSection>();
            answers.Clear();
            Calls.Clear();
            DataSection current = null;
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd('\r');
                if (line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string header = line.Substring(1, line.Length - 2);
                    int sp = header.IndexOf(' ');
                    current = new DataSection
                    {
                        Kind = (sp < 0 ? header : header.Substring(0, sp)).ToLowerInvariant(),
                        Key = sp < 0 ? "" : header.Substring(sp + 1)
                    };
                    Sections.Add(current);
                    if (current.Kind == "rpc")
                    {
                        if (!answers.ContainsKey(current.Key)) answers[current.Key] = new Queue<DataSection>();
                        answers[current.Key].Enqueue(current);
                    }
                    continue;
                }
                if (current == null || (line.Length == 0 && current.Kind == "rpc")) continue;
                current.Lines.Add(line == "\\" ? "" : line);
            }
        }

        public static DataSection Section(string kind, string key = null)
        {
            return Sections.FirstOrDefault(s => s.Kind == kind && (key == null || s.Key == key));
        }

        public static void Reset()
        {
            Calls.Clear();
        }

        /// <summary>Text of one parameter: lists become "(a,b)", null becomes "".</summary>
        public static string ArgText(object arg)
        {
            if (arg == null) return "";
            if (arg is string) return (string)arg;
            if (arg is bool) return (bool)arg ? "1" : "0";
            if (arg is IDictionary)
            {
                var d = (IDictionary)arg;
                return "(" + string.Join(",", d.Keys.Cast<object>().Select(k => ArgText(k) + "=" + ArgText(d[k]))) + ")";
            }
            if (arg is IEnumerable)
                return "(" + string.Join(",", ((IEnumerable)arg).Cast<object>().Select(ArgText)) + ")";
            return Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Records the call and returns the answer lines from the data file (none when absent).</summary>
        public static List<string> Call(string name, object[] args)
        {
            var call = new RpcCall { Name = name, Args = (args ?? new object[0]).Select(ArgText).ToArray() };
            lock (Calls) Calls.Add(call);
            if (Log != null) Log.WriteLine("RPC " + call);
            Queue<DataSection> queue;
            if (!answers.TryGetValue(call.ToString(), out queue) && !answers.TryGetValue(name, out queue))
                return new List<string>();
            DataSection answer = queue.Count > 1 ? queue.Dequeue() : queue.Peek();
            return new List<string>(answer.Lines);
        }

        /// <summary>Lines as the host's list calls return them: comma text, quoted where needed.</summary>
        public static string CommaText(IEnumerable<string> lines)
        {
            var sb = new StringBuilder();
            foreach (string line in lines)
            {
                if (sb.Length > 0) sb.Append(',');
                if (line.Length == 0 || line.IndexOfAny(new[] { ',', '"', ' ' }) >= 0)
                    sb.Append('"').Append(line.Replace("\"", "\"\"")).Append('"');
                else
                    sb.Append(line);
            }
            return sb.ToString();
        }
    }
}
