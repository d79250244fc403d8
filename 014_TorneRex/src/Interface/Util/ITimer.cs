/*
 * Runs an action repeatedly at a given interval until Stop is called.
 */
using System;
using System.Timers;

namespace TorneRex.Interface.Util
{
    public interface ITimer
    {
        void Start(TimeSpan interval, Action action);

        void Stop();
    }
}
