// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
namespace Thrift.Protocol
{
	/// <summary>
	/// Bytes that do not decode: a missing required field, a bad header or a short read.
	/// </summary>
	public class TProtocolException : TException
	{
		public const int INVALID_DATA = 1;

		public TProtocolException(int type) : this(type, "invalid data")
		{
		}

		public TProtocolException(int type, string message) : base(message)
		{
			Type = type;
		}

		public int Type { get; private set; }
	}
}
