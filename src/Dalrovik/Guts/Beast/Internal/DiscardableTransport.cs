using System;
using Thrift.Transport;

namespace Dalrovik.Guts.Beast.Internal
{
	/// <summary>
	/// A simple transport wrapper that can be replaced.
	/// This enables us to replace the one used for reading
	/// giving the one containing the response.
	/// </summary>
	public class DiscardableTransport : TTransport
	{
		/// <summary>
		/// Holds the current target. Assigning Transport redirects every read, write and flush
		/// while this wrapper stays in place.
		/// </summary>
		private TTransport realTransport; // allow release of memory before dispose.

		public DiscardableTransport() { }

		public TTransport Transport
		{
			get { return realTransport; }
			set { realTransport = value; }
		}

		public override void Open()
		{
			;//NOP
		}

		/// <summary>
		/// Open and Close never reach the wrapped transport.
		/// </summary>
		public override void Close()
		{
			;//NOP
		}

		public override bool IsOpen { get { return true; } }

		/// <summary>
		/// All I/O forwards to realTransport, so Transport must be set before first use.
		/// </summary>
		public override int Read(byte[] buf, int off, int len)
		{
			return realTransport.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			realTransport.Write(buf, off, len);
		}

		public override void Flush()
		{
			realTransport.Flush();
		}

		public override IAsyncResult BeginFlush(AsyncCallback callback, object state)
		{
			return realTransport.BeginFlush(callback, state);
		}

		public override void EndFlush(IAsyncResult asyncResult)
		{
			realTransport.EndFlush(asyncResult);
		}

		/// <summary>
		/// Disposing leaves the wrapped transport untouched. Setting Transport to null is what lets
		/// it be released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		}
	}
}
