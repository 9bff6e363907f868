// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
namespace Thrift.Protocol
{
	/// <summary>
	/// A list header: element type and element count.
	/// </summary>
	public struct TList
	{
		public TList(TType elementType, int count)
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }

		public int Count { get; set; }
	}
}
