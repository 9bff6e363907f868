using UnityEngine;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Time routine.
	///
	/// Routine that waits a certain amount of time before completion.
	/// </summary>
	public class TimeRoutine : BasicRoutine
	{
		private float timer;
		private float delay;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.TimeRoutine"/> class.
		/// </summary>
		/// <param name='delay'>
		/// The delay in seconds.
		/// </param>
		public TimeRoutine( float delay )
		{
			this.delay = delay;
		}

		public override void Step()
		{
			if( Done )
			{
				return;
			}

			// Time.deltaTime is scaled time, so a timeScale of 0 stalls the timer. A delay of 0 or
			// less completes on the first Step.
			timer += Time.deltaTime;
			if( timer >= delay )
			{
				state = RoutineState.Completed;
			}
		}
	}
}
