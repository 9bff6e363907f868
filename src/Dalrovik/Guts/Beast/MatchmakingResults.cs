using System;
using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts.Beast;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Guts.Beast.Matchmaking;

using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Paginatable matchmaking results.
    ///
    /// Usage: Call <see cref="NextPage"/> and yield on the routine it returns to receive each batch of games.
    ///
    /// To get the next page of results, call <see cref="NextPage"/> again, after the previous page
    /// request has completed. You can call <see cref="NextPage"/> as many times as you like until it
    /// returns null. To retry, you'll need a new <c>MatchmakingResults</c> instance.
    /// </summary>
    /// <typeparam name="G">The <see cref="ReadOnlyGameBase"/> type to fill.</typeparam>
    public class MatchmakingResults<G>
        : BeastContainer
        where G : ReadOnlyGameBase, new()
    {
        /// <summary>
        /// Inclusive-or-equal rank window sent with every page request; the constructor rejects
        /// rankEnd below rankStart, so equal values are allowed.
        /// </summary>
        int rankStart;
        int rankEnd;
        int pageSize;

        /// <summary>
        /// Set once the service returns no cursor; after that NextPage returns null and this
        /// instance cannot be reused.
        /// </summary>
        bool finished;
        /// <summary>
        /// Null before the first page, so the first request starts from the beginning; afterwards
        /// holds the cursor the service gave for the following page.
        /// </summary>
        byte[] nextResultsCursor;

        List<string> objectNames = new List<string>();

        internal MatchmakingResults(int rankStart, int rankEnd, int pageSize, Beast beast, params string[] gameObjectNames)
        {
            if (rankEnd < rankStart)
            {
                throw new ArgumentException("rankEnd cannot be less than rankStart");
            }
            // Page size must be 1 to 25 inclusive; 0, negatives and 26 or more throw before any
            // request is made.
            if (pageSize <= 0 || pageSize > matchmakingConstants.MatchmakingRequestMaxLimit)
            {
                throw new ArgumentException(string.Format("pageSize must be between 1 and {0}", matchmakingConstants.MatchmakingRequestMaxLimit));
            }

            Beast = beast; // initializing BeastContainer
            this.rankStart = rankStart;
            this.rankEnd = rankEnd;
            this.pageSize = pageSize;
            objectNames.AddRange(gameObjectNames);
        }

        /// <summary>Get next batch of matchmaking results (up to <c>pageSize</c>) as requested in constructor.</summary>
        public IReturnRoutine<List<G>> NextPage()
        {
            // Returning null rather than an empty page is how callers learn there is nothing more
            // to fetch.
            if (finished)
            {
                return null;
            }
            var routine = new MethodRoutine<List<G>>(doNextPage());
            // The routine is handed to the Beast to run; the caller only waits on it and reads its
            // Return.
            ServiceViaBeast(routine);
            return routine;
        }

        IEnumerator doNextPage()
        {
            var gamesService = Beast.GetService<GamesService>();
            var matchService = Beast.GetService<MatchmakingService>();

            var request = new MatchmakingRequest();
            request.RankStart = rankStart;
            request.RankEnd = rankEnd;
            request.Limit = pageSize;
            // The cursor is read here and overwritten after the reply, so calling NextPage again
            // before the previous page completes would resend the same cursor.
            request.ResultsCursor = nextResultsCursor;
            var matchesRoutine = matchService.FindMatches(request);
            yield return matchesRoutine;

            var resp = matchesRoutine.Return.Value;
            nextResultsCursor = resp.NextResultsCursor;
            // The last page still carries matches; finished only stops later calls, and this
            // page's games are still loaded and returned below.
            if (nextResultsCursor == null)
            {
                finished = true;
            }

            var gameRefs = new List<GameRef>();
            if (resp.Matches != null)
            {
                foreach (var player in resp.Matches)
                {
                    // Players without a game reference are logged and dropped, so a page can hold
                    // fewer games than pageSize, or none.
                    var gameRef = player.ObjectReferences.FindFirst(GamesService.GameRefOrNil);
                    if (gameRef == null)
                    {
                        Beast.Environment.Logger.Error(string.Format("MatchmakingResults.doNextPage, player {0} is missing a game reference", player.Ref.Key));
                    }
                    else
                    {
                        gameRefs.Add(gameRef);
                    }
                }
            }

            // Load games in one request.
            List<Game> games = null;
            // Skips the second round trip when no references were found; games stays null and an
            // empty list is returned.
            if (gameRefs.Count > 0)
            {
                var gamesRoutine = gamesService.GetGames(Beast.Environment.CurrentCoreClientVersion, gameRefs, objectNames);
                yield return gamesRoutine;
                games = gamesRoutine.Return.Value;
            }

            var gameWithMatches = new List<G>();
            // Null games, from no references or a null reply, yield an empty list rather than a
            // failure.
            foreach (var game in games ?? new List<Game>())
            {
                var readWithMatches = new G();
                GameServiceAdapterHelpers.FillReadOnlyGame(Beast, readWithMatches, game);
                gameWithMatches.Add(readWithMatches);
            }

            yield return new Return<List<G>>(gameWithMatches);
        }
    }

    /// <summary>
    /// Helpers over lists of service object references.
    /// </summary>
    public static class ServiceObjectRefsExtensions
    {
        /// <summary>
        /// Returns the first non-null result of refOrNil in list order, or default(T) when none
        /// match or the list is empty.
        /// </summary>
        public static T FindFirst<T>(this List<ServiceObjectRef> refs, Func<ServiceObjectRef, T> refOrNil)
        {
            foreach (var refBase in refs)
            {
                var resRef = refOrNil(refBase);
                if (resRef != null)
                {
                    return resRef;
                }
            }
            return default(T);
        }
    }
}
