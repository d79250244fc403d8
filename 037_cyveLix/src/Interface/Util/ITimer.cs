using System;

namespace cyveLix.Interface.Util
{
    /// <summary>
    /// Provides timer functionality.
    /// </summary>
    public interface ITimer
    {
        /// <summary>
        /// Runs the action each time the interval elapses, until Stop is called.
        /// </summary>
        void Start(TimeSpan interval, Action action);

        void Stop();
    }
}
