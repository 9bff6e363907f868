/*
 * Abstract base for the platform person types. It holds the id and alias under JSON keys "1" and
 * "2", with protected setters that only subclasses and Json.NET set.
 */
using Newtonsoft.Json;

namespace Dalrovik.Platform.Social
{
    public abstract class Person
    {
        protected Person ()
        {
        }

        [JsonProperty("1")]
        public string PersonId { get; protected set; }

        [JsonProperty("2")]
        public string Alias { get; protected set; }
    }
}
