using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts.Input;
using Dalrovik.Guts.Messages;

namespace Dalrovik.Guts.Input {
	public class ViewsHandler : IInputHandler {
		/// <summary>
		/// Highest priority: UI is tested before anything in the world.
		/// </summary>
		public int Priority { get { return (int)InputPriority.Views; } }

		//
		// Dependencies
		//
		private Camera uiCamera;

		//
		// Internals
		//
		public bool Blocked { get { return blockCount > 0; } }
		/// <summary>
		/// A counter rather than a flag so nested views can each block and unblock; Decrement never
		/// goes below zero.
		/// </summary>
		private int blockCount;

                //
                // Constructors
		//
		public ViewsHandler(Camera uiCamera) {
			this.uiCamera = uiCamera;
                }

		public void Increment() {
			blockCount += 1;
                }

		public void Decrement() {
			blockCount = Mathf.Max(0, blockCount - 1);
		}

		public bool Handle(InputEvent inputEvent) {
			if (Blocked) {
				// While blocked every input is swallowed, so nothing behind an open view reacts.
				return true;
			}
			
			// Not enough data to handle this kind of input
                        if (uiCamera == null) {
				return false;
			}

			// Fire off a ray into the scene
			var ray = uiCamera.ScreenPointToRay(inputEvent.mousePosition);

			// Found a UI object to interact with
			// Uses the UI camera's culling mask as the hit layers, so any collider that camera
			// renders counts as UI.
			return Physics.Raycast(ray.origin, ray.direction, Mathf.Infinity, uiCamera.cullingMask);
   		}
        }
}
