/*
 * Leaderboard scope: global players (0) or friends only (1).
 */
namespace Dalrovik.Platform.GameCenter
{
    public enum GameCenterLeaderboardPlayerScope
    {
        Global = 0,
        Friends = 1
    }
}
