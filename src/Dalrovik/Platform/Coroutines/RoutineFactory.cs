using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace Dalrovik.Platform.Coroutines
{
	public static class RoutineFactory
	{
		/// <summary>
		/// Null counts as unsupported, so Make(null) returns null instead of throwing.
		/// </summary>
		public static bool IsUnsupportedType( object value )
		{
			// can't have Unity objects here, ever
			return value == null || typeof( UnityEngine.Object ).IsAssignableFrom( value.GetType() );	
		}
		
		/// <summary>
		/// Make an IRoutine from the given object.
		/// Returns null if 'yielded' is not recoginzed.
		/// </summary>
		/// <param name='yielded'>
		/// Any yielded objecct
		/// </param>
		public static IRoutine Make( object yielded )
		{
			if( IsUnsupportedType( yielded ) )
			{
				return null;
			}
			
			// Order matters. An object that is both IRoutine and IEnumerator is used as the
			// IRoutine itself, not wrapped.
			if( yielded is IRoutine )
			{
				return yielded as IRoutine;
			}
			else if( yielded is IEnumerator )
			{
				return new MethodRoutine(yielded as IEnumerator);
			}
			else if( yielded is Action )
			{
				return new LambdaRoutine(yielded as Action);
			}
			else if( yielded is AsyncOperation )
			{
				return new AsyncRoutine( yielded as AsyncOperation );
			}
			else if( yielded is EventWaitHandle )
			{
				// ServiceResponse derives from EventWaitHandle, so a pending native response can
				// be yielded directly.
				return new EventWaitHandleRoutine( yielded as EventWaitHandle );
			}
			
			return null;
		}
	}
}
