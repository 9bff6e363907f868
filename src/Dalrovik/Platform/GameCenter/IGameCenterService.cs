using System.Collections.Generic;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Social;

namespace Dalrovik.Platform.GameCenter
{
    /// <summary>
    /// LoggedIn and NotLoggedIn are codes too, so check them before calling anything that needs
    /// login.
    /// </summary>
    public enum GameCenterResponseCode
    {
        Invalid = -1,
        Success = 0,
        ServiceNotIntialized = 1,
        InternalError = 2,
        SDKFailure = 3,
        NotLoggedIn = 4,
        LoggedIn = 5,
        RequestInFlight = 6,
        FeatureDisabled = 7,
        InvalidLeaderboardKey = 8,
        InvalidAchievementKey = 9,
        InvalidParameter = 10,
        FeatureUnavailable = 11,
        InvalidRequest = 12,
        Base64EncodeError = 13,
    }

    /// <summary>
    /// Provides access to GameCenter features.
    /// </summary>
    public interface IGameCenterService
    {
        /// <summary>
        /// Whether the local player is logged in to GameCenter.
        /// </summary>
        bool IsLoggedIn();

        /// <summary>
        ///  Login via GameCenter UI.
        /// </summary>
        /// <returns>The login.</returns>
        ServiceResponse<GameCenterResponseCode> Login();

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
        void PostScore(long score, string leaderboardKey);

        /// <summary>
        /// Gets a list of <see cref="FriendScore"/> for a particualr leaderboard
        /// </summary>
        /// <returns>List of <see cref="FriendScore"/></returns>
        /// <param name="timeScope">Only show scores for a particular time</param>
        /// <param name="playerScope">Only show scores for friends or global</param>
        /// <param name="scoreRange">The results range, e.g. (1, 25) will return the top 25 results, (30, 45) will return 16 results from ranking 30 to 45</param>
        /// <param name="leaderboardKey">The leader board to get the score from</param>
        ServiceResponse<GameCenterResponseCode, List<FriendScore>> GetLeaderboardScores(
            GameCenterLeaderboardScoreTimeScope timeScope,
            GameCenterLeaderboardPlayerScope playerScope,
            Tuple<uint, uint> scoreRange,
            string leaderboardKey);

        /// <summary>
        /// Score of the local player in the given time window.
        /// </summary>
        ServiceResponse<GameCenterResponseCode, long> GetMyScore(
            GameCenterLeaderboardScoreTimeScope timeScope,
            string leaderboardKey);

        /// <summary>
        /// Posts all the scores for local player for all the leaderboards if the local player is logged in.
        /// </summary>
        void ReportAllLeaderboards();

        /// <summary>
        /// Displays the leader board UI.
        /// </summary>
        ServiceResponse<GameCenterResponseCode> DisplayLeaderboardUI(
            string leaderboardKey);

        /// <summary>
        /// Report an achievement progress to GameCenter
        /// </summary>
        /// <param name="percentComplete">How complete the achievement is.</param>
        /// <param name="achievementKey">The achievement to report progress on.</param>
        ServiceResponse<GameCenterResponseCode> ReportCompletion(double percentComplete, string achievementKey);

        /// <summary>
        /// Gets the percentage completion of cached achievements for an achievement code.
        /// </summary>
        bool GetCompletion(out double percentComplete, string achievementKey);

        /// <summary>
        /// Posts all the achievements for local player to the server.
        /// </summary>
        void ReportAllAchievements();
        
        /// <summary>
        /// Displays the achievements UI.
        /// </summary>
        ServiceResponse<GameCenterResponseCode> DisplayAchievementsUI();

        /// <summary>
        /// Displays the challenges UI.
        /// </summary>
        ServiceResponse<GameCenterResponseCode> DisplayChallengesUI();

        /// <summary>
        /// Resets the all achievement progress.
        /// </summary>
        void ResetAllAchievementProgress();

        /// <summary>
        /// Gets all the friends of this local player list, a list of player objects that contains
        /// friend id, alias, or photo url.
        /// </summary>
        /// <returns>A List of Person objects.</returns>
        ServiceResponse<GameCenterResponseCode, List<Person>> GetFriends();

        /// <summary>
        /// Returns achievement and score challenges as two lists in one tuple.
        /// </summary>
        ServiceResponse<GameCenterResponseCode, Tuple<List<AchievementChallenge>, List<ScoreChallenge>>> GetChallenges();
    }
}
