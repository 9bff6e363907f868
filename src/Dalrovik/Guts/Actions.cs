/*
 * Coroutine helpers for Unity objects: they tween a value through a caller-supplied interpolator,
 * fade a CanvasRenderer's alpha on unscaled time, wait on Animator states of layer 0, and play a
 * one-shot particle effect. Each yields null to wait one frame, so a runner must step it every
 * frame; several of them yield another IEnumerator and rely on that runner to step into it. The
 * Animator waits fetch the component again on every check and end quietly once the GameObject is
 * destroyed or has no Animator.
 */
using System.Collections;
using System;
using UnityEngine;

namespace Dalrovik.Guts
{
	using MonoBehaviour = UnityEngine.MonoBehaviour;

	public static class Actions
	{
		/// <summary>
		/// Calls the callback every frame with a fraction t = timer / duration in [0, 1), then once
		/// more with exactly 1. If duration is zero or less, only the final call happens. For example,
		/// with duration 0.5 and 0.2 s frames, t is 0, 0.4, 0.8, then 1.
		/// </summary>
		public static IEnumerator Interpolate<T>(T from, T to, float duration, Func<T, T, float, T> interpolator, Action<T> callback)
		{
			float timer = 0.0f;

			while (timer < duration)
			{
				callback(interpolator(from, to, timer / duration));

				timer += Time.deltaTime;

				yield return null;
			}

			// The final call with 1 makes sure the end value is always reached, even when the last
			// frame steps past duration.
			callback(interpolator(from, to, 1.0f));
		}

		/// <summary>
		/// Same as the Time.deltaTime overload, except that getDeltaTime supplies the step per
		/// frame, so a caller can drive the tween with unscaled or custom time; a duration of zero
		/// or less still gives only the final call with 1.
		/// </summary>
		public static IEnumerator Interpolate<T>(T from, T to, float duration, Func<float> getDeltaTime, Func<T, T, float, T> interpolator, Action<T> callback)
		{
			float timer = 0.0f;

			while (timer < duration)
			{
				callback(interpolator(from, to, timer / duration));

				timer += getDeltaTime();

				yield return null;
			}

			callback(interpolator(from, to, 1.0f));
		}

		/// <summary>
		/// Lifts a scalar interpolator to Vector3 by applying it to x, y and z separately; with
		/// Mathf.Lerp, (0,0,0) to (2,4,6) at t 0.5 gives (1,2,3).
		/// </summary>
		public static Func<Vector3, Vector3, float, Vector3> MakeVector3Interpolator(Func<float, float, float, float> interpolator)
		{
			return (Vector3 from, Vector3 to, float t) =>
				new Vector3(
					interpolator(from.x, to.x, t),
				    interpolator(from.y, to.y, t),
				    interpolator(from.z, to.z, t));
		}

		public static IEnumerator FadeIn(CanvasRenderer panel, float duration)
		{
			if (panel == null)
				yield break;

			// Unscaled time keeps the fade moving while Time.timeScale is 0, as in a paused menu;
			// alpha goes from 0 up to exactly 1.
			Func<float> getDeltaTime = () => Time.unscaledDeltaTime;
			yield return Interpolate(0.0f, 1.0f, duration, getDeltaTime, Mathf.Lerp,
			                             (float value) => { panel.SetAlpha(value); });
		}

		public static IEnumerator FadeOut(CanvasRenderer panel, float duration)
		{
			if (panel == null)
				yield break;

			Func<float> getDeltaTime = () => Time.unscaledDeltaTime;
			yield return Interpolate(1.0f, 0.0f, duration, getDeltaTime, Mathf.Lerp,
			                             (float value) => { panel.SetAlpha(value); });
		}

		public static IEnumerator WaitForState(this GameObject go, string name)
		{
			Func<Animator> getAnimator = () => go == null ? null : go.GetComponent<Animator>();

			while (true)
			{
				Animator animator = getAnimator();
				if (animator == null)
					yield break;

				// IsName is given the full path: the layer name, a dot, then the state name. For a
				// layer called Base and the name Idle, it checks Base.Idle.
				string fullName = animator.GetLayerName(0) + "." + name;
				if (animator.GetCurrentAnimatorStateInfo(0).IsName(fullName))
					yield break;

				yield return null;
			}
		}

		public static IEnumerator WaitForLoopingState(GameObject go, string name, float loops)
		{
			Func<Animator> getAnimator = () => go == null ? null : go.GetComponent<Animator>();

			while (true)
			{
				Animator animator = getAnimator();
				if (animator == null)
					yield break;

				AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
				string fullName = animator.GetLayerName(0) + "." + name;
				// The whole part of normalizedTime counts finished loops, so loops 2 waits until
				// the named state has played through twice.
				if (info.IsName(fullName) && info.normalizedTime >= loops)
					yield break;

				yield return null;
			}
		}

		public static IEnumerator WaitForStateExit(this GameObject go, string name)
		{
			Func<Animator> getAnimator = () => go == null ? null : go.GetComponent<Animator>();

			while (true)
			{
				Animator animator = getAnimator();
				if (animator == null)
					yield break;

				string fullName = animator.GetLayerName(0) + "." + name;
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName(fullName))
					yield break;

				yield return null;
			}
		}

		public static IEnumerator WaitForSimpleAnimation(GameObject go)
		{
			Func<Animator> getAnimator = () => go == null ? null : go.GetComponent<Animator>();
			Animator animator = getAnimator();
			if (animator == null)
				yield break;

			animator.SetTrigger("play");

			// The first loop waits for the 'animation' state and the second for 'idle' after it.
			// Without the first loop, a check made before the trigger's transition begins would
			// already see 'idle' and end at once.
			while (true)
			{
				animator = getAnimator();
				if (animator == null)
					yield break;

				string animationName = animator.GetLayerName(0) + ".animation";
				if (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
					break;

				yield return null;
			}

			while (true)
			{
				animator = getAnimator();
				if (animator == null)
					yield break;

				string animationName = animator.GetLayerName(0) + ".idle";
				if (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
					break;

				yield return null;
			}
		}

		public static IEnumerator WaitForAnimateIn(this GameObject go)
		{
			Func<Animator> getAnimator = () => go == null ? null : go.GetComponent<Animator>();
			Animator animator = getAnimator();
			if (animator == null)
				yield break;

			animator.SetTrigger("AnimateIn");

			yield return WaitForState(go, "AnimateIn");
		}

		public static IEnumerator WaitForAnimateOut(this GameObject go)
		{
			Func<Animator> getAnimator = () => go == null ? null : go.GetComponent<Animator>();
			Animator animator = getAnimator();
			if (animator == null)
				yield break;

			animator.SetTrigger("AnimateOut");

			yield return WaitForState(go, "AnimateOut");
			// Waiting first for entry and then for exit means this returns only after the
			// AnimateOut state has both started and finished.
			yield return WaitForStateExit(go, "AnimateOut");
		}

		/// <summary>
		/// Spawns the prefab under owner, then waits while its ParticleSystem or any child system
		/// is still alive, and then destroys the copy. A prefab with no ParticleSystem on its root
		/// is destroyed on the first step.
		/// </summary>
		public static IEnumerator OneShotParticles(GameObject prefab, Transform owner, Vector3 localPosition)
		{
			if (prefab == null || owner == null)
				yield break;

			var go = GameObject.Instantiate(prefab) as GameObject;
			if (go == null)
				yield break;

			go.transform.parent        = owner;
			go.transform.localPosition = localPosition;
			go.SetLayerRecursivelyIfDefault(owner.gameObject.layer);

			var ps = go.GetComponent<ParticleSystem>();
			while (ps != null && ps.IsAlive(true))
				yield return null;

			GameObject.Destroy(go);
		}
	}
}
