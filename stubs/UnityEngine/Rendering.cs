// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Fog falloff.</summary>
	public enum FogMode
	{
		/// <summary>Exponential squared fog.</summary>
		ExponentialSquared = 3,
	}

	/// <summary>How a Canvas is drawn.</summary>
	public enum RenderMode
	{
		/// <summary>The canvas is an object in the world.</summary>
		WorldSpace = 2,
	}

	/// <summary>A material: its values are stored by name.</summary>
	public class Material : Object
	{
		[System.NonSerialized]
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		[System.NonSerialized]
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		[System.NonSerialized]
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		int m_renderQueue = 2000;

		internal Material()
		{
		}

		/// <summary>A new material holding a copy of the source's values.</summary>
		public Material(Material source)
		{
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_renderQueue = source.m_renderQueue;
		}

		/// <summary>Draw order (default 2000, geometry).</summary>
		public int renderQueue
		{
			get { return m_renderQueue; }
			set { m_renderQueue = value; }
		}

		/// <summary>The "_Color" colour (default white).</summary>
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		/// <summary>Stores a float.</summary>
		public void SetFloat(string name, float value)
		{
			m_floats[name] = value;
		}

		/// <summary>The stored float, or 0.</summary>
		public float GetFloat(string name)
		{
			float value;
			return m_floats.TryGetValue(name, out value) ? value : 0f;
		}

		/// <summary>Stores a colour.</summary>
		public void SetColor(string name, Color value)
		{
			m_colors[name] = value;
		}

		/// <summary>The stored colour, or white.</summary>
		public Color GetColor(string name)
		{
			Color value;
			return m_colors.TryGetValue(name, out value) ? value : Color.white;
		}

		/// <summary>Stores a texture offset.</summary>
		public void SetTextureOffset(string name, Vector2 offset)
		{
			m_offsets[name] = offset;
		}
	}

	/// <summary>Draws an object; holds its material.</summary>
	public class Renderer : Component
	{
		bool m_enabled = true;
		[System.NonSerialized]
		Material m_material;

		/// <summary>Whether the object is drawn.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>This renderer's own material (made on first use).</summary>
		public Material material
		{
			get
			{
				if (m_material == null)
					m_material = new Material();
				return m_material;
			}
		}
	}

	/// <summary>A particle effect; no particles are simulated, so it is never alive.</summary>
	public class ParticleSystem : Component
	{
		bool m_enableEmission = true;
		float m_duration = 5f;

		/// <summary>Stored.</summary>
		public bool enableEmission
		{
			get { return m_enableEmission; }
			set { m_enableEmission = value; }
		}

		/// <summary>Length of the effect in seconds (default 5).</summary>
		public float duration
		{
			get { return m_duration; }
		}

		/// <summary>False: no particles are ever alive.</summary>
		public bool IsAlive(bool withChildren)
		{
			return false;
		}
	}

	/// <summary>Scene lighting settings; stored only.</summary>
	public static class RenderSettings
	{
		/// <summary>Stored.</summary>
		public static bool fog { get; set; }
		/// <summary>Stored.</summary>
		public static Color fogColor { get; set; }
		/// <summary>Stored.</summary>
		public static FogMode fogMode { get; set; }
		/// <summary>Stored.</summary>
		public static float fogDensity { get; set; }
		/// <summary>Stored.</summary>
		public static float fogStartDistance { get; set; }
		/// <summary>Stored.</summary>
		public static float fogEndDistance { get; set; }
		/// <summary>Stored.</summary>
		public static Color ambientLight { get; set; }
		/// <summary>Stored.</summary>
		public static Material skybox { get; set; }
		/// <summary>Stored.</summary>
		public static float haloStrength { get; set; }
		/// <summary>Stored.</summary>
		public static float flareStrength { get; set; }
		/// <summary>Stored.</summary>
		public static float flareFadeSpeed { get; set; }
	}

	/// <summary>Editor drawing aids; nothing is drawn.</summary>
	public static class Gizmos
	{
		/// <summary>Stored.</summary>
		public static Color color { get; set; }
		/// <summary>Stored.</summary>
		public static Matrix4x4 matrix { get; set; }

		/// <summary>Draws nothing.</summary>
		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		/// <summary>Draws nothing.</summary>
		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}

	/// <summary>
	/// A perspective camera looking along its transform's forward (+z). The viewport goes from
	/// (0, 0) at the bottom left to (1, 1) at the top right; a viewport or screen point's z is the
	/// distance along forward. aspect is Screen.width / Screen.height.
	/// </summary>
	public class Camera : Behaviour
	{
		const float NearClipPlane = 0.3f;

		float m_fieldOfView = 60f;
		int m_cullingMask = -1;

		/// <summary>The first enabled camera on an active object (there are no tags here), or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Lifetime.GameObjects)
				{
					if (go.m_destroyed)
						continue;
					Camera camera = go.GetComponent<Camera>();
					if ((object)camera != null && camera.isActiveAndEnabled)
						return camera;
				}
				return null;
			}
		}

		/// <summary>Vertical field of view in degrees (default 60).</summary>
		public float fieldOfView
		{
			get { return m_fieldOfView; }
			set { m_fieldOfView = value; }
		}

		/// <summary>Layers drawn (default all).</summary>
		public int cullingMask
		{
			get { return m_cullingMask; }
		}

		/// <summary>Width over height of the screen.</summary>
		public float aspect
		{
			get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
		}

		float HalfHeight
		{
			get { return Mathf.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		/// <summary>A world point in viewport coordinates (z: distance along forward).</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (local.z == 0f)
				return new Vector3(0.5f, 0.5f, 0f);
			float h = HalfHeight;
			return new Vector3(
				0.5f + 0.5f * local.x / (local.z * h * aspect),
				0.5f + 0.5f * local.y / (local.z * h),
				local.z);
		}

		/// <summary>A viewport point (z: distance along forward) in world coordinates.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight;
			Vector3 local = new Vector3(
				(position.x - 0.5f) * 2f * position.z * h * aspect,
				(position.y - 0.5f) * 2f * position.z * h,
				position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>A screen point in pixels (z: distance along forward) in world coordinates.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position, position.z));
		}

		/// <summary>The ray from the near plane through a screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(ScreenToViewport(position, NearClipPlane));
			return new Ray(origin, origin - transform.position);
		}

		static Vector3 ScreenToViewport(Vector3 position, float z)
		{
			return new Vector3(
				Screen.width == 0 ? 0f : position.x / Screen.width,
				Screen.height == 0 ? 0f : position.y / Screen.height,
				z);
		}
	}

	/// <summary>The root of a UI; its settings are stored.</summary>
	public class Canvas : Behaviour
	{
		RenderMode m_renderMode;
		Camera m_worldCamera;

		/// <summary>How the canvas is drawn (default screen space, 0).</summary>
		public RenderMode renderMode
		{
			get { return m_renderMode; }
			set { m_renderMode = value; }
		}

		/// <summary>The camera of a world-space canvas.</summary>
		public Camera worldCamera
		{
			get { return m_worldCamera; }
			set { m_worldCamera = value; }
		}
	}

	/// <summary>Draws a UI element; holds its alpha.</summary>
	public class CanvasRenderer : Component
	{
		float m_alpha = 1f;

		/// <summary>Sets the alpha (fades).</summary>
		public void SetAlpha(float alpha)
		{
			m_alpha = alpha;
		}

		/// <summary>The alpha (default 1).</summary>
		public float GetAlpha()
		{
			return m_alpha;
		}
	}

	/// <summary>Hears the scene's audio; a marker here.</summary>
	public class AudioListener : Behaviour
	{
	}
}
