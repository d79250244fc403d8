/*
 * An IAsyncResult for one asynchronous RPC that also serves as the session's event sink for that
 * call. When the session reports either a reply or an error, it marks itself complete, signals its
 * wait handle and invokes the optional callback; a reply is first turned into TResult by the
 * supplied converter.
 */
using System;
using System.Threading;
using NORVOTRO.Interface.Rpc;
using SELNONEX;

namespace NORVOTRO.VueCentric.Rpc
{
    public class RpcAsyncResult<TResult> : IRpcAsyncResult<TResult>, ICSS_SessionEvents
    {
        private readonly ManualResetEvent _manualReset;
        private readonly Func<string, TResult> _converter;

        public RpcAsyncResult(AsyncCallback callback, object asyncState, Func<string, TResult> converter)
        {
            AsyncState = asyncState;
            _manualReset = new ManualResetEvent(false);
            AsyncWaitHandle = _manualReset;
            CompletedSynchronously = false;
            IsCompleted = false;
            Callback = callback;
            _converter = converter;
        }

        public object AsyncState { get;  private set; }
        public WaitHandle AsyncWaitHandle { get; private set; }
        public bool CompletedSynchronously { get; internal set; }
        public bool IsCompleted { get; internal set; }
        public AsyncCallback Callback { get; private set; }
        /// <summary>
        /// Session events other than RPC replies are ignored.
        /// </summary>
        public void EventCallback(string eventType, string eventStub)
        {
        }

        /// <summary>
        /// Data is stored before the handle is set, so a caller that waits on the handle and then
        /// reads Data sees the converted reply.
        /// </summary>
        public void RPCCallback(int handle, string data)
        {
            Data = _converter(data);

            IsCompleted = true;
            _manualReset.Set();
            if (Callback != null)
            {
                Callback(this);
            }
        }

        /// <summary>
        /// On error Data keeps its default value, and the code and text are recorded in its place.
        /// </summary>
        public void RPCCallbackError(int handle, int errorCode, string errorText)
        {
            ErrorCode = errorCode;
            ErrorText = errorText;

            IsCompleted = true;
            _manualReset.Set();
            if (Callback != null)
            {
                Callback(this);
            }
        }

        public TResult Data { get; private set; }
        public int ErrorCode { get; private set; }
        public string ErrorText { get; private set; }
    }
}
