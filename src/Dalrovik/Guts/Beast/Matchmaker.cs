//------------------------------------------------------------------------------
// This is an automatically generated file.
//
// WARNING:
//   Any changes to this file will be lost next time it is generated.
//------------------------------------------------------------------------------
using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Game supplies Auth, AuthToken and Ref to every request, so it must be set before any routine
    /// runs. Enter, Leave and UpdateRank read Player.Ref, so Login has to finish first.
    /// </summary>
    public class Matchmaker : BeastContainer
    {
        public GameBase Game { get; protected internal set; }
        public Dalrovik.Guts.Beast.Matchmaking.Player Player { get; protected internal set; }

        public int Rank
        {
            // Rank reads the player held in Player and raises NullReferenceException if Login has
            // not yet completed.
            get { return Player.Rank; }
        }

        public Dalrovik.Platform.Coroutines.IRoutine Login( int currentRank )
        {
            // Each public method follows the same pattern: wrap the iterator in a MethodRoutine,
            // start it through ServiceViaBeast, and return it so the caller can wait on it.
            var routine = new Dalrovik.Platform.Coroutines.MethodRoutine( doLogin( currentRank ) );
            ServiceViaBeast(routine);
            return routine;
        }

        public Dalrovik.Platform.Coroutines.IRoutine EnterMatchmaking( )
        {
            var routine = new Dalrovik.Platform.Coroutines.MethodRoutine( doEnterMatchmaking(  ) );
            ServiceViaBeast(routine);
            return routine;
        }

        public Dalrovik.Platform.Coroutines.IRoutine LeaveMatchmaking( )
        {
            var routine = new Dalrovik.Platform.Coroutines.MethodRoutine( doLeaveMatchmaking(  ) );
            ServiceViaBeast(routine);
            return routine;
        }

        public Dalrovik.Platform.Coroutines.IRoutine UpdateRank( int currentRank )
        {
            var routine = new Dalrovik.Platform.Coroutines.MethodRoutine( doUpdateRank( currentRank ) );
            ServiceViaBeast(routine);
            return routine;
        }

        /// <summary>
        /// This hands the rank range, page size, Beast and object names to a new
        /// MatchmakingResults. No routine is started within this method.
        /// </summary>
        public MatchmakingResults<G> FindMatches<G>( int rankStart, int rankEnd, int pageSize, params string[] gameObjectNames )
            where G : ReadOnlyGameBase, new()
        {
            return new MatchmakingResults<G>( rankStart, rankEnd, pageSize, Beast, gameObjectNames );
        }

        private IEnumerator doLogin( int currentRank )
        {
            var gameService = Beast.GetService<GamesService>();
            var playerReq = gameService.CreateOrUpdateMatchmaking( Game.Auth, Game.AuthToken, Game.Ref, currentRank );
            // The routine pauses until the request finishes, and only then is Return.Value read.
            yield return playerReq;

            Player = playerReq.Return.Value;
        }

        private IEnumerator doEnterMatchmaking( )
        {
            var matchmakingService = Beast.GetService<MatchmakingService>();
            // The request is yielded for completion only, and its result is not stored.
            yield return matchmakingService.EnterMatchmakingAuthorized( Game.Auth, Player.Ref );
        }

        private IEnumerator doLeaveMatchmaking( )
        {
            var matchmakingService = Beast.GetService<MatchmakingService>();
            yield return matchmakingService.LeaveMatchmakingAuthorized( Game.Auth, Player.Ref );
        }

        private IEnumerator doUpdateRank( int currentRank )
        {
            var matchmakingService = Beast.GetService<MatchmakingService>();
            var playerReq = matchmakingService.UpdateRankAuthorized( Game.Auth, Player.Ref, currentRank );
            yield return playerReq;

            // Player is replaced with the returned player, so Rank reflects the rank after the
            // update.
            Player = playerReq.Return.Value;
        }
    }
}
