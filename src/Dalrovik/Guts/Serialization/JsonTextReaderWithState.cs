using System.IO;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dalrovik.Guts.Serialization
{
	/// <summary>
	/// Json.NET's text reader, carrying the serializer that reads from it.
	/// </summary>
	public class JsonTextReaderWithState : JsonTextReader, IJsonReaderWithState
	{
		public JsonTextReaderWithState(TextReader reader) : base(reader)
		{
		}

		public JsonSerializer Serializer { get; set; }

		public ErrorContext ErrorContext { get; set; }

		public IFormatterConverter FormatterConverter { get; set; }
	}
}
