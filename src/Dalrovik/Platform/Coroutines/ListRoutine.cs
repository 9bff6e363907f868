using System;
using System.Collections.Generic;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// List routine.
	///
	/// All classes inherited (both directly or indirectly) from this one
	/// will operate over a stack of objects parsed in its construction.
	/// </summary>
	public abstract class ListRoutine : ContainerRoutine
	{
		// Storage for the list routines
		protected List<IRoutine> routines = new List<IRoutine>();
		
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.ListRoutine"/> class.
		/// </summary>
		public ListRoutine()
		{
			
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Dalrovik.Platform.Coroutines.ListRoutine"/> class.
		/// </summary>
		/// <param name='objects'>
		/// A stack of objects (any combination of IEnumerator, IRoutine, IEnumerable, etc)
		/// </param>
		public ListRoutine( params object[] objects )
		{
			// Building can fail part-way. Objects attached before the failing one stay in the
			// list.
			BuildRoutines( objects );
		}
		
		/// <summary>
		/// Specialized parsing for the given IEnumerable of objects.
		///
		/// Unity JS arrays are unique in that they are a mixture of IEnumerable<object> and
		/// IRoutine; requiring a specialized method.
		/// </summary>
		/// <param name='objects'>
		/// An IEnumerable of objects
		/// </param>
		protected void BuildRoutines( IEnumerable<object> objects )
		{
			// no need to do anything
			// don't try to throw either as this exception
			// may have been swallowed up by the parent.
			if( Done )
			{
				return;
			}

			if( objects == null )
			{
				// Throw records the failure, and nothing is built from a null source.
				Throw( new ArgumentNullException( "ListRoutine: Value 'objects' is null!" ) );
				return;
			}
			
			// Attach returns false after recording a failure, so the loops below stop at the first
			// object RoutineFactory cannot turn into a routine.
			Func<object, bool> Attach = delegate( object value )
			{
				// Safety net
				IRoutine routine = RoutineFactory.Make( value );
				if( routine == null )
				{
					Throw( new ArgumentException(
						"ListRoutine: Unable to create an IRoutine from an object!" ) );
					return false;
				}

				// Manage it
				SetOwner( routine );
				// The routine is added even if another container already owns it. This list will
				// then neither step nor kill it, since both check the owner.
				routines.Add( routine );

				// Continue parsing...
				return true;
			};
			
			// Find out what the 'objects' value actually is
			foreach( object obj in objects )
			{
				// Only one level is flattened. An object[] counts here, so Add(a, new object[]{ b,
				// c }) attaches a, b, c in that order.
				if( obj is IEnumerable<object> )
				{
					// This is a specialized IEnumerable that only works with objects
					// this type of IEnumerable is also an IRoutine, and for now,
					// we are choosing to SKIP that IRoutine and build from the
					// IEnumerable's objects instead
					IEnumerable<object> e = obj as IEnumerable<object>;
					if( e is IRoutine )
					{
						Throw( new ArgumentException(
							"ListRoutine: Passing an IEnumerable<object> that is also an IRoutine is not supported!" ) );
						return;
					}
					
					foreach( object o in e )
					{
						// Stop at the first object that cannot be attached. Later objects in e and
						// in objects are not read.
						if( Attach( o ) == false )
						{
							return;
						}
					}
				}
				else if( Attach( obj ) == false )
				{
					return;
				}
			}
		}

		/// <summary>
		/// Add the specified objects (IEnumerator, IEnumerable, IRoutine, or lists of these objects)
		/// to the list of routines.
		/// </summary>
		/// <param name='objects'>
		/// </param>
		public void Add( params object[] objects )
		{
			// Routines added later are appended at the end of the list.
			BuildRoutines( objects );
		}
		
		protected void KillChildren()
		{
			for( var i = 0; i < routines.Count; ++i )
			{
				// Only children this list owns and that are not done are killed.
				KillRoutine( routines[ i ] );
			}
		}

		public override void Kill()
		{
			if( Done )
			{
				return;
			}

			// State is set before the children are killed, so this list already reads as Killed
			// while they stop.
			state = RoutineState.Killed;
			KillChildren();
		}
	}
}
