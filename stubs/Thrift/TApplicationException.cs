// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
using Thrift.Protocol;

namespace Thrift
{
	/// <summary>
	/// A failure of the call itself rather than of the service: the reply was an Exception message,
	/// or a result struct held no value. On the wire a struct {1: string message, 2: i32 type}.
	/// </summary>
	public class TApplicationException : TException
	{
		/// <summary>
		/// Kinds of failure; the numbers are the ones carried on the wire.
		/// </summary>
		public enum ExceptionType
		{
			Unknown = 0,
			MissingResult = 5
		}

		public TApplicationException(ExceptionType type, string message) : base(message)
		{
			Type = type;
		}

		public ExceptionType Type { get; private set; }

		/// <summary>
		/// Reads the struct that follows an Exception message header.
		/// </summary>
		public static TApplicationException Read(TProtocol iprot)
		{
			string message = null;
			ExceptionType type = ExceptionType.Unknown;
			iprot.ReadStructBegin();
			while (true)
			{
				TField field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop)
				{
					break;
				}
				if (field.ID == 1 && field.Type == TType.String)
				{
					message = iprot.ReadString();
				}
				else if (field.ID == 2 && field.Type == TType.I32)
				{
					type = (ExceptionType)iprot.ReadI32();
				}
				else
				{
					TProtocolUtil.Skip(iprot, field.Type);
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
			return new TApplicationException(type, message);
		}
	}
}
