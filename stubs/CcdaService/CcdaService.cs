// STAND-IN: the CCDA web service (ClinicalDocumentService) that the parameter BEHOCCD URL names.
// It answers the SOAP RetrieveDocument request over HTTP on this machine with a ClinicalDocument
// built from the request (document type, patient, visit, requestor), the patient's name from the
// data file's [patient] section and one section per "[ccda TITLE]" section of the data file (its
// lines are the section's narrative). A request without a username token, or for a patient the data
// file does not hold, gets an Error answer. Each request is kept in Requests and printed as "CCDA ...".
// Start: CcdaService.exe <data file> <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace HostStandIn
{
    public sealed class CcdaService : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string patientId = "";
        private readonly string patientName = "";
        private readonly List<KeyValuePair<string, string>> sections = new List<KeyValuePair<string, string>>();
        private readonly List<string> visits = new List<string>();

        /// <summary>Every request received (the SOAP text), in order.</summary>
        public readonly List<string> Requests = new List<string>();

        public string Url { get; private set; }

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: CcdaService.exe <data file> <port>");
                return 2;
            }
            using (var service = new CcdaService(File.ReadAllLines(args[0]), int.Parse(args[1])))
            {
                Console.WriteLine("CCDA service at " + service.Url);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        /// <summary>Serves the data file's patient and sections on the port (0: a free one).</summary>
        public CcdaService(IEnumerable<string> dataLines, int port = 0)
        {
            string kind = null, key = null;
            foreach (string raw in dataLines)
            {
                string line = raw.TrimEnd('\r');
                if (line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string header = line.Substring(1, line.Length - 2);
                    int sp = header.IndexOf(' ');
                    kind = (sp < 0 ? header : header.Substring(0, sp)).ToLowerInvariant();
                    key = sp < 0 ? "" : header.Substring(sp + 1);
                    if (kind == "ccda") sections.Add(new KeyValuePair<string, string>(key, ""));
                    continue;
                }
                if (kind == "patient" && line.StartsWith("Handle=")) patientId = line.Substring(7);
                if (kind == "patient" && line.StartsWith("Name=")) patientName = line.Substring(5);
                if (kind == "rpc" && key.StartsWith("BEHOENCX VISITLST")) visits.Add(line);
                if (kind == "ccda") sections[sections.Count - 1] = new KeyValuePair<string, string>(key, sections.Last().Value + line);
            }
            if (port == 0)
            {
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/ClinicalDocumentService/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string request = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes(Answer(request));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        /// <summary>The SOAP answer to one RetrieveDocument request.</summary>
        public string Answer(string request)
        {
            lock (Requests) Requests.Add(request);
            var soap = new XmlDocument();
            soap.LoadXml(request);
            Func<string, string> field = name => soap.GetElementsByTagName(name, "*").Cast<XmlNode>().Select(n => n.InnerText).FirstOrDefault() ?? "";
            string type = field("DocumentType"), patient = field("PatientId"), duz = field("RequestorDUZ");
            string visit = string.Join(",", soap.GetElementsByTagName("VisitIdItem", "*").Cast<XmlNode>().Select(n => n.InnerText));
            Console.WriteLine("CCDA RetrieveDocument " + type + " patient " + patient + " visit " + visit + " user " + field("Username"));

            string body;
            if (field("Username") == "" || field("Password") == "")
                body = Error("401", "The request carries no user name and password.");
            else if (patient != patientId)
                body = Error("404", "Patient " + patient + " not found.");
            else
                body = "<ClinicalDocumentResponse>" + Document(type, patient, visit, duz) + "</ClinicalDocumentResponse>";
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                   "<RetrieveDocumentResponse xmlns=\"urn:hl7-org:v3\"><DocumentResponse>" + body + "</DocumentResponse></RetrieveDocumentResponse></soap:Body></soap:Envelope>";
        }

        private static string Error(string code, string text)
        {
            return "<Error><ErrorCode>" + code + "</ErrorCode><ErrorText>" + SecurityElement.Escape(text) + "</ErrorText></Error>";
        }

        private string Document(string type, string patient, string visit, string duz)
        {
            string[] name = patientName.Split(',');
            var doc = new StringBuilder();
            doc.Append("<ClinicalDocument xmlns=\"urn:hl7-org:v3\">");
            doc.Append("<id root=\"" + Guid.NewGuid().ToString("N") + "\"/>");
            doc.Append("<title>" + (type == "ClinicalSummary" ? "Clinical Summary" : "Transition of Care") + "</title>");
            doc.Append("<effectiveTime value=\"" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\"/>");
            doc.Append("<recordTarget><patientRole><id extension=\"" + patient + "\"/><patient><name><given>" + SecurityElement.Escape(name.Length > 1 ? name[1] : "") +
                       "</given><family>" + SecurityElement.Escape(name[0]) + "</family></name></patient></patientRole></recordTarget>");
            doc.Append("<author><assignedAuthor><id extension=\"" + duz + "\"/></assignedAuthor></author>");
            doc.Append("<componentOf><encompassingEncounter><id extension=\"" + visit + "\"/>" + VisitTime(visit.Split(',')[0]) + "</encompassingEncounter></componentOf>");
            doc.Append("<component><structuredBody>");
            foreach (var section in sections)
                doc.Append("<component><section><title>" + SecurityElement.Escape(section.Key) + "</title><text>" + section.Value + "</text></section></component>");
            doc.Append("</structuredBody></component></ClinicalDocument>");
            return doc.ToString();
        }

        /// <summary>
        /// The visit's time from the data file's visit list (BEHOENCX VISITLST lines
        /// "category;FileMan date;location;IEN^..."), as an effectiveTime; "" for an unknown visit.
        /// </summary>
        private string VisitTime(string visit)
        {
            foreach (string line in visits)
            {
                string[] descriptor = line.Split('^')[0].Split(';');
                if (descriptor.Length < 4 || descriptor[3] != visit || descriptor[1].Length < 7) continue;
                string fm = descriptor[1];
                string time = fm.Length > 8 ? (fm.Substring(8) + "0000").Substring(0, 4) : "";
                return "<effectiveTime value=\"" + (1700 + int.Parse(fm.Substring(0, 3))) + fm.Substring(3, 4) + time + "\"/>";
            }
            return "";
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
