/*
 * Exposes matchmaking calls as coroutines. Each public method wraps a private iterator in a
 * MethodRoutine. The iterator yields the worker's NewRequest routine to get a request, tags it,
 * and writes the call through a client built on that request's protocols. It then yields Submit
 * and reads the reply with End_. Calls that return a value yield it last, wrapped in Return.
 */
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Matchmaking;

namespace Dalrovik.Guts.Beast.Internal
{
    /// <summary>
    /// The worker is the only state shared by calls. Every operation gets its own request and
    /// client, so calls keep no state between them.
    /// </summary>
    public class MatchmakingServiceImpl
        : MatchmakingService
    {
        IRequestWorker worker;

        private MatchmakingServiceImpl(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
        {
            this.worker = worker;
        }

        internal static Service Create(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
        {
            return new MatchmakingServiceImpl(worker, environ, accountProviders);
        }

        /// <summary>
        /// C# defers an iterator body until it is driven, so no request is made until the returned
        /// routine runs. This routine carries no result value.
        /// </summary>
        public override IRoutine EnterMatchmakingAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player)
        {
            return new MethodRoutine(doEnterMatchmakingAuthorized(auth, player));
        }

        IEnumerator doEnterMatchmakingAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player)
        {
            var requestReq = worker.NewRequest(MatchmakingService.Id());
            // Yielding suspends until the NewRequest routine completes. The request is read from
            // Return.Value only after the iterator resumes.
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "EnterMatchmakingAuthorized";
            // The client is bound to this request's read and write protocols, so it can only be
            // built after the request exists. It serves this one call.
            var client = new Matchmaking.MatchmakingService.Client(request.ReadProtocol, request.WriteProtocol);
            // Begin_ writes the call with auth and player, passing null for its two leading
            // parameters.
            client.Begin_EnterMatchmakingAuthorized(null, null, auth, player);

            // Submit comes after Begin_ so the written call goes out with the request. End_ runs
            // only once the Submit routine finishes.
            yield return worker.Submit(request);
            // End_ reads the reply. Any value it returns is discarded.
            client.End_EnterMatchmakingAuthorized(null);

        }

        public override IRoutine LeaveMatchmakingAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player)
        {
            return new MethodRoutine(doLeaveMatchmakingAuthorized(auth, player));
        }

        IEnumerator doLeaveMatchmakingAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player)
        {
            var requestReq = worker.NewRequest(MatchmakingService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "LeaveMatchmakingAuthorized";
            var client = new Matchmaking.MatchmakingService.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_LeaveMatchmakingAuthorized(null, null, auth, player);

            yield return worker.Submit(request);
            client.End_LeaveMatchmakingAuthorized(null);

        }

        /// <summary>
        /// The routine's value is the Player taken from the reply to the rank update.
        /// </summary>
        public override IReturnRoutine<Player> UpdateRankAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player, int rank)
        {
            return new MethodRoutine<Player>(doUpdateRankAuthorized(auth, player, rank));
        }

        IEnumerator doUpdateRankAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player, int rank)
        {
            var requestReq = worker.NewRequest(MatchmakingService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "UpdateRankAuthorized";
            var client = new Matchmaking.MatchmakingService.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_UpdateRankAuthorized(null, null, auth, player, rank);

            yield return worker.Submit(request);
            var resp = client.End_UpdateRankAuthorized(null);
            // Yielding resp wrapped in Return<Player> as the last step gives the result to
            // whatever drives the routine.
            yield return new Return<Player>(resp);
        }

        public override IReturnRoutine<Player> GetPlayer(PlayerRef _ref)
        {
            return new MethodRoutine<Player>(doGetPlayer(_ref));
        }

        IEnumerator doGetPlayer(PlayerRef _ref)
        {
            var requestReq = worker.NewRequest(MatchmakingService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "GetPlayer";
            var client = new Matchmaking.MatchmakingService.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_GetPlayer(null, null, _ref);

            yield return worker.Submit(request);
            var response = client.End_GetPlayer(null);
            yield return new Return<Player>(response);

        }

        public override IReturnRoutine<MatchmakingResponse> FindMatches(MatchmakingRequest request)
        {
            return new MethodRoutine<MatchmakingResponse>(doFindMatches(request));
        }

        /// <summary>
        /// The parameter is called mreq because request holds the worker request below. It is
        /// passed unchanged to Begin_FindMatches.
        /// </summary>
        IEnumerator doFindMatches(MatchmakingRequest mreq)
        {
            var requestReq = worker.NewRequest(MatchmakingService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "FindMatches";
            var client = new Matchmaking.MatchmakingService.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_FindMatches(null, null, mreq);

            yield return worker.Submit(request);
            var response = client.End_FindMatches(null);
            yield return new Return<MatchmakingResponse>(response);

        }
    }
}
