/*
 * Runs func asynchronously, passing its result to callback or its exception to onError.
 */
using System;

namespace NORVOTRO.Interface.Util
{
    public interface IBackgroundExecutor
    {
        void ExecuteAsync<TResult>(Func<TResult> func, Action<TResult> callback, 
            Action<Exception> onError);
    }
}
