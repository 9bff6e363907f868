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
	/// Keyboard, mouse and touch state, set by the host or a test through EngineLoop.SetKey,
	/// SetMouse and SetTouches. The Down/Up edges hold for the one frame after the change.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_pendingDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static bool s_mouseHeld;
		static bool s_mousePendingDown;
		static bool s_mousePendingUp;
		static bool s_mouseDown;
		static bool s_mouseUp;
		static Vector3 s_mousePosition;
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

		/// <summary>True while the mouse button is held (only button 0 exists here).</summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_mouseHeld;
		}

		/// <summary>True during the frame after the mouse button was pressed.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_mouseDown;
		}

		/// <summary>True during the frame after the mouse button was released.</summary>
		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_mouseUp;
		}

		/// <summary>Mouse position in screen pixels.</summary>
		public static Vector3 mousePosition
		{
			get { return s_mousePosition; }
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

		internal static void SetMouse(Vector3 position, bool button0)
		{
			s_mousePosition = position;
			if (button0 && !s_mouseHeld)
				s_mousePendingDown = true;
			if (!button0 && s_mouseHeld)
				s_mousePendingUp = true;
			s_mouseHeld = button0;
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
			s_mouseDown = s_mousePendingDown;
			s_mouseUp = s_mousePendingUp;
			s_mousePendingDown = false;
			s_mousePendingUp = false;
		}

		internal static void EndFrame()
		{
			s_down.Clear();
			s_mouseDown = false;
			s_mouseUp = false;
		}

		internal static void Reset()
		{
			s_held.Clear();
			s_pendingDown.Clear();
			s_down.Clear();
			s_mouseHeld = false;
			s_mousePendingDown = false;
			s_mousePendingUp = false;
			s_mouseDown = false;
			s_mouseUp = false;
			s_mousePosition = Vector3.zero;
			s_touches = new Touch[0];
			s_multiTouchEnabled = true;
		}
	}
}
