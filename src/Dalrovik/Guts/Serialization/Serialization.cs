using System.Globalization;
using System.IO;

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
		/// Writes a PTree as JSON, indented when prettyPrint, as PTree.ToJsonStream does.
		/// </summary>
		public static string Serialize(PTree.PTree value, bool prettyPrint)
		{
			using (var writer = new StringWriter(CultureInfo.InvariantCulture))
			{
				value.ToJsonStream(writer, prettyPrint);
				return writer.ToString();
			}
		}
	}
}
