// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of the game's scripts. The engine calls their messages by name (Awake, Start, Update,
	/// FixedUpdate, LateUpdate, OnDestroy, the application and trigger messages), private and
	/// virtual ones included.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		internal Action m_update;
		internal Action m_fixedUpdate;
		internal Action m_lateUpdate;

		/// <summary>
		/// Starts the coroutine method of that name (an IEnumerator method with no parameter). It
		/// runs at once up to its first yield, then resumes once a frame after Update.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return EngineCoroutines.Start(this, methodName, null, false);
		}

		/// <summary>As StartCoroutine(methodName), passing value as the method's one argument.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return EngineCoroutines.Start(this, methodName, value, true);
		}

		/// <summary>Calls the method of that name (no parameters) time seconds of game time from now.</summary>
		public void Invoke(string methodName, float time)
		{
			EngineCoroutines.Invoke(this, methodName, time);
		}
	}

	/// <summary>A running engine coroutine, as StartCoroutine returns it.</summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal Coroutine m_waitingFor;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}
	}

	/// <summary>Engine coroutines and Invoke calls, ticked once a frame after Update.</summary>
	internal static class EngineCoroutines
	{
		struct PendingInvoke
		{
			public MonoBehaviour owner;
			public MethodInfo method;
			public float due;
		}

		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();

		internal static Coroutine Start(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo method = Messages.FindByName(owner.GetType(), methodName, hasValue ? 1 : 0);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)method.Invoke(owner, hasValue ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			Coroutine coroutine = new Coroutine(owner, routine);
			Advance(coroutine);
			if (!coroutine.m_done)
				s_coroutines.Add(coroutine);
			return coroutine;
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			MethodInfo method = Messages.FindByName(owner.GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			s_invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + time });
		}

		/// <summary>Runs the coroutine until it yields something that means "wait".</summary>
		static void Advance(Coroutine coroutine)
		{
			while (true)
			{
				if (coroutine.m_waitingFor != null)
				{
					if (!coroutine.m_waitingFor.m_done)
						return;
					coroutine.m_waitingFor = null;
				}
				IEnumerator top = coroutine.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					coroutine.m_done = true;
					return;
				}
				if (!moved)
				{
					coroutine.m_stack.Pop();
					if (coroutine.m_stack.Count == 0)
					{
						coroutine.m_done = true;
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					coroutine.m_stack.Push(nested);
					continue;
				}
				if (current is Coroutine other)
				{
					coroutine.m_waitingFor = other;
					continue;
				}
				// Anything else (null, a bool, a project routine...) waits one frame.
				return;
			}
		}

		internal static void Tick()
		{
			if (s_coroutines.Count > 0)
			{
				Coroutine[] snapshot = s_coroutines.ToArray();
				foreach (Coroutine coroutine in snapshot)
				{
					if (coroutine.m_done)
						continue;
					if (coroutine.m_owner.m_destroyed || !coroutine.m_owner.m_gameObject.activeInHierarchy)
					{
						coroutine.m_done = true;
						continue;
					}
					Advance(coroutine);
				}
				s_coroutines.RemoveAll(c => c.m_done);
			}
			if (s_invokes.Count > 0)
			{
				PendingInvoke[] snapshot = s_invokes.ToArray();
				s_invokes.RemoveAll(i => i.due <= Time.time || i.owner.m_destroyed);
				foreach (PendingInvoke pending in snapshot)
				{
					if (pending.due <= Time.time && !pending.owner.m_destroyed)
						Messages.Invoke(pending.owner, pending.method, null);
				}
			}
		}

		/// <summary>Stops the coroutines of behaviours on go and its descendants (deactivation).</summary>
		internal static void StopIn(GameObject go)
		{
			foreach (Coroutine coroutine in s_coroutines)
			{
				if (!coroutine.m_done && coroutine.m_owner.transform.IsChildOf(go.m_transform))
					coroutine.m_done = true;
			}
		}

		internal static void Reset()
		{
			s_coroutines.Clear();
			s_invokes.Clear();
		}
	}
}
