/*
 * A loopback SMTP sink and web page for the mail tests. Each listener binds to port 0, so the OS
 * picks a free port, and Port and WebUrl report the actual ones. Two background threads accept one
 * client at a time. The mail thread keeps each DATA block in Messages, and the web thread answers
 * every request with a fixed 200. Dispose stops the listeners, which makes Accept return null and
 * ends both loops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A mail server on this machine for the tests: takes SMTP mail on a free port and keeps each
    /// message as sent; beside it a web page answering 200, for the service's online check.
    /// </summary>
    public sealed class MailSink : IDisposable
    {
        private readonly TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpListener web = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>Each message's text (headers and body) as the server received it.</summary>
        public readonly List<string> Messages = new List<string>();

        public MailSink()
        {
            smtp.Start();
            web.Start();
            // Background threads do not keep the test process alive if a loop is still blocked.
            new Thread(ServeMail) { IsBackground = true }.Start();
            new Thread(ServeWeb) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)smtp.LocalEndpoint).Port; } }

        public string WebUrl { get { return "http://127.0.0.1:" + ((IPEndPoint)web.LocalEndpoint).Port + "/"; } }

        private void ServeMail()
        {
            TcpClient client;
            while ((client = Accept(smtp)) != null)
                using (client)
                {
                    var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                    var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                    writer.WriteLine("220 localhost SMTP");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Only the first word is looked at. Every verb other than DATA and QUIT
                        // gets 250, so any client sequence is accepted.
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        if (verb == "QUIT") { writer.WriteLine("221 Bye"); break; }
                        if (verb != "DATA") { writer.WriteLine("250 OK"); continue; }
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        var message = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".") message.AppendLine(line);
                        // The message is added before 250 is sent, so a client that has seen the
                        // reply can rely on finding it in Messages.
                        lock (Messages) Messages.Add(message.ToString());
                        writer.WriteLine("250 OK queued");
                    }
                }
        }

        private void ServeWeb()
        {
            TcpClient client;
            while ((client = Accept(web)) != null)
                using (client)
                {
                    var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                    // Reads request lines until the blank line that ends the headers. The request
                    // itself is never examined.
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    // A fixed 200 with a two-byte body, sent on any request.
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
                    client.GetStream().Write(answer, 0, answer.Length);
                }
        }

        private static TcpClient Accept(TcpListener listener)
        {
            // Stop makes a blocked accept throw. Returning null turns that into the end of the
            // serving loop.
            try { return listener.AcceptTcpClient(); }
            catch (Exception) { return null; }
        }

        public void Dispose()
        {
            smtp.Stop();
            web.Stop();
        }
    }
}
