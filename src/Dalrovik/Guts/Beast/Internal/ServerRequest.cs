using Dalrovik.Platform.Coroutines;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Internal
{
  /// <summary>
  /// Implementation of server side transferred generic message.
  /// </summary>
  internal class ServerRequest : IServerRequest
  {
    /// <summary>
    /// A plain holder with no validation. Data holds the message bytes and PayloadFormat
    /// accompanies them.
    /// </summary>
    public string Id { get; set; }

    public byte[] Data { get; set; }

    public Core.PayloadFormat PayloadFormat { get; set; }
  }
}
