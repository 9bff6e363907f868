/*
 * Shows an overlay view whose optional background button sends an OverlayTouchedMessage carrying
 * this GameObject. Its in and out animations are plain CanvasRenderer fades lasting ModalView's
 * shared delay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using Dalrovik.Guts.Messages;

namespace Dalrovik.Guts {
	public class OverlayTouchedMessage : Message {
		public readonly GameObject overlay;

		public OverlayTouchedMessage(GameObject overlay) : base() {
			this.overlay = overlay;
                }
	}

	public class OverlayView : View, IAnimatedView {
		public Button background;

		public OverlayView() : base() { }

		public override void Setup() {
			base.Setup();
		
			// Without a background button the overlay sends no touch message.
			if (background != null)
				background.onClick.AddListener(OnBackgroundClicked);
		}

		private void OnBackgroundClicked() {
			SendMessage(new OverlayTouchedMessage(gameObject));
		}
	
		public virtual IEnumerator AnimateIn() {
			yield return Actions.FadeIn(GetComponent<CanvasRenderer>(), ModalView.AnimationDelay);
                }

		public virtual IEnumerator AnimateOut() {
			yield return Actions.FadeOut(GetComponent<CanvasRenderer>(), ModalView.AnimationDelay);
                }
        }
}
