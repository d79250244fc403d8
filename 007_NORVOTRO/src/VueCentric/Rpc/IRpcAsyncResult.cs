/*
 * Async result for an RPC call that carries an error code and text, the typed result data and the
 * completion callback.
 */
using System;

namespace NORVOTRO.VueCentric.Rpc
{
    public interface IRpcAsyncResult<TResult> : IAsyncResult
    {
        int ErrorCode { get; }
        string ErrorText { get; }
        TResult Data { get; }
        AsyncCallback Callback { get; }
    }
}
