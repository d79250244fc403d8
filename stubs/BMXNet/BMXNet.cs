// STAND-IN: the GalvoZa.BMXNet broker library (EhrFramework, LocalSession, RemoteSession, contexts).
// The framework joins a component to the host's session; RemoteSession.TableFromCommand sends
// "RPC^arg^arg..." to the RPC stand-in and turns its answer lines into a DataTable (README, "Data file").
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using HostStandIn;
using SELNONEX;

namespace GalvoZa.BMXNet.Model
{
    /// <summary>The patient and visit the host has selected.</summary>
    public class Context
    {
        public int PatientHandle { get; set; }
        public int VisitHandle { get; set; }
    }

    public class ContextChangedArgs : EventArgs
    {
        public Context Context { get; set; }
    }

    public class ContextChangingArgs : CancelEventArgs
    {
        public Context Context { get; set; }
    }
}

namespace GalvoZa.BMXNet.EHR
{
    using GalvoZa.BMXNet.Model;

    /// <summary>The context events a consumer hands to the framework.</summary>
    public interface IEhrEvents
    {
        event EventHandler<ContextChangedArgs> ContextChanged;
        event EventHandler<ContextChangingArgs> ContextChanging;
    }

    /// <summary>Joins a consumer to the host: its session, its context, and the remote session.</summary>
    public class EhrFramework
    {
        private CSS_Session session;
        private ICSS_SessionEvents sessionEvents;

        public LocalSession LocalSession { get; private set; }
        public RemoteSession RemoteSession { get; private set; }
        public IEhrEvents EhrEvents { get; private set; }
        public object Consumer { get; private set; }

        /// <summary>Registers the session sink with the host's session, which tells it of events.</summary>
        public static EhrFramework On(CSS_Session aSession, ICSS_SessionEvents aSessionEvents, IEhrEvents anEhrEvents)
        {
            var framework = new EhrFramework { session = aSession, sessionEvents = aSessionEvents, EhrEvents = anEhrEvents };
            framework.LocalSession = new LocalSession();
            framework.RemoteSession = new RemoteSession();
            if (aSession != null) aSession.RegisterObject(aSessionEvents);
            return framework;
        }

        /// <summary>Reads the host's current patient and visit into the local context.</summary>
        public void AttachTo(object aConsumer)
        {
            Consumer = aConsumer;
            LocalSession.Context.PatientHandle = new CSS_Patient.PatientClass().Handle;
            LocalSession.Context.VisitHandle = new CSS_Encounter.EncounterClass().Handle;
        }

        public void Close()
        {
            if (session != null) session.UnregisterObject(sessionEvents);
            session = null;
            Consumer = null;
        }
    }
}

namespace GalvoZa.BMXNet
{
    using GalvoZa.BMXNet.Model;

    public class LocalSession
    {
        private readonly Context context = new Context();

        public Context Context { get { return context; } }
    }

    /// <summary>The connection to the database server: commands go to the RPC stand-in.</summary>
    public class RemoteSession
    {
        /// <summary>The server application context (option) the commands run in.</summary>
        public string AppContext { get; set; }

        /// <summary>
        /// "RPC^arg1^arg2..." calls RPC with the arguments. The answer's first line names the columns
        /// ("A^B^C"), each further line is a row ("a^b^c"); "\1C" in a value stands for the character
        /// of hex code 1C (list separators, "^"). No answer gives an empty table.
        /// </summary>
        public DataTable TableFromCommand(string aCommand)
        {
            string[] parts = aCommand.Split('^');
            var args = new object[parts.Length - 1];
            Array.Copy(parts, 1, args, 0, args.Length);
            List<string> lines = RpcServer.Call(parts[0], args);
            var table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            if (lines.Count == 0) return table;
            foreach (string name in lines[0].Split('^'))
                table.Columns.Add(name, typeof(string));
            for (int i = 1; i < lines.Count; i++)
            {
                string[] values = lines[i].Split('^');
                DataRow row = table.NewRow();
                for (int c = 0; c < values.Length && c < table.Columns.Count; c++)
                    row[c] = Regex.Replace(values[c], @"\\([0-9A-Fa-f]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
                table.Rows.Add(row);
            }
            table.AcceptChanges();
            return table;
        }
    }
}
