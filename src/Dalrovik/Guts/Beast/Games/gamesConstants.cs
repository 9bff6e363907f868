namespace Dalrovik.Guts.Beast.Games
{
    /// <summary>
    /// Holds all constants used by service definitions.
    /// </summary>
    public static class gamesConstants
    {
        /// <summary>
        /// Games service name and object reference tag as the server expects them.
        /// </summary>
        public const string GameServiceName = "games";
        public const string GameServiceObjectReferenceTag = "g";
    }
}
