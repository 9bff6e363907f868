// The engine's part of the start: loads the game's data assets from data/ (what Unity's asset
// database holds for the player); not Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dortatec;
using Newtonsoft.Json;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Loads the game's data assets. Every file data/&lt;Type&gt;/&lt;name&gt;.json is one asset: a
	/// new instance of the ScriptableObject type named by its folder (DefaultData, ZoneData,
	/// AbilityCardData, ...), named as its file, with the file's fields populated into it; fields
	/// the file leaves out keep the values the class gives them. Where a field holds an engine
	/// object, the file gives a string: for a TextAsset, a path under the data folder (e.g.
	/// "battles/Jungle_01_01.json", one TextAsset per file); for any other asset, the asset's
	/// name. A ZoneData battle is the path of its battle file, built with BattleMetaData's
	/// constructor as the editor does. Art (sprites, prefabs) is not written and stays null.
	/// </summary>
	public static class GameData
	{
		/// <summary>
		/// The data folder that travels with the program: "data" beside the host assembly (the
		/// host project copies the repository's data/ there, for itself and for the tests).
		/// </summary>
		public static string DefaultFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "data"); }
		}

		/// <summary>
		/// Loads every asset under folder (default <see cref="DefaultFolder"/>) and returns a
		/// DataSet named "AllData" holding the Data assets in file order. A file that does not
		/// fit its type, or a reference to an asset or file that does not exist, throws.
		/// </summary>
		public static DataSet Load(string folder = null)
		{
			folder = folder ?? DefaultFolder;
			Dictionary<string, ScriptableObject> assets = new Dictionary<string, ScriptableObject>();
			List<KeyValuePair<string, ScriptableObject>> files = new List<KeyValuePair<string, ScriptableObject>>();

			foreach (string directory in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
			{
				// Folders not named after an asset type hold the text files assets refer to.
				Type type = FindAssetType(Path.GetFileName(directory));
				if (type == null)
					continue;

				foreach (string file in Directory.GetFiles(directory, "*.json").OrderBy(f => f, StringComparer.Ordinal))
				{
					ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type);
					asset.name = Path.GetFileNameWithoutExtension(file);
					if (assets.ContainsKey(asset.name))
						throw new InvalidDataException(file + ": a second asset named '" + asset.name + "'");
					assets.Add(asset.name, asset);
					files.Add(new KeyValuePair<string, ScriptableObject>(file, asset));
				}
			}

			JsonSerializerSettings settings = new JsonSerializerSettings();
			// Lists the classes fill in their initializers are replaced, not appended to.
			settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
			settings.MissingMemberHandling = MissingMemberHandling.Error;
			settings.Converters.Add(new AssetReferenceConverter(folder, assets));
			JsonSerializer serializer = JsonSerializer.Create(settings);

			DataSet dataSet = new DataSet();
			dataSet.name = "AllData";
			foreach (KeyValuePair<string, ScriptableObject> file in files)
			{
				try
				{
					using (JsonTextReader reader = new JsonTextReader(File.OpenText(file.Key)))
						serializer.Populate(reader, file.Value);
				}
				catch (Exception e)
				{
					throw new InvalidDataException(file.Key + ": " + e.Message, e);
				}

				Data data = file.Value as Data;
				if (data != null)
					dataSet.items.Add(data);
			}
			return dataSet;
		}

		static Type FindAssetType(string name)
		{
			Type[] types = typeof(DataSet).Assembly.GetTypes()
				.Where(t => t.Name == name && !t.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(t))
				.ToArray();
			if (types.Length > 1)
				throw new InvalidDataException("data folder '" + name + "' names more than one asset type");
			return types.Length == 1 ? types[0] : null;
		}

		/// <summary>
		/// Reads an engine object reference written as a string: a file path for a TextAsset (and
		/// for a ZoneData battle, built from its file), an asset name otherwise.
		/// </summary>
		class AssetReferenceConverter : JsonConverter
		{
			readonly string m_folder;
			readonly Dictionary<string, ScriptableObject> m_assets;
			readonly Dictionary<string, TextAsset> m_texts = new Dictionary<string, TextAsset>();

			public AssetReferenceConverter(string folder, Dictionary<string, ScriptableObject> assets)
			{
				m_folder = folder;
				m_assets = assets;
			}

			public override bool CanWrite
			{
				get { return false; }
			}

			public override bool CanConvert(Type objectType)
			{
				return typeof(UnityEngine.Object).IsAssignableFrom(objectType) || objectType == typeof(ZoneData.BattleMetaData);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.Null)
					return null;
				if (reader.TokenType != JsonToken.String)
					throw new JsonSerializationException("expected a name or path for " + objectType.Name + " at " + reader.Path);

				string reference = (string)reader.Value;
				if (objectType == typeof(ZoneData.BattleMetaData))
					return new ZoneData.BattleMetaData(Text(reference));
				if (objectType == typeof(TextAsset))
					return Text(reference);

				ScriptableObject asset;
				if (m_assets.TryGetValue(reference, out asset) && objectType.IsInstanceOfType(asset))
					return asset;
				throw new JsonSerializationException("no " + objectType.Name + " asset named '" + reference + "' at " + reader.Path);
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			TextAsset Text(string path)
			{
				TextAsset text;
				if (!m_texts.TryGetValue(path, out text))
				{
					string file = Path.Combine(m_folder, path);
					if (!File.Exists(file))
						throw new JsonSerializationException("no file '" + path + "' under " + m_folder);
					text = new TextAsset(File.ReadAllText(file));
					text.name = Path.GetFileNameWithoutExtension(path);
					m_texts.Add(path, text);
				}
				return text;
			}
		}
	}
}
