/*
 * Gives a view a closed flag, a lookup for its enclosing RootView, and slide-and-fade entry and
 * exit animations. Each animation runs two branches at once through SplitRoutine: a two-leg slide
 * of local position and a CanvasRenderer fade. Both branches are timed on unscaled delta time, so
 * they still advance while Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts {
	public class ModalView : View, IModalView {
		//
		// Animation delay time
		//
		private static readonly float animationDelay = 0.3f;
		/// <summary>
		/// OverlayView reuses this value, so its fades match the modal's length.
		/// </summary>
		public static float AnimationDelay { get { return animationDelay; } }

		public bool Closed { get { return closed; } }

		//
		// State
		//
		private bool closed = false;

                public ModalView() : base() { }

		public override void InstallBindings() {
			base.InstallBindings();
                }

		public override void Setup() {
			base.Setup();
		}

		public virtual void Close() {
			closed = true;
		}

		public RootView GetRoot() {
			// Starts at this object itself, so a RootView here wins over any ancestor's; null if
			// none is found.
			for (var parent = transform; parent != null; parent = parent.parent) {
				var root = parent.GetComponent<RootView>();
				if (root != null) {
					return root;
                                }
                        }

			return null;
		}

		public virtual IEnumerator AnimateIn() {
			var split = new List<object>();
			Func<float> getDeltaTime = () => Time.unscaledDeltaTime;

			var sequence = new List<object>();
			var position = transform.localPosition;
			// Starting 1000 units above, the view overshoots to 100 below, then settles. The legs
			// take 0.6 and 0.4 of 0.3 s, about 0.18 s and 0.12 s, which together match the 0.3 s
			// fade.
			var above = position + new Vector3(0, 1000, 0);
			var below = position + new Vector3(0, -100, 0);
			var rest = position + new Vector3(0, 0, 0);

			sequence.Add(new MethodRoutine(transform.PositionAction(
				above,
				below,
				AnimationDelay * 0.6f,
				getDeltaTime,
				Mathf.SmoothStep)));

			sequence.Add(new MethodRoutine(transform.PositionAction(
				below,
				rest,
				AnimationDelay * 0.4f,
				getDeltaTime,
				Mathf.SmoothStep)));

			split.Add(new SequenceRoutine(sequence));
			split.Add(new MethodRoutine(Actions.FadeIn(GetComponent<CanvasRenderer>(), AnimationDelay)));

			yield return new SplitRoutine(split);
                }

		public virtual IEnumerator AnimateOut() {
			var split = new List<object>();
			Func<float> getDeltaTime = () => Time.unscaledDeltaTime;

			var sequence = new List<object>();
			var position = transform.localPosition;
			var rest = position + new Vector3(0, 0, 0);
			var below = position + new Vector3(0, -100, 0);
			// This mirrors AnimateIn: a 0.12 s dip to 100 below, then a 0.18 s rise that leaves
			// the view 1000 units above where it started.
			var above = position + new Vector3(0, 1000, 0);

			sequence.Add(new MethodRoutine(transform.PositionAction(
				rest,
				below,
				AnimationDelay * 0.4f,
				getDeltaTime,
				Mathf.SmoothStep)));

			sequence.Add(new MethodRoutine(transform.PositionAction(
				below,
				above,
				AnimationDelay * 0.6f,
				getDeltaTime,
				Mathf.SmoothStep)));

			split.Add(new SequenceRoutine(sequence));
			split.Add(new MethodRoutine(Actions.FadeOut(GetComponent<CanvasRenderer>(), AnimationDelay)));

			yield return new SplitRoutine(split);
                }

		public virtual void WillAnimateIn() {
                }

		public virtual void DidAnimateIn() {
                }

		public virtual void WillAnimateOut() {
                }

		public virtual void DidAnimateOut() {
                }

		public void ClickAction(Button button, Action action) {
			if (button != null) {
				// Each call adds another listener, so wiring one button twice runs the action
				// twice per click.
				button.onClick.AddListener(() => {
					action();
                                });
                        }
                }
        }
}
