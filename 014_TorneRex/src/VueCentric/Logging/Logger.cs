/*
 * Writes log entries through the tracing of an ICSS_Session. Init must run first: it creates the
 * shared instance, and Get returns null until then. Error and Debug both go through Log, which
 * writes only when the session is in trace mode. After Dispose, any log call throws.
 */
using TorneRex.Interface.Util;
using SELNONEX;

namespace TorneRex.VueCentric.Logging
{
    public class Logger : ILogger
    {
        private ICSS_Session _session;
        /// <summary>
        /// Shared instance; each Init call replaces it with a new one.
        /// </summary>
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

        public void Error(string message, System.Exception ex)
        {
            // The message and the full exception text are joined by a dashed separator line and
            // logged as one error entry.
            Error(string.Format("{0}\n----------------------------------------------------------------------------\n{1}", message, ex.ToString()));
        }

        public void Debug(string message)
        {
            Log("Debug Info", message);
        }

        /// <summary>
        /// Dispose only drops the session reference. The object stays in _instance, so later calls
        /// through Get reach Log and throw ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            if (_session != null)
            {
                _session = null;
            }
        }

        private void Log(string title, string message)
        {
            if (_session == null)
            {
                throw new System.ObjectDisposedException("Logger");
            }

            // Entries are silently dropped unless the session's trace mode is on.
            if (!_session.TraceMode)
                return;

            // Every entry, debug entries included, opens a trace under "TorneRex" with "ERROR",
            // adds the title and then the message, and closes the handle.
            int hande = _session.TraceBegin("TorneRex", "ERROR");
            _session.TraceAdd(hande, title, true);
            _session.TraceAdd(hande, message, false);
            _session.TraceEnd(hande);
        }
    }
}
