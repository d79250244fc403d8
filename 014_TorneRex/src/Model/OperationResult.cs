/*
 * Holds an operation's outcome: the coded constructor records a failure with its code and message;
 * the empty one leaves StatusOk null.
 */
using System;

namespace TorneRex.Model
{
    public class OperationResult
    {
        public Nullable<bool> StatusOk { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public OperationResult(string code, string message)
        {
            ErrorCode = code;
            ErrorMessage = message;
            StatusOk = false;
        }

        public OperationResult()
        {
        }
    }
}
