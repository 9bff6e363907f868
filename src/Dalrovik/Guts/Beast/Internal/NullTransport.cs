/*
 * Transport that is always open but has no data path. Open, Close and the asynchronous flush do
 * nothing, while any Read or Write throws InvalidOperationException, so a protocol layered on it
 * fails at its first byte of input or output.
 */
using System;
using Thrift.Transport;

namespace Dalrovik.Guts.Beast.Internal
{
	/// <summary>
	/// Null-transport interface, does nothing.
	/// </summary>
	public class NullTransport : TTransport
	{
		public NullTransport()
		{
		}

		public override bool IsOpen
		{
			get { return true; }
		}

		public override void Open()
		{
			;
		}

		public override void Close()
		{
			;
		}

		public override int Read(byte[] buf, int off, int len)
		{
			throw new InvalidOperationException("not supported");
		}

		public override void Write(byte[] buf, int off, int len)
		{
			throw new InvalidOperationException("not supported");
		}
		
		public override IAsyncResult BeginFlush(AsyncCallback callback, object state) {
			return null;
		}
		
		public override void EndFlush(IAsyncResult asyncResult) {}
		
		protected override void Dispose(bool disposing)
		{
		}
	}
}
