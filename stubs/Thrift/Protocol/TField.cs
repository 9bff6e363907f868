// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
namespace Thrift.Protocol
{
	/// <summary>
	/// A field header: name (not sent by the binary protocol), wire type and field id.
	/// </summary>
	public struct TField
	{
		public TField(string name, TType type, short id)
		{
			Name = name;
			Type = type;
			ID = id;
		}

		public string Name { get; set; }

		public TType Type { get; set; }

		public short ID { get; set; }
	}
}
