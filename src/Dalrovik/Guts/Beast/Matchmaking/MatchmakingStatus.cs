using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Matchmaking
{
    /// <summary>
    /// The Matchmaking status.
    /// </summary>
    public enum MatchmakingStatus
    {
        /// <summary>
        /// Numbered status sent on the wire.
        /// </summary>
        Inactive = 0,
        Active = 1
    }
}
