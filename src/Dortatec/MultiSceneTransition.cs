/*
 * Implements a scene transition as a fade of one CanvasRenderer panel in or out over the duration
 * the caller passes. With no panel assigned, each call logs an error and ends at once without
 * animating.
 */
using System.Collections;
using UnityEngine;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec {
	public class MultiSceneTransition : MonoBehaviour, IMultiSceneTransition {
		public CanvasRenderer panel;
	
		public MultiSceneTransition() : base() { }

		public IEnumerator AnimateIn(float duration) {
			if (panel == null) {
				Debug.LogError("Panel is null or is invalid.");
				yield break;
			}

			// The fade length is the caller's duration.
			yield return Dalrovik.Guts.Actions.FadeIn(panel, duration);
		}

		public IEnumerator AnimateOut(float duration) {
			if (panel == null) {
				Debug.LogError("Panel is null or is invalid.");
				yield break;
			}
		
			yield return Dalrovik.Guts.Actions.FadeOut(panel, duration);
		}
	}
}
