using System;
using System.Reactive.Linq;
using NORVOTRO.Interface.Util;

namespace NORVOTRO.Util
{
	public class BackgroundExecutorOnDispatcher : IBackgroundExecutor
	{
		#region IBackgroundExecutor Members

		/// <summary>
		/// Use Reactive Extensions (i.e. Rx) to invoke the function.
		/// First, mark action to execute asynchronously, on the background thread pool (assigned by the scheduler).
		/// Then get BeginInvoke and EndInvoke which are used to asynchronously invoke this action.
		/// With the knowledge how to invoke async the action, actually invoke it asynchronously and subscribe to the result.
		/// </summary>
		public void ExecuteAsync<TResult>(Func<TResult> func, Action<TResult> callback, Action<Exception> onError)
		{
			// func runs on a thread-pool thread through the delegate's BeginInvoke.
			var myFunc = 
				Observable.FromAsyncPattern<TResult>(func.BeginInvoke, func.EndInvoke)
				.Invoke(); // Provide necessary arguments.

            // To update the UI or, more generally, to enqueue any action on the Dispatcher of the UI thread, 
            // use Rx’s dedicated Dispatcher scheduler (the ObserveOnDispatcher(); else not on UI thread).
			var bg = myFunc.ObserveOnDispatcher();

			// callback and onError run on the dispatcher of the thread that calls ExecuteAsync, so
			// call it from the UI thread. The subscription is not kept, so the work cannot be
			// cancelled.
			bg.Subscribe(callback, onError);
		}

		#endregion
	}

    /// <summary>
    /// Implements a WPF DispatchTimer but returns on the dispatcher thread
    /// </summary>
    public class TimerReturnOnDispatcher : ITimer
    {
        /// <summary>
        /// This also guards the callback: a tick already queued on the dispatcher does nothing
        /// after Stop.
        /// </summary>
        private bool _isEnabled;
        private Action _action;
        private IDisposable _timerSub;

        // Start waits the interval once and then calls the action, unless Stop is called before
        public void Start(TimeSpan interval, Action action)
        {
            if (_timerSub != null) _timerSub.Dispose();
            _isEnabled = true;
            _action = action;

            // Observable.Timer with a single interval fires once, not repeatedly.
            var t = Observable.Timer(interval).ObserveOnDispatcher();
            _timerSub = t.Subscribe(TimerCallback);
        }

        public void Stop()
        {
            // Stop before Start returns here, so the unset subscription is never touched.
            if (!_isEnabled) return;
            _timerSub.Dispose();
            _isEnabled = false;
        }

        private void TimerCallback(long l)
        {
            // only do the work if enabled.
            if (_isEnabled) _action();
        }
    }
}
