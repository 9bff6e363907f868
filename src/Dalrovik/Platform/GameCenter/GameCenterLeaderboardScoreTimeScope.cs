/*
 * Leaderboard time window: today, this week or all time, numbered 0 to 2.
 */
namespace Dalrovik.Platform.GameCenter
{
    public enum GameCenterLeaderboardScoreTimeScope
    {
        Today = 0,
        Week = 1,
        AllTime = 2
    }
}
