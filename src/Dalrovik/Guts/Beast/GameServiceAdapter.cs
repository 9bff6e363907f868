/*
 * Wraps the account and game services in coroutine-style calls that return game objects of the
 * caller's chosen types. Each public request method builds a routine around a private iterator.
 * That iterator yields service requests, reads their Return values after resuming, and finally
 * yields a Return holding the result. Two cached fields tie the calls together: accountRefs is
 * fetched on demand for game lookups, and loggedInRefs is filled by Login and required by NewGame
 * and StartGame. Game views are filled by GameServiceAdapterHelpers, and playable games are then
 * completed by FillGame with session data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    public class GameServiceAdapter<G, ROG> : BeastContainer
        where G : GameBase, new()
        where ROG : ReadOnlyGameBase, new()
    {
        /// <summary>
        /// Null until first fetched. Once set, it is reused by every later lookup and never
        /// refreshed.
        /// </summary>
        protected List<AccountRef> accountRefs;
        /// <summary>
        /// Null until a Login routine has run its request. Each playable game receives this same
        /// list by reference as its Auth.
        /// </summary>
        protected List<AccountRefLoggedIn> loggedInRefs;

        public GameServiceAdapter(Beast beast) { Beast = beast; }

        /// <summary>
        /// Run this routine to completion before calling NewGame or StartGame, because those
        /// methods check loggedInRefs as soon as they are called.
        /// </summary>
        public IRoutine Login()
        {
            return new MethodRoutine(doLogin());
        }

        public IRoutine Flush()
        {
            return Beast.Flush();
        }

        public IReturnRoutine<List<ROG>> GetLinkedGames(List<string> includeObjects)
        {
            return new MethodRoutine<List<ROG>>(doGetLinkedGames(includeObjects));
        }

        public IReturnRoutine<ROG> GetGame(GameRef game, List<string> includeObjects)
        {
            return new MethodRoutine<ROG>(doGetGame(game, includeObjects));
        }

        public IReturnRoutine<G> NewGame(string displayName, List<string> includeObjects)
        {
            // The check runs when this method is called, not when the routine runs, so it throws
            // while a Login routine is still pending.
            if (loggedInRefs == null) throw new InvalidOperationException("Login not called beforehand");
            return new MethodRoutine<G>(doNewGame(displayName, includeObjects));
        }

        public IReturnRoutine<G> StartGame(GameRef game, List<string> includeObjects)
        {
            if (loggedInRefs == null) throw new InvalidOperationException("Login not called beforehand");
            return new MethodRoutine<G>(doStartGame(game, includeObjects));
        }

        public GamesScanner<ROG> CreateGameScanner(int pageSize, params string[] objectNames)
        {
            // The initializer assigns Beast after the scanner's constructor has finished.
            return new GamesScanner<ROG>(pageSize, objectNames){ Beast = Beast };
        }

        private IEnumerator ensureRefs()
        {
            // When the result is already cached, the service call is skipped, so only the first
            // completed fetch reaches AccountsService.
            if (accountRefs != null)
                yield break;

            var refsReq = Beast.GetService<AccountsService>().GetAccountRefs();
            yield return refsReq;

            accountRefs = refsReq.Return.Value;
        }

        private IEnumerator ensureLoggedInRefs()
        {
            // Same caching as ensureRefs: once loggedInRefs holds a list, later Login calls do not
            // log in again.
            if (loggedInRefs != null)
                yield break;

            var loginReq = Beast.GetService<AccountsService>().Login();
            yield return loginReq;

            loggedInRefs = loginReq.Return.Value.AccountRefs;
        }

        private IEnumerator doLogin()
        {
            yield return ensureLoggedInRefs();
        }

        private IEnumerator doGetLinkedGames(List<string> includeObjects)
        {
            // Makes sure accountRefs is loaded before it is passed to GetLinkedGames.
            yield return ensureRefs();
            var gamesReq = Beast.GetService<GamesService>().GetLinkedGames(accountRefs, Beast.Environment.CurrentCoreClientVersion, includeObjects);
            yield return gamesReq;

            var games = new List<ROG>();

            // Each server game becomes a fresh ROG filled by the helper. Order follows the
            // service's reply, and an empty reply gives an empty list.
            foreach (var gameData in gamesReq.Return.Value)
            {
                var gameOut = new ROG();
                GameServiceAdapterHelpers.FillReadOnlyGame(Beast, gameOut, gameData);
                games.Add(gameOut);
            }
            
            yield return new Return<List<ROG>>(games);
        }

        private IEnumerator doGetGame(GameRef gameRef, List<string> includeObjects)
        {
            yield return ensureRefs();

            var resp = Beast.GetService<GamesService>().GetGame(Beast.Environment.CurrentCoreClientVersion, gameRef, includeObjects);
            yield return resp;

            var gameData = resp.Return.Value;
            var gameOut = new ROG();
            GameServiceAdapterHelpers.FillReadOnlyGame(Beast, gameOut, gameData);

            yield return new Return<ROG>(gameOut);
        }

        private IEnumerator doNewGame(string displayName, List<string> includeObjects)
        {
            // The profile request carries the display name and the current client version.
            // loggedInRefs, already checked in NewGame, is sent alongside the request.
            var req = new NewGameRequest();
            req.IncludeObjects = includeObjects;
            req.ProfileRequest = new NewProfileRequest();
            req.ProfileRequest.ProfileDisplayName = displayName;
            req.ProfileRequest.ClientVersion = Beast.Environment.CurrentCoreClientVersion;

            var resp = Beast.GetService<GamesService>().NewGame(loggedInRefs, req);
            yield return resp;

            // The reply holds both the game data and the profile session. The game data fills the
            // read-only view, and the session supplies the token and profile in FillGame.
            var gameData = resp.Return.Value.Game;
            var session = resp.Return.Value.ProfileSession;

            var gameOut = new G();
            GameServiceAdapterHelpers.FillReadOnlyGame(Beast, gameOut, gameData);
            FillGame(gameOut, session, gameData);

            yield return new Return<G>(gameOut);
        }

        private IEnumerator doStartGame(GameRef gameRef, List<string> includeObjects)
        {
            var req = new StartGameRequest();
            req.Ref = gameRef;
            req.IncludeObjects = includeObjects;
            req.ClientVersion = Beast.Environment.CurrentCoreClientVersion;

            var resp = Beast.GetService<GamesService>().StartGame(loggedInRefs, req);
            yield return resp;

            var gameData = resp.Return.Value.Game;
            var session = resp.Return.Value.ProfileSession;

            // The game is filled in two passes: first the fields shared with read-only views, then
            // the session-bound fields that only a playable game carries.
            var gameOut = new G();
            GameServiceAdapterHelpers.FillReadOnlyGame(Beast, gameOut, gameData);
            FillGame(gameOut, session, gameData);

            yield return new Return<G>(gameOut);
        }

        private void FillGame(GameBase game, SessionResponse session, Game gameData)
        {
            // Copies the session's auth token and profile. Auth is set to the same list object as
            // loggedInRefs, not a copy.
            game.AuthToken = session.Session.AuthToken;
            game.Auth = loggedInRefs;

            game.Profile = session.Profile;
            // LastActionId may be null, because Game.Read treats that field as optional.
            game.LastActionId = gameData.LastActionId;
            game.Beast = Beast;
        }
    }

    /// <summary>
    /// Base for types that reach a Beast instance. Worker reads through Beast on each access, so it
    /// follows whichever Beast is assigned at that moment.
    /// </summary>
    public class BeastContainer
    {
        protected internal Beast Beast { get; set; }

        protected IRequestWorker Worker { get { return Beast.Worker; } }

        /// <summary>
        /// Wraps the routine so that any exception it raises goes to an empty handler and is
        /// dropped, then queues the wrapper on Beast.Routines.
        /// </summary>
        protected void ServiceViaBeast(IRoutine routine)
        {
            var r = new ExceptionRoutine(routine);
            r.Catch((Exception e) => { });
            Beast.Routines.Add(r);
        }
    }
}
