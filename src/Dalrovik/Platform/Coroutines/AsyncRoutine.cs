using System;
using UnityEngine;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Async routine.
	///
	/// A wrapper for Unity's asyncronous loading mechanism.
	/// Specifically, it works with AsyncOperation.
	/// </summary>
	public class AsyncRoutine : BasicRoutine
	{
		private AsyncOperation async;
		
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.AsyncRoutine"/> class.
		/// </summary>
		/// <param name='async'>
		/// An async instance given by Unity (usually from Resources.LoadAsync)
		/// </param>
		public AsyncRoutine( AsyncOperation async )
		{
			if( async == null )
			{
				// Throw records the failure and leaves async null.
				Throw( new ArgumentNullException( "AsyncRoutine: Value 'async' is null!" ) );
				return;
			}
			
			this.async = async;
		}
		
		public override void Step()
		{
			if( Done )
			{
				return;
			}
			
			// Completes on the first Step after Unity reports isDone. Progress is not tracked.
			if( async.isDone )
			{
				state = RoutineState.Completed;
			}
		}
	}
}
