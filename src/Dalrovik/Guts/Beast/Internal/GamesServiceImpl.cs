/*
 * Implements the games service as coroutines over a request worker, with one public method and one
 * private iterator per operation. Most iterators follow the same steps: wait for a new request,
 * tag it, write the call through a GameService client bound to the request's protocols, wait on
 * Submit, then read and yield the typed reply. ApplyActions differs. When a matching request is
 * already pending, it merges its actions into that request's shared ActionContext and waits on it
 * instead of submitting its own. Serialization and reply reading for that request are deferred to
 * PreSubmit and Finalizer callbacks on the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Guts.Beast.Matchmaking;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Platform.Coroutines;

using Action = Dalrovik.Guts.Beast.Games.Action;
using Version = Dalrovik.Guts.Beast.Core.Version;

namespace Dalrovik.Guts.Beast.Internal
{
  internal class GamesServiceImpl : GamesService
  {
    private IRequestWorker worker;

    /// <summary>
    /// Only the worker is kept; the other arguments are not stored.
    /// </summary>
    private GamesServiceImpl(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
    {
      this.worker = worker;
    }

    internal static Service Create(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
    {
      return new GamesServiceImpl(worker, environ, accountProviders);
    }

    public override IReturnRoutine<List<Game>> GetLinkedGames(List<AccountRef> accountRefs, Version clientVersion, List<string> includeObjects)
    {
      return new MethodRoutine<List<Game>>(doGetLinkedGames(accountRefs, clientVersion, includeObjects));
    }

    /// <summary>
    /// The order matters: End_GetLinkedGames is called only after the Submit routine has finished,
    /// and the client must be built on this request's protocols so the reply is read from the same
    /// request.
    /// </summary>
    IEnumerator doGetLinkedGames(List<AccountRef> accountRefs, Version clientVersion, List<string> includeObjects)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "GetLinkedGames";
      var client = new Guts.Beast.Games.GameService.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_GetLinkedGames(null, null, accountRefs, clientVersion, includeObjects);
      yield return worker.Submit(request);
      var response = client.End_GetLinkedGames(null);
      yield return new Return<List<Game>>(response);
    }

    public override IReturnRoutine<Game> GetGame(Version clientVersion, GameRef game, List<string> includeObjects)
    {
      return new MethodRoutine<Game>(doGetGame(clientVersion, game, includeObjects));
    }

    public override IReturnRoutine<List<Game>> GetGames(Version clientVersion, List<GameRef> games, List<string> includeObjects)
    {
      return new MethodRoutine<List<Game>>(doGetGames(clientVersion, games, includeObjects));
    }

    /// <summary>
    /// Batch form of GetGame: one request carries every GameRef in the list and the reply is a list
    /// of games.
    /// </summary>
    IEnumerator doGetGames(Version clientVersion, List<GameRef> games, List<string> includeObjects)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "GetGames";
      var client = new Guts.Beast.Games.GameService.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_GetGames(null, null, clientVersion, games, includeObjects);
      yield return worker.Submit(request);
      var response = client.End_GetGames(null);
      yield return new Return<List<Game>>(response);
    }

    IEnumerator doGetGame(Version clientVersion, GameRef game, List<string> includeObjects)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "GetGame";
      var client = new Guts.Beast.Games.GameService.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_GetGame(null, null, clientVersion, game, includeObjects);
      yield return worker.Submit(request);
      var response = client.End_GetGame(null);
      yield return new Return<Game>(response);
    }

    public override IReturnRoutine<List<Game>> GetGamesFromProfiles(Version clientVersion, List<ProfileRef> profileRefs, List<string> includeObjects)
    {
      return new MethodRoutine<List<Game>>(doGetGamesFromProfiles(clientVersion, profileRefs, includeObjects));
    }

    IEnumerator doGetGamesFromProfiles(Version clientVersion, List<ProfileRef> profileRefs, List<string> includeObjects)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "GetGamesFromProfiles";
      var client = new Guts.Beast.Games.GameService.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_GetGamesFromProfiles(null, null, clientVersion, profileRefs, includeObjects);
      yield return worker.Submit(request);
      var response = client.End_GetGamesFromProfiles(null);
      yield return new Return<List<Game>>(response);
    }

    public override IReturnRoutine<GameSessionResponse> NewGame(List<AccountRefLoggedIn> auth, NewGameRequest request)
    {
      return new MethodRoutine<GameSessionResponse>(doNewGame(auth, request));
    }

    /// <summary>
    /// The argument is named grequest because request is taken by the worker request in the body.
    /// </summary>
    IEnumerator doNewGame(List<AccountRefLoggedIn> auth, NewGameRequest grequest)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "NewGame";
      var client = new Guts.Beast.Games.GameService.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_NewGame(null, null, auth, grequest);
      yield return worker.Submit(request);
      var response = client.End_NewGame(null);
      yield return new Return<GameSessionResponse>(response);
    }

    public override IReturnRoutine<GameSessionResponse> StartGame(List<AccountRefLoggedIn> auth, StartGameRequest request)
    {
      return new MethodRoutine<GameSessionResponse>(doStartGame(auth, request));
    }

    IEnumerator doStartGame(List<AccountRefLoggedIn> auth, StartGameRequest grequest)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "StartGame";
      var client = new Guts.Beast.Games.GameService.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_StartGame(null, null, auth, grequest);
      yield return worker.Submit(request);
      var response = client.End_StartGame(null);
      yield return new Return<GameSessionResponse>(response);
    }

    /// <summary>
    /// State shared by every ApplyActions call folded into the same pending request: the combined
    /// action list and, once the finalizer runs, the server's reply.
    /// </summary>
    private class ActionContext
    {
      public List<Dalrovik.Guts.Beast.Games.Action> Actions;
      public ApplyActionsResponse Response;
    }

    public override IReturnRoutine<ApplyActionsResponse> ApplyActions(List<AccountRefLoggedIn> auth, string authToken,
      GameRef game, List<Dalrovik.Guts.Beast.Games.Action> actions, string lastActionId)
    {
      // The fixed id is wrapped in a lambda so both entry points share doApplyActions.
      return new MethodRoutine<ApplyActionsResponse>(doApplyActions(auth, authToken, game, actions, () => lastActionId));
    }

    /// <summary>
    /// The getter is called inside PreSubmit, so the last action id is read when the request is
    /// submitted rather than when this method is called.
    /// </summary>
    public override IReturnRoutine<ApplyActionsResponse> ApplyActionsLazyId(List<AccountRefLoggedIn> auth, string authToken,
        GameRef game, List<Games.Action> actions, Func<string> lastActionIdGetter)
    {
      return new MethodRoutine<ApplyActionsResponse>(doApplyActions(auth, authToken, game, actions, lastActionIdGetter));
    }

    IEnumerator doApplyActions(List<AccountRefLoggedIn> auth, string authToken,
      GameRef game, List<Dalrovik.Guts.Beast.Games.Action> actions, Func<string> lastActionIdGetter)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      IRoutine wait;
      // Peek looks for a request already queued for this service under the ApplyActions tag; when
      // it finds one, wait is yielded on instead of submitting a new request.
      var request = worker.Peek(Id(), "ApplyActions", out wait);
      ActionContext context;
      if (request != null)
      {
        context = request.Context as ActionContext;
        // Example: call A with actions a1 and a2 creates the request; call B with b1 finds it
        // before submit, so the list becomes a1, a2, b1, one ApplyActions call is sent, and both A
        // and B return the same response.
        context.Actions.AddRange(actions);
        yield return wait;
      }
      else
      {
        request = requestReq.Return.Value;
        request.Tag = "ApplyActions";
        context = new ActionContext();
        // The list is copied so later merges do not change the caller's list.
        context.Actions = new List<Games.Action>(actions);
        request.Context = context;
        var client = new GameService.Client(request.ReadProtocol, request.WriteProtocol);
        // Writing the call is deferred to submit time so actions merged after this point are
        // included. Actions implementing PreSubmitUpdate are updated first, just before the list
        // is serialized.
        request.PreSubmit = (req) =>
        {
          foreach (var action in context.Actions)
          {
            if (action is PreSubmitUpdate)
            {
              (action as PreSubmitUpdate).PreSubmitUpdate();
            }
          }

          client.Begin_ApplyActions(null, null, auth, authToken, game, context.Actions, lastActionIdGetter());
        };
        // The reply is stored in the shared context so every merged caller can read it, not only
        // the one that created the request.
        request.Finalizer = () =>
        {
          context.Response = client.End_ApplyActions(null);
        };
        yield return worker.Submit(request);
      }

      // If no reply was stored by the time the wait or submit finishes, the call throws instead of
      // yielding a null result.
      if (context.Response == null)
      {
        throw new InvalidOperationException("shouldn't have empty actions response!");
      }
      yield return new Return<ApplyActionsResponse>(context.Response);
    }

    public override IReturnRoutine<Dalrovik.Guts.Beast.Matchmaking.Player> CreateOrUpdateMatchmaking(
      List<AccountRefLoggedIn> auth, string authToken, GameRef game, int rank)
    {
      return new MethodRoutine<Dalrovik.Guts.Beast.Matchmaking.Player>(doCreateOrUpdateMatchmaking(auth, authToken, game, rank));
    }

    /// <summary>
    /// Uses the plain single-request sequence with no merging; rank is passed through unchanged.
    /// </summary>
    IEnumerator doCreateOrUpdateMatchmaking(List<AccountRefLoggedIn> auth, string authToken, GameRef game, int rank)
    {
      var requestReq = worker.NewRequest(Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "CreateOrUpdateMatchmaking";
      var client = new Guts.Beast.Games.GameService.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_CreateOrUpdateMatchmaking(null, null, auth, authToken, game, rank);
      yield return worker.Submit(request);
      var response = client.End_CreateOrUpdateMatchmaking(null);
      yield return new Return<Dalrovik.Guts.Beast.Matchmaking.Player>(response);
    }
  }
}
