/*
 * Logging contract for error messages, optionally with an exception, and debug messages;
 * disposable.
 */
using System;

namespace NORVOTRO.Interface.Util
{
    public interface ILogger
        : IDisposable
    {
        void Error(string message);
        void Error(string message, Exception ex);
        void Debug(string message);
    }
}
