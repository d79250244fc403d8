/*
 * IAsyncResult extended with typed reply Data, an error code and text, and its callback.
 */
using System;

namespace cyveLix.VueCentric.Rpc
{
    public interface IRpcAsyncResult<TResult> : IAsyncResult
    {
        int ErrorCode { get; }

        string ErrorText { get; }

        TResult Data { get; }

        AsyncCallback Callback { get; }
    }
}
