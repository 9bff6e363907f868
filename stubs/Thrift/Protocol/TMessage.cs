// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
namespace Thrift.Protocol
{
	/// <summary>
	/// A message header: method name, kind (call, reply, exception) and sequence id.
	/// </summary>
	public struct TMessage
	{
		public TMessage(string name, TMessageType type, int seqid)
		{
			Name = name;
			Type = type;
			SeqID = seqid;
		}

		public string Name { get; set; }

		public TMessageType Type { get; set; }

		public int SeqID { get; set; }
	}
}
