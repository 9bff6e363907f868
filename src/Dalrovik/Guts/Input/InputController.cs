/*
 * Polls the primary mouse button each frame and fills one shared InputEvent with its state and
 * screen position. The event is offered to registered handlers in ascending Priority until one
 * returns true. Handlers come from the injected Defaults in Setup or from AddHandler, and the set
 * drops duplicates. The same InputEvent instance is reused every frame, so any message holding it
 * sees later frames' values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalrovik.Guts.Input;
using Dalrovik.Guts.Larva;

namespace Dalrovik.Guts.Input {
	public class InputEvent {
                public InputState state = InputState.None;
		public Vector3 mousePosition = Vector3.zero;
	}

	public class InputController : MessageBehaviour {
		public class Settings {
			public HashSet<IInputHandler> handlers = new HashSet<IInputHandler>();
		}

                //
		// Assembled dependencies
                //
                [Inject]
		public Settings Defaults { get; set; }

                //
                // Internals
                //
		private HashSet<IInputHandler> handlers = new HashSet<IInputHandler>();
		private InputEvent inputEvent = new InputEvent();

                public override void Setup() {
			base.Setup();
			if (Defaults != null && Defaults.handlers != null) {
				foreach(var handler in Defaults.handlers) {
					AddHandler(handler);
                                }
                        }
                }

		public void AddHandler(IInputHandler handler) {
			if (handler != null) {
				handlers.Add(handler);
			}
		}

		public void RemoveHandler(IInputHandler handler) {
			if (handlers.Contains(handler)) {
				handlers.Remove(handler);
			}
		}

		/// <summary>
		/// Returns the first handler that is a T in set enumeration order, or null; with several
		/// matches, HashSet gives no fixed order.
		/// </summary>
		public T GetHandlerByType<T>() where T : class {
			foreach (var handler in handlers)
				if (handler is T)
					return handler as T;

			return null;
		}

		private void RefreshInputEvent() {
			// Down is tested before held, so the frame the button goes down reports Press, not
			// Hold.
			if (UnityEngine.Input.GetMouseButtonDown(0))
				inputEvent.state = InputState.Press;
			else if (UnityEngine.Input.GetMouseButton(0))
				inputEvent.state = InputState.Hold;
			else if (UnityEngine.Input.GetMouseButtonUp(0))
				inputEvent.state = InputState.Release;
			else
				inputEvent.state = InputState.None;
		
			if (inputEvent.state == InputState.None) {
				inputEvent.mousePosition = Vector3.zero;
			} else {
				inputEvent.mousePosition = new Vector3(
						UnityEngine.Input.mousePosition.x,
						UnityEngine.Input.mousePosition.y,
                                                0.0f);
                        }
                }

		public void Update() {
			RefreshInputEvent();

		        // We got nothing
			if (inputEvent.state == InputState.None)
				return;

			// A sorted copy is built each frame, so AddHandler and RemoveHandler take effect on
			// the next event; List.Sort is unstable, so equal priorities have no fixed order.
			List<IInputHandler> sorted = handlers.ToList();
			sorted.Sort((a, b) => { return a.Priority.CompareTo(b.Priority); });		

                        foreach (var handler in sorted) {
				if (handler.Handle(inputEvent))
					break;
                        }
                }
        }
}
