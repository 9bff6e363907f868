namespace Dalrovik.Platform.GoogleGame
{
    /// <summary>
    /// Leaderboard player scope.
    /// </summary>
    public enum GoogleGameLeaderboardPlayerScope
    {
        /// <summary>
        /// Leaderboard scope, global or friends only.
        /// </summary>
        Global = 0,
        Friends = 1
    }
}
