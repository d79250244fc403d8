/*
 * Lazily creates one shared tracer that writes to the console when TraceAvailable is set, flushing
 * after every write so text appears at once. Every method returns immediately when TraceAvailable
 * is false, and in that case the constructor never assigns a writer.
 */
using System;
using System.IO;
using System.Windows.Controls;
using FENLEVEL.VC.Common;

namespace NORVOTRO.Util
{
    /// <summary>
    /// Writes trace output to the console when tracing is available.
    /// </summary>
    public class TraceSupport : IDisposable
    {
        private static TraceSupport _singleton;
        private readonly TextWriter _traceWriter;
        private static bool TraceAvailable;

        private TraceSupport()
        {
            if (!TraceAvailable) return;

            _traceWriter = Console.Out;
            _traceWriter.WriteLine("\n=============================\nTrace Started {0}",
                                   VCInit.VCSession().HostDateTime.ToString("yyyy-MMM-dd HH:mm"));
            _traceWriter.WriteLine("=============================\n");
        }

        /// <summary>
        /// Returns the one TraceSupport singleton in the application.
        /// </summary>
        public static TraceSupport GetTraceSupport()
        {
            // The first call builds the instance, and every later call returns the same one.
            return _singleton ?? (_singleton = new TraceSupport());
        }

        ~TraceSupport()
        {
            // Do not re-create Dispose clean-up code here.
            Dispose(false);
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called with false from the finalizer and with true from Dispose. Only the true path
        /// closes the writer, following the dispose pattern that leaves managed objects alone
        /// during finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Cleanup
            if (!disposing) return;

            if (!TraceAvailable) return;
            // This closes the Console.Out writer that tracing uses.
            _traceWriter.Close();
            _traceWriter.Dispose();
        }

        public void Write(string text)
        {
            if (!TraceAvailable) return;

            _traceWriter.Write(text);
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

            // Builds one "|   " per indent level, so indent 2 gives "|   |   ". Only a null
            // control produces output.
            string spaces = StringExtensions.Repeat("|   ", indent);
            if (ctl == null)
            {
                _traceWriter.WriteLine("{0}null Control passed ToolBar ShowControlStructure", spaces);
            }
        }
    }
}
