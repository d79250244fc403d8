/*
 * Runs a function off the caller's thread, then reports its result or exception.
 */
using System;

namespace TorneRex.Interface.Util
{
    public interface IBackgroundExecutor
    {
        void ExecuteAsync<TResult>(Func<TResult> func, Action<TResult> callback, Action<Exception> on_error);
    }
}
