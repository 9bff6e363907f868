using System;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Container routine.
	///
	/// A special subclass of routines that are responsible for managing their children.
	/// </summary>
	public abstract class ContainerRoutine : BasicRoutine
	{
		protected ContainerRoutine()
		{}

		/// <summary>
		/// Sets the owner of a routine to the current instance.
		/// </summary>
		/// <param name='routine'>
		/// The routine to take ownership of.
		/// </param>
		protected void SetOwner( IRoutine routine )
		{
			// The first owner wins. An existing owner is never replaced, and null is ignored.
			if( routine != null && routine.Owner == null )
			{
				routine.Owner = this;
			}
		}
		
		/// <summary>
		/// Kills the specified routine if that routine is in our ownership.
		/// </summary>
		/// <param name='routine'>
		/// The routine to kill.
		/// </param>
		protected void KillRoutine( IRoutine routine )
		{			
			// Only owned, unfinished children are killed. Anything else is left alone.
			if(	routine != null
				&& routine.Owner == this
				&& routine.Done == false )
			{
				routine.Kill();
			}
		}

		/// <summary>
		/// Steps the given routine if it is in our ownership.
		/// Throws if that routine throws.
		/// </summary>
		/// <param name='routine'>
		/// The routine to step.
		/// </param>
		protected void StepRoutine( IRoutine routine, bool throws = true )
		{
			// Step
			if( routine != null )
			{
				// Must be ours
				if( routine.Owner == this && routine.Done == false )
				{
					// Unowned or finished routines are not stepped by this container.
					routine.Step();
				}
				
				// Might have been unowned, so still have to check this here
				if( throws && routine.Exception != null )
				{
					// With throws false, a caller can step a child without taking on its failure.
					Throw( routine.Exception );
				}
			}
		}
	}
}
