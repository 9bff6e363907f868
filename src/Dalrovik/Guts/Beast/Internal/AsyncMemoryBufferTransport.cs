using System;

namespace Dalrovik.Guts.Beast.Internal
{
  /// <summary>
  /// Utility class writing to memory instead of over the network.
  /// Useful to (de)serialize Thrift generated structs. For instance
  /// to store them to the disk.
  /// <br/> Try to use one <see cref="Thrift.Transport.TMemoryBuffer"/> per layered protocol.
  /// Most notable to wrap a <see cref="Thrift.Protocol.TBinaryProtocol"/> around it.
  /// </summary>
  public class AsyncMemoryBufferTransport : Thrift.Transport.TMemoryBuffer
  {
    public AsyncMemoryBufferTransport() 
		{ 
		}

    /// <summary>
    /// Asynchronous flush does nothing here because writes already land in memory. BeginFlush
    /// returns null and EndFlush ignores it.
    /// </summary>
    public override IAsyncResult BeginFlush(AsyncCallback callback, object state)
    {
      return null;
    }

    public override void EndFlush(IAsyncResult asyncResult)
    {
    }
  }
}
