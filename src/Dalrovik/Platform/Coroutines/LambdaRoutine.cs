using System;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Lambda routine.
	///
	/// For simple logic that completes in a single frame, this routine calls that
	/// logic and immediately completes.
	/// </summary>
	public class LambdaRoutine : BasicRoutine
	{
		private Action action;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.LambdaRoutine"/> class.
		/// </summary>
		/// <param name='action'>
		/// System.Action to invoke and then complete.
		/// </param>
		public LambdaRoutine( Action action )
		{
			if( action == null )
			{
				Throw( new ArgumentNullException( "LambdaRoutine: Value 'action' is null!" ) );
				return;
			}
			
			this.action = action;
		}
		
		public override void Step()
		{
			if( Done )
			{
				return;
			}

			try
			{
				// The action runs on the first Step, not at construction. If it throws, the state
				// is never set to Completed and the exception is recorded.
				action();
				state = RoutineState.Completed;
			}
			catch( Exception ex )
			{
				Throw( ex );
			}
		}
	}
}
