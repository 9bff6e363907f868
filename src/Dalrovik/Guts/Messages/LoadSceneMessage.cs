using UnityEngine;

namespace Dalrovik.Guts.Messages
{
	/// <summary>
	/// Sent by MultiSceneController once a multi-scene's scenes are loaded under its root, before
	/// the root is started.
	/// </summary>
	public class LoadSceneMessage : Message
	{
		/// <summary>
		/// The new multi-scene root.
		/// </summary>
		public GameObject root;

		public LoadSceneMessage(GameObject root)
		{
			this.root = root;
		}
	}
}
