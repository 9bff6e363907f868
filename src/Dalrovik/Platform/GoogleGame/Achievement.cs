/*
 * Read-only description of a Google Play Games achievement, filled from JSON keys "1" to "10".
 * Json.NET sets the private setters through the JsonProperty attributes. State and Type are nested
 * enums with explicit values, and ToString lists the main fields.
 */
using System;
using Newtonsoft.Json;

namespace Dalrovik.Platform.GoogleGame
{
    public sealed class Achievement
    {
        public const long NEVER_UPDATED_TIMESTAMP = -1;

        /// <summary>
        /// By default Json.NET reads enums from their integer values, so these numbers must match
        /// those in the incoming JSON. Renumbering them would change how existing data decodes.
        /// </summary>
        public enum AchievementState
        {
            Unlocked			= 0,
            Revealed			= 1,
            Hidden				= 2
        }

        /// <summary>
        /// Takes its integers from JSON the same way as AchievementState, so Standard must stay 0
        /// and Incremental must stay 1.
        /// </summary>
        public enum AchievementType
        {
            Standard			= 0,
            Incremental			= 1,
        }

        public Achievement()
        {
        }

        [JsonProperty("1")]
        public string Name { get; private set; }

        [JsonProperty("2")]
        public string Description { get; private set; }

        [JsonProperty("3")]
        public string Id { get; private set; }

        [JsonProperty("4")]
        public long LastUpdateTimestamp { get; private set; }

        [JsonProperty("5")]
        public string RevealedImageURI { get; private set; }

        [JsonProperty("6")]
        public string UnlockedImageURI { get; private set; }

        [JsonProperty("7")]
        public AchievementState State { get; private set; }

        [JsonProperty("8")]
        public AchievementType Type { get; private set; }

        [JsonProperty("9")]
        public int TotalSteps { get; private set; }

        [JsonProperty("10")]
        public int CurrentSteps { get; private set; }

        public override string ToString() 
        {
            return String.Format("GoogleGame.Achievement - ID: {0} | Name: {1} | Description: {2} | Type: {3} | State: {4} | CurrentSteps: {5} | TotalSteps: {6}", Id, Name, Description, Type, State, CurrentSteps, TotalSteps);
        }
    }
}
