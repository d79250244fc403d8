/*
 * Runs a function on a background thread through its delegate's BeginInvoke and delivers the
 * result or exception on the dispatcher of the thread that called ExecuteAsync.
 */
using System;
using System.Reactive.Linq;
using TorneRex.Interface.Util;

namespace TorneRex.Util
{
    public class BackgroundExecutorOnDispatcher : IBackgroundExecutor
    {
        public void ExecuteAsync<TResult>(Func<TResult> func, Action<TResult> callback, Action<Exception> on_error)
        {
            var fromAsync = Observable.FromAsyncPattern<TResult>(func.BeginInvoke, func.EndInvoke);

            var observable = fromAsync().ObserveOnDispatcher();
            observable.Subscribe(
                callback, 
                on_error);
        }
    }
}
