using System;
using Thrift;

namespace Dalrovik.Guts.Beast.Internal
{
  /// <summary>
  /// This exception is only thrown when
  /// backoff limit is reached.
  /// </summary>
  internal class BackoffLimitReached : Exception
  {
    /// <summary>
    /// Reason keeps the given error code. No message is set on the base exception.
    /// </summary>
    internal BackoffLimitReached(ErrorCode reason) { Reason = reason; }

    internal ErrorCode Reason { get; set; }
  }
}
