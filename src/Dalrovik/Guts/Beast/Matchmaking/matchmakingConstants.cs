namespace Dalrovik.Guts.Beast.Matchmaking
{
    /// <summary>
    /// Holds all constants used by service definitions.
    /// </summary>
    public static class matchmakingConstants
    {
        public const string MatchmakingServiceName = "match";
        /// <summary>
        /// Both this tag and the profiles tag are "p".
        /// </summary>
        public const string PlayerServiceObjectReferenceTag = "p";
        /// <summary>
        /// Largest number allowed in one matchmaking request.
        /// </summary>
        public const int MatchmakingRequestMaxLimit = 25;
    }
}
