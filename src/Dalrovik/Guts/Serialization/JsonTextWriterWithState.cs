using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dalrovik.Guts.Serialization
{
	/// <summary>
	/// Json.NET's text writer, carrying the serializer that writes to it.
	/// </summary>
	public class JsonTextWriterWithState : JsonTextWriter, IJsonWriterWithState
	{
		private List<object> serializeStack = new List<object>();

		public JsonTextWriterWithState(TextWriter writer) : base(writer)
		{
		}

		public JsonSerializer Serializer { get; set; }

		public ErrorContext ErrorContext { get; set; }

		public List<object> SerializeStack
		{
			get { return serializeStack; }
		}
	}
}
