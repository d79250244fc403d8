using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using FENLEVEL.VC.Common;
using NORVOTRO.Util;

namespace cyveLix.Util
{
    public class TraceSupport : IDisposable
    {
        #region Fields

        private static TraceSupport _singleton;
        /// <summary>
        /// Every public method checks this flag first. While it is false, the constructor leaves
        /// _traceWriter null and nothing is ever written.
        /// </summary>
        private static bool TraceAvailable = false;
        private readonly TextWriter _traceWriter;

        #endregion Fields

        #region Constructors

        private TraceSupport()
        {
            // Returning here leaves _traceWriter unassigned, so every later use must sit behind
            // the same TraceAvailable check.
            if (!TraceAvailable)
                return;

            _traceWriter = Console.Out;
            _traceWriter.WriteLine("\n=============================\nTrace Started {0}",
                                   VCInit.VCSession().HostDateTime.ToString("yyyy-MMM-dd HH:mm"));
            _traceWriter.WriteLine("=============================\n");
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Create the singleton instance for this class if not already done.
        /// </summary>
        public static TraceSupport GetTraceSupport()
        {
            // The first call builds and caches the instance, so the start banner is written only
            // once. Later calls return that same instance.
            return _singleton ?? (_singleton = new TraceSupport());
        }

        /// <summary>
        /// This finalizer will run only if the Dispose method does not get called. It gives the 
        ///  chance to clean up.
        /// </summary>
        ~TraceSupport()
        {
            Dispose(false);
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        /// <remarks>Dispose() calls Dispose(true)</remarks>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is not run again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Protected, virtual method to control whether Dispose was called on the class or whether this is after
        ///     finalization
        /// </summary>
        /// <remarks>Dispose() calls Dispose(true). This method is virtual, allowing derived classes to override it so that they have a chance to cleanup their unmanaged/managed objects.
        ///  All overridden methods should call up ultimately to this base Dispose method. Each derived class needs to take care in
        ///  whether or not it overrides <see cref="Dispose">Dispose</see>.
        /// </remarks>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only release managed resources when called from Dispose().
            if (!disposing)
                return;

            // With tracing off, _traceWriter is null, so this check must stay before the Close and
            // Dispose calls.
            if (!TraceAvailable) return;
            _traceWriter.Close();
            _traceWriter.Dispose();

        }

        public void Write(string text)
        {
            if (!TraceAvailable) return;
            _traceWriter.Write(text);
            // Each write is flushed straight away so trace text reaches the console without
            // waiting for a buffer to fill.
            _traceWriter.Flush();
        }
        public void Write(string text, params object[] values)
        {
            if (!TraceAvailable) return;
            _traceWriter.Write(text, values);
            _traceWriter.Flush();

        }

        public void WriteLine(string text)
        {
            if (!TraceAvailable) return;
            _traceWriter.WriteLine(text);
            _traceWriter.Flush();
        }

        public void WriteLine(string text, params object[] values)
        {
            if (!TraceAvailable) return;
            _traceWriter.WriteLine(text, values);
            _traceWriter.Flush();

        }

        public void ShowControlStructure(Control ctl, int indent)
        {
            if (!TraceAvailable) return;

            string indentStr = "|   ".Repeat(indent);

            // A null control is reported at its indentation level instead of being walked.
            if (ctl == null)
            {
                _traceWriter.WriteLine("{0}null Control passed ToolBar ShowControlStructure", indentStr);
                return;
            }
        }




        #endregion Methods
    }
}
