using UnityEngine;
using Dalrovik.Guts.Input;
using Dalrovik.Guts.Messages;

namespace Dalrovik.Guts.Input {
	/// <summary>
	/// Carries the raw hit as well, so receivers can read the contact point without casting again.
	/// </summary>
	public class Touched2DColliderMessage : Message {
		public readonly InputEvent inputEvent;
		public readonly GameObject gameObject;
		public readonly RaycastHit2D raycastHit;

		public Touched2DColliderMessage(
				InputEvent inputEvent, GameObject gameObject, RaycastHit2D raycastHit) : base() {
			this.inputEvent = inputEvent;
			this.gameObject = gameObject;
			this.raycastHit = raycastHit;
                }
        }

	public class TouchableHandler : IInputHandler {
		/// <summary>
		/// Runs after views and before the general screen handler.
		/// </summary>
		public int Priority { get { return (int)InputPriority.Touchable; } }

		//
		// Dependencies
		//
		private MessageBus messages = null;
		private Camera camera       = null;

		//
		// Collision
		//
		private int mask            = LayerMask.GetMask("Touchable");	

		/// <summary>
		/// Holds a layer mask bit field, as GetRayIntersection expects.
		/// </summary>
		public int Mask { get { return mask; } set { mask = value; } }

		//
                // Constructors
		//
		public TouchableHandler(MessageBus messages, Camera camera) {
			this.messages = messages;
			this.camera = camera;
                }

		public bool Handle(InputEvent inputEvent) {
			// Not enough data to handle this kind of input
			if (messages == null || camera == null) {
				return false;
			}

			// Fire off a ray into the scene
                        var ray = camera.ScreenPointToRay(inputEvent.mousePosition);
			// A 2D intersection along the 3D camera ray, so it works with perspective cameras over
			// 2D colliders.
			var hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, mask);

			// Report the collider that was hit
			if (hit.collider != null) {
				messages.SendMessage(new Touched2DColliderMessage(
						inputEvent,
						hit.collider.gameObject,
						hit));

				return true;
                        }

			// On a miss the input falls through to the general screen handler.
			return false;
                }
        }
}
