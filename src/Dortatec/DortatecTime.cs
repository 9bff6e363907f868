/*
 * Drives Unity's Time.timeScale from the pause state, a global multiplier and at most one active
 * TimeDilation, and offers delta times for game code. Update advances the dilation with unscaled
 * time, then CalculateTimeScale writes timeScale as the dilation factor times
 * globalTimeMultiplier. Pause messages set timeScale to zero, and unpausing recomputes it. The
 * delta-time properties report zero while paused.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using UnityEngine;
using Dalrovik.Guts.Loading;

namespace Dortatec
{
    public class DortatecTime : MessageBehaviour
    {
        [Inject]
        public PauseController PauseController { get; set; }

        /// <summary>
        /// Scales all game speed; it also multiplies the time fed to the dilation and the player's
        /// delta time.
        /// </summary>
        public float globalTimeMultiplier = 1.0f;

        private TimeDilation m_currentTimeDilation;

        private float m_normalFixedDeltaTime;
        private float m_normalMaxDeltaTime;

        private bool m_shouldUpdateDeltaTime;

        /// <summary>
        /// Value computed in Update as unscaled time times timeScale, capped at maximumDeltaTime.
        /// </summary>
        public float UpdateGlobalDeltaTime
        {
            get
            {
                if(PauseController.Paused)
                {
                    return 0.0f;
                }

                return m_updateDeltaTime;
            }
        }
        /// <summary>
        /// Time.deltaTime returns the fixed step when read inside FixedUpdate, so this suits
        /// physics-rate callers.
        /// </summary>
        public float FixedGlobalDeltaTime
        {
            get
            {
                if(PauseController.Paused)
                {
                    return 0.0f;
                }

                return Time.deltaTime;
            }
        }
        /// <summary>
        /// Ignores dilation and applies only the global multiplier, so the player keeps its normal
        /// speed during slow motion.
        /// </summary>
        public float PlayerDeltaTime
        {
            get
            {
                if(PauseController.Paused)
                {
                    return 0.0f;
                }

                float deltaTime = Mathf.Clamp(Time.unscaledDeltaTime * globalTimeMultiplier, 0.0f, Time.maximumDeltaTime);
                return deltaTime;
            }
        }

        /// <summary>
        /// Cancels dilation for animations that run on scaled time: timeScale 0.5 with multiplier 1
        /// returns 2, which gives normal speed. When paused, or when timeScale is zero, it returns
        /// 1, which avoids a division by zero.
        /// </summary>
        public float PlayerAnimationSpeed
        {
            get
            {
                if(PauseController.Paused)
                {
                    return 1.0f;
                }

                if(Time.timeScale != 0.0f)
                {
                    return globalTimeMultiplier / Time.timeScale;
                }

                return 1.0f;
            }
        }

        #region Setup
        public override void Setup()
        {
            base.Setup();

            // Baseline values captured once, so CalculateTimeScale scales from them rather than
            // from values it has already scaled.
            m_normalFixedDeltaTime = Time.fixedDeltaTime;
            m_normalMaxDeltaTime = Time.maximumDeltaTime;
        }
        #endregion Setup

        #region OnDestroy
        public override void OnDestroy()
        {
            base.OnDestroy();

            // Restores normal time so the next scene does not start frozen or slowed.
            Time.timeScale = 1.0f;
        }
        #endregion OnDestroy

        #region Pause

        [Message(MessagePriority.Highest)]
        public void OnPausedMessage(PausedMessage message)
        {
            Time.timeScale = 0.0f;
        }

        [Message(MessagePriority.Highest)]
        public void OnUnpausedMessage(UnpausedMessage message)
        {
            CalculateTimeScale();
        }
        #endregion Pause

        [Message(MessagePriority.Highest)]
        public void OnGetDortatecTimeMessage(GetDortatecTimeMessage message)
        {
            message.DortatecTime = this;
        }

        #region FixedUpdate
        private void FixedUpdate()
        {
            if(PauseController.Paused)
            {
                return;
            }
        }
        #endregion FixedUpdate

        #region Update
        private float m_updateDeltaTime;
        private void Update()
        {
            // Computed before the pause check so it stays current; the property masks it to zero
            // while paused.
            m_updateDeltaTime = Mathf.Clamp(Time.unscaledDeltaTime * Time.timeScale, 0f, Time.maximumDeltaTime);
            if(PauseController.Paused)
            {
                return;
            }

            if(m_currentTimeDilation != null)
            {
                // The dilation advances by real time scaled only by the multiplier, so its
                // progress does not slow along with the timeScale it produces.
                float dt = Mathf.Clamp(Time.unscaledDeltaTime * globalTimeMultiplier, 0.0f, Time.maximumDeltaTime);
                m_currentTimeDilation.Update(dt);
                if(m_currentTimeDilation.IsDone())
                {
                    m_currentTimeDilation = null;
                }
                m_dirty = true;
            }

            CalculateTimeScale();
        }
        #endregion Update

        private bool m_dirty;

        private void CalculateTimeScale()
        {
            // If we are paused just return from this
            if(PauseController.Paused)
            {
                return;
            }

            float timeScale = 1.0f;

            if(m_currentTimeDilation != null)
            {
                timeScale = m_currentTimeDilation.GetDilation();
            }

            Time.timeScale = timeScale * globalTimeMultiplier;

            if(m_shouldUpdateDeltaTime)
            {
                // Scales the physics step and the delta cap with timeScale, so the number of
                // physics steps per real second stays constant under dilation.
                Time.fixedDeltaTime = m_normalFixedDeltaTime * Time.timeScale;
                Time.maximumDeltaTime = m_normalMaxDeltaTime * Time.timeScale;
            }

            m_dirty = false;
        }

        public void DilateTime(TimeDilation dilation)
        {
            // The new dilation starts from the factor currently in effect, so switching does not
            // jump; it then replaces any running dilation.
            if(m_currentTimeDilation != null)
            {
                dilation.SetCurrentDilation(m_currentTimeDilation.GetDilation());
            }
            else
            {
                dilation.SetCurrentDilation(1f);
            }
            m_currentTimeDilation = dilation;
            m_dirty = true;
        }
    }
}
