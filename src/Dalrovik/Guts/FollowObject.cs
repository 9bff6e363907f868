/*
 * Pins this object to a world point by projecting it through the game camera into viewport
 * coordinates, back out through the UI camera, then into the parent's local space. Refresh swaps
 * the settings and places the object at once, and a null position leaves it where it is.
 */
using UnityEngine;

namespace Dalrovik.Guts {
	public class FollowObject : MonoBehaviour {
		public delegate Vector3? GetPositionDelegate();

		public class Settings {
			public GetPositionDelegate getPosition;
			public Camera gameCamera;
			public Camera uiCamera;
		}
		
		private Settings settings;
		
		public void Refresh(Settings settings) {
			this.settings = settings;

			// Update once right away
			// to prevent jittering
			Update();
                }

	        public void Update() {
			if (settings == null ||
				settings.getPosition == null ||
				settings.gameCamera == null ||
				settings.uiCamera == null)
				return;

                        var pos = settings.getPosition();
			if (pos.HasValue) {
				var pv = pos.Value;
				pv = settings.gameCamera.WorldToViewportPoint(pv);
				pv = settings.uiCamera.ViewportToWorldPoint(pv);

				if (transform.parent != null) {
					pv = transform.parent.InverseTransformPoint(pv);
                                }

				// Local z is kept, so only x and y follow the point.
				transform.localPosition = new Vector3(pv.x, pv.y, transform.localPosition.z);
                        }
               }
	}
}
