using UnityEngine;

using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
    /// <summary>
    /// Message about an enemy being destroyed (not killed).
    /// </summary>
    public class EnemyDestroyedMessage : Message
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="enemy"></param>
        public EnemyDestroyedMessage(SimpleEnemy enemy)
        {
            // Destroyed differs from killed. EnemyVisuals spawns the death effect on this message,
            // not on the death message.
            Enemy = enemy;
        }

        /// <summary>
        /// The enemy getting destroyed.
        /// </summary>
        public SimpleEnemy Enemy { get; private set; }

    }

}
