/*
 * Writes error and debug messages into the session's trace, and only while trace mode is on. Get
 * returns whichever instance the private constructor last recorded. Dispose releases the COM
 * session and all VCInit resources, after which any log call throws.
 */
using System;
using System.Runtime.InteropServices;
using NORVOTRO.Interface.Util;
using FENLEVEL.VC.Common;

namespace NORVOTRO.VueCentric.Logging
{
    public class Logger : ILogger
    {
        private static Logger _instance;

        public static Logger Get()
        {
            return _instance;
        }

        private Logger()
        {
            _instance = this;
        }

        private SELNONEX.ICSS_Session Session
        {
            get { return VCInit.VCSession(); }
        }

        public void Error(string message)
        {
            Log("An Error Occurred", message);
        }

        public void Error(string message, Exception ex)
        {
            // The exception text follows the message after a dashed separator line.
            Error(string.Format("{0}\n----------------------------------------------------------------------------\n{1}", message, ex));
        }

        public void Debug(string message)
        {
            Log("Debug Info", message);
        }

        public void Dispose()
        {
            if (Session != null)
            {
                Marshal.ReleaseComObject(Session);
            }
            VCInit.ReleaseAll();
        }

        /// <summary>
        /// Each message becomes one trace block holding the title and then the text; with no
        /// session it throws ObjectDisposedException.
        /// </summary>
        private void Log(string title, string message)
        {
            if (Session == null)
            {
                throw new ObjectDisposedException("Logger");
            }
            if (!Session.TraceMode)
                return;

            var handle = Session.TraceBegin("FENLEVEL", "FENLEVEL");
            Session.TraceAdd(handle, title, true);
            Session.TraceAdd(handle, message, false);
            Session.TraceEnd(handle);
        }
    }
}
