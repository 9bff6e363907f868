using UnityEngine;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Frames routine.
	///
	/// Routine that waits a certain number of frames before completion.
	/// </summary>
	public class FramesRoutine : BasicRoutine
	{
		private int target;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.FramesRoutine"/> class.
		/// </summary>
		/// <param name='frames'>
		/// The number of frames to wait.
		/// </param>
		public FramesRoutine( int frames )
		{
			// The target is fixed when the routine is built, not on its first Step. A routine
			// stepped later than that may complete at once.
			target = Time.frameCount + frames;
		}

		public override void Step()
		{
			if( Done )
			{
				return;
			}

			// With frames at 0 or below, the first Step completes.
			if( Time.frameCount >= target )
			{
				state = RoutineState.Completed;
			}
		}
	}
}
