/*
 * Pairs a person id with a long score, read from JSON keys "1" and "2".
 */
using Newtonsoft.Json;

namespace Dalrovik.Platform.Social
{
    public class FriendScore
    {
        public FriendScore()
        {
        }

        [JsonProperty("1")]
        public string PersonId { get; set; }

        [JsonProperty("2")]
        public long Score { get; set; }
    }
}
