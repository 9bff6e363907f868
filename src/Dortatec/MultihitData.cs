using System;

using UnityEngine;

namespace Dortatec
{
    /// <summary>
    /// Data for multiple hits of an enemy.
    /// </summary>
    [Serializable]
	public class MultihitData : Data
	{
        /// <summary>
        /// Animations for a dodge.
        /// </summary>
        [Serializable]
        public class DodgeAnimationData
        {
            /// <summary>
            /// Animation variant.
            /// </summary>
            public int variant;

            /// <summary>
            /// Animation name.
            /// </summary>
            public string name;

            /// <summary>
            /// Should this use its own time instead of the default animation time.
            /// </summary>
            public bool overrideDefaultTime;

            /// <summary>
            /// The duration that the player has to wait for an enemy after dodging.
            /// </summary>
            public float dodgeTime;

            /// <summary>
            /// Tags that layer on top of the default tags on a multihit animation.
            /// </summary>
            public AttackFlag[] tags;

            /// <summary>
            /// Weight of the animation for random calculations.
            /// </summary>
            public float weight;

            /// <summary>
            /// Distance from the player that the dodge moves.
            /// </summary>
            public float moveDistance;

            /// <summary>
            /// Minimum distance from the enemy to dodge from.
            /// </summary>
            public float minDistance;

            /// <summary>
            /// Maximum distance from the enemy to dodge from.
            /// </summary>
            public float maxDistance;
        }

        /// <summary>
        /// Animation for a block.
        /// </summary>
        [Serializable]
        public class BlockAnimationData
        {
            /// <summary>
            /// Animation variant.
            /// </summary>
            public int variant;

            /// <summary>
            /// Animation name.
            /// </summary>
            public string name;

            /// <summary>
            /// Tags that layer on top of the default tags on a multihit animation.
            /// </summary>
            public AttackFlag[] tags;

            /// <summary>
            /// Should use its own time instead of the default animation time.
            /// </summary>
            public bool overrideDefaultTime;

            /// <summary>
            /// Time to wait until the player can hit again.
            /// </summary>
            public float blockTime;

            /// <summary>
            /// Weight used for random calculations.
            /// </summary>
            public float weight;
        }

        /// <summary>
        /// Dodge animations to play.
        /// </summary>
        public DodgeAnimationData[] dodges;

        /// <summary>
        /// Block animations to play.
        /// </summary>
        public BlockAnimationData[] blocks;

        /// <summary>
        /// Returns a random dodge animation.
        /// </summary>
        /// <returns></returns>
        public DodgeAnimationData GetRandomDodge()
        {
            // Take a random sequence.
            float totalWeight = 0.0f;
            // Weights are summed for a roulette pick. An entry's chance is its weight over the
            // total. For example, weights 1 and 3 give 25% and 75%.
            foreach (DodgeAnimationData dodge in dodges)
            {
                totalWeight += dodge.weight;
            }

            // The draw lies between 0 and the total weight.
            float randomWeight = UnityEngine.Random.Range(0, totalWeight);

            foreach (DodgeAnimationData dodge in dodges)
            {
                // Subtract each weight until the draw fits inside one. With weights 1 and 3 and a
                // draw of 2.5, the first entry fails and 1.5 then fits the second.
                if (randomWeight <= dodge.weight)
                {
                    return dodge;
                }

                // The fallback to the first entry covers rounding at the upper bound. An empty
                // array still throws here.
                randomWeight -= dodge.weight;
            }

            // Fallback.
            return dodges[0];
        }

        /// <summary>
        /// Returns a random block animation.
        /// </summary>
        /// <returns></returns>
        public BlockAnimationData GetRandomBlock()
        {
            // Take a random sequence.
            float totalWeight = 0.0f;
            // The same weighted roulette as GetRandomDodge.
            foreach (BlockAnimationData block in blocks)
            {
                totalWeight += block.weight;
            }

            // "Draw" a random number between 0 and totalWeight.
            float randomWeight = UnityEngine.Random.Range(0, totalWeight);

            // Do a subtraction method to return the proper randomly chosen animation.
            foreach (BlockAnimationData block in blocks)
            {
                // A draw equal to a weight picks that entry, because the test is <=.
                if (randomWeight <= block.weight)
                {
                    return block;
                }

                // Move past this block's share of the total before testing the next one.
                randomWeight -= block.weight;
            }

            // Fallback.
            return blocks[0];
        }
	}
}
