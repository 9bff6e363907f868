// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// A key/value store kept in memory, read at first use from PlayerPrefs.json under
	/// Application.persistentDataPath and written back there by Save().
	/// </summary>
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		const string FileName = "PlayerPrefs.json";
		static Store s_store;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		static Store Current
		{
			get
			{
				if (s_store == null)
				{
					string path = FilePath;
					s_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : null;
					if (s_store == null)
						s_store = new Store();
				}
				return s_store;
			}
		}

		/// <summary>Stores an int under key (replacing a string stored there).</summary>
		public static void SetInt(string key, int value)
		{
			Current.Strings.Remove(key);
			Current.Ints[key] = value;
		}

		/// <summary>The int stored under key, or defaultValue.</summary>
		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Current.Ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>Stores a string under key (replacing an int stored there).</summary>
		public static void SetString(string key, string value)
		{
			Current.Ints.Remove(key);
			Current.Strings[key] = value;
		}

		/// <summary>The string stored under key, or defaultValue.</summary>
		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Current.Strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>Removes key.</summary>
		public static void DeleteKey(string key)
		{
			Current.Ints.Remove(key);
			Current.Strings.Remove(key);
		}

		/// <summary>Removes every key.</summary>
		public static void DeleteAll()
		{
			Current.Ints.Clear();
			Current.Strings.Clear();
		}

		/// <summary>Writes the store to its file.</summary>
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Current));
		}

		/// <summary>Forgets the in-memory store; the next use reads the file again.</summary>
		internal static void Unload()
		{
			s_store = null;
		}
	}
}
