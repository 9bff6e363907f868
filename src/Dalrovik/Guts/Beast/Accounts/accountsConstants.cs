namespace Dalrovik.Guts.Beast.Accounts
{
    /// <summary>
    /// Holds all constants used by service definitions.
    /// </summary>
    public static class accountsConstants
    {
        /// <summary>
        /// Service names and tags are sent as strings and must match the server.
        /// </summary>
        public const string AccountsServiceName = "accounts";
        public const string AccountServiceObjectReferenceTag = "a";
        
        // Shortened because android et al store this a lot and we want to save some space.
        public const string DeviceServiceName = "d";
        public const string FacebookServiceName = "fb";
        public const string GameCenterServiceName = "gc";
        public const string FakeServiceName = "fake";
        /// <summary>
        /// Placeholder tokens compared as exact strings.
        /// </summary>
        public const string DisableValidationAuthToken = "<DISABLE_VALIDATION_AUTH_TOKEN>";
        public const string FakeServiceAuthToken = "<FAKE_SERVICE_AUTH_TOKEN>";
    }
}
