// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Options of BroadcastMessage.</summary>
	public enum SendMessageOptions
	{
		/// <summary>No error when no component has the method.</summary>
		DontRequireReceiver = 1,
	}

	/// <summary>Base of everything attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;

		/// <summary>The GameObject this component is attached to.</summary>
		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		/// <summary>The Transform of this component's GameObject.</summary>
		public Transform transform
		{
			get { return m_gameObject.m_transform; }
		}

		/// <summary>The Collider on this GameObject, or null (Unity 4 shortcut).</summary>
		public Collider collider
		{
			get { return m_gameObject.GetComponent<Collider>(); }
		}

		/// <summary>The Renderer on this GameObject, or null (Unity 4 shortcut).</summary>
		public Renderer renderer
		{
			get { return m_gameObject.GetComponent<Renderer>(); }
		}

		/// <summary>The Camera on this GameObject, or null (Unity 4 shortcut).</summary>
		public Camera camera
		{
			get { return m_gameObject.GetComponent<Camera>(); }
		}

		/// <summary>The first component of type T on this GameObject, or null.</summary>
		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		/// <summary>All components of the given type on this GameObject.</summary>
		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			foreach (Component component in m_gameObject.m_components)
			{
				if (type.IsInstanceOfType(component) && !component.m_destroyed)
					result.Add(component);
			}
			return result.ToArray();
		}

		/// <summary>As GameObject.GetComponentInChildren: this object included, active objects only.</summary>
		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		/// <summary>As GameObject.GetComponentsInChildren: this object included, active objects only.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		/// <summary>
		/// The first component of type T on this GameObject or its nearest ancestor, looking only at
		/// objects active in the hierarchy (as Unity 4).
		/// </summary>
		public T GetComponentInParent<T>()
		{
			return FindUpward<T>(true);
		}

		/// <summary>
		/// The first component of type T on this GameObject or its nearest ancestor; activeOnly
		/// passes over objects not active in the hierarchy.
		/// </summary>
		internal T FindUpward<T>(bool activeOnly)
		{
			for (Transform t = m_gameObject.m_transform; (object)t != null; t = t.m_parent)
			{
				if (activeOnly && !t.m_gameObject.activeInHierarchy)
					continue;
				T found = t.m_gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		/// <summary>
		/// Calls the method methodName (with parameter, or with no arguments when it takes none) on
		/// every MonoBehaviour of this GameObject and its descendants that are active in the
		/// hierarchy, disabled ones included.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (MonoBehaviour receiver in m_gameObject.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!receiver.m_destroyed)
					Messages.SendByName(receiver, methodName, parameter);
			}
		}

		/// <summary>Called by the engine just before the component's Awake message.</summary>
		internal virtual void OnEngineAwake()
		{
		}
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		/// <summary>
		/// Whether the component is enabled; a disabled MonoBehaviour gets no Start, Update,
		/// FixedUpdate or LateUpdate.
		/// </summary>
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>True when enabled and the GameObject is active in the hierarchy.</summary>
		public bool isActiveAndEnabled
		{
			get { return m_enabled && (object)m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
