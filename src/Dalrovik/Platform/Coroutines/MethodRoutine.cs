/*
 * Runs an enumerator as a routine, handing each yielded value to RoutineFactory.Make and driving
 * any resulting child routine to completion before advancing again. A yielded Return<T> stores its
 * value in Return and completes the routine.
 */
using System;
using System.Collections;

namespace Dalrovik.Platform.Coroutines
{
	public class MethodRoutine<T> : ContainerRoutine, IReturnRoutine<T>
	{

		protected IEnumerator enumerator;
		protected IRoutine yielded;

		/// <summary>
		/// Stays empty until a yielded Return&lt;T&gt; supplies the result.
		/// </summary>
		protected Core.Optional<T> ret = new Core.Optional<T>();

		public MethodRoutine(IEnumerator enumerator)
		{
			if (enumerator == null)
			{
				Throw(new ArgumentNullException("MethodRoutine<T>: Value 'enumerator' is null!"), true);
				return;
			}

			this.enumerator = enumerator;
		}

		public Core.Optional<T> Return
		{
			get
			{
				return ret;
			}
		}

		public override void Kill()
		{
			if (Done)
			{
				return;
			}

			state = RoutineState.Killed;

			KillRoutine(yielded);
		}

		public override void Step()
		{
			if (Done)
			{
				return;
			}

			// Advance only when no child is pending, so a child lasting several steps keeps the
			// enumerator paused.
			if(yielded == null)
			{
				MoveNext();
			}

			if (Done)
			{
				return;
			}

			if (yielded != null)
			{
				StepRoutine(yielded, true);

				if (Done)
				{
					return;
				}

				// Resume in the same step the child finishes, so no step is spent idle.
				if (yielded.Done)
				{
					MoveNext();
				}
			}

			return;
		}

		protected virtual void MoveNext() 
		{
			try
			{ 
				yielded = null;

				// The Done check keeps an earlier end state, such as Killed, from being replaced
				// by Completed.
				if (!enumerator.MoveNext() && !Done)
				{
					state = RoutineState.Completed;
				}

				if (!Done)
				{
					AnalyzeReturn(enumerator.Current);
				}

				if (!Done)
				{
					yielded = RoutineFactory.Make(enumerator.Current);

					if (yielded != null)
					{
						SetOwner(yielded);
					}
					else
					{
						// A null yield simply waits one step; other unrecognized values are
						// errors.
						if (enumerator.Current != null)
						{
							Throw(new BadYieldException("MethodRoutine: Yielded a value that is not an IRoutine or Return<T>!"), true);
						}
					}
				}
			}
			catch (Exception e)
			{
				Throw(e, true);
			}
		}

		protected virtual void AnalyzeReturn(object value)
		{
			if (value == null)
			{
				return;
			}

			Type t = value.GetType();

			if (!t.IsGenericType)
			{
				return;
			}

			if (t.GetGenericTypeDefinition() != typeof(Return<>))
			{
				return;
			}

			Type[] types = t.GetGenericArguments();

			if (types.Length != 1)
			{
				return;
			}

			// A mismatched Return, e.g. Return<int> inside MethodRoutine<string>, is an error
			// rather than ignored.
			if (types[0] != typeof(T))
			{
				Throw(new TypeMismatchException("MethodRoutine<T>: Return type does not match expected type!"), true);
				return;
			}
			
			ret.Set((value as Return<T>).Value);
			state = RoutineState.Completed;
		}
	}
}
