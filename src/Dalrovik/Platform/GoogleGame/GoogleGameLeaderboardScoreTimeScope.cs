namespace Dalrovik.Platform.GoogleGame
{
    /// <summary>
    /// Score time scope is popped at this level because GooglePlay do
    /// not have global enums none sense.
    /// </summary>
    public enum GoogleGameLeaderboardScoreTimeScope
    {
        /// <summary>
        /// Kept apart from the GameCenter enum, though the values match.
        /// </summary>
        Today = 0,
        Week = 1,
        AllTime = 2
    }
}
