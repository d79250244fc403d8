using System;
using System.Collections;
using System.Collections.Generic;
using NORVOTRO.Interface.Rpc;
using SELNONEX;
using FENLEVEL.VC.Common;

namespace NORVOTRO.VueCentric.Rpc
{
    public class RpcClient : IRpcClient, ICSS_SessionEvents
    {
        private readonly Dictionary<int, Action<string>> _stringCallbacks = new Dictionary<int, Action<string>>();

        private readonly Dictionary<int, Action<IList<string>>> _listCallbacks = 
            new Dictionary<int, Action<IList<string>>>();

        private readonly Dictionary<int, Action> _earlyReplies = new Dictionary<int, Action>();
        
        private ICSS_Session Session
        {
            get { return VCInit.VCSession(); }
        }

        public string CallString(string rpc, params object[] args)
        {
            EnsureSession();
            return (string) Session.CallRPCStr(rpc, args);
        }

        public void CallStringAsync(Action<string> callback, string rpc, params object[] args)
        {
            // Unlike the sync calls this skips EnsureSession; the callback is stored after the
            // call returns, so a reply that came before then is handed to it now.
            var handle = Session.CallRPCAsync(rpc, args, this, false);
            _stringCallbacks[handle] = callback;
            DeliverEarlyReply(handle);
        }

        public IAsyncResult BeginCallString(string rpc, object[] args, AsyncCallback callback, object asyncState)
        {
            // The result argument ensures that if the call backs too fast we will have the instance in the dictionary
            var result = new RpcAsyncResult<string>(callback, asyncState, s => string.Join("\r\n", GetList(s)));
            Session.CallRPCAsync(rpc, args, result, false);
            return result;
        }

        public string EndCallString(IAsyncResult result)
        {
            var typedResult = result as IRpcAsyncResult<string>;
            if (!(result is IRpcAsyncResult<string>))
            {
                throw new ArgumentException("Invalid type was received for result", "result");
            }

            if (!result.IsCompleted)
            {
                // Blocks the calling thread until a callback arrives; on error Data stays at its
                // default.
                result.AsyncWaitHandle.WaitOne();
            }
            return typedResult.Data;
        }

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
            // The result argument ensures that if the call backs too fast we will have the instance in the dictionary 
            var result = new RpcAsyncResult<IList<string>>(callback, asyncState, GetList);
            Session.CallRPCAsync(rpc, args, result, false);
            return result;
        }

        public IList<string> EndCallList(IAsyncResult result)
        {
            var typedResult = result as IRpcAsyncResult<IList<string>>;
            if (!(result is IRpcAsyncResult<IList<string>>))
            {
                throw new ArgumentException("Invalid type was received for result", "result");
            }

            if (!result.IsCompleted)
            {
                result.AsyncWaitHandle.WaitOne();
            }
            return typedResult.Data;
        }

        public void Dispose()
        {
        }

        private void EnsureSession()
        {
            if (Session == null)
            {
                throw new ObjectDisposedException("RpcClient");
            }
        }

        private IList<string> GetList(string data)
        {
            var result = new ArrayList();
            Utility.CommaTextToList(data, result);
            // Splits the comma text into a string array; the array is returned as the list.
            return (string[]) result.ToArray(typeof (string));
        }

        private void DeliverEarlyReply(int handle)
        {
            Action reply;
            if (_earlyReplies.TryGetValue(handle, out reply))
            {
                _earlyReplies.Remove(handle);
                reply();
            }
        }

        void ICSS_SessionEvents.EventCallback(string eventType, string eventStub)
        {
        }

        void ICSS_SessionEvents.RPCCallback(int handle, string data)
        {
            // Both kinds of reply are parsed as a list; a string caller gets its rows joined into
            // lines, as CallString returns them.
            var value = GetList(data);
            if (_stringCallbacks.ContainsKey(handle))
            {
                var callback = _stringCallbacks[handle];
                _stringCallbacks.Remove(handle);
                callback(string.Join("\r\n", value));
            }
            else if (_listCallbacks.ContainsKey(handle))
            {
                var callback = _listCallbacks[handle];
                _listCallbacks.Remove(handle);
                callback(value);
            }
            else
            {
                // The reply came before its callback was stored; it is kept until it is.
                _earlyReplies[handle] = () => ((ICSS_SessionEvents) this).RPCCallback(handle, data);
            }
        }

        void ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText)
        {
            // A failed call hands its stored callback no data (null), as EndCall* does, and drops
            // its entry.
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
                _earlyReplies[handle] = () => ((ICSS_SessionEvents) this).RPCCallbackError(handle, errorCode, errorText);
            }
        }
    }
}
