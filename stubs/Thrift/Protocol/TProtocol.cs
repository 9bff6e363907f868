// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
using Thrift.Transport;

namespace Thrift.Protocol
{
	/// <summary>
	/// Encodes and decodes Thrift values on a transport; the members are those the generated
	/// structs and service clients call.
	/// </summary>
	public abstract class TProtocol
	{
		protected TProtocol(TTransport trans)
		{
			Transport = trans;
		}

		public TTransport Transport { get; private set; }

		public abstract void WriteMessageBegin(TMessage message);

		public abstract void WriteMessageEnd();

		public abstract void WriteStructBegin(TStruct struc);

		public abstract void WriteStructEnd();

		public abstract void WriteFieldBegin(TField field);

		public abstract void WriteFieldEnd();

		public abstract void WriteFieldStop();

		public abstract void WriteListBegin(TList list);

		public abstract void WriteListEnd();

		public abstract void WriteI32(int i32);

		public abstract void WriteString(string s);

		public abstract void WriteBinary(byte[] b);

		public abstract TMessage ReadMessageBegin();

		public abstract void ReadMessageEnd();

		public abstract TStruct ReadStructBegin();

		public abstract void ReadStructEnd();

		public abstract TField ReadFieldBegin();

		public abstract void ReadFieldEnd();

		public abstract TList ReadListBegin();

		public abstract void ReadListEnd();

		public abstract int ReadI32();

		public abstract string ReadString();

		public abstract byte[] ReadBinary();

		/// <summary>
		/// Reads and drops the encoding of a value of a fixed size; used by TProtocolUtil.Skip for
		/// the types no struct reads.
		/// </summary>
		internal abstract void SkipBytes(int count);

		/// <summary>
		/// Reads a map header: key type, value type, entry count.
		/// </summary>
		internal abstract void ReadMapBegin(out TType keyType, out TType valueType, out int count);
	}
}
