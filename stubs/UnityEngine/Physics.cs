// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
//
// Physics rule: there is no simulation and no geometry beyond spheres. A Collider is a sphere
// centred on its transform's world position, with radius 0.5 times the largest absolute axis of
// its lossyScale (a unit sphere or cube scaled with its object). Each frame, after FixedUpdate,
// every pair of enabled colliders on objects active in the hierarchy is tested when at least one
// is a trigger (isTrigger) and at least one has a Rigidbody on its object or an ancestor (Unity's
// rule); colliders sharing a GameObject or Rigidbody are not paired. A pair that overlaps now but
// did not last frame gets OnTriggerEnter, one that still overlaps gets OnTriggerStay; each side
// receives it with the other side's collider, on every MonoBehaviour of the collider's GameObject
// (and of the Rigidbody's, when that is another one), disabled ones included, as in Unity.
// Raycasts hit nothing; Rigidbody only stores values.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>How AddForce applies a force.</summary>
	public enum ForceMode
	{
		/// <summary>An instant change of momentum.</summary>
		Impulse = 1,
		/// <summary>A change of velocity over the physics step, whatever the mass.</summary>
		Acceleration = 5,
	}

	/// <summary>Smoothing of a rigidbody's motion.</summary>
	public enum RigidbodyInterpolation
	{
		/// <summary>Interpolates between physics steps.</summary>
		Interpolate = 1,
	}

	/// <summary>A collision shape: a sphere here (see the rule at the top of this file).</summary>
	public class Collider : Component
	{
		bool m_enabled = true;
		bool m_isTrigger;

		/// <summary>Whether the collider takes part in trigger tests and OverlapSphere.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>Whether this collider is a trigger (the scene's setting).</summary>
		public bool isTrigger
		{
			get { return m_isTrigger; }
			set { m_isTrigger = value; }
		}

		internal float Radius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return 0.5f * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal bool Live
		{
			get { return !m_destroyed && m_enabled && m_gameObject.activeInHierarchy; }
		}

		internal Rigidbody AttachedRigidbody
		{
			get { return FindUpward<Rigidbody>(false); }
		}
	}

	/// <summary>A physics body; its settings are stored, nothing is simulated.</summary>
	public class Rigidbody : Component
	{
		bool m_useGravity = true;
		bool m_isKinematic;
		float m_drag;
		float m_angularDrag = 0.05f;
		RigidbodyInterpolation m_interpolation;
		[System.NonSerialized]
		Vector3 m_velocity;

		/// <summary>Stored.</summary>
		public bool useGravity
		{
			get { return m_useGravity; }
			set { m_useGravity = value; }
		}

		/// <summary>Stored.</summary>
		public bool isKinematic
		{
			get { return m_isKinematic; }
			set { m_isKinematic = value; }
		}

		/// <summary>Stored.</summary>
		public float drag
		{
			get { return m_drag; }
			set { m_drag = value; }
		}

		/// <summary>Stored.</summary>
		public float angularDrag
		{
			get { return m_angularDrag; }
			set { m_angularDrag = value; }
		}

		/// <summary>Stored.</summary>
		public RigidbodyInterpolation interpolation
		{
			get { return m_interpolation; }
			set { m_interpolation = value; }
		}

		/// <summary>Adds a continuous force for one physics step of Time.fixedDeltaTime (mass 1) to the stored velocity.</summary>
		public void AddForce(Vector3 force)
		{
			m_velocity = m_velocity + force * Time.fixedDeltaTime;
		}

		/// <summary>Adds the force as mode says (mass 1) to the stored velocity.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_velocity = m_velocity + (mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force);
		}
	}

	/// <summary>A 2D collision shape; nothing creates 2D geometry here.</summary>
	public class Collider2D : Component
	{
	}

	/// <summary>Result of a 2D ray test.</summary>
	public struct RaycastHit2D
	{
		/// <summary>The collider hit: null, as nothing is ever hit.</summary>
		public Collider2D collider
		{
			get { return null; }
		}
	}

	/// <summary>Layer names and numbers.</summary>
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
		};

		/// <summary>
		/// The layer number of a name. Unity's built-in layers have their numbers; any other name is
		/// given the next free user layer (8 to 31) the first time it is asked for, as if the
		/// project's settings defined it; -1 once all are taken.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (layerName == null)
				return -1;
			if (s_layers.TryGetValue(layerName, out layer))
				return layer;
			int next = 8 + s_layers.Count - 5;
			if (next > 31)
				return -1;
			s_layers[layerName] = next;
			return next;
		}

		/// <summary>The bit mask of the named layers; a name without a layer adds no bit.</summary>
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}

	/// <summary>Physics queries and the trigger messages (see the rule at the top of this file).</summary>
	public static class Physics
	{
		static HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();

		/// <summary>(0, -9.81, 0).</summary>
		public static Vector3 gravity
		{
			get { return new Vector3(0f, -9.81f, 0f); }
		}

		/// <summary>False: there is no geometry to hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return false;
		}

		/// <summary>The enabled colliders on active objects whose sphere overlaps the given sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider collider in Lifetime.Colliders)
			{
				if (!collider.Live)
					continue;
				float reach = radius + collider.Radius;
				Vector3 d = collider.transform.position - position;
				if (Vector3.Dot(d, d) <= reach * reach)
					result.Add(collider);
			}
			return result.ToArray();
		}

		internal static void Simulate()
		{
			if (Lifetime.Colliders.Count < 2 && s_overlaps.Count == 0)
				return;
			List<Collider> colliders = new List<Collider>();
			foreach (Collider collider in Lifetime.Colliders)
			{
				if (collider.Live)
					colliders.Add(collider);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, bool)> events = new List<(Collider, Collider, bool)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider a = colliders[i];
				Rigidbody bodyA = a.AttachedRigidbody;
				Vector3 positionA = a.transform.position;
				float radiusA = a.Radius;
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (ReferenceEquals(a.m_gameObject, b.m_gameObject))
						continue;
					Rigidbody bodyB = b.AttachedRigidbody;
					if ((object)bodyA == null && (object)bodyB == null)
						continue;
					if ((object)bodyA != null && ReferenceEquals(bodyA, bodyB))
						continue;
					float reach = radiusA + b.Radius;
					Vector3 d = b.transform.position - positionA;
					if (Vector3.Dot(d, d) > reach * reach)
						continue;
					var pair = (a, b);
					now.Add(pair);
					events.Add((a, b, s_overlaps.Contains(pair)));
				}
			}
			s_overlaps = now;
			foreach ((Collider a, Collider b, bool stay) in events)
			{
				int message = stay ? Messages.OnTriggerStay : Messages.OnTriggerEnter;
				Send(a, b, message);
				Send(b, a, message);
			}
		}

		static void Send(Collider self, Collider other, int message)
		{
			if (self.m_destroyed || other.m_destroyed)
				return;
			object[] args = { other };
			GameObject go = self.m_gameObject;
			SendTo(go, message, args);
			Rigidbody body = self.AttachedRigidbody;
			if ((object)body != null && !ReferenceEquals(body.m_gameObject, go))
				SendTo(body.m_gameObject, message, args);
		}

		static void SendTo(GameObject go, int message, object[] args)
		{
			foreach (Component component in go.m_components.ToArray())
			{
				if (component is MonoBehaviour behaviour && behaviour.m_awoken && !behaviour.m_destroyed)
					Messages.Send(behaviour, message, args);
			}
		}

		internal static void Reset()
		{
			s_overlaps = new HashSet<(Collider, Collider)>();
		}
	}

	/// <summary>2D physics queries.</summary>
	public static class Physics2D
	{
		/// <summary>A hit with no collider: there are no 2D colliders to hit.</summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
		{
			return new RaycastHit2D();
		}
	}
}
