/*
 * Runs RPC calls through the session that VCInit.VCSession returns on each access. Blocking calls
 * return the session's reply directly. The callback forms start an async call with this object as
 * the event sink and file the callback under the returned handle; RPCCallback or RPCCallbackError
 * later looks the handle up, removes the entry and invokes the callback once. A reply that arrives
 * before its handle is filed is parked in _earlyReplies and replayed right after filing. The
 * Begin/End forms pass a new RpcAsyncResult as the sink instead, and End waits on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cyveLix.Interface.Rpc;
using SELNONEX;
using NORVOTRO.VueCentric.Rpc;
using FENLEVEL.VC.Common;

namespace cyveLix.VueCentric.Rpc
{
    public class RpcClient : IRpcClient, ICSS_SessionEvents
    {
        /// <summary>
        /// Pending CallStringAsync callbacks keyed by call handle; _listCallbacks does the same for
        /// CallListAsync, and each entry is removed before it runs.
        /// </summary>
        readonly Dictionary<int, Action<string>> _stringCallbacks = new Dictionary<int, Action<string>>();
        readonly Dictionary<int, Action<IList<string>>> _listCallbacks = new Dictionary<int, Action<IList<string>>>();
        /// <summary>
        /// Replays for replies or errors that came for a handle not yet filed, keyed by that
        /// handle.
        /// </summary>
        readonly Dictionary<int, Action> _earlyReplies = new Dictionary<int, Action>();

        public ICSS_Session Session
        {
            // Read anew on every access, so EnsureSession and each call see whatever session is
            // current.
            get { return VCInit.VCSession(); }
        }

        #region String

        public string CallString(string rpc, params object[] args)
        {
            EnsureSession();
            // The reply is cast directly; a non-string result throws InvalidCastException.
            object result = Session.CallRPCStr(rpc, args);
            return (string)result;
        }

        public void CallStringAsync(Action<string> callback, string rpc, params object[] args)
        {
            var handle = Session.CallRPCAsync(rpc, args, this, false);
            // The handle is stored only after the call is issued, so a reply that came before
            // then is handed to the callback now.
            _stringCallbacks[handle] = callback;
            // Must follow the store above: the replay re-enters RPCCallback, which only delivers
            // when the handle is filed; run first, the reply would be parked again and left
            // undelivered.
            DeliverEarlyReply(handle);
        }

        public IAsyncResult BeginCallString(string rpc, string[] args, AsyncCallback callback, object asyncState)
        {
            // The result object itself receives the session events; the comma text reply is
            // joined into lines, as CallString returns it.
            var pendingResult = new RpcAsyncResult<string>(callback, asyncState, s => string.Join("\r\n", GetList(s))); ;
            // The returned handle is discarded; completion is tracked by pendingResult itself.
            Session.CallRPCAsync(rpc, args, pendingResult, false);
            return pendingResult;
        }

        public string EndCallString(IAsyncResult result)
        {
            var pendingResult = result as IRpcAsyncResult<string>;
            if (pendingResult == null)
                throw new ArgumentException("Invalid type was received for result", "result");
            // Blocks until the wait handle is signalled; an already completed result returns Data
            // at once.
            if (!result.IsCompleted)
                result.AsyncWaitHandle.WaitOne();
            return pendingResult.Data;
        }

        #endregion

        #region List

        public IList<string> CallList(string rpc, params object[] args)
        {
            EnsureSession();
            var result = Session.CallRPCList(rpc, args);
            return GetList(result);
        }

        public void CallListAsync(Action<IList<string>> callback, string rpc, params object[] args)
        {
            var handle = Session.CallRPCAsync(rpc, args, this, false);
            _listCallbacks[handle] = callback;
            DeliverEarlyReply(handle);
        }

        public IAsyncResult BeginCallList(string rpc, object[] args, AsyncCallback callback, object asyncState)
        {
            var pendingResult = new RpcAsyncResult<IList<string>>(callback, asyncState, GetList);
            Session.CallRPCAsync(rpc, args, pendingResult, false);
            return pendingResult;
        }

        public IList<string> EndCallList(IAsyncResult result)
        {
            var pendingResult = result as IRpcAsyncResult<IList<string>>;
            if (pendingResult == null)
                throw new ArgumentException("Invalid type was received for result", "result");
            if (!result.IsCompleted)
                result.AsyncWaitHandle.WaitOne();
            return pendingResult.Data;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Nothing is released, so the session and any pending callbacks or early replies stay as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            //Do not release the session
        }
        #endregion

        #region Private functions

        private void EnsureSession()
        {
            // A missing session is reported as disposed, before any RPC is sent.
            if (Session == null)
                throw new ObjectDisposedException("RpcClient");
        }

        private IList<string> GetList(string data)
        {
            var list = new ArrayList();
            Utility.CommaTextToList(data, list);
            // Returns a string array as IList<string>, so it is fixed size and Add or Remove
            // throws NotSupportedException; rows a and b give a two-element array.
            return (string[])list.ToArray(typeof (string));
        }

        private void DeliverEarlyReply(int handle)
        {
            Action reply;
            if (_earlyReplies.TryGetValue(handle, out reply))
            {
                // Removed before replaying, so the entry cannot run twice even though the replay
                // re-enters the callback handler.
                _earlyReplies.Remove(handle);
                reply();
            }
        }
        #endregion

        #region ICSS_SessionEvents

        void ICSS_SessionEvents.EventCallback(string eventType, string eventStub)
        {
        }

        void ICSS_SessionEvents.RPCCallback(int handle, string data)
        {
            // Every reply is comma text; a string caller gets its rows joined into lines, as
            // CallString returns them, so an empty reply gives an empty string.
            var outputList = GetList(data);
            // Each branch removes the entry before invoking, so a second reply for the same handle
            // finds nothing filed and is parked in _earlyReplies.
            if (_stringCallbacks.ContainsKey(handle))
            {
                var callback = _stringCallbacks[handle];
                _stringCallbacks.Remove(handle);
                callback(string.Join("\r\n", outputList));
            }
            else if (_listCallbacks.ContainsKey(handle))
            {
                var callback = _listCallbacks[handle];
                _listCallbacks.Remove(handle);
                callback(outputList);
            }
            else
            {
                // The reply came before its callback was stored; it is kept until it is.
                _earlyReplies[handle] = () => ((ICSS_SessionEvents)this).RPCCallback(handle, data);
            }
        }

        void ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText)
        {
            // The pending callback for this handle is dropped and gets no data (null), as EndCall*
            // does for a failed call.
            if (_stringCallbacks.ContainsKey(handle))
            {
                var callback = _stringCallbacks[handle];
                _stringCallbacks.Remove(handle);
                callback(null);
            }
            else if (_listCallbacks.ContainsKey(handle))
            {
                var callback = _listCallbacks[handle];
                _listCallbacks.Remove(handle);
                callback(null);
            }
            else
            {
                // Early errors are replayed like replies, so the callback still gets null once
                // filed; errorCode and errorText never reach it.
                _earlyReplies[handle] = () => ((ICSS_SessionEvents)this).RPCCallbackError(handle, errorCode, errorText);
            }
        }
        #endregion
    }
}
