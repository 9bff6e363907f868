/*
 * Converts objects to and from JSON bytes with Newtonsoft's serializer and leaves out null members
 * in both directions.
 */
using System.IO;
using System.Text;
using Dalrovik.Guts.Serialization;
using Newtonsoft.Json;

namespace Dalrovik.Guts.Beast {
	public static class JsonHelpers {
		public static T Deserialize<T>(byte[] data) where T : new () {
			T obj = default(T);

			var settings = new JsonSerializerSettings {
				NullValueHandling = NullValueHandling.Ignore
			};

			// Only deserialization registers GenericConverter; Serialize does not.
			settings.Converters.Add(new GenericConverter());

			var serial = JsonSerializer.Create(settings);

			// Both directions use Encoding.Default, so bytes written by Serialize are read back
			// here with the same encoding.
			using (var rs = new MemoryStream(data))
			using (var sr = new StreamReader(rs, Encoding.Default))
			using (var jtr = new JsonTextReaderWithState(sr)
			{
				Serializer = serial
			})
			{
				obj = (T) serial.Deserialize(jtr, typeof (T));
			}

			return obj;
		}

		public static byte[] Serialize(object obj)
		{
			var serial = JsonSerializer.Create(new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore
			});

			using (var rs = new MemoryStream())
			using (var sw = new StreamWriter(rs, Encoding.Default))
			using (var jtw = new JsonTextWriterWithState(sw)
			{
				Serializer = serial,
				Formatting = Formatting.None
			})
			{
				serial.Serialize(jtw, obj);
				// Flushing the writer pushes buffered text into the stream before ToArray copies
				// it.
				sw.Flush();
				return rs.ToArray();
			}
		}
	}
}
