using System;

namespace Dalrovik.Guts.Beast
{
  /// <summary>
  /// An exception from parsing or a mapping between the logical Service/Operation and a
  /// blueprint's declared dalrovik.services entry.
  /// </summary>
   public sealed class ServiceRegistryException : Exception
    {
        /// <summary>
        /// Create a new ServiceRegistryException with the specified message.
        /// </summary>
        /// <param name="msg">An message explicitly describing the error.</param>
        public ServiceRegistryException(String msg) : base(msg) {}
    }
}
