using Dalrovik.Guts.PTree;

namespace Dortatec.Battle
{
	public class NodeData
	{
		/// <summary>
		/// The battleData argument is not read; Depth and Node are read as uint.
		/// </summary>
		public NodeData(BattleData battleData, PTree data)
		{
			Zone = data.GetAndConvert<Zone>("Zone");
			Depth = data.Get<uint>("Depth");
			Node = data.Get<uint>("Node");
		}

		// The zone we want to create this node for
		public Zone Zone { get; private set; }

		// The depth level of this node
		public uint Depth { get; private set; }

		// The node's index within its depth
		public uint Node { get; private set; }
	}
}
