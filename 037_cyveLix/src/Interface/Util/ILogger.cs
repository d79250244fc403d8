using System;

namespace cyveLix.Interface.Util
{
    /// <summary>
    /// Used for logging.
    /// </summary>
    public interface ILogger : IDisposable
    {
        /// <summary>
        /// Log an error message with status information.
        /// </summary>
        /// <param name="message">Text to log.</param>
        void Error(String message);
        /// <summary>
        /// Log an error message along with an exception and status information.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        void Error(String message, Exception ex);
        /// <summary>
        /// Log a message that would be used for debugging or developer purposes.
        /// </summary>
        /// <param name="message"></param>
        void Debug(String message);
    }
}
