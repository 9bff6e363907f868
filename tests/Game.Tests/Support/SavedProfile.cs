using System;
using System.Text;
using Dalrovik.Guts.Loading;
using Dortatec;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// A saved profile for the next boot to read, as the game writes it: UserdataController with
	/// the encryptor keys RootContext gives it, in EngineLoop.PersistentDataPath; and a saved
	/// profile read back as the game reads it.
	/// </summary>
	public static class SavedProfile
	{
		/// <summary>Saves a fresh profile changed by change.</summary>
		public static void Save(Action<Userdata> change)
		{
			UserdataController writer = new GameObject("Profile").AddComponent<UserdataController>();
			writer.Defaults = new UserdataController.Settings();
			writer.Defaults.encryptor = new HashedXorEncryptor(Encoding.UTF8.GetBytes("USERDATA_KEY_1_PLACEHOLDER"), Encoding.UTF8.GetBytes("USERDATA_KEY_2_PLACEHOLDER"));
			Loader.StartPrefab(writer.gameObject);
			change(writer.TheUserdata);
			writer.Save();
			UnityEngine.Object.DestroyImmediate(writer.gameObject);
		}

		/// <summary>
		/// The profile as the game reads it back from its save file, with the settings the booted
		/// root gives its UserdataController.
		/// </summary>
		public static Userdata Read(GameObject root)
		{
			UserdataController reader = new GameObject("Reader").AddComponent<UserdataController>();
			reader.Defaults = (UserdataController.Settings)root.GetComponent<RootContext>().GetValue(typeof(UserdataController.Settings));
			Loader.StartPrefab(reader.gameObject);
			return reader.TheUserdata;
		}
	}
}
