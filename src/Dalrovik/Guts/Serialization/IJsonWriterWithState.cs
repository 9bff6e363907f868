/*
 * A JSON writer that carries a settable serializer and error context, plus a read-only list used
 * as a serialize stack.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dalrovik.Guts.Serialization
{
    public interface IJsonWriterWithState
    {
        JsonSerializer Serializer { get; set; }

        ErrorContext ErrorContext { get; set; }

        List<object> SerializeStack { get; }
    }
}
