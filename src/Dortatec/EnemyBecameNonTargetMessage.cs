using UnityEngine;

using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
    /// <summary>
    /// Message to notify about the closest enemy to the player's finger being changed.
    /// </summary>
	public class EnemyBecameNonTargetMessage : Message
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="enemy"></param>
		public EnemyBecameNonTargetMessage(SimpleEnemy enemy)
		{
			// Sent when this enemy stops being the target. EnemyVisuals turns its rim light off on
			// it.
			Enemy =	enemy;
		}

        /// <summary>
        /// The enemy that was closest to the player's finger.
        /// </summary>
		public SimpleEnemy Enemy { get; private set; }
	}
}
