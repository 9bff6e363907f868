// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null and converts to
	/// false, as in Unity.
	/// </summary>
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;
		internal bool m_dying;

		/// <summary>The object's name; a component shares its GameObject's name.</summary>
		public string name
		{
			get
			{
				Component component = this as Component;
				if (component != null && (object)component.m_gameObject != null)
					return component.m_gameObject.name;
				return m_name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && (object)component.m_gameObject != null)
					component.m_gameObject.name = value;
				else
					m_name = value ?? "";
			}
		}

		/// <summary>
		/// Destroys obj at the end of the current frame (or of the next EngineLoop.Step when called
		/// between frames): OnDestroy runs, then the object compares equal to null. A GameObject
		/// takes its children and components with it.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys obj at the end of the first frame that ends t seconds of game time from now.</summary>
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_destroyed)
				return;
			Lifetime.QueueDestroy(obj, Time.time + t);
		}

		/// <summary>Destroys obj at once, running OnDestroy.</summary>
		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed)
				return;
			Lifetime.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root GameObject when Application.LoadLevel loads another level.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if ((object)component != null)
				go = component.m_gameObject;
			if ((object)go != null)
				go.m_transform.Root.m_gameObject.m_dontDestroyOnLoad = true;
		}

		/// <summary>
		/// Clones original. A GameObject (or a component, whose GameObject is cloned) is copied
		/// with its children and components; references inside the copied tree point at the copies.
		/// A ScriptableObject is copied field by field. The clone is named "name(Clone)".
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		/// <summary>As Instantiate(original), with the clone placed at position and rotation.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, true, position, rotation);
		}

		/// <summary>True when both are null or destroyed, or both are the same live object.</summary>
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed;
			bool yNull = (object)y == null || y.m_destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		/// <summary>Negation of ==.</summary>
		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		/// <summary>False for null and for a destroyed object.</summary>
		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.m_destroyed;
		}

		/// <summary>Same rule as ==.</summary>
		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
				return false;
			return this == o;
		}

		/// <summary>Identity hash.</summary>
		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>"name (Type.FullName)", as Unity.</summary>
		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	/// <summary>A data asset that lives outside any GameObject.</summary>
	public class ScriptableObject : Object
	{
	}
}
