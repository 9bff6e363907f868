// Written for the port from its callers in src/; the first commit has no source for this class.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace Dalrovik.Guts.Serialization
{
	/// <summary>
	/// JSON text to and from PTree values.
	/// </summary>
	public static class Serialization
	{
		/// <summary>
		/// Parses a JSON object into a PTree, as PTree.FromJsonStream does.
		/// </summary>
		public static object Deserialize(string text)
		{
			using (var reader = new StringReader(text))
			{
				return PTree.PTree.FromJsonStream(reader);
			}
		}

		/// <summary>
		/// Writes a value (a PTree, a list or a primitive) as JSON, indented when prettyPrint.
		/// </summary>
		public static string Serialize(object value, bool prettyPrint)
		{
			using (var writer = new StringWriter(CultureInfo.InvariantCulture))
			{
				using (var jsonWriter = new JsonTextWriterWithState(writer))
				{
					var serializer = new JsonSerializer();
					jsonWriter.Serializer = serializer;
					jsonWriter.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
					serializer.Serialize(jsonWriter, value);
				}
				return writer.ToString();
			}
		}
	}
}
