using System;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Sequence routine.
	///
	/// A routine that iterates through an array of
	/// IEnumerator, IRoutine, or other objects until all
	/// routines have completed. Also nests List for multiple arrays.
	///
	/// If a child routine throws, SequenceRoutine will throw.
	/// </summary>
	public class SequenceRoutine : ListRoutine
	{
		/// <summary>
		/// What index in the list of objects we are currently on.
		/// </summary>
		protected int index;
		
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.SequenceRoutine"/> class.
		/// </summary>
		public SequenceRoutine()
		{
			
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.SequenceRoutine"/> class.
		/// </summary>
		/// <param name='objects'>
		/// Any combination of IEnumerator, IEnumerable, IRoutine, etc.
		/// </param>
		public SequenceRoutine( params object[] objects ) : base( objects )
		{}

		public override void Step()
		{
			// no need to do anything
			// don't try to throw either as this exception
			// may have been swallowed up by the parent.
			if( Done )
			{
				return;
			}

			// Children that finish within one call are passed in that same call. For a lambda, a
			// lambda, then a one-second timer, both lambdas run and the timer takes its first step
			// in one Step.
			while( index < routines.Count )
			{
				IRoutine current = routines[ index ];
				// A child's failure is rethrown through Throw, and the Done check below then stops
				// the loop.
				StepRoutine( current );
			
				// if we are done, get out
				if( Done )
				{
					return;
				}

				// break if this is not done, because we cannot continue
				if( current.Done == false )
				{
					// index stays on the unfinished child, so the next Step resumes it.
					break;
				}

				// advance to the next routines
				++index;
			}
			
			// complete if we are at the end
			if( index == routines.Count )
			{
				// An empty sequence completes on its first Step.
				state = RoutineState.Completed;
			}
		}
	}
}
