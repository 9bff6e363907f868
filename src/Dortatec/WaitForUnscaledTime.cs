using UnityEngine;

using Dalrovik.Guts;
using Dalrovik.Guts.Loading;

using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
    /// <summary>
    /// Coroutine wait-condition to wait a certain amount of unscaled time.
    /// </summary>
    public class WaitForUnscaledTime : BasicRoutine
    {
        /// <summary>
        /// Unscaled time ignores Time.timeScale, so this wait keeps its real length while the game
        /// is paused or slowed.
        /// </summary>
        private float delay;
        private float timer;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="delay">The delay before the coroutine continues.</param>
        public WaitForUnscaledTime(float delay)
        {
            this.delay = delay;
        }

        /// <summary>
        /// Steps the routine.
        /// </summary>
        public override void Step()
        {
            // Once completed, further steps do nothing, and the timer stops growing.
            if (Done) return;
            timer += Time.unscaledDeltaTime;

            // A delay of 0 completes on the first step.
            if (timer >= delay)
            {
                state = RoutineState.Completed;
            }
        }
    }
}
