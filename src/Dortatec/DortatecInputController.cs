/*
 * Turns touches on the left and right halves of the screen into a queue of directional inputs that
 * game code pops in order. Each frame, Update clears everything while paused or after game over.
 * Otherwise ProcessInput starts tracking one press. When that press is released, or the finger
 * crosses to the other half, PushTrackedInputOntoQueue ends it and appends it, unless it was
 * consumed without being a tap. Consumers read the front entry through PopLeft or PopRight, which
 * remove it only when it matches the requested direction. Subclasses can override ProcessInput and
 * feed the same tracking and queue methods.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dortatec
{
    public class DortatecInputController : MessageBehaviour, IInputController
    {
        /// <summary>
        /// One press: its side, when it began and ended in Time.time, and whether a consumer has
        /// already acted on it while it was held.
        /// </summary>
        protected class InputData
        {
            public InputData(InputDirection direction, float tapThresholdTime = 0.25f)
            {
                TapThresholdTime = tapThresholdTime;
                Consumed = false;
                Direction = direction;
                StartTime = Time.time;
            }

            public InputDirection Direction { get; private set; }
            public bool Consumed { get; set; }

            public float StartTime { get; private set; }
            public float? EndTime { get; private set; }

            public float TapThresholdTime { get; private set; }

            /// <summary>
            /// True only once the press has ended and lasted no longer than the threshold. For
            /// example, threshold 0.25, start 10.0 and end 10.2 give 0.2, which is a tap.
            /// </summary>
            public bool Tapped
            {
                get
                {
                    if(!Ended)
                    {
                        return false;
                    }

                    return ElapsedTime <= TapThresholdTime;
                }
            }
            public bool Ended
            {
                get
                {
                    return EndTime.HasValue;
                }
                // Setting is one-way: the first assignment stamps EndTime with the current time,
                // and later assignments, including false, are ignored.
                set
                {
                    if(EndTime.HasValue)
                    {
                        return;
                    }
                    EndTime = Time.time;
                }
            }
            public float ElapsedTime
            {
                // While the press is still held this measures up to the current time; after it
                // ends, up to EndTime.
                get
                {
                    float endTime = Time.time;
                    if(EndTime.HasValue)
                    {
                        endTime = EndTime.Value;
                    }

                    return endTime - StartTime;
                }
            }
        }
        private enum InputState
        {
            Press = 0,
            Hold,
            Release,
        }

        /// <summary>
        /// Split point as a fraction of screen width; touches left of it read as Left and touches
        /// right of it as Right.
        /// </summary>
        private const float HORIZONTAL_TOUCH_PERCENT = 0.5f;

        [Inject]
        public PauseController PauseController { get; set; }
        [Inject]
        public DataController DataController { get; set; }
        [Inject]
        public GameController GameController { get; set; }

        /// <summary>
        /// Key lists are declared here but nothing reads them.
        /// </summary>
        private System.Collections.Generic.IEnumerable<KeyCode> MoveLeftKeyCodes
        {
            get
            {
                yield return KeyCode.LeftArrow;
                yield return KeyCode.A;
            }
        }

        private System.Collections.Generic.IEnumerable<KeyCode> MoveRightKeyCodes
        {
            get
            {
                yield return KeyCode.RightArrow;
                yield return KeyCode.D;
            }
        }

        /// <summary>
        /// Lazy sequence: each enumeration reads Input.touches again, so two passes within one
        /// frame both see that frame's touches.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Touch> Touches
        {
            get
            {
                foreach(var touch in Input.touches)
                {
                    yield return touch;
                }
            }
        }

        public bool HasInputInQueue
        {
            get
            {
                if(m_inputQueue.Count > 0)
                {
                    return true;

                }
                return false;
            }
        }

        public bool HasTrackedInput
        {
            get
            {
                return m_currentTrackedInput != null;
            }
        }
        public InputDirection TrackedInputDirection
        {
            get
            {
                // Without a tracked input this logs a warning and falls back to Right, so callers
                // should check HasTrackedInput first.
                if(!HasTrackedInput)
                {
                    Debug.LogWarning("Not currently traking an input " + "\"TrackedInputDirection\"");
                    return InputDirection.Right;
                }

                return m_currentTrackedInput.Direction;
            }
        }

        /// <summary>
        /// Cap on queued inputs; once it is reached, newly pushed inputs are dropped and older ones
        /// are kept.
        /// </summary>
        public int queueSizeMax = 16;

        protected InputData m_currentTrackedInput;
        private List<InputData> m_inputQueue = new List<InputData>(3);

        /// <summary>
        /// Tap threshold in seconds; Setup replaces it when DefaultData provides one, and every
        /// InputData created here receives it.
        /// </summary>
        protected float m_tapThresholdTime = 0.25f;

        private bool IsPaused
        {
            get
            {
                if(PauseController != null)
                {
                    if(PauseController.Paused)
                    {
                        return true;
                    }
                }

                if(GameController != null)
                {
                    if(GameController.IsGameOver)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #region Setup
        public override void Setup()
        {
            base.Setup();

            // Without a DataController or a DefaultData entry, the 0.25 s default stays in place.
            if(DataController != null)
            {
                DefaultData defaultConfig = DataController.GetByType<DefaultData>();
                if(defaultConfig != null)
                {
                    m_tapThresholdTime = defaultConfig.input.tapThresholdTime;
                }
            }
        }
        #endregion Setup

        #region Begin
        public override void Begin()
        {
            base.Begin();
        }
        #endregion Begin

        #region Update
        private void Update()
        {
            // Clearing while paused or after game over drops both the queue and any held press, so
            // nothing pressed in that state fires afterwards.
            if(IsPaused)
            {
                Clear();
                return;
            }

            ProcessInput();
        }

        public virtual void ProcessInput()
        {
            // When nothing is tracked, only a fresh press starts tracking, and Left is checked
            // before Right.
            if(!HasTrackedInput)
            {
                if(GetInput(InputDirection.Left, InputState.Press))
                {
                    m_currentTrackedInput = new InputData(InputDirection.Left, m_tapThresholdTime);
                }
                else if(GetInput(InputDirection.Right, InputState.Press))
                {
                    m_currentTrackedInput = new InputData(InputDirection.Right, m_tapThresholdTime);
                }
            }
            else
            {
                // Releasing on the same side ends the press; because GetInput treats a missing
                // finger 0 as a release, lifting the finger also ends it.
                if(GetInput(m_currentTrackedInput.Direction, InputState.Release))
                {
                    PushTrackedInputOntoQueue();
                }
                else
                {
                    // A finger that slides onto the other half, or is released there, also ends
                    // the press, so a drag across the midline counts as the first side's input.
                    InputDirection oppositeDirection = m_currentTrackedInput.Direction == InputDirection.Left ? InputDirection.Right : InputDirection.Left;
                    if(GetInput(oppositeDirection, InputState.Hold) ||GetInput(oppositeDirection, InputState.Release))
                    {
                        PushTrackedInputOntoQueue();
                    }
                }
            }
        }
        #endregion Update

        #region Control Methods
        public void ClearQueue()
        {
            m_inputQueue.Clear();
        }

        public void Clear()
        {
            ClearQueue();
            m_currentTrackedInput = null;
        }

        /// <summary>
        /// Marks the held press as used so that, if it turns out to be longer than a tap, it is not
        /// queued when it ends.
        /// </summary>
        public void ConsumeTrackedInput()
        {
            if(!HasTrackedInput)
            {
                return;
            }

            m_currentTrackedInput.Consumed = true;
        }

        public void PushTrackedInputOntoQueue()
        {
            if(!HasTrackedInput)
            {
                return;
            }

            // Tracking is cleared before the checks below, so even a dropped input stops being
            // tracked.
            InputData inputData = m_currentTrackedInput;
            m_currentTrackedInput = null;

            inputData.Ended = true;

            // If we aren't a tapped input skip this input if it was consumed
            if(inputData.Consumed && !inputData.Tapped)
            {
                return;
            }

            // When the queue already holds queueSizeMax entries, the new input is discarded.
            if(m_inputQueue.Count == queueSizeMax)
            {
                return;
            }

            m_inputQueue.Add(inputData);
        }

        /// <summary>
        /// Removes the front entry only when it is Left; a Right at the front blocks it, so callers
        /// consume inputs strictly in press order. tapped reports the entry's Tapped value and is
        /// false whenever nothing is popped.
        /// </summary>
        public bool PopLeft(out bool tapped)
        {
            tapped = false;
            if(m_inputQueue.Count == 0)
            {
                return false;
            }
            if(m_inputQueue[0].Direction != InputDirection.Left)
            {
                return false;
            }

            tapped = m_inputQueue[0].Tapped;
            m_inputQueue.RemoveAt(0);

            return true;
        }

        /// <summary>
        /// Mirror of PopLeft for the Right direction.
        /// </summary>
        public bool PopRight(out bool tapped)
        {
            tapped = false;
            if(m_inputQueue.Count == 0)
            {
                return false;
            }
            if(m_inputQueue[0].Direction != InputDirection.Right)
            {
                return false;
            }

            tapped = m_inputQueue[0].Tapped;
            m_inputQueue.RemoveAt(0);

            return true;
        }
        /// <summary>
        /// These overloads pop in the same way but discard the tap flag.
        /// </summary>
        public bool PopLeft()
        {
            bool tapped;
            return PopLeft(out tapped);
        }

        public bool PopRight()
        {
            bool tapped;
            return PopRight(out tapped);
        }
        #endregion Control Methods

        #region Helpers
        /// <summary>
        /// Reads finger 0 only. Press needs TouchPhase.Began on the given side and not over a UI
        /// element; Hold needs Moved or Stationary; Release needs Ended or Canceled.
        /// </summary>
        private bool GetInput(InputDirection direction, InputState state)
        {
            // Only finger 0 is read. Its absence is handled like having no touches at all.
            if(Touches.Any(t => t.fingerId == 0))
            {
                var touch = Touches.FirstOrDefault(t => t.fingerId == 0);

                if(GetTouchDirection(touch) == direction)
                {
                    // The IsPointerOverGameObject check keeps a touch that begins over a UI
                    // element from starting a gameplay press.
                    if(state == InputState.Press && touch.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    {
                        return true;
                    }
                    else if(state == InputState.Hold && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
                    {
                        return true;
                    }
                    else if(state == InputState.Release && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // With no finger 0 touch, any requested release counts as happened, so a tracked
                // press ends as soon as the finger lifts.
                if(state == InputState.Release)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A touch exactly on the split line returns null, which matches neither direction, so
        /// GetInput ignores it.
        /// </summary>
        private InputDirection? GetTouchDirection(Touch touch)
        {
            if(touch.position.x < Screen.width * HORIZONTAL_TOUCH_PERCENT)
            {
                return InputDirection.Left;
            }
            else if(touch.position.x > Screen.width * HORIZONTAL_TOUCH_PERCENT)
            {
                return InputDirection.Right;
            }

            return null;
        }
        #endregion Helpers
    }
}
