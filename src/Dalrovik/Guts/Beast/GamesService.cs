/*
 * Declares the games service contract, with each operation returning an IReturnRoutine that yields
 * its result when run. Install registers GamesServiceImpl.Create in the registry under the "games"
 * id that Id and GetId also return. GameRefOrNil turns a generic ServiceObjectRef into a GameRef
 * when the reference belongs to this service. The reference's Id becomes the game key, and its
 * Payload is decoded as a Thrift binary-encoded ProfileRef.
 */
using System;
using System.Collections.Generic;

using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Internal;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    public abstract class GamesService : Service
    {
        public static string Id()
        {
            return "games";
        }

        public static void Install(ServiceRegistry registry)
        {
            registry.InstallService(GamesService.Id (), GamesServiceImpl.Create);
        }

        public string GetId()
        {
            return GamesService.Id();
        }

        //
        // convenience methods
        //
        public static GameRef GameRefOrNil(ServiceObjectRef _ref)
        {
            // All four conditions must hold or the method returns null; for example, a ref with
            // tag "g" but an empty Payload gives null.
            if (_ref.ServiceName == GamesService.Id() &&
                _ref.Tag == "g" &&
                _ref.Id.Length > 0 &&
                _ref.Payload.Length > 0)
            {
                GameRef gameRef = new GameRef();
                gameRef.Key = _ref.Id;
                gameRef.Profile = new ProfileRef();
                // The payload bytes are read with Thrift's binary protocol from an in-memory
                // buffer to fill the owning ProfileRef.
                var inproto = new Thrift.Protocol.TBinaryProtocol(new Thrift.Transport.TMemoryBuffer(_ref.Payload));
                gameRef.Profile.Read(inproto);
                return gameRef;
            }
            return null;

        }

        //
        // interface
        //
        public abstract IReturnRoutine<List<Game>> GetLinkedGames(List<AccountRef> accountRefs, Dalrovik.Guts.Beast.Core.Version clientVersion, List<string> includeObjects);

        public abstract IReturnRoutine<Game> GetGame(Dalrovik.Guts.Beast.Core.Version clientVersion, GameRef game, List<string> includeObjects);

        public abstract IReturnRoutine<List<Game>> GetGames(Dalrovik.Guts.Beast.Core.Version clientVersion, List<GameRef> games, List<string> includeObjects);

        public abstract IReturnRoutine<List<Game>> GetGamesFromProfiles(Dalrovik.Guts.Beast.Core.Version clientVersion, List<ProfileRef> profileRefs, List<string> includeObjects);

        public abstract IReturnRoutine<GameSessionResponse> NewGame(List<AccountRefLoggedIn> auth, NewGameRequest request);

        public abstract IReturnRoutine<GameSessionResponse> StartGame(List<AccountRefLoggedIn> auth, StartGameRequest request);

        public abstract IReturnRoutine<ApplyActionsResponse> ApplyActions(List<AccountRefLoggedIn> auth, string authToken, GameRef game, List<Dalrovik.Guts.Beast.Games.Action> actions, string lastActionId);

        /// <summary>
        /// This works like ApplyActions, but the last action id comes from a Func&lt;string&gt;;
        /// when that function is called is left to the implementation.
        /// </summary>
        public abstract IReturnRoutine<ApplyActionsResponse> ApplyActionsLazyId(List<AccountRefLoggedIn> auth, string authToken, GameRef game, List<Dalrovik.Guts.Beast.Games.Action> actions, Func<string> lastActionIdGetter);

        public abstract IReturnRoutine<Dalrovik.Guts.Beast.Matchmaking.Player> CreateOrUpdateMatchmaking(List<AccountRefLoggedIn> auth, string authToken, GameRef game, int rank);

    }
}
