/*
 * A JSON reader that carries a settable Json.NET serializer, error context and formatter converter
 * alongside its reading.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dalrovik.Guts.Serialization
{
    public interface IJsonReaderWithState
    {
        JsonSerializer Serializer { get; set; }

        ErrorContext ErrorContext { get; set; }

        IFormatterConverter FormatterConverter { get; set; }
    }
}
