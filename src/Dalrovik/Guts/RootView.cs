/*
 * Root UI view that owns the stack of modal dialogs. ShowModal returns a WaitForModal driven by
 * DoShowModal, which creates an overlay and the modal prefab, animates both in together, waits
 * until the modal reports Closed, animates them out and destroys them. The transitioning flag
 * rejects a new ShowModal while an animation runs, and the UI camera is disabled during
 * animations. Views input and the pause counter are incremented for the modal's lifetime and
 * decremented again on the way out. InstallBindings sets up the camera and the Coroutines
 * component that the rest of the class relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Input;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Larva;

namespace Dalrovik.Guts
{
	public class RootView : View
	{
		public class ModalMetadata
		{
			public GameObject	overlay;
			public GameObject	modal;
		}

		public Transform overlay;

		[Inject]
		public InputController InputController { get; set; }

		[Inject]
		public PauseController PauseController { get; set; }

		/// <summary>
		/// Open modals in opening order. ModalsCount reads this list.
		/// </summary>
		private LinkedList<ModalMetadata> modals = new LinkedList<ModalMetadata>();
		
		private Camera uiCamera;
		public Camera UICamera { get { return uiCamera; } }

		private bool transitioning = false;
		public bool Transitioning { get { return transitioning; } }

		public int ModalsCount { get { return modals.Count; } }

		public override void InstallBindings()
		{
			base.InstallBindings();

			Injector.Inject( this, transform );

			uiCamera = gameObject.GetComponentInChildren< Camera >();

			// The Coroutines component is created here and bound together with this view, so
			// injected objects share the same runner and root.
			Coroutines = gameObject.AddComponent< Coroutines >( );
			Bind< Coroutines >( Coroutines );
			Bind< RootView >( this );
		}

		private void BlockUI( bool block )
		{
			// Blocking disables the UI camera so it stops rendering, and unblocking re-enables it.
			// This does nothing if no child camera was found.
			if ( uiCamera != null )
			{
				uiCamera.enabled = !block;
			}
		}

		public void BlockInput( bool block )
		{
			if ( InputController != null )
			{
				var viewsHandler = InputController.GetHandlerByType< ViewsHandler >();
				if ( viewsHandler != null )
				{
					// A block increments the ViewsHandler and an unblock decrements it, so callers
					// pair the two calls.
					if ( block )
					{
						viewsHandler.Increment();
					}
					else
					{
						viewsHandler.Decrement();
					}
				}
			}
		}
			
		public WaitForModal ShowModal( GameObject prefab, object settings = null )
		{
			WaitForModal routine = new WaitForModal();
			routine.SetEnumerator( DoShowModal( routine, prefab, settings ) );
			return routine;
		}

		private IEnumerator DoShowModal( WaitForModal routine, GameObject prefab, object settings )
		{
			// Nothing happens, and routine.Modal stays unset, if another modal is mid-transition,
			// the prefab is null or there is no UI camera.
			if ( transitioning || prefab == null || uiCamera == null )
			{
				yield break;
			}

			transitioning = true;
			BlockUI( true );
			BlockInput( true );

			if ( settings != null )
			{
				Bind( settings.GetType(), settings );
			}

			GameObject _overlay = CreatePanel( this.overlay );
			GameObject _view = CreatePanel( prefab );

			IAnimatedView overlay = _overlay.GetInterface< IAnimatedView >();
			IModalView view = _view.GetInterface< IModalView >();

			// If either panel lacks its interface, both panels are destroyed and the blocking is
			// undone. Pause has not been incremented yet, so it is not decremented.
			if ( overlay == null || view == null )
			{
				Destroy( _overlay );
				Destroy( _view );
				BlockUI( false );
				BlockInput( false );
				transitioning = false;
				yield break;
			}

			routine.Modal = view;

			ModalMetadata metadata = new ModalMetadata();
			metadata.overlay = _overlay;
			metadata.modal = _view;

			// The modal is recorded here and removed with RemoveLast after it closes.
			modals.AddLast( metadata );

			if (PauseController != null)
			{
				PauseController.Increment();
			}

			{
				// The overlay and modal animations run together through SplitRoutine.
				// WillAnimateIn is called before the routine yields on them.
				var routines = new List< object >();
				routines.Add( new MethodRoutine( overlay.AnimateIn() ) );
				routines.Add( new MethodRoutine( view.AnimateIn() ) );

				view.WillAnimateIn();
				yield return new SplitRoutine( routines );
			}

			view.DidAnimateIn();
			// The UI camera comes back once the modal has animated in, but input stays blocked
			// until the modal closes.
			BlockUI( false );
			transitioning = false;

			// Polls once per frame until the modal reports Closed.
			while ( !view.Closed )
			{
				yield return null;
			}

			transitioning = true;
			BlockUI( true );

			{
				var routines = new List< object >();
				routines.Add( new MethodRoutine( overlay.AnimateOut() ) );
				routines.Add( new MethodRoutine( view.AnimateOut() ) );

				view.WillAnimateOut();
				yield return new SplitRoutine( routines );
			}

			view.DidAnimateOut();

			if (PauseController != null)
			{
				PauseController.Decrement();
			}

			// Both panels are destroyed only after the out animation and the pause decrement have
			// run.
			DestroyPanel( metadata.overlay );
			DestroyPanel( metadata.modal );
			modals.RemoveLast();

			BlockUI( false );
			BlockInput( false );
			transitioning = false;

			yield break;
		} 

		private GameObject CreatePanel( UnityEngine.Object prefab )
		{
			// Instantiates the panel under this view on its layer and resets its local transform
			// to identity before starting it. Returns null if instantiation fails.
			GameObject panel = Loader.InstantiatePrefab( prefab, transform, gameObject.layer, false );

			if (panel != null)
			{
				var panelTransform = panel.transform;
				panelTransform.localPosition = Vector3.zero;
				panelTransform.localRotation = Quaternion.identity;
				panelTransform.localScale = Vector3.one;
				Loader.StartPrefab( panel );
				return panel;
			}

			return null;
		}

		private void DestroyPanel( GameObject go )
		{
			if ( go != null )
			{
				Destroy( go );
			}
		}
	}
}
