using System;
using System.Threading;

namespace Dalrovik.Platform.Coroutines
{
	public class EventWaitHandleRoutine : BasicRoutine
	{
		private EventWaitHandle eventWaitHandle;
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.EventWaitHandleRoutine"/> class.
		/// </summary>
		/// <param name='eventWaitHandle'>
		/// The event to wait for.
		/// </param>
		public EventWaitHandleRoutine(EventWaitHandle eventWaitHandle)
		{
			if( eventWaitHandle == null )
			{
				Throw( new ArgumentNullException( "EventWaitHandleRoutine: Value 'eventWaitHandle' is null!" ) );
				return;
			}
			
			this.eventWaitHandle = eventWaitHandle;
		}

		public override void Step()
		{
			if( Done )
			{
				return;
			}

			try
			{
				// A zero timeout polls without blocking the frame. Failures, such as a closed
				// handle, are recorded through Throw instead of escaping Step.
				if( eventWaitHandle.WaitOne( 0, false ) == true )
				{	
					state = RoutineState.Completed;
				}
			}
			catch( Exception ex )
			{
				Throw( ex );
				return;
			}
		}
	}
}
