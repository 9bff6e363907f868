namespace Dalrovik.Guts.Beast.Profiles
{
    /// <summary>
    /// Holds all constants used by service definitions.
    /// </summary>
    public static class profilesConstants
    {
        public const string ProfilesServiceName = "profiles";
        public const string ProfileServiceObjectReferenceTag = "p";
        /// <summary>
        /// At most 25 profiles may be asked for in one list request.
        /// </summary>
        public const int MaxProfilesPerListRequest = 25;
    }
}
