/*
 * Base class for coroutine flows that run against a RootView. Make binds any settings object on
 * the view, creates the flow, parents it to the view's transform and starts it through Loader.
 * Yield and Run both go through Make: Yield nests the flow's Run inside the caller's coroutine,
 * and Run hands it to the view's coroutine runner and returns the flow immediately. Subclasses
 * supply Run. A null view gives null or an empty enumeration.
 */
using System.Collections;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using UnityEngine;

namespace Dalrovik.Guts
{
	public abstract class Flow : MessageObject
	{
		[Inject]
		public RootView		RootView	{ get; set; }

		public static T Make< T >( RootView view, object settings = null ) where T : Flow, new( )
		{
			if ( view == null )
			{
				return null;
			}

			if ( settings != null )
			{
				// The settings are bound under their runtime type before the flow is created, so
				// anything injected afterwards can ask for that exact type.
				view.Bind( settings.GetType(), settings );
			}

			T flow = new T( );
			flow.Transform = view.transform;
			Loader.StartObject( flow );

			return flow;
		}

		public static IEnumerator Yield< T >( RootView view, object settings = null ) where T : Flow, new( )
		{
			if ( view == null )
			{
				yield break;
			}

			T flow = Flow.Make< T >( view, settings );
			if (flow != null)
			{
				yield return flow.Run();
			}
		}

		public static T Run< T >( RootView view, object settings = null ) where T : Flow, new( )
		{
			if ( view == null )
			{
				return null;
			}

			T flow = Flow.Make< T >( view, settings );
			if (flow != null)
			{
				view.RunCoroutine( flow.Run( ), true );
			}
			return flow;
		}

		private IEnumerator NoOp()
		{
			yield break;
		}

		protected WaitForModal ShowModal( GameObject prefab, object settings = null )
		{
			if ( RootView == null )
			{
				// With no RootView, an empty WaitForModal is returned so callers can still yield
				// on the result.
				WaitForModal routine = new WaitForModal( );
				routine.SetEnumerator( NoOp( ) );
				return routine;
			}

			return RootView.ShowModal( prefab, settings );
		}

		public abstract IEnumerator Run();
	}
}
