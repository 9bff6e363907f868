/*
 * Data record for a Game Center score challenge, filled from JSON keys "1" to "6". It holds the
 * opponent, message, leaderboard id, a long score, and the challenge state and issuer.
 */
using Dalrovik.Platform.Social;
using Newtonsoft.Json;

namespace Dalrovik.Platform.GameCenter
{
    public class ScoreChallenge
    {
        public ScoreChallenge()
        {
        }

        [JsonProperty("1")]
        public string OpponentId { get; set; }

        [JsonProperty("2")]
        public string Message { get; set; }

        [JsonProperty("3")]
        public string LeaderboardId { get; set; }

        [JsonProperty("4")]
        public long Score { get; set; }

        [JsonProperty("5")]
        public ChallengeState State { get; set; }

        [JsonProperty("6")]
        public ChallengeIssuer Issuer { get; set; }
    }
}
