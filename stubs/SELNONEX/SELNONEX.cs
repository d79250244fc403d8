// STAND-IN: the host's SELNONEX type library (the session: RPC calls, events, registered objects,
// services, trace). Plain managed classes with the members the program calls; every RPC goes to
// HostStandIn.RpcServer, events go to the subscribers in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using HostStandIn;

namespace SELNONEX
{
    public interface ICSS_SessionEvents
    {
        void EventCallback(string EventType, string EventStub);
        void RPCCallback(int Handle, string Data);
        void RPCCallbackError(int Handle, int ErrorCode, string ErrorText);
    }

    public delegate void ICSS_SessionEvents_EventCallbackEventHandler(string EventType, string EventStub);
    public delegate void ICSS_SessionEvents_RPCCallbackEventHandler(int Handle, string Data);
    public delegate void ICSS_SessionEvents_RPCCallbackErrorEventHandler(int Handle, int ErrorCode, string ErrorText);

    /// <summary>The event source interface that the session's event provider (024) serves.</summary>
    public interface ICSS_SessionEvents_Event
    {
        void add_EventCallback(ICSS_SessionEvents_EventCallbackEventHandler handler);
        void remove_EventCallback(ICSS_SessionEvents_EventCallbackEventHandler handler);
        void add_RPCCallback(ICSS_SessionEvents_RPCCallbackEventHandler handler);
        void remove_RPCCallback(ICSS_SessionEvents_RPCCallbackEventHandler handler);
        void add_RPCCallbackError(ICSS_SessionEvents_RPCCallbackErrorEventHandler handler);
        void remove_RPCCallbackError(ICSS_SessionEvents_RPCCallbackErrorEventHandler handler);
    }

    /// <summary>The sink the event provider advises: it hands each event to its delegate.</summary>
    public sealed class ICSS_SessionEvents_SinkHelper : ICSS_SessionEvents
    {
        public int m_dwCookie;
        public ICSS_SessionEvents_EventCallbackEventHandler m_EventCallbackDelegate;
        public ICSS_SessionEvents_RPCCallbackEventHandler m_RPCCallbackDelegate;
        public ICSS_SessionEvents_RPCCallbackErrorEventHandler m_RPCCallbackErrorDelegate;

        internal ICSS_SessionEvents_SinkHelper() { }

        public void EventCallback(string EventType, string EventStub)
        {
            if (m_EventCallbackDelegate != null) m_EventCallbackDelegate(EventType, EventStub);
        }

        public void RPCCallback(int Handle, string Data)
        {
            if (m_RPCCallbackDelegate != null) m_RPCCallbackDelegate(Handle, Data);
        }

        public void RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
        {
            if (m_RPCCallbackErrorDelegate != null) m_RPCCallbackErrorDelegate(Handle, ErrorCode, ErrorText);
        }
    }

    public interface ICSS_Session
    {
        int SessionID { get; }
        int HostPort { get; }
        string SiteName { get; }
        DateTime HostDateTime { get; }
        string CallRPCStr(string RPCName, params object[] Params);
        string CallRPCList(string RPCName, params object[] Params);
        string CallRPCText(string RPCName, params object[] Params);
        int CallRPCAsync(string RPCName, object Params, object Callback, bool Abort);
        void EventSubscribe(string EventType, object Subscriber);
        void EventUnsubscribe(string EventType, object Subscriber);
        bool EventHasSubscribers(string EventType);
        void EventFireLocal(string EventType, string EventStub);
        void RegisterObject(object Obj);
        void UnregisterObject(object Obj);
        object FindServiceByProgID(string ProgID);
        object FindObjectByProgID(string ProgID);
        object get_Param(string Name);
        void set_Param(string Name, object Value);
        object FindServiceByCLSID(Guid CLSID);
        void TraceAdd(string Text);
        void TraceBegin(string Text);
        void TraceEnd(string Text);
        int TraceBegin(string Category, string Text);
        void TraceAdd(int Handle, string Text, bool Emphasis);
        void TraceEnd(int Handle);
        bool TraceMode { get; set; }
    }

    [ComImport, Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A01"), CoClass(typeof(CSS_SessionClass))]
    public interface CSS_Session : ICSS_Session { }

    [ProgId("SELNONEX.CSS_Session")]
    public class CSS_SessionClass : CSS_Session
    {
        private readonly List<KeyValuePair<string, object>> subscribers = new List<KeyValuePair<string, object>>();
        private readonly Dictionary<string, object> services = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> sessionParams = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private int lastHandle;

        /// <summary>The session of this process: what new CSS_ServerClass().Session returns.</summary>
        public static CSS_SessionClass Current = new CSS_SessionClass();

        /// <summary>Objects given to RegisterObject: the host tells them of context changes.</summary>
        public readonly List<object> Registered = new List<object>();

        /// <summary>Every event fired, as "TYPE^stub" (read by runs and tests).</summary>
        public readonly List<string> FiredEvents = new List<string>();

        public readonly List<string> Trace = new List<string>();

        public int SessionID { get { return 1; } }

        /// <summary>The broker port of the connection: [session] HostPort, 9260 when not given.</summary>
        public int HostPort
        {
            get
            {
                DataSection s = RpcServer.Section("session");
                int port;
                return s != null && int.TryParse(s.Value("HostPort"), out port) ? port : 9260;
            }
        }

        /// <summary>The site's name: [site] LongName.</summary>
        public string SiteName { get { return new CSS_Site.SiteClass().LongName; } }

        public DateTime HostDateTime
        {
            get
            {
                DataSection s = RpcServer.Section("session");
                string v = s == null ? null : s.Value("HostDateTime");
                return v == null ? DateTime.Now : DateTime.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public string CallRPCStr(string RPCName, params object[] Params)
        {
            return string.Join("\r\n", RpcServer.Call(RPCName, Params));
        }

        public string CallRPCList(string RPCName, params object[] Params)
        {
            return RpcServer.CommaText(RpcServer.Call(RPCName, Params));
        }

        public string CallRPCText(string RPCName, params object[] Params)
        {
            return string.Join("\r\n", RpcServer.Call(RPCName, Params));
        }

        /// <summary>
        /// Answers through the callback's RPCCallback and returns the call's handle. On a WinForms UI
        /// thread the answer comes after the call has returned, as the host's does; elsewhere at once.
        /// </summary>
        public int CallRPCAsync(string RPCName, object Params, object Callback, bool Abort)
        {
            int handle = ++lastHandle;
            object[] args = Params as object[] ?? (Params == null ? new object[0] : new[] { Params });
            string data = RpcServer.CommaText(RpcServer.Call(RPCName, args));
            var sink = Callback as ICSS_SessionEvents;
            var ui = System.Threading.SynchronizationContext.Current as System.Windows.Forms.WindowsFormsSynchronizationContext;
            if (sink != null && ui != null) ui.Post(delegate { sink.RPCCallback(handle, data); }, null);
            else if (sink != null) sink.RPCCallback(handle, data);
            return handle;
        }

        public void EventSubscribe(string EventType, object Subscriber)
        {
            subscribers.Add(new KeyValuePair<string, object>(EventType.ToUpperInvariant(), Subscriber));
        }

        public void EventUnsubscribe(string EventType, object Subscriber)
        {
            subscribers.RemoveAll(p => p.Key == EventType.ToUpperInvariant() && p.Value == Subscriber);
        }

        /// <summary>Also true for the events that [session] Listeners=A,B names: other components of the container take them.</summary>
        public bool EventHasSubscribers(string EventType)
        {
            DataSection s = RpcServer.Section("session");
            string listeners = s == null ? null : s.Value("Listeners");
            return subscribers.Any(p => Matches(p.Key, EventType))
                || (listeners ?? "").Split(',').Any(l => l.Trim().Length > 0 && Matches(l.Trim().ToUpperInvariant(), EventType));
        }

        /// <summary>A subscription to "A.B" receives "A.B" and "A.B.C".</summary>
        private static bool Matches(string subscribed, string fired)
        {
            fired = fired.ToUpperInvariant();
            return fired == subscribed || fired.StartsWith(subscribed + ".");
        }

        public void EventFireLocal(string EventType, string EventStub)
        {
            FiredEvents.Add(EventType + "^" + EventStub);
            if (RpcServer.Log != null) RpcServer.Log.WriteLine("EVENT " + EventType + " " + EventStub);
            foreach (var p in subscribers.Where(p => Matches(p.Key, EventType)).ToList())
            {
                var sink = p.Value as ICSS_SessionEvents;
                if (sink != null) sink.EventCallback(EventType, EventStub);
            }
        }

        public void RegisterObject(object Obj)
        {
            if (!Registered.Contains(Obj)) Registered.Add(Obj);
        }

        public void UnregisterObject(object Obj)
        {
            Registered.Remove(Obj);
        }

        /// <summary>The context objects by their ProgIds; any other service is created once by ProgId.</summary>
        public object FindServiceByProgID(string ProgID)
        {
            object service;
            if (!services.TryGetValue(ProgID, out service))
            {
                service = ProgIds.Create(ProgID);
                if (service != null) services[ProgID] = service;
            }
            return service;
        }

        /// <summary>An object of the container by its ProgId (e.g. the VIM window, CIA_VIM.VIM), created once.</summary>
        public object FindObjectByProgID(string ProgID)
        {
            return FindServiceByProgID(ProgID);
        }

        /// <summary>The session's named values (Param[name]); null for a name never set.</summary>
        public object get_Param(string Name)
        {
            object value;
            return sessionParams.TryGetValue(Name, out value) ? value : null;
        }

        public void set_Param(string Name, object Value)
        {
            sessionParams[Name] = Value;
        }

        /// <summary>A service by its class's GUID (e.g. typeof(UserClass).GUID), created once.</summary>
        public object FindServiceByCLSID(Guid CLSID)
        {
            object service;
            if (!services.TryGetValue(CLSID.ToString("B"), out service))
            {
                service = ProgIds.Create(CLSID);
                if (service != null) services[CLSID.ToString("B")] = service;
            }
            return service;
        }

        public void TraceAdd(string Text) { Trace.Add(Text); }
        public void TraceBegin(string Text) { Trace.Add(Text); }
        public void TraceEnd(string Text) { Trace.Add(Text); }

        /// <summary>Opens a trace entry (category, title) whose lines TraceAdd adds; returns its handle.</summary>
        public int TraceBegin(string Category, string Text) { Trace.Add(Category + " " + Text); return Trace.Count; }

        public void TraceAdd(int Handle, string Text, bool Emphasis)
        {
            Trace.Add(Text);
            if (RpcServer.Log != null) RpcServer.Log.WriteLine("TRACE " + Text);
        }

        public void TraceEnd(int Handle) { }
        public bool TraceMode { get; set; }

        /// <summary>Starts a new session on a loaded data file.</summary>
        public static void Start()
        {
            Current = new CSS_SessionClass();
        }
    }

    public interface ICSS_Server
    {
        CSS_Session Session { get; }
    }

    [ComImport, Guid("2F1A9C64-3B7E-4E0B-9C55-0D6A1E7F3A02"), CoClass(typeof(CSS_ServerClass))]
    public interface CSS_Server : ICSS_Server { }

    [ProgId("SELNONEX.CSS_Server")]
    public class CSS_ServerClass : CSS_Server
    {
        public CSS_Session Session { get { return CSS_SessionClass.Current; } }
    }
}
