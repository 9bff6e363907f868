namespace Dalrovik.Guts.Beast.GoogleAPI
{
    /// <summary>
    /// Holds all constants used by service definitions.
    /// </summary>
    public static class googleapiConstants
    {
        /// <summary>
        /// Name of the Google API backend service.
        /// </summary>
        public const string GoogleAPIServiceName = "googleapi";
    }
}
