/*
 * Connects status messages and RPC list calls to the session. SetStatus fires a local "STATUS"
 * event. CallRpcIList runs an RPC and returns its multi-line result as a list.
 */
using System.Linq;
using EnumerableFixer;

namespace BEHRxGenerator.VC
{
    internal class StatusService : IStatusService
    {
        private readonly SELNONEX.ICSS_Session _session;

        public void SetStatus(string status)
        {
            _session.EventFireLocal("STATUS", status);
        }

        public StatusService(SELNONEX.ICSS_Session session)
        {
            _session = session;
        }
    }

    public static class ExtensionsForICSS_Session
    {
        public static System.Collections.Generic.IList<string> CallRpcIList(this SELNONEX.ICSS_Session session, string rpc, params object[] args)
        {
            // The args array is handed to CallRPCList as a single value.
            string csv = session.CallRPCList(rpc, (object)args);

            // A null result becomes an empty list instead of null.
            if (csv == null) return new string[0];

            return csv.ParseMultilineToEnumerable().ToArray();
        }
    }
}
