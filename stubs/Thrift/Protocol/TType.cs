// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
namespace Thrift.Protocol
{
	/// <summary>
	/// Wire type codes of the binary protocol. The structs use Stop, I32, String, Struct and List;
	/// the others exist so that TProtocolUtil.Skip can pass over fields of any type.
	/// </summary>
	public enum TType : byte
	{
		Stop = 0,
		Bool = 2,
		Byte = 3,
		Double = 4,
		I16 = 6,
		I32 = 8,
		I64 = 10,
		String = 11,
		Struct = 12,
		Map = 13,
		Set = 14,
		List = 15
	}
}
