using System;
using System.Collections.Generic;
using Dalrovik;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.MultiScenes;
using UnityEngine;

namespace Dortatec
{
	/// <summary>
	/// Creates one child object per Folder under the context root and reparents scene objects into
	/// it.
	/// </summary>
	public class FolderManager : MessageBehaviour
	{
		private Dictionary<Folder, GameObject> m_folders;

		private GameObject m_root;

		public override void Setup()
		{
			base.Setup();
			Context context = transform.GetComponentInParent<Context>();
			if(context != null)
			{
				m_root = context.gameObject;
			}

			// Creates every folder up front, so later calls only look them up.
			foreach(Folder folder in Enum.GetValues(typeof(Folder)))
			{
				GetFolder(folder);
			}
		}

		/// <summary>
		/// Moves the object into the given folder object, optionally resetting its transform.
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="folderName">Folder name.</param>
		/// <param name="resetTransform">Whether the transform is reset to the folder.</param>
		public void Folder(GameObject obj, Folder folderName, bool resetTransform = true)
		{
			GameObject folder = GetFolder(folderName);

			if(resetTransform)
			{
				// Resetting places the object at the folder's origin; SetParent below keeps its
				// world position.
				obj.transform.Reset(folder.transform);
			}
			else
			{
				obj.transform.SetParent(folder.transform);
			}
		}

		/// <summary>
		/// Moves the object into the given folder object, optionally resetting its transform.
		/// </summary>
		/// <param name="trans">Transform.</param>
		/// <param name="folderName">Folder name.</param>
		/// <param name="resetTransform">Whether the transform is reset to the folder.</param>
		public void Folder(Transform trans, Folder folderName, bool resetTransform = true)
		{
			Folder(trans.gameObject, folderName, resetTransform);
		}

		public GameObject GetFolder(Folder folderName)
		{
			if (m_root == null)
			{
				// With no context parent, the multi-scene root is used as the parent for folders.
				m_root = GameObject.Find(MultiSceneController.RootPath);
			}

			if(m_folders == null)
			{
				m_folders = new Dictionary<Folder, GameObject>();
			}

			// A folder that was destroyed compares equal to null and is rebuilt on the next
			// request.
			if ((m_folders.ContainsKey(folderName) == false) || m_folders[folderName] == null)
			{
				string nameOfFolder = folderName.ToString();
				GameObject newFolder = new GameObject(nameOfFolder);
				newFolder.transform.Reset(m_root.transform);
				m_folders[folderName] = newFolder;
			}

			return m_folders[folderName];
		}
	}
}
