// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keys read by the game (Unity's values).</summary>
	public enum KeyCode
	{
		/// <summary>Escape (Android back).</summary>
		Escape = 27,
		/// <summary>Space bar.</summary>
		Space = 32,
		/// <summary>A.</summary>
		A = 97,
		/// <summary>D.</summary>
		D = 100,
		/// <summary>Right arrow.</summary>
		RightArrow = 275,
		/// <summary>Left arrow.</summary>
		LeftArrow = 276,
		/// <summary>Right shift.</summary>
		RightShift = 303,
		/// <summary>Left shift.</summary>
		LeftShift = 304,
	}

	/// <summary>Phase of a touch.</summary>
	public enum TouchPhase
	{
		/// <summary>The finger touched the screen.</summary>
		Began = 0,
		/// <summary>The finger moved.</summary>
		Moved = 1,
		/// <summary>The finger is down and still.</summary>
		Stationary = 2,
		/// <summary>The finger was lifted.</summary>
		Ended = 3,
		/// <summary>The system cancelled the touch.</summary>
		Canceled = 4,
	}

	/// <summary>One finger on the screen; the host or a test fills it in.</summary>
	public struct Touch
	{
		/// <summary>Id of the finger.</summary>
		public int fingerId { get; set; }

		/// <summary>Screen position in pixels.</summary>
		public Vector2 position { get; set; }

		/// <summary>What the finger is doing.</summary>
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Keyboard and touch state, set by the host or a test through EngineLoop.SetKey and
	/// SetTouches; there is no mouse. A key's Down edge holds for the one frame after the press.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_pendingDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];
		static bool s_multiTouchEnabled = true;

		/// <summary>True while the key is held.</summary>
		public static bool GetKey(KeyCode key)
		{
			return s_held.Contains(key);
		}

		/// <summary>True during the frame after the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return s_down.Contains(key);
		}

		/// <summary>Whether the mouse button is held: never, there is no mouse.</summary>
		public static bool GetMouseButton(int button)
		{
			return false;
		}

		/// <summary>Whether the mouse button was pressed this frame: never.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		/// <summary>Whether the mouse button was released this frame: never.</summary>
		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		/// <summary>Mouse position in screen pixels: always zero.</summary>
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		/// <summary>The current touches (only the first one while multiTouchEnabled is false).</summary>
		public static Touch[] touches
		{
			get
			{
				int count = touchCount;
				Touch[] result = new Touch[count];
				System.Array.Copy(s_touches, result, count);
				return result;
			}
		}

		/// <summary>Number of current touches.</summary>
		public static int touchCount
		{
			get { return s_multiTouchEnabled ? s_touches.Length : System.Math.Min(1, s_touches.Length); }
		}

		/// <summary>Whether more than one touch is reported.</summary>
		public static bool multiTouchEnabled
		{
			get { return s_multiTouchEnabled; }
			set { s_multiTouchEnabled = value; }
		}

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				if (s_held.Add(key))
					s_pendingDown.Add(key);
			}
			else
			{
				s_held.Remove(key);
			}
		}

		internal static void SetTouches(Touch[] touches)
		{
			s_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pendingDown);
			s_pendingDown.Clear();
		}

		internal static void EndFrame()
		{
			s_down.Clear();
		}

		internal static void Reset()
		{
			s_held.Clear();
			s_pendingDown.Clear();
			s_down.Clear();
			s_touches = new Touch[0];
			s_multiTouchEnabled = true;
		}
	}
}
