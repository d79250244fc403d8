using System;
using System.Collections;
using System.Collections.Generic;
using TorneRex.Interface.Rpc;
using SELNONEX;
using FENLEVEL.VC.Common;


namespace galdaTix.VueCentric.Rpc
{
    /// <summary>
    /// This is the entry point for calling RPCs against the server.
    /// All calls are directed through the interface IRpcClient
    /// </summary>
    public class RpcClient : IRpcClient, IDisposable, ICSS_SessionEvents
    {
        private ICSS_Session _session;

        public RpcClient(ICSS_Session session)
        {
            _session = session;
        }

        public void Dispose()
        {
            // Only drops the reference. Any later call then throws ObjectDisposedException from
            // EnsureSession.
            _session = null;
        }

        #region ICSS_SessionEvents members
        
        void ICSS_SessionEvents.EventCallback(string eventType, string eventStub)
        { }

        void ICSS_SessionEvents.RPCCallback(int handle, string data)
        { }

        /// <summary>Error callback for asynchronous RPC calls</summary>
        /// <param name="handle">The RPCs client data pointer</param>
        /// <param name="errorCode">Error code from the server</param>
        /// <param name="errorText">Text description of the error</param>
        void ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText)
        {
            // An asynchronous RPC error surfaces as an exception raised inside the session's
            // callback.
            throw new Exception(errorText);
        }
        #endregion

        /// <summary>
        /// Returns the server reply as one string, or throws ObjectDisposedException after Dispose.
        /// </summary>
        public string CallString(string rpc, params object[] args)
        {
            EnsureSession();
            object result = _session.CallRPCStr(rpc, args); 

        return (string)result;
        }

        public IList<string> CallList(string rpc, params object[] args)
        {
            EnsureSession();
            // The reply arrives as one comma-delimited string and is split into a list here.
            string data = _session.CallRPCList(rpc, args);
            return GetList(data);
        }

        private void EnsureSession()
        {
            if (_session == null)
            {
                 throw new ObjectDisposedException("RpcClient");
            }
        }

        /// <summary>
        /// Helper to convert comma delimited results returned from RPC calls
        /// into a string collection
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static IList<string> GetList(string data)
        {
            var al = new ArrayList();
            Utility.CommaTextToList(data, al);
            // The result is a string array, so the list has a fixed size. Add and Remove on it
            // throw NotSupportedException.
            return (string[])al.ToArray(typeof(string));
        }
    }
}
