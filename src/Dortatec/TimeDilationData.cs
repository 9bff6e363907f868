using System;
using Dalrovik;

namespace Dortatec
{

    /// <summary>
    /// Settings for a temporary slowdown of game speed.
    /// </summary>
    public class TimeDilationData : Data
    {
        public enum Type
        {
            Linear = 0, //Ramps the time dilation evenly during the in/out time
            SmoothDamp = 1 //will apply at the fastest speed then slow down gradually as it ramps the time dilation amount
        }

        public enum Flow
        {
            In = 0, //Applies at the beginning
            Out = 1, //Applies near the end of the anim
            ConstantToOut = 2, //Applies constant amt of time then proceeds to out
            Constant = 3, //Only applies constant amt of time then exits
            InToConstant = 4,
            InToOut = 5,
            InToConstantToOut = 6
        }

        public TimeDilationData.Type type;
        public Flow flow = Flow.ConstantToOut;
        public float dilationTimeIn; //This represents the start anim of the slow down/time dilation
        /// <summary>
        /// A game-speed factor: 0.05 runs the game at 5% speed.
        /// </summary>
        public float maxDilation = 0.05f; //the max amount of time dilation, 0 is stopped, 1.f is full game speed
        public float constantTime = 0.5f; //This represents how long the time dilation lasts at max/un-changing
        /// <summary>
        /// How long the ramp back to full speed lasts.
        /// </summary>
        public float dilationTimeOut = 0.5f;
    }
}
