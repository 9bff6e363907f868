using Dalrovik.Guts;
using UnityEngine;

namespace Dortatec
{
    /// <summary>
    /// The taps the player reads: a queue of left and right presses and the input being tracked.
    /// </summary>
    public interface IInputController
    {
        void Clear();
        void ClearQueue();
        void ConsumeTrackedInput();
        void PushTrackedInputOntoQueue();
        /// <summary>
        /// The out overloads also report tapped; the parameterless ones return only the bool.
        /// </summary>
        bool PopLeft(out bool tapped);
        bool PopRight(out bool tapped);
        bool PopLeft();
        bool PopRight();
        bool HasInputInQueue { get; }
        bool HasTrackedInput { get; }
        InputDirection TrackedInputDirection { get; }
    }
}
