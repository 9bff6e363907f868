/*
 * In-memory Thrift transport backed by a MemoryStream. Writes append to the stream, reads consume
 * from its current position, and static helpers serialize a struct to bytes with TBinaryProtocol
 * or rebuild one from bytes.
 */
using System;
using System.Reflection;
using Thrift.Protocol;

namespace Thrift.Transport
{
	/// <summary>
	/// Memory buffer-based implementation of the TTransport interface.
	/// </summary>
	public class TMemoryBuffer : TTransport
	{
		/// <summary>
		/// The underlying stream that is used for R/W
		/// </summary>
		private readonly System.IO.MemoryStream byteStream;

		private bool _IsDisposed;

		public TMemoryBuffer()
		{
			byteStream = new System.IO.MemoryStream();
		}

		/// <summary>
		/// A MemoryStream built over an existing array cannot grow, so writing past its length
		/// throws.
		/// </summary>
		public TMemoryBuffer(byte[] buf)
		{
			byteStream = new System.IO.MemoryStream(buf);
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
			return byteStream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			byteStream.Write(buf, off, len);
		}

		public byte[] GetBuffer()
		{
			// ToArray copies the whole stream content regardless of the read position.
			return byteStream.ToArray();
		}

		public override bool IsOpen
		{
			get { return true; }
		}

		public static byte[] Serialize(TAbstractBase s)
		{
			var trans = new TMemoryBuffer();
			var proto = new TBinaryProtocol(trans);

			s.Write(proto);
			
			return trans.GetBuffer();
		}

		public static T DeSerialize<T>(byte[] buf) where T: TAbstractBase
		{
			var trans = new TMemoryBuffer(buf);
			var proto = new TBinaryProtocol(trans);

			// TBase types are read through a public instance Read on a new instance, which needs a
			// parameterless constructor; other types must offer a public static Read returning the
			// value.
			if (typeof(TBase).IsAssignableFrom(typeof(T)))
			{
				MethodInfo mi = typeof(T).GetMethod("Read", BindingFlags.Instance | BindingFlags.Public);
				T instance = Activator.CreateInstance<T>();
				// DoNotWrapExceptions lets a protocol error surface as itself instead of as a
				// TargetInvocationException.
				mi.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, new object[] { proto }, null);
				return instance;
			}

			MethodInfo method = typeof(T).GetMethod("Read", BindingFlags.Static | BindingFlags.Public);
			return (T)method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new object[] { proto }, null);
		}

		protected override void Dispose(bool disposing)
		{
			if (!_IsDisposed && disposing)
			{
				if (byteStream != null)
					byteStream.Dispose();
			}
			_IsDisposed = true;
		}
	}
}
