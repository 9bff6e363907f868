using System;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// A failure the request worker does not retry; every waiting request gets it and the worker
    /// stops until the Beast is reset.
    /// </summary>
    public class UnrecoverableError : Exception
    {
        public UnrecoverableError(ErrorCode code) : this(code, null)
        {
        }

        /// <summary>
        /// An empty or null message is replaced by the code's name.
        /// </summary>
        public UnrecoverableError(ErrorCode code, string message)
            : base(string.IsNullOrEmpty(message) ? code.ToString() : message)
        {
            Code = code;
        }

        public ErrorCode Code { get; private set; }
    }
}
