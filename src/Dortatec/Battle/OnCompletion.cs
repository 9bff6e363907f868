/*
 * Reads a completion block from a PTree into optional results: an info message (empty string when
 * missing), a depth to move to, a node to select and a list of nodes to unlock. Each node is built
 * with the shared BattleData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.PTree;

namespace Dortatec.Battle {
	
	public class OnCompletion
	{
		
		public OnCompletion(BattleData battleData, PTree data)
		{
			InfoMessage = data.Get("InfoMessage", string.Empty);
			
			uint moveToDepth = data.Get("MoveToDepth", 0U);
			// A zero and a missing key both leave MoveToDepth null, so callers can test HasValue.
			if (moveToDepth > 0) {
				MoveToDepth = moveToDepth;
			}
			
			var selectNode = data.Get<PTree>("SelectNode", null);
			if (selectNode != null) {
				SelectNode = new NodeData(battleData, selectNode);
			}
			
			var unlockNodes = data.Get<IList>("UnlockNodes", null);
			// A missing or empty list leaves UnlockNodes null rather than empty. The foreach casts
			// each element to PTree and throws InvalidCastException for any other type.
			if (unlockNodes != null && unlockNodes.Count > 0) {
				UnlockNodes = new List<NodeData>(unlockNodes.Count);
				foreach (PTree unlockNode in unlockNodes) {
					UnlockNodes.Add(new NodeData(battleData, unlockNode));
				}
			}
			
		}
		
		public string InfoMessage { get; private set; }
		
		public uint? MoveToDepth { get; private set; }
		
		public List<NodeData> UnlockNodes { get; private set; }
		
		public NodeData SelectNode { get; private set; }
		
	}
	
}
