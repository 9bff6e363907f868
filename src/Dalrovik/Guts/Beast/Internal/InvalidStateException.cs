using System;
using Thrift;

namespace Dalrovik.Guts.Beast.Internal
{
  /// <summary>
  /// When servers responds with invalid state.
  /// For instance if session doesn't exist, or that the sequence number is off.
  /// </summary>
  internal class InvalidStateException : Exception
  {
    /// <summary>
    /// The reason becomes the exception's Message.
    /// </summary>
    internal InvalidStateException(string reason) : base(reason) {}
  }
}
