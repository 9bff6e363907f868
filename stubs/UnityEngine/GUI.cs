// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
namespace UnityEngine
{
	/// <summary>Immediate-mode debug UI; nothing is drawn.</summary>
	public static class GUI
	{
		/// <summary>Draws nothing.</summary>
		public static void Label(Rect position, string text)
		{
		}
	}

	/// <summary>Immediate-mode debug UI with automatic layout; nothing is drawn or clicked.</summary>
	public static class GUILayout
	{
		/// <summary>False: nothing is ever clicked.</summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}
	}

	/// <summary>A layout option of GUILayout.</summary>
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}
}
