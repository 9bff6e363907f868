/*
 * Data record for a Game Center achievement challenge, filled from JSON keys "1" to "6". It holds
 * the opponent, message, achievement id, completion as a double, and the challenge state and
 * issuer.
 */
using Newtonsoft.Json;

namespace Dalrovik.Platform.GameCenter
{
    public class AchievementChallenge
    {
        public AchievementChallenge()
        {
        }

        [JsonProperty("1")]
        public string OpponentId { get; set; }

        [JsonProperty("2")]
        public string Message { get; set; }

        [JsonProperty("3")]
        public string AchievementId { get; set; }

        [JsonProperty("4")]
        public double Completion { get; set; }

        [JsonProperty("5")]
        public ChallengeState State { get; set; }

        [JsonProperty("6")]
        public ChallengeIssuer Issuer { get; set; }
    }
}
