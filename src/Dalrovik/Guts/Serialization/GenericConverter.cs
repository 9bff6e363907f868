using System;
using System.Collections;
using Newtonsoft.Json;

namespace Dalrovik.Guts.Serialization
{
	/// <summary>
	/// Reads JSON into plain values when the asked type is object: objects become PTree, arrays
	/// ArrayList, recursively, and primitives stay what the reader gives (long, double, string,
	/// bool, null). It does not write; PTree and lists serialize as Json.NET's dictionaries and
	/// lists.
	/// </summary>
	public class GenericConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(object);
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return ReadValue(reader);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("GenericConverter only reads.");
		}

		/// <summary>
		/// Reads the value at the reader's token and leaves the reader on its last token.
		/// </summary>
		private static object ReadValue(JsonReader reader)
		{
			while (reader.TokenType == JsonToken.Comment)
				if (!reader.Read())
					throw new JsonSerializationException("Unexpected end of JSON.");

			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					{
						PTree.PTree tree = new PTree.PTree();
						while (Next(reader) != JsonToken.EndObject)
						{
							string key = (string)reader.Value;
							Next(reader);
							tree[key] = ReadValue(reader);
						}
						return tree;
					}
				case JsonToken.StartArray:
					{
						ArrayList list = new ArrayList();
						while (Next(reader) != JsonToken.EndArray)
							list.Add(ReadValue(reader));
						return list;
					}
				case JsonToken.Integer:
				case JsonToken.Float:
				case JsonToken.String:
				case JsonToken.Boolean:
				case JsonToken.Date:
				case JsonToken.Bytes:
				case JsonToken.Null:
				case JsonToken.Undefined:
					return reader.Value;
				default:
					throw new JsonSerializationException("Unexpected token " + reader.TokenType + " in JSON.");
			}
		}

		/// <summary>
		/// Moves to the next token that is not a comment.
		/// </summary>
		private static JsonToken Next(JsonReader reader)
		{
			do
			{
				if (!reader.Read())
					throw new JsonSerializationException("Unexpected end of JSON.");
			}
			while (reader.TokenType == JsonToken.Comment);

			return reader.TokenType;
		}
	}
}
