// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The live objects, Awake on activation, and destruction (deferred or immediate).
	/// </summary>
	internal static class Lifetime
	{
		struct PendingDestroy
		{
			public Object target;
			public float due;
		}

		static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Animator> s_animators = new List<Animator>();
		static readonly List<Collider> s_colliders = new List<Collider>();
		static readonly List<PendingDestroy> s_pending = new List<PendingDestroy>();
		static bool s_dirty;

		/// <summary>Live GameObjects in creation order (may hold destroyed ones until the end of the frame).</summary>
		internal static List<GameObject> GameObjects
		{
			get { return s_gameObjects; }
		}

		internal static List<MonoBehaviour> Behaviours
		{
			get { return s_behaviours; }
		}

		internal static List<Animator> Animators
		{
			get { return s_animators; }
		}

		internal static List<Collider> Colliders
		{
			get { return s_colliders; }
		}

		internal static void Register(GameObject go)
		{
			s_gameObjects.Add(go);
		}

		internal static void Register(Component component)
		{
			if (component is MonoBehaviour behaviour)
			{
				Messages.Bind(behaviour);
				s_behaviours.Add(behaviour);
			}
			else if (component is Animator animator)
				s_animators.Add(animator);
			else if (component is Collider collider)
				s_colliders.Add(collider);
		}

		/// <summary>Runs Awake once on a component whose GameObject is active in the hierarchy.</summary>
		internal static void Awake(Component component)
		{
			if (component.m_awoken || component.m_destroyed)
				return;
			component.m_awoken = true;
			component.OnEngineAwake();
			if (component is MonoBehaviour behaviour)
				Messages.Send(behaviour, Messages.Awake, null);
		}

		/// <summary>
		/// Called after go's active flag or parent changed: Awake for what became active, coroutines
		/// stopped for what became inactive.
		/// </summary>
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool isActive = go.activeInHierarchy;
			if (isActive && !wasActive)
				AwakeTree(go);
			else if (wasActive && !isActive)
				EngineCoroutines.StopIn(go);
		}

		static void AwakeTree(GameObject go)
		{
			foreach (Component component in go.m_components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				Awake(component);
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				if (child.m_gameObject.activeInHierarchy)
					AwakeTree(child.m_gameObject);
			}
		}

		internal static void QueueDestroy(Object target, float due)
		{
			s_pending.Add(new PendingDestroy { target = target, due = due });
		}

		/// <summary>Destroys what is due at the current game time, including what OnDestroy queues meanwhile.</summary>
		internal static void ProcessDestroys()
		{
			while (true)
			{
				List<Object> due = null;
				for (int i = s_pending.Count - 1; i >= 0; i--)
				{
					if (s_pending[i].due <= Time.time || s_pending[i].target.m_destroyed)
					{
						if (due == null)
							due = new List<Object>();
						due.Add(s_pending[i].target);
						s_pending.RemoveAt(i);
					}
				}
				if (due == null)
					return;
				for (int i = due.Count - 1; i >= 0; i--)
					DestroyNow(due[i]);
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (target.m_destroyed || target.m_dying)
				return;
			if (target is GameObject go)
			{
				DestroyGameObject(go);
			}
			else if (target is Component component)
			{
				if (component is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
					return;
				}
				component.m_dying = true;
				if (component.m_awoken && component is MonoBehaviour behaviour)
					Messages.Send(behaviour, Messages.OnDestroy, null);
				component.m_destroyed = true;
				component.m_gameObject.m_components.Remove(component);
				s_dirty = true;
			}
			else
			{
				target.m_destroyed = true;
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			// Marked dying first, so a second Destroy of anything in the tree from OnDestroy is
			// ignored; OnDestroy runs while everything still compares as alive.
			foreach (GameObject node in tree)
				node.m_dying = true;
			foreach (GameObject node in tree)
			{
				foreach (Component component in node.m_components.ToArray())
				{
					component.m_dying = true;
					if (component.m_awoken && !component.m_destroyed && component is MonoBehaviour behaviour)
						Messages.Send(behaviour, Messages.OnDestroy, null);
				}
			}
			foreach (GameObject node in tree)
			{
				node.m_destroyed = true;
				foreach (Component component in node.m_components)
					component.m_destroyed = true;
			}
			Transform parent = go.m_transform.m_parent;
			if ((object)parent != null)
			{
				parent.m_children.Remove(go.m_transform);
				go.m_transform.m_parent = null;
			}
			s_dirty = true;
		}

		static void CollectTree(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.m_transform.m_children)
				CollectTree(child.m_gameObject, result);
		}

		/// <summary>Drops destroyed objects from the lists (once a frame).</summary>
		internal static void Compact()
		{
			if (!s_dirty)
				return;
			s_dirty = false;
			s_gameObjects.RemoveAll(o => o.m_destroyed);
			s_behaviours.RemoveAll(o => o.m_destroyed);
			s_animators.RemoveAll(o => o.m_destroyed);
			s_colliders.RemoveAll(o => o.m_destroyed);
		}

		/// <summary>Destroys every live GameObject at once (roots first), running OnDestroy.</summary>
		internal static void DestroyAll()
		{
			foreach (GameObject go in s_gameObjects.ToArray())
			{
				if (!go.m_destroyed && (object)go.m_transform.m_parent == null)
					DestroyNow(go);
			}
			foreach (GameObject go in s_gameObjects.ToArray())
			{
				if (!go.m_destroyed)
					DestroyNow(go);
			}
			s_pending.Clear();
			s_dirty = true;
			Compact();
		}

		/// <summary>Destroys the root GameObjects not marked DontDestroyOnLoad (Application.LoadLevel).</summary>
		internal static void DestroyForLevelLoad()
		{
			foreach (GameObject go in s_gameObjects.ToArray())
			{
				if (!go.m_destroyed && (object)go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
					DestroyNow(go);
			}
		}
	}
}
