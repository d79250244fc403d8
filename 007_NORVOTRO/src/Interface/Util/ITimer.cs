/*
 * Timer contract: Start takes an interval and the action to run, and Stop ends it.
 */
using System;

namespace NORVOTRO.Interface.Util
{
    public interface ITimer
    {
        void Start(TimeSpan interval, Action action);
        void Stop();
    }
}
