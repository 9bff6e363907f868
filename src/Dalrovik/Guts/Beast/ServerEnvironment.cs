using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Our environments are lil differnt so do the custom version instead of
    /// letting json.net figure it out.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ServerEnvironment
    {
        /// <summary>
        /// These strings are what JSON holds, so renaming the members leaves serialized values
        /// unchanged.
        /// </summary>
        [EnumMember(Value = "localhost")]
        Localhost,

        [EnumMember(Value = "dev")]
        Dev,

        [EnumMember(Value = "staging")]
        Staging,

        [EnumMember(Value = "production")]
        Production
    }
}
