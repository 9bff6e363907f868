using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts.PTree;

namespace Dortatec.Battle
{
    /// <summary>
    /// Data class for information about hit counter.
    /// </summary>
    public class HitData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data"></param>
        public HitData(PTree data)
        {
            // Parse the number of hits that this enemy has.
            try
            {
                // "Num" is either a plain count or a list of direction strings. A non-numeric
                // value throws InvalidCastException, and the catch reads it as a pattern. When a
                // count is set, Hits stays null; when a pattern is set, Num stays null.
                Num = data.Get<uint>("Num");
            }
            catch (System.InvalidCastException)
            {
                // Must be a list of strings
                IList valueList = data.Get<IList>("Num");

                if (valueList.Count > 0)
                {
                    Hits = new List<bool>(valueList.Count);
                }

                foreach (string hit in valueList)
                {
                    bool? hitDirection = GetDirectionRight(hit);

                    // Any entry other than l, left, r or right, in any letter case, rejects the
                    // whole pattern.
                    if (!hitDirection.HasValue) throw new System.InvalidCastException(string.Format("Cannot Cast \"{0}\" to a direction!", hit));

                    Hits.Add(hitDirection.Value);
                }
            }

            // Parse chance of hit counter
            Chance = data.Get<float>("Chance");
        }

        /// <summary>
        /// Number of hits for this enemy
        /// Null if this was set with a hit pattern
        /// </summary>
        public uint? Num { get; private set; }

        /// <summary>
        /// Hit pattern of the enemy
        /// Null if number of hits was set
        /// </summary>
        public List<bool> Hits { get; private set; }

        /// <summary>
        /// Chance that this enemy contains a hit counter
        /// </summary>
        public float Chance { get; private set; }

        /// <summary>
        /// Gets the direction of targeting for the multi hit.
        /// </summary>
        /// <returns>A null if the direction isn't specified, true for right, false for left.</returns>
        // @cond PRIVATE
        public static bool? GetDirectionRight(PTree data, string name)
        {
            // Returns null both when the key is missing and when its text is not a direction.
            string direction;
            if (data.TryGetAndConvert(name, out direction))
            {
                return GetDirectionRight(direction);
            }

            return null;
        }

        private static bool? GetDirectionRight(string direction)
        {
            // The comparison ignores case, so "R", "Right" and "RIGHT" all mean right.
            if (string.Compare(direction, "r", true) == 0
                || string.Compare(direction, "right", true) == 0)
            {
                return true;
            }
            else if (string.Compare(direction, "l", true) == 0
                     || string.Compare(direction, "left", true) == 0)
            {
                return false;
            }

            return null;
        }
        // @endcond PRIVATE
    }
}
