// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
//
// There are no animator controller assets, so this rule decides the current state of an
// Animator (layer 0, named "Base Layer"; IsName accepts "Base Layer.X" or "X"):
//  1. A new Animator is in state "Idle".
//  2. Every state lasts one cycle of 1 second: each frame, while the Animator is enabled and its
//     GameObject active, the state's time grows by Time.unscaledDeltaTime * speed (unscaled, as a
//     UI animator set to unscaled time, so paused menus still finish; speed 0 freezes it).
//     normalizedTime is that time over the 1 s length (AnimatorStateInfo.length is 1).
//  3. SetTrigger(X) enters state X at once, with normalizedTime 0.
//  4. A state that someone waits for is reachable: when AnimatorStateInfo.IsName(Y) answers false,
//     Y is noted as wanted (for this and the next frame). When a state's cycle ends, the Animator
//     enters the wanted state if there is one; otherwise a state other than "Idle" returns to
//     "Idle", and "Idle" plays on.
//  5. SetBool, SetInteger and speed are stored; bools and ints do not move states.
// So: WaitForAnimateIn ends at once (the trigger enters AnimateIn); WaitForAnimateOut ends 1 s
// after its trigger (AnimateOut, then Idle); WaitForState(Y) ends within one cycle of the current
// state; WaitForStateExit(Y) ends at once if Y is not current, else when its cycle ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The current state of an Animator layer, as GetCurrentAnimatorStateInfo returns it.</summary>
	public struct AnimatorStateInfo
	{
		readonly Animator m_animator;
		readonly string m_name;
		readonly float m_normalizedTime;

		internal AnimatorStateInfo(Animator animator, string name, float normalizedTime)
		{
			m_animator = animator;
			m_name = name;
			m_normalizedTime = normalizedTime;
		}

		/// <summary>
		/// True when the state is called name ("Base Layer.X" or "X"). A false answer marks name as
		/// wanted, so the Animator goes there when the current cycle ends (see the rule above).
		/// </summary>
		public bool IsName(string name)
		{
			string shortName = Animator.ShortName(name);
			if (shortName == m_name)
				return true;
			if ((object)m_animator != null)
				m_animator.Want(shortName);
			return false;
		}

		/// <summary>Time in the state in cycles: the integer part counts completed cycles.</summary>
		public float normalizedTime
		{
			get { return m_normalizedTime; }
		}

		/// <summary>Length of one cycle in seconds (always 1).</summary>
		public float length
		{
			get { return Animator.StateLength; }
		}
	}

	/// <summary>
	/// Plays states by the rule written at the top of this file; parameters are stored.
	/// </summary>
	public class Animator : Behaviour
	{
		internal const float StateLength = 1f;
		const string LayerName = "Base Layer";
		const string DefaultState = "Idle";

		[NonSerialized]
		string m_state = DefaultState;
		[NonSerialized]
		float m_stateTime;
		[NonSerialized]
		string m_wanted;
		[NonSerialized]
		int m_wantedFrame = -10;
		[NonSerialized]
		float m_speed = 1f;
		[NonSerialized]
		readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

		/// <summary>Playback speed (1 normal, 0 frozen).</summary>
		public float speed
		{
			get { return m_speed; }
			set { m_speed = value; }
		}

		/// <summary>Stores a bool parameter.</summary>
		public void SetBool(string name, bool value)
		{
			m_parameters[name] = value;
		}

		/// <summary>Stores an int parameter.</summary>
		public void SetInteger(string name, int value)
		{
			m_parameters[name] = value;
		}

		/// <summary>Enters the state named after the trigger at once.</summary>
		public void SetTrigger(string name)
		{
			Enter(name);
		}

		/// <summary>"Base Layer" for layer 0.</summary>
		public string GetLayerName(int layerIndex)
		{
			return layerIndex == 0 ? LayerName : "Layer " + layerIndex;
		}

		/// <summary>The current state of the layer (only layer 0 exists).</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(this, m_state, m_stateTime / StateLength);
		}

		internal static string ShortName(string name)
		{
			if (name != null && name.StartsWith(LayerName + ".", StringComparison.Ordinal))
				return name.Substring(LayerName.Length + 1);
			return name;
		}

		internal void Want(string state)
		{
			m_wanted = state;
			m_wantedFrame = Time.frameCount;
		}

		void Enter(string state)
		{
			m_state = state;
			m_stateTime = 0f;
		}

		void Tick()
		{
			float before = m_stateTime / StateLength;
			m_stateTime += Time.unscaledDeltaTime * Mathf.Max(0f, m_speed);
			float after = m_stateTime / StateLength;
			if (Math.Floor(after) <= Math.Floor(before))
				return;
			bool wanted = m_wanted != null && m_wantedFrame >= Time.frameCount - 1 && m_wanted != m_state;
			if (wanted)
			{
				string next = m_wanted;
				m_wanted = null;
				Enter(next);
			}
			else if (m_state != DefaultState)
			{
				Enter(DefaultState);
			}
		}

		/// <summary>Advances every enabled Animator on an active object (once a frame, after Update).</summary>
		internal static void TickAll()
		{
			// Tick runs no game code, so the list cannot change meanwhile.
			foreach (Animator animator in Lifetime.Animators)
			{
				if (!animator.m_destroyed && animator.m_enabled && animator.m_gameObject.activeInHierarchy)
					animator.Tick();
			}
		}
	}
}
