using System;

namespace Dalrovik.Guts.MultiScenes
{
	/// <summary>
	/// Names one scene of a multi-scene. A scene's objects hang under one root GameObject named
	/// as the scene: MultiSceneController loads the scene additively, finds that root at the top
	/// of the hierarchy ("/" + name) and moves it under the multi-scene root.
	/// </summary>
	[Serializable]
	public class Scene
	{
		/// <summary>
		/// The level name given to Application.LoadLevelAdditiveAsync.
		/// </summary>
		public string name;
	}
}
