/*
 * Logging contract with error and debug entries, disposable to release its resources.
 */
using System;

namespace TorneRex.Interface.Util
{
    public interface ILogger : IDisposable
    {
        void Error(string message);
        void Error(string message, Exception ex);
        void Debug(string message);
    }
}
