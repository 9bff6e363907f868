/*
 * Copies the fields shared by every game view from wire data into a ReadOnlyGameBase. This
 * includes the last-played time, converted to UTC, and any game objects sent with the game.
 */
using System;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Games;

namespace Dalrovik.Guts.Beast
{
    static class GameServiceAdapterHelpers
    {
        internal static void FillReadOnlyGame(Beast beast, ReadOnlyGameBase game, Game gameData)
        {
            game.ProfileRef = gameData.ProfileRef;
            game.Ref = gameData.Ref;
            game.DisplayName = gameData.DisplayName;
            game.Beast = beast;

            Timestamp lastPlayed = gameData.LastPlayed;
            // Nanoseconds are turned into whole milliseconds by truncation. For example,
            // 250,500,000 ns gives 250.5, which the cast turns into 250.
            game.LastPlayedUtc = new DateTime(lastPlayed.Year, lastPlayed.Month, lastPlayed.Day, lastPlayed.Hour, lastPlayed.Minute, lastPlayed.Second, (int)(lastPlayed.Nanosecond * 1e-06), DateTimeKind.Utc);

            if (gameData.GameObjects != null)
            {
                foreach (var serverObject in gameData.GameObjects)
                    game.UpdateObject(serverObject);
            }
        }
    }
}
