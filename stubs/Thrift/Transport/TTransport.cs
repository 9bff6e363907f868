// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
using System;

namespace Thrift.Transport
{
	/// <summary>
	/// Byte channel under a protocol. Only synchronous reads and writes; BeginFlush/EndFlush exist
	/// for the generated clients, and the project's in-memory transports override them.
	/// </summary>
	public abstract class TTransport : IDisposable
	{
		public abstract bool IsOpen { get; }

		public abstract void Open();

		public abstract void Close();

		/// <summary>
		/// Reads up to len bytes into buf at off; returns how many were read, 0 at the end.
		/// </summary>
		public abstract int Read(byte[] buf, int off, int len);

		public abstract void Write(byte[] buf, int off, int len);

		/// <summary>
		/// Nothing to flush by default.
		/// </summary>
		public virtual void Flush()
		{
		}

		/// <summary>
		/// A transport that can send asynchronously overrides this pair; the base cannot.
		/// </summary>
		public virtual IAsyncResult BeginFlush(AsyncCallback callback, object state)
		{
			throw new NotSupportedException("asynchronous flush is not supported by " + GetType().Name);
		}

		public virtual void EndFlush(IAsyncResult asyncResult)
		{
			throw new NotSupportedException("asynchronous flush is not supported by " + GetType().Name);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected abstract void Dispose(bool disposing);
	}
}
