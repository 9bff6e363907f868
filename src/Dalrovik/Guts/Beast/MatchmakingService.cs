using System.Collections.Generic;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Internal;
using Dalrovik.Guts.Beast.Matchmaking;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Base for the matchmaking service ("match"). BeastBehavior does not install it by default;
    /// Matchmaker and MatchmakingResults need it installed.
    /// </summary>
    public abstract class MatchmakingService : Service
    {
        public static string Id()
        {
            return matchmakingConstants.MatchmakingServiceName;
        }

        public static void Install(ServiceRegistry registry)
        {
            registry.InstallService(Id(), MatchmakingServiceImpl.Create);
        }

        public abstract IRoutine EnterMatchmakingAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player);

        public abstract IRoutine LeaveMatchmakingAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player);

        public abstract IReturnRoutine<Player> UpdateRankAuthorized(List<AccountRefLoggedIn> auth, PlayerRef player, int rank);

        public abstract IReturnRoutine<Player> GetPlayer(PlayerRef _ref);

        /// <summary>
        /// One page of players in a rank window; MatchmakingResults pages with it.
        /// </summary>
        public abstract IReturnRoutine<MatchmakingResponse> FindMatches(MatchmakingRequest request);
    }
}
