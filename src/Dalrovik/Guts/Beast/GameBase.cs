using System.Collections.Generic;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Profiles;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// A game started in a session (GameServiceAdapter.NewGame or StartGame): what is needed to
    /// make authorized calls for it.
    /// </summary>
    public abstract class GameBase : ReadOnlyGameBase
    {
        /// <summary>
        /// The profile session's token.
        /// </summary>
        public string AuthToken { get; protected internal set; }

        /// <summary>
        /// The logged-in accounts the session was started with.
        /// </summary>
        public List<AccountRefLoggedIn> Auth { get; protected internal set; }

        public Profile Profile { get; protected internal set; }

        /// <summary>
        /// Id of the last action the server applied to this game.
        /// </summary>
        public string LastActionId { get; protected internal set; }
    }
}
