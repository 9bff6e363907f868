// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An object in the scene: a Transform, more components, an active flag and a layer.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal Transform m_transform;
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		int m_layer;

		/// <summary>Makes an active root GameObject with a Transform.</summary>
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Lifetime.Register(this);
		}

		/// <summary>Makes an active root GameObject with a Transform and the given components.</summary>
		public GameObject(string name, params Type[] components) : this(name)
		{
			if (components == null)
				return;
			foreach (Type type in components)
				AddComponent(type);
		}

		/// <summary>The Transform every GameObject has.</summary>
		public Transform transform
		{
			get { return m_transform; }
		}

		/// <summary>This object.</summary>
		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>Layer number, 0 to 31.</summary>
		public int layer
		{
			get { return m_layer; }
			set
			{
				if (value < 0 || value > 31)
				{
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
					return;
				}
				m_layer = value;
			}
		}

		/// <summary>The object's own active flag.</summary>
		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		/// <summary>True when this object and all its parents are active.</summary>
		public bool activeInHierarchy
		{
			get
			{
				GameObject go = this;
				while ((object)go != null)
				{
					if (!go.m_activeSelf)
						return false;
					Transform parent = go.m_transform.m_parent;
					go = (object)parent == null ? null : parent.m_gameObject;
				}
				return true;
			}
		}

		/// <summary>
		/// Sets the active flag. Becoming active in the hierarchy runs Awake on components that
		/// have not had it; becoming inactive stops their engine coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			Lifetime.ActiveChanged(this, wasActive);
		}

		/// <summary>The first component of type T, or null.</summary>
		public T GetComponent<T>()
		{
			foreach (Component component in m_components)
			{
				if (component is T found && !component.m_destroyed)
					return found;
			}
			return default(T);
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component) && !component.m_destroyed)
					return component;
			}
			return null;
		}

		/// <summary>All components of type T on this object.</summary>
		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component component in m_components)
			{
				if (component is T found && !component.m_destroyed)
					result.Add(found);
			}
			return result.ToArray();
		}

		/// <summary>
		/// The first component of type T on this object or a descendant, depth first, looking only
		/// at objects active in the hierarchy.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			return FindInActiveTree<T>(this);
		}

		static T FindInActiveTree<T>(GameObject go)
		{
			T found = go.GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in go.m_transform.m_children)
			{
				if (!child.m_gameObject.m_activeSelf)
					continue;
				found = FindInActiveTree<T>(child.m_gameObject);
				if (found != null)
					return found;
			}
			return default(T);
		}

		/// <summary>
		/// Every component of type T on this object and its descendants, depth first, skipping
		/// objects that are not active in the hierarchy.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> result = new List<T>();
			if (activeInHierarchy)
				CollectInActiveTree(this, result);
			return result.ToArray();
		}

		static void CollectInActiveTree<T>(GameObject go, List<T> result)
		{
			foreach (Component component in go.m_components)
			{
				if (component is T found && !component.m_destroyed)
					result.Add(found);
			}
			foreach (Transform child in go.m_transform.m_children)
			{
				if (child.m_gameObject.m_activeSelf)
					CollectInActiveTree(child.m_gameObject, result);
			}
		}

		/// <summary>
		/// Adds a new component of type T (and first any component its [RequireComponent] names).
		/// Awake runs at once when the object is active in the hierarchy, else when it becomes so;
		/// Start runs before the component's first Update.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>As AddComponent&lt;T&gt;(), for a type known at run time.</summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
			{
				Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!");
				return null;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (require.m_type != null && GetComponent(require.m_type) == null)
					AddComponent(require.m_type);
			}
			if (type == typeof(RectTransform))
				return ReplaceTransform();
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			Lifetime.Register(component);
			if (activeInHierarchy)
				Lifetime.Awake(component);
			return component;
		}

		/// <summary>Replaces the plain Transform with a RectTransform, as Unity does for UI objects.</summary>
		RectTransform ReplaceTransform()
		{
			RectTransform rect = m_transform as RectTransform;
			if ((object)rect != null)
				return rect;
			rect = new RectTransform();
			rect.CopyFrom(m_transform);
			m_transform.m_destroyed = true;
			m_components[m_components.IndexOf(m_transform)] = rect;
			rect.m_gameObject = this;
			m_transform = rect;
			return rect;
		}

		internal void Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
		}

		/// <summary>
		/// Finds an active GameObject by name, or by a path of names ("a/b"; "/a/b" starts at a root
		/// object). Null when none matches.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in Lifetime.GameObjects)
				{
					if (!go.m_destroyed && go.name == name && go.activeInHierarchy)
						return go;
				}
				return null;
			}
			bool rooted = name.StartsWith("/", StringComparison.Ordinal);
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Lifetime.GameObjects)
			{
				if (go.m_destroyed || go.name != parts[0])
					continue;
				if (rooted && (object)go.m_transform.m_parent != null)
					continue;
				GameObject found = FindPath(go, parts, 1);
				if ((object)found != null && found.activeInHierarchy)
					return found;
			}
			return null;
		}

		static GameObject FindPath(GameObject go, string[] parts, int index)
		{
			if (index == parts.Length)
				return go;
			foreach (Transform child in go.m_transform.m_children)
			{
				if (child.m_gameObject.name != parts[index])
					continue;
				GameObject found = FindPath(child.m_gameObject, parts, index + 1);
				if ((object)found != null && found.activeInHierarchy)
					return found;
			}
			return null;
		}
	}
}
