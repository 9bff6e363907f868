// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>A listener with no argument.</summary>
	public delegate void UnityAction();

	/// <summary>A listener with one argument.</summary>
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Base of the UI events: a list of runtime listeners.</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		internal readonly List<Delegate> m_listeners = new List<Delegate>();

		/// <summary>Removes every listener added with AddListener.</summary>
		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}
	}

	/// <summary>An event whose listeners take no argument.</summary>
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		/// <summary>Adds a listener (the same one twice is called twice).</summary>
		public void AddListener(UnityAction call)
		{
			m_listeners.Add(call);
		}

		/// <summary>Removes every registration of the listener.</summary>
		public void RemoveListener(UnityAction call)
		{
			m_listeners.RemoveAll(d => d.Equals(call));
		}

		/// <summary>Calls the listeners in the order they were added.</summary>
		public void Invoke()
		{
			foreach (Delegate listener in m_listeners.ToArray())
				((UnityAction)listener)();
		}
	}

	/// <summary>An event whose listeners take one argument.</summary>
	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>Adds a listener (the same one twice is called twice).</summary>
		public void AddListener(UnityAction<T0> call)
		{
			m_listeners.Add(call);
		}

		/// <summary>Calls the listeners in the order they were added.</summary>
		public void Invoke(T0 arg0)
		{
			foreach (Delegate listener in m_listeners.ToArray())
				((UnityAction<T0>)listener)(arg0);
		}
	}
}
