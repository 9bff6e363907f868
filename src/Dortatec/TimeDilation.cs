/*
 * Computes a time dilation value for one attack as time passes. In phases chosen by the data's
 * flow, it moves from a starting value toward a configured maximum and then back to 1. The owner
 * calls SetCurrentDilation to set where the in phase starts, then Update with each frame's delta
 * time to advance elapsed time, then GetDilation to read the value, and IsDone to learn when all
 * phases have passed. GetDilation caches its result until the next Update, because the smooth-damp
 * type advances shared current-value and velocity state each time it is evaluated.
 */
using System;
using UnityEngine;
using Dalrovik.Guts.Larva;

namespace Dortatec {
    /// <summary>
    /// Time dilation logic for attacks that support time dilation.
    /// </summary>
    public class TimeDilation {

        /// <summary>
        /// Divides a phase length to get the SmoothDamp smooth time, so a 2 second phase gives 0.5.
        /// </summary>
        private const float dampTime = 4f;

        private TimeDilationData m_data;
        private bool mForced;
        private float mTimeSinceStart;
        private float mStartDilation;
        private float mCurrentDilation;
        /// <summary>
        /// Velocity carried between SmoothDamp calls. It persists across phases unless the constant
        /// phase of InToConstantToOut resets it.
        /// </summary>
        private float mCurrentVelocity;
        private float mDeltaTime;
        /// <summary>
        /// Starts true so the first GetDilation computes a value even before any Update.
        /// </summary>
        private bool mDirty;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="forced"></param>
        public TimeDilation(TimeDilationData data, bool forced = false) {
            m_data = data;
            mForced = forced;
            mStartDilation = 0f;
            mCurrentDilation = 0f;
            mCurrentVelocity = 0f;
            mTimeSinceStart = 0f;
            mDirty = true;
        }

        /// <summary>
        /// If the dilation should be enforced (ignores the the dilation's message settings).
        /// </summary>
        public bool force { get { return mForced; } }

        /// <summary>
        /// Sets the starting dilation.
        /// </summary>
        /// <param name="currentDilation"></param>
        public void SetCurrentDilation(float currentDilation) {
            mStartDilation = currentDilation;
            mCurrentDilation = currentDilation;
        }

        /// <summary>
        /// Updates the time dilation.
        /// </summary>
        /// <param name="deltaTime"></param>
        public void Update(float deltaTime) {
            mTimeSinceStart += deltaTime;
            mDeltaTime = deltaTime;
            mDirty = true;
        }

        /// <summary>
        /// Gets the current time dilation based on type.
        /// </summary>
        /// <returns></returns>
        public float GetDilation() {

            // Recomputes only once per Update, because a second evaluation in the same frame would
            // run SmoothDamp again with the same delta and move the value twice.
            if (mDirty)
            {
                switch (m_data.flow)
                {
                    case TimeDilationData.Flow.In:
                        mCurrentDilation = GetDilation(m_data.dilationTimeIn, mTimeSinceStart, false);
                        break;
                    case TimeDilationData.Flow.Out:
                        mCurrentDilation = GetDilation(m_data.dilationTimeOut, mTimeSinceStart, true);
                        break;
                    case TimeDilationData.Flow.ConstantToOut:
                        if (mTimeSinceStart < m_data.constantTime)
                        {
                            mCurrentDilation = m_data.maxDilation;
                        }
                        else
                        {
                            mCurrentDilation = GetDilation(m_data.dilationTimeOut, mTimeSinceStart - m_data.constantTime, true);
                        }       
                        break;
                    case TimeDilationData.Flow.InToConstant:
                        if (mTimeSinceStart < m_data.dilationTimeIn)
                        {
                            mCurrentDilation = GetDilation(m_data.dilationTimeIn, mTimeSinceStart, false);
                        }
                        else
                        {
                            mCurrentDilation = m_data.maxDilation;
                        }
                        break;
                    case TimeDilationData.Flow.InToOut:
                        if (mTimeSinceStart < m_data.dilationTimeIn)
                        {
                            mCurrentDilation = GetDilation(m_data.dilationTimeIn, mTimeSinceStart, false);
                        }
                        else
                        {
                            // Later phases pass time measured from their own start. With an in
                            // phase of 1 s and an out phase of 2 s, an elapsed time of 1.5 s gives
                            // 0.5 s into the out phase.
                            mCurrentDilation = GetDilation(m_data.dilationTimeOut, mTimeSinceStart - m_data.dilationTimeIn, true);
                        }
                        break;
                    case TimeDilationData.Flow.InToConstantToOut:
                        if (mTimeSinceStart < m_data.dilationTimeIn)
                        {
                            mCurrentDilation = GetDilation(m_data.dilationTimeIn, mTimeSinceStart, false);
                        }
                        else if (mTimeSinceStart < m_data.dilationTimeIn + m_data.constantTime)
                        {
                            mCurrentDilation = m_data.maxDilation;
                            // Clears the damping velocity so the out phase starts from rest at the
                            // maximum.
                            mCurrentVelocity = 0f;
                        }
                        else
                        {
                            mCurrentDilation = GetDilation(m_data.dilationTimeOut, mTimeSinceStart - m_data.dilationTimeIn - m_data.constantTime, true);
                        }
                        break;
                    case TimeDilationData.Flow.Constant:
                        mCurrentDilation = m_data.maxDilation;
                        break;
                }

                mDirty = false;
            }

            return mCurrentDilation;
        }

        private float GetDilation(float length, float timeSinceStart, bool goingOut = true)
        {
            // Phases shorter than 0.01 s jump straight to their end value: 1 when going out, the
            // maximum when going in.
            if (length <= 0.01f)
            {
                return goingOut ? 1.0f : m_data.maxDilation;
            }

            switch (m_data.type)
            {
                case TimeDilationData.Type.Linear:
                    // Mathf.Lerp clamps its fraction to 0..1, so the value holds at the end once
                    // the phase is over. With a maximum of 0.2 and a 2 s out phase, 1 s in gives
                    // Lerp(0.2, 1, 0.5) = 0.6.
                    return goingOut ? Mathf.Lerp(m_data.maxDilation, 1f, timeSinceStart / length) : Mathf.Lerp(mStartDilation, m_data.maxDilation, timeSinceStart / length);
                    
                case TimeDilationData.Type.SmoothDamp:
                    // SmoothDamp starts from the last computed value, so results depend on it
                    // being called every frame with mDeltaTime set by Update.
                    return goingOut ? Mathf.SmoothDamp(mCurrentDilation, 1f, ref mCurrentVelocity, length / dampTime, Mathf.Infinity, mDeltaTime)
                        : Mathf.SmoothDamp(mCurrentDilation, m_data.maxDilation, ref mCurrentVelocity, length / dampTime, Mathf.Infinity, mDeltaTime);
            }

            // Any other type yields 1, the value the out phase ends on.
            return 1f;
        }

        /// <summary>
        /// Whether or not the time dilation is done.
        /// </summary>
        /// <returns></returns>
        public bool IsDone()
        {
            // Sums all three lengths whatever the flow. With an in phase of 0.5, a constant phase
            // of 1 and an out phase of 2, it is done once elapsed time passes 3.5 s.
            if (mTimeSinceStart > m_data.dilationTimeIn + m_data.constantTime + m_data.dilationTimeOut)
            {
                return true;
            }

            return false;
        }
        
    }

}
