using UnityEngine;

namespace Dalrovik.Guts.Messages
{
	/// <summary>
	/// Sent by MultiSceneController after the new multi-scene root has been started.
	/// </summary>
	public class MultiSceneLoadedMessage : Message
	{
		/// <summary>
		/// The multi-scene root that holds the loaded scenes.
		/// </summary>
		public GameObject scenes;

		public MultiSceneLoadedMessage(GameObject scenes)
		{
			this.scenes = scenes;
		}
	}
}
