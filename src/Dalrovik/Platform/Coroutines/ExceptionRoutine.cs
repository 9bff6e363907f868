using System;
using System.Collections.Generic;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Provides a mechanism for exception management within coroutines.
	/// </summary>
	public class ExceptionRoutine : ContainerRoutine
	{
		/// <summary>
		/// The routine which will be stepped and whose exceptions will be caught.
		/// </summary>
		protected IRoutine routine;
		
		/// <summary>
		/// Invoked every time the <see cref="IRoutine"/> completes.
		/// </summary>
		protected Action finallyMethod;

		/// <summary>
		/// Invoked when an exception of a certain type is caught.
		/// </summary>
		protected Dictionary<Type, Action<Exception>> catchMethods = new Dictionary<Type, Action<Exception>>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ExceptionRoutine"/> class.
		/// </summary>
		/// <param name="value">The object from which the <see cref="IRoutine"/> should be created.</param>
		public ExceptionRoutine(object value)
		{
			routine = RoutineFactory.Make(value);
			// Fails the routine at once instead of throwing from the constructor, so callers see
			// the error through the routine.
			if (routine == null)
			{
				Throw(new ArgumentException("ExceptionRoutine: Unable to create an IRoutine from an object!"), true);
				return;
			}
			
			// Forward exceptions from inner routine.
			SetOwner(routine);
		}
		
		/// <summary>
		/// Registers a method to catch exceptions from and prevent spreading.
		/// </summary>
		/// <param name="handler">The catch method.</param>
		/// <returns>This <see cref="ExceptionRoutine"/> instance.</returns>
		/// <typeparam name="T">The type of exceptions to catch.</typeparam>
		public ExceptionRoutine Catch<T>(Action<T> handler)
			where T : Exception
		{
			if (Done)
				return this;
			if (handler == null)
			{
				Throw(new ArgumentNullException("ExceptionRoutine: Value 'handler' is null!"), true);
				return this;
			}
			var type = typeof(T);
			// A second handler for the same exact type is an error; handlers for base and derived
			// types can both be added.
			if (catchMethods.ContainsKey(type))
			{
				Throw(new ArgumentException(string.Format("ExceptionRoutine: Catch method already registered for type '{0}'!", type.FullName)), true);
				return this;
			}
			
			// The cast is safe because the handler is only picked when the exception is assignable
			// to T.
			catchMethods.Add(type, (e) => handler(e as T));
			return this;
		}
		
		/// <summary>
		/// Registers a method to always invoke upon completion of this <see cref="ExceptionRoutine"/>.
		/// </summary>
		/// <param name="handler">The finally method.</param>
		/// <returns>This <see cref="ExceptionRoutine"/>.</returns>
		public ExceptionRoutine Finally(Action handler)
		{
			if (Done)
				return this;
			if (handler == null)
			{
				Throw(new ArgumentNullException("ExceptionRoutine: Value 'handler' is null!"), true);
				return this;
			}
			if (finallyMethod != null)
			{
				Throw(new ArgumentException("ExceptionRoutine: Finally method is already set!"), true);
				return this;
			}
			
			finallyMethod = handler;
			return this;
		}
		
		/// <summary>
		/// Kills the <see cref="IRoutine"/>, which may also kill all routines it's waiting upon.
		/// </summary>
		public override void Kill()
		{
			if (Done)
				return;
			state = RoutineState.Killed;
			KillRoutine(routine);
		}
		
		/// <summary>
		/// Takes the next step in this coroutine.
		/// </summary>
		public override void Step()
		{
			if (Done)
				return;
			StepRoutine(routine, false);
			
			if (Done)
				return;
			if (routine.Exception != null)
			{
				Action<Exception> handler = null;
				// Dictionary order decides which handler wins when several types match, so a
				// base-type handler may catch before a more specific one.
				foreach (var entry in catchMethods)
				{
					if (entry.Key.IsAssignableFrom(routine.Exception.GetType()))
					{
						handler = entry.Value;
						break;
					}
				}
				
				var exception = routine.Exception;
				var exceptionSet = false;
				// Stops the inner routine before handlers run, so they never observe it still
				// stepping.
				Kill();
				if (handler != null)
				{
					try
					{
						handler(exception);
					}
					catch (Exception e)
					{
						exception = e;
						exceptionSet = true;
					}
				}
				
				if (finallyMethod != null)
				{
					try
					{
						finallyMethod();
					}
					catch (Exception e)
					{
						exception = e;
						exceptionSet = true;
					}
				}
				
				// Rethrows when nothing caught the error, or when the catch or finally handler
				// itself threw; the last thrown exception wins.
				if (handler == null || exceptionSet)
				{
					Throw(exception, false);
				}
				else
				{
					state = RoutineState.Completed;
				}
			}
			else if (routine.Done)
			{
				// Marked completed before finally runs; a throw in finally turns it into a killed,
				// faulted routine.
				state = RoutineState.Completed;
				Exception exception = null;
				if (finallyMethod != null)
				{
					try
					{
						finallyMethod();
					}
					catch (Exception e)
					{
						exception = e;
					}
				}
				if (exception != null)
				{
					Throw(exception, false);
					state = RoutineState.Killed;
				}
			}
		}
	}
}
