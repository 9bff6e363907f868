// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
namespace Thrift.Protocol
{
	/// <summary>
	/// Passes over a value the reader does not want: unknown field ids and fields of an unexpected
	/// type.
	/// </summary>
	public static class TProtocolUtil
	{
		public static void Skip(TProtocol prot, TType type)
		{
			switch (type)
			{
				case TType.Bool:
				case TType.Byte:
					prot.SkipBytes(1);
					break;
				case TType.I16:
					prot.SkipBytes(2);
					break;
				case TType.I32:
					prot.ReadI32();
					break;
				case TType.I64:
				case TType.Double:
					prot.SkipBytes(8);
					break;
				case TType.String:
					prot.ReadBinary();
					break;
				case TType.Struct:
					prot.ReadStructBegin();
					while (true)
					{
						TField field = prot.ReadFieldBegin();
						if (field.Type == TType.Stop)
						{
							break;
						}
						Skip(prot, field.Type);
						prot.ReadFieldEnd();
					}
					prot.ReadStructEnd();
					break;
				case TType.Map:
					TType keyType;
					TType valueType;
					int count;
					prot.ReadMapBegin(out keyType, out valueType, out count);
					for (int i = 0; i < count; i++)
					{
						Skip(prot, keyType);
						Skip(prot, valueType);
					}
					break;
				case TType.Set:
				case TType.List:
					// A set header is encoded like a list header.
					TList list = prot.ReadListBegin();
					for (int i = 0; i < list.Count; i++)
					{
						Skip(prot, list.ElementType);
					}
					prot.ReadListEnd();
					break;
				default:
					throw new TProtocolException(TProtocolException.INVALID_DATA, "cannot skip a value of wire type " + (int)type);
			}
		}
	}
}
