using System.Collections.Generic;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Social;

namespace Dalrovik.Platform.GoogleGame
{
    /// <summary>
    /// LoggedIn and NotLoggedIn are response codes; unlike GameCenter there is no Base64 error.
    /// </summary>
    public enum GoogleGameResponseCode
    {
        Invalid = -1,
        Success = 0,
        ServiceNotIntialized = 1,
        InternalError = 2,
        Failure = 3,
        NotLoggedIn = 4,
        LoggedIn = 5,
        RequestInFlight = 6,
        FeatureDisabled = 7,
        InvalidLeaderboardKey = 8,
        InvalidAchievementKey = 9,
        InvalidParameter = 10,
        FeatureUnavailable = 11,
        InvalidRequest = 12,
    }

    /// <summary>
    /// Provides access to GooglePlayServices features.
    /// </summary>
    public interface IGoogleGameService
    {
        /// <summary>
        /// Whether the local player is logged in to Google Play Games.
        /// </summary>
        bool IsLoggedIn();

        /// <summary>
        /// Login via Google Play Games UI.
        /// </summary>
        /// <returns>The login.</returns>
        ServiceResponse<GoogleGameResponseCode> Login();

        /// <summary>
        /// Logout silently.
        /// </summary>
        void Logout();

        /// <summary>
        /// Gets information about local player who is logged in locally
        /// </summary>
        /// <returns>The me.</returns>
        Person GetMe();

        /// <summary>
        /// Posts a score to a leaderboard
        /// </summary>
        /// <param name="score">The score to post</param>
        /// <param name="leaderboardKey">The leader board to post the score to</param>
        ServiceResponse<GoogleGameResponseCode> PostScore(long score, string leaderboardKey);
        
        /// <summary>
        /// Gets a list of <see cref="FriendScore"/> for a particualr leaderboard
        /// </summary>
        /// <returns>List of <see cref="FriendScore"/></returns>
        /// <param name="timeScope">Only show scores for a particular time</param>
        /// <param name="playerScope">Only show scores for friends or global</param>
        /// <param name="maxResults">Max numbers of scores, only used when showing global scores and must be greater than 0</param>
        /// <param name="leaderboardKey">The leader board to get the score from</param>
        ServiceResponse<GoogleGameResponseCode, List<FriendScore>> GetLeaderboardScores(
            GoogleGameLeaderboardScoreTimeScope timeScope,
            GoogleGameLeaderboardPlayerScope playerScope,
            uint maxResults,
            string leaderboardKey);

        /// <summary>
        /// Gets the current users score from the leaderboard
        /// </summary>
        /// <returns>Score for the current user</returns>
        /// <param name="timeScope">Only get the score for a particular time</param>
        /// <param name="leaderboardKey">Leader board to get the score from</param>
        ServiceResponse<GoogleGameResponseCode, long> GetMyScore(
            GoogleGameLeaderboardScoreTimeScope timeScope,
            string leaderboardKey);

        /// <summary>
        /// Displays the leader board UI.
        /// </summary>
        ServiceResponse<GoogleGameResponseCode> DisplayLeaderboardUI(
            string leaderboardKey);

        /// <summary>
        /// Displays all the leaderboards.
        /// </summary>
        ServiceResponse<GoogleGameResponseCode> DisplayAllLeaderboardsUI();

        /// <summary>
        /// Unlock an achievement in Google Play Games Service
        /// </summary>
        /// <param name="achievementKey">The achievement code to unlock.</param>
        ServiceResponse<GoogleGameResponseCode> UnlockAchievement(string achievementKey);

        /// <summary>
        /// Increments an achievement in Google Play Games Service
        /// </summary>
        /// <returns>Success flag for network connection</returns>
        /// <param name="achievementKey">The achievement code to increment.</param>
        /// <param name="steps">The number of increments.</param>
        ServiceResponse<GoogleGameResponseCode> IncrementAchievementProgress(string achievementKey,
            int steps);

        /// <summary>
        /// Set the progress of Achievements in Google Play Games Service
        /// </summary>
        /// <returns>Success flag for network connection</returns>
        /// <param name="achievementKey">The achievement code to set progress.</param>
        /// <param name="progress">The value of progress.</param>
        ServiceResponse<GoogleGameResponseCode> SetAchievementProgress(string achievementKey,
            int progress);

        /// <summary>
        /// Reveal an achievement in Google Play Games Service
        /// </summary>
        /// <param name="achievementKey">The achievement code to reveal.</param>
        ServiceResponse<GoogleGameResponseCode> RevealAchievement(string achievementKey);

        /// <summary>
        /// Loads the achievements information from Google service to the current machine.
        /// </summary>
        /// <param name="forceReload">Force reload all achievements regardless.</param>
        /// <returns>A list Achievement objects that contains the information retrieve from Google Play Game Service</returns>
        ServiceResponse<GoogleGameResponseCode, List<Achievement>> LoadAchievements(bool forceReload);

        /// <summary>
        /// Displays the achievements UI.
        /// </summary>
        ServiceResponse<GoogleGameResponseCode> DisplayAllAchievementsUI();       
    }
}
