using UnityEngine;

using Dalrovik.Guts;
using Dalrovik.Guts.Loading;

using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
    /// <summary>
    /// Coroutine wait-condition to wait a specific amount of time
    /// </summary>
    public class WaitForDortatecTime : BasicRoutine
    {
        /// <summary>
        /// The delay is measured in DortatecTime, so a slowed game clock lengthens the real wait.
        /// </summary>
        private float m_delay;
        private float m_timer;
        DortatecTime m_dortatecTime;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="delay">The delay before the coroutine continues.</param>
        public WaitForDortatecTime(DortatecTime dortatecTime, float delay)
        {
            m_dortatecTime = dortatecTime;
            m_delay = delay;
        }

        /// <summary>
        /// Steps the routine.
        /// </summary>
        public override void Step()
        {
            if (Done) return;
            // This uses the fixed global delta of DortatecTime, not Time.deltaTime, so the wait follows
            // time dilation.
            m_timer += m_dortatecTime.FixedGlobalDeltaTime;

            // The delay is reached when the timer is at or past it, so a delay of zero or less
            // completes on the first step.
            if (m_timer >= m_delay)
            {
                state = RoutineState.Completed;
            }
        }
    }
}
