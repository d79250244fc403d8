/*
 * Sends error and debug messages to the session trace through a single instance that Init creates
 * from the session; Get returns null until Init runs.
 */
using System;
using TorneRex.Interface.Util;
using SELNONEX;

namespace galdaTix.VueCentric.Logging
{
    public class Logger : ILogger, IDisposable
    {
        private ICSS_Session _session;

        private static Logger _instance;

        private Logger(ICSS_Session session)
        {
            _session = session;
        }

        public static ILogger Get()
        {
            return _instance;
        }
        public static void Init(ICSS_Session session)
        {
            _instance = new Logger(session);
        }
        public void Error(string message)
        {
            Log("An Error Occurred", message);
        }

        public void Error(string message, Exception ex)
        {
            // The message and the exception are separated by a newline, a dashed rule and another
            // newline.
            Error(string.Format("{0}\n----------------------------------------------------------------------------\n{1}", message, ex));
        }

        public void Debug(string message)
        {
            Log("Debug Info", message);
        }

        public void Dispose()
        {
            _session = null;
        }

        private void Log(string title, string message)
        {
            // After Dispose every call throws; while tracing is off, messages are dropped
            // silently. Each entry is opened with category "ERROR", debug ones included.
            if (_session == null) throw new ObjectDisposedException("Logger");

            if (!_session.TraceMode) return;
            int handle = _session.TraceBegin("galdaTix", "ERROR");
            _session.TraceAdd(handle, title, true);
            _session.TraceAdd(handle, message, false);
            _session.TraceEnd(handle);
        }
    }
}
